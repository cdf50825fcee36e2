/*
 * Picks a dimension reference from an element's lines by comparing their directions, projected
 * into the view plane, with the measure direction. Each line direction is transformed by its
 * paired transform, projected and normalized. The first line that has a reference and is parallel
 * to the measure direction wins. Failing that, the first parallel to the measurable's view
 * direction is used, otherwise null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class LocationLineMeasureReferenceRule : IMeasureReferenceRule
    {
        /// <summary>
        /// Detects a projected direction that came out as zero.
        /// </summary>
        readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        private readonly Autodesk.Revit.DB.Plane _viewPlane;
        private readonly View _view;

        public LocationLineMeasureReferenceRule(Autodesk.Revit.DB.Plane viewPlane, View view)
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _viewPlane = viewPlane;
            _view = view;
        }

        public Reference GetReference(ElementMeasure measurable, XYZ measureDirection, XYZ measureOrderDirection)
        {
            var viewDirection = measurable.ViewDirection;
            Transform transform;
            var lines = LineUtils
                .GetLinesAntTransformsAll(measurable.Element, out transform, true, _view)
                .Select(tp => Tuple.Create(tp.Item1, GetProjectedDirection(tp.Item2.OfVector(tp.Item1.Direction), _viewPlane)));
            var firstOrDefaultByMeasureDir =
                lines.FirstOrDefault(l => measureDirection.IsParallel(l.Item2) && l.Item1.Reference!=null);
            firstOrDefaultByMeasureDir = firstOrDefaultByMeasureDir ?? 
                                         lines.FirstOrDefault(l => viewDirection.IsParallel(l.Item2) && l.Item1.Reference!=null);
            return firstOrDefaultByMeasureDir?.Item1.Reference;
        }

        private XYZ GetProjectedDirection(XYZ direction, Autodesk.Revit.DB.Plane viewPlane)
        {
            var projectedPoint = viewPlane.Project(direction);
            // A zero projection cannot be normalized, so the unprojected direction is returned
            // instead and can still be tested for parallelism.
            if (!_pointEqualityComparer.Equals(projectedPoint, XYZ.Zero))
                return projectedPoint.Normalize();
            return direction;
        }
    }
}
