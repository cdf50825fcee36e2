/*
 * Works out the curve that bounds cripple placement for a header or sill beam where the bottom
 * profile steps. The lengthening distance is fixed once in the constructor from the stud and
 * trimmer widths. A segment gets the simple treatment only when LengthenCrippleZoneSpecialCase
 * accepts the opening and the segment has a vertical neighbour with one more segment beyond it.
 * That treatment lengthens the beam's location line by that distance at both ends. Every other
 * segment is handed to SpecialCaseLengthenCrippleZone. Neighbours are found by their index in the
 * segment list given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class SpecialCaseCripplePlacementOnSteepedHeaderSill
    {
        /// <summary>
        /// Profile segments in list order; a segment's neighbours are the entries one and two
        /// places before or after it.
        /// </summary>
        private readonly List<BottomProfileSegment> _allSegments;
        /// <summary>
        /// Caller-supplied test that decides which segments count as vertical.
        /// </summary>
        private readonly Predicate<BottomProfileSegment> _isVertical;
        private readonly TotalFrame _frame;
        private readonly FrameOpening _fOpening;
        private readonly Document _doc;
        /// <summary>
        /// Computed once in the constructor and used for both ends of the lengthened curve.
        /// </summary>
        private readonly double _lengthenDistance;

        public SpecialCaseCripplePlacementOnSteepedHeaderSill(List<BottomProfileSegment> allSegments, Predicate<BottomProfileSegment> isVertical, TotalFrame frame, FrameOpening fOpening, Document doc, bool isHeader)
        {
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
            _allSegments = allSegments;
            _isVertical = isVertical;

            _lengthenDistance = GetLengthenDistance(frame, fOpening, doc, isHeader);
        }

        /// <summary>
        /// Adds half the width of the first vertical-stud block item that has join item definitions
        /// to half the width of the last such item in the header type (isHeader) or the sill type.
        /// Example: stud width 0.125 and trimmer width 0.125 give 0.0625 + 0.0625 − 0.0001 =
        /// 0.1249. A missing item adds nothing. An exception part-way returns whatever was added
        /// before it, or 0.
        /// </summary>
        internal static double GetLengthenDistance(TotalFrame frame, FrameOpening fOpening, Document doc, bool isHeader)
        {
            var result = 0.0;

            try
            {
                var stud = frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0);
                var widthOfStud = stud?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                if (widthOfStud.HasValue)
                {
                    result += widthOfStud.Value / 2;
                }

                if (isHeader)
                {
                    var trimmer = fOpening.OpeningSettings.CustommHeaderType.Definition.Items.LastOrDefault(x => x?.JoinItemDefinition?.Count > 0);
                    var widthOfTrimmer = trimmer?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                    if (widthOfTrimmer.HasValue)
                    {
                        result += widthOfTrimmer.Value / 2;
                    }
                }
                else
                {
                    var trimmer = fOpening.OpeningSettings.CustomSillType.Definition.Items.LastOrDefault(x => x?.JoinItemDefinition?.Count > 0);
                    var widthOfTrimmer = trimmer?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                    if (widthOfTrimmer.HasValue)
                    {
                        result += widthOfTrimmer.Value / 2;
                    }
                }

                // Only a nonzero sum gets the tolerance, so when no stud or trimmer is found the
                // result stays 0 instead of turning negative.
                if (!result.IsZero())
                {
                    //subtract tolerance
                    result -= 0.0001;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// The out flag stays false on the lengthening branch; on the other branch
        /// SpecialCaseLengthenCrippleZone sets it.
        /// </summary>
        public Curve GetCrippleBoundCurveFromBeam(FamilyInstance beam, BottomProfileSegment currentSegment, out bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
        {
            doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = false;
            if (!IsSegmentHighestHorizontalInSteepedThreeSegmentSituation(currentSegment))
            {
                var lengthenCrippleZone = new SpecialCaseLengthenCrippleZone(_fOpening, _frame, _doc, _allSegments);
                return lengthenCrippleZone.GetCrippleBoundCurveFromBeam(beam, currentSegment,
                    out doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes);
            }
            else
            {
                var originalCurve = beam.GetLocationCurveLineAsCopy();
                // The same distance is passed for the start and the end of the line.
                var result = originalCurve.LenthenCurve(_lengthenDistance, _lengthenDistance);
                return result;
            }
        }

        /// <summary>
        ///  Je to kdyz segment je VERT -> HOR -> HOR(high)
        /// </summary>
        private bool IsSegmentHighestHorizontalInSteepedThreeSegmentSituation(BottomProfileSegment currentSegment)
        {
            // Any exception, from the special-case test or the neighbour lookup, gives false,
            // which sends the caller to SpecialCaseLengthenCrippleZone.
            try
            {
                // Only openings accepted by the special-case test are checked further. The check
                // then needs only a vertical neighbour with one more segment beyond it, and
                // compares no heights.
                if (Classes.Framing.Update.Openings.Cripples.Lengthen.LengthenCrippleZoneSpecialCase.IsSpecialCase(_fOpening, _frame))
                {
                    // get three segmetns with vertical on start or end.
                    return GetThreeSegmentJoinWithVertical(currentSegment) != null;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// A vertical just before the current segment wins: the join is (index−1 vertical, index−2,
        /// current), or null if index−2 is out of range, without trying the other side. Otherwise a
        /// vertical just after gives (index+1 vertical, current, index+2). Example: list [H0, V1,
        /// H2] with current H2 gives vertical V1, pre H0, post H2.
        /// </summary>
        private ThreeSegmentsJoin GetThreeSegmentJoinWithVertical(BottomProfileSegment currentSegment)
        {
            try
            {
                var index = GetIndex(currentSegment);

                bool isVertBefore = IsVertical(index - 1);
                bool isVertAfter = IsVertical(index + 1);

                if (isVertBefore)
                {
                    var thirdSegment = GetSegment(index - 2);
                    if (thirdSegment != null)
                    { return new ThreeSegmentsJoin(GetSegment(index - 1), thirdSegment, GetSegment(index));}
                }
                else if (isVertAfter)
                {
                    var thirdSegment = GetSegment(index + 2);

                    if (thirdSegment != null)
                    {
                        return new ThreeSegmentsJoin(GetSegment(index + 1), currentSegment,
                            thirdSegment);
                    }
                }
            }
            catch { }

            return null;
        }

        private bool IsVertical(int index)
        {
            var segment = GetSegment(index);
            return segment != null && _isVertical.Invoke(segment);
        }

        /// <summary>
        /// Out-of-range indices give null instead of throwing, so callers can probe one and two
        /// places either side at the list ends.
        /// </summary>
        private BottomProfileSegment GetSegment(int index)
        {
            if (index >= 0 && index < _allSegments.Count)
            {
                return _allSegments[index];
            }

            return null;
        }

        /// <summary>
        /// A segment not found in the list gives −1.
        /// </summary>
        private int GetIndex(BottomProfileSegment currentSegment)
        {
            return _allSegments.IndexOf(currentSegment);
        }

        /// <summary>
        /// A vertical segment with the segments on either side of it in list order; callers here
        /// only test whether one exists.
        /// </summary>
        private class ThreeSegmentsJoin
        {
            public BottomProfileSegment Vertical;
            public BottomProfileSegment PreVertical;
            public BottomProfileSegment PostVertical;

            public ThreeSegmentsJoin(BottomProfileSegment vertical, BottomProfileSegment preVertical, BottomProfileSegment postVertical)
            {
                Vertical = vertical;
                PreVertical = preVertical;
                PostVertical = postVertical;
            }
        }


    }
}
