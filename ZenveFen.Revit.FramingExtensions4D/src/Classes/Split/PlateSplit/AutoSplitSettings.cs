/*
 * Works out automatic split points for a wall frame's top and bottom plates and their cover and
 * pad rows, keeping the last piece of each plate from being shorter than a set minimum.
 * CalculateAutoSplitsOfPlates reads the rows from the frame and runs CalculateAutoSplitInfo on
 * each plate, with AutoSplitSettings built from the tool settings. CalculateAutoSplitInfo steps
 * along the plate from its lengthened start and makes each split through CreateSplitInfo.
 * RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting then moves the final split back when the
 * last piece would be too short.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    /// <summary>
    /// Holds the lengths the splitter steps and checks with, copied from ToolSettings when it is
    /// built.
    /// </summary>
    public class AutoSplitSettings
    {
        public double SplitLength { get; set; }
        public double SplitLengthening { get; set; }
        /// <summary>
        /// Index of the curve end (0 or 1) that splits are measured from. The constructor does not
        /// set it, so it stays 0 unless a caller assigns it.
        /// </summary>
        public int SplitFromEndPoint { get; set; }
        public double MinimalTimberLength { get; set; }

        /// <summary>
        /// Length left after the lengthening allowance. For example, SplitLength 6.0 and
        /// SplitLengthening 0.3 give 5.7.
        /// </summary>
        public double SplitEffectiveLength { get => SplitLength - SplitLengthening; }

        public AutoSplitSettings(ToolSettings toolSettings, bool isTopCoverBottomPad = false)
        {
            SplitLength = toolSettings.MaximumLegthOfTimber.Value;
            SplitLengthening = toolSettings.MaximumLegthOfTimberSplitLenthen.Value;
            MinimalTimberLength = toolSettings.MinimumLegthOfTimberSplit;

            // Covers and pads replace only SplitLength. The lengthening and the minimal timber
            // length stay the same as for plates.
            if (isTopCoverBottomPad)
            {
                SplitLength = toolSettings.MaximumLengthOfTimberForTopCoverBottomPad.Value;
            }
        }
    }

    /// <summary>
    /// The splitter AutoPlateSpliterFactory returns when the special split-plate rule is turned on.
    /// </summary>
    public class MinimalLengthOfLastPlateSplitter : IAutoPlateSplitter
    {
        private readonly ZenveFen.Revit.FramingExtensions4D.Classes.Framing.WallFramingManager _frameManager;

        public MinimalLengthOfLastPlateSplitter(ZenveFen.Revit.FramingExtensions4D.Classes.Framing.WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Collects the splits for every plate in the top, bottom, top cover and bottom pad rows,
        /// in that order. Each split is tagged SplitTop or SplitBottom so its side is known later.
        /// Any exception ends the work and returns the splits gathered up to that point.
        /// </summary>
        public List<SegmentSplitInfo> CalculateAutoSplitsOfPlates()
        {
            var res = new List<SegmentSplitInfo>();
            try
            {
                var doc = _frameManager.FrameHost.Document;
                var toolSettings = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings;

                {
                    var autoSplitSettings = new AutoSplitSettings(toolSettings);


                    var rowsTop = _frameManager.Frame.GetTopProfileBeamsInRows(doc);
                    var rowsBottom = _frameManager.Frame.GetBottomProfileBeamsInRows(doc);

                    var rowsTopCover = _frameManager.Frame.GetTopCoverBeamsInRows(doc);
                    var rowsBottomPad = _frameManager.Frame.GetBottomPadBeamsInRows(doc);

                    // The covers' and pads' rows are numbered after these, as AutoPlateSplitter and the split manager number them.
                    int countOfTopRows = 0;
                    // For example, top rows numbered 0 and 1 give countOfTopRows 2, so cover row 0
                    // is stored as plate number 2. With no top rows the offset is 0.
                    if(rowsTop.Any())
                        countOfTopRows = rowsTop.Max(x=>x.Item1)+1;
                    int countOfBottomRows = 0;
                    if (rowsBottom.Any())
                        countOfBottomRows = rowsBottom.Max(x => x.Item1) + 1;

                    foreach (var row in rowsTop)
                    {
                        foreach (var timbers in row.Item2)
                        {
                            foreach (var plate in timbers)
                            {
                                var split = CalculateAutoSplitInfo(plate, autoSplitSettings, row.Item1);
                                // A plate no longer than the split length yields an empty list and
                                // adds nothing.
                                if (split.Any())
                                {
                                    split.ForEach(x => x.Settings.Add(SettingsConstants.SplitTop, true));
                                    res.AddRange(split);
                                }
                            }
                        }
                    }

                    foreach (var row in rowsBottom)
                    {
                        foreach (var timbers in row.Item2)
                        {
                            foreach (var plate in timbers)
                            {
                                var split = CalculateAutoSplitInfo(plate, autoSplitSettings, row.Item1);
                                if (split.Any())
                                {
                                    split.ForEach(x => x.Settings.Add(SettingsConstants.SplitBottom, true));
                                    res.AddRange(split);
                                }
                            }
                        }
                    }

                    // From here on the split length is the cover/pad maximum, so it is used for
                    // both the cover rows and the pad rows below.
                    autoSplitSettings = new AutoSplitSettings(toolSettings, true);

                    foreach (var row in rowsTopCover)
                    {
                        foreach (var timbers in row.Item2)
                        {
                            foreach (var plate in timbers)
                            {
                                var split = CalculateAutoSplitInfo(plate, autoSplitSettings, countOfTopRows + row.Item1);
                                if (split.Any())
                                {
                                    split.ForEach(x => x.Settings.Add(SettingsConstants.SplitTop, true));
                                    res.AddRange(split);
                                }
                            }
                        }
                    }

                    foreach (var row in rowsBottomPad)
                    {
                        foreach (var timbers in row.Item2)
                        {
                            foreach (var plate in timbers)
                            {
                                var split = CalculateAutoSplitInfo(plate, autoSplitSettings, countOfBottomRows + row.Item1);
                                if (split.Any())
                                {
                                    split.ForEach(x => x.Settings.Add(SettingsConstants.SplitBottom, true));
                                    res.AddRange(split);
                                }
                            }
                        }
                    }



                }
            }
            catch
            { }
            return res;
        }

        private bool IsSplitRowAllowed(Tuple<int, List<FamilyInstance>> row, bool top)
        {
            if(top)
            {
                return !AutoPlateSplitter.HasTSpintsInTopRow(_frameManager.Frame, row.Item1);
            }
            else
            {
                return !AutoPlateSplitter.HasTSpintsInBottomRow(_frameManager.Frame, row.Item1);
            }
        }

        /// <summary>
        /// Returns the splits for one plate. The list is empty when the plate is not longer than
        /// SplitLength or when any step throws before a split is added.
        /// </summary>
        private List<SegmentSplitInfo> CalculateAutoSplitInfo(FamilyInstance plate, AutoSplitSettings autoSplitSettings, int rowNumber)
        {
            var res = new List<SegmentSplitInfo>();

            try
            {
                var plateLc = ZenveFen.Geometry.LocationUtils.GetLocationCurveCurve(plate);
                var plateLcLength = plateLc.ApproximateLength;

                if (plateLcLength > autoSplitSettings.SplitLength)
                {
                    // (SplitFromEndPoint + 1) % 2 picks the other end of the curve, so 0 pairs
                    // with 1 and 1 pairs with 0.
                    var direction = ZenveFen.Geometry.VectorUtils.GetVector
                        (
                            ZenveFen.Geometry.CurveUtils.GetEndPoint(plateLc, autoSplitSettings.SplitFromEndPoint),
                            ZenveFen.Geometry.CurveUtils.GetEndPoint(plateLc, ((autoSplitSettings.SplitFromEndPoint + 1) % 2))
                        );


                    var measureDirection = ZenveFen.Geometry.VectorUtils.PickVector(direction, 
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    var startPoint = ZenveFen.Geometry.CurveUtils.GetEndPoint(plateLc, autoSplitSettings.SplitFromEndPoint);
                    var isWallDatumDirection = true;
                    var wallNormalPerpendicular = ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(plateLc);
                    var lengthener = new SplitPlateStartEndLengthener(plate);

                    // Starting at end 0, moved back by the start lengthening, means each step is
                    // measured from the plate's extended start rather than from its curve end.
                    var splitPoint = plateLc.GetEndPoint(0) + (direction.Negate()) * lengthener.GetStartLengthen();
                    // A zero or negative step would not move forward along the plate, so no splits
                    // are made in that case.
                    if (Utilities.DoubleUtilities.IsMoreThenZero(autoSplitSettings.SplitLength))
                    {
                        // Each stepped point is projected onto the plate curve by intersecting the
                        // curve with an unbounded line that runs across the curve direction within
                        // the frame plane.
                        var arbitraryPerpendicular = ZenveFen.Geometry.VectorUtils.GetPerpendicularVectorToVectorInPlane(wallNormalPerpendicular, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal);

                        // The loop also stops once 51 splits exist, because the count is checked
                        // only after each add.
                        do
                        {
                            // Worked example: a plate from 0 to 10 with no start lengthening and
                            // SplitLength 4. Steps reach 4 and 8; the step to 12 misses the plate,
                            // so the loop stops with two splits.
                            splitPoint = splitPoint + (wallNormalPerpendicular * autoSplitSettings.SplitLength);

                            var splitPointOnPlate = ZenveFen.Geometry.IntersectionUtils.GetIntersectPointFirst(plateLc,
                                ZenveFen.Geometry.LineUtils.NewLineUnbound(splitPoint, arbitraryPerpendicular));

                            if(splitPointOnPlate == null)//No intersection found
                            {
                                break;
                            }
                            else
                            {
                                var splitInfo = CreateSplitInfo(splitPointOnPlate, rowNumber);
                                res.Add(splitInfo);
                            }

                        } while (res.Count <= 50);

                        if (res.Any())
                        {
                            var minTtimberLength = autoSplitSettings.MinimalTimberLength;

                            // The curve vector also serves as the measuring direction for the
                            // last-piece check.
                            RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting(res, wallNormalPerpendicular, minTtimberLength, plateLc, rowNumber, lengthener);
                        }
                    }
                }
            }
            catch
            { }


            return res;
        }

        /// <summary>
        /// Builds one automatic split: a plane through the point, oriented by the datum plane's
        /// LeftToRight vector. Its settings record the point, store the row as PlateNumber, and
        /// flag it as an automatic free-distance plate split.
        /// </summary>
        private SegmentSplitInfo CreateSplitInfo(XYZ splitPoint, int rowNumber)
        {
            var splitInfo = new SegmentSplitInfo()
            {
                SplitPlateType = SplitPlateTypes.All,
                SplitReason = SplitReasons.TopBottomPlateSplit,
                SplitPlane = new ZenveFen.Revit.FramingExtensions4D.Classes.Profile.FrameDatumPlane(
                _frameManager.FrameHost,
                ZenveFen.Geometry.PlaneUtils.NewPlane(_frameManager.DatumPlane.LeftToRight, splitPoint)),
            };

            splitInfo.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance, true);
            splitInfo.SetSerializedSetting
                    (
                        SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint, 
                        new Revit.Extentions.Serialization.XYZ(splitPoint)
                    );

            splitInfo.Settings.Add(SettingsConstants.PlateNumber, rowNumber);
            splitInfo.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);
            return splitInfo;
        }


        /// <summary>
        /// Restricts the last piece from being shorter then user specified length.
        /// </summary>
        private void RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting
            (
                List<SegmentSplitInfo> splits,
                XYZ measureDirection, double minimalDistanceOfLastSplit, Curve plateLc, int rowNumber,
                SplitPlateStartEndLengthener lengthener
            )
        {
            var isWallDatumDirection = true;

            // The end is pushed out by the end lengthening and the start is moved back by the
            // start lengthening, so the last piece is measured to the plate's extended end.
            var lastPointInMeasureDirection = plateLc.GetEndPoint(1) + (measureDirection * lengthener.GetEndLengthen());

            var startPoint = plateLc.GetEndPoint(0) + (measureDirection.Negate() * lengthener.GetStartLengthen());
            if (!isWallDatumDirection)
            {
                lastPointInMeasureDirection = plateLc.GetEndPoint(0);
                startPoint = plateLc.GetEndPoint(1);
            }

            // Picks the last split in list order that lies before the extended end. If none does,
            // Last throws and the catch in CalculateAutoSplitInfo returns the splits unchanged.
            var lastSplit = splits.Last(x => ZenveFen.Geometry.VectorUtils.IsVectorPointingToSide(
                ZenveFen.Geometry.VectorUtils.GetVector(x.SplitPlane.FramePlane.Origin, lastPointInMeasureDirection),
                measureDirection, 0));

            if (lastSplit != null)
            {
                var distToLast = ZenveFen.Geometry.PointUtils.GetDistance(lastSplit.SplitPlane.FramePlane.Origin, lastPointInMeasureDirection, measureDirection, 0);
                var difLast = distToLast;

                // Example: a plate from 0 to 10 with splits at 4 and 8 and a minimum of 3. The
                // last piece is 2, so the split at 8 is dropped and one at 7 is added, giving
                // pieces of 4, 3 and 3.
                if (difLast < minimalDistanceOfLastSplit)
                {
                    splits.Remove(lastSplit);

                    var lastSplitPoint = lastPointInMeasureDirection + (measureDirection.Negate() * minimalDistanceOfLastSplit);

                    var overallDifVector = ZenveFen.Geometry.VectorUtils.GetVector(startPoint, lastSplitPoint);
                    var isVectorPointingToSide = ZenveFen.Geometry.VectorUtils.IsVectorPointingToSide(overallDifVector, measureDirection, 0);

                    // If the moved point would fall before the extended start, the old last split
                    // stays removed and no new split is added.
                    if (isVectorPointingToSide)
                    {
                        // Drops every split at or beyond the moved point, so a large minimum can
                        // remove several splits. With a minimum of 9 in the example, the split at
                        // 4 goes too and only a split at 1 remains.
                        splits.RemoveAll(x =>
                        {
                            var vectorToLastSplit = ZenveFen.Geometry.VectorUtils.GetVector(x.SplitPlane.FramePlane.Origin, lastSplitPoint);
                            var isOnSide = ZenveFen.Geometry.VectorUtils.IsVectorPointingToSide(vectorToLastSplit, measureDirection, 0);

                            return !isOnSide || ZenveFen.Geometry.VectorUtils.IsVectorsEqual(vectorToLastSplit, XYZ.Zero);
                        });

                        var splitInfo = CreateSplitInfo(lastSplitPoint, rowNumber);
                        splits.Add(splitInfo);
                    }
                }
            }
        }
    }
}
