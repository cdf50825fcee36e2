/*
 * Derives the common sloped plane of a girder's two side beams, with its frame vectors and slope
 * angle. Provide takes the point midway between the beams, finds the line of greatest slope
 * through it, builds an upward normal, and accepts the plane only if it matches one beam's own
 * plane or contains both curves. A rejected plane shows a warning and returns null; any exception
 * is swallowed and also returns null, without a message.
 */
using Ac.Mui;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Autodesk.Revit.DB;
using System;
using System.Windows.Forms;
using model = ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;

public class GirderPlaneDatumProvider : IValueProvider<GirderSideBeams, PlaneDatum>
{
    private DocumentContainer _docH;

    public GirderPlaneDatumProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    public PlaneDatum Provide(GirderSideBeams girderInsertionData)
    {
        try
        {
            Curve c1 = girderInsertionData.FromBeam.LC;
            Curve c2 = girderInsertionData.ToBeam.LC;
            XYZ c1MidPoint = c1.GetMiddlePointOfCurve();

            Curve framingClone = c2.Clone();
            framingClone.MakeUnbound();

            XYZ projPoint = ProjectionUtils.GetPointProjected(framingClone, c1MidPoint);

            XYZ plMp = c1MidPoint.GetMiddlePoint(projPoint);
            // A horizontal plane at z = -10000; when the beams are coplanar, the line joining
            // their intersections with it is a horizontal line of their plane, so the
            // perpendicular from plMp to it runs along the line of greatest slope.
            Plane horizontalPlane = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, -10000));

            XYZ ip1 = IntersectionUtils.CurvePlaneIntersection(c1, horizontalPlane, true);
            XYZ ip2 = IntersectionUtils.CurvePlaneIntersection(c2, horizontalPlane, true);
            Line projHLine = LineUtils.NewLineBound(ip1, ip2);
            projHLine.MakeUnbound();

            XYZ ipPerpendicular = ProjectionUtils.GetPointProjectedPerpendicular(projHLine, plMp);
            Line line = LineUtils.NewLineBound(ipPerpendicular, plMp);

            // LeftToRight is horizontal and square to the slope direction; their cross product
            // gives the normal, which is then turned so its Z is never negative.
            XYZ vectorLeftToRight = line.Direction.GetCrossProduct(XYZ.BasisZ).Normalize();
            XYZ normal = vectorLeftToRight.GetCrossProduct(line.Direction).Normalize();

            if (normal.Z < 0)
            {
                normal = normal.Negate();
            }

            double normalBottomTopAngle = AngleUtils.GetAngleOnPlane(vectorLeftToRight, line.Direction, normal, false, false, false);

            if (normalBottomTopAngle > Math.PI / 2)
            {
                vectorLeftToRight = vectorLeftToRight.Negate();
            }

            Plane midPlane = PlaneUtils.NewPlane(normal, plMp);
            // Either test suffices: the mid-plane normal equals that of c1 or c2 as built by
            // GetBeamCurvePlane, or both curves coincide with their projections onto the mid-plane
            // within 0.0001.
            if (AnyBeamPlaneIsSame(midPlane, c1, c2) || AreOnePlane(midPlane, c1, c2))
            {
                FrameVectorBase vector = new FrameVectorBase
                {
                    Normal = normal,
                    BottomToTop = line.Direction,
                    LeftToRight = vectorLeftToRight
                };

                // Slope is the angle between BottomToTop and its horizontal projection, measured
                // about LeftToRight; e.g. (0.707, 0, 0.707) projects to (0.707, 0, 0), giving π/4.
                double slopeAngle = vector.BottomToTop.GetVectorOnPlane(PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero))
                    .GetAngleOnPlane(vector.BottomToTop, vector.LeftToRight, false, false, false);

                return new PlaneDatum
                {
                    P = midPlane,
                    FV = vector,
                    SlopeAngle = slopeAngle
                };
            }

            MessageBoxUtilities.ShowMessage(
                Localization.GetString("messageCannotComputeCommonPlane"),
                MessageBoxIcon.Warning, true, false);
        }
        catch { }
        return null;
    }

    private bool AreOnePlane(Plane girderPlane, Curve c1, Curve c2)
    {
        return c1.IsCurvesEqualAnyDirection(ProjectionUtils.CurveProjectionOnPlane(c1, girderPlane), 0.0001)
            && c2.IsCurvesEqualAnyDirection(ProjectionUtils.CurveProjectionOnPlane(c2, girderPlane), 0.0001);
    }

    /// <summary>
    /// If GetBeamCurvePlane returns null, reading its Normal throws, and Provide's catch turns that
    /// into a null result.
    /// </summary>
    public bool AnyBeamPlaneIsSame(Plane girderPlane, Curve c1, Curve c2)
    {
        Plane c1Plane = GetBeamCurvePlane(c1);
        Plane c2Plane = GetBeamCurvePlane(c2);

        return c1Plane.Normal.IsVectorsEqual(girderPlane.Normal)
            || c2Plane.Normal.IsVectorsEqual(girderPlane.Normal);
    }

    /// <summary>
    /// Plane through the curve's midpoint containing its direction and the horizontal perpendicular
    /// to it; direction (0.707, 0, 0.707) gives normal (-0.707, 0, 0.707), and the normal's Z is
    /// positive for any non-vertical beam, matching Provide's upward normal. A vertical beam has a
    /// zero cross product with Z.
    /// </summary>
    public Plane GetBeamCurvePlane(Curve c)
    {
        try
        {
            XYZ vector = c.GetVectorOfCurve();
            if (vector.Z < 0)
            {
                vector = vector.Negate();
            }
            XYZ vectorLeftToRight = vector.GetCrossProduct(XYZ.BasisZ).Normalize();
            XYZ normal = vectorLeftToRight.GetCrossProduct(vector).Normalize();
            return PlaneUtils.NewPlane(normal, c.GetMiddlePointOfCurve());
        }
        catch { }
        return null;
    }
}
