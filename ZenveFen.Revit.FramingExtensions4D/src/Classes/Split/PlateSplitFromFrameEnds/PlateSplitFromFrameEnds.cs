/*
 * Turns a frame's end-connection plate settings into top and bottom plate split infos.
 * ApplyFrameEndsSplitSettings keeps the side segments that carry plate split info and orders the
 * frame's verticals outward from each end. AddSplits then turns each plate row's one-based stud
 * number into a SegmentSplitInfo. OrderVerticals and IsValidSplitAtStudDistance are the ordering
 * and range checks used along the way. Frame, document and datum plane all come from the
 * WallFramingManager given to the constructor. The result is a new list each call, empty when no
 * end asks for splits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// The plate splits that the frame's end connections ask for: each top or bottom plate row set
    /// to split at a stud (counted from that end, one-based) gets a split on the plane through that
    /// stud, across the frame.
    /// </summary>
    public class PlateSplitFromFrameEnds
    {
        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public PlateSplitFromFrameEnds(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            // Frame and document are read once here; the manager's DatumPlane and FrameHostProfile
            // are read again each time splits are built.
            _frame = frameManager.Frame;
            _doc = frameManager.FrameHost.Document;
        }

        public List<SegmentSplitInfo> ApplyFrameEndsSplitSettings()
        {
            var result = new List<SegmentSplitInfo>();
            try
            {
                // A null SideSegments list counts as empty, and ends with no connection config or
                // no PlatesSplitInfo are dropped.
                var frameEnds = (_frame.SideSegments ?? new List<EndFrameSegment>())
                    .Where(x => x?.ConnectionConfig?.PlatesSplitInfo != null).ToList();
                if (!frameEnds.Any())
                {
                    return result;
                }

                // The upper bound for a split position; a stud at this distance from the end or
                // farther is refused.
                var frameWidth = TotalFrameUtils.GetFrameWidth(_doc, _frame.SideSegments, _frameManager.FrameHostProfile, _frame);
                var frameVerticals = TotalFrameUtils.GetFrameVerticalsForSplitPurposes(_frame, _doc);
                foreach (var frameEnd in frameEnds)
                {
                    // The right end counts leftward, so in both cases the first ordered vertical
                    // is the one nearest that end and stud numbers run inward.
                    var vec = frameEnd.Side == FrameSide.Right
                        ? _frameManager.DatumPlane.LeftToRight.Negate()
                        : _frameManager.DatumPlane.LeftToRight;
                    // The start point of the end's profile curve is where the stud count starts.
                    var ordered = OrderVerticals(frameVerticals, frameEnd.ProfileCurve.GetStartPoint(), vec);
                    // Top rows are added before bottom rows, and both use the same ordered
                    // verticals, so the same stud number picks the same stud for both.
                    AddSplits(result, frameEnd, frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate, SettingsConstants.SplitTop, ordered, frameWidth);
                    AddSplits(result, frameEnd, frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate, SettingsConstants.SplitBottom, ordered, frameWidth);
                }
            }
            catch
            {
            }

            // An exception inside the loop is swallowed, and the splits already added are still
            // returned.
            return result;
        }

        private void AddSplits(List<SegmentSplitInfo> result, EndFrameSegment frameEnd, PlateSplitShortenSettings plateSettings,
            string topOrBottomKey, List<LineBeamAndSegmentUID> orderedVerticals, double frameWidth)
        {
            // Counts every row in PlateSplitData, skipped ones included, so PlateNumber is always
            // the row's index in that list.
            var plateNumber = 0;
            foreach (var splitPlateData in plateSettings?.PlateSplitData ?? new List<FrameJoinSplitData>())
            {
                // SplitAtStudPossition is one-based: with five ordered verticals, 3 takes index 2,
                // while 6 fails the count check and adds nothing.
                if (splitPlateData.HasSplitAndValidStudNumber() && orderedVerticals.Count >= splitPlateData.SplitAtStudPossition)
                {
                    var stud = orderedVerticals[splitPlateData.SplitAtStudPossition - 1];
                    // The check uses the unnegated LeftToRight even for the right end; it takes
                    // the absolute distance, so the direction's sign doesn't matter.
                    if (IsValidSplitAtStudDistance(frameEnd, stud.SegmentLine, frameWidth, _frameManager.DatumPlane.LeftToRight))
                    {
                        // The plane takes the frame's start-to-end direction and the start point
                        // of the stud's line, which puts it across the frame at that stud.
                        var splitInfo = new SegmentSplitInfo
                        {
                            SplitPlateType = SplitPlateTypes.OneWithNumber,
                            SplitReason = SplitReasons.TopBottomPlateSplit,
                            SplitPlane = new FrameDatumPlane(_frameManager.FrameHost,
                                PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                    CurveUtils.GetEndPoint(stud.SegmentLine, 0)))
                        };
                        splitInfo.Settings.Add(topOrBottomKey, true);
                        splitInfo.Settings.Add(SettingsConstants.PlateNumber, plateNumber);
                        splitInfo.SetSerializedSetting(SettingsConstants.SplitFromFrameEndSettings, splitPlateData);
                        // True for every side other than Right.
                        splitInfo.Settings.Add(SettingsConstants.SplitIsFromLeftWallEnd, frameEnd.Side != FrameSide.Right);
                        if (stud.SegmentBeam != null)
                        {
                            // Present only when the vertical has a beam, so readers of the split
                            // have to allow this key to be missing.
                            splitInfo.Settings.Add(SettingsConstants.SplitingStudUID, stud.SegmentBeam.UniqueId);
                        }

                        result.Add(splitInfo);
                    }
                }

                // Advances whether or not the row produced a split.
                plateNumber++;
            }
        }

        /// <summary>
        /// The verticals that stand from the start point on along the direction, nearest first.
        /// </summary>
        public static List<LineBeamAndSegmentUID> OrderVerticals(List<LineBeamAndSegmentUID> verticals, XYZ startPoint, XYZ direction)
        {
            // Example: start at x 0, direction +X, verticals at x -2, 0, 4 and 1 give 0, 1, 4; -2
            // is behind the start and is dropped, while the 1e-9 margin keeps a vertical standing
            // exactly on the start.
            return (verticals ?? new List<LineBeamAndSegmentUID>())
                .Where(x => x?.SegmentLine != null)
                .Select(x => new { Vertical = x, Distance = (CurveUtils.GetEndPoint(x.SegmentLine, 0) - startPoint).DotProduct(direction) })
                .Where(x => x.Distance > -1e-9)
                .OrderBy(x => x.Distance)
                .Select(x => x.Vertical)
                .ToList();
        }

        /// <summary>
        /// A split at the stud is valid when the stud stands within the frame: farther from the end
        /// than nothing and nearer than the frame's width.
        /// </summary>
        public static bool IsValidSplitAtStudDistance(EndFrameSegment frameEnd, Line studSplittingLine, double frameWidth, XYZ leftToRight)
        {
            // Example: with frameWidth 10, a stud at distance 4 is valid, while one at 0 (on the
            // end) or at 10 is not; so a vertical kept at distance 0 by OrderVerticals still can't
            // be split at.
            var distance = Math.Abs((CurveUtils.GetEndPoint(studSplittingLine, 0) - frameEnd.ProfileCurve.GetStartPoint()).DotProduct(leftToRight));
            return distance > 1e-9 && distance < frameWidth;
        }
    }
}
