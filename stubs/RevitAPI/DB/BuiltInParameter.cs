// Stand-in for Autodesk.Revit.DB.BuiltInParameter (Revit API): ids of Revit's own parameters, with Revit's numbers; the code casts others from their numbers.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1
    }
}
