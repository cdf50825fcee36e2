/*
 * Builds the bottom cripple updater for one opening and tells which cripple grouping a manager
 * uses. The updater receives the static top-cripple list on OpeningUpdater, the same list the top
 * factory passes, so bottom cripples can be aligned with the top ones.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    /// <summary>The updater of an opening's bottom cripples.</summary>
    public static class BottomCrippleUpdaterFactory
    {
        public static IBottomCrippleUpdater Create(WallFramingManager frameManager, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            SharedSegmentAndSill sill, CrippleStudManager bottomCrippleManager, string openingUid, double bottomOffset, bool alignWithStuds,
            List<VerticalFrameSegment> studSegments, CustomConnectionBase block)
        {
            return new BottomCrippleUpdater(frameManager, fOpening, intersectManager, bottomCrippleManager, openingUid, bottomOffset,
                alignWithStuds, studSegments, block, OpeningUpdater._topCripplesFroBottomCrippleAllign);
        }

        /// <summary>Cripples of the custom kind are kept in the manager's right group, older ones in its left.</summary>
        public static bool IsNewCustomCripples(CrippleStudManager manager)
        {
            // A null manager counts as not new. A single segment in the right group is enough to
            // count as new.
            return manager != null && manager.GetRightSegments().Any();
        }
    }
}
