using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    /// <summary>
    /// Base of a measure made of faces: the points of the faces' edges with their references, the
    /// edges that meet at each point, and the extreme points as sides (Left/Right along the right
    /// direction from the length points, Bottom/Top along up from the height points, Down/Up along
    /// the view direction from all points). Initialize must run once the edges can be read.
    /// </summary>
    public abstract class FaceMeasureBase : MeasureBase<XYZ>
    {
        protected IDictionary<XYZ, Reference> _allReferences;
        protected IDictionary<XYZ, Reference> _lengthPointReferences;
        protected IDictionary<XYZ, Reference> _heightPointReferences;

        protected FaceMeasureBase(XYZ viewX, XYZ viewY)
            : base(viewX, viewY)
        {
        }

        public IReadOnlyDictionary<XYZ, Reference> AllReferences { get; private set; }

        public IReadOnlyDictionary<XYZ, Reference> LengthPointReferences { get; private set; }

        public IReadOnlyDictionary<XYZ, Reference> HeightPointReferences { get; private set; }

        /// <summary>
        /// For each point, the edges that end there, keyed by their direction (either way along it).
        /// </summary>
        public IDictionary<XYZ, IDictionary<XYZ, EdgeOrVirtualEdge>> PointEdges { get; private set; }

        public int Count => _allReferences.Count;

        public abstract Measurement GetLengthMeasurement();

        public abstract IEnumerable<Measurement> GetJoinedLengthMeasurement(IMeasureJoinRule joinRule);

        public abstract IEnumerable<EdgeWithTransform> GetEdgesWithTransform();

        protected abstract IEnumerable<Tuple<XYZ, Reference>> GetLengthPointReferences();

        protected abstract IEnumerable<Tuple<XYZ, Reference>> GetHeightPointReferences();

        protected abstract IEnumerable<Tuple<XYZ, Reference>> GetAllReferences();

        /// <summary>
        /// The point farthest along the direction; on a tie the first one read.
        /// </summary>
        public override XYZ GetFarestSide(XYZ direction)
        {
            return GetFarest(_allReferences.Keys, direction);
        }

        public override XYZ GetFarestPoint(XYZ direction)
        {
            return GetFarestSide(direction);
        }

        public override Reference GetFarestReference(XYZ direction, XYZ referenceDirection)
        {
            return GetReference(GetFarestSide(direction), referenceDirection);
        }

        /// <summary>
        /// Of the points that lie from the given point on the side of the direction, the nearest
        /// one; the farthest point along the direction when there is none.
        /// </summary>
        public XYZ GetClosestToPoint(XYZ point, XYZ direction)
        {
            var closest = _allReferences.Keys
                .Where(p => (p - point).DotProduct(direction) >= -1e-9)
                .OrderBy(p => p.DistanceTo(point))
                .FirstOrDefault();

            return closest ?? GetFarestSide(direction);
        }

        /// <summary>
        /// The reference of the edge at the point that runs along the direction, when there is one;
        /// else the reference of the point itself.
        /// </summary>
        public Reference GetReference(XYZ point, XYZ direction)
        {
            if (direction != null &&
                PointEdges.TryGetValue(point, out var edges) &&
                edges.TryGetValue(direction, out var edge) &&
                edge.Reference != null)
            {
                return edge.Reference;
            }

            return GetPointReference(point);
        }

        public Reference GetReference(IDictionary<XYZ, Reference> references, XYZ point)
        {
            return references.TryGetValue(point, out var reference) ? reference : GetPointReference(point);
        }

        public Reference GetPointReference(XYZ point)
        {
            return _allReferences.TryGetValue(point, out var reference) ? reference : null;
        }

        protected virtual void Initialize()
        {
            _allReferences = ToDictionary(GetAllReferences());
            _lengthPointReferences = ToDictionary(GetLengthPointReferences());
            _heightPointReferences = ToDictionary(GetHeightPointReferences());
            AllReferences = new Dictionary<XYZ, Reference>(_allReferences, _pointEqualityComparer);
            LengthPointReferences = new Dictionary<XYZ, Reference>(_lengthPointReferences, _pointEqualityComparer);
            HeightPointReferences = new Dictionary<XYZ, Reference>(_heightPointReferences, _pointEqualityComparer);

            InitializePointEdges();

            Left = GetFarest(_lengthPointReferences.Keys, -RightDirection);
            Right = GetFarest(_lengthPointReferences.Keys, RightDirection);
            Bottom = GetFarest(_heightPointReferences.Keys, -UpDirection);
            Top = GetFarest(_heightPointReferences.Keys, UpDirection);
            Down = GetFarest(_allReferences.Keys, -ViewDirection);
            Up = GetFarest(_allReferences.Keys, ViewDirection);
        }

        private void InitializePointEdges()
        {
            PointEdges = new Dictionary<XYZ, IDictionary<XYZ, EdgeOrVirtualEdge>>(_pointEqualityComparer);
            foreach (var point in _allReferences.Keys)
            {
                PointEdges[point] = new Dictionary<XYZ, EdgeOrVirtualEdge>(_parallelVectorEqualityComparer);
            }

            foreach (var edgeWithTransform in GetEdgesWithTransform())
            {
                var curve = edgeWithTransform.Edge.AsCurve();
                var transform = edgeWithTransform.Transform ?? Transform.Identity;
                var start = transform.OfPoint(curve.GetEndPoint(0));
                var end = transform.OfPoint(curve.GetEndPoint(1));
                if (_pointEqualityComparer.Equals(start, end))
                {
                    continue;
                }

                var direction = (end - start).Normalize();
                foreach (var point in new[] { start, end })
                {
                    if (!PointEdges.TryGetValue(point, out var edges))
                    {
                        edges = new Dictionary<XYZ, EdgeOrVirtualEdge>(_parallelVectorEqualityComparer);
                        PointEdges[point] = edges;
                    }

                    if (!edges.ContainsKey(direction))
                    {
                        edges[direction] = edgeWithTransform.Edge;
                    }
                }
            }
        }

        private IDictionary<XYZ, Reference> ToDictionary(IEnumerable<Tuple<XYZ, Reference>> pointReferences)
        {
            var result = new Dictionary<XYZ, Reference>(_pointEqualityComparer);
            foreach (var pointReference in pointReferences)
            {
                if (!result.ContainsKey(pointReference.Item1))
                {
                    result.Add(pointReference.Item1, pointReference.Item2);
                }
            }

            return result;
        }

        private static XYZ GetFarest(IEnumerable<XYZ> points, XYZ direction)
        {
            XYZ farest = null;
            foreach (var point in points)
            {
                if (farest == null || point.DotProduct(direction) > farest.DotProduct(direction) + 1e-9)
                {
                    farest = point;
                }
            }

            return farest;
        }
    }
}
