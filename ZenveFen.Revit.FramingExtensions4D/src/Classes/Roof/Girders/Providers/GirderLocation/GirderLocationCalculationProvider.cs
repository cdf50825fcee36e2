/*
 * Turns the chosen girder position into a bound location line between two side beams. Provide
 * picks a start point, a direction and a distance for the selected PositionBy mode and passes them
 * to CalculateInsertionLine. CalculateInsertionLine places a plane at that offset and cuts both
 * side beams' location curves with it. The distance is used exactly as entered, with no correction
 * for the girder's cross-section. Failures inside the calculation come back as an error message on
 * the result rather than as exceptions.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderLocation;

using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System;

public class GirderLocationCalculationProvider : IValueProvider<GirderInsertionData, GirderLocationCalculationResult>
{
    private readonly DocumentContainer _docH;

    public GirderLocationCalculationProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    /// <summary>
    /// The handled modes differ only in their start point, their direction and which distance field
    /// of the insertion data they read.
    /// </summary>
    public GirderLocationCalculationResult Provide(GirderInsertionData girderInsertionData)
    {
        switch (girderInsertionData.Position)
        {
            case PositionBy.VerticalDistanceFromTopRidge:
                return CalculateInsertionLine(girderInsertionData, girderInsertionData.RidgeBoundary.TopPlane.Origin,
                    girderInsertionData.RidgeBoundary.TopPlane.Normal.Negate(), girderInsertionData.VerticalDistanceFromTopRidge);
            case PositionBy.HorizontalDistanceFromTopRidge:
                return CalculateInsertionLine(girderInsertionData, girderInsertionData.RidgeBoundary.EndPlane.Origin,
                    girderInsertionData.RidgeBoundary.EndPlane.Normal.Negate(), girderInsertionData.HorizontalDistanceFromTopRidge);
            case PositionBy.VerticalDistanceFromLevel:
                // With no reference level the start height falls back to 0. Here the direction is
                // the top plane normal itself, not its negation, so a positive distance moves
                // along the normal from the level height.
                return CalculateInsertionLine(girderInsertionData,
                    new XYZ(0, 0, girderInsertionData.ReferenceLevel?.Elevation ?? 0), girderInsertionData.RidgeBoundary.TopPlane.Normal,
                    girderInsertionData.VerticalDistanceFromLevel);
            case PositionBy.HorizontalDistanceFromElement:
                // The reference element's location curve is read here, outside the try block in
                // CalculateInsertionLine, so a failure in this lookup reaches the caller as an
                // exception.
                return CalculateInsertionLine(girderInsertionData, girderInsertionData.ReferenceElement.GetLocationCurveCurveAsCopy().GetMiddlePointOfCurve(),
                    girderInsertionData.RidgeBoundary.EndPlane.Normal, girderInsertionData.HorizontalDistanceFromElement);
            default:
            {
                // Unhandled modes return default instead of an error result, so callers get
                // neither a line nor a message.
                return default;
            }
        }
    }

    /// <summary>
    /// Example: origin (0,0,10), direction (0,0,-1) and distance 2 give the point (0,0,8) and a
    /// plane through it with normal (0,0,-1). The line then runs from where the from-beam curve
    /// crosses that plane to where the to-beam curve crosses it.
    /// </summary>
    private GirderLocationCalculationResult CalculateInsertionLine(GirderInsertionData girderInsertionData,
        XYZ origin, XYZ direction, double distance)
    {
        try
        {
            var rp = origin + (direction * distance);
            var refPlane = PlaneUtils.NewPlane(direction, rp);
            var intersectFromPoint = IntersectionUtils.CurvePlaneIntersection(girderInsertionData.SideBeams.FromBeam.LC, refPlane, false);
            var intersectToPoint = IntersectionUtils.CurvePlaneIntersection(girderInsertionData.SideBeams.ToBeam.LC, refPlane, false);
            // Both side beams must cross the plane; if either intersection is missing, a localized
            // message is returned instead of a line.
            if (intersectFromPoint != null && intersectToPoint != null)
            {
                return new GirderLocationCalculationResult
                {
                    LC = LineUtils.NewLineBound(intersectFromPoint, intersectToPoint)
                };
            }
            else
            {
                return new GirderLocationCalculationResult
                {
                    ErrorMessage = Localization.GetString("messageRidgeByPredefinedOffsetDoesNotIntersectFromTo",
                        "Invalid offset. Rafters end points could not be found by predefined parameters")
                };
            }
        }
        catch (Exception e)
        {
            // Any exception raised while building the plane, the intersections or the line is
            // reported as its full text on the result.
            return new GirderLocationCalculationResult
            {
                ErrorMessage = e.ToString()
            };
        }
    }

    /// <summary>
    /// Returns a translation along the top plane normal by half the symbol's B value times the
    /// tangent of the datum slope angle, but only when the symbol's Sloped parameter is true;
    /// otherwise it returns the identity. Example: B 0.4 and a 45° slope give a shift of 0.2.
    /// </summary>
    private Transform GetTransformForGirderTypeWithCutOffset(GirderInsertionData girderInsertionData, XYZ p)
    {
        if (girderInsertionData.GirderSymbol.GetParameterValueAsBooleanNotNullable("Sloped"))
        {
            var pProjectedOnBottom = p.DistanceTo(ProjectionUtils.PointProjectionOnPlane(girderInsertionData.RidgeBoundary.TopPlane, p));
            var beamB = girderInsertionData.GirderSymbol.GetB();
            var cutAngleOffset = ((double) beamB / 2) * Math.Tan(girderInsertionData.Datum.SlopeAngle);

            var pProjectedOnSide = p + (girderInsertionData.RidgeBoundary.TopPlane.Normal * cutAngleOffset);
            return Transform.CreateTranslation(pProjectedOnSide - p);
        }
        return Transform.Identity;
    }

    /// <summary>
    /// Shifts a point along the bottom plane normal by the symbol's cut offset. A cut offset that
    /// DoubleUtilities.IsDoublesEqual treats as 0 yields the identity instead of a zero
    /// translation.
    /// </summary>
    private Transform GetTransformForSlopedGirderType(GirderInsertionData girderInsertionData, XYZ p)
    {
        var dist = BeamCreator.GetCutOffset(girderInsertionData.GirderSymbol);
        if (!DoubleUtilities.IsDoublesEqual(0.0, dist))
        {
            var pProjectedOnBottom = p + (girderInsertionData.RidgeBoundary.BottomPlane.Normal * dist);
            return Transform.CreateTranslation(pProjectedOnBottom - p);
        }
        return Transform.Identity;
    }
}
