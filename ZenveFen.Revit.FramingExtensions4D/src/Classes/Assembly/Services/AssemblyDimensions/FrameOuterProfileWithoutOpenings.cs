/*
 * Builds a closed outline of a frame from its top and bottom offset lines, trimmed at its left and
 * right limits. GetProfile gets a FramingUpdater for the stored host and frame. The private
 * overload then takes from it the top and bottom curves and the left and right origin points.
 * GetCurvesInContinuousLoop cuts the end curves at planes through those points and chains all the
 * curves into one loop.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services.AssemblyDimensions
{
    public class FrameOuterProfileWithoutOpenings
    {
        #region Private Fields
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;
        #endregion
        #region Constructors

        public FrameOuterProfileWithoutOpenings(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        /// <summary>
        /// Returns an empty list when either curve list is empty or when any step throws.
        /// </summary>
        public List<Curve> GetProfile()
        {
            FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(_frameHost, _frame);
            return GetProfile(updater);
            
        }

        private List<Curve> GetProfile(FramingUpdater updater)
        {
            updater.CalculateTopBottomLinesWithOffsetV2(out List<Curve> topCurves, out List<Curve> bottomCurves);
            XYZ pLeftOut = TotalFrameUtils.GetLeftRightOrigin(updater._frameManager, FrameSide.Left);
            XYZ pRightOut = TotalFrameUtils.GetLeftRightOrigin(updater._frameManager, FrameSide.Right);

            var outerProfile = GetCurvesInContinuousLoop(topCurves, bottomCurves, updater._frameManager.DatumPlane,
                pLeftOut, pRightOut);

            return outerProfile;
        }



        private List<Curve> GetCurvesInContinuousLoop(List<Curve> topCurves, List<Curve> bottomCurves,
            FrameVectors frameVectors, XYZ mostLeftPoint, XYZ mostRightPoint)
        {
            try
            {
                if (topCurves.Any() && bottomCurves.Any())
                {
                    // This is the same list object as bottomCurves, not a copy, so the edits below
                    // and the final Reverse also change the caller's bottom list; topCurves is
                    // edited in place as well.
                    var leftTopCurves = bottomCurves;
                        Plane leftPlane =
                        PlaneUtils.NewPlane(frameVectors.LeftToRight,mostLeftPoint);
                    // The first curve is rebuilt to start where LenthenCurve's result meets the
                    // left plane, keeping its own end point.
                    topCurves[0] = LineUtils.NewLineBound( CurveUtils.LenthenCurve(topCurves[0], 10, 10).CurvePlaneIntersection(leftPlane), topCurves[0].GetEndPoint(1));

                    leftTopCurves[0] = LineUtils.NewLineBound( CurveUtils.LenthenCurve(leftTopCurves[0], 10, 10).CurvePlaneIntersection(leftPlane), leftTopCurves[0].GetEndPoint(1));
                    Plane rigthPlane =
                        PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), mostRightPoint);
                    // The last curve is built from the right-plane intersection back to its start,
                    // then reversed so it runs left to right. With a single curve, the left step
                    // has already moved its start, so it ends up spanning from the left plane to
                    // the right plane.
                    topCurves[topCurves.Count - 1] = LineUtils.NewLineBound( CurveUtils.LenthenCurve(topCurves.Last(), 10, 10).CurvePlaneIntersection(rigthPlane), topCurves.Last().GetEndPoint(0));
                    topCurves[topCurves.Count - 1] =
                        ((Line)topCurves[topCurves.Count - 1]).ReverseLine();
                    leftTopCurves[leftTopCurves.Count - 1] =  LineUtils.NewLineBound( CurveUtils.LenthenCurve(leftTopCurves.Last(), 10, 10).CurvePlaneIntersection(rigthPlane), leftTopCurves.Last().GetEndPoint(0));
                    leftTopCurves[leftTopCurves.Count - 1] = ((Line)leftTopCurves[leftTopCurves.Count - 1]).ReverseLine();
                    // lt and lb join the chain ends on the left and right sides; lb is added
                    // reversed so the path runs down from top to bottom.
                    Line lt =  LineUtils.NewLineBound( leftTopCurves[0].GetEndPoint(0), topCurves[0].GetEndPoint(0));
                    Line lb =  LineUtils.NewLineBound( leftTopCurves.Last().GetEndPoint(1), topCurves.Last().GetEndPoint(1));

                    var returnCurves = new List<Curve> { lt };
                    returnCurves.AddRange(topCurves);
                    returnCurves.Add(lb.CreateReversed());
                    // Walking the bottom chain backwards, with each curve reversed, ends where lt
                    // starts, which closes the loop.
                    leftTopCurves.Reverse();
                    leftTopCurves = leftTopCurves.Select(x => x.CreateReversed()).ToList();
                    
                    returnCurves.AddRange(leftTopCurves);
                    return returnCurves;
                }
            }
            catch (Exception)
            {
            }
            return new List<Curve>();
        }
        #endregion
    }
}
