/*
 * Classifies how one end of a wall joins the walls around it, for framing, and wraps the
 * construction of core connection points and core-to-core points. The main path collects walls
 * near the given wall by bounding box and keeps those whose core width and height overlap pass the
 * rules. It then checks for a typed end join through WallConnectionUtilities, and otherwise runs
 * geometric L, split, T and free-L tests on the core layer curves. Those tests intersect one
 * wall's core curve with a datum plane of the other, compare distances with allowed offsets, and
 * cast a horizontal test line at wall-bottom height against wall faces. Nearly every method
 * catches all exceptions and answers null, false or a default join, so failures never reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.BimCore;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Geometry;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Holds no state: every member is static and works only from its arguments and the walls'
    /// document.
    /// </summary>
    public static class WallCoreConnectionUtilities
    {
        /// <summary>
        /// The CoreConnectionInfo constructor does all the work; if it throws for any reason, the
        /// exception is swallowed and callers get null, so they must check the result.
        /// </summary>
        public static CoreConnectionInfo GetWallCoreStartEndPoint(Wall wall, HostObjectProfileInLayer wallsProfile,
            TotalFrame totalWallFrame, double verticalStudB, double offset = 0,
            bool validForLenghtenAnalyticalLines = false, bool applyOffsets = true) {
            try {
                return new CoreConnectionInfo(wall, wallsProfile, totalWallFrame, verticalStudB, offset,
                    validForLenghtenAnalyticalLines, applyOffsets);
            }
            catch {
                ;
            }

            return null;
        }

        /// <summary>
        /// Passes all work to joinInfo.CalculateCoreToCorePoint and returns its point; returns null
        /// when joinInfo is null or the call throws.
        /// </summary>
        public static XYZ GetWallJoinCoreToCorePoint(WallJoinInfo joinInfo, HostObjectProfileInLayer wallsProfile, bool is90DegreeConnection,
            out XYZ realCoreToCore, out double otherHalfH, double offset = 0.0d, double b = 0, bool validForLenghtenAnalyticalLines = false) {
            // The out values get defaults before the try, so a null joinInfo still leaves callers
            // with realCoreToCore null and otherHalfH 0.
            otherHalfH = 0d;
            realCoreToCore = null;
            try {
                if (joinInfo != null) {
                    return joinInfo.CalculateCoreToCorePoint(wallsProfile, is90DegreeConnection,
                        out realCoreToCore, out otherHalfH, offset, b, validForLenghtenAnalyticalLines);
                }
            }
            catch {
                ;
            }
            
            return null;
        }

        /// <summary>
        /// Fallback classifier for a wall end whose neighbors are not joined to it by ends. Each
        /// neighbor is tried in a fixed order (curtain-wall L, L, split, T, free L), and at most
        /// one join is recorded per neighbor unless the curtain branch already recorded it. Among
        /// the recorded joins, one is picked by the rules further down, and null is returned when
        /// nothing matched or an exception occurred.
        /// </summary>
        private static WallJoinInfo GetWallJoinTypeExtendedFromWallsNotConnectingByEnds(Wall wall, HostObjectProfileInLayer wall0Profile, int wallEndNr, double verticalStudB,
            List<Wall> wallsNotConnectingByEnds) {
            try {
                var allowedNeighbors = new List<Wall>();
                foreach (var neighbor in wallsNotConnectingByEnds) {
                    // Null entries and the wall itself are skipped so that a wall is never joined
                    // to itself.
                    if (neighbor == null || neighbor.Id == wall.Id)
                        continue;
                    // Neighbors whose core is missing or narrower than the stud, or whose heights
                    // do not overlap enough, are dropped before any geometry test.
                    bool isConnectionValid = IsConnectionValidAgainstRules(wall, neighbor, verticalStudB);
                    if (!isConnectionValid) {
                        continue;
                    }
                    allowedNeighbors.Add(neighbor);
                }
                var listJoins = new List<WallJoinInfo>();
                foreach (var wall1 in allowedNeighbors) {
                    // A neighbor that is joined to the wall by its ends belongs to the typed-join
                    // path in the caller, so it is skipped here.
                    bool isTypedJoin = WallConnectionUtilities.ConnectingByEndsCallOnlyPrechecked(wall, wall1,
                        out var wall0End, out var wall1End, out var wallconnectionType, out var neigborWall, out var join, false);
                    if (isTypedJoin) {
                        continue;
                    }
                    // Curtain-wall pairs get their own check. IsLTypeJoinNotConnectedCurtainWalls
                    // always returns false and is called only to fill wall1End, which stays -1
                    // when the walls do not meet near this end.
                    if (HostObjectUtilities.IsCurtainWall(wall) && HostObjectUtilities.IsCurtainWall(wall1)) {
                        try {
                            IsLTypeJoinNotConnectedCurtainWalls(wall, wall1, wallEndNr, out wall1End);
                            if (wall1End != -1) {
                                // An L join is recorded only when exactly one of the two ends
                                // allows joining; the order of the three join types follows which
                                // wall allows it. In this first branch the pair must also not be a
                                // 0 or 180 degree connection.
                                if (!WallUtils.IsWallJoinAllowedAtEnd(wall, wallEndNr) && WallUtils.IsWallJoinAllowedAtEnd(wall1, wall1End)) {
                                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(wall, wall1, wall0End, wall1End)) {
                                        listJoins.Add(new WallJoinInfo(wall, wall1, Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.NotConnected,
                                            WallJoinType.L, WallJoinType.F, WallJoinType.L, wallEndNr, wall1End));
                                        continue;
                                    }
                                }
                                else if (WallUtils.IsWallJoinAllowedAtEnd(wall, wallEndNr) && !WallUtils.IsWallJoinAllowedAtEnd(wall1, wall1End)) {
                                    listJoins.Add(new WallJoinInfo(wall, wall1, Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.NotConnected,
                                    WallJoinType.L, WallJoinType.L, WallJoinType.F, wallEndNr, wall1End));
                                    continue;
                                }
                            }
                        }
                        catch {
                            // An exception in the curtain-wall branch is ignored, and the neighbor
                            // still goes through the general tests below.
                            ;
                        }
                    }
                    // The order of these tests matters: each one overwrites wall1End through its
                    // out parameter, and the first test that passes decides the join recorded for
                    // this neighbor.
                    if (IsLTypeJoinNotConnectedWalls(wall, wall1, wallEndNr, out wall1End, wall0Profile)) {
                        listJoins.Add(new WallJoinInfo(wall, wall1, Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.NotConnected, 
                            WallJoinType.L, WallJoinType.L, WallJoinType.F, wallEndNr, wall1End));
                    }
                    else if (IsFSplittedJoinNotConnectedWalls(wall, wall1, wallEndNr, out wall1End, wall0Profile)) {
                        listJoins.Add(new WallJoinInfo(wall, wall1, Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.NotConnected,
                            WallJoinType.FSplitted, WallJoinType.F, WallJoinType.F, wallEndNr, wall1End));
                    }
                    else if (IsTTypeJoinNotConnectedWalls(wall, wall1, wallEndNr)) {
                        listJoins.Add(new WallJoinInfo(wall, wall1, Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.NotConnectedT,
                            WallJoinType.T, WallJoinType.F, WallJoinType.T, wallEndNr, wall1End));
                    }
                    else if (IsLTypeFreeJoinNotConnectedWalls(wall, wall1, wallEndNr, out wall1End, wall0Profile)) {
                        listJoins.Add(new WallJoinInfo(wall, wall1, Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.NotConnected, 
                            WallJoinType.L, WallJoinType.F, WallJoinType.L, wallEndNr, wall1End));
                    }
                }
                // Picks one join from all the recorded candidates; an empty list ends in the null
                // return below.
                if (listJoins.Any()) {
                    if (listJoins.Count == 1) {
                        return listJoins[0];
                    }
                    // Two candidates whose _wall1JoinType is an L join mean this end meets two
                    // neighbors at once. For example, an end that touches two crossing walls gives
                    // two L entries, and they merge into one NotConnectedT join with the first
                    // neighbor and its end.
                    if (listJoins.Count == 2 && listJoins[0]._wall1JoinType.IsLJoin() && listJoins[1]._wall1JoinType.IsLJoin()) {
                        return new WallJoinInfo(wall, listJoins[0]._wall1, Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.NotConnectedT,
                            WallJoinType.T, WallJoinType.F, WallJoinType.T, wallEndNr, listJoins[0]._wall1End);
                    }
                    // With any other count, the first candidate whose _wall0JoinType is L wins; if
                    // none has one, the first candidate in list order is returned.
                    var firstDif = listJoins.FirstOrDefault(x => x._wall0JoinType == WallJoinType.L);
                    if (firstDif == null) {
                        firstDif = listJoins.FirstOrDefault();
                    }
                    return firstDif;
                }
            } catch {
                ;
            }
            return null;
        }

        /// <summary>
        /// Main entry: decides the join at end wallEndNr of a wall and never returns null. When no
        /// join is found or an exception occurs, the result is a WallConnectionType.No join with F
        /// types on all three slots and wallEndNr as both end numbers.
        /// </summary>
        public static WallJoinInfo GetWallJoinTypeExtendedRefactored(Document doc, Wall wall, HostObjectProfileInLayer wall0Profile, int wallEndNr, double verticalStudB) {
            try {
                // The same allowed offset widens the bounding-box search, so walls a small gap
                // away are still found.
                double allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall);
                IList<Element> nearWallsByBbox = WallConnectionUtilities.GetNearWallsByBbox(doc, wall, allowedOffset);
                var wallsNotConnectingByEnds = new List<Wall>();
                var nearCandidates = new List<Wall>();

                // Keep only wall candidates that pass the connection rules for later join logic
                foreach (var el in nearWallsByBbox) {
                    if (!(el is Wall neighbor) || neighbor.Id == wall.Id)
                        continue;

                    bool isConnectionValid = IsConnectionValidAgainstRules(wall, neighbor, verticalStudB);
                    if (!isConnectionValid) {
                        continue;
                    }

                    nearCandidates.Add(neighbor);
                    
                }
                if(nearCandidates.Any()) {
                    // Checks all candidates together for a join by ends at wallEndNr, reporting
                    // the connection type, the two end numbers and the joined wall.
                    bool isTypedJoin = WallConnectionUtilities.ConnectingByEndsCallOnlyPrechecked(wall,
                        nearCandidates, wallEndNr, out var wall0End, out var wall1End, out var wallconnectionType, out var wall0, out var wall1, out var joinedWall, false);
                    // wallsNotConnectingByEnds is filled only when there is no typed join at all.
                    // A typed join of another type, or at the other end, leaves that list empty,
                    // so the fallback finds nothing and the default No join is returned.
                    if (isTypedJoin) {
                        // For a typed L at this end, a bent corner goes to IsLTypeJoin, which
                        // picks the order of the L and F types. A 0 or 180 degree join is a
                        // straight run and becomes FSplitted.
                        if(wallconnectionType == WallConnectionType.L && wall0End == wallEndNr) {
                            if (!WallJoinInfo.IsZeroOr180DegreeConnection(wall, joinedWall, wall0End, wall1End)) {
                                if (IsLTypeJoin(doc, wall, joinedWall, wall0End, wall0Profile)) {
                                    return new WallJoinInfo(wall, joinedWall, wallconnectionType, WallJoinType.L, WallJoinType.L,
                                        WallJoinType.F, wall0End, wall1End);
                                }
                                else
                                    return new WallJoinInfo(wall, joinedWall, wallconnectionType, WallJoinType.L, WallJoinType.F,
                                        WallJoinType.L, wall0End, wall1End);
                            }
                            else
                                return new WallJoinInfo(wall, joinedWall, wallconnectionType, WallJoinType.FSplitted, WallJoinType.F,
                                    WallJoinType.F, wall0End, wall1End);
                        }
                        else if(wallconnectionType == WallConnectionType.T && wall0End == wallEndNr) {
                            // A typed T counts only when this wall is the wall0 of the T;
                            // otherwise control falls to the fallback with an empty list.
                            if(wall0.Id == wall.Id) {
                                return new WallJoinInfo(wall, joinedWall, wallconnectionType, WallJoinType.T, WallJoinType.F,
                                        WallJoinType.T, wall0End, wall1End);
                            }                            
                        }
                    }
                    else {
                        // No typed end join exists, so every filtered candidate goes to the
                        // geometric tests.
                        wallsNotConnectingByEnds.AddRange(nearCandidates);
                    }

                    WallJoinInfo wallJoinInfo = GetWallJoinTypeExtendedFromWallsNotConnectingByEnds(wall, wall0Profile, wallEndNr, verticalStudB, wallsNotConnectingByEnds);
                    if (wallJoinInfo != null)
                        return wallJoinInfo;
                }
            } catch {
                ;
            }
            return new WallJoinInfo(wall, null, Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.No,
                WallJoinType.F, WallJoinType.F, WallJoinType.F, wallEndNr, wallEndNr); 
        }
        


        /// <summary>
        /// Accepts a neighbor only if both walls have a core layer at least verticalStudB wide and
        /// their heights overlap enough (IsConnectedWallsHeightsValid). Both widths are rounded
        /// with DoubleUtilities.RoundOff(…, 5) before comparing, so tiny float noise does not
        /// reject an equal width. For example, a core of 0.25 against a stud of 0.3 returns false.
        /// A wall without a core, or any exception, also gives false.
        /// </summary>
        public static bool IsConnectionValidAgainstRules(Wall wall, Wall neighboorWall, double verticalStudB) {
            try {
                double coreWallLayerWidth = 0d;
                bool isCore = false;               
                
                HostObjectProfileUtilities.GetCoreLayerCurve(wall, ref coreWallLayerWidth, ref isCore);
                if (isCore) {
                    if (DoubleUtilities.RoundOff(coreWallLayerWidth, 5d) < DoubleUtilities.RoundOff(verticalStudB, 5d)) {
                        return false;
                    }
                    double coreNeighborWallLayerWidth = 0d;
                    bool isCoreNeighbour = false;
                    HostObjectProfileUtilities.GetCoreLayerCurve(neighboorWall, ref coreNeighborWallLayerWidth, ref isCoreNeighbour);
                    if (!isCoreNeighbour) {
                        return false;
                    }
                    if (DoubleUtilities.RoundOff(coreNeighborWallLayerWidth, 5d) < DoubleUtilities.RoundOff(verticalStudB, 5d)) {
                        return false;
                    }
                    return IsConnectedWallsHeightsValid(wall, neighboorWall);
                }
            } catch {
                ;
            }
            return false;
        }

        /// <summary>
        /// Says whether this pair forms an L in which wall0 keeps the L role; collinear cores
        /// always give false. A typed L is settled by the wall-end face test at the end reported by
        /// the typed check. A typed join of another type gives false. With no typed join, the
        /// untyped L test runs at the wall0End passed in.
        /// </summary>
        public static bool IsLTypeJoin(Document doc, Wall wall0, Wall wall1, int wall0End, HostObjectProfileInLayer wall0Profile) {
            try {
                Curve lc0 = HostObjectProfileUtilities.GetCoreLayerCurve(wall0);
                Curve lc1 = HostObjectProfileUtilities.GetCoreLayerCurve(wall1);
                WallConnectionType wallConnectionType = WallConnectionType.No;
                if (!CurveUtils.IsCollinearCurves(lc0, lc1) && wall1 != null) {
                    bool isTypedJoin = WallConnectionUtilities.ConnectingByEndsCallOnlyPrechecked(wall0,
                        wall1, out var wall0End1, out int wall1End1, out wallConnectionType, out var wall0x, out var wall1x, false);
                    if (isTypedJoin) {
                        if (wallConnectionType == WallConnectionType.L) {
                            return IsWallEndIntersectableWithItself(wall0, wall1, lc0, wall0End1,
                                wall0Profile);
                        }
                    }
                    else {
                        return IsLTypeJoinNotConnectedWalls(wall0, wall1, wall0End, out var neededWallEnd, wall0Profile);
                    }
                }
            } catch {
                ;
            }
            return false;
        }

        /// <summary>
        /// Untyped L test. It intersects wall0's core curve with the datum plane of wall1's
        /// location curve, and the point must lie on wall0's core and the heights must overlap. The
        /// end of wall1 nearest that point is reported in neededWallEnd, and it must lie within
        /// GetAllowedOffset(wall0) of the point. wall0's own end must lie within
        /// GetAllowedOffsetForNotConnectedLJoin of the point, and finally the face test must find
        /// no hit. neededWallEnd stays set even when a later check returns false.
        /// </summary>
        private static bool IsLTypeJoinNotConnectedWalls(Wall wall0, Wall wall1, int wall0End, out int neededWallEnd, HostObjectProfileInLayer wall0Profile) {
            neededWallEnd = -1;
            try {
                if(!DisconnectedEndsJoinRules.IsDisconnectedLJoinAllowed(wall0, wall1)) {
                    return false;
                }
                Curve lc0 = HostObjectProfileUtilities.GetCoreLayerCurve(wall0);
                Curve lc1 = HostObjectProfileUtilities.GetCoreLayerCurve(wall1);
                FrameDatumPlane fdp1 = FrameDatumPlane.GetLocationCurveDatumnPlane(wall1);                
                if (!CurveUtils.IsCollinearCurves(lc0, lc1)) {
                    XYZ intersectionPoint = fdp1.CurvePlaneIntersection(lc0, true);
                    if (intersectionPoint != null) {
                        bool isPointOnCurve = CurveUtils.IsPointOnCurve(lc0, intersectionPoint);
                        if (isPointOnCurve && IsConnectedWallsHeightsValid(wall0, wall1)) {
                            double distanceToStartEnd = 0d;
                            // The nearer end of wall1's core wins, with ties going to end 1. For
                            // example, distances of 0.1 and 9.9 give end 0 and distanceToStartEnd
                            // 0.1.
                            if (CurveUtils.GetEndPoint(lc1, 0).DistanceTo(intersectionPoint) < CurveUtils.GetEndPoint(lc1, 1).DistanceTo(intersectionPoint)) {
                                distanceToStartEnd = CurveUtils.GetEndPoint(lc1, 0).DistanceTo(intersectionPoint);
                                neededWallEnd = 0;                                
                            }
                            else {
                                distanceToStartEnd = CurveUtils.GetEndPoint(lc1, 1).DistanceTo(intersectionPoint);
                                neededWallEnd = 1;
                            }
                            double allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall0);
                            double maxOffsetFromCore = WallConnectionUtilities.GetAllowedOffsetForNotConnectedLJoin(wall0, wall1);
                            if (DoubleUtilities.IsLessOrEqual(distanceToStartEnd, allowedOffset)) {
                                double distanceWallEndDatum = CurveUtils.GetEndPoint(lc0, wall0End).DistanceTo(intersectionPoint);
                                if (DoubleUtilities.IsMoreAndNotEqual(distanceWallEndDatum, maxOffsetFromCore)) {
                                    return false;
                                }
                                return IsWallEndIntersectableWithItself(wall0, wall1, lc0, wall0End, wall0Profile);
                            }
                        }
                    }
                }
            } catch {
                ;
            }
            return false;
        }

        /// <summary>
        /// Always returns false; callers read only neededWallEnd. It is -1 when the cores are
        /// collinear, do not meet on wall0's core, heights fail, or the point lies nearer wall0's
        /// other end. Otherwise it is the end of wall1 nearest the point.
        /// </summary>
        private static bool IsLTypeJoinNotConnectedCurtainWalls(Wall wall0, Wall wall1, int wall0End, out int neededWallEnd) {
            neededWallEnd = -1;
            try {
                Curve lc0 = HostObjectProfileUtilities.GetCoreLayerCurve(wall0);
                Curve lc1 = HostObjectProfileUtilities.GetCoreLayerCurve(wall1);
                FrameDatumPlane fdp1 = FrameDatumPlane.GetLocationCurveDatumnPlane(wall1);
                if (!CurveUtils.IsCollinearCurves(lc0, lc1)) {
                    XYZ intersectionPoint = fdp1.CurvePlaneIntersection(lc0, true);
                    if (intersectionPoint != null) {
                        bool isPointOnCurve = CurveUtils.IsPointOnCurve(lc0, intersectionPoint);
                        if (isPointOnCurve && IsConnectedWallsHeightsValid(wall0, wall1)) {
                            double distanceToStartEnd = 0d;
                            if (CurveUtils.GetEndPoint(lc1, 0).DistanceTo(intersectionPoint) < CurveUtils.GetEndPoint(lc1, 1).DistanceTo(intersectionPoint)) {
                                neededWallEnd = 0;
                            }
                            else {
                                neededWallEnd = 1;
                            }
                            double distanceWallEnd = CurveUtils.GetEndPoint(lc0, wall0End).DistanceTo(intersectionPoint);
                            // (wall0End + 1) % 2 gives the opposite end index: 0 becomes 1 and 1
                            // becomes 0.
                            double distanceWallEndOtherEnd = CurveUtils.GetEndPoint(lc0, (wall0End + 1) % 2).DistanceTo(intersectionPoint);
                            // The point must be on the half of wall0 nearest the given end. For
                            // example, on a 10-long core with the point 2 from end 0, asking about
                            // end 1 gives 8 > 2, so the result is -1.
                            if (distanceWallEnd > distanceWallEndOtherEnd) {
                                neededWallEnd = -1;
                            }
                        }
                    }
                }
            } catch {
                ;
            }
            return false;
        }

        /// <summary>
        /// Free-L test, the mirror of the L test. The plane comes from wall1's core layer.
        /// Collinear cores pass when either core is an arc. The point must lie on wall1's core
        /// instead of wall0's, and the two distance limits swap places. The answer is the negation
        /// of the face test, so it passes in the case where the L test fails at its last step.
        /// </summary>
        private static bool IsLTypeFreeJoinNotConnectedWalls(Wall wall0, Wall wall1, int wall0End, out int neededWallEnd, HostObjectProfileInLayer wall0Profile) {
            neededWallEnd = -1;
            try {
                if (!DisconnectedEndsJoinRules.IsDisconnectedLJoinAllowed(wall0, wall1)) {
                    return false;
                }
                Curve lc0 = HostObjectProfileUtilities.GetCoreLayerCurve(wall0);
                Curve lc1 = HostObjectProfileUtilities.GetCoreLayerCurve(wall1);
                FrameDatumPlane fdp1 = FrameDatumPlane.GetCoreLayerDatumnPlane(wall1, lc1);
                if (!CurveUtils.IsCollinearCurves(lc0, lc1) || lc0 is Arc || lc1 is Arc) {
                    XYZ intersectionPoint = fdp1.CurvePlaneIntersection(lc0, true);
                    if (intersectionPoint != null) {
                        bool isPointOnCurve = CurveUtils.IsPointOnCurve(lc1, intersectionPoint);
                        if (isPointOnCurve) {
                            bool isValidHeight = IsConnectedWallsHeightsValid(wall0, wall1);
                            if (isValidHeight) {
                                double distanceToStartEnd = 0d;
                                if (CurveUtils.GetEndPoint(lc1, 0).DistanceTo(intersectionPoint) < CurveUtils.GetEndPoint(lc1, 1).DistanceTo(intersectionPoint)) {
                                    distanceToStartEnd = CurveUtils.GetEndPoint(lc1, 0).DistanceTo(intersectionPoint);
                                    neededWallEnd = 0;
                                }
                                else {
                                    distanceToStartEnd = CurveUtils.GetEndPoint(lc1, 1).DistanceTo(intersectionPoint);
                                    neededWallEnd = 1;
                                }
                                
                                double maxOffsetFromCore = WallConnectionUtilities.GetAllowedOffsetForNotConnectedLJoin(wall0, wall1);
                                // The neighbor's nearest end must lie within the not-connected L
                                // offset, and wall0's end must lie within GetAllowedOffset(wall1)
                                // of the point.
                                if (DoubleUtilities.IsLessOrEqual(distanceToStartEnd, maxOffsetFromCore)) {
                                    double distanceWallEndDatum = CurveUtils.GetEndPoint(lc0, wall0End).DistanceTo(intersectionPoint);
                                    double allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall1);
                                    if (DoubleUtilities.IsMoreAndNotEqual(distanceWallEndDatum, allowedOffset)) {
                                        return false;
                                    }
                                    return !IsWallEndIntersectableWithItself(wall0, wall1, lc0, wall0End, wall0Profile);
                                }
                            }
                        }
                    }
                }
            } catch {
                ;
            }
            return false;
        }

        /// <summary>
        /// Untyped T test: wall0's end must meet the middle of wall1. The point where wall1's core
        /// crosses wall0's core plane must lie on wall1's core and within GetAllowedOffset(wall1)
        /// of wall0's end. It must also be farther than that offset from both ends of wall1.
        /// </summary>
        private static bool IsTTypeJoinNotConnectedWalls(Wall wall0, Wall wall1, int wall0End) {
            try {
                Curve lc0 = HostObjectProfileUtilities.GetCoreLayerCurve(wall0);
                Curve lc1 = HostObjectProfileUtilities.GetCoreLayerCurve(wall1);
                FrameDatumPlane fdp0 = FrameDatumPlane.GetCoreLayerDatumnPlane(wall0, lc0);
                if (!CurveUtils.IsCollinearCurves(lc0, lc1)) {
                    XYZ intersectionPoint = fdp0.CurvePlaneIntersection(lc1, true);
                    if (intersectionPoint != null) {
                        bool isPointOnCurve = CurveUtils.IsPointOnCurve(lc1, intersectionPoint);
                        if (isPointOnCurve) {
                            bool isValidHeight = IsConnectedWallsHeightsValid(wall0, wall1);
                            if (isValidHeight) {
                                double distanceWallEndDatum = CurveUtils.GetEndPoint(lc0, wall0End).DistanceTo(intersectionPoint);
                                double allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall1);
                                if (DoubleUtilities.IsLessOrEqual(distanceWallEndDatum, allowedOffset)) {
                                    double distanceToStartOrEnd = Math.Min(CurveUtils.GetEndPoint(lc1, 0).DistanceTo(intersectionPoint),
                                        CurveUtils.GetEndPoint(lc1, 1).DistanceTo(intersectionPoint));
                                    // A point close to an end of wall1 is a corner, not a T. With
                                    // an offset of 0.5, a point 0.2 from wall1's nearest end gives
                                    // false, and a point 3 away gives true.
                                    if (DoubleUtilities.IsLessOrEqual(distanceToStartOrEnd, allowedOffset)) {
                                        return false;
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                }
            } catch {
                ;
            }
            return false;
        }

        /// <summary>
        /// Split test for collinear cores. The end of wall1's core nearest wall0's chosen end must
        /// coincide with it, both in plain distance and in distance along wall0's normal, and the
        /// heights must overlap. neededWallEnd reports which end of wall1 it was.
        /// </summary>
        private static bool IsFSplittedJoinNotConnectedWalls(Wall wall0, Wall wall1, int wall0End, out int neededWallEnd, 
            HostObjectProfileInLayer wall0Profile) {
            neededWallEnd = -1;
            try {
                Curve lc0 = HostObjectProfileUtilities.GetCoreLayerCurve(wall0);
                Curve lc1 = HostObjectProfileUtilities.GetCoreLayerCurve(wall1);
                if (CurveUtils.IsCollinearCurves(lc0, lc1)) {
                    XYZ ptWall0End = CurveUtils.GetEndPoint(lc0, wall0End);
                    XYZ ptWall1End0 = CurveUtils.GetEndPoint(lc1, 0);
                    XYZ ptWall1End1 = CurveUtils.GetEndPoint(lc1, 1);
                    XYZ intersectionPoint = PointUtils.GetClossetPointTo(ptWall0End, new XYZ[] { ptWall1End0, ptWall1End1 });
                    if (intersectionPoint != null) {
                        double dist = PointUtils.GetDistance(ptWall0End, intersectionPoint, -1d);
                        if (DoubleUtilities.IsDoublesEqual(dist, 0d)) {                           
                            double distPerpend = VectorUtils.GetDistanceByVector(ptWall0End, intersectionPoint,
                                VectorUtils.GetWallNormal(wall0), -1d);
                            if (DoubleUtilities.IsDoublesEqual(distPerpend, 0d)) {
                                if(IsConnectedWallsHeightsValid(wall0, wall1)) {
                                    neededWallEnd = PointUtils.IsTwoPointsEqual(intersectionPoint, ptWall1End0) ? 0 : 1;
                                    return true;
                                }
                            }
                        }
                    }
                }
            } catch
            {
            }

            return false;
        }

        /// <summary>
        /// Requires the two walls' vertical ranges to overlap by at least
        /// MAX_WALL_CONNECTIONS_OFFSET. For example, with an offset of 0.5, a wall0 bottom of 10
        /// and a wall1 top of 10.3, 10.5 &gt; 10.3 gives false. An overlap exactly equal to the
        /// offset passes because both checks are strict. A null wall or any exception gives false.
        /// </summary>
        public static bool IsConnectedWallsHeightsValid(Wall wall0, Wall wall1) {
            try {
                if (wall0 != null && wall1 != null) {
                    Curve wall0lc = wall0.GetLocationCurveCurve();
                    Curve wall1lc = wall1.GetLocationCurveCurve();
                    double wall1Top = GetWallTopZ(wall1, wall1lc);
                    double wall1Bottom = GetWallBottomZ(wall1, wall1lc);
                    double wall0Top = GetWallTopZ(wall0, wall0lc);
                    double wall0Bottom = GetWallBottomZ(wall0, wall0lc);
                    if (wall0Bottom + GLOBAL_SETTINGS.MAX_WALL_CONNECTIONS_OFFSET > wall1Top) {
                        return false;
                    }
                    if (wall0Top - GLOBAL_SETTINGS.MAX_WALL_CONNECTIONS_OFFSET < wall1Bottom) {
                        return false;
                    }
                    return true;
                }
            } catch {
                ;
            }
            return false;
        }

        /// <summary>
        /// Top elevation is the Z of the curve's start point plus the base offset. The value of
        /// WALL_USER_HEIGHT_PARAM is added when the top constraint is a Level or when its id has
        /// integer value -1.
        /// </summary>
        private static double GetWallTopZ(Wall wall1, Curve lc1) {
            double top = CurveUtils.GetEndPoint(lc1, 0).Z;
            Parameter p = ParameterUtils.GetParameter(wall1, BuiltInParameter.WALL_BASE_OFFSET);
            top += p.AsDouble();
            Parameter p1 = ParameterUtils.GetParameter(wall1, BuiltInParameter.WALL_HEIGHT_TYPE);
            ElementId elTopConst = p1.AsElementId();
            if (elTopConst != null) {
                Element elem = CollectorUtils.GetElement(wall1.Document, elTopConst);
                if (elem is Level) {
                    Level levelTop = elem as Level;
                    Parameter p2 = ParameterUtils.GetParameter(wall1, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                    double topOffset = p2.AsDouble();
                    top += topOffset;
                }
            }
            if (elTopConst.IntegerValue == -1) {
                Parameter p3 = ParameterUtils.GetParameter(wall1, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                double topOffset = p3.AsDouble();                
                top += topOffset;
            }
            return top;
        }

        public static double GetWallHeight(this Wall w) {
            return ParameterUtils.GetParameterValueAsDoubleNotNullable(w, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
        }

        public static double GetWallBaseOffset(this Wall w) {
            return ParameterUtils.GetParameterValueAsDoubleNotNullable(w, BuiltInParameter.WALL_BASE_OFFSET);
        }

        /// <summary>
        /// Bottom elevation is the Z of the given curve's start point plus WALL_BASE_OFFSET. The
        /// curve is passed in, so callers choose which curve the Z comes from.
        /// </summary>
        public static double GetWallBottomZ(Wall wall1, Curve lc1) {
            double bottom = CurveUtils.GetEndPoint(lc1, 0).Z;
            Parameter p = ParameterUtils.GetParameter(wall1, BuiltInParameter.WALL_BASE_OFFSET);
            bottom += p.AsDouble();
            return bottom;
        }

        /// <summary>
        /// Casts two horizontal, unbound test lines along wall0's core at a wall end against the
        /// neighbor's faces, and returns true only when neither one hits a face. The first line
        /// sits at wall0's bottom height. The second sits at the neighbor's bottom height, or the
        /// neighbor's lowest point when its bottom is attached. Any exception gives false.
        /// </summary>
        private static bool IsWallEndIntersectableWithItself (this Wall wall0, Wall neigbourWall, Curve lc0, 
            int wallEnd0, HostObjectProfileInLayer wall0Profile) {
            try {
                Curve testLine = GetTestLine(wall0, wallEnd0, wall0Profile, lc0);
                var faces = new List<Face>();
                IntersectionUtils.FindIntersectionsMethod(testLine, neigbourWall, ref faces);
                if (faces != null && faces.Count > 0) {
                    return false;
                }                
                // No profile is passed here, so an attached neighbor falls to its lowest-point
                // branch in GetTestLine. Its own location curve supplies the bottom Z when it is
                // unattached.
                testLine = GetTestLine(neigbourWall, wallEnd0, null, lc0,
                    neigbourWall.GetLocationCurveCurve());
                IntersectionUtils.FindIntersectionsMethod(testLine, neigbourWall, ref faces);
                if (faces != null && faces.Count > 0) {
                    return false;
                }
                return true;
            } catch {
                ;
            }
            return false;
        }

        /// <summary>
        /// Intersects a test line through the given wall end with the wall itself and returns
        /// the intersection point closest to a point far beyond that end, or null if there is none.
        /// </summary>
        /// <param name="wall0"></param>
        /// <param name="wallEnd0"></param>
        /// <param name="wall0Profile"></param>
        /// <returns></returns>
        public static XYZ GetWallEndIntersectionWithItself(this Wall wall0, int wallEnd0, HostObjectProfileInLayer wall0Profile) {
            try {
                Curve lc0 = wall0.GetLocationCurveCurve();
                Curve testLine = GetTestLine(wall0, wallEnd0, wall0Profile, lc0);
                var faces = new List<Face>();
                List<XYZ> pts = IntersectionUtils.FindIntersectionsMethod(testLine, wall0, ref faces);
                if (pts != null && pts.Count > 0) {
                    // tstP lies beyond the chosen end, 500 times the GetVector result between the
                    // two end points, so ordering by distance to it selects one hit from that side
                    // of the wall.
                    XYZ tstP = CurveUtils.GetEndPoint(lc0, wallEnd0) + VectorUtils.GetVector(CurveUtils.GetEndPoint(lc0, (wallEnd0 + 1) % 2), 
                        CurveUtils.GetEndPoint(lc0, wallEnd0)) * 500d;
                    // Only the single nearest point is returned; the faces collected by the
                    // intersection call are not used here.
                    return pts.OrderBy(x => tstP.DistanceTo(x)).ToList().First();
                }
            } catch {
                ;
            }
            return null;
        }

        /// <summary>
        /// Returns testLine projected onto a horizontal plane at a chosen height, then made
        /// unbound. If projection fails or no height is found, it returns the unbound copy made at
        /// the start. The plane's normal is Z, so only the Z of its origin matters, and the wallEnd
        /// choice of XY does not change the result.
        /// </summary>
        private static Curve GetTestLine(Wall wall, int wallEnd, HostObjectProfileInLayer wall0Profile, Curve testLine, 
            Curve lcOfTestWall = null) {
            Curve cView = CurveUtils.MakeUnbound(testLine);
            try {
                // An unattached bottom uses the base Z from lcOfTestWall, which falls back to
                // testLine itself. An attached bottom uses the start Z of the profile's first
                // curve, or else the wall's lowest point along -Z.
                if (!wall.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_BOTTOM_IS_ATTACHED)) {
                    if (lcOfTestWall == null) {
                        lcOfTestWall = testLine;
                    }
                    cView = ProjectionUtils.CurveProjectionOnPlane(testLine, PlaneUtils.NewPlane(XYZ.BasisZ, 
                        PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(testLine, wallEnd), 
                        GetWallBottomZ(wall, lcOfTestWall))));
                }
                else if (wall0Profile != null) {
                    cView = ProjectionUtils.CurveProjectionOnPlane(testLine, PlaneUtils.NewPlane(XYZ.BasisZ, 
                        PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(testLine, wallEnd), CurveUtils.GetEndPoint(wall0Profile.Profile[0], 0).Z)));
                }
                else {
                    XYZ pp = wall.GetMostDistantPointOfElement(XYZ.BasisZ.Negate());
                    if (pp != null) {
                        cView = ProjectionUtils.CurveProjectionOnPlane(testLine, PlaneUtils.NewPlane(XYZ.BasisZ, 
                            PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(testLine, wallEnd), pp.Z)));
                    }
                }
                // An unbound curve extends past its end points, so face intersection tests can
                // find walls lying just beyond the wall end.
                cView.MakeUnbound();
            } catch {
                ;
            }
            return cView;
        }
    }
}
