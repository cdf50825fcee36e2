/*
 * Builds the ordered list of vertical joints for a joined opening: the openings are sorted,
 * neighbours are paired, and for each pair the facing vertical sides are found and overlapped into
 * a common segment. Gap detection first uses side curves without opening side offsets. Only real
 * gaps are recomputed with the offsets chosen by the join config from jUpdater. The outer edges
 * get sentinel entries whose outer item is tagged with king stud pass-through offsets, which
 * GetAdditionalOffset later reads. Any exception ends the analysis and returns the entries built
 * so far.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    /// <summary>
    /// Identifies the common vertical lines between the joined openings and different cut offs
    /// as representatives of the left and right edge.
    /// The resulting collection starts with the left edge of the joined opening,
    /// holds one element for each common vertical segment between neighbouring openings
    /// and ends with the right edge of the joined opening.
    /// </summary>
    public static class OpeningJoinAnalyzer
    {
        /// <summary>
        /// Analyzes the joins between the openings of the joined opening.
        /// </summary>
        public static List<CommonVerticalSegmentsBetweenJoinedOpenings> AnalyzeJoins(JoinedFrameOpening jOpening, FrameVectors frameVectors, Document doc, InBetweenBase jUpdater, TotalFrame frame, FramingHost frameHost)
        {
            var joins = new List<CommonVerticalSegmentsBetweenJoinedOpenings>();
            try
            {
                // Also replaces jOpening.OpeningsInJoin with the sorted list; with fewer than two
                // openings there are no pairs, and the result is empty, without edge entries.
                var pairedOpenings = PairOpenings(jOpening, frameVectors);

                for (int i = 0; i < pairedOpenings.Count; i++)
                {
                    var pair = pairedOpenings[i];

                    Line leftVertical = null;
                    Line rightVertical = null;

                    // For touching or overlapping openings, the offset-free sides returned here
                    // are kept as the vertical lines.
                    var isZeroGap = IsZeroGap(pair, frameVectors, out leftVertical, out rightVertical);
                    if (!isZeroGap)
                    {
                        // A real gap takes the sides again, now with or without opening side
                        // offsets as the config's trimmer says.
                        rightVertical = pair.Item1.OpeningInfo.GetRightCurveWithOpeningOffset(frameVectors, pair.Item1, jUpdater.GetConfig(pair.Item1, pair.Item2, jOpening, false).Trimmer.IncludeOpeningSideOffsets, true);
                        leftVertical = pair.Item2.OpeningInfo.GetLeftCurveWithOpeningOffset(frameVectors, pair.Item2, jUpdater.GetConfig(pair.Item1, pair.Item2, jOpening, false).Trimmer.IncludeOpeningSideOffsets, true);
                    }

                    // Null when the two sides share no common vertical stretch; that pair then
                    // adds no middle entry, so the list can be shorter than the pair count plus
                    // two.
                    var intersect = LineUtils.GetCommonLine(rightVertical, leftVertical, frameVectors.Normal, frameVectors.LeftToRight, false);

                    // With a single pair, both this branch and the last-entry branch run, giving
                    // edge, optional middle, edge.
                    if (i == 0)     //the first left of the left opening
                    {
                        // The Right curve here always includes opening side offsets, whatever the
                        // config says.
                        var first = new CommonVerticalSegmentsBetweenJoinedOpenings()
                        {
                            Left = new ItemAndSerializedCurve<string>("-LEFT_SIDE_OF_JOINED_OPENING-", null),
                            Common = new ItemAndSerializedCurve<string>("-LEFT_SIDE_OF_JOINED_OPENING-", null),
                            Right = new ItemAndSerializedCurve<string>(pair.Item1.OpeningInfo.OpeningUID, new SerializableCurve(pair.Item1.OpeningInfo.GetLeftCurveWithOpeningOffset(frameVectors, pair.Item1, true, true))),
                            GapWidth = 0.0
                        };

                        // These first values are overwritten just below, so only the
                        // king manager results end up in the tags.
                        double kingPassOffset = jOpening.GetMostLeftOpening().GetKingPassTrough(doc, FrameSide.Left, GLOBAL_SETTINGS.StandartHeaderStudType, jUpdater.Frame);
                        double kingPassOffsetForTop = jOpening.GetMostLeftOpening().GetKingPassTrough(doc, FrameSide.Left, StudType.TopSupportHeaderStud, jUpdater.Frame);

                        var mostLeftManager = jOpening.GetMostLeftKingManagerWhenKingsMightNotExist(doc, frame, frameHost);
                        kingPassOffset = FrameOpening.GetKingPassTrough(mostLeftManager, doc, FrameSide.Left, GLOBAL_SETTINGS.StandartHeaderStudType, jUpdater.Frame);
                        kingPassOffsetForTop = FrameOpening.GetKingPassTrough(mostLeftManager, doc, FrameSide.Left, StudType.TopSupportHeaderStud, jUpdater.Frame);

                        // The stored offsets come from the leftmost king manager and sit on the
                        // sentinel Left item, where GetAdditionalOffset reads them.
                        first.Left.AddTag("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE", kingPassOffset);
                        first.Left.AddTag("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE_FOR_TOP_SUPPORT_HEADER", kingPassOffsetForTop);

                        joins.Add(first);
                    }

                    if (intersect != null)  //vertical segment between joined
                    {
                        // GapWidth is measured between the two start points with the LeftToRight
                        // vector, so zero-gap pairs measure the offset-free sides.
                        var middle = new CommonVerticalSegmentsBetweenJoinedOpenings()
                        {
                            Left = new ItemAndSerializedCurve<string>(pair.Item1.OpeningInfo.OpeningUID, new SerializableCurve(rightVertical)),
                            Common = new ItemAndSerializedCurve<string>("-CommonCENTER-", new SerializableCurve(intersect)),
                            Right = new ItemAndSerializedCurve<string>(pair.Item2.OpeningInfo.OpeningUID, new SerializableCurve(leftVertical)),
                            GapWidth = PointUtils.GetDistance(CurveUtils.GetEndPoint(rightVertical, 0), CurveUtils.GetEndPoint(leftVertical, 0), frameVectors.LeftToRight, 0.0)
                        };

                        // The flag starts from both tops being sloped and is cleared when the
                        // trimmer cannot pass a HeaderStud through the top.
                        middle.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter =
                            pair.Item1.OpeningInfo.OpeningTopIsSloped(frameVectors) && pair.Item2.OpeningInfo.OpeningTopIsSloped(frameVectors);
                        if (middle.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter)
                        {
                            if (!OpeningOpeningJoinController.CanPassThroughTop(jUpdater.GetConfig(pair.Item1, pair.Item2, jOpening, false).Trimmer, StudType.HeaderStud))
                                middle.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter = false;
                        }


                        joins.Add(middle);
                    }

                    // Mirror of the first entry: the last opening's right side with offsets, and
                    // king offsets tagged on the sentinel Right item.
                    if (i == (pairedOpenings.Count - 1))    //only last right
                    {
                        var last = new CommonVerticalSegmentsBetweenJoinedOpenings()
                        {
                            Left = new ItemAndSerializedCurve<string>(pair.Item2.OpeningInfo.OpeningUID, new SerializableCurve(pair.Item2.OpeningInfo.GetRightCurveWithOpeningOffset(frameVectors, pair.Item2, true, true))),
                            Common = new ItemAndSerializedCurve<string>("-RIGHT_SIDE_OF_JOINED_OPENING-", null),
                            Right = new ItemAndSerializedCurve<string>("-RIGHT_SIDE_OF_JOINED_OPENING-", null),
                            GapWidth = 0.0
                        };

                        // As in the first entry, these values are replaced by the king manager
                        // results below.
                        double kingPassOffset = jOpening.GetMostRightOpening().GetKingPassTrough(doc, FrameSide.Right, GLOBAL_SETTINGS.StandartHeaderStudType, jUpdater.Frame);
                        double kingPassOffsetForTop = jOpening.GetMostRightOpening().GetKingPassTrough(doc, FrameSide.Right, StudType.TopSupportHeaderStud, jUpdater.Frame);

                        var mostRightManager = jOpening.GetMostRightKingManagerWhenKingsMightNotExist(doc, frame, frameHost);
                        kingPassOffset = FrameOpening.GetKingPassTrough(mostRightManager, doc, FrameSide.Right, GLOBAL_SETTINGS.StandartHeaderStudType, jUpdater.Frame);
                        kingPassOffsetForTop = FrameOpening.GetKingPassTrough(mostRightManager, doc, FrameSide.Right, StudType.TopSupportHeaderStud, jUpdater.Frame);

                        last.Right.AddTag("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE", kingPassOffset);
                        last.Right.AddTag("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE_FOR_TOP_SUPPORT_HEADER", kingPassOffsetForTop);

                        joins.Add(last);
                    }
                }


            }
            catch { }

            return joins;
        }

        /// <summary>
        /// Uses offset-free sides (third argument false) and compares their start points; a signed
        /// distance along LeftToRight of 0 or less counts as zero gap, for example -0.1 for
        /// overlapping sides, while 0.05 is a real gap.
        /// </summary>
        private static bool IsZeroGap(Tuple<FrameOpening, FrameOpening> pairedOpening, FrameVectors frameVectors,
         out Line left, out Line right)
        {
            right = pairedOpening.Item1.OpeningInfo.GetRightCurveWithOpeningOffset(frameVectors, pairedOpening.Item1, false, true);
            left = pairedOpening.Item2.OpeningInfo.GetLeftCurveWithOpeningOffset(frameVectors, pairedOpening.Item2, false, true);

            return DoubleUtilities.IsLessOrEqual(PointUtils.GetDistanceInVerctorWithSign(CurveUtils.GetEndPoint(right, 0), CurveUtils.GetEndPoint(left, 0), frameVectors.LeftToRight), 0.0);
        }

        /// <summary>
        /// Sorts with the negated LeftToRight vector, stores the sorted list back on jOpening, and
        /// pairs each opening with its successor, so n openings give n-1 pairs.
        /// </summary>
        private static List<Tuple<FrameOpening, FrameOpening>> PairOpenings(JoinedFrameOpening jOpening, FrameVectors frameVectors)
        {
            var pairedOpenings = new List<Tuple<FrameOpening, FrameOpening>>();
            jOpening.OpeningsInJoin = FrameOpeningUtils.SortFrameOpenings(jOpening.OpeningsInJoin, frameVectors.LeftToRight.Negate());
            for (int i = 1; i < jOpening.OpeningsInJoin.Count; i++)
            {
                pairedOpenings.Add(new Tuple<FrameOpening, FrameOpening>(jOpening.OpeningsInJoin[i - 1], jOpening.OpeningsInJoin[i]));
            }

            return pairedOpenings;
        }
    }
}
