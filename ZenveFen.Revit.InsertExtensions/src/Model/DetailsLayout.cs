/*
 * Lays out evenly spaced detail insertion points along a line. From several layouts, it can also
 * give the lines between neighbouring points. Each layout's settings are fixed by its constructor.
 * The instance LayoutPoints builds new PointDetailInsertion objects on every enumeration, so
 * enumerating twice gives two separate sets. The static LayoutPoints flattens many layouts into
 * one list. LayoutLines joins each layout's points into segments that all face a given direction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.InsertExtensions.Insertion;

namespace ZenveFen.Revit.InsertExtensions.Model
{
    /// <summary>
    /// A run of detail points: total points from a start along a direction, spacing apart, the first one
    /// moved by the offset distance and the side move along the direction.
    /// </summary>
    public class DetailsLayout
    {
        private readonly bool _doNotPlaceDetailInPointIfAnotherDetailExists;
        private readonly XYZ _start;
        private readonly XYZ _direction;
        private readonly int _total;
        private readonly double _spacing;
        private readonly double _layoutMove;
        private readonly double _offsetDistance;
        /// <summary>
        /// Both rotations are equal unless the start-to-end constructor overwrites the end one.
        /// </summary>
        private readonly double _startRotation;
        private readonly double _endRotation;

        /// <summary>
        /// direction is used as given, not normalized, so every distance is scaled by its length;
        /// only a unit vector makes spacing and the offsets true lengths.
        /// </summary>
        public DetailsLayout(bool doNotPlaceDetailInPointIfAnotherDetailExists, XYZ start, XYZ direction, int total, double spacing,
            double layoutMove, double offsetDistance, double rotation)
        {
            _doNotPlaceDetailInPointIfAnotherDetailExists = doNotPlaceDetailInPointIfAnotherDetailExists;
            _start = start;
            _direction = direction;
            _total = total;
            _spacing = spacing;
            _layoutMove = layoutMove;
            _offsetDistance = offsetDistance;
            _startRotation = rotation;
            _endRotation = rotation;
        }

        /// <summary>
        /// A run from start towards end; the last point takes the end rotation, the others the start one.
        /// </summary>
        public DetailsLayout(bool doNotPlaceDetailInPointIfAnotherDetailExists, XYZ start, XYZ end, int total, double spacing,
            double layoutMove, double offsetDistance, double unused, double startRotation, double endRotation)
            : this(doNotPlaceDetailInPointIfAnotherDetailExists, start, (end - start).Normalize(), total, spacing, layoutMove,
                offsetDistance, startRotation)
        {
            // The chained constructor has already set both rotations to startRotation, so only the
            // end rotation changes here.
            _endRotation = endRotation;
        }

        public IEnumerable<PointDetailInsertion> LayoutPoints()
        {
            // Point i lies at start + direction * (offsetDistance + layoutMove + i * spacing). For
            // example, offset 0.5, move 0.25, spacing 2 and total 3 put points at 0.75, 2.75 and
            // 4.75 along direction. A total of zero or less yields no points.
            for (int i = 0; i < _total; i++)
            {
                // Only the last point, at i = total - 1, takes the end rotation, so with a total
                // of 1 the single point gets the end rotation.
                yield return new PointDetailInsertion(
                    _start + _direction * (_offsetDistance + _layoutMove + i * _spacing),
                    _doNotPlaceDetailInPointIfAnotherDetailExists)
                {
                    Rotation = i == _total - 1 ? _endRotation : _startRotation
                };
            }
        }

        public static IEnumerable<PointDetailInsertion> LayoutPoints(IEnumerable<DetailsLayout> layouts)
        {
            // ToList runs every layout now, so enumerating the returned points again does not
            // rebuild them.
            return layouts.SelectMany(l => l.LayoutPoints()).ToList();
        }

        /// <summary>
        /// The lines between each run's neighbouring points, running along the direction.
        /// </summary>
        public static IEnumerable<Line> LayoutLines(IEnumerable<DetailsLayout> layouts, XYZ direction)
        {
            var lines = new List<Line>();
            foreach (var layout in layouts)
            {
                // Points are joined only with neighbours in their own layout, so no line bridges
                // one layout's last point to the next layout's first.
                var points = layout.LayoutPoints().Select(p => p.LayoutLocation).ToList();
                for (int i = 1; i < points.Count; i++)
                {
                    // Coincident neighbours, as when spacing is 0, give no line, because
                    // Line.CreateBound does not accept a zero-length segment.
                    if (points[i - 1].IsAlmostEqualTo(points[i]))
                    {
                        continue;
                    }

                    var line = Line.CreateBound(points[i - 1], points[i]);
                    // A segment that points against direction is rebuilt end to start, so each
                    // line has a non-negative dot product with direction; a perpendicular segment
                    // keeps its order.
                    lines.Add(line.Direction.DotProduct(direction) < 0 ? Line.CreateBound(points[i], points[i - 1]) : line);
                }
            }

            return lines;
        }
    }
}
