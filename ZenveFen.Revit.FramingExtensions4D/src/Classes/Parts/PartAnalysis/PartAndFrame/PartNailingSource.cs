/*
 * Holds one framing element that nails a part, with its location curve, two independent clones of
 * it, and curves clipped to the part and to inflated beam and part solids. IsElementEndInPart
 * checks one end of the location curve against the clipped curves. InitIntersectWithBeamSolid
 * collects the pieces of a curve inside the inflated beam solid, and ClipToSolids trims a curve to
 * both solids.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class PartNailingSource
    {
        public Element Element { get; set; }
        public Curve ElementLcCurve { get; set; }
        public Curve ElementCurve { get; set; }
        public Curve ElementCurveMoved { get; set; }
        public List<Curve> ElementCurvesClipedToPart { get; set; }
        public List<Curve> NailingCurves { get; set; }
        public List<Curve> NailingCurvesOriginal { get; set; }
        public ProfileCurveModel ElementFaceCurveModel { get; set; }

        public Solid InfatedBeamSolid { get; set; }
        public Solid InfatedPartSolid { get; set; }
        public double Width { get; set; } = 0.32808398950131235;
        public List<Curve> ElementCurvesClipedToPartAndElementSolid { get; set; } = new List<Curve>();

        public PartEdgeInfo EdgeInfo { get; set; }

        public PartNailingSource() {  }

        public PartNailingSource(Element element)
        {
            Element = element;
            ElementCurve = LocationUtils.GetLocationCurveCurve(element);
            // The clones keep later changes to ElementCurveMoved and ElementLcCurve from altering
            // ElementCurve.
            ElementCurveMoved = ElementCurve.Clone();
            ElementLcCurve = ElementCurve.Clone();
        }

        public bool IsElementEndInPart(int endIndex)
        {
            try
            {
                // An index of 0 tests the start point and any other index tests the end point; if
                // ElementCurvesClipedToPart was never set, Any throws on null and the catch yields
                // false.
                if (endIndex == 0)
                {
                    return ElementCurvesClipedToPart.Any(x =>
                    {
                        return CurveUtils.IsPointOnCurve(x, ElementCurve.GetEndPoint(0));
                    });
                }
                else
                {
                    return ElementCurvesClipedToPart.Any(x =>
                    {
                        return CurveUtils.IsPointOnCurve(x, ElementCurve.GetEndPoint(1));
                    });
                }
            }
            catch { }

            return false;
        }

        public void InitIntersectWithBeamSolid(Curve curve)
        {
            try
            {
                var options = new SolidCurveIntersectionOptions();
                options.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
                var intCurves = InfatedBeamSolid
                    .IntersectWithCurve(curve, options)
                    .ToList();

                if (!CollectionUtils.IsNullOrEmptyIList(intCurves))
                {
                    // Segments add to whatever earlier calls collected; this method never clears
                    // the list.
                    this.ElementCurvesClipedToPartAndElementSolid
                        .AddRange(intCurves);
                }
            }
            catch { }
        }

        public Curve ClipToSolids(Curve curve, Curve originalCurve, PartAnalysisInfo partInfo)
        {
            try
            {
                // Intersections are taken on a copy lengthened by 3 at both ends. The first beam
                // piece, or part piece within it, that lies on originalCurve within 0.001 wins,
                // and part pieces are checked before their beam piece.
                var lengthenedCurve = CurveUtils.LenthenCurve(curve, 3, 3);

                var options = new SolidCurveIntersectionOptions();
                options.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;

                foreach (Curve beamCurve in InfatedBeamSolid.IntersectWithCurve(lengthenedCurve, options))
                {
                    foreach (Curve partCurve in InfatedPartSolid.IntersectWithCurve(beamCurve, options))
                    {
                        if (ZenveFen.Geometry.Extensions.CurveExtensions.IsOnCurve(partCurve, originalCurve, 0.001))
                            return partCurve;
                    }

                    if (ZenveFen.Geometry.Extensions.CurveExtensions.IsOnCurve(beamCurve, originalCurve, 0.001))
                        return beamCurve;
                }
            }
            catch { }

            // Reached when no piece matches or an exception is thrown, returning the input curve
            // unlengthened.
            return curve;
        }
    }
}
