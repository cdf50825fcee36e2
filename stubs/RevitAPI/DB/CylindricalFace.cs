// Stand-in for Autodesk.Revit.DB.CylindricalFace (Revit API): a face on a cylinder. The stand-in
// builds no such faces.
namespace Autodesk.Revit.DB
{
    public abstract class CylindricalFace : Face
    {
    }
}
