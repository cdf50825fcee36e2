/*
 * Computes the core connection points at both ends of a wall for framing, and the V-join
 * lengthening values that go with them. The constructor classifies each end's join and takes side
 * offsets and plate widths from the wall's TotalFrame. It then asks WallCoreConnectionUtilities
 * for the offset core point and the real core point at each end, and sets LengthenV and
 * LengthenAnalyticalLines on each end's WallJoinInfo. For non-mitered V joins, two private helpers
 * run last and overwrite those values with push distances and V move deltas. All of this happens
 * inside the constructor, and most frame lookups sit in empty catch blocks, so a failing lookup
 * keeps whatever value was set before it.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public class CoreConnectionInfo
    {
        /// <summary>
        /// Set through the out parameter of GetWallJoinCoreToCorePoint; when the start is a V join,
        /// its distance from _coreStart becomes LengthenV.
        /// </summary>
        private XYZ _realCoreStart;
        private XYZ _realCoreEnd;
        /// <summary>
        /// Start point returned by GetWallJoinCoreToCorePoint, computed with the h1 offset and the
        /// bCoreStartPoint width, which are both zero when the constructor's offset is 0.
        /// </summary>
        private XYZ _coreStart;
        private XYZ _coreEnd;
        /// <summary>
        /// Join info for the framing start, requested with the start index from
        /// GetWallStartEndPoints; the constructor changes it in place through SetV and its
        /// lengthening fields.
        /// </summary>
        private WallJoinInfo _coreStartInfo;
        private WallJoinInfo _coreEndInfo;
        /// <summary>
        /// Starts true and ends false for every V join, because the constructor forces that after
        /// the angle test.
        /// </summary>
        private bool _isCoreStart90DegreeConnection;
        private bool _isCoreEnd90DegreeConnection;

        public XYZ RealCoreStart
        {
            get { return _realCoreStart; }
            set { _realCoreStart = value; }
        }

        public XYZ RealCoreEnd
        {
            get { return _realCoreEnd; }
            set { _realCoreEnd = value; }
        }

        public bool IsCoreStart90DegreeConnection
        {
            get { return _isCoreStart90DegreeConnection; }
            set { _isCoreStart90DegreeConnection = value; }
        }

        public bool IsCoreEnd90DegreeConnection
        {
            get { return _isCoreEnd90DegreeConnection; }
            set { _isCoreEnd90DegreeConnection = value; }
        }

        public WallJoinInfo CoreStartInfo
        {
            get { return _coreStartInfo; }
            set { _coreStartInfo = value; }
        }

        public WallJoinInfo CoreEndInfo
        {
            get { return _coreEndInfo; }
            set { _coreEndInfo = value; }
        }

        public XYZ CoreStart
        {
            get { return _coreStart; }
            set { _coreStart = value; }
        }

        public XYZ CoreEnd
        {
            get { return _coreEnd; }
            set { _coreEnd = value; }
        }

        /// <summary>
        /// An offset of 0 (the default) zeroes the offsets and widths passed to the core point
        /// calculation. With applyOffsets false, the width stays verticalStudB and the offset stays
        /// offset, and no family symbol offsets are read from the frame.
        /// </summary>
        public CoreConnectionInfo(Wall wall, HostObjectProfileInLayer walls0Profile, TotalFrame totalWallFrame,
            double verticalStudB, double offset = 0, bool validForLenghtenAnalyticalLines = false,
            bool applyOffsets = true)
        {
            _isCoreStart90DegreeConnection = true;
            _isCoreEnd90DegreeConnection = true;
            int start, end;
            // Indices 0 and 1 are swapped when the framing direction runs against the location
            // line, so the start info is requested with the index matching the framing start.
            GetWallStartEndPoints(wall, out start, out end);
            _coreStartInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(wall.Document, wall, walls0Profile, start, verticalStudB);
            _coreEndInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(wall.Document, wall, walls0Profile, end, verticalStudB);
            // First pass: an end that is neither a 90-degree nor a 0/180-degree connection gets
            // SetV before it is classified again below.
            IsCoreStart90DegreeConnection = WallJoinInfo.Is90DegreeConnection(_coreStartInfo);
            if (!IsCoreStart90DegreeConnection)
            {
                if (
                    !WallJoinInfo
                        .IsZeroOr180DegreeConnection(_coreStartInfo))
                {
                    _coreStartInfo.SetV();
                }
            }
            IsCoreEnd90DegreeConnection = WallJoinInfo.Is90DegreeConnection(_coreEndInfo);
            if (!IsCoreEnd90DegreeConnection)
            {
                if (
                    !WallJoinInfo
                        .IsZeroOr180DegreeConnection(_coreEndInfo))
                {
                    _coreEndInfo.SetV();
                }
            }
            // Second pass after SetV, using the overload with true; a V join is then forced to
            // non-90 so it takes the V branches further down.
            IsCoreStart90DegreeConnection = WallJoinInfo.Is90DegreeConnection(_coreStartInfo, true);
            IsCoreEnd90DegreeConnection = WallJoinInfo.Is90DegreeConnection(_coreEndInfo, true);
            if (WallJoinTypeUtils.IsVJoin(_coreEndInfo._wall0JoinType))
            {
                IsCoreEnd90DegreeConnection = false;
            }
            if (WallJoinTypeUtils.IsVJoin(_coreStartInfo._wall0JoinType))
            {
                IsCoreStart90DegreeConnection = false;
            }
            // Defaults used when the frame is absent or applyOffsets is false: width verticalStudB
            // and offset offset at both ends.
            double bCoreStartPoint = verticalStudB;
            double bCoreEndPoint = verticalStudB;
            double h1 = offset;
            double h2 = offset;

            double bCoreStartPointNotNulified;
            double bCoreEndPointNotNulified;

            bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start, TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end;
            try
            {
                // The left side segment's offset drives the start and the right side's drives the
                // end. Each width is twice its offset, so a side offset of 0.25 gives a width of
                // 0.5. An exception keeps whatever was set before it.
                if (totalWallFrame != null && applyOffsets && totalWallFrame != null)
                {
                    if (totalWallFrame.SideSegments?.Any() == true)
                    {
                        h1 = GetFrameSideFamilySymbolOffset(wall, walls0Profile, totalWallFrame,
    _coreStartInfo._wall0JoinType, FrameSide.Left);

                        bCoreStartPoint = h1 * 2;


                        h2 = GetFrameSideFamilySymbolOffset(wall, walls0Profile, totalWallFrame,
    _coreEndInfo._wall0JoinType, FrameSide.Right);

                        bCoreEndPoint = h2 * 2;



                    }
                }
            }
            catch
            {
            }
            // Copies taken before the offset == 0 zeroing below. The middle-of-side lengthening
            // and the non-mitered helpers use them, so they keep the real width even when the core
            // point is computed without offsets.
            bCoreStartPointNotNulified = bCoreStartPoint;
            bCoreEndPointNotNulified = bCoreEndPoint;
            // With no offset, the core points are computed at the bare core. The kept widths are
            // zeroed only for an end whose end segment is a first virtual beam.
            if (offset == 0)
            {
                h1 = h2 = 0;
                bCoreStartPoint = bCoreEndPoint = 0;
                try
                {
                    if (totalWallFrame != null)
                    {
                        if (FrameEndTypeUtils.IsFirstVirtualBeam(totalWallFrame.GetLeftEndFrameSegment().EndType))
                        {
                            bCoreStartPointNotNulified = 0;
                        }
                        if (FrameEndTypeUtils.IsFirstVirtualBeam(totalWallFrame.GetRightEndFrameSegment().EndType))
                        {
                            bCoreEndPointNotNulified = 0;
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }
            // Each flag stays true when the frame is null, or when the fallback lookup also
            // throws. Otherwise it takes CutEndByConnectionAngle from the end segment's connection
            // config, or from the default frame's config for that join type when the segment is
            // missing.
            TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start = true;
            TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end = true;
            if (totalWallFrame != null)
            {
                try
                {
                    EndFrameSegment startEnd = null;
                    
                    try
                    {
                        // A throw here is treated like a missing segment, which sends the start to
                        // the default configuration lookup.
                        startEnd= totalWallFrame.GetLeftEndFrameSegment();
                    }
                    catch { }
                    if (startEnd == null)
                    {
                        TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame, _coreStartInfo._wall0JoinType).PlatesSplitInfo.CutEndByConnectionAngle;
                    }
                    else
                    {
                        TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start = startEnd.ConnectionConfig
      .PlatesSplitInfo.CutEndByConnectionAngle;
                    }
                }
                catch
                {
                    // ignored
                }

                try
                {
                    EndFrameSegment endEnd = null;
                    
                    try
                    {
                        endEnd = totalWallFrame.GetRightEndFrameSegment();
                    }
                    catch { }
                    if (endEnd == null)
                    {
                        TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame, _coreEndInfo._wall0JoinType).PlatesSplitInfo.CutEndByConnectionAngle;
                    }
                    else
                    {
                        TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end = endEnd
                            .ConnectionConfig
                            .PlatesSplitInfo.CutEndByConnectionAngle;
                    }           
                }
                catch
                {
                    // ignored
                }
            }
            // rotatedHalf1 and rotatedHalf2 come out of the core point calculation and are passed
            // on to the non-mitered helpers as otherHalfH.
            double rotatedHalf1, rotatedHalf2;
            _coreStart = WallCoreConnectionUtilities.GetWallJoinCoreToCorePoint(_coreStartInfo,
                walls0Profile, IsCoreStart90DegreeConnection, out _realCoreStart, out rotatedHalf1, h1, bCoreStartPoint, validForLenghtenAnalyticalLines);
            _coreEnd = WallCoreConnectionUtilities.GetWallJoinCoreToCorePoint(_coreEndInfo,
                walls0Profile, IsCoreEnd90DegreeConnection, out _realCoreEnd, out rotatedHalf2, h2, bCoreEndPoint, validForLenghtenAnalyticalLines);

            // For a V join, LengthenV is the gap between the offset core point and the real core
            // point. With TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE set, half the kept width is added;
            // otherwise half the possibly zeroed width is subtracted. A gap of 0.3 with width 0.5
            // gives 0.55 or 0.05, and with offset 0 the second case gives 0.3.
            if (!IsCoreStart90DegreeConnection && WallJoinTypeUtils.IsVJoin(_coreStartInfo._wall0JoinType))
            {
                _coreStartInfo.VJoinData.LengthenV = Math.Abs(_coreStart.DistanceTo(_realCoreStart));
                if (GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE)
                {
                    _coreStartInfo.LengthenAnalyticalLines = _coreStartInfo.VJoinData.LengthenV + bCoreStartPointNotNulified / 2;
                }
                else
                {
                    _coreStartInfo.LengthenAnalyticalLines = _coreStartInfo.VJoinData.LengthenV - bCoreStartPoint / 2;
                }
            }
            // Same calculation for the end, using the end's gap and widths.
            if (!IsCoreEnd90DegreeConnection && WallJoinTypeUtils.IsVJoin(_coreEndInfo._wall0JoinType))
            {
                _coreEndInfo.VJoinData.LengthenV = Math.Abs(_coreEnd.DistanceTo(_realCoreEnd));
                if (GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE)
                {
                    _coreEndInfo.LengthenAnalyticalLines = _coreEndInfo.VJoinData.LengthenV + bCoreEndPointNotNulified / 2;
                }
                else
                {
                    _coreEndInfo.LengthenAnalyticalLines = _coreEndInfo.VJoinData.LengthenV - bCoreEndPoint / 2;
                }
            }
            // An end whose config does not cut by connection angle loses both lengthenings,
            // whatever the V branch above set.
            if (!TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start)
            {
                _coreStartInfo.VJoinData.LengthenV = 0;
                _coreStartInfo.LengthenAnalyticalLines = 0;
            }
            if (!TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end)
            {
                _coreEndInfo.VJoinData.LengthenV = 0;
                _coreEndInfo.LengthenAnalyticalLines = 0;
            }
            // Runs last, so for non-mitered V joins its values replace everything set above.
            MakeVJoinsNonMitteredIfNeeded(totalWallFrame, bCoreStartPointNotNulified, bCoreEndPointNotNulified, TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start, TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end, rotatedHalf1, rotatedHalf2);
        }

        /// <summary>
        /// Runs the start variant with the start width and the end variant with the end width.
        /// </summary>
        private void MakeVJoinsNonMitteredIfNeeded(TotalFrame totalWallFrame, double bCoreStartPointNotNulified, double bCoreEndPointNotNulified, bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start, bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end, double otherHalfHStart, double otherHalfHEnd)
        {
            if (totalWallFrame != null)
            {
                MakeVJoinsNonMitteredIfNeeded(otherHalfHStart, totalWallFrame, bCoreStartPointNotNulified, TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start, _coreStartInfo);
                MakeVJoinsNonMitteredIfNeededAtEnd(otherHalfHEnd, totalWallFrame, bCoreEndPointNotNulified, TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end, _coreEndInfo);
            }
        }

        /// <summary>
        /// For a non-mitered V join at the end, clears LengthenAnalyticalLines and the three
        /// VJoinData lengthenings. For the wood tool with the flag set, it then recomputes
        /// LengthenV and LengthenSolidV. Any other join is left as it was.
        /// </summary>
        private void MakeVJoinsNonMitteredIfNeededAtEnd(double otherHalfH, TotalFrame frame, double bCoreEndPointNotNulified, bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end, WallJoinInfo coreEndPointInfo)
        {
            if (coreEndPointInfo.IsVJoinAndNonMittered())
            {

                coreEndPointInfo.LengthenAnalyticalLines = 0;
                coreEndPointInfo.VJoinData.LengthenV = 0;
                coreEndPointInfo.VJoinData.LengthenSolidV = 0;
                coreEndPointInfo.VJoinData.LengthenPlateVOpposite = 0;

                if (GLOBAL_STATE.IsWoodTool() & TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end)
                {
                    var extendPlate = true;
                    // The end variant sizes the plate from the frame's bottom plate h. h1 is twice
                    // the other half and h2 is half the plate, so otherHalfH 0.1 and plateH 0.3
                    // give h1 0.2 and h2 0.15.
                    var plateH = PlateFrameExtensionUtils.GetBottom_Plate_h(frame);
                    var h1 = otherHalfH * 2;
                    var h2 = plateH / 2;


                    double rotatedHalf1, rotatedHalf2;
                    coreEndPointInfo.GetAngleBetweenWalls(out rotatedHalf1, out rotatedHalf2);
                    // bMinus and bPlus differ only in the final flag passed to
                    // GetPushDistanceForVConnection.
                    var bMinus = coreEndPointInfo.GetPushDistanceForVConnection(otherHalfH, bCoreEndPointNotNulified,
                        extendPlate, h2, rotatedHalf2, rotatedHalf1, false);
                    var bPlus = coreEndPointInfo.GetPushDistanceForVConnection(otherHalfH, bCoreEndPointNotNulified,
                        extendPlate, h2, rotatedHalf2, rotatedHalf1, true);

                    var angle = coreEndPointInfo.AngleBetweenWalls / 2;
                    var angleT = TopBottomVJoinExtender.RecalculateJoinAngleT(angle);
                    angleT = rotatedHalf2 * 2;

                    // Both deltas use twice rotatedHalf2 as the angle: cMinus with h1, cPlus with
                    // the full plate height.
                    var cMinus = TopBottomVJoinExtender.CalculateVMoveDelta(angleT, h1, coreEndPointInfo._wall0JoinType, false);
                    var cPlus = TopBottomVJoinExtender.CalculateVMoveDelta(angleT, plateH, coreEndPointInfo._wall0JoinType, true);
                    if (!TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_end)
                    {


                        if (WallJoinTypeUtils.IsFVJoin(coreEndPointInfo._wall0JoinType))
                        {
                            coreEndPointInfo.VJoinData.LengthenSolidV = bMinus - cMinus;

                            coreEndPointInfo.VJoinData.LengthenPlateVOpposite = Math.Sqrt(Math.Pow(Math.Abs(cPlus), 2) - Math.Pow(h2, 2)) +
                                                                   bCoreEndPointNotNulified / 2;

                            return;
                        }
                        else
                        {
                            var c = cMinus;
                            coreEndPointInfo.VJoinData.LengthenSolidV = Math.Sqrt(Math.Pow(c, 2) - Math.Pow(h2, 2)) +
                                                                   bCoreEndPointNotNulified / 2;
                            coreEndPointInfo.VJoinData.LengthenPlateVOpposite = bPlus - cPlus;


                            return;
                        }
                    }
                    else
                    {
                        // LengthenV takes the push distance, and LengthenSolidV takes the size of
                        // cMinus, negated for an FV join. A delta of -0.2 gives -0.2 for FV and
                        // 0.2 otherwise.
                        coreEndPointInfo.VJoinData.LengthenV = bMinus;


                        cMinus = Math.Abs(cMinus);
                        
                        if (WallJoinTypeUtils.IsFVJoin(coreEndPointInfo._wall0JoinType))
                        {
                            coreEndPointInfo.VJoinData.LengthenSolidV = - cMinus;
                        }
                        else                            
                        {
                            coreEndPointInfo.VJoinData.LengthenSolidV = cMinus;
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Start counterpart of the end helper, with the same clearing and recomputation, but the
        /// plate size comes from the frame's current layer width instead of the bottom plate h.
        /// </summary>
        private void MakeVJoinsNonMitteredIfNeeded(double otherHalfH, TotalFrame frame, double bCoreEndPointNotNulified, bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start, WallJoinInfo coreEndPointInfo)
        {
            if (coreEndPointInfo.IsVJoinAndNonMittered())
            {

                coreEndPointInfo.LengthenAnalyticalLines = 0;
                coreEndPointInfo.VJoinData.LengthenV = 0;
                coreEndPointInfo.VJoinData.LengthenSolidV = 0;
                coreEndPointInfo.VJoinData.LengthenPlateVOpposite = 0;

                if (GLOBAL_STATE.IsWoodTool() & TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start)
                {
                    var extendPlate = true;
                    var plateH = frame.GetCurrentLayerWidth();
                    var h1 = otherHalfH * 2;
                    var h2 = plateH / 2;


                    double rotatedHalf1, rotatedHalf2;
                    coreEndPointInfo.GetAngleBetweenWalls(out rotatedHalf1, out rotatedHalf2);
                    var bMinus = coreEndPointInfo.GetPushDistanceForVConnection(otherHalfH, bCoreEndPointNotNulified,
                        extendPlate, h2, rotatedHalf2, rotatedHalf1, false);
                    var bPlus = coreEndPointInfo.GetPushDistanceForVConnection(otherHalfH, bCoreEndPointNotNulified,
                        extendPlate, h2, rotatedHalf2, rotatedHalf1, true);

                    var angle = coreEndPointInfo.AngleBetweenWalls / 2;
                    var angleT = TopBottomVJoinExtender.RecalculateJoinAngleT(angle);
                    angleT = rotatedHalf2 * 2;

                    var cMinus = TopBottomVJoinExtender.CalculateVMoveDelta(angleT, h1, coreEndPointInfo._wall0JoinType, false);
                    var cPlus = TopBottomVJoinExtender.CalculateVMoveDelta(angleT, plateH, coreEndPointInfo._wall0JoinType, true);
                    if (!TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE_FOR_V_JOINS_start)
                    {


                        if (WallJoinTypeUtils.IsFVJoin(coreEndPointInfo._wall0JoinType))
                        {
                            coreEndPointInfo.VJoinData.LengthenSolidV = bMinus - cMinus;

                            coreEndPointInfo.VJoinData.LengthenPlateVOpposite = Math.Sqrt(Math.Pow(Math.Abs(cPlus), 2) - Math.Pow(h2, 2)) +
                                                                   bCoreEndPointNotNulified / 2;

                            return;
                        }
                        else
                        {
                            var c = cMinus;
                            coreEndPointInfo.VJoinData.LengthenSolidV = Math.Sqrt(Math.Pow(c, 2) - Math.Pow(h2, 2)) +
                                                                   bCoreEndPointNotNulified / 2;
                            coreEndPointInfo.VJoinData.LengthenPlateVOpposite = bPlus + cPlus;


                            return;
                        }
                    }
                    else
                    {
                        // As at the end, LengthenV gets bMinus and LengthenSolidV gets the
                        // absolute cMinus, negated for FV joins.
                        coreEndPointInfo.VJoinData.LengthenV = bMinus;


                        cMinus = Math.Abs(cMinus);
                        
                        if (WallJoinTypeUtils.IsFVJoin(coreEndPointInfo._wall0JoinType))
                        {
                            coreEndPointInfo.VJoinData.LengthenSolidV = - cMinus;
                        }
                        else                            
                        {
                            coreEndPointInfo.VJoinData.LengthenSolidV = cMinus;
                        }

                    }

                }
            }
        }

        /// <summary>
        /// start is 0 and end is 1 when the framing direction is almost equal to the location line
        /// vector. Otherwise, including when the two point opposite ways, they are 1 and 0.
        /// </summary>
        public static void GetWallStartEndPoints(Wall wall, out int start, out int end)
        {
            start = 0;
            end = 1;
            if (!HostObjectUtilities.GetHostObjectStartToEndDirectionFraming(wall).IsAlmostEqualTo(LocationUtils.GetVectorOfElementLocationLine(wall)))
            {
                start = 1;
                end = 0;
            }
        }

        /// <summary>
        /// Returns the side segment's family symbol offset only when the frame has more than one
        /// side segment and the one on frameSide has the same join type. Otherwise it falls back to
        /// the default wall frame's offset for that join type, and returns 0 when that also throws
        /// or the frame is null.
        /// </summary>
        public static double GetFrameSideFamilySymbolOffset(HostObject frameHost, HostObjectProfileInLayer walls0Profile, TotalFrame totalWallFrame,
            WallJoinType joinType, FrameSide frameSide)
        {
            try
            {
                if (totalWallFrame?.SideSegments != null && totalWallFrame.SideSegments.Count > 1)
                {

                    var item = totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == frameSide);
                    if (item != null && item.JoinType == joinType)
                    {
                        return
                            FrameEndUtils.GetSideFamilySymbolOffset(frameSide, totalWallFrame, walls0Profile,
                                frameHost.Document);


                    }
                }
            }
            catch
            {

            }

            try
            {
                return totalWallFrame.DefaultFrameInfo.DefaultWallFrame.GetSideFamilySymbolOffset(joinType, frameHost.Document, walls0Profile, totalWallFrame);
            }
            catch
            {
            }

            return 0;
        }
    }
}
