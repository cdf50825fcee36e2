// Stand-in for Autodesk.Revit.DB.RevolvedFace (Revit API): a face swept by turning a curve about an
// axis. The stand-in builds no such faces.
namespace Autodesk.Revit.DB
{
    public abstract class RevolvedFace : Face
    {
    }
}
