// Stand-in for Autodesk.Revit.DB.CopyPasteOptions (Revit API): options of a copy between documents; the stand-in takes the defaults.
namespace Autodesk.Revit.DB
{
    public class CopyPasteOptions
    {
    }
}
