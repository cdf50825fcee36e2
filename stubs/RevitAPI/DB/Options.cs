// Stand-in for Autodesk.Revit.DB.Options (RevitAPI.dll): options for reading an element's geometry.
namespace Autodesk.Revit.DB
{
    public class Options
    {
    }
}
