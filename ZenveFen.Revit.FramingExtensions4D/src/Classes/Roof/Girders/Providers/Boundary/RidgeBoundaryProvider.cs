/*
 * Derives a RidgeBoundary from a girder's side beams and plane datum: the highest and lowest
 * endpoints of the two beam curves fix the top line, the bounding planes and the maximum vertical
 * and horizontal distances. Any exception, such as from a null datum or curve, is swallowed and
 * null returned.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;

public class RidgeBoundaryProvider : IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary>
{
    private DocumentContainer _docH;

    public RidgeBoundaryProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    public RidgeBoundary Provide(Tuple<GirderSideBeams, PlaneDatum> item)
    {
        try
        {
            GirderSideBeams sides = item.Item1;
            PlaneDatum datum = item.Item2;

            List<XYZ> ipoints = new List<Curve> { sides.FromBeam.LC, sides.ToBeam.LC }.GetPointsOfCurves(false, false, false, false);
            // Sorting along Z puts the lowest endpoint first and the highest last.
            ipoints = ipoints.SortPointsInDirection(XYZ.BasisZ);
            XYZ topP = ipoints.LastOrDefault();
            XYZ bottomP = ipoints.FirstOrDefault();

            Curve tsL = LineUtils.NewLineUnbound(topP, datum.FV.LeftToRight);

            // Rotating the horizontal LeftToRight a quarter turn about Z gives the horizontal
            // direction square to it, used as the normals of the start and end planes, which face
            // away from each other.
            Transform rotation90Deg = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, topP);
            XYZ rotated90DegVector = rotation90Deg.OfVector(datum.FV.LeftToRight);

            RidgeBoundary boundary = new RidgeBoundary
            {
                L = tsL,
                StartPlane = PlaneUtils.NewPlane(rotated90DegVector.Negate(), bottomP),
                EndPlane = PlaneUtils.NewPlane(rotated90DegVector, topP),
                BottomPlane = PlaneUtils.NewPlane(XYZ.BasisZ.Negate(), bottomP),
                TopPlane = PlaneUtils.NewPlane(XYZ.BasisZ, topP),
                Elevation = topP.Z,
                MaxVerticalDistFromTop = topP.Z - bottomP.Z
            };
            // Distance from the bottom point to its projection on the end plane, the horizontal
            // run between bottom and top: bottom (0,0,0), top (3,0,2) and rotated vector (1,0,0)
            // give 3, with MaxVerticalDistFromTop 2.
            boundary.MaxHorizontalDistFromEnd = boundary.StartPlane.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(boundary.EndPlane, boundary.StartPlane.Origin));
            return boundary;
        }
        catch { }
        return null;
    }
}
