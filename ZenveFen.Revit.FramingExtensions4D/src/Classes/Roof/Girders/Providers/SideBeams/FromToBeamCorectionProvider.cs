/*
 * Puts a pair of side beams into a consistent from/to order relative to a plane datum. It
 * measures, about the plane's normal, the angle from a reference direction to each beam's center
 * line and makes the beam with the smaller angle the from beam. Any exception returns null instead
 * of a result.
 */
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Autodesk.Revit.DB;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams
{
    public class FromToBeamCorectionProvider : IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams>
    {
        DocumentContainer _docH;

        public FromToBeamCorectionProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

       



        public GirderSideBeams Provide(Tuple<GirderSideBeams, PlaneDatum> girderInsertionData)
        {
            try { 


                Plane topP = girderInsertionData.Item2.P;
                var fromBeamSide = girderInsertionData.Item1.FromBeam;
                var toBeamSide = girderInsertionData.Item1.ToBeam;
                // The lines are cloned before MakeUnbound, so the intersections and projections
                // below can fall outside the beam ends without altering the stored center lines.
                var fromBeamCenterLine = fromBeamSide.LC.Clone();
                var toBeamCenterLine = toBeamSide.LC.Clone();
                fromBeamCenterLine.MakeUnbound();
                toBeamCenterLine.MakeUnbound();
                var origin = topP.Origin;
                Plane elevationP = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, -10000));
                // Both center lines are cut by a horizontal plane at elevation −10000, and the
                // line between the two hits serves as a common baseline.
                XYZ fromP = IntersectionUtils.CurvePlaneIntersection(fromBeamCenterLine, elevationP, true);
                XYZ toP = IntersectionUtils.CurvePlaneIntersection(toBeamCenterLine, elevationP, true);
                Line projectLine0 = LineUtils.NewLineBound(fromP, toP);
                XYZ originNr = ProjectionUtils.GetPointProjected(projectLine0, origin);
                // The reference direction runs from the datum origin's projection on that baseline
                // to the origin itself.
                Line beamsDirectionLine = LineUtils.NewLineBound(originNr, origin);
                XYZ fromBeamCenterLinePointProjection = ProjectionUtils.GetPointProjected(fromBeamCenterLine, origin);
                XYZ toBeamCenterLinePointProjection = ProjectionUtils.GetPointProjected(toBeamCenterLine, origin);
                XYZ fromP1 = VectorUtils.GetVector(origin, fromBeamCenterLinePointProjection);
                XYZ toP1 = VectorUtils.GetVector(origin, toBeamCenterLinePointProjection);
                double fromAngle = AngleUtils.GetAngleOnPlane(beamsDirectionLine.Direction, fromP1, topP.Normal);
                double toAngle = AngleUtils.GetAngleOnPlane(beamsDirectionLine.Direction, toP1, topP.Normal);
                // For example, fromAngle 2.0 and toAngle 1.0 swap the sides, while equal angles
                // keep the input order.
                if (fromAngle > toAngle)
                {
                    var tmp = fromBeamSide;
                    fromBeamSide = toBeamSide;
                    toBeamSide = tmp;
                }



                // A new GirderSideBeams is returned, and the object in the input tuple is not
                // reassigned.
                return new GirderSideBeams() { FromBeam = fromBeamSide, ToBeam = toBeamSide };
            }
            catch (Exception)
            { }

            return null;
        }



    }

    
}
