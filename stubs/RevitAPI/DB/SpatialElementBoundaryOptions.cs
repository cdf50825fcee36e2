// Stand-in for Autodesk.Revit.DB.SpatialElementBoundaryOptions (Revit API): how room boundaries are read.
namespace Autodesk.Revit.DB
{
    public class SpatialElementBoundaryOptions
    {
    }
}
