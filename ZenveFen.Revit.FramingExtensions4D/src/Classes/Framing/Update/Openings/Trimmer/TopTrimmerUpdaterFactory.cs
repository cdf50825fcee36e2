/*
 * Builds the updater for an opening's trimmers above its header. It is the same
 * TopBottomTrimmerUpdater the bottom factory builds, but with its last argument true.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    /// <summary>The updater of an opening's top trimmers, those above its header.</summary>
    public static class TopTrimmerUpdaterFactory
    {
        public static IUpdater Create(WallFramingManager frameManager, FramingHost frameHost, Document doc, TotalFrame frame,
            FrameOpening fOpening, Level level, IProfileIntersectionProvider intersectManager)
        {
            // Only this final flag tells the top updater from the bottom one, which passes false.
            return new TopBottomTrimmerUpdater(frameManager, frameHost, doc, frame, fOpening, level, intersectManager, true);
        }
    }
}
