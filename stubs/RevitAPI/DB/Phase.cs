// Stand-in for Autodesk.Revit.DB.Phase (Revit API): a phase of the project.
namespace Autodesk.Revit.DB
{
    public class Phase : Element
    {
    }
}
