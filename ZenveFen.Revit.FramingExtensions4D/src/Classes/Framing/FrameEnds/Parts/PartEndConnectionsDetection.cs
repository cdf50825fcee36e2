/*
 * Checks whether a part made by dividing its host has a split line lying at either end of the
 * host's frame profile. Such ends are reported as an L join for the left (start) side and an R
 * join for the right (end) side. GetJoinTypes reads the division sketch curves from the part maker
 * and tests the first left-side and first right-side profile curves against them through
 * GetJoinType. GetJoinType relies on IsAnyPartSplitCurvesIsFormingFrameEnd for the geometric test.
 * An exception leaves any end not yet decided at WallJoinType.ALL.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Parts
{
    public class PartEndConnectionsDetection
    {
        private readonly WallFramingManager _frameManager;
        private readonly Part _part;
        private readonly ProfileCurveModel _partProfile;

        public PartEndConnectionsDetection(Part part, WallFramingManager frameManager)
        {
            _part = part;
            _frameManager = frameManager;

            _partProfile = _frameManager.FrameHostProfileCurveModel;
        }
 
        
        public PartEndConnectionBySplitLineResults GetJoinTypes()
        {
            var result = new PartEndConnectionBySplitLineResults();
            try
            {
                var partDivider = PartUtils.GetPartMakerMethodToDivideVolumeFW(_part.PartMaker);

                //R4.3.04 - если Part создан не методом деления
                if (partDivider?.ProfileType == ElementId.InvalidElementId)
                {
                    return result;
                }

                partDivider.GetSketchCurves(out IList<Curve> splitCurves);

                // Only the first curve on each profile side is tested; a missing profile or side
                // list passes null, which GetJoinType turns into ALL.
                result.StartJoinType = GetJoinType(splitCurves, partDivider,
                    _partProfile?.LeftSideCurves?.FirstOrDefault(), Frame.FrameSide.Left);
                result.EndJoinType = GetJoinType(splitCurves, partDivider,
                    _partProfile?.RightSideCurves?.FirstOrDefault(), Frame.FrameSide.Right);
            }
            catch
            {
                //
            }

            return result;
        }

        /// <summary>
        /// A null frame end gives ALL without any test. A match gives L for the left side and R for
        /// any other side, with the part maker's division gap as the distance tolerance.
        /// </summary>
        private WallJoinType GetJoinType(IList<Curve> splitCurves, 
            PartMakerMethodToDivideVolumes volumePartMaker, Curve frameEnd, Frame.FrameSide side)
        {
            var result = WallJoinType.ALL;
            if (frameEnd != null && IsAnyPartSplitCurvesIsFormingFrameEnd(frameEnd, splitCurves,
                    _frameManager.FramesVectors.LeftToRight, volumePartMaker.DivisionGap))
            {
                result = side == Frame.FrameSide.Left ? WallJoinType.L : WallJoinType.R;
            }

            return result;
        }

        /// <summary>
        /// A split curve counts when it is parallel to the frame-end curve and its start point is
        /// within splitProfileOffset of the frame end's start, by GetDistance with the
        /// left-to-right direction; with a gap of 0.1, a distance of 0.08 or exactly 0.1 matches
        /// and 0.15 does not. A null curve list or any other exception yields false.
        /// </summary>
        private bool IsAnyPartSplitCurvesIsFormingFrameEnd(Curve frameEnd, IList<Curve> splitCurves, XYZ frameLeftToRightDirection,
            double splitProfileOffset)
        {
            try
            {
                var vectorOfFrameEndCurve = frameEnd.GetVectorOfCurve();

                var parallelSplitCurves =
                    from splitCurve in splitCurves
                    where vectorOfFrameEndCurve.IsParallel(splitCurve.GetVectorOfCurve())
                    where CurveUtils.GetEndPoint(splitCurve, 0).GetDistance(frameEnd.GetEndPoint(0), frameLeftToRightDirection)
                          .IsLessOrEqual(splitProfileOffset)
                    select splitCurve;

                return parallelSplitCurves.Any();
            }
            catch
            {
                //
            }
            
            return false;
        }
    }
}
