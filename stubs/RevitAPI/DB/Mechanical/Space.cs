// Stand-in for Autodesk.Revit.DB.Mechanical.Space (Revit API): an MEP space.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
    }
}
