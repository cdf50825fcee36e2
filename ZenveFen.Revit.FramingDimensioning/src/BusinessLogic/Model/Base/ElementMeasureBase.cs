/*
 * Derives dimension lines and total measurements for an element made of inner measurables.
 * Initialize projects every inner measurable's vertexes onto the length, width and height axes and
 * keeps the extreme points of each axis. It also records which inner measurable supplied each
 * extreme as the Left/Right, Bottom/Top and Down/Up side. The extremes are merged into a Center
 * and turned into LengthCurve, WidthCurve and HeightCurve, which are indexed by view direction.
 * Totals read faces from the recorded sides, or fall back to a model-line strategy when any curve
 * is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.ModelInterfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.Common.Utilities;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    public abstract class ElementMeasureBase : MeasureBase<ElementWithFaceMeasure>, IMeasurable
    {
        /// <summary>
        /// These three pairs hold the running minimum and maximum of the projected vertexes on each
        /// axis; both ends start null so the first point fills them.
        /// </summary>
        protected DimensionPointPair _lengthPoints;
        protected DimensionPointPair _widthPoints;
        protected DimensionPointPair _heightPoints;
        /// <summary>
        /// Plane through Center whose normal is ViewDirection; it is set only when Initialize finds
        /// vertexes.
        /// </summary>
        protected Plane _levelPlane;
        /// <summary>
        /// Maps RightDirection, ViewDirection and UpDirection to the length, height and width
        /// curves; it is keyed with the inherited point comparer, so lookups match vectors by that
        /// comparer.
        /// </summary>
        protected IDictionary<XYZ, Line> _measureLinesByDirection;

        public abstract IEnumerable<ElementMeasure> GetInnerMeasurables();
        public abstract Curve GetLocationCurve();
        public abstract IEnumerable<XYZ> GetAllVertexes();
        public abstract IReadOnlyDictionary<XYZ, Reference> GetAllReferences();
        /// <summary>
        /// Null where the measure holds no openings of its own.
        /// </summary>
        public virtual Measurement GetOpeningMeasurements()
        {
            return null;
        }

        protected abstract IEnumerable<XYZ> GetHeightVertexes();
        protected abstract IEnumerable<XYZ> GetLengthVertexes();
        protected abstract IEnumerable<XYZ> GetWidthVertexes();

        /// <summary>
        /// The pairs are created empty here so the Update methods can treat a null end as meaning
        /// no point yet.
        /// </summary>
        public ElementMeasureBase(XYZ viewX, XYZ viewY) : base(viewX, viewY)
        {
            _lengthPoints = new DimensionPointPair();
            _widthPoints = new DimensionPointPair();
            _heightPoints = new DimensionPointPair();
        }

        public Line LengthCurve { get; private set; }
        public Line WidthCurve { get; private set; }
        public Line HeightCurve { get; private set; }
        public XYZ Center { get; private set; }

        /// <summary>
        /// False when any axis came out as a zero-length extent or Initialize stopped before
        /// building the curves; the totals then use the face-free fallback.
        /// </summary>
        public bool HasMeasures
        {
            get
            {
                return
                    LengthCurve != null &&
                    WidthCurve != null &&
                    HeightCurve != null;
            }
        }

        public Line LocationLineProjected { get; private set; }

        /// <summary>
        /// This is an exact lookup: only the three directions registered in Initialize match, so a
        /// reversed vector, or any lookup after Initialize returned early with no vertexes, throws.
        /// </summary>
        public Line DimensionLineByDirection(XYZ direction)
        {
            if (this._measureLinesByDirection.ContainsKey(direction))
            {
                return this._measureLinesByDirection[direction];
            }
            else
            {
                throw new ArgumentException("Direction is not equal to width, length or height direction", nameof(direction));
            }
        }

        /// <summary>
        /// Also accepts the opposite vector, so -UpDirection yields WidthCurve, and it returns null
        /// instead of throwing for any other direction.
        /// </summary>
        public Line ParallelDimensionLineToDirection(XYZ direction)
        {
            if (this._measureLinesByDirection.ContainsKey(direction))
            {
                return this._measureLinesByDirection[direction];
            }

            if (this._measureLinesByDirection.ContainsKey(-direction))
            {
                return this._measureLinesByDirection[-direction];
            }

            return null;
        }

        /// <summary>
        /// Uses face-based extremes only when all three curves exist; otherwise it measures through
        /// the model-line strategy along RightDirection.
        /// </summary>
        public Measurement GetHorizontalTotal()
        {
            return this.HasMeasures
                ? this.GetHorizontalTotalWithFaces()
                : this.GetTotalWithoutFaces(this.RightDirection, this.UpDirection);
        }

        /// <summary>
        /// Makes the same choice as GetHorizontalTotal, with the right and up directions swapped
        /// for the fallback.
        /// </summary>
        public Measurement GetVerticalTotal()
        {
            return this.HasMeasures
                ? this.GetVerticalTotalWithFaces()
                : this.GetTotalWithoutFaces(this.UpDirection, this.RightDirection);
        }

        /// <summary>
        /// Delegates to the face measure of the side that GetFarestSide returns for direction.
        /// </summary>
        public override Reference GetFarestReference(XYZ direction, XYZ referenceDirection)
        {
            var farestSide = this.GetFarestSide(direction);

            return farestSide.FacesMeasure.GetFarestReference(direction, referenceDirection);
        }

        /// <summary>
        /// Collects one horizontal total per inner measurable; the foreach casts each item to
        /// ElementMeasureBase, so an item of another type raises InvalidCastException.
        /// </summary>
        public IEnumerable<Measurement> GetInnerMeasurements()
        {
            var measurenments = new List<Measurement>();
            foreach (ElementMeasureBase measurable in GetInnerMeasurables())
            {
                measurenments.Add(measurable.GetHorizontalTotal());
            }

            return measurenments;
        }

        /// <summary>
        /// The direction map is created first so that it exists even on the early return. With no
        /// vertexes only Center is set, from the first inner measurable's element, and a null
        /// element is passed on when there is none. The curves, the level plane and the projected
        /// location line then stay null.
        /// </summary>
        protected virtual void Initialize()
        {
            this._measureLinesByDirection = new Dictionary<XYZ, Line>(this._pointEqualityComparer);

            var allVertexes = this.GetAllVertexes();
            if (!allVertexes.Any())
            {
                this.Center = (GetInnerMeasurables().FirstOrDefault()?.Element).GetLocationPointPoint();

                return;
            }

            this.InitializeDimensionLines();

            // Dictionary.Add throws ArgumentException if two of these directions are equal under
            // the point comparer; a curve that came out null for a zero-length axis is still
            // registered.
            this._measureLinesByDirection.Add(this.RightDirection, this.LengthCurve);
            this._measureLinesByDirection.Add(this.ViewDirection, this.HeightCurve);
            this._measureLinesByDirection.Add(this.UpDirection, this.WidthCurve);

            // Center was set by InitializeDimensionLines just above, so this plane passes through
            // the merged center.
            this._levelPlane = PlaneUtils.NewPlane(this.ViewDirection, this.Center);

            // Only a straight location curve gets a projected line; an arc or a null curve leaves
            // LocationLineProjected null.
            if (!(this.GetLocationCurve() is Line locationLine))
            {
                return;
            }

            // A line running along the plane normal would project to a single point, so it is kept
            // unprojected.
            this.LocationLineProjected = this._parallelVectorEqualityComparer.Equals(this._levelPlane.Normal, locationLine.Direction)
                ? locationLine
                : this._levelPlane.Project(locationLine);
        }

        /// <summary>
        /// Each inner measurable is fed to all three axes. If its right and up axes are parallel to
        /// this element's, its axis-specific vertex lists describe the extent. Otherwise all of its
        /// vertexes are projected, since its own length vertexes need not lie along this element's
        /// length.
        /// </summary>
        protected void InitializeDimensionLines()
        {
            foreach (ElementWithFaceMeasure measurable in this.GetInnerMeasurables())
            {
                var directionsParallel =
                    measurable.RightDirection.IsParallel(this.RightDirection) &&
                    measurable.UpDirection.IsParallel(this.UpDirection);

                this.UpdateLengthDimension(
                    measurable,
                    directionsParallel ? measurable.GetLengthVertexes() : measurable.GetAllVertexes(),
                    this._lengthOrderComparer);

                this.UpdateWidthDimension(
                    measurable,
                    directionsParallel ? measurable.GetWidthVertexes() : measurable.GetAllVertexes(),
                    this._widthOrderComparer);

                this.UpdateHeightDimension(
                    measurable,
                    directionsParallel ? measurable.GetHeightVertexes() : measurable.GetAllVertexes(),
                    this._heightOrderComparer);

            }

            if (this._lengthPoints == null || this._heightPoints == null || this._widthPoints == null)
            {
                this.Center = (GetInnerMeasurables().FirstOrDefault()?.Element).GetLocationPointPoint();
                return;
            }

            // The pairs are passed as length, height, width; GetCenterPoint only sums their
            // offsets, so the order does not change the result.
            this.Center = GetCenterPoint(this._lengthPoints, this._heightPoints, this._widthPoints, this.LengthPlane.Origin);
            // The order matters: the pairs are moved to Center before SetDimensionLines reads
            // them, and reversing comes last so that it acts on the final lines.
            this.MoveDimensionPointsTo(this.Center);
            this.SetDimensionLines();
            this.ReverseDimensionLinesIfNeeded();


            // Throws MissingFieldException on the first null entry that GetSideElements returns.
            foreach (ElementWithFaceMeasure sideElement in this.GetSideElements())
            {
                if(sideElement == null)
                {
                    throw new MissingFieldException("Side element was not set");
                }
            }
        }

        /// <summary>
        /// Widens the length extent. A point at or before the current start, in comparer order,
        /// becomes the start and makes measurable the Left side; a point at or after the end
        /// becomes the end and the Right side. Ties use &lt;= and &gt;=, so the last measurable to
        /// reach an extreme wins: projections 0, 3, 3 from A, B, C give start 0 from A and end 3
        /// from C.
        /// </summary>
        private void UpdateLengthDimension(
            ElementWithFaceMeasure measurable,
            IEnumerable<XYZ> points,
            IComparer<XYZ> comparer)
        {
            foreach (var point in points)
            {
                var projectedPoint = this.LengthProjection(point);

                if (this._lengthPoints.StartPoint == null || comparer.Compare(projectedPoint, this._lengthPoints.StartPoint) <= 0)
                {
                    this.Left = measurable;
                    this._lengthPoints.StartPoint = projectedPoint;
                }

                if (this._lengthPoints.EndPoint == null || comparer.Compare(projectedPoint, this._lengthPoints.EndPoint) >= 0)
                {
                    this.Right = measurable;
                    this._lengthPoints.EndPoint = projectedPoint;
                }
            }
        }

        /// <summary>
        /// Same widening as UpdateLengthDimension on the width axis, recording Bottom for the start
        /// and Top for the end.
        /// </summary>
        private void UpdateWidthDimension(
            ElementWithFaceMeasure measurable,
            IEnumerable<XYZ> points,
            IComparer<XYZ> comparer)
        {
            foreach (var point in points)
            {
                var projectedPoint = this.WidthProjection(point);

                if (this._widthPoints.StartPoint == null || comparer.Compare(projectedPoint, this._widthPoints.StartPoint) <= 0)
                {
                    this.Bottom = measurable;
                    this._widthPoints.StartPoint = projectedPoint;
                }

                if (this._widthPoints.EndPoint == null || comparer.Compare(projectedPoint, this._widthPoints.EndPoint) >= 0)
                {
                    this.Top = measurable;
                    this._widthPoints.EndPoint = projectedPoint;
                }
            }
        }

        /// <summary>
        /// Same widening on the height axis, recording Down for the start and Up for the end.
        /// </summary>
        private void UpdateHeightDimension(
            ElementWithFaceMeasure measurable,
            IEnumerable<XYZ> points,
            IComparer<XYZ> comparer)
        {
            foreach (var point in points)
            {
                var projectedPoint = this.HeightProjection(point);

                if (this._heightPoints.StartPoint == null || comparer.Compare(projectedPoint, this._heightPoints.StartPoint) <= 0)
                {
                    this.Down = measurable;
                    this._heightPoints.StartPoint = projectedPoint;
                }

                if (this._heightPoints.EndPoint == null || comparer.Compare(projectedPoint, this._heightPoints.EndPoint) >= 0)
                {
                    this.Up = measurable;
                    this._heightPoints.EndPoint = projectedPoint;
                }
            }
        }

        private void MoveDimensionPointsTo(XYZ point)
        {
            this._lengthPoints.MoveTo(point);
            this._widthPoints.MoveTo(point);
            this._heightPoints.MoveTo(point);
        }

        private Line GetDimensionLine(Plane plane1, Plane plane2, XYZ orderDirection, IEnumerable<XYZ> points)
        {
            if (points.FirstOrDefault() == null)
            {
                return null;
            }

            var (pairOne, pairTwo) = PointUtilities
                .GetFarestPoints(plane1, plane2, orderDirection, points);

            if (pairOne == null && pairTwo == null)
            {
                return null;
            }

            return Line.CreateBound(pairOne.Projected, pairTwo.Projected);
        }

        private void SetDimensionLines()
        {
            this.LengthCurve = this.CreateDimensionLine(this._lengthPoints.StartPoint, this._lengthPoints.EndPoint);
            this.WidthCurve = this.CreateDimensionLine(this._widthPoints.StartPoint, this._widthPoints.EndPoint);
            this.HeightCurve = this.CreateDimensionLine(this._heightPoints.StartPoint, this._heightPoints.EndPoint);
        }

        private void ReverseDimensionLinesIfNeeded()
        {
            this.LengthCurve = this.ReverseDimension(this.LengthCurve, this.RightDirection);
            this.WidthCurve = this.ReverseDimension(this.WidthCurve, this.UpDirection);
            this.HeightCurve = this.ReverseDimension(this.HeightCurve, this.ViewDirection);
        }

        /// <summary>
        /// Adds each pair's midpoint offset from projectionOrigin to that origin. For example,
        /// origin (0,0,0) with midpoints (4,0,0), (0,2,0) and (0,0,1) gives (4,2,1); this combines
        /// the axes when each midpoint differs from the origin along its own axis only.
        /// </summary>
        protected virtual XYZ GetCenterPoint(
            DimensionPointPair length, 
            DimensionPointPair width, 
            DimensionPointPair height, 
            XYZ projectionOrigin)
        {
            var lengthCenterMove = length.Center - projectionOrigin;
            var widthCenterMove = width.Center - projectionOrigin;
            var heightCenterMove = height.Center - projectionOrigin;

            return projectionOrigin + lengthCenterMove + widthCenterMove + heightCenterMove;
        }

        /// <summary>
        /// Returns null for a zero-length extent, such as a single vertex or vertexes that all
        /// project to one point, because Line.CreateBound rejects such lines; a null curve makes
        /// HasMeasures false.
        /// </summary>
        private Line CreateDimensionLine(XYZ start, XYZ end)
        {
            return this._pointEqualityComparer.Equals(start, end) 
                ? null 
                : Line.CreateBound(start, end);
        }

        /// <summary>
        /// Flips any line whose direction is not almost equal to direction, so each curve runs
        /// along its view axis; null passes through unchanged.
        /// </summary>
        private Line ReverseDimension(Line dimensionLine, XYZ direction)
        {
            if (dimensionLine == null)
            {
                return dimensionLine;
            }

            if (direction.IsAlmostEqualTo(dimensionLine.Direction))
            {
                return dimensionLine;
            }

            return dimensionLine.ReverseLine();
        }

        /// <summary>
        /// Takes the outermost face point of Right toward RightDirection and of Left against it.
        /// Each point is paired with a reference from the same face measure, looked up with
        /// UpDirection. Both sides must have been set by Initialize.
        /// </summary>
        public Measurement GetHorizontalTotalWithFaces()
        {
            var measurement = new Measurement(this.RightDirection, this.UpDirection);

            var rightPoint = this.Right.FacesMeasure.GetFarestPoint(this.RightDirection);
            var leftPoint = this.Left.FacesMeasure.GetFarestPoint(-this.RightDirection);

            measurement.Add(rightPoint, this.Right.FacesMeasure.GetReference(rightPoint, this.UpDirection));
            measurement.Add(leftPoint, this.Left.FacesMeasure.GetReference(leftPoint, this.UpDirection));

            return measurement;
        }

        /// <summary>
        /// Picks, on each side, the face point closest to point instead of the outermost one, and
        /// looks up the references with no direction.
        /// </summary>
        public Measurement GetHorizontalClosestToPoint(XYZ point)
        {
            var measurement = new Measurement(this.RightDirection, this.UpDirection);

            var rightPoint = this.Right.FacesMeasure.GetClosestToPoint(point, this.RightDirection);
            var leftPoint = this.Left.FacesMeasure.GetClosestToPoint(point, -this.RightDirection);

            measurement.Add(rightPoint, this.Right.FacesMeasure.GetReference(rightPoint, null));
            measurement.Add(leftPoint, this.Left.FacesMeasure.GetReference(leftPoint, null));

            return measurement;
        }

        /// <summary>
        /// Vertical counterpart that uses the Top and Bottom sides found on the width axis, which
        /// runs along UpDirection, with references looked up by RightDirection.
        /// </summary>
        public Measurement GetVerticalTotalWithFaces()
        {
            var measurement = new Measurement(this.UpDirection, this.RightDirection);

            var upPoint = this.Top.FacesMeasure.GetFarestPoint(this.UpDirection);
            var downPoint = this.Bottom.FacesMeasure.GetFarestPoint(-this.UpDirection);

            measurement.Add(upPoint, this.Top.FacesMeasure.GetReference(upPoint, this.RightDirection));
            measurement.Add(downPoint, this.Bottom.FacesMeasure.GetReference(downPoint, this.RightDirection));

            return measurement;
        }

        /// <summary>
        /// Measures all inner measurables through a model-line strategy and needs no side elements,
        /// so it still works when the curves are missing; the vertical total calls it with the
        /// directions swapped.
        /// </summary>
        public Measurement GetTotalWithoutFaces(XYZ rightDirection, XYZ upDirection)
        {
            var modelLineStrategy = new ModelLineMeasurementStrategy(rightDirection, upDirection, null, true, false);
            var measurement = new Measurement(rightDirection, upDirection);

            measurement.AddRange(
                modelLineStrategy.Measure(this.GetInnerMeasurables()));

            return measurement;
        }
    }
}
