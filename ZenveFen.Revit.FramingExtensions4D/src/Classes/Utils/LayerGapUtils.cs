/*
 * Merges gaps lying along one direction into a single gap centred between the outermost edges,
 * with a width equal to the sum of the gap widths; null or empty input, or an exception, yields
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public class LayerGap
    {
        public XYZ MidPoint;
        public double Width;
    }
    

    public static class LayerGapUtils
    {
        public static LayerGap CombineGaps(List<LayerGap> gaps, XYZ gapWidthDirection)
        {
            LayerGap combinedGap = null;
            try
            {
                if (gaps != null && gaps.Count>0)
                {
                    List<XYZ> points = new List<XYZ>();

                    gaps.ForEach(g =>
                    {
                        points.Add(g.MidPoint + gapWidthDirection*g.Width/2);
                        points.Add(g.MidPoint + gapWidthDirection.Negate()*g.Width/2);
                    });


                    // After sorting, the first and last points are the outermost edges. Example
                    // along X: gaps at 0 and 10, each of width 2, give edges -1 to 11, so the
                    // midpoint is 5 and the width is 4, the sum of the widths rather than the span
                    // of 12.
                    points.Sort(new XYZ_ByDirectionComparer(gapWidthDirection));

                    XYZ midPoint = PointUtils.GetMiddlePoint(points.FirstOrDefault(), points.LastOrDefault());
                    combinedGap = new LayerGap();
                    combinedGap.MidPoint = midPoint;
                    combinedGap.Width = gaps.Sum(x => x.Width);
                }

            }
            catch (Exception e)
            {
            }

            return combinedGap;
        }
    }
}
