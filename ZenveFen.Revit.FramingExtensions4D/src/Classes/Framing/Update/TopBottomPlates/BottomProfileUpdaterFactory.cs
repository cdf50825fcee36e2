/*
 * Builds a BottomProfileUpdater by passing the frame, manager, opening boxes, both split lists,
 * the flange callback and the bottom-pad flag on to its constructor.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;

public static class BottomProfileUpdaterFactory
{
    /// <summary>
    /// isBottomPad defaults to false, so callers that leave it out get an ordinary bottom-plate
    /// updater. The frame is passed in separately here and is not read from frameManager.
    /// </summary>
    public static BottomProfileUpdater Create(TotalFrame frame, WallFramingManager frameManager, FrameSymbols frameSymbols, List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits, Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback, bool isBottomPad = false)
    {
        return new BottomProfileUpdater(frame, frameManager, openingBoxes, neededTJoinSplits, neededTopBottomPlateSplits, setMostLeftAndRightFlangeCallback, isBottomPad);
    }
}
