// Stand-in for Autodesk.Revit.DB.TagMode (Revit API): what a new tag is added by.
namespace Autodesk.Revit.DB
{
    public enum TagMode
    {
        TM_ADDBY_CATEGORY = 0,
        TM_ADDBY_MULTICATEGORY = 1,
        TM_ADDBY_MATERIAL = 2,
    }
}
