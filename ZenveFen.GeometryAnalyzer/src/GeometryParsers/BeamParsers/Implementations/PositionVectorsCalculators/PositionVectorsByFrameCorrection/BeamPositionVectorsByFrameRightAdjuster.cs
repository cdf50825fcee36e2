using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection
{
    /// <summary>
    /// Names a beam's saw sides by the frame it stands in, as the frame's markings read them: the
    /// fence side is the side that faces most along the frame's normal, the opposite one across
    /// from it; the top side, of the two sides square to those, the one that faces most upwards in
    /// the frame (bottom to top), or, on a beam that runs upwards, against left to right; the table
    /// side across from it. Without frame vectors the vectors are left as they are.
    /// </summary>
    public class BeamPositionVectorsByFrameRightAdjuster : IPositionVectorsByFrameAdjuster
    {
        private const double Tolerance = 1e-6;

        public PositionVectors Provide(PositionVectorsByFrameAdjusterArgs args)
        {
            PositionVectors pv = args?.PV;
            FrameVectorBase frame = args?.FrameVectors;
            if (pv == null || frame?.Normal == null || frame.BottomToTop == null || frame.LeftToRight == null)
            {
                return pv;
            }
            List<XYZ> sides = new List<XYZ> { pv.TableSide, pv.TopSide, pv.FenceSide, pv.FenceSideOp }.Where(v => v != null).ToList();
            if (sides.Count == 0)
            {
                return pv;
            }
            XYZ fence = sides.OrderByDescending(v => v.DotProduct(frame.Normal)).First();
            List<XYZ> across = sides.Where(v => System.Math.Abs(v.DotProduct(fence)) < Tolerance).ToList();
            XYZ up = across.Any(v => System.Math.Abs(v.DotProduct(frame.BottomToTop)) > Tolerance)
                ? frame.BottomToTop
                : frame.LeftToRight.Negate();
            XYZ top = across.OrderByDescending(v => v.DotProduct(up)).FirstOrDefault();
            PositionVectors result = pv.Clone();
            result.FenceSide = fence;
            result.FenceSideOp = fence.Negate();
            if (top != null)
            {
                result.TopSide = top;
                result.TableSide = top.Negate();
            }
            return Turn(result);
        }

        /// <summary>The vectors as this adjuster hands them on; as they are here.</summary>
        protected virtual PositionVectors Turn(PositionVectors pv) => pv;
    }
}
