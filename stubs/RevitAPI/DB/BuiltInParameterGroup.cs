// Stand-in for Autodesk.Revit.DB.BuiltInParameterGroup (Revit API): the groups parameters are shown in.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_IDENTITY_DATA = -5000100,
        PG_CONSTRUCTION = -5000106,
        PG_GEOMETRY = -5000107,
        PG_MATERIALS = -5000108,
        PG_ELECTRICAL_CIRCUITING = -5000111,
        PG_DATA = -5000121,
        PG_TEXT = -5000123,
        PG_ELEMENT_ID_PARAM = -5000240,
        PG_GENERAL = -5000101
    }
}
