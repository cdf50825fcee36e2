/*
 * Turns each element into one Measurement through an injected size provider, drops results that
 * have no segments, and trims the rest to the ends picked by the side flags. Subclasses supply
 * only the provider.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public abstract class SizeMeasurementStrategy : IMeasurementStrategy
    {
        private MeasureSide _side;
        private Func<Model.Base.ElementMeasureBase, Measurement> _sizeProvider;

        public SizeMeasurementStrategy(MeasureSide side, Func<Model.Base.ElementMeasureBase, Measurement> sizeProvider)
        {
            _side = side;
            _sizeProvider = sizeProvider;
        }
        public virtual IList<Measurement> Measure(IEnumerable<Model.Base.ElementMeasureBase> measurables)
        {
            return MeasureLength(measurables);
        }

        private IList<Measurement> MeasureLength(IEnumerable<Model.Base.ElementMeasureBase> measureElements)
        {
            var res = new List<Measurement>();
            foreach (var e in measureElements)
            {
                var m = _sizeProvider(e);
                // The side check runs per element, so an invalid side throws only once a
                // measurement with segments is reached, never in the constructor.
                if (m.TotalSegements > 0) res.Add(GetMeasurementBySide(m, _side));
            }
            return res;
        }

        public Measurement GetMeasurementBySide(Measurement measurement, MeasureSide side)
        {
            // Reference-based side flags are rejected, so only Left and Right select anything.
            if (side.HasFlag(MeasureSide.LocationLine))
                throw new ArgumentException("Location Line is invalid choice");
            if (side.HasFlag(MeasureSide.ReferenceLines))
                throw new ArgumentException("Location Line is invalid choice");
            if (side.HasFlag(MeasureSide.MostOutsideReferencePlanes))
                throw new ArgumentException("Location Line is invalid choice");
            if (side.HasFlag(MeasureSide.CenterReferencePlanes))
                throw new ArgumentException("CenterReferencePlanes is invalid choice");

            var res = new Measurement(measurement.OrderDirection, measurement.Direction);

            // Left keeps the first entry and Right the last, so setting both keeps two. With
            // neither set, the result is empty but keeps the original directions.
            if (side.HasFlag(MeasureSide.Left))
                res.Add(measurement.FirstMeasure, measurement[measurement.FirstMeasure]);
            if (side.HasFlag(MeasureSide.Right))
                res.Add(measurement.LastMeasure, measurement[measurement.LastMeasure]);
            return res;
        }
    }
}
