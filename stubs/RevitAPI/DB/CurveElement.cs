// Stand-in for Autodesk.Revit.DB.CurveElement (Revit API): an element that is a curve drawn in the
// model or a view, as model lines are.
namespace Autodesk.Revit.DB
{
    public abstract class CurveElement : Element
    {
    }
}
