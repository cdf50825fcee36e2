/*
 * Narrows the candidate lines handed to the reference-plane base strategy to those whose reference
 * the family instance classifies as a named reference plane. The override only filters and keeps
 * the input order, and the base class receives the resulting list.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class MostDistantReferencePlanesMeasurementStrategy : ReferencePlanesMeasurementStrategy
    {
        public MostDistantReferencePlanesMeasurementStrategy(
            XYZ measureDirection,
            XYZ measureOrderDirection,
            View view = null,
            bool isMeasuringTotal = false,
            bool isSectionMeasurement = false)
        : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        { }

        protected override List<Tuple<Line, Tuple<Transform, XYZ>>> GetReferencePlaneLines(IEnumerable<Tuple<Line, Tuple<Transform, XYZ>>> lines, FamilyInstance fi)
        {
            return lines.Where(x => fi.GetReferenceType(x.Item1.Reference).IsNamedReferencePlane()).ToList();
        }
    }
}
