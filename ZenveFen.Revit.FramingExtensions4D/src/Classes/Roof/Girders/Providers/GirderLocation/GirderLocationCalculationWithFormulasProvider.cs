/*
 * Computes a girder's bound location line between two side beams, correcting the offset for the
 * girder's cross-section before placing the cutting plane. Provide maps each PositionBy mode to a
 * start point, direction and distance. The top-ridge vertical mode passes through
 * RecalculateDistance; the level mode is first turned into a signed distance from the ridge's top
 * plane and then takes the same path. CalculateInsertionLine intersects both side beams' location
 * curves with a plane at that offset and returns the line or an error message. GetOffsetDistance
 * exposes the same section correction to other callers.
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
using Autodesk.Revit.DB;
using System;

public class GirderLocationCalculationWithFormulasProvider : IValueProvider<GirderInsertionData, GirderLocationCalculationResult>
{
    private readonly DocumentContainer _docH;

    public GirderLocationCalculationWithFormulasProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    /// <summary>
    /// Only the two vertical modes get section corrections; both horizontal modes use their
    /// distances unchanged.
    /// </summary>
    public GirderLocationCalculationResult Provide(GirderInsertionData girderInsertionData)
    {
        switch (girderInsertionData.Position)
        {
            case PositionBy.VerticalDistanceFromTopRidge:
                return CalculateInsertionLine(girderInsertionData, girderInsertionData.RidgeBoundary.TopPlane.Origin,
                    girderInsertionData.RidgeBoundary.TopPlane.Normal.Negate(),
                    RecalculateDistance(girderInsertionData, girderInsertionData.VerticalDistanceFromTopRidge));
            case PositionBy.HorizontalDistanceFromTopRidge:
                return CalculateInsertionLine(girderInsertionData, girderInsertionData.RidgeBoundary.EndPlane.Origin,
                    girderInsertionData.RidgeBoundary.EndPlane.Normal.Negate(), girderInsertionData.HorizontalDistanceFromTopRidge);
            case PositionBy.VerticalDistanceFromLevel:
            {
                // A missing reference level falls back to height 0.
                var refHeightPoint = new XYZ(0, 0, girderInsertionData.ReferenceLevel?.Elevation ?? 0);
                var refPoint = refHeightPoint + (girderInsertionData.RidgeBoundary.TopPlane.Normal * girderInsertionData.VerticalDistanceFromLevel);
                // The sign makes the distance positive when the level-based point lies behind the
                // top plane relative to its normal and negative when in front. This matches the
                // negated normal used as direction below.
                var coeff = PlaneUtils.IsPointInFrontOfPlaneByNormal(refPoint, girderInsertionData.RidgeBoundary.TopPlane, true, 0.017) ? -1 : 1;
                // The perpendicular distance to the top plane re-expresses the level mode as an
                // offset from the top plane origin, the same form as the top-ridge vertical mode.
                var dist = refPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(girderInsertionData.RidgeBoundary.TopPlane, refPoint)) * coeff;
                var beamSymbolDValue = ParametersWithValuesForInsertedGirderProvider.GetBeamSymbolD(_docH, girderInsertionData);
                var slopeAngleValue = ParametersWithValuesForInsertedGirderProvider.GetSlopeAngle(girderInsertionData,
                    "Slope_Angle");
                // Half of D, measured along the slope, is taken off only when both the symbol D
                // value and the Slope_Angle value are found. Example: D 0.6 and a 60° angle
                // (cosine 0.5) subtract 0.6. If either value is missing, the distance stays
                // uncorrected.
                if (beamSymbolDValue != null && slopeAngleValue != null)
                {
                    dist -= ((double) beamSymbolDValue.Value / 2) / Math.Cos((double) slopeAngleValue.Value);
                }
                return CalculateInsertionLine(girderInsertionData, girderInsertionData.RidgeBoundary.TopPlane.Origin,
                    girderInsertionData.RidgeBoundary.TopPlane.Normal.Negate(), RecalculateDistance(girderInsertionData, dist));
            }
            case PositionBy.HorizontalDistanceFromElement:
                // The reference element's location curve is read outside the try block in
                // CalculateInsertionLine, so a failure here propagates to the caller.
                return CalculateInsertionLine(girderInsertionData, girderInsertionData.ReferenceElement.GetLocationCurveCurveAsCopy().GetMiddlePointOfCurve(),
                    girderInsertionData.RidgeBoundary.EndPlane.Normal, girderInsertionData.HorizontalDistanceFromElement);
            default:
            {
                // Unhandled modes return default, carrying neither a line nor an error message.
                return default;
            }
        }
    }

    /// <summary>
    /// Returns the symbol's cut offset, reduced by half of B times the tangent of the datum slope
    /// angle when the symbol's Sloped parameter is false. It equals what RecalculateDistance
    /// returns for an input of 0.
    /// </summary>
    public double GetOffsetDistance(GirderInsertionData girderInsertionData)
    {
        var dist = BeamCreator.GetCutOffset(girderInsertionData.GirderSymbol);
        if (!girderInsertionData.GirderSymbol.GetParameterValueAsBooleanNotNullable("Sloped"))
        {
            var beamB = girderInsertionData.GirderSymbol.GetB();
            var cutAngleOffset = ((double) beamB / 2) * Math.Tan(girderInsertionData.Datum.SlopeAngle);
            dist -= cutAngleOffset;
        }

        return dist;
    }

    /// <summary>
    /// Adds the cut offset and, for symbols whose Sloped parameter is false, subtracts half of B
    /// times the tangent of the datum slope angle. Example: input 1.0, cut offset 0.2, B 0.5 and a
    /// 30° slope (tangent about 0.577) give 1.0 + 0.2 - 0.144, about 1.056.
    /// </summary>
    private double RecalculateDistance(GirderInsertionData girderInsertionData, double verticalDistanceFromTopRidge)
    {
        var dist = verticalDistanceFromTopRidge;
        var beamHeightOffset = BeamCreator.GetCutOffset(girderInsertionData.GirderSymbol);
        dist += beamHeightOffset;
        if (!girderInsertionData.GirderSymbol.GetParameterValueAsBooleanNotNullable("Sloped"))
        {
            var beamB = girderInsertionData.GirderSymbol.GetB();
            var cutAngleOffset = ((double) beamB / 2) * Math.Tan(girderInsertionData.Datum.SlopeAngle);
            dist -= cutAngleOffset;
        }

        return dist;
    }

    /// <summary>
    /// Places a plane through origin plus direction times distance, using that direction as its
    /// normal, and joins the points where the from and to side beams' curves cross it. A missing
    /// intersection or any exception is returned as an error message, not thrown.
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
            return new GirderLocationCalculationResult
            {
                ErrorMessage = e.ToString()
            };
        }
    }
}
