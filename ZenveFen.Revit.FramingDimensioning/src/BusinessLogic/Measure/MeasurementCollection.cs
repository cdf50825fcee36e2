/*
 * Groups measurements that share one order direction and keeps the overall extreme points and
 * their references across all of them. The first Add fixes the order direction, the measurement
 * direction and a comparison line through the origin. Each later measurement must be parallel, and
 * it can only push FirstMeasure outward against the order or LastMeasure outward along it.
 * GetTotalMeasurement turns those two extremes into one measurement spanning the whole group, and
 * MoveTo moves every member to the same point.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using System;
using System.Collections.Generic;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class MeasurementCollection : IEnumerable<Measurement>
    {

        private IEqualityComparer<XYZ> _pointEqualityComparer;

        private List<Measurement> _measurements;

        private XYZ _orderDirection;

        private XYZ _measurementDirection;

        private Line _compareLine;


        public XYZ FirstMeasure
        {
            get; private set;
        }

        public XYZ LastMeasure
        {
            get; private set;
        }

        public XYZ Center
        {
            get
            {
                return (FirstMeasure + LastMeasure) / 2;
            }
        }
        public Reference FirstMeasureReference
        {
            get; private set;
        }

        public Reference LastMeasureReference
        {
            get; private set;
        }

        public int Count { get { return _measurements.Count; } }

        /// <summary>
        /// Starts empty. The other constructor adds the items of the list it is handed.
        /// </summary>
        public MeasurementCollection() : this(new List<Measurement>()) { }

        /// <summary>
        /// A null list gives an empty collection; items go through Add one by one, so the same
        /// parallel check applies to each.
        /// </summary>
        public MeasurementCollection(IList<Measurement> list)
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _measurements = new List<Measurement>();
            if (list != null) AddRange(list);
        }

        public void AddRange(IEnumerable<Measurement> measurements)
        {
            foreach(var m in measurements)
            {
                Add(m);
            }
        }

        public void Add(Measurement measurement)
        {

            if(measurement == null)
            {
                throw new ArgumentNullException("measurement");
            }
            

            if (_measurements.Count == 0)
            {
                InitializeCollection(measurement);
                return;
            }

            // Checked against the first measurement's direction; a non-parallel measurement throws
            // and is not stored.
            if(!_orderDirection.IsParallel(measurement.OrderDirection))
            {
                throw new ArgumentException("Order of all measurements in the collection must be parallel");
                
            }

            _measurements.Add(measurement);

            if (FirstMeasure == null && LastMeasure == null)
            {

                IntializeSideMeasures(measurement);
            }

            else
            {

                UpdateSideMeasures(measurement);
            }

        }

        public IEnumerator<Measurement> GetEnumerator()
        {
            return _measurements.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void MoveTo(XYZ point)
        {
            foreach(var m in _measurements)
            {
                m.MoveTo(point);
            }        
        }

        public Measurement GetTotalMeasurement()
        {
            if(_measurements.Count == 0)
            {
                return null;
            }
            
            // The result holds only the two extreme points; if they coincide, the second Add is
            // treated as a duplicate and the total holds one segment.
            var totalMeasurement = new Measurement(_orderDirection, _measurementDirection);

            totalMeasurement.Add(FirstMeasure, FirstMeasureReference);

            totalMeasurement.Add(LastMeasure, LastMeasureReference);

            return totalMeasurement; 

        }

        private void UpdateSideMeasures(Measurement measurement)
        {

            var p1 = measurement.FirstMeasure;

            var p2 = measurement.LastMeasure;

            // This swap handles a measurement whose own first-to-last direction runs against the
            // collection's order, so that firstPoint is the end that comes earlier along the
            // order.
            var isOrderOriented = _pointEqualityComparer.Equals(_orderDirection, (p2-p1).Normalize());

            var firstPoint = isOrderOriented ? p1 : p2;

            var lastPoint = isOrderOriented ? p2 : p1;


            // Example with order (1,0,0), FirstMeasure (0,0,0), LastMeasure (4,0,0) and a
            // measurement from (6,0,0) to (-2,0,0): p2-p1 points along -X, so firstPoint is
            // (-2,0,0) and lastPoint is (6,0,0). Both lie outward, so the extremes become -2 and
            // 6, and their references are taken from that measurement.
            if(IsSideMeasurement(firstPoint , FirstMeasure , -_orderDirection))
            {
                FirstMeasure = firstPoint;

                FirstMeasureReference = measurement[firstPoint];
            }

            if(IsSideMeasurement(lastPoint , LastMeasure, _orderDirection))
            {
                LastMeasure = lastPoint;

                LastMeasureReference = measurement[lastPoint];
            }


        }

        private void InitializeCollection(Measurement measurement)
        {
            _measurements.Add(measurement);

            _orderDirection = measurement.OrderDirection;

            // Because it passes through the origin, this line only serves to compare positions
            // along the order direction in IsSideMeasurement.
            _compareLine = Line.CreateUnbound(XYZ.Zero, _orderDirection);

            _measurementDirection = measurement.Direction;

            IntializeSideMeasures(measurement);
        }

        private bool IsSideMeasurement(XYZ measure , XYZ compareTo, XYZ direction)
        {
            // Projecting both points onto one common line removes offsets across the order
            // direction, so points from measurements at different positions compare only by where
            // they sit along it.
            var measurePointProjected = _compareLine.GetPointProjected(measure);

            var compareToPointProjected = _compareLine.GetPointProjected(compareTo);


            return _pointEqualityComparer.Equals((measurePointProjected - compareToPointProjected).Normalize() , direction);
        }

        private void IntializeSideMeasures(Measurement measurement)
        {
            FirstMeasure = measurement.FirstMeasure;
            LastMeasure = measurement.LastMeasure;
            FirstMeasureReference = measurement[FirstMeasure];
            LastMeasureReference = measurement[LastMeasure];
        }
    }
}
