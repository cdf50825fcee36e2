// Stand-in for Autodesk.Revit.DB.RuledFace (Revit API): a face swept by a line between two curves.
// The stand-in builds no such faces.
namespace Autodesk.Revit.DB
{
    public abstract class RuledFace : Face
    {
    }
}
