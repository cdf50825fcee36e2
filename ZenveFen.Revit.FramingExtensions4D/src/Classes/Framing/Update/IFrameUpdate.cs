/*
 * Contract that updates a given TotalFrame and reports the outcome as a bool.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public interface IFrameUpdate
    {
        bool Update(TotalFrame frame);
    }
}
