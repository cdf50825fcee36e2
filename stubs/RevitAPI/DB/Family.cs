// Stand-in for Autodesk.Revit.DB.Family (Revit API): a family loaded into a document.
namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
    }
}
