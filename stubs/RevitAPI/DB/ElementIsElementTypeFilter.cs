// Stand-in for Autodesk.Revit.DB.ElementIsElementTypeFilter (Revit API): passes element types, or with
// inverted, the elements that are not types.
namespace Autodesk.Revit.DB
{
    public class ElementIsElementTypeFilter : ElementFilter
    {
        public ElementIsElementTypeFilter(bool inverted)
        {
            Inverted = inverted;
        }

        internal override bool Passes(Element element) => element is ElementType;
    }
}
