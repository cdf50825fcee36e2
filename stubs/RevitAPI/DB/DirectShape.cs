// Stand-in for Autodesk.Revit.DB.DirectShape (Revit API): an element of a given category.
namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
    }
}
