/*
 * Collects points along one order direction into a single dimension chain. Each point is keyed by
 * its projection onto a line through the first point added and paired with the Revit reference
 * that measures it. The first Add fixes that order line and the measure line. Later points are
 * projected, duplicates are set aside in DuplicateReferences, and the two extreme projected points
 * are tracked as FirstMeasure and LastMeasure together with their raw positions. The base class
 * References grow in step with the segment dictionary, and the remaining members query, merge,
 * move or reset that state.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.WorkshopDrawings.TextNote;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Manager;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class Measurement : MeasurementBase
    {

        #region Private fields 

        /// <summary>
        /// Keys are projected points compared with PointEqualityComparer, so two inputs whose
        /// projections coincide count as the same segment.
        /// </summary>
        private Dictionary<XYZ, Reference> _measureSegments;

        private IEqualityComparer<XYZ> _pointEqualityComparer;

        private Line _orderLine;

        private Line _measureLine;


        #endregion

        #region Properties

        public XYZ OrderDirection
        {
            get; private set;
        }

        public Dictionary<XYZ, Reference> MeasureSegments
        {
            get
            {
                return _measureSegments;
            }
        }

        public IEnumerable<Reference> MeasureSegmentReferences
        {
            get { return _measureSegments.Values; }
        }

        public XYZ FirstMeasure
        {
            get; private set;
        }

        public XYZ LastMeasure
        {
            get; private set;
        }

        public XYZ FirstMeasureNonProjected
        {
            get; private set;
        }

        public XYZ LastMeasureNonProjected
        {
            get; set;
        }


        public override Line MeasureLine
        {

            get
            {
                return _measureLine;
            }

            set
            {

                _measureLine = value;
            }

        }


        public int TotalSegements { get { return _measureSegments.Count; } }

        public double MeasureLength
        {
            get {

                // Zero for an empty measurement; otherwise the distance between the two extreme
                // projected points.
                if (FirstMeasure == null || LastMeasure == null) {

                    return 0.0;

                }

                return (FirstMeasure - LastMeasure).GetLength();
            }
        }

        public XYZ Center
        {
            get
            {
                return (FirstMeasure + LastMeasure) / 2;
            }
        }

        public MeasurementState MeasurementState
        {
            get; set;
        }

        /// <summary>
        /// Keys are projected points, so pass FirstMeasure, LastMeasure or a key from
        /// MeasureSegments; a point that is not a key makes the dictionary lookup throw
        /// KeyNotFoundException.
        /// </summary>
        public Reference this[XYZ point]
        {
            get
            {
                return _measureSegments[point];
            }
        }

        public DimensionType DimensionType
        {
            get; set;
        }

        public TextNoteText TextNoteText
        {
            get; set;
        } 

        public MainTextNoteSettings MainTextNoteSettings
        {
            get; set;
        } 

        public PositionType SimplifiedDimensionPositionOnSide
        {
            get; set;
        }

        public bool DontAddReferencesFromTotalMeasurements
        {
            get; set;
        }


        public MeasurementSettingsFromDimensionConfig MeasurementSettingsFromDimensionConfig
        {
            get; set;
        } = new MeasurementSettingsFromDimensionConfig();




       


        #endregion


        #region Constructors



        public Measurement(XYZ orderDirection , XYZ direction ) {
            // Normalized here because IsFirstMeasureSegement and IsLastMeasureSegment compare it
            // with unit direction vectors.
            OrderDirection = orderDirection.Normalize();
            Direction = direction;
            Initialize();
        }
        #endregion

        #region Public methods



        

        private void Initialize() {

            MeasurementState = MeasurementState.Standard;

            _measureSegments = new Dictionary<XYZ, Reference>(new PointEqualityComparer());
            References.Clear();
        }

        /// <summary>
        /// Does nothing while empty, because the measure line only exists after the first Add.
        /// </summary>
        public override void MoveTo(XYZ point)
        {

            if (_measureSegments.Count == 0)
            {
                return;
            }
            _measureLine  = _measureLine.MoveTo(point);
        }

        public void Add(XYZ measureSegment, Reference reference)
        {

            if (reference == null)
            {
                throw new ArgumentNullException("reference", "Reference cannot be null");
            }

            // The first point fixes the order line, so every later point, including this one, is
            // projected onto a line through it.
            if (_measureSegments.Count == 0)
            {

                InitializeMeasurement(measureSegment);

            }

            var projectedMeasureSegement = GetPointProjected(measureSegment);

            // A point whose projection is already a key is not added; its reference is recorded as
            // a duplicate, and the endpoints stay as they are.
            if (_measureSegments.ContainsKey(projectedMeasureSegement))
            {

                TriedToAddDuplicatePoint(reference);
                return;
            }


            References.Append(reference);

            _measureSegments.Add(projectedMeasureSegement, reference);


            if (FirstMeasure == null && LastMeasure == null)
            {
                FirstMeasure = projectedMeasureSegement;
                LastMeasure = projectedMeasureSegement;
                FirstMeasureNonProjected = measureSegment;
                LastMeasureNonProjected = measureSegment;
            }

            else
            {
                // Example with OrderDirection (1,0,0) and first point (0,0,0): adding (5,2,0)
                // projects to (5,0,0), which lies along +X from LastMeasure and becomes
                // LastMeasure. Adding (-3,1,0) projects to (-3,0,0), which lies along -X from
                // FirstMeasure and becomes FirstMeasure. A point between them changes neither end.
                if (IsFirstMeasureSegement(projectedMeasureSegement))
                {

                    FirstMeasure = projectedMeasureSegement;

                    FirstMeasureNonProjected = measureSegment;
                }

                else if (IsLastMeasureSegment(projectedMeasureSegement))
                {
                    LastMeasure = projectedMeasureSegement;

                    LastMeasureNonProjected = measureSegment;
                }
            }

        }

        public XYZ GetPointProjected(XYZ measureSegment) {



            return _orderLine.GetPointProjected(measureSegment);
        }

        private void TriedToAddDuplicatePoint(Reference reference)
        {

            if (reference != null)
            {

                // Duplicates are keyed by element id text, so only the first duplicate reference
                // from each element is kept.
                var elId = reference.ElementId?.ToString();


                if (!DuplicateReferences.ContainsKey(elId))
                {
                    DuplicateReferences.Add(elId, reference);
                }
            }
        }

        public void Add(Measurement measurment)
        {
            AddRange(measurment._measureSegments);
        }

        public void AddRange(IDictionary<XYZ, Reference> segments)
        {

            foreach (var s in segments)
            {
                Add(s.Key, s.Value);
            }
        }

        public void AddRange(IEnumerable<Measurement> measurments)
        {
            foreach (var m in measurments)
            {
                Add(m);
            }
        }

        /// <summary>
        /// True only when this measurement holds strictly fewer segments and each of its points is
        /// found in other after projection onto other's order line.
        /// </summary>
        public bool IsSubSetOf(Measurement other)
        {

            if (TotalSegements >= other.TotalSegements)
            {
                return false;
            }

            return _measureSegments.Keys.All(p => other.ContainsSegment(p));
        }

        /// <summary>
        /// True only for a two-segment measurement whose points include both of other's extreme
        /// points, so it spans exactly the same ends as other.
        /// </summary>
        public bool IsBound(Measurement other)
        {
            // Must be a line
            if (TotalSegements != 2)
            {
                return false;
            }
            return (ContainsSegment(other.FirstMeasure) && ContainsSegment(other.LastMeasure));
        }

        public void Clear()
        {

            // The order line is left in place but is rebuilt by the next Add, since the segment
            // count is zero again.
            Initialize();
            FirstMeasure = null;
            LastMeasure = null;
            LastMeasureNonProjected = null;
            FirstMeasureNonProjected = null;



        }

        public void Move(XYZ offsetVector)
        {

            if (_measureSegments.Count == 0)
            {
                return;
            }

            // Moving to the current origin plus offsetVector shifts the measure line by that
            // vector.
            MoveTo(_measureLine.Origin + offsetVector);

        }

        public bool ContainsSegment(XYZ segment)
        {

            // Projected first, so any point that projects onto a stored segment counts as
            // contained.
            var projectedSegment = ProjectToMeasurement(segment);

            return _measureSegments.ContainsKey(projectedSegment);
        }

        #endregion
        #region Private methods

        private void InitializeMeasurement(XYZ measureSegement)
        {
            _orderLine = Line.CreateUnbound(measureSegement, OrderDirection);

            _measureLine = Line.CreateUnbound(measureSegement, OrderDirection);
        }

        private bool IsLastMeasureSegment(XYZ measureSegment)
        {
            // Normalizing the difference keeps only its direction: the new point lies beyond the
            // current last one exactly when that direction equals OrderDirection, whatever the
            // distance.
            return (measureSegment - LastMeasure).Normalize().IsAlmostEqualTo(OrderDirection);
        }

        private bool IsFirstMeasureSegement(XYZ measureSegment)
        {
            return (measureSegment - FirstMeasure).Normalize().IsAlmostEqualTo(-OrderDirection);
        }

        private XYZ ProjectToMeasurement(XYZ measureSegment)
        {
            return _orderLine.GetPointProjected(measureSegment);
        }

        /// <summary>
        /// Only References shrinks to the references at the two extreme points; MeasureSegments and
        /// TotalSegements still hold every point.
        /// </summary>
        public void RemoveSegmentsOnlyMeasureTwoReferencesClosestToStartEnd()
        {
            References.Clear();
            References.Append(_measureSegments[FirstMeasure]);
            References.Append(_measureSegments[LastMeasure]);
            DuplicateReferences.Clear();
        }

        #endregion
    }
}
