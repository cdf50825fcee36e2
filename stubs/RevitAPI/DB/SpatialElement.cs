// Stand-in for Autodesk.Revit.DB.SpatialElement (Revit API): a room, space or area.
namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
    }
}
