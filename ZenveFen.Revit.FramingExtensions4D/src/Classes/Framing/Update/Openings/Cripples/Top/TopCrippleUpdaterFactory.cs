/*
 * Builds the top cripple updater for one opening from the caller's frame, opening, intersection
 * provider, symbol, manager and offset.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>The updater of an opening's top cripples.</summary>
    public static class TopCrippleUpdaterFactory
    {
        public static ITopCrippleUpdater Create(WallFramingManager frameManager, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            FamilySymbol crippleSymbol, SharedSegmentAndHeader header, CrippleStudManager topCrippleManager, string openingUid, double topOffset,
            bool alignWithStuds, List<VerticalFrameSegment> studSegments)
        {
            // Hands over OpeningUpdater._topCripplesFroBottomCrippleAllign, the same static list
            // the bottom factory passes, so both updaters work on one shared list.
            return new TopCrippleUpdater(frameManager, fOpening, intersectManager, crippleSymbol, topCrippleManager, openingUid, topOffset,
                alignWithStuds, studSegments, OpeningUpdater._topCripplesFroBottomCrippleAllign);
        }
    }
}
