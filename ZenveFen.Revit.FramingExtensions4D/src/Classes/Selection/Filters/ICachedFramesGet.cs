using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>A filter that keeps the frames it read, and gives the frame an element belongs to.</summary>
    public interface ICachedFramesGet
    {
        TotalFrame GetFrame(Element element);
    }
}
