/*
 * Builds dimension references for a family instance from its named reference plane lines. Lines
 * with references are taken from the element and kept only when they are named reference planes.
 * Each line then becomes a plane that contains both the line and the view direction. Candidates
 * are chosen by whether their view-projected direction is parallel to the measure direction or the
 * view direction, and section measurements reverse that preference. More than two candidates are
 * reduced to the two extremes, and any failure yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using static ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.FamilyInstanceReferenceTypeExtensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class ReferencePlanesMeasurementStrategy : ModelLineMeasurementStrategy
    {
        public ReferencePlanesMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false,
            bool isSectionMeasurement = false)
            : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        {
        }

        protected override List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                var fi = measurable.Element as FamilyInstance;
                var viewDirection = measurable.ViewDirection;
                // Each line is paired with its transform and with its direction mapped to world
                // space and projected onto the base class's view plane. Lines without a Revit
                // reference cannot be dimensioned, so they are dropped.
                var lines =
                    LineUtils.GetLinesAntTransformsAll(measurable.Element, out Transform fiTransform, true, _view)
                        .Select(tp =>
                            Tuple.Create(
                                tp.Item1,
                                Tuple.Create(tp.Item2,
                                GetProjectedDirection(tp.Item2.OfVector(tp.Item1.Direction), _viewPlane))))
                        .Where(x => x.Item1.Reference != null);
                var projectedLines = GetReferencePlaneLines(lines, fi);

                //get planes
                var planes = new List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>>();
                foreach (var line in projectedLines)
                {
                    var ln = (Line)line.Item1.CreateTransformed(line.Item2.Item1);
                    var perpVector = ln.Direction.CrossProduct(viewDirection);
                    // A line that runs along the view direction gives a zero cross product, and so
                    // no plane normal, so it is skipped.
                    if (perpVector.IsVectorsEqual(XYZ.Zero)) continue;
                    var pl = PlaneUtils.NewPlane(perpVector, ln.Origin);
                    planes.Add(Tuple.Create(pl, line));
                }

                //by measure direction
                var res = planes.FindAll(l => l.Item2.Item2.Item2.IsParallel(measureDirection) && l.Item2.Item1.Reference != null);
                //by viewDir
                if (!res.Any()) res = planes.FindAll(l => l.Item2.Item2.Item2.IsParallel(viewDirection) && l.Item2.Item1.Reference != null);

                //section by viewDir
                if (_isSectionMeasurement)
                {
                    // Section measurements discard the earlier result entirely. They try the view
                    // direction first and fall back to the measure direction only when nothing
                    // matches.
                    res = planes.FindAll(l => l.Item2.Item2.Item2.IsParallel(viewDirection) && l.Item2.Item1.Reference != null);
                    //section by measDir
                    if (!res.Any()) res = planes.FindAll(l => l.Item2.Item2.Item2.IsParallel(measureDirection) && l.Item2.Item1.Reference != null);
                }

                if (res.Any())
                {
                    // With three or more candidates, the world midpoints are sorted by a comparer
                    // built on the first plane's normal, and only the first and last are kept. For
                    // example, five parallel planes reduce to the two at the ends.
                    if (res.Count > 2)
                    {
                        //get outside
                        res = res.OrderBy(x => x.Item2.Item2.Item1.OfPoint(x.Item2.Item1.GetMiddlePointOfCurve()),
                            new XYZ_ByDirectionComparer(res.First().Item1.Normal)).ToList();
                        res = new List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>> { res.First(), res.Last() };
                    }
                    return res.Select(x => Tuple.Create(x.Item2.Item2.Item1.OfPoint(x.Item2.Item1.GetMiddlePointOfCurve()), x.Item2.Item1.Reference)).ToList();
                }
            }
            catch
            {
                // ignored
            }

            // Null, rather than an empty list, signals that there was no candidate or that an
            // exception was swallowed above.
            return null;
        }

        protected virtual List<Tuple<Line, Tuple<Transform, XYZ>>> GetReferencePlaneLines(
            IEnumerable<Tuple<Line, Tuple<Transform, XYZ>>> lines, FamilyInstance fi)
        {
            // Keeps lines whose reference type on the instance is a named reference plane;
            // subclasses may override this filter.
            return lines.Where(x => fi.GetReferenceType(x.Item1.Reference).IsNamedReferencePlane()).ToList();
        }
    }
}
