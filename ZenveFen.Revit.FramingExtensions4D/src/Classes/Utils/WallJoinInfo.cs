/*
 * Classifies how two Revit walls meet at one end of each, and computes the point on a layer of the
 * first wall where its framing should stop at that join. The constructor turns the raw join kinds
 * into per-wall subtypes (inner or outer L, fed F, T-fed, split F and V forms), using curve
 * geometry, framing direction and Revit's own join type. CalculateCoreToCorePoint reads those
 * subtypes and the connection kind to pick one of several geometric routes. On the way it records
 * the wall angle, an optional analytical-line lengthening, and the miter and outer planes in the
 * two VJoinsData objects. The subtype fields must be settled before that call, because the angle
 * helpers, the push distance and the miter data all branch on _wall0JoinType.
 */
#region Namespaces

using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using ZenveFen.ElementUtils;
using System;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VJoin;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

#endregion

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Describes one join between _wall0 and _wall1 as seen from _wall0. Point results are
    /// expressed on _wall0's layer, while a second VJoinsData carries the mirrored planes for
    /// _wall1.
    /// </summary>
    public class WallJoinInfo
    {
        /// <summary>
        /// Extra length for analytical lines. Only CalculateCoreToCorePoint writes it, and only
        /// when lengthening is enabled and both connecting layers are configured structural Frame
        /// layers; otherwise it keeps its previous value, 0 on a new instance.
        /// </summary>
        public Double LengthenAnalyticalLines;
        /// <summary>
        /// Connection kind as passed in. CalculateCoreToCorePoint treats split F subtypes as
        /// NoConnection locally without changing this field.
        /// </summary>
        public WallConnectionType _connectionType;
        /// <summary>
        /// Join kind of the whole connection; the constructor branches on it and never rewrites it.
        /// </summary>
        public WallJoinType _wallJoinType;
        /// <summary>
        /// Per-wall subtype, refined by the constructor from the incoming kind (for example L to
        /// LI, FLE or V) and read by almost every later method.
        /// </summary>
        public WallJoinType _wall0JoinType;
        public WallJoinType _wall1JoinType;
        /// <summary>
        /// Angle recorded during CalculateCoreToCorePoint: the exterior-side angle from
        /// GetAngleBetweenWalls, reset to 0 for square or straight joins, or replaced by the joint
        /// angle in the center-line branches.
        /// </summary>
        public Double AngleBetweenWalls { get; set; }
        /// <summary>
        /// Set only by the parameterized constructor; an instance built with the empty constructor
        /// has no walls.
        /// </summary>
        public readonly Wall _wall0;
        public Wall _wall1;
        /// <summary>
        /// Index of the location-curve endpoint at the join, 0 for start and 1 for end; (end + 1) %
        /// 2 gives the far end throughout the class.
        /// </summary>
        public Int32 _wall0End;
        public Int32 _wall1End;
        /// <summary>
        /// Miter normal, miter plane and the outer planes of _wall1's layer, seen from _wall0;
        /// filled by FillMiterPlaneNormal.
        /// </summary>
        public VJoinsData VJoinData = new VJoinsData();
        /// <summary>
        /// Same data mirrored for _wall1: its outer planes come from _wall0's layer and its
        /// free-end flag is the inverse.
        /// </summary>
        public VJoinsData VJoinDataFromWall1Perspective = new VJoinsData();

        /// <summary>
        /// Leaves both walls null and all join types at their defaults.
        /// </summary>
        public WallJoinInfo()
        {
        }

        /// <summary>
        /// Stores the walls, ends and raw join kinds, then refines the per-wall subtypes according
        /// to wallJoinType. Kinds not matched by any branch below keep the values passed in.
        /// </summary>
        public WallJoinInfo(Wall wall0, Wall wall1, WallConnectionType wct, WallJoinType wallJoinType, WallJoinType wall0jt, WallJoinType wall1jt,
            int wall0End, int wall1End)
        {
            VJoinData = new VJoinsData();
            VJoinDataFromWall1Perspective = new VJoinsData();
            _wall0 = wall0;
            _wall1 = wall1;
            _wall0End = wall0End;
            _wall1End = wall1End;
            _connectionType = wct;
            _wallJoinType = wallJoinType;
            _wall0JoinType = wall0jt;
            _wall1JoinType = wall1jt;
            if (wallJoinType == WallJoinType.L)
            {
                // SetLExternalInternal must run first, because SetFExternalInternal reads its LI
                // result to give the other wall FLI or FLE.
                SetLExternalInternal(wall0, wall1, wall0jt, wall1jt, wall0End, wall1End);
                SetFExternalInternal();
                // A curved wall0 becomes a V subtype unless, in an adjunction, its tangent at the
                // join end is perpendicular to wall1's direction there. In any other connection a
                // curved wall0 is always converted.
                if (wall0.GetLocationCurveCurve() is Arc)
                {
                    if (wct == WallConnectionType.Adjunction)
                    {
                        Curve lc11ForWall0 = wall1.GetLocationCurveCurve();
                        XYZ directionOfWall1Dyn = null;
                        if (lc11ForWall0 is Arc)
                        {
                            directionOfWall1Dyn = ((wall1.GetLocationCurveCurve() as Arc).GetArcTangetVectorAtEnd(wall1End));
                        }
                        else
                        {
                            directionOfWall1Dyn = lc11ForWall0.GetVectorOfCurve();
                        }
                        // Example: an arc whose end tangent meets a straight wall1 at 90 degrees
                        // keeps its L-family subtype; at 80 degrees ConvertLToV runs, so LI
                        // becomes VI and FLE becomes VFE.
                        if (!VectorUtils.IsVectorsPerpendicular((wall0.GetLocationCurveCurve() as Arc).GetArcTangetVectorAtEnd(wall0End), directionOfWall1Dyn))
                        { _wall0JoinType = ConvertLToV(_wall0JoinType); }
                    }
                    else
                    { _wall0JoinType = ConvertLToV(_wall0JoinType); }
                }
                // Same test from wall1's side, using wall0's arc tangent or line direction.
                if (wall1.GetLocationCurveCurve() is Arc)
                {
                    if (wct == WallConnectionType.Adjunction)
                    {
                        Curve lc01ForWall1 = wall0.GetLocationCurveCurve();
                        XYZ directionOfWall0Dyn = null;
                        if (lc01ForWall1 is Arc)
                        { directionOfWall0Dyn = ((wall0.GetLocationCurveCurve() as Arc).GetArcTangetVectorAtEnd(wall0End)); }
                        else
                        { directionOfWall0Dyn = lc01ForWall1.GetVectorOfCurve(); }
                        if (!VectorUtils.IsVectorsPerpendicular((wall1.GetLocationCurveCurve() as Arc).GetArcTangetVectorAtEnd(wall1End), directionOfWall0Dyn))
                        { _wall1JoinType = ConvertLToV(_wall1JoinType); }
                    }
                    else
                    { _wall1JoinType = ConvertLToV(_wall1JoinType); }
                }

                // A corner that Revit joins with a miter turns both walls into V subtypes,
                // whatever the arc checks above decided. Revit's join type is read at wall0's end
                // only.
                if (wct == WallConnectionType.Corner && (wall0.Location as LocationCurve).get_JoinType(wall0End) == JoinType.Miter)
                { SetV(); }
            }
            else if (wallJoinType == WallJoinType.T)
            {
                // Only one wall is marked as fed in a T: if both arrive as F, wall0 takes FTI and
                // wall1 keeps F.
                if (wall0jt == WallJoinType.F)
                { _wall0JoinType = WallJoinType.FTI; }
                else if (wall1jt == WallJoinType.F)
                { _wall1JoinType = WallJoinType.FTI; }
            }
            else if (wallJoinType == WallJoinType.FSplitted)
            {
                _wall0JoinType = wall0End == 0 ? WallJoinType.FFlippedStart : WallJoinType.FEnd;
                _wall1JoinType = wall1End == 0 ? WallJoinType.FFlippedStart : WallJoinType.FEnd;

                // The subtype follows where the framing starts. A framing direction aligned with
                // the location curve starts at end 0, so end 0 gives FS and end 1 gives FE; a
                // reversed framing direction swaps the two.
                if (_wall0.GetHostObjectStartToEndDirectionFraming().IsVectorsEqual(_wall0.GetVectorOfElementLocationCurve()))
                {
                    if (wall0End == 0)
                    { _wall0JoinType = WallJoinType.FS; }
                    else
                    { _wall0JoinType = WallJoinType.FE; }
                }
                else
                {
                    if (wall0End == 0)
                    { _wall0JoinType = WallJoinType.FE; }
                    else
                    { _wall0JoinType = WallJoinType.FS; }
                }

                // Same rule for wall1.
                if (_wall1.GetHostObjectStartToEndDirectionFraming().IsVectorsEqual(_wall1.GetVectorOfElementLocationCurve()))
                {
                    if (wall1End == 0)
                    { _wall1JoinType = WallJoinType.FS; }
                    else
                    { _wall1JoinType = WallJoinType.FE; }
                }
                else
                {
                    if (wall1End == 0)
                    { _wall1JoinType = WallJoinType.FE; }
                    else
                    { _wall1JoinType = WallJoinType.FS; }
                }
            }
            else if (wallJoinType == WallJoinType.F && _wall0JoinType == WallJoinType.F && _wall1JoinType == WallJoinType.F)
            {
                _wall0JoinType = wall0End == 0 ? WallJoinType.FS : WallJoinType.FE;
                _wall1JoinType = wall1End == 0 ? WallJoinType.FS : WallJoinType.FE;
                // Example: wall0 joined at end 1, with framing that runs opposite its location
                // curve, starts its framing at the join and so becomes FTS.
                if (_wall0.GetHostObjectStartToEndDirectionFraming().IsVectorsEqual(_wall0.GetVectorOfElementLocationCurve()))
                {
                    if (wall0End == 0)
                    { _wall0JoinType = WallJoinType.FTS; }
                    else
                    { _wall0JoinType = WallJoinType.F; }
                }
                else
                {
                    if (wall0End == 0)
                    { _wall0JoinType = WallJoinType.F; }
                    else
                    { _wall0JoinType = WallJoinType.FTS; }
                }

                // Same rule for wall1.
                if (_wall1.GetHostObjectStartToEndDirectionFraming().IsVectorsEqual(_wall1.GetVectorOfElementLocationCurve()))
                {
                    if (wall1End == 0)
                    { _wall1JoinType = WallJoinType.FTS; }
                    else
                    { _wall1JoinType = WallJoinType.F; }
                }
                else
                {
                    if (wall1End == 0)
                    { _wall1JoinType = WallJoinType.F; }
                    else
                    { _wall1JoinType = WallJoinType.FTS; }
                }
            }
        }

        /// <summary>
        /// Gives the other wall of an L the fed subtype that matches the first wall found with an L
        /// subtype: FLI against an LI wall, FLE against any other L subtype. wall0 is checked
        /// first, so when both are L subtypes only wall1 changes.
        /// </summary>
        private void SetFExternalInternal()
        {
            if (_wall0JoinType.IsLJoin())
            {
                if (_wall0JoinType == WallJoinType.LI)
                {
                    _wall1JoinType = WallJoinType.FLI;
                }
                else
                {
                    _wall1JoinType = WallJoinType.FLE;
                }
            }
            else if (_wall1JoinType.IsLJoin())
            {
                if (_wall1JoinType == WallJoinType.LI)
                {
                    _wall0JoinType = WallJoinType.FLI;
                }
                else
                {
                    _wall0JoinType = WallJoinType.FLE;
                }
            }
        }

        /// <summary>
        /// Marks the first wall that arrives as L as an inner L (LI) when the other wall leaves the
        /// join on its counterclockwise side. The wall normal crossed with Z lies along the wall.
        /// The angle on the XY plane from it to the vector running from the other wall's join end
        /// to its far end must be below pi. Example: an along-wall vector of +X with the other wall
        /// heading +Y gives pi/2, so LI; heading -Y gives 3pi/2, so the subtype stays L.
        /// </summary>
        private void SetLExternalInternal(Wall wall0, Wall wall1, WallJoinType wall0jt, WallJoinType wall1jt, int wall0End, int wall1End)
        {
            if (wall0jt == WallJoinType.L)
            {
                XYZ normalOfWall0 = wall0.GetWallNormal(false).CrossProduct(XYZ.BasisZ);
                Curve wall1Curve = wall1.GetLocationCurveCurve();
                XYZ vectOfWall1JoinEnd2D = VectorUtils.GetVector(wall1Curve.GetEndPoint(wall1End), wall1Curve.GetEndPoint((wall1End + 1) % 2));
                Double angleBetweenWalls2 = normalOfWall0.AngleOnPlaneTo(vectOfWall1JoinEnd2D, XYZ.BasisZ);
                if (angleBetweenWalls2 < Math.PI)
                { _wall0JoinType = WallJoinType.LI; }
            }
            else if (wall1jt == WallJoinType.L)
            {
                XYZ normalOfWall1 = wall1.GetWallNormal(false).CrossProduct(XYZ.BasisZ);
                Curve wall0Curve = wall0.GetLocationCurveCurve();
                XYZ vectOfWall0JoinEnd2D = VectorUtils.GetVector(wall0Curve.GetEndPoint(wall0End), wall0Curve.GetEndPoint((wall0End + 1) % 2));
                Double angleBetweenWalls2 = normalOfWall1.AngleOnPlaneTo(vectOfWall0JoinEnd2D, XYZ.BasisZ);
                if (angleBetweenWalls2 < Math.PI)
                { _wall1JoinType = WallJoinType.LI; }
            }
        }

        /// <summary>
        /// Returns the point on wall0's current layer where its framing should end at this join, or
        /// null if any step throws. realCoreToCore receives the raw layer intersection before most
        /// pushes, and otherHalfH the half width used for the other side. In most branches offset
        /// moves the final point back along wall0, away from the join. AngleBetweenWalls,
        /// LengthenAnalyticalLines and both VJoinsData objects are updated as side effects.
        /// </summary>
        public XYZ CalculateCoreToCorePoint(HostObjectProfileInLayer wall0Profile, Boolean is90DegreeConnection, out XYZ realCoreToCore, out Double otherHalfH, Double offset = 0, double b = 0, bool validForLenghtenAnalyticalLines = false)
        {
            realCoreToCore = null;
            otherHalfH = 0;
            Double angleBetweenWalls;
            Double angleBetweenTwoWallsOriginal;
            try
            {

                // V joins that Revit does not miter use the double-angle push rules in
                // GetPushDistanceForVConnection.
                Boolean makeVJoinPanelsLengthenLShortherFree = IsVJoinAndNonMittered();
                // angleBetweenWalls comes back as half of 2pi minus the exterior-side angle, or 0
                // for straight continuations.
                GetAngleBetweenWalls(out angleBetweenTwoWallsOriginal, out angleBetweenWalls);

                // The value written to halfH is halved again further down wherever half of wall0's
                // layer thickness is needed.
                Curve lc0Core = wall0Profile.GetCurrentLayerCurve(out Double halfH);
                otherHalfH = halfH;

                // For square joins only the recorded angle is reset; the local angles used for
                // push distances keep their values.
                if (is90DegreeConnection)
                { AngleBetweenWalls = 0; }
                WallConnectionType cwt = _connectionType;
                // Split F subtypes ignore the real connection and take the NoConnection route,
                // which ends at wall0's own layer end.
                if (_wall0JoinType.IsFSplittedJoin())
                { cwt = WallConnectionType.NoConnection; };
                // Directions along each wall toward the join, from the far end (end + 1) % 2 to
                // the join end. wall0's is taken from its layer curve, wall1's from its location
                // curve.
                XYZ vecOnLc0ToJoin = VectorUtils.Get2DVector(lc0Core.GetEndPoint((_wall0End + 1) % 2), lc0Core.GetEndPoint(_wall0End));
                Curve lc1Core = _wall1.GetLocationCurveCurve();
                XYZ vecOnLc1ToJoin = VectorUtils.Get2DVector(lc1Core.GetEndPoint((_wall1End + 1) % 2), lc1Core.GetEndPoint(_wall1End));
                IConnectingLayerInfo wall1Profile = null;
                FrameDatumPlane wall0Plane = wall0Profile.ProfilePlane;
                // Corner: intersect wall1's matching layer with wall0's layer curve, and fall back
                // to wall0's layer end at the join when they do not meet.
                if (cwt == WallConnectionType.Corner)
                {
                    // The last flag is true only for L and LV subtypes of wall0.
                    wall1Profile = IConnectingLayerInfoFactory.Create(_wall1, _wall0, wall0Profile.NeededLayer, vecOnLc0ToJoin, vecOnLc1ToJoin,
                        false, _wall0JoinType.IsLJoin() || _wall0JoinType.IsLVJoin());
                    XYZ coreToCoreCenter1 = wall1Profile.GetIntersection(lc0Core);
                    if (coreToCoreCenter1 == null)
                    { coreToCoreCenter1 = lc0Core.GetEndPoint(_wall0End); }
                    realCoreToCore = coreToCoreCenter1;
                    // Square corner: wall0's subtype chooses the stopping point, which is then
                    // moved back by offset.
                    if (is90DegreeConnection)
                    {
                        Double wall1Width = wall1Profile.Width;
                        if (_wall0JoinType.IsLJoin())
                        {
                            // Curtain walls skip this check and stop at the layer curve's join
                            // end.
                            if (!_wall0.IsCurtainWall())
                            {
                                try
                                {
                                    // The point half of wall1's width past the intersection toward
                                    // the join is compared with wall0's own end intersection. If
                                    // wall0's end lies behind that point, wall0 stops at its end
                                    // projected onto wall1's layer. Otherwise it runs half of
                                    // wall1's width further toward the join. Virtual layers and
                                    // any exception always take the half-width extension.
                                    XYZ wall0EndCoretoCoreOfVConn = this._wall0.GetWallEndIntersectionWithItself(_wall0End, wall0Profile);
                                    wall0EndCoretoCoreOfVConn = wall0Plane.PointProjectionOnPlane(wall0EndCoretoCoreOfVConn);
                                    XYZ wall1Core1CenterCheckerPoint = coreToCoreCenter1 + vecOnLc0ToJoin * (wall1Width / 2);
                                    wall1Core1CenterCheckerPoint = wall0Plane.PointProjectionOnPlane(wall1Core1CenterCheckerPoint);
                                    XYZ vec = VectorUtils.Get2DVector(wall1Core1CenterCheckerPoint, wall0EndCoretoCoreOfVConn);
                                    if (vec.IsAlmostEqualTo(vecOnLc0ToJoin.Negate()) && !wall0Profile.NeededLayer.IsVirtualLayer())
                                    {
                                        coreToCoreCenter1 = wall1Profile.Project(wall0EndCoretoCoreOfVConn);
                                    }
                                    else
                                    {
                                        coreToCoreCenter1 = coreToCoreCenter1 + vecOnLc0ToJoin * (wall1Width / 2);
                                    }
                                }
                                catch { coreToCoreCenter1 = coreToCoreCenter1 + vecOnLc0ToJoin * (wall1Width / 2); }
                            }
                            else
                            { coreToCoreCenter1 = lc0Core.GetEndPoint(_wall0End); }
                        }
                        else if (_wall0JoinType.IsFJoin())
                        {
                            if (!_wall0.IsCurtainWall())
                            {

                                // F subtypes normally pull back half of wall1's width from the
                                // intersection. That pull-back is dropped when lengthening is
                                // enabled for this call and both layers are configured as
                                // structural Frame layers, with wall1's layer also needing a
                                // configuration name that is neither blank nor NONE. In that case
                                // half of wall1's width plus offset is stored in
                                // LengthenAnalyticalLines instead.
                                bool offsetCorner = true;
                                if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES & validForLenghtenAnalyticalLines)
                                {
                                    try
                                    {
                                        var typeConfigW1 = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_wall1.WallType, null)
                                            ;

                                        HostObjectLayerConfigVM layerCofigOfWall2 = typeConfigW1.FindInConfig(_wall1.Document, wall1Profile.GetLayer());

                                        if (layerCofigOfWall2 != null && layerCofigOfWall2.FramingLayerType.Equals(FrameLayerType.Frame)
                                            && layerCofigOfWall2.Function.Equals("Structure")
                                            && !String.IsNullOrWhiteSpace(layerCofigOfWall2.ConfigurationName)
                                            && layerCofigOfWall2.ConfigurationName != ConfigurationType.NONE.GetDescription())
                                        {

                                            // Both configuration lookups use wall1's document.
                                            var typeConfigW0 = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_wall0.WallType, null)
                                                ;

                                            HostObjectLayerConfigVM layerCofigOfWall1 = typeConfigW0.FindInConfig(_wall1.Document, wall0Profile.GetCurrentLayer());

                                            if (layerCofigOfWall1 != null && layerCofigOfWall1.FramingLayerType.Equals(FrameLayerType.Frame)
                                                && layerCofigOfWall1.Function.Equals("Structure"))
                                            {
                                                offsetCorner = false;
                                                LengthenAnalyticalLines = wall1Width / 2 + offset;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                // A failed configuration lookup leaves offsetCorner true, so the
                                // pull-back still happens.
                                if (offsetCorner)
                                {
                                    coreToCoreCenter1 = wall0Profile
                                        .ProfilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter1, vecOnLc0ToJoin.Negate(), wall1Width / 2);
                                }
                            }
                        }
                        else
                        {
                            // Subtypes that are neither L nor F end at wall0's layer end at the
                            // join.
                            coreToCoreCenter1 = lc0Core.GetEndPoint(_wall0End);
                        }
                        // Every square-corner result is then moved back from the join by offset.
                        coreToCoreCenter1 = wall0Profile.ProfilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter1, vecOnLc0ToJoin.Negate(), offset);
                    }
                    else if (RecalculateVCoreToCoreCenter(wall0Profile, ref realCoreToCore, wall1Profile, lc0Core, ref coreToCoreCenter1, halfH))
                    {
                        coreToCoreCenter1 = wall0Profile.ProfilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter1, vecOnLc0ToJoin.Negate(), offset);
                    }
                    else
                    {
                        // Straight, non-square corners: the point is pushed along wall0 by
                        // GetPushDistanceForVConnection, using half of wall0's reported halfH and
                        // half of wall1's width, which also becomes otherHalfH. This branch moves
                        // the point by the push distance alone, and b enters through that
                        // distance.
                        Double halfH0 = halfH / 2;
                        otherHalfH = wall1Profile.Width / 2;
                        Double pushDistanceForVConnection = GetPushDistanceForVConnection(otherHalfH, b, makeVJoinPanelsLengthenLShortherFree, halfH0, angleBetweenWalls, angleBetweenTwoWallsOriginal);
                        coreToCoreCenter1 = OffsetPointOnLayerSurface(wall0Profile, coreToCoreCenter1, vecOnLc0ToJoin.Negate(), pushDistanceForVConnection, false);
                    }
                    // Miter and outer planes are refreshed for every corner result before
                    // returning.
                    FillMiterPlaneNormal(wall0Profile, wall1Profile);
                    return coreToCoreCenter1;
                }
                else if (cwt == WallConnectionType.Adjunction)
                {
                    wall1Profile = IConnectingLayerInfoFactory.Create(_wall1, _wall0, wall0Profile.NeededLayer, vecOnLc0ToJoin, vecOnLc1ToJoin, true, false);
                    XYZ coreToCoreCenter1 = wall1Profile.GetIntersection(lc0Core);
                    realCoreToCore = coreToCoreCenter1;
                    if (is90DegreeConnection)
                    {
                        HostObjectProfileUtilities.GetCoreLayerCurve(_wall1, out Double wall1CoreWidth);
                        if (_wall0JoinType.IsLJoin())
                        {
                            if (!_wall0.IsCurtainWall())
                            {
                                // For L subtypes the check uses wall0's layer-curve end instead of
                                // a self-intersection. If that end lies behind the point half of
                                // wall1's core width past the intersection, it is projected onto
                                // wall1's layer; otherwise the point moves that half width toward
                                // the join.
                                XYZ wall0EndCoreToCore = lc0Core.GetEndPoint(_wall0End);
                                XYZ wall1Core1CenterCheckerPoint = coreToCoreCenter1 + vecOnLc0ToJoin * (wall1CoreWidth / 2);
                                XYZ vec = VectorUtils.Get2DVector(wall1Core1CenterCheckerPoint, wall0EndCoreToCore);
                                if (vec.IsAlmostEqualTo(vecOnLc0ToJoin.Negate()))
                                { coreToCoreCenter1 = wall1Profile.Project(wall0EndCoreToCore); }
                                else
                                { coreToCoreCenter1 = coreToCoreCenter1 + vecOnLc0ToJoin * (wall1CoreWidth / 2); }
                            }
                            else
                            { coreToCoreCenter1 = lc0Core.GetEndPoint(_wall0End); }
                        }
                        else if (_wall0JoinType.IsFJoin())
                        { coreToCoreCenter1 = lc0Core.GetEndPoint(_wall0End); }
                        // F subtypes end at wall0's layer end, and other subtypes keep the
                        // intersection. All of them are then moved back by offset.
                        coreToCoreCenter1 = wall0Profile.ProfilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter1, vecOnLc0ToJoin.Negate(), offset);
                    }
                    else if (RecalculateVCoreToCoreCenter(wall0Profile, ref realCoreToCore, wall1Profile, lc0Core, ref coreToCoreCenter1, halfH))
                    { coreToCoreCenter1 = wall0Profile.ProfilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter1, vecOnLc0ToJoin.Negate(), offset); }
                    else
                    {
                        Double halfH0 = halfH / 2;
                        otherHalfH = wall1Profile.Width / 2;
                        Double pushDistanceForVConnection = GetPushDistanceForVConnection(otherHalfH, b, makeVJoinPanelsLengthenLShortherFree, halfH0, angleBetweenWalls, angleBetweenTwoWallsOriginal);
                        coreToCoreCenter1 = OffsetPointOnLayerSurface(wall0Profile, coreToCoreCenter1, vecOnLc0ToJoin.Negate(), pushDistanceForVConnection, false);
                    }
                    FillMiterPlaneNormal(wall0Profile, wall1Profile);
                    return coreToCoreCenter1;
                }
                else
                {
                    // Layer direction of wall0, replaced by the arc tangent at the join end when
                    // the layer is curved.
                    XYZ vecOfLc0 = lc0Core.GetVectorOfCurve();
                    // No connection, or a join exactly on wall1's center line: start from wall0's
                    // layer end at the join.
                    if (cwt == WallConnectionType.NoConnection || cwt == WallConnectionType.WallCenterLineExactly)
                    {
                        XYZ coreToCoreCenter = lc0Core.GetEndPoint(_wall0End);
                        realCoreToCore = coreToCoreCenter;
                        Arc lc0CoreArc = lc0Core as Arc;
                        if (lc0CoreArc != null)
                        { vecOfLc0 = (lc0CoreArc).GetArcTangetVectorAtPoint(coreToCoreCenter); }
                        // Square or split F joins only step back by offset. A non-square join with
                        // no connection keeps the end point as it is.
                        if (is90DegreeConnection || _wall0JoinType.IsFSplittedJoin())
                        {
                            coreToCoreCenter = wall0Profile.ProfilePlane
                                .OffsetPointOnLayerSurfaceLineary(coreToCoreCenter, vecOnLc0ToJoin.Negate(), offset);
                        }
                        else if (cwt == WallConnectionType.WallCenterLineExactly)
                        {
                            // An oblique exact center-line join steps back by offset plus halfH /
                            // 2 times tan(angle), where angle lies between wall0's layer direction
                            // and wall1's normal. Example: halfH = 0.5 and angle = 45 degrees add
                            // 0.25 * 1 = 0.25; at 0 degrees only offset remains.
                            Double angle = AngleUtils.GetMinAngle(vecOfLc0, HostObjectUtilities.GetHostObjectNormal(_wall1));
                            XYZ normalOfWall0 = HostObjectUtilities.GetHostObjectNormal(_wall0);
                            XYZ vecOfWall1Asl = _wall1.GetVectorOfElementLocationLine();
                            XYZ vec = vecOfWall1Asl;
                            // wall1's location direction is turned away from the side of wall0's
                            // normal before the recorded angle is measured against the join
                            // direction.
                            if (ZenveFen.Geometry.VectorUtils.IsVectorPointingToSide(vecOfWall1Asl, normalOfWall0, 0))
                            { vec = vec.Negate(); }
                            AngleBetweenWalls = AngleUtils.GetRealAngle(vecOnLc0ToJoin, vec);
                            coreToCoreCenter = coreToCoreCenter + (vecOnLc0ToJoin.Negate() * (offset + halfH / 2 / Math.Cos(angle) * Math.Sin(angle)));
                        }

                        // wall1Profile is still null on this route, so only the free-end flags and
                        // miter normals are filled.
                        FillMiterPlaneNormal(wall0Profile, wall1Profile);
                        return coreToCoreCenter;
                    }
                    else if (cwt == WallConnectionType.WallCenterLine)
                    {
                        // Center-line T: LayerJoinUtilities finds the layer of wall1 that
                        // corresponds to wall0's needed layer, and that layer is intersected with
                        // wall0's layer curve.
                        IConnectingLayerInfo wall1ConnectingLayer = null;
                        CompoundStructureLayerInfo wall0ConnectingNeededLayer = null;
                        CompoundStructureLayerInfo wall1ConnectingNeededLayer = LayerJoinUtilities.GetLayerFromWallByLayerOfOtherWall(wall0Profile.NeededLayer, _wall0, _wall1, _wall0End);
                        wall1ConnectingLayer = IConnectingLayerInfoFactory.Create(_wall1, _wall0, wall1ConnectingNeededLayer, vecOnLc0ToJoin, vecOnLc1ToJoin, true, false);
                        XYZ coreToCoreCenter1 = wall1ConnectingLayer.GetIntersection(lc0Core);
                        realCoreToCore = coreToCoreCenter1;
                        Double wall1LayerWidth = wall1ConnectingLayer.Width;
                        Curve wall1LayerCurve = wall1ConnectingLayer.LayerCurve;
                        // When either curve is an arc, the intersection is recomputed between face
                        // curves. wall1's layer moves half its width toward the side opposite the
                        // join direction; for an arc, the offset side depends on whether its
                        // normal at the point faces along the join direction.
                        if (lc0Core is Arc || wall1LayerCurve is Arc)
                        {
                            if (wall1LayerCurve is Arc)
                            {
                                XYZ wall1NormalAtPoint = (wall1LayerCurve as Arc).GetArcNormalAtPoint(coreToCoreCenter1);
                                if (!VectorUtils.IsVectorPointingToSide(wall1NormalAtPoint, vecOnLc0ToJoin))
                                { wall1LayerCurve = (wall1LayerCurve as Arc).GetArcOffsetedToPlusRadiusSide(wall1LayerWidth / 2, true); }
                                else
                                { wall1LayerCurve = (wall1LayerCurve as Arc).GetArcOffsetedToPlusRadiusSide(wall1LayerWidth / 2, false); }
                            }
                            else
                            {
                                XYZ wall1Normal = _wall1.Orientation;
                                if (VectorUtils.IsVectorPointingToSide(_wall1.Orientation, vecOnLc0ToJoin))
                                { wall1Normal = _wall1.Orientation.Negate(); }
                                wall1LayerCurve = wall1LayerCurve.CreateTransformed(Transform.CreateTranslation(wall1Normal * wall1LayerWidth / 2));
                            }
                            if (lc0Core is Arc)
                            {
                                vecOfLc0 = (lc0Core as Arc).GetArcTangetVectorAtPoint(coreToCoreCenter1);
                                // A curved wall0 layer is offset by half of halfH, and its
                                // intersection with wall1's face, projected onto wall0's plane,
                                // becomes the new raw point.
                                Arc lc0Offseted = (lc0Core as Arc).GetArcOffsetedToPlusRadiusSide(halfH / 2, false);
                                coreToCoreCenter1 = lc0Offseted.GetCurvesIntersectionPoint(wall1LayerCurve);
                                coreToCoreCenter1 = wall0Profile.ProfilePlane.PointProjectionOnPlane(coreToCoreCenter1);
                                realCoreToCore = coreToCoreCenter1;
                            }
                            else
                            {
                                // A straight wall0 layer is tried on both faces, and the face
                                // whose intersection with wall1's face lies further back from the
                                // join is kept. If the comparison throws, the face along the
                                // orientation is used.
                                Curve lc0CoreOffseted = lc0Core.CreateTransformed(Transform.CreateTranslation(_wall0.Orientation.Negate() * halfH / 2));
                                XYZ intersectionAgainstOrientation = lc0CoreOffseted.GetCurvesIntersectionPoint(wall1LayerCurve);
                                lc0CoreOffseted = lc0Core.CreateTransformed(Transform.CreateTranslation(_wall0.Orientation * halfH / 2));
                                XYZ intersectionAlongOrientation = lc0CoreOffseted.GetCurvesIntersectionPoint(wall1LayerCurve);
                                try
                                {
                                    if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(lc0Core.GetPointProjected(intersectionAgainstOrientation), lc0Core.GetPointProjected(intersectionAlongOrientation)), vecOnLc0ToJoin))
                                    {
                                        lc0CoreOffseted = lc0Core.CreateTransformed(Transform.CreateTranslation(_wall0.Orientation.Negate() * halfH / 2));
                                    }
                                }
                                catch { }
                                coreToCoreCenter1 = lc0CoreOffseted.GetCurvesIntersectionPoint(wall1LayerCurve);
                                coreToCoreCenter1 = wall0Profile.ProfilePlane.PointProjectionOnPlane(coreToCoreCenter1);
                                realCoreToCore = coreToCoreCenter1;
                            }
                        }
                        Double wall1LayerWidth2 = wall1ConnectingLayer.Width;
                        Boolean canOffsetToJoinLayerMid = true;
                        // Square center-line T: the point moves back by offset plus half of
                        // wall1's layer width. When lengthening applies, that distance goes to
                        // LengthenAnalyticalLines instead and the point does not move.
                        if (is90DegreeConnection)
                        {
                            if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES & validForLenghtenAnalyticalLines)
                            {
                                try
                                {
                                    var typeConfigW1 = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_wall1.WallType, null)
                                        ;

                                    HostObjectLayerConfigVM layerCofigOfWall2 = typeConfigW1.FindInConfig(_wall1.Document, wall1ConnectingLayer.GetLayer());

                                    if (layerCofigOfWall2 != null && layerCofigOfWall2.FramingLayerType.Equals(FrameLayerType.Frame)
                                        && layerCofigOfWall2.Function.Equals("Structure")
                                        && !String.IsNullOrWhiteSpace(layerCofigOfWall2.ConfigurationName)
                                        && layerCofigOfWall2.ConfigurationName != ConfigurationType.NONE.GetDescription())
                                    {

                                        var typeConfigW0 = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_wall0.WallType, null)
                                            ;

                                        HostObjectLayerConfigVM layerCofigOfWall1 = typeConfigW0.FindInConfig(_wall1.Document, wall0Profile.GetCurrentLayer());

                                        if (layerCofigOfWall1 != null && layerCofigOfWall1.FramingLayerType.Equals(FrameLayerType.Frame)
                                            && layerCofigOfWall1.Function.Equals("Structure"))
                                        {
                                            canOffsetToJoinLayerMid = false;
                                            LengthenAnalyticalLines = offset + wall1LayerWidth2 / 2;
                                        }
                                    }
                                }
                                catch { }
                            }
                            if (canOffsetToJoinLayerMid)
                            {
                                coreToCoreCenter1 = wall0Profile.ProfilePlane
                                    .OffsetPointOnLayerSurfaceLineary(coreToCoreCenter1, vecOnLc0ToJoin.Negate(), offset + wall1LayerWidth2 / 2);
                            }

                            FillMiterPlaneNormal(wall0Profile, wall1ConnectingLayer);
                            return coreToCoreCenter1;
                        }
                        else
                        {
                            // Oblique center-line T: angle between wall0's layer direction and
                            // wall1's normal at the point. A value above pi/2 is replaced by pi/2
                            // minus that value.
                            Double angleWLC1OnLC0AtIntersection = AngleUtils.GetMinAngle(vecOfLc0,
                                HostObjectUtilities.GetHostObjectNormalAtPoint(_wall1, coreToCoreCenter1));
                            if (angleWLC1OnLC0AtIntersection > (Math.PI / 2))
                            { angleWLC1OnLC0AtIntersection = Math.PI / 2 - angleWLC1OnLC0AtIntersection; }
                            XYZ normalOfWall0 = HostObjectUtilities.GetHostObjectNormal(_wall0);
                            // vecOfWall0CL takes wall1's layer direction, or the tangent of a
                            // curved wall1 at wall0's location end. It is flipped away from the
                            // side of wall0's normal and measured against the join direction to
                            // give the recorded angle.
                            XYZ vecOfWall0CL = wall1ConnectingLayer.LayerCurve.GetVectorOfCurve();

                            Arc _wall1CLArc = _wall1.GetLocationCurveCurve() as Arc;
                            if (_wall1CLArc != null)
                            { vecOfWall0CL = _wall1CLArc.GetArcTangetVectorAtPoint(_wall0.GetLocationCurveCurve().GetEndPoint(_wall0End)); }

                            XYZ normalizedVec = vecOfWall0CL;
                            if (VectorUtils.IsVectorPointingToSide(vecOfWall0CL, normalOfWall0, 0))
                            { normalizedVec = normalizedVec.Negate(); }

                            Double ange = AngleUtils.GetRealAngle(vecOnLc0ToJoin, normalizedVec);

                            if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES & validForLenghtenAnalyticalLines)
                            {
                                try
                                {
                                    var typeConfigW1 = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_wall1.WallType, null)
                                        ;

                                    HostObjectLayerConfigVM layerCofigOfWall2 = typeConfigW1.FindInConfig(_wall1.Document, wall1ConnectingLayer.GetLayer());

                                    if (layerCofigOfWall2 != null && layerCofigOfWall2.FramingLayerType.Equals(FrameLayerType.Frame)
                                        && layerCofigOfWall2.Function.Equals("Structure")
                                        && !String.IsNullOrWhiteSpace(layerCofigOfWall2.ConfigurationName)
                                        && layerCofigOfWall2.ConfigurationName != ConfigurationType.NONE.GetDescription())
                                    {

                                        var typeConfigW0 = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_wall0.WallType, null)
                                            ;

                                        HostObjectLayerConfigVM layerCofigOfWall1 = typeConfigW0.FindInConfig(_wall1.Document, wall0Profile.GetCurrentLayer());

                                        if (layerCofigOfWall1 != null && layerCofigOfWall1.FramingLayerType.Equals(FrameLayerType.Frame)
                                            && layerCofigOfWall1.Function.Equals("Structure"))
                                        {
                                            canOffsetToJoinLayerMid = false;
                                            // Lengthening stores w / 2 / cos(a) + halfH / 2 *
                                            // tan(a), where w is wall1's layer width and a the
                                            // angle above. Example: w = 0.4, halfH = 0.3 and a =
                                            // 30 degrees give 0.231 + 0.087, about 0.318.
                                            LengthenAnalyticalLines = wall1LayerWidth2 / 2 / Math.Cos(angleWLC1OnLC0AtIntersection) + halfH / 2 / Math.Cos(angleWLC1OnLC0AtIntersection) * Math.Sin(angleWLC1OnLC0AtIntersection);
                                        }
                                    }
                                }
                                catch { }
                            }
                            if (canOffsetToJoinLayerMid)
                            {
                                // Without lengthening the point is pushed back by offset. The same
                                // slanted distance is added only when wall0's layer curve and
                                // wall1's layer curve are both lines; with an arc on either side
                                // only offset applies.
                                Double offset1 = offset;
                                Curve lc0Core1 = lc0Core as Line;
                                if (lc0Core1 != null && (wall1LayerCurve as Line) != null)
                                {
                                    offset1 = offset1 + wall1LayerWidth2 / 2 / Math.Cos(angleWLC1OnLC0AtIntersection) + halfH / 2 / Math.Cos(angleWLC1OnLC0AtIntersection) * Math.Sin(angleWLC1OnLC0AtIntersection);
                                }
                                coreToCoreCenter1 = OffsetPointOnLayerSurface(wall0Profile, coreToCoreCenter1, vecOnLc0ToJoin.Negate(), offset1, false);
                            }

                            // The recorded angle is set after the push and overrides the value
                            // from GetAngleBetweenWalls.
                            AngleBetweenWalls = ange;
                            FillMiterPlaneNormal(wall0Profile, wall1ConnectingLayer);
                            return coreToCoreCenter1;
                        }
                    }
                }
            }
            catch { }
            // Reached only when a step throws; the out values keep whatever was assigned before
            // the failure.
            return null;
        }

        /// <summary>
        /// Distance wall0's point moves along its layer at an oblique V connection. The base value
        /// is sqrt((halfH / sin a)^2 - halfH^2), which equals halfH * |cot a|. Example: halfH = 0.1
        /// and a = 45 degrees give sqrt(0.02 - 0.01) = 0.1. At a = 0 the base stays 0.
        /// </summary>
        public Double GetPushDistanceForVConnection(Double otherHalfH, Double b, Boolean makeVJoinPanelsLengthenLShortherFree, Double halfH,
            Double angleBetweenWalls, Double angleBetweenTwoWallsOriginal, Boolean opposite = false)
        {
            Double vecLengthToJoin = halfH / Math.Sin(angleBetweenWalls);
            Double pushDistanceForVConnection = 0;
            if (!DoubleUtilities.IsDoublesEqual(angleBetweenWalls, 0))
            { pushDistanceForVConnection = Math.Sqrt(Math.Pow(vecLengthToJoin, 2) - Math.Pow(halfH, 2)); }
            // For non-mitered V joins the base is replaced by terms at twice the angle: A =
            // |otherHalfH / sin(2a)| and B = |halfH / tan(2a)|. An LV subtype, or any call with
            // opposite set, moves by B - A + b / 2; every other subtype moves by A + B + b / 2.
            if (makeVJoinPanelsLengthenLShortherFree)
            {
                Boolean PI_Parameter_Bool = IsAngleBetweenWallsBiggerThen90Degree(angleBetweenTwoWallsOriginal);
                if (_wall0JoinType.IsLVJoin() || (opposite && !_wall0JoinType.IsLVJoin()))
                {
                    pushDistanceForVConnection = -pushDistanceForVConnection;
                    vecLengthToJoin = otherHalfH / Math.Sin(angleBetweenWalls * 2);
                    Double vecLengthToJoin2 = halfH / ((angleBetweenWalls * 2).SafeTan());
                    vecLengthToJoin2 = Math.Abs(vecLengthToJoin2);
                    vecLengthToJoin = Math.Abs(vecLengthToJoin);
                    pushDistanceForVConnection = -vecLengthToJoin + vecLengthToJoin2 + b / 2;
                    if (PI_Parameter_Bool)
                    {
                        pushDistanceForVConnection = vecLengthToJoin2 - vecLengthToJoin + b / 2;
                    }
                    return pushDistanceForVConnection;
                }
                else
                {
                    // Example: otherHalfH = 0.1, halfH = 0.05 and a = 30 degrees give A = 0.1 /
                    // 0.866 = 0.115 and B = 0.05 / 1.732 = 0.029, so the push is 0.144 + b / 2.
                    vecLengthToJoin = otherHalfH / Math.Sin(angleBetweenWalls * 2);
                    Double vecLengthToJoin2 = halfH / ((angleBetweenWalls * 2).SafeTan());
                    vecLengthToJoin2 = Math.Abs(vecLengthToJoin2);
                    vecLengthToJoin = Math.Abs(vecLengthToJoin);
                    pushDistanceForVConnection = vecLengthToJoin + vecLengthToJoin2 + b / 2;
                    return pushDistanceForVConnection;
                }
            }
            else
            {
                // Mitered and non-V joins add half of b to the base distance.
                pushDistanceForVConnection = pushDistanceForVConnection + b / 2;
                return pushDistanceForVConnection;
            }
        }

        /// <summary>
        /// True when the angle lies strictly between pi/2 and 3pi/2, with pi itself giving true.
        /// Example: 2pi/3 gives true, while pi/2 and 7pi/4 give false.
        /// </summary>
        public static Boolean IsAngleBetweenWallsBiggerThen90Degree(Double angleBetweenTwoWallsOriginal)
        {
            var PI_Parameter_Bool = angleBetweenTwoWallsOriginal > Math.PI / 2;
            if (angleBetweenTwoWallsOriginal > Math.PI)
            {
                PI_Parameter_Bool = angleBetweenTwoWallsOriginal < 3 * Math.PI / 2;
            }

            return PI_Parameter_Bool;
        }

        /// <summary>
        /// With wall1, writes the exterior-side angle to AngleBetweenWalls and
        /// angleBetweenTwoWallsOriginal, and returns half of 2pi minus it in angleBetweenWalls.
        /// Example: an exterior angle of 3pi/2 gives pi/2, halved to pi/4. An exterior angle of pi
        /// gives pi, which is zeroed together with AngleBetweenWalls for a straight continuation.
        /// </summary>
        public void GetAngleBetweenWalls(out Double angleBetweenTwoWallsOriginal, out Double angleBetweenWalls)
        {
            angleBetweenTwoWallsOriginal = 0;
            // Without wall1 the angle comes from wall0's direction against the X axis, and the
            // original angle stays 0.
            angleBetweenWalls = GetAngleBetweenWalls(_wall0);
            AngleBetweenWalls = angleBetweenWalls;
            if (_wall1 != null)
            {
                AngleBetweenWalls = GetAngleBetweenWallsExteriorSides(_wall0, _wall1);
                angleBetweenTwoWallsOriginal = AngleBetweenWalls;
                angleBetweenWalls = 2 * Math.PI - AngleBetweenWalls;
            }
            if (DoubleUtilities.IsDoublesEqual(angleBetweenWalls, Math.PI))
            {
                angleBetweenWalls = 0;
                AngleBetweenWalls = 0;
            }
            angleBetweenWalls = angleBetweenWalls / 2;
        }

        /// <summary>
        /// Fills both VJoinsData objects with free-end flags, a shared miter normal, the miter
        /// plane and each side's outer layer planes. Exceptions are swallowed, so later fields may
        /// stay unset after an earlier step fails.
        /// </summary>
        private void FillMiterPlaneNormal(HostObjectProfileInLayer wall0Profile, IConnectingLayerInfo wall1Profile)
        {
            try
            {
                // IsFreeEnd is always opposite between the two perspectives.
                VJoinData.IsFreeEnd = _wall0JoinType.IsAnyKindOfFreeJoin();
                VJoinDataFromWall1Perspective.IsFreeEnd = !VJoinData.IsFreeEnd;
                if (_wall1 == null)
                {
                    VJoinData.MiterNormal = _wall0.GetVectorOfElementLocationCurve();
                }
                else
                {
                    Curve lc0Curve = _wall0.GetLocationCurveCurve();
                    // Both vectors run from a join end toward the wall's far end. Half the
                    // counterclockwise angle between them rotates wall0's vector onto the
                    // bisector, and crossing with Z gives the miter normal. Example: +X and +Y
                    // give pi/4, a bisector along (1,1,0) and a normal along (1,-1,0).
                    XYZ vecOfW0JoinEnd2D = VectorUtils.GetVector(lc0Curve.GetEndPoint(_wall0End), lc0Curve.GetEndPoint((_wall0End + 1) % 2));
                    Curve lc1Curve = _wall1.GetLocationCurveCurve();
                    XYZ vecOfW1JoinEnd2D = VectorUtils.GetVector(lc1Curve.GetEndPoint(_wall1End), lc1Curve.GetEndPoint((_wall1End + 1) % 2));
                    Double angleBetweenWalls2 = (vecOfW0JoinEnd2D.AngleOnPlaneTo(vecOfW1JoinEnd2D, XYZ.BasisZ)) / 2;
                    VJoinData.MiterNormal = Transform.CreateRotation(XYZ.BasisZ, angleBetweenWalls2).OfVector(vecOfW0JoinEnd2D).CrossProduct(XYZ.BasisZ);
                    VJoinDataFromWall1Perspective.MiterNormal = VJoinData.MiterNormal;

                    if (wall1Profile != null)
                    {
                        // wall1's layer normal is turned toward wall0's far end. The closer outer
                        // plane passes half of wall1's width along it from the layer curve start,
                        // and the farther plane half a width the other way.
                        XYZ wall1yLayerCurveNormalVec = (wall1Profile.LayerCurve.GetVectorOfCurve()).CrossProduct(XYZ.BasisZ);
                        if (!wall1yLayerCurveNormalVec.IsVectorPointingToSide(vecOfW0JoinEnd2D))
                        { wall1yLayerCurveNormalVec = wall1yLayerCurveNormalVec.Negate(); }
                        XYZ wall1LayerCurveStart = wall1Profile.LayerCurve.GetEndPoint(0);
                        XYZ oppositeJoinOuterPlaneAPoint = wall1LayerCurveStart + wall1yLayerCurveNormalVec * wall1Profile.Width / 2;
                        XYZ oppositeJoinOuterPlaneA = wall1LayerCurveStart + wall1yLayerCurveNormalVec.Negate() * wall1Profile.Width / 2;
                        VJoinData.OppositeJoinClosestOuterPlane = Plane.CreateByNormalAndOrigin(wall1yLayerCurveNormalVec, oppositeJoinOuterPlaneAPoint);
                        VJoinData.OppositeJoinFartherOuterPlane = Plane.CreateByNormalAndOrigin(wall1yLayerCurveNormalVec, oppositeJoinOuterPlaneA);
                        // The miter plane is set only when the layers intersect; otherwise it
                        // keeps any earlier value.
                        XYZ intersectionPoint = wall1Profile.GetIntersection(wall0Profile.ProfileCurve);
                        if (intersectionPoint != null)
                        {
                            VJoinData.MiterPlane = Plane.CreateByNormalAndOrigin(VJoinData.MiterNormal, intersectionPoint);
                            VJoinDataFromWall1Perspective.MiterPlane = VJoinData.MiterPlane;
                        }

                        // Mirror for wall1's perspective: wall0's location direction gives the
                        // normal, turned toward wall1's far end, while the plane origins use the
                        // profile curve start and the current layer width.
                        XYZ wall0LayerCurveNormalVec = (lc0Curve.GetVectorOfCurve()).CrossProduct(XYZ.BasisZ);
                        if (!wall0LayerCurveNormalVec.IsVectorPointingToSide(vecOfW1JoinEnd2D))
                        { wall0LayerCurveNormalVec = wall0LayerCurveNormalVec.Negate(); }
                        Double currentlayerWidth = wall0Profile.GetCurrentLayerWidth();
                        XYZ wall0LayerCurveStart = wall0Profile.ProfileCurve.GetEndPoint(0);
                        XYZ oppositeJoinOuterPlaneBPo = wall0LayerCurveStart + wall0LayerCurveNormalVec * currentlayerWidth / 2;
                        XYZ oppositeJoinOuterPlaneB = wall0LayerCurveStart + wall0LayerCurveNormalVec.Negate() * currentlayerWidth / 2;
                        VJoinDataFromWall1Perspective.OppositeJoinClosestOuterPlane = Plane.CreateByNormalAndOrigin(wall0LayerCurveNormalVec, oppositeJoinOuterPlaneBPo);
                        VJoinDataFromWall1Perspective.OppositeJoinFartherOuterPlane = Plane.CreateByNormalAndOrigin(wall0LayerCurveNormalVec, oppositeJoinOuterPlaneB);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Setting coreToCore center by offseting from one of its wall corner.
        /// </summary>
        private Boolean RecalculateVCoreToCoreCenter(HostObjectProfileInLayer wall0Profile, ref XYZ realCoreToCore, IConnectingLayerInfo wall1Profile, Curve lc0Core,
            ref XYZ coreToCoreCenter, Double core0Width)
        {
            // Acts only when either layer curve is an arc; straight pairs return false and leave
            // both ref points unchanged. core0Width receives the caller's halfH, and each curve is
            // offset by half of its width.
            Boolean isRecalculated = false;
            Double core1WidthX = wall1Profile.Width;
            Curve lc1Core = wall1Profile.LayerCurve;
            Curve lc1CoreOrg = lc1Core.Clone();
            Curve lc0CoreOrg = lc0Core.Clone();
            XYZ coreToCoreCenterOrg = new XYZ(coreToCoreCenter.X, coreToCoreCenter.Y, coreToCoreCenter.Z);
            if (lc0Core is Arc || lc1Core is Arc)
            {
                var lc0Start = lc0Core.GetEndPoint(0);
                var lc0End = lc0Core.GetEndPoint(1);
                var lc1Start = lc1Core.GetEndPoint(0);
                var lc1End = lc1Core.GetEndPoint(1);
                lc1Core = Lc1CoreMethod(coreToCoreCenter, lc1Core, core1WidthX, lc1CoreOrg);
                lc0Core = Lc0CoreMethod(lc0Core, coreToCoreCenter, core0Width, lc0CoreOrg);
                coreToCoreCenter = lc0Core.GetCurvesIntersectionPoint(lc1Core);
                // The intersection is projected onto wall0's offset curve. That projection is
                // checked against wall0's original end points for the first flag and against
                // wall1's for the second. A missing projection or a hit rebuilds that curve on its
                // other face, starting from the original curve and center.
                XYZ pp = lc0Core.GetPointProjected(coreToCoreCenter);
                var pointProjected1False = pp == null || pp.IsAlmostEqualTo(lc0Start) || pp.IsAlmostEqualTo(lc0End);
                var pointProjected2False = pp == null || pp.IsAlmostEqualTo(lc1Start) || pp.IsAlmostEqualTo(lc1End);
                if (pointProjected2False)
                { lc1Core = lc1CoreOrg.Clone(); coreToCoreCenter = coreToCoreCenterOrg; lc1Core = Lc1CoreMethod(coreToCoreCenter, lc1Core, core1WidthX, lc1CoreOrg, pointProjected2False); }
                if (pointProjected1False)
                { lc0Core = lc0CoreOrg.Clone(); coreToCoreCenter = coreToCoreCenterOrg; lc0Core = Lc0CoreMethod(lc0Core, coreToCoreCenter, core0Width, lc0CoreOrg, pointProjected1False); }
                // For a V subtype of wall0 in an L join where wall1 is not V, wall0's face is
                // taken opposite to the flag just found, and wall1's face curve is made unbound
                // before intersecting.
                if (_wall0JoinType.IsVJoin() && (_wallJoinType.IsLJoin() && !_wall1JoinType.IsVJoin()))
                {
                    lc0Core = lc0CoreOrg.Clone();
                    coreToCoreCenter = coreToCoreCenterOrg;
                    lc0Core = Lc0CoreMethod(lc0Core, coreToCoreCenter, core0Width, lc0CoreOrg, !pointProjected1False);
                    lc1Core = CurveUtils.MakeUnbound(lc1Core.Clone());
                }
                // The final intersection is projected onto wall0's profile plane and becomes both
                // the center and realCoreToCore. Exceptions here reach the caller's catch.
                coreToCoreCenter = lc0Core.GetCurvesIntersectionPoint(lc1Core);
                coreToCoreCenter = wall0Profile.ProfilePlane.PointProjectionOnPlane(coreToCoreCenter);
                realCoreToCore = coreToCoreCenter;
                isRecalculated = true;
            }

            return isRecalculated;
        }
        /// <summary>
        /// Offsets wall0's layer curve by half of core0Width to one face. An arc picks its first
        /// face from its normal at the center compared with wall0's reversed normal; a line moves
        /// against its orientation. If the center then projects nowhere or onto an end of the
        /// incoming curve, or flipped is set, the original curve is offset to the other face
        /// instead.
        /// </summary>
        private Curve Lc0CoreMethod(Curve lc0Core, XYZ coreToCoreCenter, Double core0Width, Curve lc0CoreOrg, Boolean flipped = false)
        {
            XYZ lc0Start = lc0Core.GetEndPoint(0);
            XYZ lc0End = lc0Core.GetEndPoint(1);
            if (lc0Core is Arc)
            {
                XYZ lc0ArcOnPointNormal = (lc0Core as Arc).GetArcNormalAtPoint(coreToCoreCenter);
                if (lc0ArcOnPointNormal.IsVectorPointingToSide(_wall0.GetHostObjectNormal().Negate(), 0))
                {
                    lc0Core = (lc0Core as Arc).GetArcOffsetedToPlusRadiusSide(core0Width / 2, true);
                }
                else
                {
                    lc0Core = (lc0Core as Arc).GetArcOffsetedToPlusRadiusSide(core0Width / 2, false);
                }
                XYZ pointProjected = lc0Core.GetPointProjected(coreToCoreCenter);
                if (pointProjected == null || pointProjected.IsAlmostEqualTo(lc0Start) || pointProjected.IsAlmostEqualTo(lc0End) || flipped == true)
                {
                    lc0ArcOnPointNormal = lc0ArcOnPointNormal.Negate();
                    lc0Core = lc0CoreOrg.Clone();
                    if (lc0ArcOnPointNormal.IsVectorPointingToSide(_wall0.GetHostObjectNormal().Negate()))
                    { lc0Core = (lc0Core as Arc).GetArcOffsetedToPlusRadiusSide(core0Width / 2, true); }
                    else
                    { lc0Core = (lc0Core as Arc).GetArcOffsetedToPlusRadiusSide(core0Width / 2, false); }
                }
            }
            else
            {
                XYZ lc0XyOnPointNormal = _wall0.Orientation.Negate();
                lc0Core = lc0Core.CreateTransformed(Transform.CreateTranslation(lc0XyOnPointNormal * core0Width / 2));
                XYZ pointProjected = lc0Core.GetPointProjected(coreToCoreCenter);
                if (pointProjected == null || pointProjected.IsAlmostEqualTo(lc0Start) || pointProjected.IsAlmostEqualTo(lc0End) || flipped == true)
                {
                    lc0XyOnPointNormal = lc0XyOnPointNormal.Negate();
                    lc0Core = lc0CoreOrg.Clone();
                    lc0Core = lc0Core.CreateTransformed(Transform.CreateTranslation(lc0XyOnPointNormal * core0Width / 2));
                }
            }

            return lc0Core;
        }

        /// <summary>
        /// Same face choice for wall1's layer curve, using wall1's normal and orientation.
        /// </summary>
        private Curve Lc1CoreMethod(XYZ coreToCoreCenter, Curve lc1Core, Double core1WidthX, Curve lc1CoreOrg, Boolean flipped = false)
        {
            XYZ lc1Start = lc1Core.GetEndPoint(0);
            XYZ lc1End = lc1Core.GetEndPoint(1);
            if (lc1Core is Arc)
            {
                XYZ lc1ArcOnPointNormal = (lc1Core as Arc).GetArcNormalAtPoint(coreToCoreCenter);
                if (lc1ArcOnPointNormal.IsVectorPointingToSide(_wall1.GetHostObjectNormal().Negate(), 0))
                {
                    lc1Core = (lc1Core as Arc).GetArcOffsetedToPlusRadiusSide(core1WidthX / 2, true);
                }
                else
                {
                    lc1Core = (lc1Core as Arc).GetArcOffsetedToPlusRadiusSide(core1WidthX / 2, false);
                }
                XYZ pointProjected1 = lc1Core.GetPointProjected(coreToCoreCenter);
                if (pointProjected1 == null || pointProjected1.IsAlmostEqualTo(lc1Start) || pointProjected1.IsAlmostEqualTo(lc1End) || flipped == true)
                {
                    lc1ArcOnPointNormal = lc1ArcOnPointNormal.Negate();
                    lc1Core = lc1CoreOrg.Clone();
                    if (lc1ArcOnPointNormal.IsVectorPointingToSide(_wall1.GetHostObjectNormal().Negate()))
                    { lc1Core = (lc1Core as Arc).GetArcOffsetedToPlusRadiusSide(core1WidthX / 2, true); }
                    else
                    { lc1Core = (lc1Core as Arc).GetArcOffsetedToPlusRadiusSide(core1WidthX / 2, false); }
                }
            }
            else
            {
                XYZ lc1XyOnPointNormal = _wall1.Orientation.Negate();
                lc1Core = lc1Core.CreateTransformed(Transform.CreateTranslation(lc1XyOnPointNormal * core1WidthX / 2));
                XYZ pointProjected = lc1Core.GetPointProjected(coreToCoreCenter);
                if (pointProjected == null || pointProjected.IsAlmostEqualTo(lc1Start) || pointProjected.IsAlmostEqualTo(lc1End) || flipped == true)
                {
                    lc1XyOnPointNormal = lc1XyOnPointNormal.Negate();
                    lc1Core = lc1CoreOrg.Clone();
                    lc1Core = lc1Core.CreateTransformed(Transform.CreateTranslation(lc1XyOnPointNormal * core1WidthX / 2));
                }
            }
            return lc1Core;
        }

        /// <summary>
        /// Passes true as the last argument to the profile plane's OffsetPointOnLayerSurface.
        /// Callers pass the join direction reversed.
        /// </summary>
        private XYZ OffsetPointOnLayerSurface(HostObjectProfileInLayer wall0Profile, XYZ coreToCoreCenter, XYZ vecOnLc0ToJoin, Double pushDistance, bool pushOnPlane)
        {
            return wall0Profile.ProfilePlane
                .OffsetPointOnLayerSurface(coreToCoreCenter, vecOnLc0ToJoin, pushDistance, pushOnPlane, true);
        }

        /// <summary>
        /// Direction along wall0's layer into the join end: the arc tangent at end 1 or the
        /// reversed tangent at end 0, and for a line the 2D vector from the far end to the join
        /// end.
        /// </summary>
        private XYZ GetVectorToJoin(Curve lc0Core)
        {
            XYZ vecOnLc0ToJoin = XYZ.Zero;
            if (lc0Core is Arc)
            {
                if (_wall0End == 0)
                {
                    vecOnLc0ToJoin = (lc0Core as Arc).GetArcTangetVectorAtEnd(0).Negate();
                }
                else
                {
                    vecOnLc0ToJoin = (lc0Core as Arc).GetArcTangetVectorAtEnd(1);
                }
            }
            else
            { vecOnLc0ToJoin = VectorUtils.Get2DVector(lc0Core.GetEndPoint((_wall0End + 1) % 2), lc0Core.GetEndPoint(_wall0End)); }

            return vecOnLc0ToJoin;
        }

        /// <summary>
        /// The base angle is computed as twice the angle between the wall directions plus the angle
        /// to the reversed second direction; since that second angle is pi minus the first, the sum
        /// equals the first angle plus pi and lies in [pi, 2pi]. When the into-join direction test
        /// and the +Z cross-product test agree, 2pi minus that value is returned instead. Example:
        /// perpendicular walls give pi + pi/2 = 3pi/2, or pi/2. Returns 0 if a wall is null or
        /// anything throws.
        /// </summary>
        private Double GetAngleBetweenWallsExteriorSides(Wall wall0, Wall wall1)
        {
            try
            {
                if (wall0 != null && wall1 != null)
                {
                    Curve lc0Curve = wall0.GetLocationCurveCurve();
                    Curve lc1Curve = wall1.GetLocationCurveCurve();
                    XYZ vecOfWall0 = lc0Curve.GetVectorOfCurve();
                    XYZ vectOfWall1 = lc1Curve.GetVectorOfCurve();
                    // Directions are reversed for flipped walls so that the angle is measured on
                    // the exterior side.
                    if (wall0.Flipped)
                    { vecOfWall0 = vecOfWall0.Negate(); }
                    if (wall1.Flipped)
                    { vectOfWall1 = vectOfWall1.Negate(); }
                    // For an arc the tangent at the join end replaces the curve vector, and the
                    // flip is applied once more to it.
                    if (lc0Curve as Arc != null)
                    {
                        vecOfWall0 = (lc0Curve as Arc).GetArcTangetVectorAtEnd(_wall0End);
                        if (wall0.Flipped)
                        { vecOfWall0 = vecOfWall0.Negate(); }
                    }
                    if (lc1Curve as Arc != null)
                    {
                        vectOfWall1 = (lc1Curve as Arc).GetArcTangetVectorAtEnd(_wall1End);
                        if (wall1.Flipped)
                        { vectOfWall1 = vectOfWall1.Negate(); }
                    }
                    Boolean isVectorPointingToEnd = GetVectorToJoin(lc0Curve).IsAlmostEqualTo(vecOfWall0);
                    XYZ vecOfLc0X2DJoinEnd = vecOfWall0.CrossProduct(vectOfWall1);
                    Boolean isJoinPerspectiveReversed = vecOfLc0X2DJoinEnd.Normalize().IsAlmostEqualTo(XYZ.BasisZ);
                    Boolean areVectorToJoinAndCrossProductAlighned = isJoinPerspectiveReversed == isVectorPointingToEnd;
                    Double angleBetweenWalls = vecOfWall0.AngleTo(vectOfWall1);
                    Double angleBetweenWalls2 = (vectOfWall1.Negate().AngleTo(vecOfWall0));
                    Double angleBetweenTwoWallsOriginal = (angleBetweenWalls * 2 + angleBetweenWalls2);
                    Double angleBetweenTwoWalls = 2 * Math.PI - angleBetweenTwoWallsOriginal;
                    if (areVectorToJoinAndCrossProductAlighned)
                    {
                        return angleBetweenTwoWalls;
                    }
                    else
                    {
                        return angleBetweenTwoWallsOriginal;
                    }
                }
            }
            catch { }
            return 0;
        }


        /// <summary>
        /// Angle in [0, pi] between wall0's location-line direction and the X axis, or 0 on null or
        /// error. Its result survives only when _wall1 is null.
        /// </summary>
        private Double GetAngleBetweenWalls(Wall wall0)
        {
            try
            {
                if (wall0 != null)
                {
                    XYZ directionOfLocationLine = wall0.GetVectorOfElementLocationLine();
                    return directionOfLocationLine.AngleTo(XYZ.BasisX);
                }
            }
            catch { }
            return 0;
        }


        /// <summary>
        /// Tests the two location directions for perpendicularity at corners, and at center-line
        /// connections when checkT is set. Every other case, including failures, counts as a
        /// 90-degree connection.
        /// </summary>
        public static bool Is90DegreeConnection(WallJoinInfo joinInfo, bool checkT = false)
        {
            try
            {
                if (joinInfo._connectionType == WallConnectionType.Corner)
                {
                    return VectorUtils.IsVectorsPerpendicular(joinInfo._wall0.GetVectorOfElementLocationCurve(), joinInfo._wall1.GetVectorOfElementLocationCurve());
                }
                else
                {
                    if (checkT && (joinInfo._connectionType == WallConnectionType.WallCenterLine || joinInfo._connectionType == WallConnectionType.WallCenterLineExactly))
                    {
                        return VectorUtils.IsVectorsPerpendicular(joinInfo._wall0.GetVectorOfElementLocationCurve(), joinInfo._wall1.GetVectorOfElementLocationCurve());
                    }
                }
            }
            catch { }
            return true;
        }
        /// <summary>
        /// Forwards the stored walls and join ends.
        /// </summary>
        public static bool IsZeroOr180DegreeConnection(WallJoinInfo joinInfo)
        {
            return IsZeroOr180DegreeConnection(joinInfo._wall0, joinInfo._wall1, joinInfo._wall0End, joinInfo._wall1End);
        }

        /// <summary>
        /// True when the directions at the join ends, using arc tangents for curved walls, are
        /// parallel or opposite; false otherwise or on error.
        /// </summary>
        internal static bool IsZeroOr180DegreeConnection(Wall wall, Wall neighboorWall, int wallEnd, int neighbourWallEnd)
        {
            try
            {
                Curve wall0Curve = wall.GetLocationCurveCurve();
                Curve wall1Curve = neighboorWall.GetLocationCurveCurve();
                XYZ vecOfWall0 = null;
                if (wall0Curve as Arc != null)
                {
                    vecOfWall0 = (wall0Curve as Arc).GetArcTangetVectorAtEnd(wallEnd);
                }
                else
                {
                    vecOfWall0 = wall0Curve.GetVectorOfCurve();
                }
                XYZ vecOfWall1 = null;
                if (wall1Curve as Arc != null)
                {
                    vecOfWall1 = (wall1Curve as Arc).GetArcTangetVectorAtEnd(neighbourWallEnd);
                }
                else
                {
                    vecOfWall1 = wall1Curve.GetVectorOfCurve();
                }

                Double angleBetweenWalls = AngleUtils.GetMinAngle(vecOfWall0, vecOfWall1);
                if (DoubleUtilities.IsDoublesEqual(angleBetweenWalls, Math.PI) || DoubleUtilities.IsDoublesEqual(angleBetweenWalls, 0))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Converts both subtypes to their V forms; the constructor calls it for corners that Revit
        /// joins with a miter.
        /// </summary>
        internal void SetV()
        {
            _wall0JoinType = ConvertLToV(_wall0JoinType);
            _wall1JoinType = ConvertLToV(_wall1JoinType);
        }

        /// <summary>
        /// Maps L, LI, FLI and FLE to V, VI, VFI and VFE. V forms map to themselves, so repeated
        /// calls change nothing, and any other subtype becomes plain V.
        /// </summary>
        private WallJoinType ConvertLToV(WallJoinType joinType)
        {
            if (joinType == WallJoinType.L || joinType == WallJoinType.V)
            { return WallJoinType.V; }
            else if (joinType == WallJoinType.LI || joinType == WallJoinType.VI)
            { return WallJoinType.VI; }
            else if (joinType == WallJoinType.FLI || joinType == WallJoinType.VFI)
            { return WallJoinType.VFI; }
            else if (joinType == WallJoinType.FLE || joinType == WallJoinType.VFE)
            { return WallJoinType.VFE; }
            return WallJoinType.V;
        }

        /// <summary>
        /// Only a V subtype of wall0 at a Corner can count as mitered. Below a fixed angle between
        /// the location directions it counts as mitered whatever Revit's join is; at or above it,
        /// Revit's join type at wall0's end decides.
        /// </summary>
        public Boolean IsVJoinAndIsMittered()
        {
            if (_wall0JoinType.IsVJoin() && _connectionType == WallConnectionType.Corner)
            {
                var angle = AngleUtils.GetMinAngle(_wall0.GetVectorOfElementLocationCurve(), _wall1.GetVectorOfElementLocationCurve());
                if (angle < 0.366519143)
                {
                    return true;
                }
                else
                {
                    return (_wall0.Location as LocationCurve).get_JoinType(_wall0End) == JoinType.Miter;
                }
            }
            return false;
        }

        /// <summary>
        /// True for a V subtype of wall0 that is not mitered, which includes every V subtype
        /// outside a Corner connection.
        /// </summary>
        public Boolean IsVJoinAndNonMittered()
        {
            return _wall0JoinType.IsVJoin() && !IsVJoinAndIsMittered();
        }

        /// <summary>
        /// Returns null for subtypes that are not V; otherwise a VJoinData tagged Miter or NonMiter
        /// by IsVJoinAndIsMittered.
        /// </summary>
        public VJoinData GetVJoinData()
        {
            if (_wall0JoinType.IsVJoin())
            {
                if (IsVJoinAndIsMittered())
                { return new VJoinData(FrameJoinMiterType.Miter); }
                else
                { return new VJoinData(FrameJoinMiterType.NonMiter); }
            }
            return null;
        }
    }
}
