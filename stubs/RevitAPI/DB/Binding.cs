// Stand-in for Autodesk.Revit.DB.Binding (Revit API): how a parameter is bound to elements.
namespace Autodesk.Revit.DB
{
    public abstract class Binding
    {
    }
}
