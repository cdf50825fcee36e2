using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Splitting of top and bottom plates.
    /// </summary>
    public static class SplitPlateUtilities
    {
        /// <summary>
        /// The box of a gap in the layer where a wall joins in a T: as wide as the gap
        /// (SplitOffset) along the wall, centred on the split plane's origin, flat in the layer's
        /// plane; it is marked as a gap. Null without a split plane.
        /// </summary>
        public static OrientedXYZBox GetGapBox(XYZ wallNormal, XYZ startToEndDirection, SegmentSplitInfo gap)
        {
            var middle = gap?.SplitPlane?.FramePlane?.Origin;
            if (middle == null)
            {
                return null;
            }
            var halfWidth = startToEndDirection.Normalize() * (gap.SplitOffset / 2);
            var start = middle - halfWidth;
            var end = middle + halfWidth;
            return new OrientedXYZBox(start, end, start, end, wallNormal, startToEndDirection) { IsGap = true };
        }

        public static void CalculateSplits(Document doc, BottomProfileModelBase profile, List<SegmentSplitInfo> tJoinSplits,
            List<SegmentSplitInfo> plateSplits, int plateNumberOffset, int plateRowNumberOffset, TotalFrame frame, StudType studType)
        {
            var segments = new List<ProfileSegment>();
            segments.AddRange(profile?.LeftSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            segments.AddRange(profile?.RightSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            CalculateSplits(doc, segments, tJoinSplits, plateSplits, plateNumberOffset, plateRowNumberOffset, frame, studType);
        }

        public static void CalculateSplits(Document doc, TopProfileModelBase profile, List<SegmentSplitInfo> tJoinSplits,
            List<SegmentSplitInfo> plateSplits, int plateNumberOffset, int plateRowNumberOffset, TotalFrame frame, StudType studType)
        {
            var segments = new List<ProfileSegment>();
            segments.AddRange(profile?.LeftSegmentGroup?.Segments ?? new List<TopProfileSegment>());
            segments.AddRange(profile?.RightSegmentGroup?.Segments ?? new List<TopProfileSegment>());
            CalculateSplits(doc, segments, tJoinSplits, plateSplits, plateNumberOffset, plateRowNumberOffset, frame, studType);
        }

        /// <summary>
        /// Cuts each plate of the segments into the pieces that the splits make: a split applies to
        /// the top or bottom plates as its SplitTop/SplitBottom says, to the plate of its
        /// PlateNumber (-99 or none: all) and of its PlateRowNumber (none: all), offset by the
        /// given numbers (a pad's or cover's also by the plates of its plate segment, as Split Top/Bottom Plate
        /// numbers them), where its plane crosses the plate's line inside its ends. Pieces keep the
        /// elements of the pieces before them in order; pieces no longer needed are deleted. Split
        /// ends are marked as split, T-join ends as simple T splits, and ends at a gap in the layer
        /// carry half of the gap to shorten by.
        /// </summary>
        private static void CalculateSplits(Document doc, List<ProfileSegment> segments, List<SegmentSplitInfo> tJoinSplits,
            List<SegmentSplitInfo> plateSplits, int plateNumberOffset, int plateRowNumberOffset, TotalFrame frame, StudType studType)
        {
            var plateType = studType.GetTopBottomPlateFromPadCover();
            string sideKey = plateType == StudType.BottomStud ? SettingsConstants.SplitBottom : SettingsConstants.SplitTop;
            var splits = (tJoinSplits ?? new List<SegmentSplitInfo>()).Select(x => Tuple.Create(x, true))
                .Concat((plateSplits ?? new List<SegmentSplitInfo>()).Select(x => Tuple.Create(x, false)))
                .Where(x => x.Item1?.SplitPlane?.FramePlane != null && x.Item1.GetSettingBool(sideKey))
                .ToList();
            foreach (var segment in segments.Where(x => x?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null))
            {
                var line = segment.ProfileCurve.GetLine();
                var beams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                int padOffset = frame != null && studType.IsTopCoverOrBottomPad()
                    ? frame.GetPlateCount(Utils.ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, segment, studType), plateType) : 0;
                for (int i = 0; i < beams.Count; i++)
                {
                    if (beams[i] == null || line == null)
                    {
                        continue;
                    }
                    int row = RowOf(beams[i], i);
                    var cuts = splits.Where(x => AppliesTo(x.Item1, SettingsConstants.PlateNumber, i + plateNumberOffset + padOffset) &&
                                                 AppliesTo(x.Item1, SettingsConstants.PlateRowNumber, row + plateRowNumberOffset + padOffset))
                        .Select(x => Cut(line, x.Item1, x.Item2))
                        .Where(x => x != null)
                        .OrderBy(x => x.Item1)
                        .ToList();
                    SplitBeam(doc, beams[i], line, cuts);
                }
            }
        }

        /// <summary>The plate's row: that of its "Row" tag (Row1 is row 0), else its index.</summary>
        private static int RowOf(FramingBeam beam, int index)
        {
            return beam.IsRowBeam() && int.TryParse(beam.Tag.Substring(3), out int row) ? row - 1 : index;
        }

        private static bool AppliesTo(SegmentSplitInfo split, string key, int number)
        {
            string value = split.GetSetting(key);
            return value == string.Empty || value == "-99" || value == number.ToString();
        }

        /// <summary>Where the split's plane crosses the line (distance from its start), with the split; null outside its ends.</summary>
        internal static Tuple<double, SegmentSplitInfo, bool> Cut(Line line, SegmentSplitInfo split, bool isTJoin)
        {
            var plane = split.SplitPlane.FramePlane;
            double along = plane.Normal.DotProduct(line.Direction);
            if (Math.Abs(along) < 1e-9)
            {
                return null;
            }
            double distance = plane.Normal.DotProduct(plane.Origin - line.GetEndPoint(0)) / along;
            if (distance <= 1e-6 || distance >= line.Length - 1e-6)
            {
                return null;
            }
            return Tuple.Create(distance, split, isTJoin);
        }

        internal static void SplitBeam(Document doc, FramingBeam beam, Line line, List<Tuple<double, SegmentSplitInfo, bool>> cuts)
        {
            var existing = beam.SplittedBeams ?? new List<FramingBeam>();
            var pieces = new List<FramingBeam>();
            for (int k = 0; cuts.Count > 0 && k <= cuts.Count; k++)
            {
                var startCut = k > 0 ? cuts[k - 1] : null;
                var endCut = k < cuts.Count ? cuts[k] : null;
                double start = startCut?.Item1 ?? 0;
                double end = endCut?.Item1 ?? line.Length;
                if (end - start <= 1e-6)
                {
                    continue; // two splits on one plane (a joint's two sides): the piece before ends at the first, the next starts at the second
                }
                var piece = pieces.Count < existing.Count && existing[pieces.Count] != null ? existing[pieces.Count] : new FramingBeam();
                piece.Settings = (piece.Settings ?? new List<FramingBeam.StringSetting>()).Where(x => !EndKeys.Contains(x.Name)).ToList();
                piece.LocationCurve = new SerializableCurve(Line.CreateBound(line.GetEndPoint(0) + line.Direction * start,
                    line.GetEndPoint(0) + line.Direction * end));
                MarkEnd(piece, startCut, SettingsConstants.StartSplitInfo, SettingsConstants.SimpleTSplitStartInfo, SettingsConstants.StartGapInLayerSplitInfo);
                MarkEnd(piece, endCut, SettingsConstants.EndSplitInfo, SettingsConstants.SimpleTSplitEndInfo, SettingsConstants.EndGapInLayerSplitInfo);
                pieces.Add(piece);
            }
            foreach (var surplus in existing.Skip(pieces.Count).Where(x => x != null))
            {
                surplus.RemoveAll(doc);
            }
            beam.SplittedBeams = pieces;
        }

        private static string[] EndKeys => new[]
        {
            SettingsConstants.StartSplitInfo, SettingsConstants.EndSplitInfo, SettingsConstants.SimpleTSplitStartInfo,
            SettingsConstants.SimpleTSplitEndInfo, SettingsConstants.StartGapInLayerSplitInfo, SettingsConstants.EndGapInLayerSplitInfo
        };

        private static void MarkEnd(FramingBeam piece, Tuple<double, SegmentSplitInfo, bool> cut, string splitKey, string tJoinKey, string gapKey)
        {
            if (cut == null)
            {
                return;
            }
            bool isGap = cut.Item2.SplitReason == SplitReasons.GapInLayer;
            piece.SetSetting(cut.Item3 && !isGap ? tJoinKey : splitKey, true);
            if (isGap && cut.Item2.SplitOffset > 0)
            {
                piece.SetSetting(gapKey, (cut.Item2.SplitOffset / 2).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
