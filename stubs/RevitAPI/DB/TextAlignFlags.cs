// Stand-in for Autodesk.Revit.DB.TextAlignFlags (Revit API), with Revit's numbers (the code stores them in TEXT_ALIGN_* parameters).
namespace Autodesk.Revit.DB
{
    public enum TextAlignFlags
    {
        TEF_ALIGN_LEFT = 64,
        TEF_ALIGN_CENTER = 128,
        TEF_ALIGN_RIGHT = 256,
        TEF_ALIGN_TOP = 512,
        TEF_ALIGN_MIDDLE = 1024,
    }
}
