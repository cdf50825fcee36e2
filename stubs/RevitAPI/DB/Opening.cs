// Stand-in for Autodesk.Revit.DB.Opening (Revit API): an opening cut in a host (a wall, floor, roof or shaft opening).
namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
    }
}
