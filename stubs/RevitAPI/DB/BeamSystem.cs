// Stand-in for Autodesk.Revit.DB.BeamSystem (Revit API): a system of parallel beams laid in a sketch.
namespace Autodesk.Revit.DB
{
    public class BeamSystem : Element
    {
    }
}
