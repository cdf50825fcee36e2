// Stand-in for Autodesk.Revit.DB.BuiltInParameter (Revit API): ids of Revit's own parameters.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_TYPE_COMMENTS = -1010103,
        ALL_MODEL_DESCRIPTION = -1010105,
        ALL_MODEL_MANUFACTURER = -1010104,
        ALL_MODEL_MODEL = -1010102,
        ALL_MODEL_URL = -1010101,
        ALL_MODEL_COST = -1001205,
        ALL_MODEL_TYPE_MARK = -1010106,
        KEYNOTE_PARAM = -1002502,
        UNIFORMAT_CODE = -1002500,
        UNIFORMAT_DESCRIPTION = -1002501,
        ELEM_FAMILY_PARAM = -1002053,
        ELEM_TYPE_PARAM = -1002052,
        SYMBOL_ID_PARAM = -1002050,
        ID_PARAM = -1002100,
        DIM_STYLE_DIM_LINE_SNAP_DIST = -1005131,
        TEXT_SIZE = -1005109,
        TEXT_FONT = -1005110,
        LEADER_OFFSET_SHEET = -1005116,
        TEXT_ALIGN_HORZ = -1005117,
        TEXT_ALIGN_VERT = -1005118,
        TEXT_DIST_TO_LINE = -1005120,
    }
}
