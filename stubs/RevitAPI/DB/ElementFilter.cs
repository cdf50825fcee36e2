// Stand-in for Autodesk.Revit.DB.ElementFilter (Revit API): the base of the filters that a
// FilteredElementCollector applies.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }
}
