// Stand-in for Autodesk.Revit.DB.Floor (Revit API): a floor, a host object with layers that the framing frames.
namespace Autodesk.Revit.DB
{
    public class Floor : CeilingAndFloor
    {
    }
}
