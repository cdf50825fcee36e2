// Stand-in for Autodesk.Revit.DB.BuiltInParameterGroup (Revit API): the groups parameters are shown in, with Revit's numbers.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameterGroup
    {
        INVALID = -1
    }
}
