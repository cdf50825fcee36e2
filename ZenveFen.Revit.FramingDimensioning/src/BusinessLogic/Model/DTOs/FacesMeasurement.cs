/*
 * Groups per-face measurements with optional horizontal and vertical totals and enumerates them
 * all as one sequence.
 */
using System.Collections;
using System.Collections.Generic;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class FacesMeasurement : IEnumerable<Measurement>
    {
        public IEnumerable<Measurement> Measurements { get; set; }
        public Measurement TotalHorizontal { get; private set; } 
        public Measurement TotalVertical { get; private set; }

        public FacesMeasurement(IEnumerable<Measurement> faceMeasurements)
        {
            Measurements = faceMeasurements;
        }

        public FacesMeasurement(IEnumerable<Measurement> faceMeasurements, Measurement totalHorizontal, Measurement totalVertical) : this(faceMeasurements)
        {
            TotalHorizontal = totalHorizontal;
            TotalVertical = totalVertical;
        }

        /// <summary>
        /// Yields every item of Measurements, then TotalHorizontal, then TotalVertical. With the
        /// one-argument constructor both totals are null, so three measurements give five items,
        /// the last two null. Measurements is read at enumeration time, so replacing it through its
        /// setter changes what later passes see.
        /// </summary>
        public IEnumerator<Measurement> GetEnumerator()
        {
            foreach (Measurement measurement in Measurements)
            {
                yield return measurement;
            }

            yield return TotalHorizontal;
            yield return TotalVertical;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
