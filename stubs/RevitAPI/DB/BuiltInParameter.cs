// Stand-in for Autodesk.Revit.DB.BuiltInParameter (RevitAPI.dll): the names of the built-in parameters that the code reads and writes.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        TEXT_ALIGN_HORZ,
        TEXT_ALIGN_VERT,
        TEXT_FONT,
        TEXT_SIZE,
        TEXT_DIST_TO_LINE,
        LEADER_OFFSET_SHEET,
        ALL_MODEL_MARK,
        MATERIAL_ID_PARAM,
    }
}
