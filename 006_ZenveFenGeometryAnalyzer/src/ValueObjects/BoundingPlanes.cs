using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The planes that bound a beam, with outward normals: Left at its start and Right at its end,
    /// across its axis, and the four side planes along it.
    /// </summary>
    public class BoundingPlanes
    {
        private static readonly CutPosition[] Positions =
            { CutPosition.Left, CutPosition.Right, CutPosition.Top, CutPosition.Bottom, CutPosition.Front, CutPosition.Back };

        public BoundingPlanes()
        {
        }

        public BoundingPlanes(Plane left, Plane right, Plane top, Plane bottom, Plane front, Plane back)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Front = front;
            Back = back;
        }

        public Plane Left { get; set; }

        public Plane Right { get; set; }

        public Plane Top { get; set; }

        public Plane Bottom { get; set; }

        public Plane Front { get; set; }

        public Plane Back { get; set; }

        private Plane _startPlaneForDistance;

        /// <summary>
        /// The end plane that distances along the beam are measured from: Left unless set.
        /// </summary>
        public Plane StartPlaneForDistance
        {
            get => _startPlaneForDistance ?? Left;
            set => _startPlaneForDistance = value;
        }

        public static void SetStartPlaneAsLeft(BoundingPlanes bp) => bp.StartPlaneForDistance = bp.Left;

        public static void SetStartPlaneAsRight(BoundingPlanes bp) => bp.StartPlaneForDistance = bp.Right;

        public List<Plane> SidePlanes => new List<Plane> { Top, Bottom, Front, Back }.Where(p => p != null).ToList();

        public Plane GetBoundingPlaneByPosition(CutPosition position)
        {
            switch (position)
            {
                case CutPosition.Left: return Left;
                case CutPosition.Right: return Right;
                case CutPosition.Top: return Top;
                case CutPosition.Bottom: return Bottom;
                case CutPosition.Front: return Front;
                case CutPosition.Back: return Back;
                default: return null;
            }
        }

        /// <summary>
        /// The bounding plane whose outward normal is the given direction; null when none is.
        /// </summary>
        public Plane FindPlaneByNormal(XYZ normal) =>
            GetBoundingPlaneByPosition(FindPositionByNormal(normal));

        /// <summary>
        /// The position of the bounding plane whose outward normal is the given direction; None
        /// when none is.
        /// </summary>
        public CutPosition FindPositionByNormal(XYZ normal) =>
            Positions.FirstOrDefault(p => normal != null && GetBoundingPlaneByPosition(p)?.Normal.IsAlmostEqualTo(normal) == true);

        /// <summary>
        /// Whether the point lies within every bounding plane: farther inside than the tolerance,
        /// or, with onBoundaryToo, also on a plane within the tolerance.
        /// </summary>
        public bool IsPointInside(XYZ point, bool onBoundaryToo, double tolerance)
        {
            foreach (CutPosition position in Positions)
            {
                Plane plane = GetBoundingPlaneByPosition(position);
                if (plane == null)
                {
                    continue;
                }
                double outside = (point - plane.Origin).DotProduct(plane.Normal);
                if (onBoundaryToo ? outside > tolerance : outside > -tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The two side planes next to the given side plane (across it, as seen on it): left is the
        /// one whose normal points along the beam's axis crossed with the given plane's normal.
        /// Both null when the plane is not a side plane.
        /// </summary>
        public void FindLeftRightSidePlanesForCutPossition(Plane sidePlane, out Plane left, out Plane right)
        {
            left = null;
            right = null;
            if (sidePlane == null || Right == null || !SidePlanes.Any(sp => sp.Normal.IsAlmostEqualTo(sidePlane.Normal)))
            {
                return;
            }
            XYZ leftDirection = Right.Normal.CrossProduct(sidePlane.Normal);
            List<Plane> across = SidePlanes.Where(sp => sp.Normal.IsVectorsPerpendicular(sidePlane.Normal)).ToList();
            left = across.FirstOrDefault(sp => sp.Normal.DotProduct(leftDirection) > 0);
            right = across.FirstOrDefault(sp => sp.Normal.DotProduct(leftDirection) < 0);
        }
    }
}
