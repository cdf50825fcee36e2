using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Common.EqualityComparers;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model.Base
{
    /// <summary>
    /// What a detail host is measured by: its length, width and height lines through its centre, and
    /// the directions in which faces for details are searched on it.
    /// </summary>
    public abstract class ElementHostBase
    {
        protected Line _lengthCurve;

        protected Line _heightCurve;

        protected Line _widthCurve;

        protected readonly IEqualityComparer<XYZ> _pointEqualityComparer = new PointEqualityComparer();

        protected ElementHostBase(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        public Line LengthCurve
        {
            get { return _lengthCurve; }
            protected set { _lengthCurve = value; }
        }

        public Line HeightCurve
        {
            get { return _heightCurve; }
            protected set { _heightCurve = value; }
        }

        public Line WidthCurve
        {
            get { return _widthCurve; }
            protected set { _widthCurve = value; }
        }

        public XYZ Center { get; protected set; }

        /// <summary>
        /// False when the geometry spans nothing along one of the three axes.
        /// </summary>
        public bool HasMeasures => _lengthCurve != null && _heightCurve != null && _widthCurve != null;

        /// <summary>
        /// Sum of the three extents, so a search line of this length on each side of a point crosses the whole host.
        /// </summary>
        public double FaceSearchingDistance => _lengthCurve.Length + _widthCurve.Length + _heightCurve.Length;

        public abstract List<FaceAndTransfom> AllFaces { get; }

        public abstract BuiltInCategory Category { get; }

        public abstract XYZ GetGravityPoint();

        public abstract FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint);

        public abstract List<Element> GetElementsInBoundingBox();

        public virtual double GetOldSideOffset(Location insertDirection, double offset)
        {
            return offset;
        }

        public IEnumerable<Line> GetDefiningLines()
        {
            return new[] { _lengthCurve, _widthCurve, _heightCurve };
        }

        /// <summary>
        /// The line through the point along the direction, reaching FaceSearchingDistance to both sides.
        /// </summary>
        public Line GetFaceSearchingLine(XYZ point, XYZ direction)
        {
            XYZ d = direction.Normalize() * FaceSearchingDistance;
            return Line.CreateBound(point - d, point + d);
        }

        public IEnumerable<Line> GetFaceSearchingLines(XYZ point, IEnumerable<XYZ> faceSearchingDirections)
        {
            return faceSearchingDirections.Select(d => GetFaceSearchingLine(point, d));
        }

        public virtual IEnumerable<Line> GetFaceSearchingLines(XYZ point, Location location, SDRule rule)
        {
            return GetFaceSearchingLines(point, GetFaceSearchingDirections(location, rule));
        }

        public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, SDRule rule)
        {
            return GetFaceSearchingDirections(location, rule.DetailSettings.ReverseBeam);
        }

        public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, bool topByProject)
        {
            return topByProject ? GetSearchingDirectionsByProject(location) : GetSearchingDirections(location);
        }

        /// <summary>
        /// The directions, out of the host, of the faces that a location names. End and Start lie along the
        /// width line, TopLeft and BotLeft along the length line, Top and Bot along the height line (the
        /// reverse of GetLocationSearch); Left is the facing to the left.
        /// </summary>
        public IEnumerable<XYZ> GetSearchingDirections(Location location)
        {
            return GetDirections(location, _heightCurve.Direction, _widthCurve.Direction, FacingToLeftDirection);
        }

        /// <summary>
        /// As GetSearchingDirections, but top is the host axis that points most upwards in the project, and
        /// the sides lie along the other cross axis of the length line.
        /// </summary>
        public IEnumerable<XYZ> GetSearchingDirectionsByProject(Location location)
        {
            var crossAxes = new[] { _heightCurve.Direction, -_heightCurve.Direction, _widthCurve.Direction, -_widthCurve.Direction };
            XYZ top = crossAxes.OrderByDescending(v => v.Z).First();
            XYZ side = top.CrossProduct(_lengthCurve.Direction).Normalize();
            return GetDirections(location, top, side, side);
        }

        public XYZ GetDirectionByProject(Location location)
        {
            return GetSearchingDirectionsByProject(location).FirstOrDefault();
        }

        private IEnumerable<XYZ> GetDirections(Location location, XYZ top, XYZ end, XYZ left)
        {
            switch (location)
            {
                case Location.Top:
                case Location.Up:
                    return new[] { top };
                case Location.Bottom:
                case Location.Bot:
                    return new[] { -top };
                case Location.TopAndBottom:
                case Location.TopBottom:
                    return new[] { top, -top };
                case Location.End:
                case Location.Front:
                    return new[] { end };
                case Location.Start:
                case Location.Back:
                    return new[] { -end };
                case Location.StartAndEnd:
                case Location.StartEnd:
                    return new[] { end, -end };
                case Location.Left:
                    return new[] { left };
                case Location.Right:
                    return new[] { -left };
                case Location.LeftAndRight:
                case Location.LeftRight:
                case Location.Side:
                    return new[] { left, -left };
                case Location.TopLeft:
                    return new[] { _lengthCurve.Direction };
                case Location.BotLeft:
                    return new[] { -_lengthCurve.Direction };
                default:
                    return new XYZ[0];
            }
        }

        /// <summary>
        /// The facing that points to the host's left (an element host's FacingToLeft), else the width direction.
        /// </summary>
        private XYZ FacingToLeftDirection => (this as ElementHost)?.FacingToLeft ?? _widthCurve.Direction;

        /// <summary>
        /// The face direction that a connection direction names (Top, Bottom, Left, Right, Start, End), or else
        /// the one of the location; zero when neither names one.
        /// </summary>
        public XYZ GetFaceSearchingDirection(ConnectionDirection connectionDirection, Location? location = null)
        {
            Location named;
            if (Enum.TryParse(connectionDirection.ToString(), out named))
            {
                location = named;
            }

            return (location.HasValue ? GetSearchingDirections(location.Value).FirstOrDefault() : null) ?? XYZ.Zero;
        }

        /// <summary>
        /// The side of a double-sided location that a face searching direction points to: the searching
        /// direction when the point has one, else the first single location whose direction it is.
        /// </summary>
        public Location? GetSingleLocationFormDoubleLocationAndSearchingDirection(XYZ faceSearchingDirection, bool topByProject, Location? searchingDirection)
        {
            if (searchingDirection.HasValue)
            {
                return searchingDirection;
            }

            var singles = new[] { Location.Left, Location.Right, Location.Top, Location.Bottom, Location.Start, Location.End };
            foreach (var single in singles)
            {
                if (GetFaceSearchingDirections(single, topByProject).Any(d => d.IsAlmostEqualTo(faceSearchingDirection)))
                {
                    return single;
                }
            }

            return null;
        }

        /// <summary>
        /// The dimension line that runs along the direction (either way), or null.
        /// </summary>
        public Line GetDimensionLine(XYZ direction)
        {
            return GetDefiningLines().FirstOrDefault(l => l != null && VectorUtils.AreParallel(l.Direction, direction));
        }

        /// <summary>
        /// The dimension line along the location's face direction; the length line when it names none.
        /// </summary>
        public Line GetDimensionLine(Location location)
        {
            XYZ direction = GetSearchingDirections(location).FirstOrDefault();
            return (direction == null ? null : GetDimensionLine(direction)) ?? _lengthCurve;
        }

        /// <summary>
        /// The side face plane (across the width or height line) that the line points to most, through the
        /// host's outer face on that side.
        /// </summary>
        public Plane GetSidePlane(Line line)
        {
            var sides = new[] { _widthCurve, _heightCurve }
                .SelectMany(l => new[] { l.Direction, -l.Direction });
            XYZ normal = sides.OrderByDescending(d => d.DotProduct(line.Direction)).First();
            return PlaneUtils.NewPlane(normal, Center + normal * GetHalfExtent(normal));
        }

        /// <summary>
        /// The line projected onto the host's outer face plane in the direction.
        /// </summary>
        public Line GetSideLine(XYZ direction, Line line)
        {
            XYZ normal = direction.Normalize();
            Plane plane = PlaneUtils.NewPlane(normal, Center + normal * GetHalfExtent(normal));
            return ProjectionUtils.LineProjectationOnPlane(plane, line);
        }

        /// <summary>
        /// Inside the box of the three dimension lines about the centre, its faces included.
        /// </summary>
        public bool IsPointInsideHost(XYZ point)
        {
            const double tolerance = 1e-6;
            XYZ fromCenter = point - Center;
            return GetDefiningLines().All(l => Math.Abs(fromCenter.DotProduct(l.Direction)) <= l.Length / 2 + tolerance);
        }

        /// <summary>
        /// Half the host's extent along a direction.
        /// </summary>
        private double GetHalfExtent(XYZ direction)
        {
            return GetDefiningLines().Sum(l => Math.Abs(direction.DotProduct(l.Direction)) * l.Length) / 2;
        }

        /// <summary>
        /// Top-left is along the height line, top along the width line; the planes of the connection
        /// directions (GetElementPlane) are built on them.
        /// </summary>
        public XYZ GetTopLeftDirectionConnectionLogic(out XYZ topDirection)
        {
            topDirection = _widthCurve.Direction;
            return _heightCurve.Direction;
        }

        /// <summary>
        /// The spread of the points along the line where the two planes (through the origin) meet, or null
        /// when the points span nothing along it.
        /// </summary>
        protected Line GetDimensionLine(Plane plane1, Plane plane2, IEnumerable<XYZ> points)
        {
            XYZ direction = plane1.Normal.CrossProduct(plane2.Normal).Normalize();
            var positions = points.Select(p => (p - plane1.Origin).DotProduct(direction)).ToList();
            if (positions.Count == 0)
            {
                return null;
            }

            double min = positions.Min();
            double max = positions.Max();
            if (max - min < 1e-6)
            {
                return null;
            }

            return Line.CreateBound(plane1.Origin + direction * min, plane1.Origin + direction * max);
        }

        /// <summary>
        /// The centre of the box that the three lines (on axes through the origin) span.
        /// </summary>
        protected XYZ GetCenterPoint(Line lengthCurve, Line widthCurve, Line heightCurve, XYZ origin)
        {
            return LineUtils.GetCenter(lengthCurve) + LineUtils.GetCenter(widthCurve) + LineUtils.GetCenter(heightCurve) - origin * 2;
        }

        protected void MoveDimensionLinesToPoint(XYZ point)
        {
            _lengthCurve = _lengthCurve.MoveLine(point - LineUtils.GetCenter(_lengthCurve));
            _widthCurve = _widthCurve.MoveLine(point - LineUtils.GetCenter(_widthCurve));
            _heightCurve = _heightCurve.MoveLine(point - LineUtils.GetCenter(_heightCurve));
        }

        /// <summary>
        /// The point farthest from the start, or null when there are none.
        /// </summary>
        protected static XYZ GetFarestPoint(XYZ start, IEnumerable<XYZ> points)
        {
            return points.OrderByDescending(p => p.DistanceTo(start)).FirstOrDefault();
        }
    }
}
