/*
 * Turns element references into dimension measurements along one direction. Measure flattens each
 * element group into its inner measurables and picks a reference provider for each element: one
 * for grids, one for levels and one for generic model lines. Each point/reference pair a provider
 * returns is wrapped in a Measurement built from the order and measure directions. For generic
 * elements, lines are taken from the element's geometry, their directions are projected onto a
 * view plane set up in the constructor, and a line is chosen whose projected direction matches the
 * measure direction or the view direction, with that priority swapped for section measurements. A
 * provider returns null when no suitable reference exists, and that element then yields no
 * measurement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Geometry.ReferencePlanesUtilities;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class ModelLineMeasurementStrategy : IMeasurementStrategy
    {
        /// <summary>
        /// Direction along which distances are measured; providers test candidate line directions
        /// against it.
        /// </summary>
        private readonly XYZ _measureDirection;
        /// <summary>
        /// Direction along which measured points are ordered; with the measure direction it spans
        /// the view plane.
        /// </summary>
        private readonly XYZ _measureOrderDirection;
        private readonly Transform _transform;
        protected readonly Plane _viewPlane;
        /// <summary>
        /// Used only to detect a zero-length projected direction.
        /// </summary>
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;
        /// <summary>
        /// Switches the orientation test applied to grids and levels in their providers.
        /// </summary>
        private readonly bool _isMeasuringTotal;
        /// <summary>
        /// Passed to the line lookup together with the element; null unless a view is given.
        /// </summary>
        protected readonly View _view;
        /// <summary>
        /// Gives the view direction priority over the measure direction when a model line is
        /// chosen.
        /// </summary>
        protected readonly bool _isSectionMeasurement;

        /// <summary>
        /// Only the two directions are required; the view defaults to null and both flags to false.
        /// </summary>
        public ModelLineMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false)
        {
            _isSectionMeasurement = isSectionMeasurement;
            _isMeasuringTotal = isMeasuringTotal;
            _measureDirection = measureDirection;
            _measureOrderDirection = measureOrderDirection;
            _pointEqualityComparer = new PointEqualityComparer();
            // The plane passes through the origin with normal order × measure; for order (1,0,0)
            // and measure (0,1,0) the normal is (0,0,1).
            _viewPlane = PlaneUtils.NewPlane(_measureOrderDirection.CrossProduct(_measureDirection), XYZ.Zero);
            _transform = Transform.Identity;
            _transform.BasisX = _measureOrderDirection;
            _transform.BasisY = _measureDirection;
            _transform.BasisZ = _transform.BasisX.CrossProduct(_transform.BasisZ);
            _view = view;
        }

        /// <summary>
        /// Flattens each ElementMeasureBase into its inner measurables and measures each one
        /// separately, so one input may yield several measurements. Elements with no reference are
        /// dropped, and empty input gives an empty list.
        /// </summary>
        public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            var measurements = new List<Measurement>();
            foreach (var measurable in measurables.SelectMany(eb => eb.GetInnerMeasurables()))
            {
                var measurement = Measure(measurable);
                if (measurement != null) measurements.Add(measurement);
            }

            return measurements;
        }

        private Measurement Measure(ElementMeasure measurable)
        {
            // The provider is chosen from the element's runtime type and called with the
            // strategy-wide measure direction.
            var measurementsPoint = GetReferenceProvider(measurable.Element)(measurable, _measureDirection);
            if (measurementsPoint == null)
            {
                return null;
            }

            // Pairs are added in provider order; each provider here returns at most one pair.
            var measurement = new Measurement(_measureOrderDirection, _measureDirection);
            foreach (var point in measurementsPoint)
            {
                measurement.Add(point.Item1, point.Item2);
            }
            return measurement;
        }

        /// <summary>
        /// Grids and levels have dedicated providers; everything else, family instances included,
        /// goes through the model line path, which is virtual so subclasses can replace it.
        /// </summary>
        private Func<ElementMeasure, XYZ, List<Tuple<XYZ, Reference>>> GetReferenceProvider(Element element)
        {
            if (element is Grid)
            {
                return GetGridLineReference;
            }
            if (element is Level)
            {
                return GetLevelLineReference;
            }
            return GetModelLineReference;
        }

        protected virtual List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            // Point-based family instances use a plane-based lookup that checks candidate lines
            // against the instance location.
            if (measurable.Element is FamilyInstance && LocationUtils.IsElementPointBased(measurable.Element))
            {
                return GetFamilyInstanceModelLineReference(measurable,measureDirection);
            }

            Transform transformToTrail;
            XYZ viewDirection = measurable.ViewDirection;

            bool inLink = true;

            // Pairs each line with its transform and with its direction mapped by that transform
            // and projected onto the view plane. The Select is deferred, so the projection runs
            // again on each later Any, Count and FirstOrDefault.
            var linesAndTransforms = LineUtils.GetLinesAntTransformsAll(measurable.Element, out transformToTrail, inLink,_view).Select(tp => Tuple.Create(tp.Item1, new Tuple<Transform, XYZ>(tp.Item2, GetProjectedDirection(tp.Item2.OfVector(tp.Item1.Direction), _viewPlane))));
            transformToTrail = transformToTrail ?? Transform.Identity;

            // First choice is lines with a reference whose projected direction is parallel to the
            // measure direction; if there are none, lines parallel to the view direction are used.
            var toFind = linesAndTransforms.Where(l => measureDirection.IsParallel(l.Item2.Item2) && l.Item1.Reference != null);

            if (!toFind.Any())
            {
                toFind = linesAndTransforms.Where(l => viewDirection.IsParallel(l.Item2.Item2) && l.Item1.Reference != null);
            }

            // Sections reverse that priority, trying the view direction first and the measure
            // direction second, and replace whatever was chosen above.
            if (_isSectionMeasurement)
            {
                toFind = linesAndTransforms.Where(l => viewDirection.IsParallel(l.Item2.Item2) && l.Item1.Reference != null);
                if (!toFind.Any())
                {
                    toFind = linesAndTransforms.Where(l => measureDirection.IsParallel(l.Item2.Item2) && l.Item1.Reference != null);
                }
            }


            if (!toFind.Any())
            {
                return null;
            }

            var pair = toFind.FirstOrDefault();
            // With several candidates, the one whose unbounded line in project coordinates lies
            // closest to the element's location middle point wins; for example, candidates 0.5 and
            // 2.0 away pick the 0.5 one. If that point is null or anything throws, the first
            // candidate is kept.
            if (toFind.Count() > 1)
            {
                try
                {
                    var locP = measurable.Element.GelLocationMiddlePoint();

                    if (locP != null)
                    {
                        var closest = toFind.Select(pretender => new
                            {
                                pretender,
                                unboundInProject = LineUtils.MakeLineUnbound(pretender.Item1.CreateTransformed(pretender.Item2.Item1) as Line)
                            })
                            .Select(
                                b => new
                                {
                                    b,
                                    dist = b.unboundInProject.GetPointProjected(locP).DistanceTo(locP)
                                })
                            .OrderBy(b => b.dist)
                            .Select(b => b.b.pretender)
                            .FirstOrDefault();
                    
                        if (closest != null)
                        {
                            pair = closest;
                        }
                    }
                }
                catch
                {
                }
            }
            // The measured point is the line's midpoint, mapped into project coordinates by the
            // line's own transform.
            return new List<Tuple<XYZ, Reference>>() { Tuple.Create(pair.Item2.Item1.OfPoint(pair.Item1.GetMiddlePointOfCurve()), pair.Item1.Reference) };
        }

        /// <summary>
        /// Returns null on any failure; exceptions are swallowed.
        /// </summary>
        private List<Tuple<XYZ, Reference>> GetFamilyInstanceModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                var fi = measurable.Element as FamilyInstance;

                List<Reference> refs = new List<Reference>();
                foreach (FamilyInstanceReferenceType r in Enum.GetValues(typeof(FamilyInstanceReferenceType)))
                {
                    refs.AddRange(ReferencePlaneUtils.GetReferencesFromInstanceByType(fi, r));
                }

                Transform transformToTrail = null;
                XYZ viewDirection = measurable.ViewDirection;

                bool inLink = true;

                // Only lines that have a reference the instance does not classify as weak are
                // candidates.
                var linesAndTransforms = LineUtils.GetLinesAntTransformsAll(measurable.Element, out transformToTrail, inLink, _view).Select(tp => Tuple.Create(tp.Item1, new Tuple<Transform, XYZ>(tp.Item2, GetProjectedDirection(tp.Item2.OfVector(tp.Item1.Direction), _viewPlane)))).Where(x => x.Item1.Reference != null && fi.GetReferenceType(x.Item1.Reference) != FamilyInstanceReferenceType.WeakReference).ToList();

                List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>> variants = new List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>>();
                foreach (var l in linesAndTransforms)
                {
                    var line = l.Item1.CreateTransformed(l.Item2.Item1) as Line;
                    // Each candidate gets a plane through its origin with normal line direction ×
                    // view direction, which is the plane holding both the line and the view
                    // direction. A line parallel to the view direction gives a zero cross product,
                    // so the measure direction is used as the normal instead.
                    XYZ direction = line.Direction.CrossProduct(viewDirection);
                    if (direction.IsVectorsEqual(XYZ.Zero))
                    {
                        direction = measureDirection;
                    }
                    Plane plane = PlaneUtils.NewPlane(direction, line.Origin);
                    variants.Add(new Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>(plane, l));
                }

                var locP = measurable.Element.GelLocationMiddlePoint();

                List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>> planesThroughLocationPoint = new List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>>();
                foreach (var tuple in variants)
                {
                    // Keeps only lines whose plane contains the location middle point, so the
                    // chosen reference lines up with the instance's location.
                    if (PlaneUtils.IsPointOnPlane(locP, tuple.Item1))
                    {
                        planesThroughLocationPoint.Add(tuple);
                    }
                }

                // Uses the same priority as the generic path, reversed for sections, but Find
                // takes the first match in list order rather than the nearest one.
                var pair = planesThroughLocationPoint.Find(l => measureDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);

                if (pair == null)
                {
                    pair = planesThroughLocationPoint.Find(l => viewDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                }

                if (_isSectionMeasurement)
                {
                    pair = planesThroughLocationPoint.Find(l => viewDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                    if (pair == null)
                    {
                        pair = planesThroughLocationPoint.Find(l => measureDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                    }
                }

                if (pair != null)
                {
                    return new List<Tuple<XYZ, Reference>>() { Tuple.Create(pair.Item2.Item2.Item1.OfPoint(pair.Item2.Item1.GetMiddlePointOfCurve()), pair.Item2.Item1.Reference) };
                }
            }
            catch
            {
            }
            return null;
        }

        private List<Tuple<XYZ, Reference>> GetGridLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            var grid = measurable.Element as Grid;
            if (grid == null)
            {
                return null;
            }

            // When the helper finds no referenced line for the grid, the reference is built from
            // the grid element itself; otherwise the helper's line reference is used.
            if (DimensionUtilities.GetLineWithReferenceFromGrid(grid.Document, grid) == null)
            {
                return GetGridLineReferenceNewWay(measurable, measureDirection);
            }
            return GetGridLineReferenceOldWay(measurable, measureDirection);
        }

        private List<Tuple<XYZ, Reference>> GetGridLineReferenceOldWay(ElementMeasure measurable, XYZ measureDirection)
        {
            var grid = measurable.Element as Grid;
            if (grid == null)
            {
                return null;
            }

            var geomLine = grid.Curve as Line;
            if (geomLine == null || geomLine.Reference == null)
            {
                return null;
            }

            var direction = geomLine.Direction;
            _transform.OfVector(direction);

            var gridLineAndTransform = DimensionUtilities.GetLineWithReferenceFromGrid(grid.Document,grid);
            if (gridLineAndTransform != null)
            {
                // The helper line's direction replaces the grid curve's direction whenever the
                // helper returns a line.
                direction = gridLineAndTransform.GetDirection();
            }

            // For total measurements the measure direction must be perpendicular to the grid
            // direction; otherwise it must be parallel to it.
            if (_isMeasuringTotal)
            {
                if (!measureDirection.IsVectorsPerpendicular(direction))
                {
                    return null;
                }
            }
            else if (!measureDirection.IsParallel(direction))
            {
                return null;
            }

            var reference = gridLineAndTransform.L.Reference;
            if (reference != null)
            {
                // The point is the grid curve's start point, but the reference comes from the
                // helper's line, not from the curve.
                return new List<Tuple<XYZ, Reference>>() { Tuple.Create(geomLine.GetEndPoint(0), reference) };
            }

            return null;
        }

        private List<Tuple<XYZ, Reference>> GetGridLineReferenceNewWay(ElementMeasure measurable, XYZ measureDirection)
        {
            var grid = measurable.Element as Grid;
            if (grid == null)
            {
                return null;
            }

            var geomLine = grid.Curve as Line;
            if (geomLine == null || geomLine.Reference == null)
            {
                return null;
            }

            // Crossing with the Z axis turns the grid direction into its horizontal normal; for
            // example, a grid along (1,0,0) gives (0,-1,0).
            var direction = geomLine.Direction.CrossProduct(XYZ.BasisZ);

            // These tests are made against the normal, so total measurements need the measure
            // direction parallel to it and the others need it perpendicular.
            if (_isMeasuringTotal)
            {
                if (!measureDirection.IsParallel(direction))
                {
                    return null;
                }
            }
            else if (!measureDirection.IsVectorsPerpendicular(direction))
            {
                return null;
            }

            var reference = new Reference(grid);
            if (reference != null)
            {
                // The grid's start point is paired with a reference to the whole grid element.
                return new List<Tuple<XYZ, Reference>>() { Tuple.Create(geomLine.GetEndPoint(0), reference) };
            }
            return null;
        }

        private List<Tuple<XYZ, Reference>> GetLevelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            var lvl = measurable.Element as Level;
            if (lvl == null)
            {
                return null;
            }
            // Total measurements accept only directions perpendicular to Z; the others require
            // IsVectorOnZPlane to hold.
            if (_isMeasuringTotal)
            {
                if (!measureDirection.IsVectorsPerpendicular(XYZ.BasisZ))
                {
                    return null;
                }
            }
            else if (!measureDirection.IsVectorOnZPlane())
            {
                return null;
            }

            // Only elevation matters for a level, so the point sits on the Z axis; an elevation of
            // 10 gives (0,0,10).
            XYZ levelPoint = XYZ.Zero + XYZ.BasisZ * lvl.Elevation;

            // Uses the level's plane reference; when it is null, the level yields no measurement.
            var reference = lvl.GetPlaneReference();
            if (reference != null)
                return new List<Tuple<XYZ, Reference>>() { Tuple.Create(levelPoint, reference) };

            return null;
        }

        /// <summary>
        /// A direction along the view plane's normal projects to zero and is returned unchanged.
        /// For normal (0,0,1), a vertical line keeps (0,0,1) and can still match the view or
        /// measure direction; any other direction is returned normalized.
        /// </summary>
        protected XYZ GetProjectedDirection(XYZ direction, Plane viewPlane)
        {
            XYZ dirprj = viewPlane.Project(direction);
            if (!_pointEqualityComparer.Equals(dirprj, XYZ.Zero))
            {
                return dirprj.Normalize();
            }
            return direction;
        }
    }
}
