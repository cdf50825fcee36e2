/*
 * Sorts dimension measures into vertical, horizontal and diagonal lists, all empty at
 * construction, and lists them together on request.
 */
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class SortedMeasurements
    {
        public SortedMeasurements()
        {
            Vertical = new List<DimensionMeasure>();
            Horizontal = new List<DimensionMeasure>();
            Diagonal = new List<DimensionMeasure>();
        }

        public List<DimensionMeasure> Vertical { get; set; }
        public List<DimensionMeasure> Horizontal { get; set; }
        public List<DimensionMeasure> Diagonal { get; set; }

        /// <summary>
        /// Yields lazily in the order Horizontal, Vertical, Diagonal rather than declaration order,
        /// and reads the lists at enumeration time. Adding to one of them mid-enumeration makes
        /// List&lt;T&gt; throw InvalidOperationException.
        /// </summary>
        public IEnumerable<DimensionMeasure> GetAllMeasurements()
        {
            foreach (DimensionMeasure measure in Horizontal)
            {
                yield return measure;
            }

            foreach (DimensionMeasure measure in Vertical)
            {
                yield return measure;
            }

            foreach (DimensionMeasure measure in Diagonal)
            {
                yield return measure;
            }
        }
    }
}
