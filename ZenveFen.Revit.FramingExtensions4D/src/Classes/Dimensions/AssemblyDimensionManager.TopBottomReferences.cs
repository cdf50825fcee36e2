/*
 * Collects Revit references on a framing beam by casting an unbounded line through it along
 * FrameHostBottomToTopDirection and picking one of the faces it pierces. It also builds one
 * horizontal dimension across a frame host's end members and the inner studs beside its openings.
 * Both reference collectors retry with shifted lines until a face is found. Both pass their hits
 * through SortBy, which orders them along the given vector and keeps only planar faces, and then
 * IsPlanar decides whether the face reference or an edge from GetMostDistantEdge is appended.
 * Every method wraps its work in a catch-all, so failures surface as empty, partial, default or
 * null results instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;

using DimensionType = Autodesk.Revit.DB.DimensionType;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public partial class AssemblyDimensionManager
    {
        /// <summary>
        /// Returns at most one reference, on a face of beamBottom chosen from the sorted hits, or
        /// an empty array when no try succeeds. The tries run in this order: a line through the
        /// location curve midpoint, then one shifted a quarter of GetH along the host Fv normal,
        /// then one shifted the same amount against it. A fourth try passes through the middle of a
        /// face picked with vector if the third found no points; otherwise it repeats the third
        /// line.
        /// </summary>
        private ReferenceArray GetTopBottomReferences1(Document doc, FamilyInstance beamBottom, XYZ vector)
        {
            ReferenceArray references = new ReferenceArray();

            try
            {
                // count holds the number of failed tries so far and selects where the next cast
                // line goes.
                Int32 count = 0;

                // The cast line starts at the midpoint of the beam's location curve and runs along
                // the frame host's bottom-to-top direction, so it can pass through the beam from
                // one face to the opposite one.
                Curve c = LineUtils.NewLineUnbound(CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(beamBottom)), FrameHostBottomToTopDirection);

                while (true)
                {
                    List<Face> intersectionFaces = new List<Face>();
                    List<XYZ> intersectionPoints = new List<XYZ>();

                    // By operator precedence this reads beamBottom == null || (!perpendicular &&
                    // !USE_EDGE), so a beam that is not perpendicular to the cast line is still
                    // probed when USE_EDGE is set, with slanted faces resolved to edges below.
                    if (beamBottom == null || !LineUtils.IsLinesPerpendicular(c as Line, beamBottom.GetLocationCurveCurve()) && !USE_EDGE)
                        break;

                    // intersectionFaces is filled through ref alongside the returned points, index
                    // for index, which SortBy depends on when it pairs them.
                    intersectionPoints = IntersectionUtils.FindIntersectionsMethod(c, beamBottom, ref intersectionFaces);

                    #region MethodEPP

                    Transform t = null;

                    // When at least two hits exist and the first face's reference resolves to a
                    // FamilySymbol, the intersections are recomputed with
                    // FindIntersectionsMethodEPP. That call also outputs the Transform t, which is
                    // later applied to face normals in IsPlanar and passed to GetMostDistantEdge.
                    // Otherwise t stays null and normals are used as found.
                    if (intersectionPoints != null && intersectionPoints.Count > 1)
                    {
                        if (doc.GetElement(intersectionFaces[0].Reference) is FamilySymbol)
                        {
                            intersectionPoints = FindIntersectionsMethodEPP(c, beamBottom, ref intersectionFaces, beamBottom.Document.Application, out t);
                        }
                    }

                    #endregion

                    #region IntersectionSort

                    // After this call, points and faces follow the comparer's order for vector and
                    // only PlanarFace entries remain, so the count tested below can fall under two
                    // even when the raw hits had more.
                    SortBy(ref intersectionPoints, ref intersectionFaces, vector, doc);

                    #endregion

                    // At least two sorted hits are needed, because the face choice depends on the
                    // direction from point 0 to point 1.
                    if (intersectionPoints != null && intersectionPoints.Count > 1)
                    {
                        // In the steel tool branch the first face is taken whichever way the first
                        // two points run. Only the edge lookup direction changes: vector when the
                        // step from point 0 to point 1 matches vector, and vector negated
                        // otherwise.
                        if (GLOBAL_STATE.IsSteelTool())
                        {
                            if (VectorUtils.GetVector(intersectionPoints[0], intersectionPoints[1]).IsAlmostEqualTo(vector))
                            {
                                if (!USE_EDGE)
                                {
                                    references.Append(intersectionFaces.First().Reference);
                                }
                                else
                                {
                                    // IsPlanar is false only for a planar face whose normal is
                                    // neither along nor against vector; for such a slanted face an
                                    // edge from GetMostDistantEdge is appended in place of the
                                    // face reference.
                                    if (!IsPlanar(intersectionFaces.First(), vector, t))
                                    {
                                        references.Append(GetMostDistantEdge(intersectionFaces.First(), vector, t));
                                    }
                                    else
                                    {
                                        references.Append(intersectionFaces.First().Reference);
                                    }
                                }
                            }
                            else
                            {
                                if (!USE_EDGE)
                                {
                                    references.Append(intersectionFaces[0].Reference);
                                }
                                else
                                {
                                    if (!IsPlanar(intersectionFaces[0], vector, t))
                                    {
                                        references.Append(GetMostDistantEdge(intersectionFaces[0], vector.Negate(), t));
                                    }
                                    else
                                    {
                                        references.Append(intersectionFaces[0].Reference);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside the steel tool the face depends on the step from point 0 to
                            // point 1: the first face when it runs along vector, the second
                            // otherwise. In both cases any edge is looked up with vector negated.
                            if (VectorUtils.GetVector(intersectionPoints[0], intersectionPoints[1]).IsAlmostEqualTo(vector))
                            {
                                if (!USE_EDGE)
                                {
                                    references.Append(intersectionFaces[0].Reference);
                                }
                                else
                                {
                                    if (!IsPlanar(intersectionFaces[0], vector, t))
                                    {
                                        references.Append(GetMostDistantEdge(intersectionFaces[0], vector.Negate(), t));
                                    }
                                    else
                                    {
                                        references.Append(intersectionFaces[0].Reference);
                                    }
                                }
                            }
                            else
                            {
                                if (!USE_EDGE)
                                {
                                    references.Append(intersectionFaces[1].Reference);
                                }
                                else
                                {
                                    if (!IsPlanar(intersectionFaces[1], vector, t))
                                    {
                                        references.Append(GetMostDistantEdge(intersectionFaces[1], vector.Negate(), t));
                                    }
                                    else
                                    {
                                        references.Append(intersectionFaces[1].Reference);
                                    }
                                }
                            }
                        }
                    }

                    // Stops as soon as a reference was appended, or after the fourth try, when
                    // count has reached 3.
                    if (!references.IsEmpty || count >= 3) break;

                    count++;

                    // Before the fourth try the line is not shifted again. If the third try found
                    // no points at all, the line is moved through the middle of a beam face found
                    // with vector. If it found points that were rejected, or if intersectionPoints
                    // is null so that Any throws, c keeps the third line. continue skips the
                    // offset code below.
                    if (count == 3)
                    {
                        try
                        {
                            if (!intersectionPoints.Any())
                            {
                                // GetFacesAll is asked for faces with ComputeReferences set, and
                                // FirstOrDefault may yield null; any exception in this block is
                                // swallowed by the empty catch, leaving c as it was.
                                Face f = FaceUtils.FindFacesByDirectionAndNegate(vector, null, FaceUtils.GetFacesAll(beamBottom, new Options { ComputeReferences = true }, true).Select(x => x.Face).ToList()).FirstOrDefault();
                                XYZ p = FaceUtils.GetMiddlePointOfFace(f);
                                c = LineUtils.NewLineUnbound(p, FrameHostBottomToTopDirection);
                            }
                        }
                        catch
                        {
                            
                        }

                        continue;
                    }

                    XYZ midPoint = CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(beamBottom));
                    // Retry lines keep their direction but move sideways by a quarter of
                    // GetH(beamBottom) along the host Fv normal: positive after the first failure,
                    // negative after the second. For example, GetH 0.8 puts the second try 0.2
                    // from the midpoint on the normal side and the third try 0.2 on the other
                    // side.
                    XYZ offsetVector = _hostObject.Fv.Normal * FramingBeamUtils.GetH(beamBottom) * 0.25;

                    if (count > 1)
                    {
                        offsetVector = _hostObject.Fv.Normal.Negate() * FramingBeamUtils.GetH(beamBottom) * 0.25;
                    }
                    c = LineUtils.NewLineUnbound(midPoint + offsetVector, FrameHostBottomToTopDirection);
                }
            }
            catch
            {
                //ignored
            }

            return references;
        }

        /// <summary>
        /// Probes beam2 like GetTopBottomReferences1, but with three tries at most (midpoint, then
        /// a quarter of GetH along and then against the host Fv normal) and no face-middle
        /// fallback. There is no steel tool branch, and the face choice is opposite: the last
        /// sorted face when point 0 to point 1 runs along vector, else the first face. Edges are
        /// looked up along vector itself in both cases.
        /// </summary>
        private ReferenceArray GetTopBottomReferences2(Document doc, FamilyInstance beam2, XYZ vector)
        {
            ReferenceArray references = new ReferenceArray();

            try
            {
                Int32 count = 0;

                Curve c = LineUtils.NewLineUnbound(CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(beam2)), FrameHostBottomToTopDirection);

                while (true)
                {
                    List<Face> intersectionFaces = new List<Face>();
                    List<XYZ> intersectionPoints = new List<XYZ>();

                    if (beam2 == null) { break; }

                    #region IntersectionMethodDefault

                    Transform t = null;

                    // A line that is neither perpendicular to the beam nor allowed by USE_EDGE
                    // does not end the loop here; that pass appends nothing and the retries go on
                    // until count reaches 2.
                    if (LineUtils.IsLinesPerpendicular(c as Line, beam2.GetLocationCurveCurve()) || USE_EDGE)
                    {
                        #region IntersectionMethodDefault

                        intersectionPoints = IntersectionUtils.FindIntersectionsMethod(c, beam2, ref intersectionFaces);

                        #endregion

                        #region MethodEPP

                        if (intersectionPoints != null && intersectionPoints.Count > 1)
                        {
                            if (doc.GetElement(intersectionFaces[0].Reference) is FamilySymbol)
                            {
                                intersectionPoints = FindIntersectionsMethodEPP(c, beam2, ref intersectionFaces, beam2.Document.Application, out t);
                            }
                        }

                        #endregion

                        #region IntersectionSort

                        SortBy(ref intersectionPoints, ref intersectionFaces, vector, doc);

                        #endregion

                        if (intersectionPoints != null && intersectionPoints.Count > 1)
                        {
                            if (VectorUtils.GetVector(intersectionPoints[0], intersectionPoints[1]).IsAlmostEqualTo(vector))
                            {
                                if (!USE_EDGE)
                                {
                                    // Last() is the far end of the sorted hits, the opposite of
                                    // the first face that GetTopBottomReferences1 takes when the
                                    // points run along vector.
                                    references.Append(intersectionFaces.Last().Reference);
                                }
                                else
                                {
                                    if (!IsPlanar(intersectionFaces.Last(), vector, t))
                                    {
                                        references.Append(GetMostDistantEdge(intersectionFaces.Last(), vector, t));
                                    }
                                    else
                                    {
                                        references.Append(intersectionFaces.Last().Reference);
                                    }
                                }
                            }
                            else
                            {
                                if (!USE_EDGE)
                                {
                                    references.Append(intersectionFaces[0].Reference);
                                }
                                else
                                {
                                    if (!IsPlanar(intersectionFaces[0], vector, t))
                                    {
                                        references.Append(GetMostDistantEdge(intersectionFaces[0], vector, t));
                                    }
                                    else
                                    {
                                        references.Append(intersectionFaces[0].Reference);
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    // Stops on the first appended reference or after the third try, when count has
                    // reached 2.
                    if (!references.IsEmpty || count >= 2) break;

                    count++;

                    XYZ midPoint = CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(beam2));
                    XYZ offsetVector = _hostObject.Fv.Normal * FramingBeamUtils.GetH(beam2) * 0.25;

                    if (count > 1)
                    {
                        offsetVector = _hostObject.Fv.Normal.Negate() * FramingBeamUtils.GetH(beam2) * 0.25;
                    }
                    c = LineUtils.NewLineUnbound(midPoint + offsetVector, FrameHostBottomToTopDirection);
                }
            }
            catch
            {
                //ignored
            }
            return references;
        }

        /// <summary>
        /// Pairs each point with the face at the same index and sorts the pairs with
        /// PointAndElementComaparer, built from vector and doc. It then drops pairs whose face is
        /// not a PlanarFace and writes both lists back through ref, so they stay aligned. If a
        /// point has no face at its index, if a list is null, or if the sort throws, the catch
        /// leaves both lists exactly as passed in.
        /// </summary>
        private void SortBy(ref List<XYZ> intersectionPoints, ref List<Face> intersectionFaces, XYZ vector, Document doc)
        {
            try
            {
                List<Tuple<XYZ, Face>> tuplesList = new List<Tuple<XYZ, Face>>();

                for (Int32 i = 0; i < intersectionPoints.Count; i++)
                {
                    tuplesList.Add(new Tuple<XYZ, Face>(intersectionPoints[i], intersectionFaces[i]));
                }

                PointAndElementComaparer comparer = new PointAndElementComaparer(vector, doc);
                tuplesList.Sort(comparer);
                // Removal follows the sort, so the comparer still sees non-planar faces. Callers
                // receive only planar faces and test the count after this filter.
                tuplesList.RemoveAll(x => !(x.Item2 is PlanarFace));

                // Both lists are rebuilt from the same filtered tuples, so equal index still means
                // the same hit.
                intersectionPoints = tuplesList.Select(x => x.Item1).ToList();
                intersectionFaces = tuplesList.Select(x => x.Item2).ToList();
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Returns false only for a PlanarFace whose normal, moved by t when given, is almost equal
        /// neither to vector nor to its negation. Every non-planar face, and any exception, yields
        /// true, and callers then append the face reference itself.
        /// </summary>
        private static Boolean IsPlanar(Face face, XYZ vector, Transform t = null)
        {
            try
            {
                if (face is PlanarFace planar)
                {
                    XYZ normal = planar.FaceNormal;

                    if (t != null)
                    {
                        // Transform.OfVector ignores translation, so only the orientation of the
                        // normal is changed before it is compared with vector.
                        normal = t.OfVector(normal);
                    }

                    if (normal.IsAlmostEqualTo(vector) ||
                        normal.IsAlmostEqualTo(vector.Negate()))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                //ignored
            }

            return true;
        }

        /// <summary>
        /// Gathers, in one ReferenceArray, the references of the wall end beams, whatever
        /// GetLenghtenedReferences adds, and the innermost trimmer or king studs beside each
        /// opening. It then creates a dimension through them. Returns null when two or fewer
        /// references were gathered or when anything throws before the dimension exists.
        /// </summary>
        public Dimension CretateDimensionsEndEndOpenings(FramingHost frameHost, Document doc, List<TotalFrame> totalWallFrames, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig, XYZ topBiggestZPoint, XYZ bottomLowestZPoint, FamilyInstance bottomLowestZBeam, FamilyInstance topBiggestZBeam)
        {
            Dimension d = null;

            try
            {
                GetWallEndBeams(doc, totalWallFrames, frameHost.Fv, out FamilyInstance beamBottom, out FamilyInstance beamTop);

                ReferenceArray finalReferences = GetWallEndsReferences(doc, beamBottom, beamTop, vector);

                GetLenghtenedReferences(doc, vector, bottomLowestZBeam, topBiggestZBeam, finalReferences);

                #region OPENINGS

                foreach (TotalFrame wallFrame in totalWallFrames)
                {
                    if (!wallFrame.HasFrameOpenings()) continue;

                    foreach (FrameOpening openingJoined in wallFrame.FrameOpenings)
                    {
                        // counter is the position of openingSingle within the joined opening and
                        // is advanced on every path, skipped ones included, so
                        // GetLeftRightTrimmersOrKingsOfSingleOpening is always asked for the
                        // matching index.
                        Int32 counter = 0;

                        foreach (FrameOpening openingSingle in openingJoined.GetSingleFrameOpenings())
                        {
                            if (openingSingle == null)
                            {
                                counter++;
                                continue;
                            }

                            List<List<FamilyInstance>> trimmersOrKingsMostInside = new List<List<FamilyInstance>>();

                            // For a joined opening the side members come from the joined opening
                            // by index and trimmersOrKingsMostInside stays empty, so the Trimmers
                            // loop adds nothing for it.
                            if (openingJoined.IsJoinedOpening())
                            {
                                JoinedOpeningSideMembers sideTrimmersAndKingsOpening = openingJoined.JoinedOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(counter, null, doc, wallFrame);

                                if (sideTrimmersAndKingsOpening == null)
                                {
                                    counter++;
                                    continue;
                                }

                                sideTrimmersAndKingsOpening.GetMostInsideTrimmerOrKingStuds(doc, out List<FamilyInstance> temporaryLeft, out List<FamilyInstance> temporaryRight);

                                // Each side contributes only its first innermost stud that yields
                                // exactly one reference: GetWallEndsReferences1 for the left and
                                // GetWallEndsReferences2 for the right, both with vector negated.
                                foreach (FamilyInstance fi in temporaryLeft)
                                {
                                    ReferenceArray refArrayLeft = GetWallEndsReferences1(doc, fi, vector.Negate());

                                    if (refArrayLeft == null || refArrayLeft.Size != 1) continue;

                                    foreach (Reference r in refArrayLeft)
                                    {
                                        finalReferences.Append(r);
                                    }

                                    break;
                                }

                                foreach (FamilyInstance fi in temporaryRight)
                                {
                                    ReferenceArray refArrayRight = GetWallEndsReferences2(doc, fi, vector.Negate());

                                    if (refArrayRight == null || refArrayRight.Size != 1) continue;

                                    foreach (Reference r in refArrayRight)
                                    {
                                        finalReferences.Append(r);
                                    }

                                    break;
                                }
                            }
                            else
                            {
                                // A single opening gives groups of studs; the Trimmers loop uses
                                // only the first group that holds exactly two instances and yields
                                // exactly two references.
                                trimmersOrKingsMostInside = openingSingle.GetMostInsideTrimmerOrKingStuds(doc);
                            }

                            #region Trimmers

                            foreach (List<FamilyInstance> trimmersKings in trimmersOrKingsMostInside)
                            {
                                if (trimmersKings == null || trimmersKings.Count != 2) continue;

                                ReferenceArray refArray = GetWallEndsReferences(doc, trimmersKings[0], trimmersKings[1], vector.Negate());

                                if (refArray == null || refArray.Size != 2) continue;

                                foreach (Reference r in refArray)
                                {
                                    finalReferences.Append(r);
                                }

                                break;
                            }

                            #endregion

                            counter++;
                        }
                    }
                }

                #endregion

                #region CREATE-DIMENSION

                // With two or fewer references no dimension is created and d stays null.
                if (finalReferences.Size > 2)
                {
                    // Missing extreme points fall back to the ends of beamBottom's location curve:
                    // end 1 for the top point and end 0 for the bottom point.
                    if (topBiggestZPoint == null)
                    {
                        topBiggestZPoint = CurveUtils.GetEndPoint(beamBottom.GetLocationCurveCurve(), 1);
                    }

                    if (bottomLowestZPoint == null)
                    {
                        bottomLowestZPoint = CurveUtils.GetEndPoint(beamBottom.GetLocationCurveCurve(), 0);
                    }

                    XYZ horizDimDirection = GetHorizontalDimensionDirection(view);
                    // This default line passes through the top point raised by INTERSECTION_OFFSET
                    // and runs along the view's horizontal direction. It is kept when the position
                    // type is neither Top nor Bottom, or when the block below throws before
                    // reassigning it.
                    Line line = LineUtils.NewLineUnbound(topBiggestZPoint + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, horizDimDirection);


                    #region Dimension

                    FrameDimensionConfigItem item = dimConfig.GetDimensionParameters(FrameDimensionType.Horizontal);

                    DimensionType dimType = null;

                    try
                    {
                        dimType = item.GetDimensionType(doc);

                        // The distance is measured with the default line and the gathered
                        // references. It is then applied upward from the top point for Top, or
                        // downward from the bottom point for Bottom. For example, an offset of 2
                        // puts a Top dimension 2 above topBiggestZPoint.
                        double offset = item.GetDimensionDistanceFromFrame(doc, dimType, view, line, finalReferences);

                        FrameDimensionPositionType dimPositionType = item.PositionType;

                        switch (dimPositionType)
                        {
                            case FrameDimensionPositionType.Top:

                                line = LineUtils.NewLineUnbound(topBiggestZPoint + FrameHostBottomToTopDirection * offset, horizDimDirection);
                                break;
                            case FrameDimensionPositionType.Bottom:

                                line = LineUtils.NewLineUnbound(bottomLowestZPoint + FrameHostBottomToTopDirection.Negate() * offset, horizDimDirection);
                                break;
                        }
                    }
                    catch
                    {
                        //ignored
                    }

                    // dimType is null only when GetDimensionType threw or returned null; in that
                    // case the NewDimension overload without a type is used.
                    if (dimType != null)
                    {
                        d = doc.Create.NewDimension(view, line, finalReferences, dimType);
                    }
                    else
                    {
                        d = doc.Create.NewDimension(view, line, finalReferences);
                    }

                    #endregion
                }

                #endregion
            }
            catch
            {
                //ignored
            }
            return d;
        }
    }
}
