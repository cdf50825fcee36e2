/*
 * Collects groups of measurements and joins them all into one. GetJoined flattens the groups in
 * order. No measurements give an empty result, one gives that measurement itself, and more give a
 * new measurement that takes the first one's order direction, direction and dimension type and
 * adds each of them.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasurementsJoiner
    {
        public List<ICollection<Measurement>> MeasurementsGroups;

        public MeasurementsJoiner()
        {
            MeasurementsGroups = new List<ICollection<Measurement>>();
        }

        public void AddGroup(ICollection<Measurement> measurmentGroup)
        {
            MeasurementsGroups.Add(measurmentGroup);
        }

        public IEnumerable<Measurement> GetJoined()
        {
            var returnValue = new List<Measurement>();
            var measurementsToJoin = new List<Measurement>();
            foreach (var group in MeasurementsGroups)
            {
                measurementsToJoin.AddRange(group);
            }
            if (measurementsToJoin.Count == 0)
            {
                return returnValue;
            }
            returnValue.Add(JoinMeasurements(measurementsToJoin));
            return returnValue;
        }

        private Measurement JoinMeasurements(List<Measurement> measurementsToJoin)
        {
            if (measurementsToJoin.Count == 1)
            {
                return measurementsToJoin.First();
            }
            // For example, three measurements produce one new measurement, with Add called three
            // times, once for each including the first.
            var measureLine =new Measurement( measurementsToJoin[0].OrderDirection, measurementsToJoin[0].Direction);
            measureLine.DimensionType = measurementsToJoin[0].DimensionType;
            foreach (var measure in measurementsToJoin)
            {
                measureLine.Add(measure);
            }
            return measureLine;
        }
    }
}
