// Stand-in for Autodesk.Revit.DB.Structure.ZJustification (Revit API); values as Revit's, which the
// Z Justification parameter of a framing member holds.
namespace Autodesk.Revit.DB.Structure
{
    public enum ZJustification
    {
        Top = 0,
        Center = 1,
        Origin = 2,
        Bottom = 3,
    }
}
