/*
 * Finds the beam end nearest a plane, and moves points onto planes for vertical strips at T
 * connections. GetBeamClosestToPlane wraps GetEndPointClosestToPlane, which measures each
 * location-curve end against its projection on the plane and keeps the smallest distance. Exact
 * ties go to PickBeamResidingInOppositeSideOfPlane, which compares each beam's largest dot product
 * along the plane normal. FixLowestHighest projects two points onto one plane, lines the lower one
 * up with the upper one along the frame direction, and then projects both onto a second plane.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class DistanceToPlaneUtils
    {
        public static FamilyInstance GetBeamClosestToPlane(Plane plane, List<FamilyInstance> beams)
        {
            FamilyInstance closestBeam = null;
            GetEndPointClosestToPlane(plane, beams, out closestBeam);
            return closestBeam;
        }

        /// <summary>
        /// Returns the index (0 or 1) of the end nearest the plane and sets closestBeam to its
        /// beam. An empty list gives -1 and null. An exception stops the scan and keeps the best
        /// found so far.
        /// </summary>
        public static int GetEndPointClosestToPlane(Plane plane, List<FamilyInstance> beams,
            out FamilyInstance closestBeam)
        {
            closestBeam = null;
            int final = -1;
            try
            {
                double minDistance = double.MaxValue;

                foreach (var beam in beams)
                {

                    var curve = beam.GetLocationCurveCurve();
                    var p1 = CurveUtils.GetEndPoint(curve, 0);
                    var p2 = CurveUtils.GetEndPoint(curve, 1);

                    var pProjection1 = ProjectionUtils.PointProjectionOnPlane(plane, p1);
                    var pProjection2 = ProjectionUtils.PointProjectionOnPlane(plane, p2);

                    var distance1 = p1.DistanceTo(pProjection1);

                    // An exact tie goes to PickBeamResidingInOppositeSideOfPlane, and the index
                    // changes only when the beam now being checked wins it.
                    if (distance1.IsLessOrEqual(minDistance))
                    {
                        if (distance1.IsDoublesEqual(minDistance))
                        {
                            closestBeam = PickBeamResidingInOppositeSideOfPlane(closestBeam, beam, plane);
                            if (closestBeam.Id == beam.Id)
                            {
                                final = 0;
                            }
                        }
                        else
                        {
                            final = 0;
                            closestBeam = beam;
                        }
                        minDistance = distance1;
                    }
                    var distance2 = p2.DistanceTo(pProjection2);
                    if (distance2.IsLessOrEqual(minDistance))
                    {
                        // Both ends of one beam can tie, as for a beam parallel to the plane. The
                        // picker then gets the same beam twice and returns it, so end 1 is
                        // reported.
                        if (distance2.IsDoublesEqual(minDistance))
                        {
                            closestBeam = PickBeamResidingInOppositeSideOfPlane(closestBeam, beam, plane);
                            if (closestBeam.Id == beam.Id)
                            {
                                final = 1;
                            }
                        }
                        else
                        {
                            final = 1;
                            closestBeam = beam;
                        }

                        minDistance = distance2;
                    }
                }
            }
            catch
            {
            }
            return final;
        }

        /// <summary>
        /// Keeps beamOne only when its largest normal dot product is strictly greater; ties and
        /// exceptions return beamTwo.
        /// </summary>
        static FamilyInstance PickBeamResidingInOppositeSideOfPlane(FamilyInstance beamOne, FamilyInstance beamTwo, Plane plane)
        {
            try
            {

                var valueOne = GetMaxDotProductFromEndPoints(beamOne.GetLocationCurveCurve(), plane);
                var valueTwo = GetMaxDotProductFromEndPoints(beamTwo.GetLocationCurveCurve(), plane);

                if (valueOne > valueTwo)
                {
                    return beamOne;
                }
            }
            catch { }
            return beamTwo;
        }

        /// <summary>
        /// The larger of the plane normal's dot products with the vectors GetVector builds between
        /// each end point and the plane origin, or 0 on failure.
        /// </summary>
        static double GetMaxDotProductFromEndPoints(Curve line, Plane plane)
        {
            try
            {
                var p1 = CurveUtils.GetEndPoint(line, 0);
                var p2 = CurveUtils.GetEndPoint(line, 1);
                var vector1 = p1.GetVector(plane.Origin);
                var vector2 = p2.GetVector(plane.Origin);
                return Math.Max(plane.Normal.DotProduct(vector1),
                    plane.Normal.DotProduct(vector2));
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// on vertical strip on T connection this corrects bottom and highest x, y, z values
        /// </summary>
        public static void FixLowestHighest(XYZ frameBottomToTopDirection, ref XYZ lowestP, ref XYZ highestP, Plane tspPlane, Plane tstPlaneOther)
        {
            // Because the points are ref parameters, an exception part way through leaves them as
            // moved so far.
            try
            {
                //reposition point to vsTspPlane
                lowestP = ProjectionUtils.PointProjectionOnPlane(tspPlane, lowestP);
                highestP = ProjectionUtils.PointProjectionOnPlane(tspPlane, highestP);
                // An unbound line through the projected highest point along the frame direction.
                // Projecting lowestP onto it puts it in line with highestP along that direction,
                // and a null projection keeps the plane-projected point.
                var line = LineUtils.NewLineUnbound(highestP, frameBottomToTopDirection);

                var pp = line.GetPointProjected(lowestP);

                if (pp != null)
                {
                    lowestP = pp;
                }
                //reposition point to opposite vsTspPlane
                lowestP = ProjectionUtils.PointProjectionOnPlane(tstPlaneOther, lowestP);
                highestP = ProjectionUtils.PointProjectionOnPlane(tstPlaneOther, highestP);
            }
            catch { }
        }
    }
}
