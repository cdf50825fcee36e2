using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort
{
    /// <summary>
    /// Places measurements beside what they measure. Distances are counted in snap distances of the
    /// dimension type and scaled by the view scale: the first measurement on a side sits BaseOffset
    /// snap distances away, each further one Offset snap distances beyond the one before.
    /// </summary>
    public class MeasurementSorter
    {
        public MeasurementSorter(double baseOffset, double offset, int scale)
        {
            BaseOffset = baseOffset;
            Offset = offset;
            Scale = scale;
        }

        public double BaseOffset { get; private set; }

        public double Offset { get; private set; }

        public int Scale { get; private set; }

        /// <summary>
        /// Moves each measurement onto the side point its provider gives, then away from it along
        /// the offset direction. Measurements that are offset separately keep the base distance;
        /// the others are stacked in the order given, each side (offset direction) on its own.
        /// </summary>
        public void MoveToSide(IEnumerable<Measurement> measurements, double snapDistance, IMeasurementSideProvider sideProvider, Func<XYZ, Measurement, Offset> offsetProvider)
        {
            var stackedDirections = new List<XYZ>();
            foreach (var measurement in measurements)
            {
                var side = sideProvider.Provide(measurement);
                if (side != null)
                {
                    measurement.MoveTo(side);
                }

                var offset = offsetProvider(side, measurement);
                var stacked = stackedDirections.Count(d => d.IsAlmostEqualTo(offset.Direction));
                var distance = offset.OffsetSeparately ? BaseOffset : BaseOffset + stacked * Offset;
                measurement.Move(offset.Direction * GetLength(distance, snapDistance));
                if (!offset.OffsetSeparately)
                {
                    stackedDirections.Add(offset.Direction);
                }
            }
        }

        /// <summary>
        /// Moves the measurement BaseOffset snap distances along its own direction.
        /// </summary>
        public void OffsetDimension(Measurement measurement, double snapDistance)
        {
            OffsetDimension(measurement, measurement.Direction, snapDistance, BaseOffset);
        }

        /// <summary>
        /// Moves the measurement the given number of snap distances along the direction.
        /// </summary>
        public void OffsetDimension(Measurement measurement, XYZ direction, double snapDistance, double offset)
        {
            measurement.Move(direction.Normalize() * GetLength(offset, snapDistance));
        }

        private double GetLength(double snapDistances, double snapDistance)
        {
            return snapDistances * snapDistance * Scale;
        }
    }
}
