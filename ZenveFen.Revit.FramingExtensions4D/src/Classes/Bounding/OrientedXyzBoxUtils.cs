/*
 * Builds oriented boxes in model space that mark the parts of a wall frame where framing must be
 * kept out or treated specially: openings and the members of joined openings, top-profile ridges,
 * wall ends and T-joins. It also tests beam lines against lists of these boxes. The box builders
 * read one set of frame vectors from the TotalFrame's CommonWallFrameInfo (start-to-end direction,
 * normal, bottom-to-top) and push corner points along them. The distances come from family symbol
 * sizes (GetB, GetH), from the end type's stud counts, or from the extent of beams already placed.
 * GetBoxesFromElements instead gathers boxes filled with those placed beams, one group after
 * another. Most methods catch every exception and return what they hold at that moment (a list
 * built so far, null, a zero-size box, 0 or false), so a failure shows up as a missing or empty
 * box rather than an exception.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using ZenveFen.Geometry;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.Exceptions;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding {
    /// <summary>
    /// Stateless helpers: every method is static and only works on the arguments it is given, so
    /// calls can be made in any order.
    /// </summary>
    public static class OrientedXyzBoxUtils {
        /// <summary>
        /// Generates the <see cref="OrientedXYZBox"/>'s according to Opening Bounding Boxes.
        /// <para></para>
        /// </summary>
        /// <param name="calculateRealBoxHeight">If set to true, the real heights of the sill and the header are computed.
        /// The default value is <c> false</c>. Note that computing the real bounding box increases framing time.</param>
        /// <param name="calculateRealBoxWidthPredicate">Decides per opening whether the real box width is computed. 
        /// If null, <paramref name="calculateRealBoxWidth"/> is used for every opening.</param>
        public static List<OrientedXYZBox> GetOpeningBoxes(this TotalFrame frame, Document doc,  bool calculateRealBoxHeight = false,bool calculateRealBoxWidth = true, bool getJoinedAsSeparate = false, bool addWidthTolerance = true, Predicate<FrameOpening> calculateRealBoxWidthPredicate = null) {
            // Stays empty when the frame has no openings; because the catch sits outside the loop,
            // an exception keeps the boxes already added and skips the remaining openings.
            var result = new List<OrientedXYZBox>();
            try {
                if (frame.HasFrameOpenings()) {
                    var directionWallStartToEnd = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();//cannot use line because line can be reversed.
                    // The three vectors are read once and shared by every opening, so all boxes in
                    // the result use the same orientation.
                    var boxFacingDirection = frame.CommonWallFrameInfo.FrameV.Normal;
                    var bottomToTopDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                    // A fixed value of 1 that is passed unchanged to every GetOpeningBox call.
                    int boxWidthInFeets = 1; //will be extended with real size Dimensions if initialized as true.
                    // The lambda captures the calculateRealBoxWidth variable itself. The loop
                    // writes back the value the lambda just returned, so with no predicate the
                    // flag keeps its passed value for every opening.
                    if (calculateRealBoxWidthPredicate==null) calculateRealBoxWidthPredicate =
                        fOp => calculateRealBoxWidth;


                    foreach (var fOpening in frame.FrameOpenings) {
                        // With a supplied predicate, the parameter is overwritten for each
                        // opening, so every opening is built with the flag the predicate returned
                        // for that opening alone.
                        calculateRealBoxWidth = calculateRealBoxWidthPredicate(fOpening);

                        // Only when getJoinedAsSeparate is set does a joined opening become one
                        // PolygonBoxXYZ per member opening. AddRange accepts that list because
                        // PolygonBoxXYZ must derive from OrientedXYZBox. Otherwise every opening,
                        // joined or not, gives exactly one box.
                        if (getJoinedAsSeparate && fOpening.IsJoinedOpening()) result.AddRange(
                            GetJoinedOpeningBoxesAsSeparate(
                                calculateRealBoxHeight,
                                calculateRealBoxWidth, 
                                fOpening, doc,
                                directionWallStartToEnd,
                                boxFacingDirection, bottomToTopDirection, 
                                frame));
                        else
                            result.Add(fOpening.GetOpeningBox(frame, doc, directionWallStartToEnd, boxWidthInFeets, boxFacingDirection,
                                bottomToTopDirection, calculateRealBoxHeight, calculateRealBoxWidth, addWidthTolerance));
                    }
                }
            }
            catch {
            }
            return result;
        }

        /// <summary>
        /// Orientations of beams will be incorrect in elevations !!!!!
        /// </summary>
        /// <param name="calculateRealBoxHeight"></param>
        /// <param name="calculateRealBoxWidth"></param>
        /// <param name="fOpenining"></param>
        /// <param name="doc"></param>
        /// <param name="direction"></param>
        /// <param name="boxFacingDirection"></param>
        /// <param name="bottomToTopDirection"></param>
        /// <param name="totalWallFrame"></param>
        public static List<PolygonBoxXYZ> GetJoinedOpeningBoxesAsSeparate(bool calculateRealBoxHeight, bool calculateRealBoxWidth, FrameOpening fOpenining, Document doc, XYZ direction,
            XYZ boxFacingDirection, XYZ bottomToTopDirection, TotalFrame totalWallFrame) {

            // One entry per opening in the join, in the order of OpeningsInJoin.
            List<PolygonBoxXYZ> result = new List<PolygonBoxXYZ>();
            try {
                
                var joinedOpening = fOpenining.JoinedOpening;
                // The catch is outside this loop, so an exception on one member opening returns
                // the boxes of the earlier members and drops the rest.
                foreach (var openingInJoin in joinedOpening.OpeningsInJoin) {
                    XYZ boxStartPoint;
                    XYZ boxEndPoint;
                    // Gives the two corner points of this member opening in model coordinates,
                    // laid out with the shared frame vectors.
                    openingInJoin.GetThisBoxPointsInModel(totalWallFrame, doc, direction, boxFacingDirection, bottomToTopDirection, out boxStartPoint, out boxEndPoint);

                    var openingStartPoint = boxStartPoint;
                    var openingEndPoint = boxEndPoint;
                    // The start corner moves against BottomToTop by the bottom offset, and the end
                    // corner moves along it by the top offset. For example, a bottom offset of 0.5
                    // moves the start point 0.5 ft down the wall plane.
                    openingStartPoint += (bottomToTopDirection.Negate()) * openingInJoin.GetBottomOffset(true);
                    openingEndPoint += (bottomToTopDirection) * openingInJoin.GetTopOffset(true);
                    
                    // Stay 0 unless real heights are calculated. They are also handed to the
                    // sloped-profile call below, so both the rectangular and the sloped box grow
                    // by the same amounts.
                    double headerHeight = 0;
                    double sillHeight = 0;
                    if (calculateRealBoxHeight) {
                        // A failure while finding or measuring the header or sill is swallowed
                        // here. The box is still built with whatever offsets were applied before
                        // the failure.
                        try {
                            var header = joinedOpening.GetHeaderByOpening(openingInJoin.OpeningInfo.OpeningUID);
                            var sill = joinedOpening.GetSillByOpening(openingInJoin.OpeningInfo.OpeningUID);
                            // The header raises the end corner and the sill lowers the start
                            // corner. With a header height of 0.8, the end point moves 0.8 ft
                            // along BottomToTop.
                            if (header != null) {
                                headerHeight = header.GetHeaderHeight();
                                openingEndPoint += (bottomToTopDirection) * headerHeight;
                            }
                            if (sill != null) {
                                sillHeight = sill.GetSillHeight();
                                openingStartPoint += (bottomToTopDirection.Negate()) * sillHeight;
                            }
                        }
                        catch {
                            
                        }
                    }
                    // Widens the box by the left side width before the start corner and the right
                    // side width past the end corner, measured along the wall direction that the
                    // caller passed in.
                    if (calculateRealBoxWidth) {
                        openingStartPoint += (direction.Negate()) *
                        joinedOpening.GetOpeningSideWidth(openingInJoin.OpeningInfo.OpeningUID, doc, FrameSide.Left, totalWallFrame);
                        openingEndPoint += (direction) *
                                             joinedOpening.GetOpeningSideWidth(openingInJoin.OpeningInfo.OpeningUID, doc, FrameSide.Right, totalWallFrame);
                    }
                    
                    // A rectangular box from the two corners, with the same pair of points given
                    // for both corner pairs.
                    var box = new PolygonBoxXYZ(openingStartPoint, openingEndPoint, openingStartPoint, 
                        openingEndPoint, boxFacingDirection, direction);

                    var frameVectors = totalWallFrame.CommonWallFrameInfo.FrameV;
                    // Both checks use the same frame vectors as the box, so slope is judged in the
                    // wall plane.
                    var topSloped=openingInJoin.OpeningInfo.OpeningTopIsSloped(frameVectors);
                    var bottomSloped=openingInJoin.OpeningInfo.OpeningBottomIsSloped(frameVectors);

                    // A sloped top or bottom replaces the rectangle with a polygon box built from
                    // the opening's offset profile curves. The corners computed above are kept
                    // alongside the curves.
                    if (topSloped || bottomSloped) {
                        var profileModelOfOpening = openingInJoin.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(openingInJoin, frameVectors, calculateRealBoxHeight, headerHeight,
                            sillHeight, bottomSloped, topSloped);

                        box = new PolygonBoxXYZ(profileModelOfOpening.AllCurves, 
                            frameVectors.LeftToRight, frameVectors.BottomToTop, openingStartPoint, openingEndPoint, openingStartPoint, openingEndPoint, boxFacingDirection, direction);
                    }
                    // Stamping the UID lets the Curve overload of IsLineIntersectingBoxes report
                    // which opening a curve hit.
                    box.OpeningUID = openingInJoin.OpeningInfo.OpeningUID;
                    result.Add(box);
                }
            }
            catch {
            }
            return result;
        }

        /// <summary>
        /// Makes one box per top-profile node that has a ridge, using the direction and facing
        /// vectors the caller supplies.
        /// </summary>
        public static List<OrientedXYZBox> GetRidgeBoxes(Document doc,
            List<TopProfileNode> topProfileNodes, XYZ direction, XYZ boxFacingDirection, FramingHost frameHost ) {
            var result = new List<OrientedXYZBox>();
            try {
                // A null or empty node list returns an empty list.
                if (topProfileNodes!=null && topProfileNodes.Count > 0) {
                    foreach (var node in topProfileNodes) {
                        // Nodes without a Ridge give null through the null-conditional call and
                        // are skipped; 0.01 is passed through as the width argument.
                        var box = node.Ridge?.GetOpeningBox(doc, direction, 0.01, boxFacingDirection,frameHost);
                        if (box != null) {
                            result.Add(box);
                        }
                    }
                }
            }
            catch {
                // ignored
            }
            return result;
        }

        /// <summary>
        /// Makes one box per non-null wall end segment; segments whose box comes back null are left
        /// out.
        /// </summary>
        public static List<OrientedXYZBox> GetWallEndBoxes(Document doc, Wall wall, List<EndFrameSegment> wallSides, TotalFrame frame, HostObjectProfileInLayer frameHostProfile) {
            var result = new List<OrientedXYZBox>();
            try {
                if (wallSides!=null) {
                    foreach (var side in wallSides) {
                        if (side != null) {
                            // The framing symbol is resolved for each side from the host profile,
                            // so the left and right ends can size their boxes from different stud
                            // types.
                            var box = GetWallEndBox(doc, wall, side, frame, side.GetWallEndFramingSymbol(doc, frameHostProfile, frame));
                            if (box != null) result.Add(box);
                        }
                    }
                }
            }
            catch (Exception) {
                
            }
            
            return result;
        }

        /// <summary>
        /// Places a box at one wall end so that it reaches from the end's profile curve into the
        /// wall by the end-zone width. Returns null if anything fails.
        /// </summary>
        private static OrientedXYZBox GetWallEndBox
            (Document doc, Wall wall, EndFrameSegment segment, TotalFrame frame,  FamilySymbol fs) {
            OrientedXYZBox box = null;
            try {
                // The end-zone width along the wall; beamWidth is the stud's B dimension.
                var width = GetWallEndWidth(wall, segment , fs, frame.CommonWallFrameInfo.FrameV , wall.Document);
                var beamWidth = fs.GetB();
                
                // The left end uses the start-to-end direction and the right end uses
                // end-to-start, so GetBox extends each box from its end into the wall.
                if (segment.Side == FrameSide.Left) {
                    // Both corner points move outward, against the wall direction, by half the
                    // beam width less the frame's side offset. For beamWidth 0.15 and offset 0.025
                    // that is 0.05 ft outward before the width is added.
                    var frameSideOffsetFromCore =  frame.GetSideOffset(FrameSide.Left);
                    var directionWall = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    box = GetBox(doc, directionWall, segment.ProfileCurve.GetStartPoint() +
                        directionWall.Negate()*(beamWidth/2-frameSideOffsetFromCore), segment.ProfileCurve.GetEndPoint() + directionWall.Negate() * (beamWidth / 2 - frameSideOffsetFromCore), width, wall.Width,
                    wall.GetWallNormal(false));
                } else {
                    var frameSideOffsetFromCore =  frame.GetSideOffset(FrameSide.Right);
                    var directionWall = frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                    box = GetBox(doc, directionWall, segment.ProfileCurve.GetStartPoint() +
                                                     directionWall.Negate() * (beamWidth / 2-frameSideOffsetFromCore), segment.ProfileCurve.GetEndPoint()+ directionWall.Negate() * (beamWidth / 2 - frameSideOffsetFromCore), width, wall.Width, wall.GetWallNormal(false));
                }
            }
            catch {
                // ignored
            }
            return box;
        }

        /// <summary>
        /// Builds a box whose points run from startPoint to endPoint + direction * width along the
        /// wall, and reach wallWidth to either side across it.
        /// </summary>
        public static OrientedXYZBox GetBox(Document doc, XYZ direction, XYZ startPoint, XYZ endPoint, double width, double wallWidth, XYZ boxFacingDirection) {
            // Starts as a zero-size box at the origin, which is what comes back if building the
            // real box throws, so the result is never null.
            var myBox = new OrientedXYZBox(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero,boxFacingDirection, direction);
            try {
                var myWidth = width;
                var dir = direction; //MUST BE STARTING POINT TO END POINT!
                // Crossing with BasisZ gives a horizontal vector across the wall. It has unit
                // length only when dir is a horizontal unit vector, and it is zero when dir is
                // vertical.
                var perp = dir.CrossProduct(XYZ.BasisZ);
                // Each pair (point1, point2) and (point3, point4) joins opposite corners. For dir
                // (1,0,0), start (0,0,0), end (0,0,10), width 0.5 and wallWidth 0.3: perp is
                // (0,-1,0), point1 is (0,-0.3,0), point2 is (0.5,0.3,10), point3 is (0,0.3,0) and
                // point4 is (0.5,-0.3,10).
                var point1 = startPoint.Add(perp * wallWidth);
                var point2 = endPoint.Add(dir * myWidth).Add(perp.Negate() * wallWidth);

                var point3 = startPoint.Add(perp.Negate() * wallWidth);
                var point4 = endPoint.Add(dir * myWidth).Add(perp * wallWidth);
                
                myBox = new OrientedXYZBox(point1, point2, point3, point4,boxFacingDirection, direction);
            }
            catch {
                // ignored
            }
            return myBox;
        }


        /// <summary>
        /// Adds a small tolerance to the width and builds a box centred on the join line.
        /// </summary>
        public static OrientedXYZBox GetBoxTJoin(Document doc, XYZ direction, XYZ startPoint, XYZ endPoint, double width, double wallWidth, XYZ boxFacingDirection) {
            // Starts as a zero-size box at the origin, which is what comes back if building the
            // real box throws.
            var myBox = new OrientedXYZBox(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, boxFacingDirection, direction);
            try {
                var myWidth = width;
                // Half of the widened width goes on each side of the segment. Width 0.5 becomes
                // 0.501, so the box reaches 0.2505 ft before the start point and past the end
                // point along dir, and wallWidth to either side across the wall.
                myWidth += 0.001;
                var dir = direction;
                var perp = dir.CrossProduct(XYZ.BasisZ);
                var point1 = startPoint.Add(dir.Negate()*(myWidth/2.0000000)).Add(perp*wallWidth);
                var point2 = endPoint.Add(dir * (myWidth / 2.0000000 )).Add(perp.Negate() * wallWidth);

                var point3 = startPoint.Add(dir.Negate() * (myWidth / 2.0000000)).Add(perp.Negate() * wallWidth  );
                var point4 = endPoint.Add(dir * (myWidth / 2.0000000)).Add(perp * wallWidth );

                myBox = new OrientedXYZBox(point1, point2, point3, point4,  boxFacingDirection, direction);
            }
            catch {
                // ignored
            }
            return myBox;
        }
        /// <summary>
        /// Creates the T-join boxes (gap boxes for T-joins with a layer gap).
        /// </summary>
        /// <param name="tJoinManager"></param>
        /// <param name="totalWallFrame"></param>
        /// <param name="currentLayerWidth"></param>
        /// <param name="doc"></param>
        /// <param name="wall"></param>
        /// <returns></returns>
        internal static List<OrientedXYZBox> GetTJoinBoxes(Document doc, Wall wall, TJoinManager tJoinManager, TotalFrame totalWallFrame, double currentLayerWidth) {
            // Collects one box per non-null T-join; a null or empty join list gives an empty
            // result.
            var result = new List<OrientedXYZBox>();
            try {
                if (tJoinManager?.TJoins != null && tJoinManager.TJoins.Count > 0) {
                    foreach (var tJoin in tJoinManager.TJoins) {
                        if (tJoin != null) {

                            // Joins whose box comes back null are skipped and do not stop the
                            // loop.
                            var box = GetTJoinBox(doc, wall, tJoin, totalWallFrame);
                            if (box != null) {
                                result.Add(box);
                            }
                        }
                    }
                }
            }
            catch (Exception) {

            }

            return result;
        }

        /// <summary>
        /// Returns the gap box for joins with a layer gap; otherwise a box centred on the join's
        /// center segment. Returns null when an exception occurs.
        /// </summary>
        private static OrientedXYZBox GetTJoinBox(Document doc, Wall wall, TJoinInfo tJoin, TotalFrame totalWallFrame) {
            OrientedXYZBox box = null;
            try {
                //T-Joint gap's only
                if (tJoin.LayerGap!=null) {
                    // With a layer gap, the box comes from the gap itself and no beam width is
                    // measured.
                    box = SplitPlateUtilities.GetGapBox(wall.GetWallNormal(false), totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), tJoin.LayerGap);
                    return box;
                }

                
                // Non-zero only for custom joins measured from real beams. Otherwise it is 0, and
                // the box is just the center segment widened by the 0.001 tolerance.
                var width = GetTJoinWidth(wall, tJoin, totalWallFrame.CommonWallFrameInfo.FrameV);
                var directionWall = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                box = GetBoxTJoin(doc, directionWall, tJoin.CenterSegment.ProfileCurve.GetStartPoint(),
                    tJoin.CenterSegment.ProfileCurve.GetEndPoint(), width, wall.Width,
                    wall.GetWallNormal(false));
                
            }
            catch (Exception) {
                
            }
            return box;
        }

        /// <summary>
        /// Gets the width of the end from stud centerline to stud centerline).Override for T joins and C joins. Returns 0 if exception happens.
        /// </summary>
        /// <param name="segment">segment wall end</param>
        /// <param name="fs">Beam</param>
        /// <param name="doc">Document</param>
        /// <param name="fv">Frame vectors</param>
        /// <param name="wall">the end connecting wall</param>
        public static double GetWallEndWidth(Wall wall, EndFrameSegment segment, FamilySymbol fs, FrameVectorBase fv, Document doc) {
            // The width is summed step by step. The catch returns what has been added so far, so
            // an exception part-way gives a partial sum rather than 0.
            double width = 0;
            try {
                // Custom joins are measured from the beams actually placed at the end, skipping
                // the stud-count arithmetic below.
                if (FrameEndTypeUtils.IsCustomJoin(segment.EndType)) {
                    return GetEndWidthFromRealBeams(segment, doc, fv);
                }
                // A null segment or profile curve leaves the width at 0.
                if (segment?.ProfileCurve != null) {
                    // B is used as the stud width along the wall and H as the stud depth for
                    // blocks.
                    var studsWidth = fs.GetB();
                    var studsDepth = fs.GetH();
                    
                    // These five end types use the fixed formulas in the else branch; every other
                    // type is built up from stud counts.
                    if (segment.EndType != FrameEndType._1Y1YB1Y0X &&
                        segment.EndType != FrameEndType._1YSTB1YE0X &&
                        segment.EndType != FrameEndType._2YSDD0XSpecial &&
                        segment.EndType != FrameEndType._2YSDDD0XSpecial &&
                        segment.EndType != FrameEndType._2YSD0XSpecial) 
                        {
                        FrameSide YBeamsSideExternal;
                        // The number of studs on the first side in Y, plus on which side they sit
                        // (center, distance or other), decides how the connecting wall and offsets
                        // count.
                        var countInYDirectionFirst = FrameEndTypeUtils.GetCountInYDirectionFirstSided(segment.EndType, out YBeamsSideExternal);

                        //side is fill with horizontal pair of studs file
                        if (countInYDirectionFirst == 2 || countInYDirectionFirst == 3) {
                            // L-joins start from the connecting wall's core width. Center
                            // placement takes half a stud off. Distance placement replaces the sum
                            // with offset + count * stud width; for offset 0.2, two studs of 0.15
                            // give 0.5 ft.
                            if (segment.JoinType.IsLJoin()) {
                                int wallEnd = segment.GetWallEnd(wall);
                                Wall wallConnected;
                                //find other wall
                                wall.GetVectorOfConnectingWall(wallEnd, studsWidth, out wallConnected);
                                // If no connecting wall is found at this end, nothing is added for
                                // it.
                                if (wallConnected != null) {
                                    double connectingWallWidth;
                                    wallConnected.GetCoreLayerCurve(out connectingWallWidth);
                                    width += connectingWallWidth; //core layer only
                                    
                                    //Dont forget to update the beams if offsetting by distance will be used.
                                    if (YBeamsSideExternal == FrameSide.Center) {
                                        width -= studsWidth / 2;
                                    }
                                    else if (YBeamsSideExternal == FrameSide.Distance) {
                                        width = segment.GetSideStudOffset() + (countInYDirectionFirst * studsWidth);
                                        //For pair of horizontal studs. In case if measured from wall end outer side, block should be extended to fit the width of second stud.
                                        if (segment.EndType == FrameEndType._3YSDD0X ||
                                            segment.EndType == FrameEndType._4YSDD0X) {
                                            width += segment.GetSideStudOffsetSecond();
                                        }
                                    }
                                }
                            }
                            else if (segment.JoinType.IsFJoin()) {
                                if (YBeamsSideExternal == FrameSide.Distance) {
                                    width = segment.GetSideStudOffset() + (countInYDirectionFirst * studsWidth);
                                    //For pair of horizontal studs. In case if measured from wall end outer side, block should be extended to fit the width of second stud.
                                    if (segment.EndType == FrameEndType._3YSDD0X ||
                                        segment.EndType == FrameEndType._4YSDD0X) {
                                        width += segment.GetSideStudOffsetSecond();
                                    }
                                }
                            }
                        }

                        // The external Y studs count only at L-joins.
                        int countInYDirectionFirstExternal = FrameEndTypeUtils.GetCountInYDirectionFirstExternal(segment.EndType);
                        //Add full width of one stud seted by the user in parameter as 
                        //horizontal studs willl change the bound box only for 2222B case. 
                        if (countInYDirectionFirstExternal > 0 && segment.JoinType.IsLJoin()) {
                            width += countInYDirectionFirstExternal * studsWidth;
                        }

                        //increase dimension for studs which are placed inside 
                        if (countInYDirectionFirst < 1) {
                            int countInYDirectionFirstInner = FrameEndTypeUtils.GetCountInYDirectionFirst(segment.EndType);
                            width += countInYDirectionFirstInner * studsWidth;
                        }

                        //increase dimension for studs which are placed inside 
                        //if weren't increased yet by 0X or meausrement logic (B)
                        width += FrameEndTypeUtils.GetCountInYDirectionLast(segment.EndType) * studsWidth;

                        FrameSide xSideBeamsExternal;
                        // Returns how many blocks lie in X and on which side, which decides
                        // whether their depth is kept.
                        var countInXDirection = FrameEndTypeUtils.GetCountAndSindeInXDirection(segment.EndType,
                            out xSideBeamsExternal);
                        //Add blocks
                        if (countInXDirection > 0) {
                            // ExternalAutomatic takes the depth back off but never lets the width
                            // fall below one depth. For width 0.1 and depth 0.3 the sum goes 0.4,
                            // then 0.1, then is clamped to 0.3.
                            width += studsDepth;
                            //For situation when wall does not have the right join type, in proper profiled wall current case will never occur
                            if (xSideBeamsExternal == FrameSide.ExternalAutomatic) {
                                width -= studsDepth;
                                if (width < studsDepth) {
                                    width = studsDepth;
                                }
                            }

                            // Here the whole sum is replaced by the connecting wall's core width
                            // plus half a stud depth. A core of 0.5 and depth 0.3 give 0.65. If no
                            // connecting wall is found, the sum is kept.
                            if (xSideBeamsExternal == FrameSide.AutomaticSideAndExternalHorizontalCenter) {
                                int wallEnd = segment.GetWallEnd(wall);
                                Wall wallConnected;
                                //find other wall
                                wall.GetVectorOfConnectingWall(wallEnd, studsWidth, out wallConnected);
                                if (wallConnected != null) {
                                    double connectingWallWidth;
                                    wallConnected.GetCoreLayerCurve(out connectingWallWidth);
                                    width += connectingWallWidth - width + (studsDepth / 2);
                                }
                            }
                        }
                    }
                    else {
                        // Fixed widths: three studs for _1Y1YB1Y0X and two for _1YSTB1YE0X.
                        if (segment.EndType == FrameEndType._1Y1YB1Y0X) {
                            width += studsWidth;
                            width += studsWidth;
                            width += studsWidth;
                        }
                        if (segment.EndType == FrameEndType._1YSTB1YE0X) {
                            width += studsWidth;
                            width += studsWidth;
                        }
                        // The remaining special types take a side offset plus one stud width: the
                        // second-side offset for _2YSDD0XSpecial and the first-side offset for the
                        // other two.
                        if (segment.EndType == FrameEndType._2YSDD0XSpecial) {
                            width += (((Math.Max(segment.GetSideStudOffsetSecond(), segment.GetSideStudOffsetSecond()))) + studsWidth);
                        }
                        if (segment.EndType == FrameEndType._2YSDDD0XSpecial) {
                            width += (segment.GetSideStudOffset() + studsWidth);
                        }
                        if (segment.EndType == FrameEndType._2YSD0XSpecial) {
                            width += (segment.GetSideStudOffset() + studsWidth);
                        }
                    }
                    
                }
            }
            catch {
                // ignored
            }

            // For widths built from stud counts, a segment of any other type with no matching case
            // keeps whatever it has summed, possibly 0.
            return width;
        }

        /// <summary>
        /// Measures the box around the beams placed at this wall end along the frame's
        /// left-to-right vector. A null box or any exception gives 0.
        /// </summary>
        private static double GetEndWidthFromRealBeams(EndFrameSegment segment, Document doc, FrameVectorBase fv) {
            double endWidth = 0;
            
            try {
                OrientedBoundingBoxFromElements boundingBox = OrientedBoundingBoxFromElements.GetWallEndBoxFromElements(
                   segment, doc, fv);

                if (boundingBox != null) {

                    return boundingBox.GetDistanceInVector(fv.LeftToRight);
                }
            }
            catch {
                
            }
            return 0;
        }

        /// <summary>
        /// Same measurement for the beams of a T-join: the extent of their bounding box along
        /// left-to-right, or 0.
        /// </summary>
        private static double GetTJoinWidthFromRealBeams(TJoinInfo tJoinInfo, Document doc, FrameVectorBase fv) {
            double endWidth = 0;

            try {
                OrientedBoundingBoxFromElements boundingBox = OrientedBoundingBoxFromElements.GetBoxFromElements(
                    tJoinInfo, doc, fv);

                if (boundingBox != null) {
                    return boundingBox.GetDistanceInVector(fv.LeftToRight);
                }
            }
            catch {

            }
            return 0;
        }

        /// <summary>
        /// Only custom joins that have a center segment with a profile curve are measured. Every
        /// other case, and any exception, returns 0.
        /// </summary>
        private static double GetTJoinWidth(Wall wall, TJoinInfo tJoinInfo, FrameVectorBase fv) {
            double width = 0;
            try {
                if (tJoinInfo != null && tJoinInfo.CenterSegment != null &&
                    tJoinInfo.CenterSegment.ProfileCurve != null && tJoinInfo.JoinType.IsCustomJoin()) {

                    return GetTJoinWidthFromRealBeams(tJoinInfo, wall.Document, fv);
                }
            }
            catch {
                // ignored
            }
            return width;
        }

        /// <summary>
        /// Checks whether the box is intersected either by:
        /// specified line
        /// facing line according to study intial vector
        /// cut off line
        /// </summary>
        public static bool IsLineIntersectingBoxes(this Line line, List<OrientedXYZBox> boxes, FamilySymbol fs , XYZ desiredFacingOrienatation, bool includeIntersectionsOnEdge = false) {
            // The four extra lines are only built when there are boxes to test.
            Line facingLine, cutOffsetLine, sideLine1, sideLine2;
            bool success = false;
            try {    
                // A null or empty box list returns false before any beam lines are made.
                if (boxes!=null && boxes.Count>0) {
                    GetBeamLines(line, fs, desiredFacingOrienatation, out facingLine, out cutOffsetLine, out sideLine1, out sideLine2);

                    // Any stops at the first box that one of the five lines crosses.
                    success = boxes.Any(box => IsIntersectingBox(box, line, facingLine, cutOffsetLine, sideLine1, sideLine2,
                        includeIntersectionsOnEdge));
                }

            }
            catch {
                // ignored
            }
            return success;
        }

        /// <summary>
        /// Builds the lines that stand in for a beam's body: the facing and cut-off lines, plus two
        /// copies of the axis shifted to either side. It has no catch, so failures reach the
        /// caller.
        /// </summary>
        public static void GetBeamLines(Line line, FamilySymbol fs, XYZ desiredFacingOrienatation, out Line facingLine, out Line cutOffsetLine,
            out Line sideLine1,
            out Line sideLine2) {
            BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(fs, desiredFacingOrienatation, line, out facingLine, out cutOffsetLine);

            // The side vector is perpendicular to both the beam axis and the facing direction.
            var beamVector = ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(line);

            var sideVector = beamVector.CrossProduct(desiredFacingOrienatation);
            var beamHeight = fs.GetH();
            // The side lines sit half the H dimension away from the axis. With H = 0.3 each is
            // offset 0.15 ft, so together they bound the beam's height.
            sideLine1 = LineUtils.MoveLine(line, sideVector*beamHeight/2);
            sideLine2 = LineUtils.MoveLine(line, sideVector.Negate() * beamHeight / 2);
        }

        public static bool IsIntersectingBox(OrientedXYZBox box, Line line, Line facingLine, Line cutOffsetLine,
            Line sideLine1, Line sideLine2, bool includeIntersectionsOnEdge = false) {
            // Tests the axis line first, then the facing, cut-off and the two side lines, stopping
            // at the first hit. Every test passes false as the second argument, and any exception
            // gives false.
            bool success = false;
            try {
                success = box.IsIntersecting(line, false , includeIntersectionsOnEdge);
                if (!success) {
                    success = box.IsIntersecting(facingLine, false , includeIntersectionsOnEdge);
                    if (!success) {
                        success = box.IsIntersecting(cutOffsetLine, false, includeIntersectionsOnEdge);
                    }
                    if (!success) {
                        success = box.IsIntersecting(sideLine1, false, includeIntersectionsOnEdge);
                        if (!success) success = box.IsIntersecting(sideLine2, false, includeIntersectionsOnEdge);
                    }
                }
            }
            catch {
                // ignored
            }

            return success;
        }

        /// <summary>
        /// Convenience overload that drops the UID of the box that was hit.
        /// </summary>
        public static bool IsLineIntersectingBoxes(this Curve locationCurve, List<OrientedXYZBox> openingBoxes, bool includeIntersectionsOnEdge = true) {
            string s;
            return IsLineIntersectingBoxes(locationCurve, openingBoxes, out s, includeIntersectionsOnEdge);
        }

        public static bool IsLineIntersectingBoxes(this Curve locationCurve, List<OrientedXYZBox> openingBoxes, out string intersectingOpeningUid, bool includeIntersectionsOnEdge = true) {
            
            // Stays empty when no box is hit, when either argument is null, or when a test throws.
            intersectingOpeningUid = "";

            try {
                if (openingBoxes != null && locationCurve != null) {
                    // Find returns the first hit in list order. Only that box's OpeningUID is
                    // reported, even if later boxes are also crossed.
                    var foundBox = openingBoxes.Find(x => x.IsIntersecting(locationCurve, includeIntersectionsOnEdge));
                    if (foundBox!=null) {
                        intersectingOpeningUid = foundBox.OpeningUID;
                        return true;
                    }
                }
            }
            catch {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// Uses T Join Info, Opening, Top nodes, Bottom Node data classes
        /// to return Bounding boxes with filled Beam collecions with corresponding beams. 
        /// <para></para>
        /// <para></para> There exist <see cref="OrientedBoundingBoxFromElements"/>.GetBoundingBox() that allows to create 
        /// outlines (bounding boxes) from <see cref="Element"/> collections.
        /// <para></para> E.g 
        /// (Ctrl e.g: <see cref="PreFrameEndsBeamLayoutBuilder"/>)
        /// <para></para>
        /// </summary>
        /// <param name="frame">The Wall/Floor/Roof</param>
        /// <param name="doc">The document</param>
        /// <param name="currentLayerWidth">The width of the current layer </param>
        /// <param name="addOpeningBeamsAsSeparateBoxes">It was used boxes colide for joined openingds</param>
        public static List<OrientedBoundingBoxFromElements > GetBoxesFromElements( TotalFrame frame, Document doc, double currentLayerWidth, bool addOpeningBeamsAsSeparateBoxes = false, bool addWidthTolerance = true) {
            // Inits the return box
            var result = new List<OrientedBoundingBoxFromElements>();
            // Elevations and Fasades Split
            result.AddRange(OrientedBoundingBoxFromElements.GetWallEndBoxes(frame,doc));
            
            //reference system

            //----------T-Joins

            var frameNormal = frame.CommonWallFrameInfo.FrameV.Normal;
            // Wall-end boxes come first in the result, followed by T-join, top-node, bottom-node
            // and opening boxes. Every box uses the frame's normal, left-to-right and
            // bottom-to-top axes.
            var frameLeftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            var frameBottomToTop = frame.CommonWallFrameInfo.FrameV.BottomToTop;



            // T-joins whose center segment has no beams manager are skipped.
            if (frame.TJoinsManger?.TJoins != null) {
    
                foreach (var tJoin in frame.TJoinsManger.TJoins) {

                    // --------------- Center Beam Check --------------
                    
                    // If No center beam means a no t join at all, split wouldnt be determined!
                    if (tJoin.CenterSegment?.ProfileCurve?.FramingBeamsMngr != null) {
                        // This try is inside the loop, so a failing T-join is left out and the
                        // remaining joins are still processed.
                        try {

                            var tJoinBox = new OrientedBoundingBoxFromElements(
                                frameNormal, frameLeftToRight, frameBottomToTop );
                            var tJoinCenterBeams =  tJoin.CenterSegment.GetAllBeams(doc);
                            tJoinBox.Add(tJoinCenterBeams, false);
                            
                            // simple solution is to  add a beam in some location and it would be used normal projection
                            if (tJoinCenterBeams.Any()) {
                                // The start point of the first center beam's location curve is
                                // projected onto the plane through the segment start with the
                                // frame normal. It is then added together with the current layer
                                // width.
                                var tJoinBottomRelativePoint =
                                    CurveUtils.GetEndPoint(
                                        LocationUtils.GetLocationCurveCurveAsCopy(tJoinCenterBeams.FirstOrDefault()), 0);
                                var pjPoint = 
                                    ProjectionUtils.PointProjectionOnPlane(
                                        PlaneUtils.NewPlane(frameNormal, tJoin.CenterSegment.ProfileCurve.GetStartPoint() ) ,
                                        tJoinBottomRelativePoint);
                                tJoinBox.Add(pjPoint, frameNormal, frameLeftToRight, currentLayerWidth);
                            }
                            
                            
                            

                            result.Add(tJoinBox);
                        }
                        catch {
                            // ignored
                        }
                    }

                }
            }


            // -------------- Wall Top Profile Ridges/nodes ---------------

            try {
                // One try covers the whole loop, so an exception drops the remaining top nodes.
                // The bottom nodes and openings below are still processed.
                if (frame.TopProfileNodes != null) {
                    foreach (var profileNode in frame.TopProfileNodes) {
                        if (profileNode?.Ridge?.ProfileCurve != null) {
                            var box = new OrientedBoundingBoxFromElements(
                                frameNormal, frameLeftToRight, frameBottomToTop);
                            // Ridge beams are added with the flag set to true, as are the single
                            // beams of separate opening boxes; T-join center beams and joint
                            // opening beams use false.
                            box.Add(profileNode.Ridge.GetAllBeams(doc), true);
                            result.Add(box);
                        }
                    }
                }
            }
            catch {
                // ignored
            }

            // -------------- Wall Bottom Profile Ridges/nodes ---------------

            try {
                // Same handling as the top nodes, applied to the bottom profile nodes.
                if (frame.BottomProfileNodes != null) {
                    foreach (var profileNode in frame.BottomProfileNodes) {
                        if (profileNode?.Ridge?.ProfileCurve != null) {
                            var box = new OrientedBoundingBoxFromElements(
                                frameNormal, frameLeftToRight, frameBottomToTop);
                            box.Add(profileNode.Ridge.GetAllBeams(doc), true);
                            result.Add(box);
                        }
                    }
                }
            }
            catch {
                // ignored
            }



            try {
                // By default each opening gives one box. It holds the opening's own geometric box
                // in members plus its king and trimmer beams. With addOpeningBeamsAsSeparateBoxes,
                // each king and trimmer beam gets a box of its own instead.
                if (frame.HasFrameOpenings()) {
                    foreach (var frameOpening in frame.FrameOpenings) {
                        
                        if (!addOpeningBeamsAsSeparateBoxes) {

                            var box = new OrientedBoundingBoxFromElements(
                                frameNormal, frameLeftToRight, frameBottomToTop);

                            // Built with a width of 1 and no real height or width. Only
                            // addWidthTolerance is passed through from the caller.
                            var openningBox = frameOpening.GetOpeningBox(frame, doc, frameLeftToRight,1, frameNormal,
                                frameBottomToTop, false, false , addWidthTolerance);

                            box.members.Add(openningBox);
                            var openingBeams = frameOpening.GetKingBeams(doc);
                            // Trimmers are appended to the list of king beams, so one Add call
                            // covers both.
                            openingBeams.AddRange(frameOpening.GetTrimerBeams(doc));

                            box.Add(openingBeams, false);

                            result.Add(box);
                        }

                        else {
                            result.AddRange(GetOpeningKingAndTrimmerSeparateBoxes(frameOpening, doc, frameNormal,
                                frameLeftToRight, frameBottomToTop));
                        }
                    }
                }
            }
            catch {
                // ignored
            }


            return result;
        }

        public static List<OrientedBoundingBoxFromElements > GetOpeningKingAndTrimmerSeparateBoxes(FrameOpening fOpening,Document doc, XYZ normal, XYZ leftToRight, XYZ bottomtoTop) {
            // A null opening gives an empty list. With no catch here, an exception reaches the
            // catch in GetBoxesFromElements, which then skips the remaining openings.
            var collection = new List<OrientedBoundingBoxFromElements>();
            if (fOpening!=null) {
                var openingBeams = fOpening.GetKingBeams(doc);
                openingBeams.AddRange(fOpening.GetTrimerBeams(doc));
                foreach (var beam in openingBeams) {
                    var box = new OrientedBoundingBoxFromElements(
                        normal, leftToRight, bottomtoTop);
                    // Each box holds exactly one beam, so neighbouring kings and trimmers keep
                    // their own bounds.
                    box.Add(new List<FamilyInstance>() {beam}, true);
                    collection.Add(box);
                }

            }
            return collection;
        }
    }
}
