// Stand-in for Autodesk.Revit.DB.ViewDiscipline (Revit API), with Revit's numbers.
namespace Autodesk.Revit.DB
{
    public enum ViewDiscipline
    {
        Architectural = 1,
        Structural = 2,
        Mechanical = 4,
        Electrical = 8,
        Plumbing = 16,
        Coordination = 4095
    }
}
