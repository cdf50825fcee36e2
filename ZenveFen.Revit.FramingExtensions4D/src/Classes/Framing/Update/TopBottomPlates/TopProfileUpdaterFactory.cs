/*
 * Builds a TopProfileUpdater, taking the frame from the manager's Frame property and passing on
 * the opening boxes, both split lists, the flange callback and the top-cover flag.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;

public static class TopProfileUpdaterFactory
{
    public static TopProfileUpdater Create(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits, Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback, bool isTopCover = false)
    {
        // Both the frame and the manager come from the single frameManager argument. isTopCover is
        // false unless the caller sets it.
        return new TopProfileUpdater(frameManager.Frame, frameManager, openingBoxes, neededTJoinSplits, neededTopBottomPlateSplits, setMostLeftAndRightFlangeCallback, isTopCover);
    }
}
