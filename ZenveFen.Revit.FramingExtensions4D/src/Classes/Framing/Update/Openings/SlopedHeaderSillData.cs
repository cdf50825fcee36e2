using System;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// The lines of an opening's header and sill where they slope (are not square to the frame's
    /// bottom-to-top direction), so that the vertical members below a sloped header and above a
    /// sloped sill end on them.
    /// </summary>
    public class SlopedHeaderSillData
    {
        private const double Tolerance = 1e-6;

        /// <summary>The sloped header's line; null when the header is square or missing.</summary>
        public Line HeaderLine { get; private set; }

        /// <summary>The sloped sill's line; null when the sill is square or missing.</summary>
        public Line SillLine { get; private set; }

        public bool IsHeaderSloped => HeaderLine != null;

        public bool IsSillSloped => SillLine != null;

        public static SlopedHeaderSillData GetSlopedData(SharedSegmentAndHeader openingHeader, SharedSegmentAndSill openingSill, FrameVectorBase fv)
        {
            return new SlopedHeaderSillData
            {
                HeaderLine = SlopedOrNull(openingHeader?.Header?.TopSegment?.ProfileCurve?.GetLine(), fv),
                SillLine = SlopedOrNull(openingSill?.Sill?.BottomSegment?.ProfileCurve?.GetLine(), fv)
            };
        }

        /// <summary>
        /// The point where the vertical line through the point meets the sloped line (taken
        /// unbounded); null when the line is square or when they are parallel.
        /// </summary>
        public static XYZ GetPointOnSlopedLine(Line slopedLine, XYZ point, XYZ bottomToTop)
        {
            if (slopedLine == null || point == null)
            {
                return null;
            }
            var origin = slopedLine.GetEndPoint(0);
            var direction = slopedLine.Direction;
            var along = point - origin;
            var normal = direction.CrossProduct(bottomToTop).CrossProduct(direction);
            var denominator = bottomToTop.DotProduct(normal);
            if (Math.Abs(denominator) < Tolerance)
            {
                return null;
            }
            var t = -along.DotProduct(normal) / denominator;
            return point + bottomToTop * t;
        }

        private static Line SlopedOrNull(Line line, FrameVectorBase fv)
        {
            if (line == null || fv == null)
            {
                return null;
            }
            return Math.Abs(line.Direction.DotProduct(fv.BottomToTop)) > Tolerance ? line : null;
        }
    }
}
