// Stand-in for Autodesk.Revit.DB.Plumbing.PipeType (Revit API): the type of pipes.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeType : ElementType
    {
    }
}
