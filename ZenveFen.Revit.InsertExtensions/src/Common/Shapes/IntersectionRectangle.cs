/*
 * Models a rectangle as four corner points and four bound side lines, and tests lines against it.
 * Corners come either directly or from two centre lines. Either way they go through MainInitilize,
 * which rebuilds the side lines. IsIntersecting first checks whether any side touches the line. If
 * none does, it checks whether the line lies inside the rectangle by lengthening it each way and
 * requiring a side hit both times. Draw sends the same four sides to the document's DrawLine
 * helper.
 */
using ZenveFen.Geometry;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Common.Shapes
{
    public class IntersectionRectangle
    {
        public IntersectionRectangle(Line lengthCenterLine, Line widthCenterLine)
        {
            // Both half-vectors are measured from the length line's centre. For a length line
            // (-2,0,0)-(2,0,0) and width line (0,-1,0)-(0,1,0), lengthSide is (2,0,0) and
            // widthSide is (0,1,0), giving LeftTop (-2,1,0), RightTop (2,1,0), LeftBottom
            // (-2,-1,0) and RightBottom (2,-1,0).
            var center = LineUtils.GetCenter(lengthCenterLine);
            var lengthSide = lengthCenterLine.GetEndPoint(1) - center;
            var widthSide = widthCenterLine.GetEndPoint(1) - center;

            MainInitilize(center + widthSide - lengthSide,
                          center + widthSide + lengthSide,
                          center - widthSide - lengthSide,
                          center - widthSide + lengthSide);
        }

        public IntersectionRectangle(XYZ leftTop, XYZ rightTop, XYZ leftBottom, XYZ rightBottom)
        {
            MainInitilize(leftTop, rightTop, leftBottom, rightBottom);
        }

        public XYZ LeftTop { get; private set; }
        public XYZ RightTop { get; private set; }
        public XYZ LeftBottom { get; private set; }
        public XYZ RightBottom { get; private set; }

        /// <summary>
        /// Side lines built from the corners. They are set only in Initialize and are read by
        /// IsIntersecting, IsInside and Draw.
        /// </summary>
        private Line top;
        private Line left;
        private Line bottom;
        private Line right;

        public bool IsIntersecting(Line line)
        {
            // Any result other than Disjoint, such as Overlap or Equal, counts as touching. Any
            // stops at the first side that touches.
            var intersects = GetSideLines().Any(l => l.Intersect(line) != SetComparisonResult.Disjoint);
            if (!intersects)
            {
                // A line lying wholly within the rectangle touches no side, so containment is
                // tested separately.
                intersects = IsInside(line);
            }
            return intersects;
        }

        private bool IsInside(Line line)
        {
            try
            {
                // LengthenLine is called with 100 in one argument and then in the other. Only when
                // both lengthened lines hit a side is the line treated as inside.
                var testLine = line.LengthenLine(0, 100);
                if (GetSideLines().Any(l => l.Intersect(testLine) != SetComparisonResult.Disjoint))
                {
                    testLine = line.LengthenLine(100, 0);
                    if (GetSideLines().Any(l => l.Intersect(testLine) != SetComparisonResult.Disjoint))
                    {
                        return true;
                    }
                }
            }
            catch { }
            // Also reached when a geometry call throws, since the catch treats any exception as
            // not inside.
            return false;
        }

        public void Draw(Document doc)
        {
            doc.DrawLine(top);
            doc.DrawLine(left);
            doc.DrawLine(bottom);
            doc.DrawLine(right);
        }

        /// <summary>
        /// Public, so corners can be replaced later. Initialize must follow every corner change, or
        /// the sides would keep the old shape.
        /// </summary>
        public void MainInitilize(XYZ leftTop, XYZ rightTop, XYZ leftBottom, XYZ rightBottom)
        {
            LeftTop = leftTop;
            RightTop = rightTop;
            LeftBottom = leftBottom;
            RightBottom = rightBottom;

            Initialize();
        }

        private void Initialize()
        {
            // Sides run RightTop, LeftTop, LeftBottom, RightBottom and back to RightTop, forming a
            // closed loop. Revit's Line.CreateBound throws if two adjacent corners coincide.
            top = Line.CreateBound(RightTop, LeftTop);
            left = Line.CreateBound(LeftTop, LeftBottom);
            bottom = Line.CreateBound(LeftBottom, RightBottom);
            right = Line.CreateBound(RightBottom, RightTop);
        }

        /// <summary>
        /// Yields lazily in the order top, left, bottom, right.
        /// </summary>
        private IEnumerable<Line> GetSideLines()
        {
            yield return top;
            yield return left;
            yield return bottom;
            yield return right;
        }
    }
}
