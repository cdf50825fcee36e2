/*
 * Builds oriented boxes around groups of framing beams and tests whether curves or beams cross
 * them. Each added beam becomes one OrientedXYZBox in members. CalculateMergedBox folds all
 * members into mergedBox, aligned with the width, facing and top directions given at construction.
 * The static factories make such boxes from wall end segments and T-joins.
 * IsIntersectingAndCantFix checks an insert line against a list of these boxes and, when exactly
 * one box is hit, tries to shift the line clear of it along the box width direction.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding
{
    public class OrientedBoundingBoxFromElements
    {
        /// <summary>
        /// Only the value STUD_MUST_BE_PUSHED_OUT_OF_THIS_BOX is set and read here;
        /// IsIntersectingAndCantFix then pushes the line even when the pushed offset line still
        /// touches the box.
        /// </summary>
        public string Tag;
        /// <summary>
        /// These three directions are fixed per instance. The merge step expresses them in the
        /// first member's frame and sorts corner points along them.
        /// </summary>
        public XYZ boxFacingDirection;
        public XYZ boxWidthDirection;
        public XYZ boxTopDirection;
        Transform coordinates = Transform.Identity;
        /// <summary>
        /// One box per added beam or point. The first member's transform defines the frame used by
        /// CalculateMergedBox, so the order of adding matters.
        /// </summary>
        public List<OrientedXYZBox> members = new List<OrientedXYZBox>();


        double boxWidth = 0;
        double boxLength = 0;

       
        /// <summary>
        /// Null until Add(List), Add(point, ...) or AddByBeamInfo sets it; the single-beam Add does
        /// not refresh it. While it is null, the curve tests against it return false.
        /// </summary>
        public OrientedXYZBox mergedBox;
        /// <summary>
        /// Set only by GetSideBox. When null, IsIntersectingAndCantFix picks whichever side has a
        /// free offset line instead of a fixed side.
        /// </summary>
        public XYZ PushDir;

        /// <summary>
        /// The vectors are stored as given, with no normalising or perpendicularity check.
        /// </summary>
        public OrientedBoundingBoxFromElements(XYZ boxFacingDirection, XYZ boxWidthDirection, XYZ boxTopDirection)
        {
            this.boxFacingDirection = boxFacingDirection;
            this.boxWidthDirection = boxWidthDirection;
            this.boxTopDirection = boxTopDirection;
        }

        /// <summary>
        /// A null list changes nothing. Otherwise each beam is added and the merge runs once at the
        /// end, with useEndAlso also choosing the 3D merge.
        /// </summary>
        public void Add(List<FamilyInstance> beams, bool useEndAlso= false)
        {
          if (beams!= null)
            {
                foreach (var item in beams)
                {
                    Add(item, useEndAlso);
                }
                mergedBox = CalculateMergedBox(useEndAlso);
            } 
        }

      

        /// <summary>
        /// Adds a flat member centred on point and spreading facingWidth both ways along facingDir,
        /// then re-merges. Any exception is swallowed and leaves the state as it was before the
        /// failing step.
        /// </summary>
        public void Add(XYZ point, XYZ facingDir,XYZ widthDir, double facingWidth)
        {
            try
            {
                // With facingWidth 0.5 the two points lie 1.0 apart, with point at the middle.
                XYZ pP1 =  point+facingDir*facingWidth;
                XYZ pP2 = point+ facingDir.Negate()*facingWidth;
                // The same pair is passed as both point pairs, so the member has no extent across
                // facingDir.
                members.Add(new OrientedXYZBox(pP1, pP2, pP1, pP2, facingDir, widthDir, false));
                mergedBox = CalculateMergedBox(false);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one member from the beam's location curve, its face offsets and its height,
        /// without refreshing mergedBox. If any step throws, the beam is skipped silently.
        /// </summary>
        public void Add(FamilyInstance beam, bool useEndAlso=false)
        {
            try
            {
                Curve curve = beam.GetLocationCurveCurve();
                XYZ P1 = curve.GetEndPoint(0);
                XYZ P2 = curve.GetEndPoint(1);
                // h is the offset along the beam facing and t the offset against it; together they
                // give the first point pair.
                BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out double h, out double t);
                OrientedXYZBox box =null;
                double hh = FramingBeamUtils.GetH(beam);
                // The second point pair spans hh, centred on the start point, or on the end point
                // when useEndAlso is set, so that the points then reach along the whole curve.
                if (!useEndAlso)
                {
                    // When the beam faces along the box width axis (either sense), the first pair
                    // already lies on that axis, so the height is spread along the facing axis;
                    // otherwise it is spread along the width axis.
                    if (boxWidthDirection.IsVectorsEqualAnySide(beam.FacingOrientation))
                    {
                        box = new OrientedXYZBox(P1 + beam.FacingOrientation * h, P1 + beam.FacingOrientation.Negate() * t, P1 + boxFacingDirection * hh / 2, P1 + boxFacingDirection.Negate() * hh / 2, boxFacingDirection, boxWidthDirection, false);
                    }
                    else
                    {
                        box = new OrientedXYZBox(P1 + beam.FacingOrientation * h, P1 + beam.FacingOrientation.Negate() * t, P1 + boxWidthDirection * hh / 2, P1 + boxWidthDirection.Negate() * hh / 2, boxFacingDirection, boxWidthDirection, false);
                    }
                }
                else
                {
                    if (boxWidthDirection.IsVectorsEqualAnySide(beam.FacingOrientation))
                    {
                        box = new OrientedXYZBox(P1 + beam.FacingOrientation * h, P1 + beam.FacingOrientation.Negate() * t, P2 + boxFacingDirection * hh / 2, P2 + boxFacingDirection.Negate() * hh / 2, boxFacingDirection, boxWidthDirection, false);
                    }
                    else
                    {
                        box = new OrientedXYZBox(P1 + beam.FacingOrientation * h, P1 + beam.FacingOrientation.Negate() * t, P2 + boxWidthDirection * hh / 2, P2 + boxWidthDirection.Negate() * hh / 2, boxFacingDirection, boxWidthDirection, false);
                    }
                }
              
                if (beam != null)
                {
                    // The element's UniqueId is kept on the member so the box can be traced back
                    // to its beam.
                    box.ElemenUid = beam.UniqueId;
                }
                members.Add(box);


            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike Add, the box axes come from the beam itself rather than from the instance's
        /// directions, and both point pairs always use the full start-to-end layout.
        /// </summary>
        public void AddByBeamInfo(FamilyInstance beam, bool useEndAlso = false)
        {
            try
            {
                Curve curve = beam.GetLocationCurveCurve();
                XYZ P1 = curve.GetEndPoint(0);
                XYZ P2 = curve.GetEndPoint(1);
                BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out double facingOffset, out double cutOffset);
                OrientedXYZBox box = null;
                double hh = FramingBeamUtils.GetH(beam);
                XYZ facingDirection = beam.FacingOrientation;
                // Width direction is perpendicular to both the curve direction and the facing, as
                // given by the cross product.
                XYZ widthDirection=curve.GetVectorOfCurve().CrossProduct(facingDirection);
               box = new OrientedXYZBox(P1 + facingDirection * facingOffset, P1 + facingDirection.Negate() * cutOffset, P2 + widthDirection * hh / 2, P2 + widthDirection.Negate() * hh / 2, facingDirection, widthDirection, false);

                box.ElemenUid = beam.UniqueId;
                members.Add(box);
                // mergedBox is replaced by this single box and ignores any members added before.
                mergedBox = box;


            }
            catch
            {
            }
        }

        /// <summary>
        /// Tests only against mergedBox. It returns false when there is no merged box, when the
        /// curve is null, or when the test throws.
        /// </summary>
        public bool IsIntersecting(Curve curve, bool addZ=true,bool includeIntersectionsOnEdge =true)
        {
            try
            {
              if (mergedBox!=null && curve != null)
                {
                    return mergedBox.IsIntersecting(curve, addZ, includeIntersectionsOnEdge);
                }

            }
            catch
            {
            }
            return false;

        }

        /// <summary>
        /// With zeroDoesntCount a curve that only touches a box does not count; with
        /// considereInnerWidth the curve is tested against each member's own box, so the gaps
        /// between members inside the merged box do not count. addZ as in the other overload.
        /// </summary>
        public bool IsIntersecting(Curve curve, bool zeroDoesntCount, bool considereInnerWidth, bool addZ = true)
        {
            // Without the inner-width option this falls back to the merged-box test, with the
            // touch flag inverted into includeIntersectionsOnEdge.
            if (!considereInnerWidth)
            {
                return IsIntersecting(curve, addZ, !zeroDoesntCount);
            }
            // This path ignores mergedBox, so it works even before any merge has run.
            return curve != null && members.Any(m => m.IsIntersecting(curve, addZ, !zeroDoesntCount));
        }

        /// <summary>
        /// Edge contact is not counted here, unlike the default of the full overload, and the
        /// isInside result is dropped.
        /// </summary>
        public bool IsIntersecting(FamilyInstance beam, bool includeCheksInHandOrientation = false)
        {
            return IsIntersecting(beam, out bool isInside, false, includeCheksInHandOrientation);
        }

        /// <summary>
        /// A beam counts as intersecting when its location line or either of its face-offset lines
        /// crosses the merged box. It counts as inside only when all three do.
        /// </summary>
        public bool IsIntersecting(FamilyInstance beam, out bool isInside ,bool includeIntersectionsOnEdge = true, bool includeCheksInHandOrientation=false)
        {
            bool isIntersecting= false;
            isInside = false;
            try
            {
                // Height is not added to the lines, so only the plan footprint of the beam is
                // tested.
                bool addHeight = false;
                Line curve1 = beam.GetLocationCurveLineAsCopy();
                bool isIntersectingToBeamLine = IsIntersecting(curve1, addHeight, includeIntersectionsOnEdge);
                BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(beam.Symbol, beam.FacingOrientation, curve1, out Line lineInFacingDir, out Line lineInCutDir);
                bool isIntersectingToLineInFacing = IsIntersecting(lineInFacingDir, addHeight, includeIntersectionsOnEdge);
                bool isIntersectingToLineInCut = IsIntersecting(lineInCutDir, addHeight, includeIntersectionsOnEdge);
                isIntersecting = isIntersectingToBeamLine | isIntersectingToLineInFacing | isIntersectingToLineInCut;
                isInside = isIntersectingToBeamLine & isIntersectingToLineInFacing & isIntersectingToLineInCut;
                // When edge contact is excluded but the centre line crosses, the face lines are
                // retested with edges counted, so a beam whose faces lie flush on the box boundary
                // still counts as inside.
                if (isIntersectingToBeamLine && !includeIntersectionsOnEdge)
                {
                    isInside =isIntersectingToBeamLine && IsIntersecting(lineInFacingDir, addHeight, true) && IsIntersecting(lineInCutDir, addHeight, true);
                }
                // The hand-orientation lines are tried only when nothing else hit, and the loop
                // stops at the first hit. isInside is not updated by this step.
                if (!isIntersecting && includeCheksInHandOrientation)
                {
                    List<Line> lines = BeamOpenClosedFaceUtils.GetHandOrientationLines(beam, curve1);
                    foreach (Line lx in lines)
                    {
                        isIntersecting = IsIntersecting(lx, addHeight, includeIntersectionsOnEdge);
                        if (isIntersecting)
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            return isIntersecting;
        }

        /// <summary>
        /// Same three-line test as the instance overload but against one given box, without the
        /// hand-orientation step. Exceptions yield false.
        /// </summary>
        public static bool IsIntersecting(OrientedXYZBox box, FamilyInstance beam,out bool isInside, bool includeIntersectionsOnEdge = true)
        {
            bool isIntersecting = false;
            isInside = false;
            try
            {
                bool addHeight = false;
                Line curve1 = beam.GetLocationCurveLineAsCopy();
                bool isIntersectingToBeamLine = box.IsIntersecting(curve1, addHeight, includeIntersectionsOnEdge);
                BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(beam.Symbol, beam.FacingOrientation, curve1, out Line lineInFacingDir, out Line lineInCutDir);
                bool isIntersectingToLineInFacing = box.IsIntersecting(lineInFacingDir, addHeight, includeIntersectionsOnEdge);
                bool isIntersectingToLineInCut = box.IsIntersecting(lineInCutDir, addHeight, includeIntersectionsOnEdge);
                isIntersecting = isIntersectingToBeamLine | isIntersectingToLineInFacing | isIntersectingToLineInCut;
                isInside = isIntersectingToBeamLine & isIntersectingToLineInFacing & isIntersectingToLineInCut;
                if (isIntersectingToBeamLine && !includeIntersectionsOnEdge)
                {
                    isInside = isIntersectingToBeamLine && box.IsIntersecting(lineInFacingDir, addHeight, true) && box.IsIntersecting(lineInCutDir, addHeight, true);
                }
            }
            catch
            {
            }
            return isIntersecting;
        }

        /// <summary>
        /// Two or more members are merged into a new box. A single member is returned as the same
        /// object, and no members or an exception yields null.
        /// </summary>
        public OrientedXYZBox CalculateMergedBox(bool is3DBox)
        {
            OrientedXYZBox box = null;           
            try
            {
                if (members.Count>1)
                {
                    List<XYZ> xyzs = new List<XYZ>();

                    // Every point is brought into the first member's local frame, where the
                    // extremes are found, and mapped back at the end with the inverse of this
                    // transform.
                    Transform transform = members.FirstOrDefault().GetTransform().Inverse;
                    if (transform==null)
                    {
                        transform = Transform.Identity;
                    }
                    foreach (var item in members)
                    {
                        // The points from all members are pooled, so the merged box spans every
                        // member's corners.
                        xyzs.AddRange(item.GetPointsTransformedToXY());                       
                    }
                    // The box directions are expressed in the same frame as the points so that the
                    // sorts measure along the intended axes.
                    XYZ xDir = transform.OfVector(boxWidthDirection);
                    XYZ yDir = transform.OfVector(boxFacingDirection);
                    XYZ zDir = transform.OfVector(boxTopDirection);
                    // The 3D merge picks four corner points by sorting on sign combinations of the
                    // three directions, so each pick is the extreme for one combination.
                    if (is3DBox)
                    {
                        XYZ_ByTripleDirectionComparer cmp = new XYZ_ByTripleDirectionComparer(xDir, yDir, zDir);
                        xyzs.Sort(cmp);
                        XYZ xyz1 = xyzs.First();
                        cmp = new XYZ_ByTripleDirectionComparer(xDir.Negate(), yDir, zDir);
                        xyzs.Sort(cmp);
                        XYZ xyz2 = xyzs.First();
                        cmp = new XYZ_ByTripleDirectionComparer(xDir, yDir.Negate(), zDir.Negate());
                        xyzs.Sort(cmp);
                        XYZ xyz3 = xyzs.First();
                        cmp = new XYZ_ByTripleDirectionComparer(xDir.Negate(), yDir.Negate(), zDir.Negate());
                        xyzs.Sort(cmp);
                        XYZ xyz4 = xyzs.First();

                        // This refinement combines two more extremes into corners three and four.
                        // If it throws, the corners from the earlier sorts are kept.
                        try
                        {
                            cmp = new XYZ_ByTripleDirectionComparer(yDir, zDir.Negate(), xDir.Negate());
                            xyzs.Sort(cmp);
                            XYZ xyz5 = xyzs.First();
                            XYZ xyz6 = xyzs.Last();
                            xyz3 = PointUtils.GetXYZMinFromMany(new XYZ[] { xyz3, xyz5, xyz6 });
                            xyz4 = PointUtils.GetXYZMaxFromMany(new XYZ[] { xyz4, xyz5, xyz6 });
                        }
                        catch
                        {
                        }

                        xyz1 = transform.Inverse.OfPoint(xyz1);
                        xyz2 = transform.Inverse.OfPoint(xyz2);
                        xyz3 = transform.Inverse.OfPoint(xyz3);
                        xyz4 = transform.Inverse.OfPoint(xyz4);



                        box = new OrientedXYZBox(xyz1, xyz2, xyz3, xyz4, boxFacingDirection, boxWidthDirection, false);
                    }
                    else
                    {
                        // In 2D the first and last after each sort are the two extremes along that
                        // axis. This gives two points on the width axis and two on the facing
                        // axis.
                        XYZ_ByDirectionComparer cmp = new XYZ_ByDirectionComparer(xDir);
                        xyzs.Sort(cmp);
                        XYZ xyz1 = xyzs.First();
                        XYZ xyz2 = xyzs.Last();
                        cmp = new XYZ_ByDirectionComparer(yDir);
                        xyzs.Sort(cmp);
                        XYZ xyz3 = xyzs.First();
                        XYZ xyz4 = xyzs.Last();
                        xyz1 = transform.Inverse.OfPoint(xyz1);
                        xyz2 = transform.Inverse.OfPoint(xyz2);
                        xyz3 = transform.Inverse.OfPoint(xyz3);
                        xyz4 = transform.Inverse.OfPoint(xyz4);
                        box = new OrientedXYZBox(xyz1, xyz2, xyz3, xyz4, boxFacingDirection, boxWidthDirection, false);
                    }

                }
                else if (members.Count==1)
                {
                    // The single member is returned as the same object, so later changes to it
                    // also show in mergedBox.
                    box =members.First();
                }
            }
            catch
            {

            }
            return box;
        }

 

        /// <summary>
        /// Collects the main and the separate boxes of every side segment into one flat list. An
        /// exception ends the loop and keeps the boxes gathered so far.
        /// </summary>
        internal static List<OrientedBoundingBoxFromElements> GetWallEndBoxes(TotalFrame totalWallFrame, Document doc)
        {
            List<OrientedBoundingBoxFromElements> opens = new List<OrientedBoundingBoxFromElements>();
           
            try
            {
                foreach (var item in totalWallFrame.SideSegments)
                {
                    OrientedBoundingBoxFromElements b = GetWallEndBoxFromElements(item,doc, totalWallFrame.CommonWallFrameInfo.FrameV,out List<OrientedBoundingBoxFromElements> bs);
                    opens.Add(b);
                    opens.AddRange(bs);
                }
            }
            catch
            {
            }
            return opens;
        }

        public static OrientedBoundingBoxFromElements GetWallEndBoxFromElements(EndFrameSegment sideSegment, Document doc, FrameVectorBase frameVectors)
        {
            return GetWallEndBoxFromElements(sideSegment,doc, frameVectors, out List<OrientedBoundingBoxFromElements> separateBoxes);
        }


        /// <summary>
        /// Beams whose "As Additional" flag is true each get a box of their own in separateBoxes;
        /// all other beams share the returned box.
        /// </summary>
        public static OrientedBoundingBoxFromElements GetWallEndBoxFromElements(EndFrameSegment sideSegment, Document doc, FrameVectorBase frameVectors, out List<OrientedBoundingBoxFromElements> separateBoxes)
        {
            separateBoxes = new List<OrientedBoundingBoxFromElements>();
            List<FamilyInstance> beams= sideSegment.GetAllBeams(doc);
            // The list is materialised with ToList, so removing items from beams while iterating
            // it below is allowed.
            IEnumerable<FamilyInstance> separateBeams= beams.Where(x=> x.GetParameterValueInstaceOrTypeBooleanNotNulable("As Additional")).ToList();
            separateBeams.ForEachExt(x => beams.Remove(x));
            foreach (var item in separateBeams)
            {
                
                beams.Remove(item);
                separateBoxes.Add(GetSideBox(sideSegment, frameVectors,new List<FamilyInstance>() { item }));
            }
            return GetSideBox(sideSegment, frameVectors, beams);
            
        }

        /// <summary>
        /// The box uses the frame normal as facing, left-to-right as width and bottom-to-top as
        /// top.
        /// </summary>
        private static OrientedBoundingBoxFromElements GetSideBox(EndFrameSegment sideSegment, FrameVectorBase frameVectors, List<FamilyInstance> beams)
        {
            OrientedBoundingBoxFromElements box = new OrientedBoundingBoxFromElements(frameVectors.Normal, frameVectors.LeftToRight, frameVectors.BottomToTop);
            // useEndAlso is true, so each member spans the whole beam and the merge runs in 3D.
            box.Add(beams, true);
            // A left-side box pushes along LeftToRight; any other side pushes the opposite way.
            if (sideSegment.Side == FrameSide.Left)
            {
                box.PushDir = frameVectors.LeftToRight;
            }
            else
            {
                box.PushDir = frameVectors.LeftToRight.Negate();
            }
            // Only these three end types get the tag that forces the push in
            // IsIntersectingAndCantFix.
            if (sideSegment.EndType == FrameEndType._1Y1XA || sideSegment.EndType == FrameEndType._1Y1XAMetal || sideSegment.EndType == FrameEndType._2Y1XA)
            {
                box.Tag = "STUD_MUST_BE_PUSHED_OUT_OF_THIS_BOX";
            }
           return box;
        }

        /// <summary>
        /// Uses the beams of the T-join's centre segment, with start-point members and the 2D
        /// merge.
        /// </summary>
        public static OrientedBoundingBoxFromElements GetBoxFromElements(TJoinInfo tJoinInfo, Document doc, FrameVectorBase frameVectors)
        {
            OrientedBoundingBoxFromElements box = new OrientedBoundingBoxFromElements(frameVectors.Normal, frameVectors.LeftToRight, frameVectors.BottomToTop);
            box.Add(tJoinInfo.CenterSegment.GetAllBeams(doc),false);
            return box;
        }



        /// <summary>
        /// Same test with the move transform discarded and the height included in the curve tests.
        /// </summary>
        internal static bool IsIntersectingAndCantFix(bool rotate180FacingLeftToRight, ref Line insertCurve, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, FamilySymbol fs, ElementIntersectsBoundingBoxResolveType intersectsResolveType, bool includeIntersectionsOnEdge = false)
        {
            return IsIntersectingAndCantFix(rotate180FacingLeftToRight, ref insertCurve, openingBoxesFromElements, fs, intersectsResolveType,out _, includeIntersectionsOnEdge);
        }

        /// <summary>
        /// Returns true when the insert line hits a box and cannot be moved clear. Returns false
        /// when nothing is hit, when the line was moved (insertCurve and moveTransform are then
        /// updated), or when an exception occurs.
        /// </summary>
        internal static bool IsIntersectingAndCantFix<T>(bool rotate180FacingLeftToRight, ref Line insertCurve, List<T> openingBoxesFromElements, FamilySymbol fs, ElementIntersectsBoundingBoxResolveType intersectsResolveType,out Transform moveTransform, bool includeIntersectionsOnEdge = false, bool addZ =true) where T: OrientedBoundingBoxFromElements
        {
            moveTransform = null;
            try
            {
                List<OrientedBoundingBoxFromElements> intersectingBoxes = new List<OrientedBoundingBoxFromElements>();
               

                // Ht and Hf are the offsets of the symbol to be inserted. They give a D line
                // shifted by Ht along movedir and a U line shifted by Hf against it.
                BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out double Ht, out double Hf);
                foreach (var item in openingBoxesFromElements)
                {
                    // movedir follows the box width direction and is reversed when the element is
                    // rotated 180 degrees.
                    XYZ movedir = item.boxWidthDirection.Negate();
                    if (!rotate180FacingLeftToRight)
                    {
                        movedir = item.boxWidthDirection;
                    }
                    Line DLocationC = insertCurve. MoveLine(movedir * Ht);
                    Line UlocationC = insertCurve.MoveLine(movedir.Negate() * Hf);
                    // A box counts when the insert line or either offset line hits it. The else-if
                    // chain adds each box at most once.
                    if (item.IsIntersecting(insertCurve, addZ, includeIntersectionsOnEdge))
                    {
                        intersectingBoxes.Add(item);
                    }
                    else if (item.IsIntersecting(DLocationC, addZ, includeIntersectionsOnEdge))
                    {
                        intersectingBoxes.Add(item);
                    }
                    else if (item.IsIntersecting(UlocationC, addZ, includeIntersectionsOnEdge))
                    {
                        intersectingBoxes.Add(item);
                    }

                }
                // IgnoreAll means any hit is reported at once, without trying to move the line.
                if (intersectingBoxes.Count > 0 && intersectsResolveType == ElementIntersectsBoundingBoxResolveType.IgnoreAll)
                {
                    return true;
                }
                else if (intersectingBoxes.Count > 0)
                {
                    // A move is tried only when exactly one box is hit; two or more are reported
                    // as not fixable.
                    if (intersectingBoxes.Count == 1)
                    {
                        OrientedBoundingBoxFromElements box = intersectingBoxes[0];
                        XYZ movedir = box.boxWidthDirection.Negate();
                        if (!rotate180FacingLeftToRight)
                        {
                            movedir = box.boxWidthDirection;
                        }
                        Line DLocationC = insertCurve. MoveLine(movedir * Ht);
                        Line UlocationC = insertCurve.MoveLine(movedir.Negate() * Hf);

                        // With no push direction, the D side is tried first, then the U side. If
                        // both offset lines touch the box, edges included, the method falls
                        // through to return true.
                        if (box.PushDir == null)
                        {
                            if (!box.IsIntersecting(DLocationC, addZ, true))
                            {
                                // The plane has normal movedir and passes through the merged-box
                                // corner PickPoint ranks higher along movedir; the D line is
                                // projected onto it.
                                Plane p = PlaneUtils.NewPlane(movedir, PickPoint(box.mergedBox.P1, box.mergedBox.P2, movedir));
                                Line prL = ProjectionUtils.LineProjectationOnPlane(p, DLocationC);

                                // The translation is measured from the old start point, so it must
                                // be computed before insertCurve is replaced. The new line is the
                                // projection moved a further Ht along movedir.
                                moveTransform = Transform.CreateTranslation(prL.GetEndPoint(0)+movedir*Ht - insertCurve.GetEndPoint(0));
                               
                                insertCurve= prL.MoveLine(movedir * Ht);
                                return false;
                            }
                            else if (!box.IsIntersecting(UlocationC, addZ,true))
                            {
                                Plane p = PlaneUtils.NewPlane(movedir, PickPoint(box.mergedBox.P1, box.mergedBox.P2, movedir.Negate()));
                                Line prL = ProjectionUtils.LineProjectationOnPlane(p, UlocationC);
                              
                                moveTransform = Transform.CreateTranslation(prL.GetEndPoint(0) + movedir.Negate() * Hf - insertCurve.GetEndPoint(0));
                                insertCurve = prL.MoveLine(movedir.Negate() * Hf);
                                return false;


                            }
                        }
                        else
                        {
                            // With a push direction, the side is fixed by PushDir, and the plane
                            // passes through the corner ranked higher along PushDir.
                            Plane p = PlaneUtils.NewPlane(movedir, PickPoint(box.mergedBox.P1, box.mergedBox.P2, box.PushDir));
                            // The tag lets the push go ahead even when the chosen offset line
                            // still touches the box.
                            bool tagNotNull = box.Tag != null && box.Tag == "STUD_MUST_BE_PUSHED_OUT_OF_THIS_BOX";
                            if (VectorUtils.IsVectorsEqual(box.PushDir,movedir))
                            {
                                // Non-short-circuit |, so the intersection test runs even when the
                                // tag is set.
                                if (!box.IsIntersecting(DLocationC, addZ, true) | tagNotNull)
                                {
                                    Line prL = ProjectionUtils.LineProjectationOnPlane(p, DLocationC);
                                    moveTransform = Transform.CreateTranslation(prL.GetEndPoint(0) + movedir * Ht - insertCurve.GetEndPoint(0));
                                    insertCurve = prL.MoveLine(movedir * Ht);
                                    return false;
                                }
                            }
                            else if(VectorUtils.IsVectorsEqual(box.PushDir,movedir.Negate()))
                            {
                                if (!box.IsIntersecting(UlocationC, addZ, true) | tagNotNull)
                                {
                                    
                                        Line prL = ProjectionUtils.LineProjectationOnPlane(p, UlocationC);
                                        moveTransform = Transform.CreateTranslation(prL.GetEndPoint(0) + movedir.Negate() * Hf - insertCurve.GetEndPoint(0));
                                        insertCurve = prL.MoveLine(movedir.Negate() * Hf);
                                        return false;
                                    
                                }
                            }
                        }

                    }
                    else
                    {
                        return true;
                    }

                    // Reached when the single box could not be cleared on any allowed side.
                    return true;
                }             
            }

            catch
            {
            }

            // Reached when no box was hit, or after an exception.
            return false;
        }

        /// <summary>
        /// Returns x when the comparer returns 1 for (x, y), and y otherwise, so a tie returns y.
        /// </summary>
        static XYZ PickPoint(XYZ x, XYZ y, XYZ facingDirection)
        {
            XYZ_ByDirectionComparer cmp = new XYZ_ByDirectionComparer(facingDirection);

            if (cmp.Compare(x, y) == 1)
            {
                return x;
            }
            else
            {
                return y;
            }
        }

 


        /// <summary>
        /// Returns the largest of the six pairwise distances between the merged box corners, as
        /// measured by GetDistance along measureVector.
        /// </summary>
        public double GetDistanceInVector(XYZ measureVector)
        {
            double dd = 0;
            // mergedBox must be set; nothing here checks it for null or catches the error.
            dd = new List<double>()
            {
                mergedBox.P1.GetDistance(mergedBox.P2, measureVector),
                mergedBox.P1.GetDistance(mergedBox.P3, measureVector),
                mergedBox.P1.GetDistance(mergedBox.P4, measureVector),
                mergedBox.P2.GetDistance(mergedBox.P3, measureVector),
                mergedBox.P2.GetDistance(mergedBox.P4, measureVector),
                mergedBox.P3.GetDistance(mergedBox.P4, measureVector)
            }.Max();
            return dd;
        }
    }
}
