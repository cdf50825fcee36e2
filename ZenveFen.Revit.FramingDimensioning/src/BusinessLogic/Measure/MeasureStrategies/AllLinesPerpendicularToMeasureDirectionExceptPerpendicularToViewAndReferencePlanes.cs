/*
 * Picks dimension references from a framing element's model lines. It keeps the lines whose
 * references are family model lines rather than reference planes, and it drops lines that run
 * along the view direction. It then matches the remaining lines on the measure direction and falls
 * back to the view direction, with that order swapped for section measurements. Each match yields
 * its midpoint in model coordinates together with its reference.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class AllLinesPerpendicularToMeasureDirectionExceptPerpendicularToViewAndReferencePlanes : ModelLineMeasurementStrategy
    {
        public AllLinesPerpendicularToMeasureDirectionExceptPerpendicularToViewAndReferencePlanes(
            XYZ measureDirection,
            XYZ measureOrderDirection,
            View view = null,
            bool isMeasuringTotal = false,
            bool isSectionMeasurement = false)
        : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        { }

        /// <summary>
        /// Returns a list of (point, reference) pairs, or null when no line matches or any step
        /// throws.
        /// </summary>
        protected override List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                FamilyInstance fi = measurable.Element as FamilyInstance;
                XYZ viewDirection = measurable.ViewDirection;

                var linesAndTransforms = measurable.Element.GetLinesAntTransformsAll(out Transform transform, true, _view);
                // Builds (line, (transform, projected direction)) entries, where the line's
                // direction is first mapped through its own transform. The later parallel tests
                // compare against this projected direction.
                var lines = linesAndTransforms.Select
                    (
                        tp => Tuple.Create
                        (
                            tp.Item1, Tuple.Create
                                (
                                    tp.Item2, GetProjectedDirection(tp.Item2.OfVector(tp.Item1.Direction), _viewPlane)
                                )
                        )
                    )
                    .Where(x => x.Item1.Reference != null)
                    .Where(x => fi.GetReferenceType(x.Item1.Reference).IsModelLineInFamilyAndNotReferencePlane()).ToList();

                List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>> planes = new List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>>();
                foreach (var lineTransform in lines)
                {
                    var line = lineTransform.Item1.CreateTransformed(lineTransform.Item2.Item1) as Line;
                    // The cross product is zero when the transformed line is parallel to the view
                    // direction, for example a line along (0,0,1) in a view looking along (0,0,1),
                    // so such lines are skipped.
                    var normal = line.Direction.CrossProduct(viewDirection);
                    if (!normal.IsVectorsEqual(XYZ.Zero))
                    {
                        Plane plane = PlaneUtils.NewPlane(normal, line.Origin);
                        planes.Add(new Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>(plane, lineTransform));
                    }
                }

                // A line qualifies when its projected direction is parallel to measureDirection;
                // only if none does are lines parallel to the view direction used.
                var matchingPlanes = planes.FindAll(l => measureDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                if (!matchingPlanes.Any())
                {
                    matchingPlanes = planes.FindAll(l => viewDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                }
                
                // In section mode the result above is replaced, and the view direction is tried
                // before the measure direction.
                if (_isSectionMeasurement)
                {
                    matchingPlanes = planes.FindAll(l => viewDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);

                    if (!matchingPlanes.Any())
                    {
                        matchingPlanes = planes.FindAll(l => measureDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                    }
                }

                if (matchingPlanes.Any())
                    return matchingPlanes.Select(x => Tuple.Create(x.Item2.Item2.Item1.OfPoint(x.Item2.Item1.GetMiddlePointOfCurve()), x.Item2.Item1.Reference)).ToList();
            }
            catch { }
            return null;
        }
    }
}
