// Stand-in for Autodesk.Revit.DB.ShellLayerType (Revit API): the interior or exterior shell of a host.
namespace Autodesk.Revit.DB
{
    public enum ShellLayerType
    {
        Interior = 0,
        Exterior = 1
    }
}
