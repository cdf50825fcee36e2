// Stand-in for Autodesk.Revit.Attributes.RegenerationOption (Revit API).
namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption
    {
        Manual = 1,
    }
}
