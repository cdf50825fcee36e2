using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// The outline of a frame in its plane: between its bottom plates' lines and its top plates'
    /// lines, from its left end to its right end. Points are measured along the frame's
    /// left-to-right and bottom-to-top directions.
    /// </summary>
    public class FramePolygon
    {
        private const double Tolerance = 1e-6;
        private readonly List<UV[]> _top;
        private readonly List<UV[]> _bottom;
        private readonly double _left;
        private readonly double _right;
        private readonly XYZ _leftToRight;
        private readonly XYZ _bottomToTop;

        public FramePolygon(IEnumerable<Curve> top, IEnumerable<Curve> bottom, IEnumerable<Curve> sides, XYZ leftToRight, XYZ bottomToTop)
        {
            _leftToRight = leftToRight.Normalize();
            _bottomToTop = bottomToTop.Normalize();
            _top = ToPolylines(top);
            _bottom = ToPolylines(bottom);
            var us = ToPolylines(sides).SelectMany(x => x).Select(x => x.U).ToList();
            if (us.Count == 0)
            {
                us = _top.Concat(_bottom).SelectMany(x => x).Select(x => x.U).ToList();
            }
            _left = us.Count == 0 ? 0 : us.Min();
            _right = us.Count == 0 ? 0 : us.Max();
        }

        /// <summary>
        /// The outline of the updater's frame: its top and bottom plate segments and its ends.
        /// </summary>
        public static FramePolygon GetFramePolygon(FramingUpdater updater)
        {
            var frame = updater._frame;
            return new FramePolygon(frame.GetTopPlateSegments().Select(x => x.ProfileCurve?.GetCurve()),
                frame.GetBottomPlateSegments(false).Select(x => x.ProfileCurve?.GetCurve()),
                frame.SideSegments.Select(x => x.ProfileCurve?.GetCurve()),
                frame.CommonWallFrameInfo.FrameV.LeftToRight, frame.CommonWallFrameInfo.FrameV.BottomToTop);
        }

        /// <summary>
        /// True when the point lies within the frame's outline (with includeBoundary, on it too),
        /// the point first taken onto the datum plane when one is given; with onlyBetweenSides only
        /// its place between the frame's ends counts.
        /// </summary>
        public bool IsPointInFrame(XYZ point, bool includeBoundary, FrameDatumPlane datumPlane = null, bool onlyBetweenSides = false)
        {
            if (point == null)
            {
                return false;
            }
            if (datumPlane != null)
            {
                point = datumPlane.PointProjectionOnPlane(point);
            }
            UV p = ToUV(point);
            if (!IsBetween(p.U, _left, _right, includeBoundary))
            {
                return false;
            }
            if (onlyBetweenSides)
            {
                return true;
            }
            double? top = GetHeightAt(_top, p.U, true);
            double? bottom = GetHeightAt(_bottom, p.U, false);
            return top != null && bottom != null && IsBetween(p.V, bottom.Value, top.Value, includeBoundary);
        }

        private static bool IsBetween(double value, double min, double max, bool includeBoundary)
        {
            return includeBoundary
                ? value >= min - Tolerance && value <= max + Tolerance
                : value > min + Tolerance && value < max - Tolerance;
        }

        /// <summary>The highest (or lowest) place of the polylines across u; null where none spans u.</summary>
        private static double? GetHeightAt(List<UV[]> polylines, double u, bool highest)
        {
            double? result = null;
            foreach (UV[] polyline in polylines)
            {
                for (int i = 0; i + 1 < polyline.Length; i++)
                {
                    UV a = polyline[i];
                    UV b = polyline[i + 1];
                    if (u < Math.Min(a.U, b.U) - Tolerance || u > Math.Max(a.U, b.U) + Tolerance)
                    {
                        continue;
                    }
                    double v = Math.Abs(b.U - a.U) < Tolerance
                        ? (highest ? Math.Max(a.V, b.V) : Math.Min(a.V, b.V))
                        : a.V + (b.V - a.V) * (u - a.U) / (b.U - a.U);
                    result = result == null ? v : highest ? Math.Max(result.Value, v) : Math.Min(result.Value, v);
                }
            }
            return result;
        }

        private List<UV[]> ToPolylines(IEnumerable<Curve> curves)
        {
            return (curves ?? Enumerable.Empty<Curve>()).Where(x => x != null)
                .Select(x => x.Tessellate().Select(ToUV).ToArray()).Where(x => x.Length > 1).ToList();
        }

        private UV ToUV(XYZ point)
        {
            return new UV(point.DotProduct(_leftToRight), point.DotProduct(_bottomToTop));
        }
    }
}
