/*
 * Builds the ordered list of in-between joins for a joined opening, each pairing the vertical
 * segments between neighbouring openings with a framing config. GetInBetweens stamps top points on
 * every opening, gets the segments from OpeningJoinAnalyzer, then assigns configs. The first and
 * last entries merge left or right trimmer settings into the gap config, while inner entries take
 * the gap config plus a door check. GetConfig prefers a config already stored on the joined
 * opening, otherwise it builds a window default sized by the gap width.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public class InBetweenBase
    {
        protected FramingHost _frameHost;
        protected Document _doc;
        protected TotalFrame _frame;
        protected FrameVectors _frameVectors;

        protected List<InBetweenVerticalOpeningJoin> _inBetweens;

        public InBetweenBase()
        {
        }

        public InBetweenBase(FramingHost frameHost, TotalFrame frame, FrameVectors frameVectors)
        {
            _frameVectors = frameVectors;
            _frame = frame;
            _frameHost = frameHost;
            // The document is cached from the host for opening lookups and category checks.
            _doc = frameHost.Document;
        }

        public TotalFrame Frame
        {
            get => _frame;
            set => _frame = value;
        }


        /// <summary>
        /// With takeConfigsFromOpenings true, configs stored on jOpening are ignored and every
        /// entry is recomputed from opening defaults.
        /// </summary>
        public List<InBetweenVerticalOpeningJoin> GetInBetweens(JoinedFrameOpening jOpening,
            bool takeConfigsFromOpenings = false
        )
        {
            // Top points are set along the frame's bottom-to-top vector before analysis. If one
            // opening throws, ForEach stops there, so the openings after it are left unstamped.
            try
            {
                jOpening.OpeningsInJoin.ForEach(x => { x.OpeningInfo.SetTopPoint(_frameVectors.BottomToTop); });
            }
            catch
            {
            }


            var inbetweens =
                OpeningJoinAnalyzer.AnalyzeJoins(jOpening, _frameVectors, _doc, this, _frame, _frameHost);

            var returnList = new List<InBetweenVerticalOpeningJoin>();
            for (var i = 0; i < inbetweens.Count; i++)
            {
                var inbetween = inbetweens[i];
                var newInbetween = new InBetweenVerticalOpeningJoin { InBetween = inbetween };
                // The first segment is the leftmost gap, and its ConvertFrom call passes true,
                // while the last passes false. A single-segment list only takes this branch, so it
                // is flagged leftmost but not rightmost.
                if (i == 0)
                {
                    newInbetween.Config = JoinedOpeningConfig.ConvertFrom(
                        jOpening.GetTrimmerSettings(FrameSide.Left, _frame, _frameHost),
                        GetConfig(inbetween, jOpening, takeConfigsFromOpenings), true);
                    newInbetween.IsMostLeftInBetweenInJoinedOpening = true;
                }
                else if (i == inbetweens.Count - 1)
                {
                    newInbetween.Config = JoinedOpeningConfig.ConvertFrom(
                        jOpening.GetTrimmerSettings(FrameSide.Right, _frame, _frameHost),
                        GetConfig(inbetween, jOpening, takeConfigsFromOpenings), false);
                    newInbetween.IsMostRightInBetweenInJoinedOpening = true;
                }
                else
                {
                    newInbetween.Config = GetConfig(inbetween, jOpening, takeConfigsFromOpenings);
                    // An inner gap is inserted from the right when the opening on its left is a
                    // door.
                    newInbetween.InsertFromRight = LeftSideOfInBetweenIsDoor(inbetween, jOpening);
                }

                returnList.Add(newInbetween);
            }

            // This runs after all configs are assigned, because it edits the trimmer of each inner
            // entry's config.
            ResetOpeningOffsetsInGapsIfGapIsZero(returnList);

            return returnList;
        }

        private void ResetOpeningOffsetsInGapsIfGapIsZero(List<InBetweenVerticalOpeningJoin> inBetweens)
        {
            // With a tolerance of 0, a gap width of 0 or -0.01 qualifies and 0.01 does not. So
            // only touching or overlapping inner neighbours lose their side offsets, and the
            // leftmost and rightmost entries are never changed.
            var tolerance = 0.0;
            try
            {
                var ibs = inBetweens.Where(x => !x.IsMostLeftInBetweenInJoinedOpening &&
                                                !x.IsMostRightInBetweenInJoinedOpening
                                                && x.InBetween.GapWidth.IsLessOrEqual(tolerance));
                foreach (var ibj in ibs)
                {
                    ibj.Config.Trimmer.IncludeOpeningSideOffsets = false;
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Resolves the segment's left and right UIDs to frame openings and delegates. Any failure
        /// yields null.
        /// </summary>
        public JoinedOpeningConfig GetConfig(
            CommonVerticalSegmentsBetweenJoinedOpenings inBetween, JoinedFrameOpening jOpening,
            bool takeConfigsFromOpenings = false
        )
        {
            try
            {
                var leftOpening = jOpening.FindFrameOpening(inBetween.Left.Item);
                var rightOpening = jOpening.FindFrameOpening(inBetween.Right.Item);
                return GetConfig(leftOpening, rightOpening, jOpening, takeConfigsFromOpenings);
            }
            catch
            {
            }

            return null;
        }

        public JoinedOpeningConfig GetConfig(FrameOpening leftOpening, FrameOpening rightOpening,
            JoinedFrameOpening jOpening, bool takeConfigsFromOpenings = false
        )
        {
            // Stored configs are consulted only when the joined opening already holds in-betweens
            // and the caller did not ask to read from the openings.
            if (jOpening?.InBetweens?.InBetweens != null && !takeConfigsFromOpenings)
            {
                // With both openings known, the exact left/right pair must match. With only one
                // side known, the first entry matching that side is taken.
                InBetweenVerticalOpeningJoin joinedOpeningConfigsInBetween = null;
                //in betweens list includes all in-between joins of the joined opening
                if (leftOpening != null && rightOpening != null)
                    joinedOpeningConfigsInBetween = jOpening.InBetweens.InBetweens.Find(x =>
                        x.InBetween.Left.Item == leftOpening.OpeningInfo.OpeningUID
                        && x.InBetween.Right.Item == rightOpening.OpeningInfo.OpeningUID);
                else if (leftOpening != null)
                    joinedOpeningConfigsInBetween = jOpening.InBetweens.InBetweens.Find(x =>
                        x.InBetween.Left.Item == leftOpening.OpeningInfo.OpeningUID);
                else if (rightOpening != null)
                    joinedOpeningConfigsInBetween = jOpening.InBetweens.InBetweens.Find(x =>
                        x.InBetween.Right.Item == rightOpening.OpeningInfo.OpeningUID);

                // A missing entry or an entry without a config falls through to computing a
                // default.
                if (joinedOpeningConfigsInBetween?.Config != null)
                    return joinedOpeningConfigsInBetween.Config;
            }


            // The left opening is preferred. If both are null, the next dereference throws, which
            // the UID overload turns into null.
            var fOpening = leftOpening;
            if (leftOpening == null)
                fOpening = rightOpening;

            var opening = fOpening.OpeningInfo.GetOpening(_doc);
            // Door detection compares the element's category id with the built-in Doors category.
            var isDoor = opening.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors;

            //if the opening is not a door, use the right opening
            if (!isDoor && rightOpening != null)
            {
                opening = rightOpening.OpeningInfo.GetOpening(_doc);
                fOpening = rightOpening;
            }

            // The width starts as the chosen opening's own width. When both neighbours exist, it
            // is replaced by the clear gap between them, and if that measurement fails the opening
            // width stays.
            var width = opening.GetWidth(_frameHost);
            if (leftOpening != null && rightOpening != null)
                try
                {
                    var leftRightCurve = leftOpening.OpeningInfo.GetRightCurveWithOpeningOffset(_frameVectors,
                        leftOpening, false, true);
                    var rightLeftCurve = rightOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(_frameVectors,
                        rightOpening, false, true);
                    // The distance runs from the left opening's right offset curve to the right
                    // opening's left offset curve. It is measured between their start points
                    // (index 0) along LeftToRight.
                    width = PointUtils.GetDistance(CurveUtils.GetEndPoint(rightLeftCurve, 0),
                        CurveUtils.GetEndPoint(leftRightCurve, 0),
                        _frameVectors.LeftToRight);
                }
                catch
                {
                }

            // The frame configuration is always fetched for the window type, even when fOpening is
            // a door. The door case is carried only through fOpening and width.
            var defaultConfig =
                _frame.GetFrameConfigurationData(_frameHost, WallOpeningType.Window);
            var config = _frame.DefaultFrameInfo.GetDefaultJoindedOpeningSettings(defaultConfig, fOpening, _doc, width);

            return config;
        }

        /// <summary>
        /// Returns false when the opening cannot be resolved or any lookup throws.
        /// </summary>
        public bool IsDoorConfig(FrameOpening fOpening)
        {
            try
            {
                var opening = fOpening.OpeningInfo.GetOpening(_doc);
                return opening.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Looks up the opening on the segment's left by UID and reports whether it is a door, with
        /// false on failure.
        /// </summary>
        protected bool LeftSideOfInBetweenIsDoor(CommonVerticalSegmentsBetweenJoinedOpenings inBetween,
            JoinedFrameOpening jOpening)
        {
            try
            {
                return IsDoorConfig(jOpening.FindFrameOpening(inBetween.Left.Item));
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Does the same check as the left-side lookup, but for the segment's right UID.
        /// </summary>
        protected bool RightSideOfInBetweenIsDoor(CommonVerticalSegmentsBetweenJoinedOpenings inBetween,
            JoinedFrameOpening jOpening)
        {
            try
            {
                return IsDoorConfig(jOpening.FindFrameOpening(inBetween.Right.Item));
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Checks the left side first; the right side is checked only when the left is not a door.
        /// </summary>
        protected bool AnySideOfInBetweenIsDoor(CommonVerticalSegmentsBetweenJoinedOpenings inBetween,
            JoinedFrameOpening jOpening)
        {
            return LeftSideOfInBetweenIsDoor(inBetween, jOpening) || RightSideOfInBetweenIsDoor(inBetween, jOpening);
        }
    }
}
