/*
 * Describes one vertical joint of a joined opening as three labelled curves, Left, Common and
 * Right, and answers whether framing may pass through the center, left or right segment at the
 * bottom or top. Each AllowsToPass method first requires the curve it tests to exist. It then asks
 * OpeningOpeningJoinController whether the trimmer type can pass at all. Finally it compares start
 * points (bottom) or end points (top) of a side curve with the Common curve, using the direction
 * from GetLinesVector. Exceptions inside the checks are swallowed, so the method returns the value
 * held at that moment, which is the initial curve-exists test. Instances are built by
 * OpeningJoinAnalyzer.AnalyzeJoins.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    /// <summary>
    /// Items hold opening UIDs or the sentinels "-LEFT_SIDE_OF_JOINED_OPENING-",
    /// "-RIGHT_SIDE_OF_JOINED_OPENING-" and "-CommonCENTER-". Edge entries carry null lines on
    /// their sentinel sides, so the null checks below decide what may pass at the joined opening's
    /// outer edges.
    /// </summary>
    public class CommonVerticalSegmentsBetweenJoinedOpenings
    {
        public ItemAndSerializedCurve<string> Left { get; set; }
        public ItemAndSerializedCurve<string> Common { get; set; }
        public ItemAndSerializedCurve<string> Right { get; set; }

        /// <summary>
        /// Distance between the start points of the Left and Right curves, measured with the
        /// frame's left-to-right vector; 0.0 for the outer edge entries.
        /// </summary>
        public double GapWidth { get; set; }
        /// <summary>
        /// Set by the analyzer only on middle entries: true when both neighbouring openings have
        /// sloped tops and the trimmer config lets a header stud pass through the top.
        /// </summary>
        public bool LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter;

        public CommonVerticalSegmentsBetweenJoinedOpenings()
        {
        }

        /// <summary>
        /// Takes the direction from Left's curve, else from Right's curve, else null; middle
        /// entries built by the analyzer have both, so Left is used there.
        /// </summary>
        private XYZ GetLinesVector()
        {
            XYZ direction = (Left != null && Left.Line != null) ? VectorUtils.GetVectorOfCurve(Left.Line.GetLine()) : ((Right != null && Right.Line != null) ? VectorUtils.GetVectorOfCurve(Right.Line.GetLine()) : null);
            return direction;
        }

        public bool AllowsToPassCenterOnBottom(CustomTrimmerType tryToPassThroughThis, bool fromLeft)
        {
            // A null Common line, as on the edge entries, means nothing may pass the center.
            var allowed = Common?.Line != null;
            try
            {
                if (allowed && OpeningOpeningJoinController.CanPassOnBottom(tryToPassThroughThis))
                {
                    var direction = GetLinesVector();
                    XYZ_ByDirectionComparer codC = new XYZ_ByDirectionComparer(direction);
                    if (fromLeft)
                    {
                        // Passing from the left compares the Left curve's start with Common's
                        // start; a comparer result of -1 blocks passing, and any other result
                        // keeps it allowed.
                        if (codC.Compare(CurveUtils.GetEndPoint(Left.Line.GetLine(), 0), CurveUtils.GetEndPoint(Common.Line.GetLine(), 0)) == -1)
                            allowed = false;
                    }
                    else//right
                    {
                        if (codC.Compare(CurveUtils.GetEndPoint(Right.Line.GetLine(), 0), CurveUtils.GetEndPoint(Common.Line.GetLine(), 0)) == -1)
                            allowed = false;
                    }
                }
            }
            catch { }
            return allowed;
        }

        public bool AllowsToPassCenterOnTop(CustomTrimmerType center, bool fromLeft, StudType headerStudType)
        {
            var allowed = Common?.Line != null;
            try
            {
                if (allowed && OpeningOpeningJoinController.CanPassOnTop(center, headerStudType))
                {
                    var direction = GetLinesVector();
                    XYZ endLeft = null;
                    if (fromLeft)
                    {
                        endLeft = CurveUtils.GetEndPoint(Left.Line.GetLine(), 1);
                    }
                    else //right
                    {
                        endLeft = CurveUtils.GetEndPoint(Right.Line.GetLine(), 1);
                    }
                    var endRight = CurveUtils.GetEndPoint(Common.Line.GetLine(), 1);
                    // Top passage needs the side curve's end and Common's end at the same place
                    // along the line direction, within DoubleUtilities tolerance; for example,
                    // ends 0.5 apart give a nonzero distance and block passing.
                    var distance = ZenveFen.Geometry.PointUtils.GetDistanceInVerctorWithSign(endLeft, endRight, direction);
                    allowed = DoubleUtilities.IsDoublesEqual(distance, 0);
                }
            }
            catch { }
            return allowed;
        }

        public bool AllowsToPassLeftBottom(CustomTrimmerType center, bool fromLeft)
        {
            var allowed = Left?.Line != null;
            try
            {
                if (allowed)
                {
                    var direction = GetLinesVector();
                    if (OpeningOpeningJoinController.CanPassOnBottom(center))
                    {
                        // Passing the Left segment from the left is refused whenever the trimmer
                        // could pass on the bottom; from the right, start points are compared with
                        // Common as in AllowsToPassCenterOnBottom.
                        if (fromLeft)
                        {
                            return false;
                        }
                        else//right
                        {
                            XYZ_ByDirectionComparer codC = new XYZ_ByDirectionComparer(direction);
                            if (codC.Compare(CurveUtils.GetEndPoint(Left.Line.GetLine(), 0), CurveUtils.GetEndPoint(Common.Line.GetLine(), 0)) == -1)
                                allowed = false;
                        }
                    }
                }
            }
            catch { }
            return allowed;
        }

        public bool AllowsToPassLeftTop(CustomTrimmerType center, bool fromLeft, StudType headerStudType)
        {
            var allowed = Left?.Line != null;
            try
            {
                if (allowed)
                {
                    var direction = GetLinesVector();
                    if (OpeningOpeningJoinController.CanPassOnTop(center, headerStudType))
                    {
                        if (fromLeft)
                        {
                            return false;
                        }
                        else//right
                        {
                            XYZ_ByDirectionComparer codC = new XYZ_ByDirectionComparer(direction);
                            // Top variant of the left check: end points are compared, and here a
                            // comparer result of 1 blocks passing.
                            if (codC.Compare(CurveUtils.GetEndPoint(Left.Line.GetLine(), 1), CurveUtils.GetEndPoint(Common.Line.GetLine(), 1)) == 1)
                                allowed = false;
                        }
                    }
                }
            }
            catch { }
            return allowed;
        }

        public bool AllowsToPassRighTop(CustomTrimmerType right, bool fromLeft, StudType headerStudType)
        {
            var allowed = Right?.Line != null;
            try
            {
                if (allowed && OpeningOpeningJoinController.CanPassOnTop(right, headerStudType))
                {
                    // Mirror of the left checks: from the left, the Right curve's end must match
                    // Common's end; from the right, passage is refused.
                    if (fromLeft)
                    {
                        var direction = GetLinesVector();
                        var endLeft = CurveUtils.GetEndPoint(Right.Line.GetLine(), 1);
                        var endRight = CurveUtils.GetEndPoint(Common.Line.GetLine(), 1);
                        var distance = ZenveFen.Geometry.PointUtils.GetDistanceInVerctorWithSign(endLeft, endRight, direction);
                        allowed = DoubleUtilities.IsDoublesEqual(distance, 0);
                    }
                    else //right
                    {
                        return false;
                    }
                }
            }
            catch { }
            return allowed;
        }

        public bool AllowsToPassRighBottom(CustomTrimmerType right, bool fromLeft)
        {
            var allowed = (Right != null && Right.Line != null);
            try
            {
                if (allowed && OpeningOpeningJoinController.CanPassOnBottom(right))
                {
                    // Bottom variant: the Right curve's start must match Common's start along the
                    // direction.
                    if (fromLeft)
                    {
                        var direction = GetLinesVector();
                        var endLeft = CurveUtils.GetEndPoint(Right.Line.GetLine(), 0);
                        var endRight = CurveUtils.GetEndPoint(Common.Line.GetLine(), 0);
                        var distance = ZenveFen.Geometry.PointUtils.GetDistanceInVerctorWithSign(endLeft, endRight, direction);
                        allowed = DoubleUtilities.IsDoublesEqual(distance, 0);
                    }
                    else //right
                    {
                        return false;
                    }
                }
            }
            catch { }

            return allowed;
        }
    }
}
