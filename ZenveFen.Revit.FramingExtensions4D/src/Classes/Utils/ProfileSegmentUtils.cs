/*
 * Static helpers for the profile segments of top and bottom plates in a Revit framing frame. They
 * pick the segment nearest a plane or a gable line, find segments by UID in left and right groups,
 * and split each segment's framing beams into the piece nearest a plane and the rest. They also
 * resize a segment's list of beam positions and move one or both ends of a segment's curve onto a
 * plane. Each nearest-segment search scans the left list and then the right list with one shared
 * running minimum over both endpoints, so the first strictly smaller distance wins. Most methods
 * swallow exceptions and return null or whatever was collected so far.
 * ShothenLenghenSegmentToPlane runs the base routine on a segment and then on its uncut segment,
 * and GetCurvePointsOnPlane supplies the target points on the plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using static ZenveFen.Geometry.PointUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ProfileSegmentUtils
    {
        #region GetSegmentClosestToPlane

        /// <summary>
        /// Each endpoint is projected onto the plane, and the gap between the endpoint and its
        /// projection is that endpoint's distance to the plane. The segment owning the smallest
        /// such distance is returned. Example: a left segment with endpoints 3 and 5 from the plane
        /// and a right segment with endpoints 1 and 4 gives the right segment, at distance 1.
        /// Returns null when both lists are empty. If an exception is thrown partway, the best
        /// segment found before it is returned.
        /// </summary>
        public static ProfileSegment GetSegmentClosestToPlane<T>(Plane startPlane, List<T> leftSegments, List<T> rightSegments) where T : ProfileSegment 
        {
            ProfileSegment closestSegment = null;

            try
            {
                // Any finite distance is smaller than MaxValue, so the first endpoint examined
                // always sets the first candidate.
                double prevProfileSegmentDistance = double.MaxValue;

                foreach (T leftSegment in leftSegments)
                {
                    XYZ startPointOnPlane =
                        ProjectionUtils.PointProjectionOnPlane(startPlane,
                            leftSegment.ProfileCurve.GetStartPoint());
                    XYZ endPointOnPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, leftSegment.ProfileCurve.GetEndPoint());

                    // Strict less-than means an equal distance found later never replaces the
                    // current candidate, so on a tie the left list wins over the right.
                    if (leftSegment.ProfileCurve.GetStartPoint().DistanceTo(startPointOnPlane) <
                        prevProfileSegmentDistance)
                    {
                        prevProfileSegmentDistance = leftSegment.ProfileCurve.GetStartPoint().DistanceTo(startPointOnPlane);
                        closestSegment = leftSegment;
                    }

                    if (leftSegment.ProfileCurve.GetEndPoint().DistanceTo(endPointOnPlane) < prevProfileSegmentDistance)
                    {
                        prevProfileSegmentDistance = leftSegment.ProfileCurve.GetEndPoint().DistanceTo(endPointOnPlane);
                        closestSegment = leftSegment;
                    }
                }

                // The running minimum carries over from the left loop, so a right segment is
                // chosen only when it is strictly closer than every left endpoint.
                foreach (T rightSegment in rightSegments)
                {
                    XYZ startPointOnPlane =
                        ProjectionUtils.PointProjectionOnPlane(startPlane,
                            rightSegment.ProfileCurve.GetStartPoint());
                    XYZ endPointOnPlane =
                        ProjectionUtils.PointProjectionOnPlane(startPlane, rightSegment.ProfileCurve.GetEndPoint());

                    if (rightSegment.ProfileCurve.GetStartPoint().DistanceTo(startPointOnPlane) <
                        prevProfileSegmentDistance)
                    {
                        prevProfileSegmentDistance = rightSegment.ProfileCurve.GetStartPoint().DistanceTo(startPointOnPlane);
                        closestSegment = rightSegment;
                    }

                    if (rightSegment.ProfileCurve.GetEndPoint().DistanceTo(endPointOnPlane) < prevProfileSegmentDistance)
                    {
                        prevProfileSegmentDistance = rightSegment.ProfileCurve.GetEndPoint().DistanceTo(endPointOnPlane);
                        closestSegment = rightSegment;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return closestSegment;
        }


        /// <summary>
        /// Passing an empty right list limits the search to the uncut segments. The nearest
        /// candidate is kept only if projecting the given segment's curve onto the candidate's line
        /// gives a non-null result; otherwise null is returned. There is no try here, so
        /// normalSegmentClosestToPlane must not be null whenever a candidate is found.
        /// </summary>
        public static ProfileSegment GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<T>(Plane startPlane,
            List<T> uncutSegments, T normalSegmentClosestToPlane) where T : ProfileSegment 
        {
            var segment = GetSegmentClosestToPlane(startPlane, uncutSegments, new List<T>());

            if (segment != null)
            {
                bool cross = ProjectionUtils.LineProjectationOnLine(normalSegmentClosestToPlane.ProfileCurve.GetCurve(), segment.ProfileCurve.GetLine()) != null;

                if (!cross)
                {
                    segment = null;
                }
            }

            return segment;
        }
        #endregion

        /// <summary>
        /// For each framing beam on the segment's curve, GetBeamAndSplittedBeams gives the beam
        /// together with its split pieces. The piece nearest the plane goes into the returned list
        /// and the other pieces go into remaining. The uncut segment's beams are then handled the
        /// same way. Because remaining is assigned before the try, it is never null on return, even
        /// when an exception cuts the work short.
        /// </summary>
        public static List<Element> GetBeamsClosestToPlaneAndRemaining(Plane startPlane,
            ProfileSegment segment, Document doc, out List<Element> remaining)
        {
            List<Element> closestBeams = new List<Element>();
            remaining = new List<Element>();

            try
            {
                foreach (FramingBeam beam in segment.ProfileCurve.FramingBeamsMngr.FramingBeams) 
                {
                    var normalBeams = beam.GetBeamAndSplittedBeams(doc, true);

                    var closestBeam = DistanceToPlaneUtils.GetBeamClosestToPlane(startPlane, normalBeams);

                    if (closestBeam != null)
                    {
                        closestBeams.Add(closestBeam);

                        // Removing by Id excludes the chosen piece from remaining even when the
                        // list holds a different instance of the same element.
                        normalBeams.RemoveAll(x => x.Id == closestBeam.Id);
                        remaining.AddRange(normalBeams);
                    }
                    else
                    {
                        // When no piece is judged closest, every piece of that beam counts as
                        // remaining.
                        remaining.AddRange(normalBeams);
                    }
                }

                // The uncut segment's beams are processed after the segment's own beams, so in
                // both lists the segment's own pieces come first.
                if (segment.UnCutSegment != null)
                {
                    foreach (FramingBeam framingBeam in segment.UnCutSegment?.ProfileCurve.FramingBeamsMngr.FramingBeams)
                    {
                        var unNormalBeams = framingBeam.GetBeamAndSplittedBeams(doc, true);
                        var closestBeam = DistanceToPlaneUtils.GetBeamClosestToPlane(startPlane, unNormalBeams);

                        if (closestBeam != null)
                        {
                            closestBeams.Add(closestBeam);

                            unNormalBeams.RemoveAll(x => x.Id == closestBeam.Id);
                            remaining.AddRange(unNormalBeams);
                        }
                        else
                        {
                            remaining.AddRange(unNormalBeams);
                        }
                    }
                }
            }
            catch
            { 
                // ignored
            }

            return closestBeams;
        }

        /// <summary>
        /// Uses the same per-beam choice as the overload above, but takes the beams directly and
        /// ignores any uncut segment. Only the nearest piece of each beam is returned, and an
        /// exception returns the pieces collected so far.
        /// </summary>
        public static List<Element> GetBeamsClosestToPlaneAndRemaining(Plane startPlane,
            List<FramingBeam> framingBeams, Document doc)
        {
            List<Element> closestBeams = new List<Element>();

            try
            {
                foreach (FramingBeam framingBeam in framingBeams)
                {
                    var normalBeams = framingBeam.GetBeamAndSplittedBeams(doc, true);
                    var closestBeam = DistanceToPlaneUtils.GetBeamClosestToPlane(startPlane, normalBeams);

                    if (closestBeam != null)
                    {
                        closestBeams.Add(closestBeam);

                        normalBeams.RemoveAll(x => x.Id == closestBeam.Id);
                    }
                }
            }
            catch
            { }

            return closestBeams;
        }

        /// <summary>
        /// Each bottom segment's endpoints are projected onto the gable line of the end frame
        /// segment. The endpoint-to-projection distance measures how far that end lies from the
        /// gable. The smallest distance across the left group and then the right group wins.
        /// Example: a left segment parallel to the gable at 2.0 and a right segment at 0.5 gives
        /// the right segment.
        /// </summary>
        public static BottomProfileSegment FindClosestTo(EndFrameSegment sideSegment,
            LeftProfileSegmentGroup<BottomProfileSegment> topLeftProfileSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> topRightProfileSegmentGroup)

        {
            BottomProfileSegment segment = null;

            try
            {
                double prevDistance = double.MaxValue;
                // The gable line is read once for every comparison. If reading it throws, the
                // outer catch returns null.
                Line gable = sideSegment.ProfileCurve.GetLine();

                foreach (var segmentIt in topLeftProfileSegmentGroup.Segments)
                {
                    double distanceStart = -1;
                    // The per-segment try skips a segment whose curve or projection fails, and the
                    // search goes on with the remaining segments and the same minimum.
                    try
                    {
                        var segmentStartPoint = segmentIt.ProfileCurve.GetStartPoint(); // in xy plane other segments must be parallel to line

                        var segmentEndPoint = segmentIt.ProfileCurve.GetEndPoint(); // in xy plane other segments must be parallel to line

                        var gableStartPoint =
                            ProjectionUtils.GetPointProjected(gable, segmentStartPoint); // in xy plane other segments must be parallel to line
                        var gableEndPoint =
                            ProjectionUtils.GetPointProjected(gable, segmentEndPoint); // in xy plane other segments must be parallel to line

                        var distanceStartPoints = gableStartPoint.DistanceTo(segmentStartPoint);
                        var distanceEndPoints = gableEndPoint.DistanceTo(segmentEndPoint);

                        if (distanceStartPoints < prevDistance)
                        {
                            segment = segmentIt;
                            prevDistance = distanceStartPoints;
                        }

                        if (distanceEndPoints < prevDistance)
                        {
                            segment = segmentIt;
                            prevDistance = distanceEndPoints;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // The right group continues from the left group's minimum, so a right segment must
                // be strictly closer to replace a left one.
                foreach (var segmentIt in topRightProfileSegmentGroup.Segments)
                {
                    double distanceStart = -1;
                    try
                    {
                        var segmentStartPoint = segmentIt.ProfileCurve.GetStartPoint(); // in xy plane other segments must be parallel to line

                        var segmentEndPoint= segmentIt.ProfileCurve.GetEndPoint(); // in xy plane other segments must be parallel to line

                        var gableStartPoint =
                            ProjectionUtils.GetPointProjected(gable, segmentStartPoint); // in xy plane other segments must be parallel to line
                        var gableEndPoint =
                            ProjectionUtils.GetPointProjected(gable, segmentEndPoint); // in xy plane other segments must be parallel to line

                        var distanceStartPoints = gableStartPoint.DistanceTo(segmentStartPoint);
                        var distanceEndPoints = gableEndPoint.DistanceTo(segmentEndPoint);

                        if (distanceStartPoints < prevDistance)
                        {
                            segment = segmentIt;
                            prevDistance = distanceStartPoints;
                        }

                        if (distanceEndPoints < prevDistance)
                        {
                            segment = segmentIt;
                            prevDistance = distanceEndPoints;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }

            return segment;
        }

        /// <summary>
        /// The same gable-distance search as the bottom overload, applied to top segments. It
        /// returns null when no segment can be measured.
        /// </summary>
        public static TopProfileSegment FindClosestTo(EndFrameSegment sideSegment,
            LeftProfileSegmentGroup<TopProfileSegment> topLeftProfileSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightProfileSegmentGroup)
        {
            TopProfileSegment segment = null;

            try
            {
                double prevDistance = double.MaxValue;
                Line gable = sideSegment.ProfileCurve.GetLine();

                foreach (var segmentIt in topLeftProfileSegmentGroup.Segments)
                {
                    double distanceStart = -1;
                    try
                    {
                        var segmentStartPoint = segmentIt.ProfileCurve.GetStartPoint(); // in xy plane other segments must be parallel to line

                        var segmentEndPoint = segmentIt.ProfileCurve.GetEndPoint(); // in xy plane other segments must be parallel to line

                        var gableStartPoint =
                            ProjectionUtils.GetPointProjected(gable, segmentStartPoint); // in xy plane other segments must be parallel to line
                        var gableEndPoint =
                            ProjectionUtils.GetPointProjected(gable, segmentEndPoint); // in xy plane other segments must be parallel to line

                        var distanceStartPoints = gableStartPoint.DistanceTo(segmentStartPoint);
                        var distanceEndPoints = gableEndPoint.DistanceTo(segmentEndPoint);

                        if (distanceStartPoints < prevDistance)
                        {
                            segment = segmentIt;
                            prevDistance = distanceStartPoints;
                        }

                        if (distanceEndPoints < prevDistance)
                        {
                            segment = segmentIt;
                            prevDistance = distanceEndPoints;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                foreach (var segmentIt in topRightProfileSegmentGroup.Segments)
                {
                    double distanceStart = -1;
                    try
                    {
                        var segmentStartPoint = segmentIt.ProfileCurve.GetStartPoint(); // in xy plane other segments must be parallel to line

                        var segmentEndPoint = segmentIt.ProfileCurve.GetEndPoint(); // in xy plane other segments must be parallel to line

                        var gableStartPoint =
                            ProjectionUtils.GetPointProjected(gable, segmentStartPoint); // in xy plane other segments must be parallel to line
                        var gableEndPoint =
                            ProjectionUtils.GetPointProjected(gable, segmentEndPoint); // in xy plane other segments must be parallel to line

                        var distanceStartPoints = gableStartPoint.DistanceTo(segmentStartPoint);
                        var distanceEndPoints = gableEndPoint.DistanceTo(segmentEndPoint);

                        if (distanceStartPoints < prevDistance)
                        {
                            segment = segmentIt;
                            prevDistance = distanceStartPoints;
                        }

                        if (distanceEndPoints < prevDistance)
                        {
                            segment = segmentIt;
                            prevDistance = distanceEndPoints;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }

            return segment;
        }


        /// <summary>
        ///     SegmentUid compare
        /// </summary>
        public static TopProfileSegment Find(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, string sementUid)
        {
            // The left group is searched first, and the right group only when the left has no
            // match. A UID present in both groups therefore returns the left segment.
            TopProfileSegment seg = null;
            try
            {
                // A null, empty or whitespace UID skips both searches, so null is returned.
                if (!String.IsNullOrWhiteSpace(sementUid))
                {
                    seg = FindLeft(topLeftSegmentGroup, sementUid);

                    if (seg == null)
                    {
                        seg = FindRight(topRightSegmentGroup, sementUid);
                    }
                }
            }
            catch
            {
               // ignored
            }

            return seg;
        }

        /// <summary>
        ///     SegmentUid compare
        /// </summary>
        public static TopProfileSegment FindRight(RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, string sementUid)
        {
            // A null group or a null Segments list gives null instead of throwing, so Find can
            // pass either group without checking it.
            TopProfileSegment segment = null;

            if (topRightSegmentGroup != null)
            {
                if (topRightSegmentGroup.Segments != null)
                {
                    // List.Find returns the first segment whose UID equals the string exactly, or
                    // null when none does.
                    segment = topRightSegmentGroup.Segments.Find(x => x.UID == sementUid);
                }
            }

            return segment;
        }

        /// <summary>
        ///     SegmentUid compare
        /// </summary>
        public static TopProfileSegment FindLeft(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, string sementUid)
        {
            // Left-group counterpart of FindRight with the same null handling and first-match
            // rule.
            TopProfileSegment segment = null;

            if (topLeftSegmentGroup != null)
            {
                if (topLeftSegmentGroup.Segments != null)
                {
                    segment = topLeftSegmentGroup.Segments.Find(x => x.UID == sementUid);
                }
            }

            return segment;
        }






        /// <summary>
        ///     SegmentUid compare
        /// </summary>
        public static BottomProfileSegment Find(LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, string sementUid)
        {
            // Bottom-segment version of the top Find: blank UIDs return null, and the left group
            // takes precedence over the right.
            BottomProfileSegment seg = null;
            try
            {
                if (!String.IsNullOrWhiteSpace(sementUid))
                {
                    seg = FindLeft(topLeftSegmentGroup, sementUid);

                    if (seg == null)
                    {
                        seg = FindRight(topRightSegmentGroup, sementUid);
                    }
                }
            }
            catch
            {
               // ignored
            }

            return seg;
        }

        /// <summary>
        ///     SegmentUid compare
        /// </summary>
        public static BottomProfileSegment FindRight(RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, string sementUid)
        {
            // A null group or a null Segments list yields null. Otherwise the first exact UID
            // match in the right group is returned.
            BottomProfileSegment segment = null;

            if (topRightSegmentGroup != null)
            {
                if (topRightSegmentGroup.Segments != null)
                {
                    segment = topRightSegmentGroup.Segments.Find(x => x.UID == sementUid);
                }
            }

            return segment;
        }

        /// <summary>
        ///     SegmentUid compare
        /// </summary>
        public static BottomProfileSegment FindLeft(LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup, string sementUid)
        {
            // A null group or a null Segments list yields null. Otherwise the first exact UID
            // match in the left group is returned.
            BottomProfileSegment segment = null;

            if (topLeftSegmentGroup != null)
            {
                if (topLeftSegmentGroup.Segments != null)
                {
                    segment = topLeftSegmentGroup.Segments.Find(x => x.UID == sementUid);
                }
            }

            return segment;
        }


        /// <summary>
        /// Returns the first found segment with uncut segment 
        /// </summary>
        internal static BottomProfileSegment GetSegmentWithUncutedSegment(LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup)
        {
            // Looks for the first segment flagged with PlaceUncutSegment, searching the left group
            // before the right.
            try
            {
                BottomProfileSegment first = null;

                //bottom segment and has uncut segment 
                if (leftSegmentGroup != null)
                {
                    // A null Segments list in either group throws here. The catch below then turns
                    // that into a null result.
                    first = leftSegmentGroup.Segments.Find(x => x.PlaceUncutSegment);
                }

                if (first == null && rightSegmentGroup != null)
                {
                    first = rightSegmentGroup.Segments.Find(x => x.PlaceUncutSegment);
                }

                return first;
            }
            catch
            { }

            return null;
        }




        /// <summary>
        ///     Array of beams related to segment must match needed position count
        ///     <para>neededCount - creates new positions if positions count is smaller than needed</para>
        ///     <para>neededCount - deletes positions if positions count is greater than needed</para>
        ///     <para>Position represents sum of beams per one point</para>
        /// </summary>
        public static void InitializeSegment(ProfileSegment segment, int neededCount, Document doc, Action<ProfileSegment, int> createDefaultBeam)
        {
            // Creating an empty list first lets the Count comparisons below run on a segment that
            // has no beams yet.
            if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams == null)
            {
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
            }

            // Excess positions are removed from the document before they are cut from the list,
            // because after RemoveRange they can no longer be reached by index. Example: 5
            // positions and neededCount 3 call RemoveAll on indices 3 and 4, then RemoveRange(3,
            // 2) leaves 3. With neededCount 0, every position is removed. This method has no try,
            // so document errors reach the caller.
            if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count > neededCount)
            {
                for (int i = neededCount; i < segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].RemoveAll(doc);
                }

                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.RemoveRange(neededCount, segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - neededCount);
            }
            else if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count < neededCount)
            {
                // The loop's start is read once, so the callback runs for each index from the
                // current count up to neededCount − 1 even if it adds to the list. Example: 1
                // position and neededCount 3 invoke createDefaultBeam with indices 1 and 2.
                for (int i = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i < neededCount; i++)
                {
                    createDefaultBeam.Invoke(segment, i);
                }
            }
        }


		/// <summary>
		/// The same arguments are applied to the segment and then to its uncut segment. Each call
		/// picks its own closer end, so the callback can run twice with different answers.
		/// </summary>
		public static void ShothenLenghenSegmentToPlane(Plane startPlane, ProfileSegment segment, bool bothEnds = false, bool shorthenCloserPointExactly = false, Action<ProfileSegment, bool> onSegmentLengthenedToPlane = null, bool setLengthenPlaneByStartPlane = false)
		{
			ShothenLenghenSegmentToPlaneBase(startPlane, segment, bothEnds, shorthenCloserPointExactly, onSegmentLengthenedToPlane, setLengthenPlaneByStartPlane);

			if (segment.UnCutSegment != null)
			{
				ShothenLenghenSegmentToPlaneBase(startPlane, segment.UnCutSegment, bothEnds, shorthenCloserPointExactly, onSegmentLengthenedToPlane, setLengthenPlaneByStartPlane);
			}
		}

		/// <summary>
		/// Finds the target points on the plane for both ends and decides which end the plane is
		/// nearer to. It then moves that end, or both ends, onto the plane and rebuilds the curve.
		/// Finally it reports the chosen end, optionally records the lengthen plane, and refreshes
		/// Length. Any exception leaves the remaining steps undone; if it comes before SetCurve,
		/// the curve is unchanged.
		/// </summary>
		public static void ShothenLenghenSegmentToPlaneBase(Plane startPlane, ProfileSegment segment, bool bothEnds, bool shorthenCloserPointExactly = false, Action<ProfileSegment, bool> onSegmentLengthenedToPlane = null, bool setLengthenPlaneByStartPlane = false)
        {
            try
            {
                Curve curve = segment.ProfileCurve.GetCurve();
                bool isArc = curve is Arc;

                XYZ lineStartPoint = segment.ProfileCurve.GetStartPoint();
                XYZ lineEndPoint = segment.ProfileCurve.GetEndPoint();
				
                // For a line, the targets come from the curve-plane intersection with a projection
                // fallback. For an arc, they come from intersecting the unbounded arc.
                GetCurvePointsOnPlane(out XYZ lineStartOnPlane, startPlane, curve, lineStartPoint, isArc, lineEndPoint, out XYZ lineEndOnPlane);

                
				double distanceStart = lineStartOnPlane.DistanceTo(lineStartPoint);
				double distanceEnd = lineEndOnPlane.DistanceTo(lineEndPoint);
                // Strict less-than means equal distances select the end point, not the start.
                bool closestToStart = distanceStart < distanceEnd;

                // For bottom segments, unless the exact closer point is requested, the end to move
                // is the one whose step to the plane runs along the plane normal. The start takes
                // precedence when both do, and the distance choice stands when neither does.
                // Example: with normal +X and the plane at x=0, a start at x=−2 gives v1=(2,0,0),
                // a positive dot product, so the start moves even when the end is closer.
                if (segment is BottomProfileSegment && !shorthenCloserPointExactly)
                {
                    XYZ v1 = VectorUtils.GetVector(lineStartPoint, lineStartOnPlane);
                    XYZ v2 = VectorUtils.GetVector(lineEndPoint, lineEndOnPlane);
                    bool vec1TowardsNormalDir = v1.DotProduct(startPlane.Normal) > 0;
                    bool vec2TowardsNormalDir = v2.DotProduct(startPlane.Normal) > 0;

                    if (vec1TowardsNormalDir || vec2TowardsNormalDir)
                    {
                        if (vec1TowardsNormalDir)
                        {
                            closestToStart = true;
                        }
                        else
                        {
                            closestToStart = false;
                        }
                    }
                }

                // Only the chosen end is replaced unless bothEnds is set. The other end keeps its
                // original point.
                if (!bothEnds)
                {
                    if (closestToStart)
                    {
                        lineStartPoint = lineStartOnPlane;
                    }
                    else
                    {
                        lineEndPoint = lineEndOnPlane;
                    }
                }
                else
                {
                    lineStartPoint = lineStartOnPlane;
                    lineEndPoint = lineEndOnPlane;
                }

                // An arc cannot be rebuilt from two points, so each end gets a distance by which
                // to adjust it instead. An end that was not moved still equals its original point,
                // so its distance is 0.
                if (isArc)
                {
                    XYZ nonPlaneStartArcPoint = CurveUtils.GetEndPoint(curve, 0);
                    XYZ nonPlaneEndArcPoint = CurveUtils.GetEndPoint(curve, 1);

                    double distanceArcBeginning =
                        PointUtils.GetDistance(lineStartPoint, nonPlaneStartArcPoint, 0);
                    double distanceArcEnd =
                        PointUtils.GetDistance(lineEndPoint, nonPlaneEndArcPoint, 0);

                    // The tangent at normalized parameter 0 is negated so that it points outward
                    // from the arc's start. A displacement that does not point to that side gets a
                    // negative sign.
                    XYZ vectorOfCurve = curve.ComputeDerivatives(0, true).BasisX.Normalize().Negate();

                    if (!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(nonPlaneStartArcPoint, lineStartPoint), vectorOfCurve, 0))
                    {
                        distanceArcBeginning = -distanceArcBeginning;
                    }

                    // At parameter 1 the tangent already points outward from the arc's end, so no
                    // negation is needed before the same sign test.
                    vectorOfCurve = curve.ComputeDerivatives(1, true).BasisX.Normalize();
                    if (!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(nonPlaneEndArcPoint, lineEndPoint), vectorOfCurve, 0))
                    {
                        distanceArcEnd = -distanceArcEnd;
                    }

                    // The two signed distances adjust the start and end of the arc.
                    segment.ProfileCurve.SetCurve(CurveUtils.LenthenCurve(curve, distanceArcBeginning, distanceArcEnd));
                }
                else
                {
                    // A line is rebuilt between the possibly moved points. It is then turned to
                    // run in the original curve's direction so that start and end keep their
                    // meaning.
                    Line line = LineUtils.NewLineBound(lineStartPoint, lineEndPoint);

                    // When the direction step does not give a Line, a minimal-length line is built
                    // from the start point along the original direction.
                    line = CurveUtils.MakeCurveGoDirection(line, VectorUtils.GetVectorOfCurve(curve)) as Line ??
                           LineUtils.GetLineOfMinimalLength(null, lineStartPoint, VectorUtils.GetVectorOfCurve(curve));

                    segment.ProfileCurve.SetCurve(line);
                }
				// The callback receives the end treated as closest. When it is given, the lengthen
				// bookkeeping below is skipped.
				if (onSegmentLengthenedToPlane != null)
					onSegmentLengthenedToPlane(segment, closestToStart);

				// Without a callback and with the flag set, the plane is stored as an externally
				// lengthened end: on LeftLengthen for the start, on RightLengthen for the end.
				// With bothEnds, only the side chosen by closestToStart is recorded.
				if(onSegmentLengthenedToPlane == null & setLengthenPlaneByStartPlane)
				{
					if(closestToStart)
						segment.LeftLengthen = new EndLengthen(startPlane, EndLengthenType.ExternallyLengthenedByOtherElements);
					else
						segment.RightLengthen = new EndLengthen(startPlane, EndLengthenType.ExternallyLengthenedByOtherElements);
				}

                // Length is refreshed for a line and an arc alike.
                segment.Length = segment.ProfileCurve.GetLength();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        ///     Gets the start and end points of the curve on the plane
        /// </summary>
        public static void GetCurvePointsOnPlane(out XYZ lineStartOnPlane, Plane startPlane, Curve curve, XYZ lineStartPoint, bool isArc, XYZ lineEndPoint, out XYZ lineEndOnPlane)
        {
            {
                // Both outputs are cleared first, so an arc whose intersection yields nothing
                // returns null for that end.
                lineStartOnPlane = null;
                lineEndOnPlane = null;

                // For a line, the intersection is tried first. A thrown exception or a null result
                // falls back to the perpendicular projection onto the plane.
                if (!isArc)
                {
                    try
                    {
                        lineStartOnPlane =
                            IntersectionUtils.CurvePlaneIntersection(curve, startPlane, lineStartPoint, false);
                    }
                    catch
                    {
                        // ignored
                    }
                    if (lineStartOnPlane == null)
                    {
                        lineStartOnPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, lineStartPoint);
                    }
                }
                else
                {
                    // The arc is cloned and made unbound so that the intersection can find points
                    // beyond its current ends while the original curve stays untouched. There is
                    // no projection fallback or try here. A null result makes the caller's
                    // DistanceTo throw, and its catch then leaves the segment unchanged.
                    var unboundCurve = curve.Clone();
                    unboundCurve.MakeUnbound();

                    lineStartOnPlane =
                        IntersectionUtils.CurvePlaneIntersection(unboundCurve, startPlane, lineStartPoint, false);
                }

                // The end point is handled exactly like the start: intersection, then projection
                // for lines, and the unbounded clone for arcs.
                if (!isArc)
                {
                    try
                    {
                        lineEndOnPlane = IntersectionUtils.CurvePlaneIntersection(curve, startPlane, lineEndPoint, false);
                    }
                    catch
                    {
                        // ignored
                    }
                    if (lineEndOnPlane == null)
                    {
                        lineEndOnPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, lineEndPoint);
                    }
                }
                else
                {
                    var unboundCurve = curve.Clone();
                    unboundCurve.MakeUnbound();

                    lineEndOnPlane =
                        IntersectionUtils.CurvePlaneIntersection(unboundCurve, startPlane, lineEndPoint, false);
                }
            }
        }

        /// <summary>
        /// Pairs a pad or cover segment with the plate segment whose curve midpoint lies nearest
        /// its own midpoint. TopCover compares against top plate segments, and every other StudType
        /// compares against bottom plate segments. OrderBy is stable, so equal distances keep list
        /// order. Example: distances 1.2, 0.4 and 0.4 return the second segment. An empty list or
        /// an exception gives null.
        /// </summary>
        public static ProfileSegment GetAssociatedTopBottomPlateSegmentFromPadOrCover(this TotalFrame frame, ProfileSegment segment, StudType segmentType)
        {
            try
            {
                if (segmentType == StudType.TopCover)
                {
                    var topSegments = frame.GetTopPlateSegments();
                    var curve = segment.ProfileCurve.GetCurve();
                    var midPoint = CurveUtils.GetMiddlePointOfCurve(curve);
                    var result = topSegments.Select(x => new { Distance = midPoint.DistanceTo(CurveUtils.GetMiddlePointOfCurve(x.ProfileCurve.GetCurve())), Segment  = x}).OrderBy(x => x.Distance).FirstOrDefault();

                    return result?.Segment;
                }
                else
                {
                    // Passes false to GetBottomPlateSegments to choose which bottom plate segments
                    // take part in the comparison.
                    var bottomSegments = frame.GetBottomPlateSegments(false);
                    var curve = segment.ProfileCurve.GetCurve();
                    var midPoint = CurveUtils.GetMiddlePointOfCurve(curve);
                    var result = bottomSegments.Select(x => new { Distance = midPoint.DistanceTo(CurveUtils.GetMiddlePointOfCurve(x.ProfileCurve.GetCurve())), Segment = x }).OrderBy(x => x.Distance).FirstOrDefault();

                    return result?.Segment;
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

    }
}
