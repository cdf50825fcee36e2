/*
 * Groups dimension measurements by how their order direction lines up with a given horizontal and
 * vertical axis, then places them beside overall totals. Add sends each measurement to the
 * horizontal, vertical or diagonal list. AddTotal fills separate total collections, and their
 * first point, last point and centre act as the reference frame for everything else.
 * JoinAllToTotals adds the total end points to the ordinary measurements, MoveToSides hands them
 * to a MeasurementSorter with a side provider and an offset built from the totals, and
 * OffsetDiagonal pushes diagonals away from the horizontal totals' centre. Totals should be added
 * before joining, moving or bounding, because those steps read the total collections at call time.
 */
using Autodesk.Revit.DB;

using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils.DimensionsUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.WorkshopDrawings;
using ZenveFen.WorkshopDrawings.Model;
using ZenveFen.WorkshopDrawings.TextNote;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Manager
{
    /// <summary>
    /// An instance keeps every measurement added to it, since no method removes one, so one manager
    /// serves a single set of measurements and totals.
    /// </summary>
    public class MeasurementManager
    {
        /// <summary>
        /// Side-provider factories for horizontal measurements, keyed by the vertical side they are
        /// moved to. Each call builds a fresh provider from the vertical totals' current first or
        /// last point, so totals added after construction are still seen.
        /// </summary>
        IDictionary<VerticalDirection, Func<IMeasurementSideProvider>> _horizontalMeasurementSideProviders;
        /// <summary>
        /// Same kind of table for vertical measurements, keyed by horizontal side and reading the
        /// horizontal totals instead.
        /// </summary>
        IDictionary<HorizontalDirection, Func<IMeasurementSideProvider>> _verticalMeasurementSideProviders;

        /// <summary>
        /// Maps the chosen horizontal side to the PositionType written onto each moved vertical
        /// measurement; ByElement is decided per measurement, the other keys ignore it.
        /// </summary>
        IDictionary<HorizontalDirection, Func<Measurement, PositionType>> _verticalMesurementToSimplifiedPositionProvider;
        /// <summary>
        /// Maps the chosen vertical side to the PositionType written onto each moved horizontal
        /// measurement.
        /// </summary>
        Dictionary<VerticalDirection, Func<Measurement, PositionType>> _horizontalMesurementToSimplifiedPositionProvider;
        

        /// <summary>
        /// Direction of horizontal measures in real world.
        /// </summary>
        public readonly XYZ _horizontalDirection;
        
        /// <summary>
        /// Direction of vertical measures in real world.
        /// </summary>
        public readonly XYZ _verticalDirection;
        
        /// <summary>
        /// Solution normal direction in real world.
        /// </summary>
        public readonly XYZ _upDirection;

        /// <summary>
        /// Ordinary measurements whose order direction is parallel to the horizontal or vertical
        /// axis; filled only through Add and AddRange.
        /// </summary>
        private readonly MeasurementCollection _horizontalMeasurements;
        private readonly MeasurementCollection _verticalMeasurements;

        /// <summary>
        /// Total measurements; their FirstMeasure, LastMeasure and Center give the outer edges and
        /// the middle used when joining, moving, offsetting and bounding.
        /// </summary>
        private readonly MeasurementCollection _horizontalTotalMeasurements;
        private readonly MeasurementCollection _verticalTotalMeasurements;
        private readonly MeasurementCollection _diagonalTotalMeasurements;

        /// <summary>
        /// Measurements parallel to neither axis; a plain list, as no first point, last point or
        /// centre is read from it.
        /// </summary>
        private readonly List<Measurement> _diagonalMeasurements;

        /// <summary>
        /// One sorter per axis group, so horizontal, vertical and diagonal moves can follow
        /// different sorting rules.
        /// </summary>
        private readonly MeasurementSorter _horizontalMeasurementSorter;
        private readonly MeasurementSorter _verticalMeasurementSorter;
        private readonly MeasurementSorter _diagonalMeasurementSorter;


        /// <summary>
        /// Shares one sorter across horizontal, vertical and diagonal moves.
        /// </summary>
        public MeasurementManager(XYZ horizontalDirection, XYZ verticalDirection, MeasurementSorter measurementSorter)
            : this(horizontalDirection, verticalDirection, measurementSorter, measurementSorter, measurementSorter)
        {
        }

        public MeasurementManager(XYZ horizontalDirection, XYZ verticalDirection, MeasurementSorter horizontalMeasurementSorter, MeasurementSorter verticalMeasurementSorter, MeasurementSorter diagonalMeasurementSorter)
        {
            _horizontalDirection = horizontalDirection;
            _verticalDirection = verticalDirection;
            // Normal of the drawing plane, used for the projection planes in offsets; with
            // horizontal (1,0,0) and vertical (0,1,0) the cross product gives (0,0,1).
            _upDirection = _horizontalDirection.CrossProduct(_verticalDirection);

            _horizontalMeasurements = new MeasurementCollection();
            _verticalMeasurements = new MeasurementCollection();

            _horizontalTotalMeasurements = new MeasurementCollection();
            _verticalTotalMeasurements = new MeasurementCollection();
            _diagonalTotalMeasurements = new MeasurementCollection();

            _diagonalMeasurements = new List<Measurement>();

            _horizontalMeasurementSorter = horizontalMeasurementSorter;
            _verticalMeasurementSorter = verticalMeasurementSorter;
            _diagonalMeasurementSorter = diagonalMeasurementSorter;

            // Builds the lookup tables that MoveVerticals, MoveHorizontals and the
            // Get*DimensionSide methods index by side.
            InitializeSideProviders();
        }

        public IEnumerable<Measurement> HorizontalMeasurements => _horizontalMeasurements;

        public IEnumerable<Measurement> VerticalMeasurements => _verticalMeasurements;

        public IEnumerable<Measurement> HorizontalTotalMeasurements => _horizontalTotalMeasurements;

        public IEnumerable<Measurement> VerticalTotalMeasurements => _verticalTotalMeasurements;

        public IEnumerable<Measurement> DiagonalMeasurements => _diagonalMeasurements;

        /// <summary>
        /// Lazy: each enumeration walks the current lists in horizontal, vertical, diagonal order,
        /// so it reflects additions made after the property was read.
        /// </summary>
        public IEnumerable<Measurement> AllMeasurements => GetAllMeasurements();

        /// <summary>
        /// Built anew on every access from AllMeasurements, so repeated reads cost a full pass and
        /// return separate sets.
        /// </summary>
        public ISet<Measurement> UniqueMeasurements => FilterUniqueMeasurements(GetAllMeasurements());

        public void AddRange(IEnumerable<Measurement> measurements)
        {
            foreach (Measurement measurement in measurements)
            {
                Add(measurement);
            }
        }

        /// <summary>
        /// Horizontal is tested first; a measurement parallel to neither axis falls through to the
        /// diagonal list rather than being rejected.
        /// </summary>
        public void Add(Measurement measurement)
        {
            if (IsHorizontal(measurement))
            {
                _horizontalMeasurements.Add(measurement);
            }
            else if (IsVertical(measurement))
            {
                _verticalMeasurements.Add(measurement);
            }
            else
            {
                _diagonalMeasurements.Add(measurement);
            }
        }

        public void AddTotal(Measurement measurement)
        {
            // do not add empty meassurements or ones with 0 segments.
            if (measurement == null || measurement.TotalSegements == 0)
            {
                return;
            }

            // A total parallel to neither axis is dropped silently; it goes neither to the
            // diagonal totals nor to the diagonal list.
            if (measurement.OrderDirection.IsParallel(_horizontalDirection))
            {
                _horizontalTotalMeasurements.Add(measurement);
            }
            else if (measurement.OrderDirection.IsParallel(_verticalDirection))
            {
                _verticalTotalMeasurements.Add(measurement);
            }
        }

        public void AddTotalRange(IEnumerable<Measurement> measurements)
        {
            foreach (Measurement measurement in measurements)
            {
                AddTotal(measurement);
            }
        }

        /// <summary>
        /// HashSet.Add ignores an item already equal under MeasurementEqualityComparer, so of
        /// several equal measurements only the first one enumerated is kept.
        /// </summary>
        public ISet<Measurement> FilterUniqueMeasurements(IEnumerable<Measurement> measurements)
        {
            HashSet<Measurement> uniqueMeasurements = new HashSet<Measurement>(new MeasurementEqualityComparer());
  
            measurements.ForEachExt(m => uniqueMeasurements.Add(m));

            return uniqueMeasurements;
        }

        /// <summary>
        /// Uses the default direction provider, which points from the projected centre toward its
        /// nearest point on each measure line.
        /// </summary>
        public void OffsetDiagonal(double snapDist)
        {
            OffsetDiagonal(GetOffsetDirectionFromCenter, snapDist);
        }
        
        public void OffsetDiagonal(Func<Measurement, XYZ, XYZ> directionProvider, double snapDist)
        {
            // Anything thrown by the sorter, the plane construction or the direction provider is
            // caught and discarded, so callers never see a failure from this method.
            try
            {
                // With no vertical totals, the diagonals are left where they are.
                if (_verticalTotalMeasurements.Count == 0)
                {
                    return;
                }
                
                // Diagonals are pushed away from the centre of the horizontal totals. The direction
                // provider gets that centre projected into each measurement's plane.
                XYZ center = _horizontalTotalMeasurements.Center;

                // Each offset is made with its second argument false, as the side offsets are for
                // every side except ByMeasure; snapDist is passed to the sorter unchanged.
                _diagonalMeasurementSorter.MoveToSide(_diagonalMeasurements, snapDist, new SideProviderByMeasurment(), 
                    (side, m) => new Offset(directionProvider(m, PlaneUtils.NewPlane(_upDirection, m.Center).Project(center)), false));
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Moves one measurement to an edge of the totals. A horizontal one goes to the first
        /// vertical total point for Bottom and to the last for any other value, a vertical one to
        /// the first horizontal total point for Left and to the last otherwise. A diagonal
        /// measurement is left unmoved.
        /// </summary>
        public void MoveToSide(Measurement measurement, HorizontalDirection horizontalSide, VerticalDirection verticalSide)
        {
            XYZ sideOrigins = null;
            
            if (IsHorizontal(measurement))
            {
                sideOrigins = verticalSide == VerticalDirection.Bottom ?
                    _verticalTotalMeasurements.FirstMeasure : _verticalTotalMeasurements.LastMeasure;
            }
            else if (IsVertical(measurement))
            {
                sideOrigins = horizontalSide == HorizontalDirection.Left ?
                    _horizontalTotalMeasurements.FirstMeasure : _horizontalTotalMeasurements.LastMeasure;
            }

            if (sideOrigins != null)
            {
                measurement.MoveTo(sideOrigins);
            }       
        }

        /// <summary>
        /// Passes no dimension type, so the horizontal sort runs with a snap distance of 0.
        /// </summary>
        public void MoveToSides(IEnumerable<Measurement> measurements, HorizontalDirection horizontalSide, VerticalDirection verticalSide)
        {
            MoveToSides(measurements, null, horizontalSide, verticalSide);
        }

        public void MoveToSides(IEnumerable<Measurement> measurements, DimensionType dimensionType, 
                HorizontalDirection horizontalSide, VerticalDirection verticalSide)
        {
            // Verticals are moved before horizontals; each Where stays lazy and is re-evaluated by
            // both the sorter call and the position update that follow it.
            MoveVerticals(measurements.Where(m => IsVertical(m)), dimensionType, horizontalSide);
            MoveHorizontals(measurements.Where(m => IsHorizontal(m)), dimensionType, verticalSide);
        }

        public Measurement GetVerticalTotal()
        {
            // Delegates to the collection, so the result depends only on the totals added so far.
            return _verticalTotalMeasurements.GetTotalMeasurement();
        }

        public Measurement GetHorizontalTotal()
        {
            return _horizontalTotalMeasurements.GetTotalMeasurement();
        }

        public Measurement GetDiagonalTotal()
        {
            return _diagonalTotalMeasurements.GetTotalMeasurement();
        }

        /// <summary>
        /// For each axis that has totals, every ordinary measurement on that axis not flagged
        /// DontAddReferencesFromTotalMeasurements gets the first and last total points added with
        /// their references. Diagonal measurements are never given total points.
        /// </summary>
        public void JoinAllToTotals()
        {
            if(_horizontalTotalMeasurements.Count > 0)
            {
                AddSegemntToMeasurements(HorizontalMeasurements, _horizontalTotalMeasurements.FirstMeasure, _horizontalTotalMeasurements.FirstMeasureReference,
                    _horizontalTotalMeasurements.LastMeasure, _horizontalTotalMeasurements.LastMeasureReference);
            }

            if (_verticalTotalMeasurements.Count > 0)
            {
                AddSegemntToMeasurements(VerticalMeasurements, _verticalTotalMeasurements.FirstMeasure, _verticalTotalMeasurements.FirstMeasureReference,
                    _verticalTotalMeasurements.LastMeasure, _verticalTotalMeasurements.LastMeasureReference);
            }
        }

        /// <summary>
        /// Left and Right pin measurements to the first or last total point, and ByElement uses a
        /// centre-based provider built from both. For verticals, ByElement reports Left only when
        /// the provided side point is almost equal to the first horizontal total point, and Right
        /// for any other point. For horizontals it reports Top when the point equals the first
        /// vertical total point, which is the point the Bottom provider uses, matching the reversed
        /// Bottom-to-Top mapping.
        /// </summary>
        private void InitializeSideProviders()
        {
            // ByMeasure is the one entry built from no total point.
            _verticalMeasurementSideProviders = new Dictionary<HorizontalDirection, Func<IMeasurementSideProvider>>
            {
                { HorizontalDirection.Left, () => new StandardSideProvider(_horizontalTotalMeasurements.FirstMeasure) },
                { HorizontalDirection.Right, () => new StandardSideProvider(_horizontalTotalMeasurements.LastMeasure) },
                { HorizontalDirection.ByElement, () => new SideProviderByCenter(_horizontalTotalMeasurements.FirstMeasure, _horizontalTotalMeasurements.LastMeasure) },
                { HorizontalDirection.ByMeasure, () => new SideProviderByMeasurment() }
            };

            // Mirror table for horizontal measurements, with Bottom taken from the first vertical
            // total point and Top from the last.
            _horizontalMeasurementSideProviders = new Dictionary<VerticalDirection, Func<IMeasurementSideProvider>>
            {
                { VerticalDirection.Bottom, () => new StandardSideProvider(_verticalTotalMeasurements.FirstMeasure) },
                { VerticalDirection.Top, () => new StandardSideProvider(_verticalTotalMeasurements.LastMeasure) },
                { VerticalDirection.ByElement, () => new SideProviderByCenter(_verticalTotalMeasurements.FirstMeasure, _verticalTotalMeasurements.LastMeasure) },
                { VerticalDirection.ByMeasure, () => new SideProviderByMeasurment() }
            };

            // ByMeasure has no fixed side, so it reports INVALID (not set) and leaves placement to
            // the measurement itself.
            _verticalMesurementToSimplifiedPositionProvider = new Dictionary<HorizontalDirection, Func<Measurement, PositionType>>
            {
                { HorizontalDirection.Left, (measurement) => PositionType.Left},
                { HorizontalDirection.Right, (measurement) => PositionType.Right},
                { HorizontalDirection.ByElement, (measurement) => !_verticalMeasurementSideProviders[HorizontalDirection.ByElement]()
                        .Provide(measurement).IsAlmostEqualTo(_horizontalTotalMeasurements.FirstMeasure) 
                        ? PositionType.Right : PositionType.Left},
                { HorizontalDirection.ByMeasure, (measurements) => PositionType.INVALID}
            };

            // Bottom maps to Top and Top to Bottom, so the reported position is
            // the reverse of the chosen side. Callers reading SimplifiedDimensionPositionOnSide
            // depend on this mapping as it stands.
            _horizontalMesurementToSimplifiedPositionProvider = new Dictionary<VerticalDirection, Func<Measurement, PositionType>>
            {
                { VerticalDirection.Bottom, (measurement) => PositionType.Top},
                { VerticalDirection.Top, (measurement) => PositionType.Bottom},
                { VerticalDirection.ByElement, (measurement) => !_horizontalMeasurementSideProviders[VerticalDirection.ByElement]()
                        .Provide(measurement).IsAlmostEqualTo(_verticalTotalMeasurements.FirstMeasure)
                        ? PositionType.Bottom : PositionType.Top},
                { VerticalDirection.ByMeasure, (measurements) => PositionType.INVALID}
            };
        }

        /// <summary>
        /// Leaves measurements untouched, and their positions unset, when there are no horizontal
        /// totals. The side plane, normal to the vertical axis through the horizontal centre, is
        /// where each side point is flattened before its offset direction is taken.
        /// </summary>
        private void MoveVerticals(IEnumerable<Measurement> measurements, DimensionType dimensionType, HorizontalDirection horizontalSide)
        {
            if (_horizontalTotalMeasurements.Count == 0)
            {
                return;
            }

            XYZ horizontalCenter = _horizontalTotalMeasurements.Center;
            Plane sidePlane = PlaneUtils.NewPlane(_verticalDirection, horizontalCenter);

            // The sorter receives the dimension type's snap distance, a freshly built side
            // provider for the chosen side, and a callback that turns each side point into an
            // Offset.
            _verticalMeasurementSorter.MoveToSide(measurements, dimensionType.GetSnapDistance(), _verticalMeasurementSideProviders[horizontalSide](),
                    (side, m) => CreateVerticalOffset(side, horizontalCenter, horizontalSide, sidePlane));
            
            // Runs after sorting, so for ByElement the reported position is computed from the
            // totals as they stand now, one measurement at a time.
            measurements.ForEachExt(measurement => measurement.SimplifiedDimensionPositionOnSide = _verticalMesurementToSimplifiedPositionProvider[horizontalSide](measurement));
        }

        private void MoveHorizontals(IEnumerable<Measurement> measurements, DimensionType dimensionType, VerticalDirection verticalSide)
        {
            if (_verticalTotalMeasurements.Count == 0)
            {
                return;
            }

            XYZ verticalCenter = _verticalTotalMeasurements.Center;
            Plane sidePlane = PlaneUtils.NewPlane(_horizontalDirection, verticalCenter);
            
            // A null dimension type gives a snap distance of 0, which is what the MoveToSides
            // overload without a type produces.
            _horizontalMeasurementSorter.MoveToSide(measurements, dimensionType != null ? dimensionType.GetSnapDistance() : 0,
                    _horizontalMeasurementSideProviders[verticalSide](), (side, m) => CreateHorizontalOffset(side, verticalCenter, verticalSide, sidePlane));
            
            // Horizontal positions follow the reversed mapping in the table, so Bottom is stored
            // as Top.
            measurements.ForEachExt(measurement => measurement.SimplifiedDimensionPositionOnSide = _horizontalMesurementToSimplifiedPositionProvider[verticalSide](measurement));
        }

        /// <summary>
        /// Reads the same mapping MoveVerticals uses, without moving anything or storing the result
        /// on the measurement.
        /// </summary>
        public PositionType GetVerticalDimensionSide(HorizontalDirection horizontalSide, Measurement measurement)
        {
            return _verticalMesurementToSimplifiedPositionProvider[horizontalSide](measurement);
        }

        /// <summary>
        /// Horizontal counterpart of GetVerticalDimensionSide; note the reversed Bottom and Top
        /// mapping.
        /// </summary>
        public PositionType GetHorizontalDimensionSide(VerticalDirection verticalSide, Measurement measurement)
        {
            return _horizontalMesurementToSimplifiedPositionProvider[verticalSide](measurement);
        }

        /// <summary>
        /// Yields from the live lists through the public properties, so changes during enumeration
        /// surface in the same pass.
        /// </summary>
        private IEnumerable<Measurement> GetAllMeasurements()
        {
            foreach (Measurement measurement in HorizontalMeasurements)
            {
                yield return measurement;
            }

            foreach (Measurement measurement in VerticalMeasurements)
            {
                yield return measurement;
            }

            foreach (Measurement measurement in DiagonalMeasurements)
            {
                yield return measurement;
            }
        }

        private void AddSegemntToMeasurements(IEnumerable<Measurement> measurements, XYZ point, Reference reference)
        {
            foreach (Measurement measurement in measurements)
            {
                if (!measurement.DontAddReferencesFromTotalMeasurements)
                {
                    measurement.Add(point, reference);
                }
                else
                {
                    measurement.GetPointProjected(point);
                }
            }

        }

        private void AddSegemntToMeasurements(IEnumerable<Measurement> measurements, 
            XYZ firstTotalMeasurementPoint, Reference firstTotalMeasurementReference,
            XYZ lastTotalMeasurementPoint, Reference lastTotalMeasurementReference)
        {
            foreach (Measurement measurement in measurements)
            {
                // A flagged measurement is skipped; the measurements after it still get the
                // total points.
                if (!measurement.DontAddReferencesFromTotalMeasurements)
                {
                    measurement.Add(firstTotalMeasurementPoint, firstTotalMeasurementReference);
                    measurement.Add(lastTotalMeasurementPoint, lastTotalMeasurementReference);
                }

            }
        }

        /// <summary>
        /// Reads JoinMeasures from the measurement's dimension configuration; any exception while
        /// reading gives false.
        /// </summary>
        private bool IsJoinMeasures(Measurement measurement)
        {
            try
            {
                return measurement.MeasurementSettingsFromDimensionConfig.JoinMeasures;
            }
            catch
            {
                // nothing to do.
            }

            return false;
        }

        /// <summary>
        /// True only when the configured side for the measurement's own axis is ByElement; a
        /// diagonal measurement, or any exception while reading the settings, gives false.
        /// </summary>
        private bool IsMeasurementByElement(Measurement measurement)
        {
            try
            {
                if (IsVertical(measurement))
                {
                    return measurement.MeasurementSettingsFromDimensionConfig.HorizontalDirection == HorizontalDirection.ByElement;
                }
                else if (IsHorizontal(measurement))
                {
                    return measurement.MeasurementSettingsFromDimensionConfig.VerticalDirection == VerticalDirection.ByElement;
                }
            }
            catch
            {
                // nothing to do.
            }

            return false;
        }

        /// <summary>
        /// Classification rests only on OrderDirection being parallel to the axis; the
        /// measurement's position plays no part.
        /// </summary>
        private bool IsVertical(Measurement measurement)
        {
            return measurement.OrderDirection.IsParallel(_verticalDirection);
        }

        private bool IsHorizontal(Measurement measurement)
        {
            return measurement.OrderDirection.IsParallel(_horizontalDirection);
        }

        /// <summary>
        /// Unit vector from the centre to its projection on the measure line; with centre (0,0,0)
        /// and a line along y = 2, the result is (0,1,0).
        /// </summary>
        private XYZ GetOffsetDirectionFromCenter(Measurement measurment, XYZ center)
        {
            return (measurment.MeasureLine.GetPointProjected(center) - center).Normalize();
        }

        /// <summary>
        /// Example with horizontal X, vertical Y and up Z: centre (5,0,0) and side (0,3,0) project
        /// to (0,0,0) on the side plane; the centre projected onto the up plane stays (5,0,0), so
        /// the direction is (-1,0,0), pointing left. ByMeasure ignores this and uses the fixed
        /// horizontal direction with the flag set.
        /// </summary>
        private Offset CreateVerticalOffset(XYZ side, XYZ horizontalCenter, HorizontalDirection horizontalSide, Plane sidePlane)
        {
            XYZ ptOnSide = sidePlane.Project(side);
            Plane upPtSidePlane = PlaneUtils.NewPlane(_upDirection, ptOnSide);
            bool isByMeasure = horizontalSide == HorizontalDirection.ByMeasure;

            return new Offset(isByMeasure ? _horizontalDirection : (ptOnSide - upPtSidePlane.Project(horizontalCenter)).Normalize(), isByMeasure);
        }

        /// <summary>
        /// Same construction for horizontals: the side point is flattened onto the plane normal to
        /// the horizontal axis through the vertical centre, and ByMeasure uses the fixed vertical
        /// direction with the flag set.
        /// </summary>
        private Offset CreateHorizontalOffset(XYZ side, XYZ verticalCenter, VerticalDirection verticalSide, Plane sidePlane)
        {
            XYZ ptOnSide = sidePlane.Project(side);
            Plane upPtSidePlane = PlaneUtils.NewPlane(_upDirection, ptOnSide);
            bool isByMeasure = verticalSide == VerticalDirection.ByMeasure;

            return new Offset(isByMeasure ? _verticalDirection : (ptOnSide - upPtSidePlane.Project(verticalCenter)).Normalize(), isByMeasure);
        }

        /// <summary>
        /// Returns planes in this order: normal to the vertical axis through the last and then the
        /// first vertical total point, then normal to the horizontal axis through the first and
        /// then the last horizontal total point. It reads both total collections directly, so they
        /// must be filled first.
        /// </summary>
        public FourBoundingPlanes GetBoundOfMesurement()
        {
            return new FourBoundingPlanes(Plane.CreateByNormalAndOrigin(_verticalDirection, _verticalTotalMeasurements.LastMeasure),
                    Plane.CreateByNormalAndOrigin(_verticalDirection, _verticalTotalMeasurements.FirstMeasure),
                    Plane.CreateByNormalAndOrigin(_horizontalDirection, _horizontalTotalMeasurements.FirstMeasure),
                    Plane.CreateByNormalAndOrigin(_horizontalDirection, _horizontalTotalMeasurements.LastMeasure));
        }
    }
}
