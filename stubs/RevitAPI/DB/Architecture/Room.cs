// Stand-in for Autodesk.Revit.DB.Architecture.Room (Revit API): a room.
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
    }
}
