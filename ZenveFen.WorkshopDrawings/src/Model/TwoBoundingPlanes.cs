/*
 * Models the band between two planes along one direction. It answers whether points, lines and
 * other bands fall inside the band, measures the gap, builds a line across the band and stretches
 * curves to it. The inside tests project a point onto each plane and compare the two vectors from
 * the point to those projections. Many methods catch exceptions and return a fallback such as
 * null, zero or the input curve instead of failing.
 */
using System.Collections.Generic;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;

namespace ZenveFen.WorkshopDrawings.Model
{
    public class TwoBoundingPlanes
    {
        public Plane Plane1;
        public Plane Plane2;
        /// <summary>
        /// When set, GetLineBetweenBounds extends the Plane1 end of its line by 1;
        /// Plane2IsTopOfOriginal does the same for the Plane2 end.
        /// </summary>
        public bool Plane1IsBottomOfOriginal;
        public bool Plane2IsTopOfOriginal;
        public int IndexOfThisElementInOriginal;
        
        public TwoBoundingPlanes() { }

        public TwoBoundingPlanes(Plane plane1, Plane plane2)
        {
            Plane1 = plane1;
            Plane2 = plane2;
        }
        
        /// <summary>
        /// The line runs from the point's projection on Plane1 to its projection on Plane2. For
        /// example, with planes z=0 and z=10 and point (2,3,5), it runs from (2,3,0) to (2,3,10).
        /// Then each end is lengthened by 1 if its flag or lengthen is set. Any exception gives
        /// null.
        /// </summary>
        public Line GetLineBetweenBounds(XYZ point, bool lengthen = false)
        {
            Line line = null;
            try
            {
                line = LineUtils.NewLineBound(
                    ProjectionUtils.PointProjectionOnPlane(Plane1, point),
                    ProjectionUtils.PointProjectionOnPlane(Plane2, point));
                double lengthenFirstBound = Plane1IsBottomOfOriginal || lengthen ? 1 : 0;
                double lengthenSecondBound = Plane2IsTopOfOriginal || lengthen ? 1 : 0;
                line = LineUtils.LengthenLine(line, lengthenFirstBound, lengthenSecondBound);
            }
            catch
            {
                // ignored
            }

            return line;
        }

        /// <summary>
        /// Both planes project the world origin, and the distance between those two projections
        /// equals the gap when the planes are parallel. On an exception the result stays 0.
        /// </summary>
        public double GetDistanceBetweenPlanes()
        {
            double distance = 0;
            try
            {
                var pointOnPlane1 = ProjectionUtils.PointProjectionOnPlane(Plane1, XYZ.Zero);
                var pointOnPlane2 = ProjectionUtils.PointProjectionOnPlane(Plane2, XYZ.Zero);
                distance = PointUtils.GetDistance(pointOnPlane1, pointOnPlane2, distance);
            }
            catch
            {
                // ignored
            }
            return distance;
        }

        /// <summary>
        /// The point counts as inside when the vector to its Plane2 projection equals the negated
        /// vector to its Plane1 projection. With the flag set, a zero vector also counts, meaning
        /// the point lies on either plane. A null point or plane returns false.
        /// </summary>
        public bool IsPointBetweenBounds(XYZ point, bool pointOnBoundPlaneShouldBeConsideredAsInsideBounds = true)
        {
            if (point != null && Plane1 != null && Plane2 != null)
            {
                var vectorToSecond = point.GetVector( ProjectionUtils.PointProjectionOnPlane(Plane2, point));
                var vectorToFirst = point.GetVector(ProjectionUtils.PointProjectionOnPlane(Plane1, point));

                var vectorToInside = PointUtils.IsTwoPointsEqual(vectorToSecond, vectorToFirst.Negate());

                if (pointOnBoundPlaneShouldBeConsideredAsInsideBounds)
                {
                    vectorToInside = vectorToInside || PointUtils.IsTwoPointsEqual(vectorToFirst,XYZ.Zero) || PointUtils.IsTwoPointsEqual(vectorToSecond,XYZ.Zero);
                }
                
                return vectorToInside;
            }

            return false;
        }
        
        /// <summary>
        /// Each plane is moved along its own normal by tolerance before the same test is run. For
        /// example, a normal of (0,0,1) with origin z=0 and tolerance 0.1 moves that plane to
        /// z=0.1. The band only widens on both sides when the normals point away from each other;
        /// if both normals share a direction, as when built by GetFromPointsByDirection, the band
        /// shifts instead.
        /// </summary>
        public bool IsPointBetweenBoundsWithTolerance(XYZ point, double tolerance, bool pointOnBoundPlaneShouldBeConsideredAsInsideBounds = true)
        {
            if (point != null && Plane1 != null && Plane2 != null)
            {
                var plane1WithTolerance = Plane.CreateByNormalAndOrigin(Plane1.Normal, Plane1.Origin + Plane1.Normal * tolerance);
                var plane2WithTolerance = Plane.CreateByNormalAndOrigin(Plane2.Normal, Plane2.Origin + Plane2.Normal * tolerance);
                
                var vectorToSecond = point.GetVector(ProjectionUtils.PointProjectionOnPlane(plane2WithTolerance, point));
                var vectorToFirst = point.GetVector(ProjectionUtils.PointProjectionOnPlane(plane1WithTolerance, point));

                var vectorToInside = PointUtils.IsTwoPointsEqual(vectorToSecond, vectorToFirst.Negate());

                if (pointOnBoundPlaneShouldBeConsideredAsInsideBounds)
                {
                    vectorToInside = vectorToInside || PointUtils.IsTwoPointsEqual(vectorToFirst,XYZ.Zero) || PointUtils.IsTwoPointsEqual(vectorToSecond,XYZ.Zero);
                }
                
                return vectorToInside;
            }

            return false;
        }
        
        /*
         * Gets Line and Determines if it crosses planes or no.
         * trueOnlyIfItersectsBoth = true. So we can detect Rigid Links
         */
        public bool IsLineBetweenBounds(Line line, out bool intersectsBothPlanes, bool trueOnlyIfItersectsBoth = false)
        {
            // A null line or plane leaves this false and the method returns false.
            intersectsBothPlanes = false;
            
            if (line != null && Plane1 != null && Plane2 != null)
            {
                // A non-null result from the intersection call counts as a crossing. Here
                // intersect1 refers to Plane2 and intersect2 to Plane1.
                bool intersect1 = 
                    IntersectionUtils.LinePlaneIntersectionRealNotProjection(Plane2, line) != null; 
                bool intersect2 = 
                    IntersectionUtils.LinePlaneIntersectionRealNotProjection(Plane1, line) != null;

                if (intersect1 && intersect2)
                {
                    intersectsBothPlanes = true;
                    return true;
                }

                // When crossings of both planes are not required, three cases also count: end
                // point 1 is inside and the line crosses Plane1, end point 0 is inside and the
                // line crosses Plane2, or both ends are inside.
                if (!trueOnlyIfItersectsBoth)
                {
                    bool firstIsIn = IsPointBetweenBounds(line.GetEndPoint(1));
                    if (intersect2 && firstIsIn)
                        return true;

                    bool secondIsIn = IsPointBetweenBounds(line.GetEndPoint(0));
                    if (intersect1 && secondIsIn)
                        return true;
            
                    if (firstIsIn && secondIsIn)
                        return true;
            
                    return intersect1 && intersect2;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches a direction parallel, in either sense, to either plane's normal.
        /// </summary>
        public bool IsBoundingDirection(XYZ direction)
        {
            return VectorUtils.IsVectorsEqualAnySide(Plane1?.Normal, direction) || VectorUtils.IsVectorsEqualAnySide(Plane2?.Normal, direction);
        }

        /// <summary>
        /// Each plane must contain at least one of the two points; which point lies on which plane
        /// does not matter.
        /// </summary>
        public bool IsEndPointsOnPlanes(XYZ startPoint, XYZ endPoint) 
            => ((startPoint.IsPointOnPlane(Plane1)) || (endPoint.IsPointOnPlane(Plane1))) && ((startPoint.IsPointOnPlane(Plane2)) || (endPoint.IsPointOnPlane(Plane2)));

        /// <summary>
        /// True for a line that crosses both planes, or one whose end points touch both planes.
        /// </summary>
        public bool IsLineIntersectingBoundsOrIsEqualToBounds(Line line)
        {
            bool _;
            return IsLineBetweenBounds(line, out _, true) || IsEndPointsOnPlanes(line.GetEndPoint(0), line.GetEndPoint(1));
        }
        
        /// <summary>
        /// Points that lie exactly on this pair's planes are excluded here, so an origin resting on
        /// a plane counts only through the equality check. A null pair or a missing plane gives
        /// false.
        /// </summary>
        public bool IsBoundsIntersectingOrEqual(TwoBoundingPlanes bound)
        {
            bool result = false;
            if (bound?.Plane1 != null && bound.Plane2 != null)
            {
                result = IsPointBetweenBounds(bound.Plane1.Origin, false) || IsPointBetweenBounds(bound.Plane2.Origin, false);
                if (!result)
                {
                    result = IsBoundsEqual(bound);
                }
            }
            
            return result;
        }

        /// <summary>
        /// Each of the other pair's planes must pass through one of this pair's origins, and both
        /// may match the same origin.
        /// </summary>
        private bool IsBoundsEqual(TwoBoundingPlanes bound)
        {
            return IsEqualToAnyPlane(bound.Plane1) && IsEqualToAnyPlane(bound.Plane2);
        }

        /// <summary>
        /// Projecting an origin onto the plane leaves it in place only when it already lies on that
        /// plane.
        /// </summary>
        private bool IsEqualToAnyPlane(Plane plane)
        {
            return PointUtils.IsTwoPointsEqual(ProjectionUtils.PointProjectionOnPlane(plane, Plane1.Origin), Plane1.Origin) ||
                   PointUtils.IsTwoPointsEqual(ProjectionUtils.PointProjectionOnPlane(plane, Plane2.Origin), Plane2.Origin);
        }

        /// <summary>
        /// Both end points must lie on the same plane; one end on each plane is not enough.
        /// </summary>
        public bool IsLyingOnAnyOfPlanes(Line line)
        {
            var line0 = line.GetEndPoint(0);
            var line1 = line.GetEndPoint(1);
            return line0.IsPointOnPlane(Plane1) && line1.IsPointOnPlane(Plane1) ||
                   line0.IsPointOnPlane(Plane2) && line1.IsPointOnPlane(Plane2);
        }

        /// <summary>
        /// Returns up to two points, with Plane1's hit first, and drops any plane the line does not
        /// reach.
        /// </summary>
        public List<XYZ> GetIntersections(Line line)
        {
            var intersections = new List<XYZ>();
            if (line != null)
            {
                if (Plane1 != null)
                    intersections.Add(IntersectionUtils.LinePlaneIntersectionRealNotProjection(Plane1, line));
                if (Plane2 != null)
                    intersections.Add(IntersectionUtils.LinePlaneIntersectionRealNotProjection(Plane2, line));

                intersections.RemoveAll(x => x == null);
            }
            
            return intersections;
        }

        /// <summary>
        /// Gives the same test as IsBoundsIntersectingOrEqual but skips the null checks, so the
        /// other pair and both its planes must be set.
        /// </summary>
        public bool Overlaps(TwoBoundingPlanes otherBoundingPlanes)
        {
            return IsPointBetweenBounds(otherBoundingPlanes.Plane1.Origin, false)
                   || IsPointBetweenBounds(otherBoundingPlanes.Plane2.Origin, false)
                   || IsBoundsEqual(otherBoundingPlanes);
        }

        /// <summary>
        /// endPoint must be 0 or 1, and (endPoint + 1) % 2 picks the other end, so endPoint 1 keeps
        /// end 0. The extended copy is cut at Plane1 or Plane2, depending on
        /// PlaneUtils.IsPointCloserToPlaneThen for the chosen end against the other end. The kept
        /// end stays in place and the line keeps its direction. If there is no intersection or
        /// anything throws, the curve is returned unchanged, so this only acts on Line curves.
        /// </summary>
        public Curve LengthenCurveEndPointToBound(Curve curve, int endPoint)
        {
            try
            {
                Line initialLine = curve as Line;
                
                // Multiple to 100 to be sure we cut line enough long
                initialLine = LineUtils.LengthenLine(initialLine, 100, 100);
                
                var lineEndPoint = curve.GetEndPoint(endPoint);
                var nextLineEndPoint = curve.GetEndPoint((endPoint + 1) % 2);
                XYZ intersectionPoint;
                
                if (PlaneUtils.IsPointCloserToPlaneThen(Plane1, lineEndPoint, nextLineEndPoint))
                    intersectionPoint = IntersectionUtils.LinePlaneIntersectionRealNotProjection(Plane1, initialLine);
                else
                    intersectionPoint = IntersectionUtils.LinePlaneIntersectionRealNotProjection(Plane2, initialLine);

                if (intersectionPoint != null)
                {
                    if (endPoint == 0)
                        return LineUtils.NewLineBound(intersectionPoint, nextLineEndPoint);

                    return LineUtils.NewLineBound(nextLineEndPoint, intersectionPoint);
                }
            }
            catch
            {
                // ignored
            }
            
            return curve;
        }

        /// <summary>
        /// Uses the default trueOnlyIfItersectsBoth of false and discards the both-planes flag.
        /// </summary>
        public bool IsLineBetweenBounds(Line line)
        {
            return IsLineBetweenBounds(line, out _);
        }
    }
}
