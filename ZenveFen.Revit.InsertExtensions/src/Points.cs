/*
 * Computes insertion points along a host element's curve under a placement rule, and adds helpers
 * that find nearby curve elements, pick faces and read a framing element's bend angle.
 * GetPointsOnLine is the entry point. It narrows the curve's raw parameter window by the rule's
 * offsets, then either lays a fixed count of points or, in distance mode, steps across the window.
 * For Start, End and Middle justification, distance mode turns the gathered points into a count
 * through SetPointsFromMaxDistance and calls GetPointsOnLine again in fixed-number mode. Location
 * tags go into a ref list shared by the whole chain of calls, and CorrectEndPoints trims points
 * that land on a window end for the In and Out segment directions.
 * GetIntersectionCurvesAndElements, GetModelLines and GetIntersectingElements collect (element,
 * curve) pairs, which GetPoints and GetHorizontalIntersectionPoints turn into points on a host
 * line.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;

using ZenveFen.CollectionExtensions;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

#endregion

namespace ZenveFen.Revit.InsertExtensions
{
	#region Usings

	using Autodesk.Revit.ApplicationServices;
	using Autodesk.Revit.DB;
	using Autodesk.Revit.DB.Electrical;
	using Autodesk.Revit.DB.Mechanical;
	using ZenveFen.ElementExtentions;
	using ZenveFen.ElementUtils;
	using ZenveFen.ElementUtils.GeometryUtils;
	using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
	using ZenveFen.ElementUtils.PartUtilities;
	using ZenveFen.ElementUtils.StorageClasses;
	using ZenveFen.Geometry;
	using ZenveFen.MepUtils;
	using Autodesk.Revit.DB.Structure;
	using ZenveFen.Revit.Extentions.InsertElements;
	using ZenveFen.Revit.Extentions.MEP.Common;
	using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails;
	using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
	using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
	using ZenveFen.Revit.InsertExtensions.Model;
	using ZenveFen.Revit.InsertExtensions.Model.Base;
	using ZenveFen.Utilities;
	using ZenveFen.WorkshopDrawings;
	using LayoutRule = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.LayoutRule;
	using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

	#endregion
	
	/// <summary>
	/// All members are static, so calls share no state except what callers pass in, chiefly the
	/// rule object, whose FixedMaximalDistance one path writes and another reads, and the location
	/// tag list.
	/// </summary>
	public class Points
	{
        #region Methods
        /// <summary>
        /// Returns points along elementHost.LengthCurve and appends one location tag ("start",
        /// "center" or "end") per point to pointLocations. With isFixNumber, total is the point
        /// count. Otherwise distance is the step, and Start, End and Middle justifications
        /// recompute a count and call back in fixed-number mode. config is the rule whose X axis
        /// gives the justification, the offsets and the layout rule. Any exception returns null, and
        /// pointLocations may then be partly filled.
        /// </summary>
        public static List<XYZ> GetPointsOnLine(ElementHost elementHost, 
            bool isFixNumber, int total, double distance, double rest, 
            double segmentLength, LayoutDirection layoutDirection, XYZ gravityPoint, 
            SDRule config, ref List<string> pointLocations)
        {
            try
            {
                // The justification comes from the rule's own X-axis layout direction, while the
                // layoutDirection argument chooses among the fixed-number branches below. The two
                // are read independently and can differ.
                var justification = InsertElementByFace.SetJustification(config.XAxis.LayoutDirection);
                // The window is worked out in the curve's raw parameters, so offsets and lengths
                // below are added straight to parameter values. This matches every Evaluate call
                // here, which all pass false.
                var startParameter = elementHost.LengthCurve.GetEndParameter(0);
                var endParameter = elementHost.LengthCurve.GetEndParameter(1);
                // For the Gravity direction the window end moves to twice the gravity point's
                // parameter, so the gravity point sits midway. A gravity parameter of 3 on a curve
                // starting at 0 gives an end parameter of 6. Without a gravity point the window is
                // undefined, so the method returns null.
                if (layoutDirection == LayoutDirection.Gravity)
                {
                    if (gravityPoint == null)
                        return null;
                    endParameter = GetGravityPointDistanceParameter(elementHost.LengthCurve, gravityPoint, 0) * 2;
                }
                var startOffset = config.XAxis.GetStartOffsetDistance(elementHost.LengthCurve);
                var endOffset = config.XAxis.GetEndOffsetDistance(elementHost.LengthCurve);
                // SideOffset is added to both ends, so it shifts the window rather than shrinking
                // it. Example: parameters 0 to 10, start offset 1, end offset 2 and side offset
                // 0.5 give a window from 1.5 to 8.5.
                var startI = startParameter + startOffset + config.XAxis.SideOffset;
                var endI = endParameter - endOffset + config.XAxis.SideOffset;
                // These are the offset window ends, taken before any widening below.
                // CorrectEndPoints compares the results against these two points.
                var startPoint = elementHost.LengthCurve.Evaluate(startI, false);
                var endPoint = elementHost.LengthCurve.Evaluate(endI, false);
                // For one point under a layout rule other than Simple, the window is widened back
                // to the raw curve end opposite the justification. Start drops the end offset, End
                // drops the start offset and Middle drops both, with SideOffset lost on the
                // widened ends.
                if (isFixNumber && total == 1 && config.XAxis.LayoutRule != LayoutRule.Simple)
                {
                    if (justification == Justification.Start)
                        endI = endParameter;
                    else if (justification == Justification.End)
                        startI = startParameter;
                    else if (justification == Justification.Middle)
                    {
                        startI = startParameter;
                        endI = endParameter;
                    }
                }

                // Parameter span of the window. Abs keeps it positive even when the offsets make
                // the ends cross.
                var length = Math.Abs(endI - startI);
                var points = new List<XYZ>();
                if (isFixNumber)
                {
                    // The rule whose layout rule text is "fixednumberAndfixeddistance" keeps the
                    // given distance as the step; any other rule splits the window evenly.
                    // Example: length 9 and total 4 give a step of 3. With total 1 the double
                    // division is by zero, which gives infinity for a positive length, so the
                    // stepping loop below stops after its first point.
                    if (config != null)
                        segmentLength = config.XAxis.LayoutRule.ToString() == "fixednumberAndfixeddistance"
                        ? distance : length / (total - 1);
                    else
                        segmentLength = length / (total - 1);
                    // The parameter defaults to the window start, and the single-point block below
                    // may move it.
                    double parameter = startI;
                    // For one point the parameter becomes the window midpoint for Simple and
                    // Middle, the window start for Start, the window end for End, or the gravity
                    // point's parameter for Gravity, falling back to the window start without a
                    // gravity point.
                    if (total == 1)
                    {
                        if (justification == Justification.Simple || justification == Justification.Middle)
                            parameter = startI + length / 2;
                        else if (justification == Justification.Start)
                        {
                            parameter = startI;
                            endI = endParameter;
                        }
                        else if (justification == Justification.End)
                            parameter = endI;
                        else if (justification == Justification.Gravity)
                            parameter = GetGravityPointDistanceParameter(elementHost.LengthCurve, gravityPoint, parameter);
                    }
                    // With zero distance, a single Simple or Gravity point goes to the parameter
                    // chosen above and is tagged center, bypassing the layout rules.
                    if (distance == 0 && total == 1 &&
                        (justification == Justification.Simple || justification == Justification.Gravity))
                    {
                        var point = elementHost.LengthCurve.Evaluate(parameter, false);
                        points.Add(point);
                        pointLocations.Add("center");
                    }
                    else if (layoutDirection == LayoutDirection.outDesctinationSegment &&
                        config.XAxis.LayoutRule.ToString() == "fixednumberAndfixeddistance")
                    {
                        // For the Out direction the walk starts at the window start.
                        // CorrectEndPoints later removes any point that lands on the window end.
                        points = GetPointsByStart(startI, segmentLength, total, elementHost.LengthCurve, config, ref pointLocations);
                    }
                    else if (layoutDirection == LayoutDirection.InDistinationSegment &&
                        config.XAxis.LayoutRule.ToString() == "fixednumberAndfixeddistance")
                    {
                        // For the In direction the walk starts at the window end and goes
                        // backward. CorrectEndPoints later removes any point that lands on the
                        // window start.
                        points = GetPointsByEnd(endI, segmentLength, total, elementHost.LengthCurve, config, ref pointLocations);
                    }
                    else if (layoutDirection == LayoutDirection.InAndOutDestinationSegment &&
                        config.XAxis.LayoutRule.ToString() == "fixednumberAndfixeddistance")
                    {
                        // Both walks are appended, so the list holds total start-tagged points
                        // followed by total end-tagged points, and the two sets can overlap.
                        points.AddRange(GetPointsByStart(startI, segmentLength, total, elementHost.LengthCurve, config, ref pointLocations));
                        points.AddRange(GetPointsByEnd(endI, segmentLength, total, elementHost.LengthCurve, config, ref pointLocations));
                    }
                    else if (layoutDirection == LayoutDirection.Gravity &&
                        config.XAxis.LayoutRule.ToString() == "fixednumberAndfixeddistance")
                    {
                        // gravityPoint is non-null here, because the Gravity direction returned
                        // early without one.
                        var parameter1 = GetGravityPointDistanceParameter(elementHost.LengthCurve, gravityPoint, parameter);
                        points = GetPointsByCenter(total, elementHost.LengthCurve, config, parameter1, segmentLength, ref pointLocations);
                    }
                    else if (layoutDirection == LayoutDirection.Middle &&
                        config.XAxis.LayoutRule.ToString() == "fixednumberAndfixeddistance")
                    {
                        // This is the midpoint of the window after any single-point widening
                        // above.
                        var parameter1 = startI + length / 2;
                        points = GetPointsByCenter(total, elementHost.LengthCurve, config, parameter1, segmentLength, ref pointLocations);
                    }
                    else
                    {
                        // Line-based rules reset the window to the offset bounds, undoing any
                        // single-point widening, and store its span in the rule's
                        // FixedMaximalDistance. That value stays on the shared rule object, and
                        // GetPointsByCenter reads it to shift odd-count centers by half of it.
                        if (IsLineBasedRule(config))
                        {
                            parameter = startParameter + startOffset + config.XAxis.SideOffset;
                            endI = endParameter - endOffset + config.XAxis.SideOffset;
                            config.XAxis.FixedMaximalDistance = endI - parameter;
                        }

                        // Steps from the window start until past the end, capped at 1000 points.
                        // The 0.001 tolerance keeps a last point that lands on the end despite
                        // rounding. Example: window 1.5 to 8.5 with step 3.5 yields parameters
                        // 1.5, 5.0 and 8.5.
                        for (var i = 0; i <= 999; i++)
                        {
                            if (parameter > (endI + 0.001))
                                break;
                            var point = elementHost.LengthCurve.Evaluate(parameter, false);
                            points.Add(point);
                            parameter = parameter + segmentLength;
                        }

                        // The tags split the points into halves: the first half start, a middle
                        // center when the count is odd, and the last half end. Five points give
                        // start, start, center, end, end. Fewer than two points give a single
                        // center tag, including when no point was laid.
                        var total1 = points.Count;
                        var half = total1 / 2;
                        if (half >= 1)
                        {

                            for (var i = 0; i < half; i++)
                                pointLocations.Add("start");
                            if (!CheckNumberIsEven(total1))
                                pointLocations.Add("center");
                            for (var i = 0; i < half; i++)
                                pointLocations.Add("end");
                        }
                        else
                            pointLocations.Add("center");
                    }
                    // Only the In and Out segment directions remove anything here. The tags
                    // already appended are left as they are.
                    CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);
                    return points;
                }
                // In distance mode the given distance is the step. The points below are either the
                // result (Simple, Gravity) or only a count for the fixed-number call further down
                // (Start, End, Middle).
                segmentLength = distance;
                var startPointMax = (XYZ)null;
                var endPointMax = (XYZ)null;
                switch (justification)
                {
                    // Start, End and Middle all gather points the same way, from both window ends
                    // toward the center. They record the last point reached from each side for
                    // SetPointsFromMaxDistance.
                    case Justification.End:
                        MaxDistancePoints(elementHost.LengthCurve, segmentLength,
                            startI, endI, length, points, ref startPointMax, ref endPointMax, out _, out double considerstartPoint1);
                        break;
                    case Justification.Start:
                        MaxDistancePoints(elementHost.LengthCurve, segmentLength,
                            startI, endI, length, points, ref startPointMax, ref endPointMax, out _, out double considerstartpoint);
                        break;
                    case Justification.Middle:
                        MaxDistancePoints(elementHost.LengthCurve, segmentLength,
                            startI, endI, length, points, ref startPointMax, ref endPointMax, out _, out double considerstartPpoint);
                        break;
                    case Justification.Simple:
                        // Simple walks from the window midpoint forward to the end, then from one
                        // step before the midpoint backward to the start, so the list is not in
                        // curve order. Example: window 0 to 10 with step 4 gives 5 and 9 forward,
                        // then 1 backward.
                        var currentParameters = length / 2 + startI;
                        var startPointCenter = currentParameters;
                        for (var i = 0; i <= 999; i++)
                        {
                            if (currentParameters > (endI + 0.001))
                                break;
                            var point = elementHost.LengthCurve.Evaluate(currentParameters, false);
                            points.Add(point);
                            currentParameters = currentParameters + segmentLength;
                        }

                        currentParameters = startPointCenter - segmentLength;
                        for (var i = 0; i <= 999; i++)
                        {
                            if (currentParameters < (startI - 0.001))
                                break;
                            var point = elementHost.LengthCurve.Evaluate(currentParameters, false);
                            points.Add(point);
                            currentParameters = currentParameters - segmentLength;
                        }
                        break;
                    case Justification.Gravity:
                        // Gravity makes the same two walks from the gravity point's parameter, or
                        // from parameter 0 when there is no gravity point. The forward walk stops
                        // past the window end and the backward walk stops before the window start.
                        var currentParameters1 = GetGravityPointDistanceParameter(elementHost.LengthCurve, gravityPoint, 0);
                        var startPointCenter1 = currentParameters1;
                        for (var i = 0; i <= 999; i++)
                        {
                            if (currentParameters1 > (endI + 0.001))
                                break;
                            var point = elementHost.LengthCurve.Evaluate(currentParameters1, false);
                            points.Add(point);
                            currentParameters1 = currentParameters1 + segmentLength;
                        }
                        currentParameters1 = startPointCenter1 - segmentLength;
                        for (var i = 0; i <= 999; i++)
                        {
                            if (currentParameters1 < (startI - 0.001))
                                break;
                            var point = elementHost.LengthCurve.Evaluate(currentParameters1, false);
                            points.Add(point);
                            currentParameters1 = currentParameters1 - segmentLength;
                        }
                        break;
                }

                // Start, End and Middle discard their gathered points and rerun the whole method
                // in fixed-number mode with the count derived from them. That rerun is where their
                // location tags get appended.
                if (justification == Justification.Middle && !isFixNumber)
                {
                    return SetPointsFromMaxDistance(elementHost, distance, rest, segmentLength, layoutDirection,
                        points, startPointMax, endPointMax, gravityPoint, config, ref pointLocations);
                }
                if (justification == Justification.End && !isFixNumber)
                {
                    return SetPointsFromMaxDistance(elementHost, distance, rest, segmentLength, layoutDirection,
                        points, startPointMax, endPointMax, gravityPoint, config, ref pointLocations);
                }
                if (justification == Justification.Start && !isFixNumber)
                {
                    return SetPointsFromMaxDistance(elementHost, distance, rest, segmentLength, layoutDirection,
                        points, startPointMax, endPointMax, gravityPoint, config, ref pointLocations);
                }
                // Simple and Gravity results in distance mode reach here with no location tags
                // appended.
                CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);
                return points;
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Returns the end parameter of a bound line drawn from the curve's start point straight to
        /// the gravity point, so it measures a straight distance, not an arc length along a curved
        /// host. With no gravity point the supplied parameter comes back unchanged.
        /// </summary>
        private static double GetGravityPointDistanceParameter(Curve oCurve, XYZ gravityPoint, double currentParameter)
        {
            if (gravityPoint != null)
            {
                var line2 = LineUtils.NewLineBound(oCurve.GetEndPoint(0), gravityPoint);
                currentParameter = line2.GetEndParameter(1);
            }
            return currentParameter;
        }

		 /// <summary>
		 /// True only for the four rule names listed, compared exactly and case-sensitively.
		 /// </summary>
		 public static bool IsLineBasedRule(SDRule rule)
        {
            var lineBasedRuleWasUsed = false;
            if (rule.RuleName == "LineSideFaces" || rule.RuleName == "LineEndFaces" ||
                rule.RuleName == "LineTopBottomBased" || rule.RuleName == "LineVerticalSideFaces")
                lineBasedRuleWasUsed = true;
            return lineBasedRuleWasUsed;
        }

        /// <summary>
        /// Turns the distance-mode gathering into a point count: the gathered count, plus one when
        /// the gap between the last start-side and last end-side points exceeds the step. Example
        /// on a straight host: window 0 to 10 with step 3 gathers 0, 3, 10 and 7. The gap from 3 to
        /// 7 is 4, so total becomes 5, and the rerun spaces the points 2.5 apart unless the rule
        /// keeps the fixed distance.
        /// </summary>
        private static List<XYZ> SetPointsFromMaxDistance(ElementHost elementHost, double distance, double rest,
            double segmentLength, LayoutDirection layoutDirection, List<XYZ> points, XYZ startEndLast0, XYZ startEndLast1,
            XYZ gravityPoint, SDRule config, ref List<string> pointLocation)
        {
            var total = points.Count;
            if (startEndLast0.DistanceTo(startEndLast1) > distance)
                total = points.Count + 1;
            return GetPointsOnLine(elementHost, true, total, distance, rest, segmentLength, 
                layoutDirection, gravityPoint, config, ref pointLocation);
        }

        /// <summary>
        /// Walks from the window start toward its center and from the window end back toward it,
        /// each capped at 1000 points. Points go into the caller's list, and the matching
        /// last-point reference changes only when a point is added. A point exactly on the center
        /// is taken by neither walk, since each stops 0.001 short of it.
        /// </summary>
        private static void MaxDistancePoints(Curve oCurve, double segmentLength, double startParameter,
            double endParameter, double length, List<XYZ> points, ref XYZ startEndLast0, 
            ref XYZ startEndLast1, out double currentParameters, out double centerParameter)
        {
            centerParameter = startParameter + length / 2;
            currentParameters = startParameter;
            for (var i = 0; i <= 999; i++)
            {
                if (currentParameters > (centerParameter - 0.001))
                    break;
                var point = oCurve.Evaluate(currentParameters, false);
                points.Add(point);
                startEndLast0 = point;
                currentParameters = currentParameters + segmentLength;
            }
            currentParameters = endParameter;
            for (var i = 0; i <= 999; i++)
            {
                if (currentParameters < (centerParameter + 0.001))
                    break;
                var point = oCurve.Evaluate(currentParameters, false);
                points.Add(point);
                startEndLast1 = point;
                currentParameters = currentParameters - segmentLength;
            }
        }

		/// <summary>
		/// The first loop lays number/2 points forward and the second lays the rest backward, each
		/// stepping before it evaluates. All tags are center. For an even count the walks start
		/// half a step either side of the center: number 4, center 5 and step 2 give 6, 8, 4, 2.
		/// GetPointsByCenter passes isEven false only after placing the center itself, with an even
		/// remainder: number 4 around center 5 gives 7, 9, 3, 1.
		/// </summary>
		public static List<XYZ> CenterPoints(Curve oCurve, int number, double segmentLength,
            double centerParameter, bool isEven, SDRule config, ref List<string> pointLocation)
        {
            var points = new List<XYZ>();
            var i = 0;
            var parameter = centerParameter;
            // For an even count the forward walk starts half a step before the center, so its
            // first point falls half a step after it.
            if (isEven) parameter = centerParameter - segmentLength / 2;
            while (number / 2 > i)
            {
                parameter = parameter + segmentLength;
                var point = oCurve.Evaluate(parameter, false);
                points.Add(point);
                pointLocation.Add("center");
                i++;
            }
               
            // The backward walk starts half a step after the center for an even count, or at the
            // center itself. Its first point is therefore one step before the center, which the
            // caller has already placed.
            if (isEven) parameter = centerParameter + segmentLength / 2;
            else parameter = centerParameter;
            while (number > i)
            {
                parameter = parameter - segmentLength;
                var point = oCurve.Evaluate(parameter, false);
                points.Add(point);
                pointLocation.Add("center");
                i++;
            }
            return points;
        }

		/// <summary>
		/// For InDistinationSegment every point within 0.001 of the window start point is removed,
		/// and for outDesctinationSegment every point within 0.001 of the window end point. Each
		/// pass removes one match and queries again until none is left. The list is edited in
		/// place, and an exception stops the trimming where it got to.
		/// </summary>
		public static void CorrectEndPoints(ref List<XYZ> points, XYZ startCalculatedPoint, 
            XYZ endCalculatedPoint, LayoutDirection layoutDirection)
        {
            try
            {
                while (true)
                {
                    // Points are matched by distance rather than equality, so near-coincident
                    // points within 0.001 also count.
                    var startPoints = points.Where(item => item.DistanceTo(startCalculatedPoint) < 0.001).ToList();
                    if (layoutDirection != LayoutDirection.InDistinationSegment || startPoints.Count <= 0)
                        break;
                    points.Remove(startPoints[0]);
                }
                while (true)
                {
                    var endPoints = points.Where(item => item.DistanceTo(endCalculatedPoint) < 0.001).ToList();
                    if (layoutDirection != LayoutDirection.outDesctinationSegment || endPoints.Count <= 0)
                        break;
                    points.Remove(endPoints[0]);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// When the curve runs toward the lower X, or the lower Y when X is equal, Start and End
        /// are swapped, and so are the In and Out segment directions, so that each keeps naming
        /// the same end in plan. A curve whose ends share X and Y, such as a vertical one, is left
        /// unchanged.
        /// </summary>
        public static void CorrectJustification(Curve oCurve, ref Justification _justification,
            ref LayoutDirection layoutDirection)
        {
            try
            {
                var startPoint = CurveUtils.GetEndPoint(oCurve, 0);
                var endPoint = CurveUtils.GetEndPoint(oCurve, 1);
                if (Math.Abs(startPoint.X - endPoint.X) < 0.001 && Math.Abs(startPoint.Y - endPoint.Y) < 0.001) return;
                // Only Start and End are flipped. Any other justification falls to the else
                // branch, where just the In and Out direction is swapped.
                if (_justification == Justification.End || _justification == Justification.Start)
                {
                    if (Math.Abs(startPoint.X - endPoint.X) < 0.001)
                    {
                        if (startPoint.Y > endPoint.Y)
                        {
                            _justification = _justification == Justification.Start ? Justification.End : Justification.Start;
                            ChangeSEExtensionOption(ref layoutDirection);
                        }
                    }
                    else
                    {
                        if (startPoint.X > endPoint.X)
                        {
                            _justification = _justification == Justification.Start ? Justification.End : Justification.Start;
                            ChangeSEExtensionOption(ref layoutDirection);
                        }
                    }
                }
                else
                {
                    if (Math.Abs(startPoint.X - endPoint.X) < 0.001)
                    {
                        if (startPoint.Y > endPoint.Y)
                            ChangeSEExtensionOption(ref layoutDirection);
                    }
                    else
                    {
                        if (startPoint.X > endPoint.X)
                            ChangeSEExtensionOption(ref layoutDirection);
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Swaps InDistinationSegment and outDesctinationSegment. Every other direction is left
        /// unchanged.
        /// </summary>
        public static void ChangeSEExtensionOption(ref LayoutDirection layoutDirection)
        {
            try
            {
                if (layoutDirection == LayoutDirection.outDesctinationSegment)
                    layoutDirection = LayoutDirection.InDistinationSegment;
                else if (layoutDirection == LayoutDirection.InDistinationSegment)
                    layoutDirection = LayoutDirection.outDesctinationSegment;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns width and height vectors only for MEP curves that IfToGetWHFromConnectors
        /// accepts. Any other element, null, or a failure in the lookup gives null.
        /// </summary>
        public static InsertElements.MepCurveWHVectors GetWHFromConnectors(Element element)
        {
            try
            {
                if (element != null && element is MEPCurve)
                {
                    var mepCurve = element as MEPCurve;
                    if (mepCurve != null && IfToGetWHFromConnectors(mepCurve))
                        return InsertElements.MepCurveWidthHeightVectors.GetMepCurveWHVectorsByPositiveDirection(mepCurve);
                }
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// True for a duct whose GetShape reports Rectangular and for any cable tray. Other duct
        /// shapes, pipes, conduits and null give false.
        /// </summary>
        public static bool IfToGetWHFromConnectors(MEPCurve mepCurve)
        {
            try
            {
                if (mepCurve != null)
                {
                    if (mepCurve is Duct)
                    {
                        if (mepCurve.GetShape() == ConnectorProfileType.Rectangular)
                            return true;
                    }
                    else if (mepCurve is CableTray)
                        return true;
                }
            }
            catch
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// Only non-horizontal curves get a vector: GetCrossProduct is applied to the curve vector
        /// and BasisZ, then to the curve vector and that result. Horizontal curves and failures
        /// return null.
        /// </summary>
        public static XYZ GetLineVector(Curve curve, XYZ point)
        {
            try
            {
                if (!curve.IsHorizontal())
                {
                    var curveVector = curve.GetVectorOfCurve();
                    var perpendicularVector = curveVector.GetCrossProduct(XYZ.BasisZ);
                    return curveVector.GetCrossProduct(perpendicularVector);
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Chooses a vector from the bend-angle position that GetDegreesPosition reads. At -90 or
        /// 270 degrees the facing orientation is negated when the instance is flipped both ways or
        /// neither way, and kept when flipped one way; at 90 or -270 that rule is reversed. At 180
        /// or -180 the incoming vector is negated, and at any other angle it is returned as given.
        /// faminst must be non-null for the ±90 and ±270 cases.
        /// </summary>
        public static XYZ CalculateVectorProjectTop(XYZ lineVector, Element element, FamilyInstance faminst)
        {
            if ((GetDegreesPosition(element) == CroosPosition.MinusNinety || GetDegreesPosition(element) == CroosPosition.TwoHungredSeventy))
            {
                if (faminst.FacingFlipped && faminst.HandFlipped)
                    lineVector = faminst.FacingOrientation.Negate();
                else if (!faminst.HandFlipped && !faminst.FacingFlipped)
                    lineVector = faminst.FacingOrientation.Negate();
                else
                    lineVector = faminst.FacingOrientation;
            }
            if (GetDegreesPosition(element) == CroosPosition.Ninety || GetDegreesPosition(element) == CroosPosition.MinusTwoHungredSeventy)
            {
                if (faminst.FacingFlipped && faminst.HandFlipped)
                    lineVector = faminst.FacingOrientation;
                else if (!faminst.HandFlipped && !faminst.FacingFlipped)
                    lineVector = faminst.FacingOrientation;
                else
                    lineVector = faminst.FacingOrientation.Negate();
            }

            if (GetDegreesPosition(element) == CroosPosition.HungedEighty || GetDegreesPosition(element) == CroosPosition.MinusHungedEighty)
                lineVector = lineVector.Negate();

            return lineVector;
        }

        /// <summary>
        /// Converts the bend angle from radians to degrees rounded to two places. It returns false
        /// only for values strictly between 90 and 270 or when the parameter is missing, so 0, 45,
        /// 90, 270 and -90 all give true while 180 gives false.
        /// </summary>
        public static bool IsRotated90OR270Degrees(Element e)
        {
            var parameter = e.GetParameter_InstanceOrType(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            if (parameter != null)
            {
                var degrees = Math.Round((decimal)(parameter.GetParameterValueAsDoubleNotNullable() * (180 / Math.PI)), 2);
                if (degrees > 90 && degrees < 270)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the point against lineVector by three times the element's H value, or by 1
        /// internal unit when GetH throws. Example: an H of 0.5 moves the point 1.5 units opposite
        /// lineVector.
        /// </summary>
        public static XYZ MovePointBehindElement(XYZ point, Element element, XYZ lineVector)
        {
            double moveDistance = 1;
            try
            {
                moveDistance = element.GetH() * 3;
            }
            catch
            {
                // ignored
            }
            return point + lineVector.Negate() * moveDistance;
        }

        /// <summary>
        /// Matches the two-decimal degree value exactly against ±90, ±180 and ±270. Any other
        /// angle, a missing parameter or a failure gives Zero, so 0, 45 and 360 all map to Zero.
        /// </summary>
        public static CroosPosition GetDegreesPosition(Element e)
        {
            var position = CroosPosition.Zero;
            try
            {
                var parameter = e.GetParameter_InstanceOrType(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
                if (parameter != null)
                {
                    var degrees = Math.Round((decimal)(parameter.GetParameterValueAsDoubleNotNullable() * (180 / Math.PI)), 2);
                    if (degrees == 90)
                        position = CroosPosition.Ninety;
                    if (degrees == -90)
                        position = CroosPosition.MinusNinety;
                    if (degrees == 180)
                        position = CroosPosition.HungedEighty;
                    if (degrees == -180)
                        position = CroosPosition.MinusHungedEighty;
                    if (degrees == 270)
                        position = CroosPosition.TwoHungredSeventy;
                    if (degrees == -270)
                        position = CroosPosition.MinusTwoHungredSeventy;
                }
            }
            catch
            {
                // ignored
            }
            return position;
        }

        /// <summary>
        /// True for exactly ±90 or ±270 degrees after rounding to two places. Unlike
        /// GetDegreesPosition, this method does not catch an exception from the parameter read.
        /// </summary>
        public static bool IsFramingFlipped90Degrees(Element e)
        {
            var parameter = e.GetParameter_InstanceOrType(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            if (parameter != null)
            {
                var degrees = Math.Round((decimal)(parameter.GetParameterValueAsDoubleNotNullable() * (180 / Math.PI)), 2);
                if (degrees == 90 || degrees == -90)
                    return true;
                if (degrees == 270 || degrees == -270)
                    return true;
                return false;
            }
            return false;
        }

        
        /// <summary>
        /// A reference face comes from the first exterior side face of a Wall, or of a Part's host;
        /// no face is found for other element types. Right returns the listed point nearest that
        /// face's center. Any other location returns the first listed point that differs from it,
        /// which with more than two points need not be the farthest. An empty list returns null and
        /// leaves oSelectedFace unchanged.
        /// </summary>
        public static XYZ GetLeftOrRightSideFace(Element element, Location location,
            List<PointAndElement> pointAndElementList, ref Face oSelectedFace, Part part)
        {
            
            Face face = null;
            
            if (element is Wall)
                face = (element as HostObject).GetGeometryObjectFromReference(HostObjectUtils.GetSideFaces(element as HostObject, ShellLayerType.Exterior)[0]) as Face;
            if (element is Part)
            {
                var host = ((element as Part).GetPartsHost()) as HostObject;
                face = (host.GetGeometryObjectFromReference(HostObjectUtils.GetSideFaces(host, ShellLayerType.Exterior)[0])) as Face;
            }
            var points = new List<XYZ>();
            foreach (var point in pointAndElementList)
            {
                points.Add(point.Point);
            }
            if (points.Count > 0)
            {
                var faceCenter = face.GetFaceCenter();
                if (location == Location.Right)
                {
                    var pointNearestRightFace = faceCenter.GetNearestPoint(points);
                    // The entry is found again by its point so that the face stored with it in
                    // AdditionalData can be returned through oSelectedFace.
                    var pointNearestCenter = pointAndElementList.Find(x => x.Point == pointNearestRightFace);
                    if (pointNearestCenter != null)
                    {
                        var faceElement = pointNearestCenter.AdditionalData as Face;
                        oSelectedFace = faceElement;
                        return pointNearestCenter.Point;
                    }
                }
                else
                {
                    var pointNearestRightFace = faceCenter.GetNearestPoint(points);
                    var pointNearestCenter = pointAndElementList.Find(x => x.Point != pointNearestRightFace);
                    if (pointNearestCenter != null)
                    {
                        var faceElement = pointNearestCenter.AdditionalData as Face;
                        oSelectedFace = faceElement;
                        return pointNearestCenter.Point;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gathers planar faces from the element's solids and from solids inside its geometry
        /// instances, filtered by normal direction in AddPlanarFacesByZ, and asks GetLowerFace to
        /// pick one. The face list grows across solids and the pick is redone after each solid, so
        /// the last pick sees every face gathered. Returns null when the element has no geometry.
        /// </summary>
        public static PlanarFace GetLowestPlanarFace(Element oElement, bool top, XYZ direction)
        {
            PlanarFace oSelectedFace = null;
            var oGeometryOptions = InsertElementByFace.GetDetailLevelOptions(oElement);
            var oGeometryElement = oElement.get_Geometry(oGeometryOptions);
            if (oGeometryElement != null)
            {
                var planarFaces = new List<PlanarFace>();
                foreach (var geometryObject in oGeometryElement)
                {
                    if (geometryObject != null && geometryObject is Solid)
                    {
                        var oSolid = geometryObject as Solid;
                        if (oSolid != null && oSolid.Faces != null)
                        {
                            foreach (var oFace in oSolid.Faces)
                            {
                                if (oFace is PlanarFace)
                                {
                                    var oPlanarFace = oFace as PlanarFace;
                                    // Rounding to three places treats a normal whose Z is under
                                    // 0.0005 in size as vertical, and AddPlanarFacesByZ never
                                    // keeps such faces.
                                    var zNormal = Math.Round(oPlanarFace.FaceNormal.Z, 3, MidpointRounding.AwayFromZero);
                                    AddPlanarFacesByZ(oElement, top, ref planarFaces, oPlanarFace, zNormal);
                                }
                            }
                            oSelectedFace = InsertElementByFace.GetLowerFace(planarFaces, top, ElementGeometryType.PlanarFace);
                        }
                    }
                    if (geometryObject != null && geometryObject is GeometryInstance)
                    {
                        // The instance face's normal is mapped through the instance transform
                        // before the Z test, so the sign follows the instance's orientation in the
                        // model. A null transform is treated as identity.
                        var transform = (geometryObject as GeometryInstance).Transform;
                        if (transform == null)
                            transform = Transform.Identity;

                        var geoElement = ((geometryObject as GeometryInstance).GetInstanceGeometryElementFromGeometryInstance());
                        if (geoElement != null)
                        {
                            foreach (var instGeo in geoElement)
                            {
                                if (instGeo != null && instGeo is Solid)
                                {
                                    var oInstanceSolid = instGeo as Solid;
                                    if (oInstanceSolid != null && oInstanceSolid.Faces != null)
                                    {
                                        foreach (var oInstanceFace in oInstanceSolid.Faces)
                                        {
                                            if (oInstanceFace is PlanarFace)
                                            {
                                                var oInstancePlanarFace = oInstanceFace as PlanarFace;
                                                var zNormal = Math.Round(transform.OfVector(oInstancePlanarFace.FaceNormal).Z, 3, MidpointRounding.AwayFromZero);
                                                AddPlanarFacesByZ(oElement, top, ref planarFaces, oInstancePlanarFace, zNormal);
                                            }
                                        }
                                        oSelectedFace = InsertElementByFace.GetLowerFace(planarFaces, top, ElementGeometryType.PlanarFace);

                                    }

                                }
                            }
                        }
                    }
                }
            }
            return oSelectedFace;
        }

        /// <summary>
        /// Generic Model elements keep every face with a nonzero Z normal, up or down, ignoring
        /// top. Other categories keep upward faces when top is set and downward faces otherwise.
        /// Faces with a zero Z normal are never kept.
        /// </summary>
        private static void AddPlanarFacesByZ(Element oElement, bool top, ref List<PlanarFace> planarFaces, PlanarFace pf, double zNormal)
        {
            if (oElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
            {
                if (zNormal > 0 || zNormal < 0)
                    planarFaces.Add(pf);
            }
            else
            {
                if (top)
                {
                    if (zNormal > 0)
                        planarFaces.Add(pf);
                }
                else
                {
                    if (zNormal < 0)
                        planarFaces.Add(pf);
                }
            }
        }

		/// <summary>
		/// Finds elements or model lines near relatedElement as (element, curve) pairs, choosing
		/// the search by what the connection type's family symbol id resolves to. Returns null
		/// instead of an empty list, and also on any exception.
		/// </summary>
		public static List<Tuple<Element, Curve>> GetIntersectionCurvesAndElements(
            Document doc, Element relatedElement , 
            Curve detailsHostElementCurve, SDRule config)
        {
            try
            {
                var linesAndElements = new List<Tuple<Element, Curve>>();
                var intId = config.ConnTypeSettings.FamilySymbolId.IntegerValue;
                var coordElement = doc.GetElement(intId);
                // When the id resolves to nothing, only framing, pipe, duct, cable tray and
                // conduit categories are searched. The related element's bounding box is raised by
                // the minimal distance at its bottom and by the maximal distance at its top.
                // Candidates are kept when their line origin's Z lies within the same offsets
                // above the host line's origin: a host at Z 10 with distances 1 and 3 keeps Z 11
                // to 13.
                if (coordElement == null)
                {
                    if (config.ConnTypeSettings.CategoryId.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming || 
                        config.ConnTypeSettings.CategoryId.IntegerValue == (int)BuiltInCategory.OST_PipeCurves ||
                        config.ConnTypeSettings.CategoryId.IntegerValue == (int)BuiltInCategory.OST_DuctCurves ||
                        config.ConnTypeSettings.CategoryId.IntegerValue == (int)BuiltInCategory.OST_CableTray ||
                        config.ConnTypeSettings.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Conduit)
                    {
                        var box = relatedElement.get_BoundingBox(null);
                        if (box != null)
                        {
                            var detailsSearchingMaxDistance = (config.ConnTypeSettings.MaximalSearchingDistance);
                            var detailsSearchingMinDistance = (config.ConnTypeSettings.MinimalSearchingDistance);
                            var searchingMinVector = new XYZ(box.Min.X, box.Min.Y, box.Min.Z + detailsSearchingMinDistance);
                            var searchingMaxVector = new XYZ(box.Max.X, box.Max.Y, box.Max.Z + detailsSearchingMaxDistance);
                            var collector = doc.GetFilteredElementCollectorByBoundingBoxXYZ(searchingMinVector, searchingMaxVector, true);
                            // FilteredElementCollector filters narrow the collector they are
                            // called on, so this unassigned chain still applies to the loop below.
                            collector.OfCategoryId(config.ConnTypeSettings.CategoryId)
                                .Excluding(new List<ElementId> { relatedElement.Id });
                            var elementLine = detailsHostElementCurve as Line;
                            foreach (var item in collector)
                            {
                                try
                                {
                                    var curve = item.GetLocationCurveCurve();
                                    var connLine = curve as Line;
                                    if (connLine != null && (connLine.Origin.Z >= elementLine.Origin.Z + detailsSearchingMinDistance &&
                                    connLine.Origin.Z <= elementLine.Origin.Z + detailsSearchingMaxDistance))
                                        linesAndElements.Add(new Tuple<Element, Curve>(item, curve));
                                }
                                catch
                                {
                                    //ignored
                                }
                            }
                        }
                    }
                    return linesAndElements.Count > 0 ? linesAndElements : null;
                }
                // A line style id selects every model line drawn in that style.
                if (coordElement is GraphicsStyle)
                {
                    if (intId != ElementId.InvalidElementId.IntegerValue)
                    {
                        try
                        {
                            if (doc.GetElement(intId) is GraphicsStyle coordElem)
                            {
                                foreach (var modelLine in GetModelLines(doc, coordElem))
                                {
                                    var curve = modelLine.GetLocationCurveCurve();
                                    if (curve != null)
                                        linesAndElements.Add(new Tuple<Element, Curve>(modelLine, curve));
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
                else
                {
                    // For any other element, the bounding box is extended down and up by the
                    // maximal distance, then cut at mid-height for a one-sided search. Example:
                    // box Z 0 to 4 with distance 2 searches -2 to 6; Additional1 limits that to -2
                    // to 2 and a top direction to 2 to 6. Candidates take the resolved element's
                    // category and must pass the IntersectionsFinder predicate.
                    var box = relatedElement.get_BoundingBox(null);
                    if (box != null)
                    {
                        var detailsSearchingMaxDistance = (config.ConnTypeSettings.MaximalSearchingDistance);
                        var bottomtTopPoint = new XYZ(box.Max.X, box.Max.Y, box.Min.Z);
                        // The two points differ only in Z, so this is half the box height.
                        var detailsHostElementHeightD = (bottomtTopPoint.DistanceTo(box.Max)) / 2;
                        var searchingMinVector = new XYZ(box.Min.X, box.Min.Y, box.Min.Z - detailsSearchingMaxDistance);
                        var searchingMaxVector = new XYZ(box.Max.X, box.Max.Y, box.Max.Z + detailsSearchingMaxDistance);
                        if (config.ConnTypeSettings.ConnectionDirection == ConnectionDirection.Additional1)
                            searchingMaxVector = new XYZ(box.Max.X, box.Max.Y, box.Max.Z - detailsHostElementHeightD);
                        else if (config.ConnTypeSettings.ConnectionDirection.IsTopSimple())
                            searchingMinVector = new XYZ(box.Min.X, box.Min.Y, box.Min.Z + detailsHostElementHeightD);
                        var collector = doc.GetFilteredElementCollectorByBoundingBoxXYZ(searchingMinVector, searchingMaxVector, true);
                        collector.OfCategoryId(coordElement.Category.Id);
                        var filter = IntersectionsFinder.GetValidAroundElementPredicate(config.ConnTypeSettings, doc);
                        foreach (var item in collector)
                        {
                            try
                            {
                                if (filter(item))
                                {
                                    var curve = item.GetLocationCurveCurve();
                                    if (curve != null)
                                        linesAndElements.Add(new Tuple<Element, Curve>(item, curve));
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                    }
                }
                if (linesAndElements.Count > 0)
                    return linesAndElements;
            }
            catch
            {
                // ignored
            }
            return null;
        }

         /// <summary>
         /// Scans all curve elements in the document and keeps the model lines whose line style id
         /// equals the given style's id. Returns null when none match or on failure.
         /// </summary>
         public static List<ModelLine> GetModelLines(Document doc, GraphicsStyle lineGraphicsStyle)
        {
            try
            {
                var lineGraphicsStyleId = lineGraphicsStyle.Id.IntegerValue;
                var modelLines = new List<ModelLine>();
                foreach (var item in doc.GetFilteredElementCollectorByClass(typeof(CurveElement)))
                {
                    if (item is ModelLine)
                    {
                        var modelLine = item as ModelLine;
                        if (modelLine.LineStyle != null &&
                            modelLine.LineStyle.Id.IntegerValue == lineGraphicsStyleId)
                            modelLines.Add(modelLine);
                    }
                }
                if (modelLines.Count > 0)
                    return modelLines;
            }
            catch
            {
                // ignored
            }
            return null;
        }

         /// <summary>
         /// Works only on a straight host. Host and candidate lines are flattened to one height and
         /// intersected in plan, and a vertical line through that plan point is then intersected
         /// with the real host. A point within 0.001 of one already found is skipped, so the first
         /// candidate to reach a spot is the one kept. Returns null for a non-line host, when
         /// nothing intersects, or on failure.
         /// </summary>
         public static List<PointElementAndCurve> GetPoints(Curve oCurve, List<Tuple<Element, Curve>> linesAndElements)
        {
            try
            {
                if (!(oCurve is Line))
                    return null;
                var points = new List<PointElementAndCurve>();
                var connPoint1 = CurveUtils.GetEndPoint(oCurve, 0);
                var connPoint2 = CurveUtils.GetEndPoint(oCurve, 1);
                var _ = oCurve.GetVectorOfCurve();
                var pointZ = connPoint1.Z;

                // The lower of the host's two end heights becomes the common plan height.
                if (connPoint2.Z < pointZ)
                    pointZ = connPoint2.Z;
                var frstPoint = new XYZ(connPoint1.X, connPoint1.Y, pointZ);
                var secPoint = new XYZ(connPoint2.X, connPoint2.Y, pointZ);
                var detailsLine1 = LineUtils.NewLineBound(frstPoint, secPoint);
                foreach (var item in linesAndElements)
                {
                    if (item != null && item.Item2 is Line)
                    {
                        var point1 = CurveUtils.GetEndPoint(item.Item2, 0);
                        var point2 = CurveUtils.GetEndPoint(item.Item2, 1);
                        var modelPoint1 = new XYZ(point1.X, point1.Y, pointZ);
                        var modelPoint2 = new XYZ(point2.X, point2.Y, pointZ);
                        var modelLine1 = LineUtils.NewLineBound(modelPoint1, modelPoint2);
                        XYZ centerXyz = null;
                        if (modelLine1 != null)
                            centerXyz = detailsLine1.GetCurvesIntersectionPoint(modelLine1);
                        if (centerXyz != null)
                        {
                            // The unbound vertical line recovers the point at the host's real
                            // height, which differs from the plan height when the host slopes.
                            var cline = LineUtils.NewLineUnbound(centerXyz, XYZ.BasisZ);
                            var intersectionPoint = oCurve.GetCurvesIntersectionPoint(cline);
                            if (intersectionPoint != null)
                            {
                                if (points.Select(existing => new { item = existing, dist = intersectionPoint.DistanceTo(existing.Point) })
                                    .Where(a => a.dist < 0.001).Select(a => a.item).Count() == 0)
                                points.Add(new PointElementAndCurve(intersectionPoint, item.Item2, item.Item1));
                            }
                        }
                    }
                }
                if (points.Count > 0)
                    return points;
            }
            catch
            {
                // ignored
            }
            return null;
        }

		/// <summary>
		/// Zero counts as even. A negative odd number leaves a remainder of -1 and counts as odd.
		/// </summary>
		public static bool CheckNumberIsEven(int number) => number % 2 == 0;

		/// <summary>
		/// Projects the element line and nearby candidate lines onto a plane built from
		/// verticalPlaneDirection and the element's origin. It keeps candidates whose projections
		/// meet the element's and that lie on the chosen side, or on the line itself. Each
		/// intersection's distance from the projected element start becomes a raw parameter on the
		/// original curve.
		/// </summary>
		private static List<PointElementAndCurve> GetHorizontalIntersectionPoints(
            Document doc, Element relatedElement,
            Curve elementCurve, SDRule config)
        {
            var result = new List<PointElementAndCurve>();
            var elementLine = elementCurve as Line;
            var isElementVertical = LineUtils.IsVertical(elementLine);
            // Additional3 selects the +1 side and every other connection direction the -1 side.
            // The sign drives both the plane direction and the side test below.
            var rotationDirection = config.ConnTypeSettings.ConnectionDirection == ConnectionDirection.Additional3 ? 1 : -1;

            var verticalPlaneDirection = GetVerticalPlaneDirection(relatedElement, elementLine, rotationDirection);

            var elementsWithCurves = GetIntersectingElements(doc, relatedElement, elementCurve, verticalPlaneDirection, config);
            var plane = PlaneUtils.NewPlane(verticalPlaneDirection, elementLine.Origin);
            var distanceToParameter = new List<Tuple<double, Element,Curve>>();
            var projectedElementCurve = ProjectionUtils.CurveProjectionOnPlane(elementCurve, plane) as Line;

            foreach (var elementWithCurve in elementsWithCurves)
            {
                var projectedCurve = ProjectionUtils.CurveProjectionOnPlane(elementWithCurve.Item2, plane) as Line;

                if (projectedCurve == null)
                    continue;

                // Candidates whose projection is not a Line, or that miss the projected element
                // line, are skipped.
                var intersectionPoint = projectedCurve.GetCurvesIntersectionPoint(projectedElementCurve);
                if (intersectionPoint == null)
                    continue;

                var curveOrigin = ((Line)elementWithCurve.Item2).Origin;
                double pointSide = 0;
                // For a vertical element the side is read from each candidate line toward the
                // element origin and negated. Otherwise it is read from the element line toward
                // the candidate's origin.
                if (isElementVertical)
                    pointSide = -(LineUtils.PointSide(elementWithCurve.Item2 as Line, elementLine.Origin));
                else pointSide = LineUtils.PointSide(elementLine, curveOrigin);
                var projection = Math.Sign(pointSide);
                // A candidate with a side value equal to zero lies on the element line and is kept
                // whichever side was chosen.
                if ((projection == rotationDirection || DoubleUtilities.IsDoublesEqual(pointSide, 0)))
                {
                    var distance = intersectionPoint.DistanceTo(projectedElementCurve.GetEndPoint(0));
                    distanceToParameter.Add(new Tuple<double, Element,Curve>(distance, elementWithCurve.Item1, elementWithCurve.Item2));
                }
            }

            distanceToParameter.ForEach(t => result.Add(new PointElementAndCurve(elementCurve.Evaluate(t.Item1, false), t.Item3, t.Item2)));
            return result;
        }

        /// <summary>
        /// Rotates X and Y by the angle about the world origin, then adds origin's X and Y; Z is
        /// always set to 0. Example: (1, 0) turned by π/2 gives about (0, 1).
        /// </summary>
        private static XYZ RotatePoint2D(XYZ point, double angle, XYZ origin)
        {
            var x = (point.X * Math.Cos(angle)) - (point.Y * Math.Sin(angle));
            var y = (point.X * Math.Sin(angle)) + (point.Y * Math.Cos(angle));
            var newx = x + origin.X;
            y = y + origin.Y;

            return new XYZ(newx, y, 0);
        }


        /// <summary>
        /// Builds an outline from the curve start to the curve end pushed by direction times the
        /// maximal distance, and scales it by the curve length over that distance, never below 1.
        /// It collects curve-driven instances of the configured category, other than
        /// relatedElement, that pass the IntersectionsFinder predicate. Only candidates whose 3D
        /// distance to the element line lies between the minimal and maximal distances are
        /// returned. Example: length 20 with maximal distance 2 gives a scale of 10.
        /// </summary>
        private static List<Tuple<Element, Curve>> GetIntersectingElements(Document doc, Element relatedElement,
            Curve elementCurve, XYZ direction, SDRule config)
        {
            var elementLine = elementCurve as Line;

            var maxDistance = config.ConnTypeSettings.MaximalSearchingDistance;
            var minDistance = config.ConnTypeSettings.MinimalSearchingDistance;
            var searchingVector = direction * maxDistance;

            var outline = BoundingBoxUtils.GetOutline(doc, elementCurve.GetEndPoint(0), elementCurve.GetEndPoint(1) + searchingVector);
            outline.Scale(Math.Max(1, elementLine.Length / (maxDistance)));
            var collector = new FilteredElementCollector(doc);
            var elementsSource = collector
                            .WherePasses(new BoundingBoxIntersectsFilter(outline, maxDistance))
                            .WhereElementIsNotElementType()
                            .Excluding(new List<ElementId> { relatedElement.Id })
                            .OfCategoryId(config.ConnTypeSettings.CategoryId).WhereElementIsCurveDriven()
                            .Where(IntersectionsFinder.GetValidAroundElementPredicate(config.ConnTypeSettings, doc));

            // WhereElementIsCurveDriven admits curve-driven elements, whose Location is a
            // LocationCurve, so this cast yields the curve.
            return  elementsSource.Select(e => new Tuple<Element, Curve>(e, (e.Location as LocationCurve).Curve))
                         .Where(t => DoubleUtilities.IsBetween(((LineUtils.Distance3D(elementLine, t.Item2 as Line))), minDistance, maxDistance)).ToList();

        }

        /// <summary>
        /// A vertical line takes a family instance's facing orientation turned 45 degrees in plan,
        /// and gives null for any other element. Any other line takes its own direction turned 90
        /// degrees in plan, counterclockwise for +1 and clockwise for -1, with Z dropped: direction
        /// (1, 0, 0) with +1 gives (0, 1, 0).
        /// </summary>
        private static XYZ GetVerticalPlaneDirection(Element element, Line elementLine, int rotationDirection)
        {
            XYZ verticalPlaneDirection = null;
            if (elementLine.IsVertical())
            {
                if (element is FamilyInstance)
                    verticalPlaneDirection = RotatePoint2D((element as FamilyInstance).FacingOrientation, Math.PI / 4, new XYZ());
            }
            else
                verticalPlaneDirection = RotatePoint2D(elementLine.Direction, rotationDirection * Math.PI / 2, new XYZ());
            return verticalPlaneDirection;
        }

        /// <summary>
        /// CenterPoints splits an even total symmetrically around centerParameter. An odd total
        /// places one point at the center, first moved back by half the rule's FixedMaximalDistance
        /// for line-based rules, and CenterPoints places the even rest around that same center.
        /// Example: total 3, center 5 and step 2 give 5, 7, 3.
        /// </summary>
        private static List<XYZ> GetPointsByCenter(int total, Curve detailsHostElementCurve,
            SDRule rule, double centerParameter, double segmentLength, ref List<string> pointLocation)
        {
            var points = new List<XYZ>();
            var isEven = CheckNumberIsEven(total);
            if (isEven)
                points = CenterPoints(detailsHostElementCurve, total, segmentLength, centerParameter, isEven, rule, ref pointLocation);
            else
            {
                if (IsLineBasedRule(rule))
                    centerParameter -= rule.XAxis.FixedMaximalDistance / 2;

                var point = detailsHostElementCurve.Evaluate(centerParameter, false);
                points.Add(point);
                pointLocation.Add("center");
                // One point is already placed, so CenterPoints receives the remaining even count.
                total--;
                points.AddRange(CenterPoints(detailsHostElementCurve, total, segmentLength, centerParameter, isEven, rule, ref pointLocation));
            }

            return points;
        }
        

        /// <summary>
        /// Lays total points backward from endparameter at segmentLength spacing, tagged end, with
        /// no check against the window start. For the In direction with FixedNumber equal to the
        /// constant shown, the start is first pulled back by the rule's end offset. Example: end
        /// 10, step 2 and total 3 give 10, 8, 6.
        /// </summary>
        private static List<XYZ> GetPointsByEnd(double endparameter, double segmentLength, int total, Curve oCurve,
            SDRule config, ref List<string> pointLocation)
        {
            if (config.XAxis.LayoutDirection == LayoutDirection.InDistinationSegment)
                if (config.XAxis.FixedNumber == 0.0032808398950131233)
                    endparameter -= config.XAxis.EndOffset;
            var points = new List<XYZ>();
            for (var i = 0; total > (i); i++)
            {
                var point = oCurve.Evaluate(endparameter, false);
                points.Add(point);
                pointLocation.Add("end");
                endparameter = endparameter - segmentLength;
            }
            return points;
        }

        /// <summary>
        /// Lays total points forward from startparameter at segmentLength spacing, tagged start,
        /// with no check against the window end. Example: start 1.5, step 2 and total 3 give 1.5,
        /// 3.5, 5.5.
        /// </summary>
        private static List<XYZ> GetPointsByStart(double startparameter, double segmentLength, int total,
            Curve oCurve, SDRule config, ref List<string> pointLocation)
        {
            var points = new List<XYZ>();
            for (var i = 0; total > (i); i++)
            {
                var point = oCurve.Evaluate(startparameter, false);
                points.Add(point);
                pointLocation.Add("start");
                startparameter = startparameter + segmentLength;
            }
            return points;
        }
		
		

        #endregion

        #region CroosPosition enum
        /// <summary>
        /// Bend-angle positions reported by GetDegreesPosition. Zero stands for every angle other
        /// than exactly ±90, ±180 or ±270.
        /// </summary>
        public enum CroosPosition
        {
            Ninety,
            MinusNinety,
            TwoHungredSeventy,
            MinusTwoHungredSeventy,
            HungedEighty,
            MinusHungedEighty,
            Zero
        }
        #endregion
    }
}
