/*
 * Builds Revit dimension references for framing assemblies, either from the faces or edges where
 * an unbounded probe line crosses a beam, or from location-line and extreme-side references. Each
 * helper casts a line near a beam's location curve, collects the crossing points and faces, reruns
 * the search through FindIntersectionsMethodEPP when the first face belongs to a FamilySymbol, and
 * then keeps one face picked by the direction between the first two points. When USE_EDGE is set
 * and IsPlanar rejects the chosen face, an edge picked by GetMostDistantEdge replaces it. Every
 * method catches and drops its own exceptions, so a failure yields an empty or partial result
 * rather than an error. CretateSimpleDimensionsHeight ties these together by placing a vertical
 * dimension between a bottom beam and a second beam.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public partial class AssemblyDimensionManager
    {
        /// <summary>
        /// Appends end references with points for every beam whose IsLengthlened check passes, top
        /// beams first and then bottom beams, into the caller's list ra. The out code picks the
        /// probe direction: 0 searches along vector, 1 along the negated vector, and 10 along both,
        /// with the second result merged into the first. Any other code leaves braL null, so
        /// nothing is added for that beam.
        /// </summary>
        private void GetLenghtenedReferences(Document doc, XYZ vector, List<FamilyInstance> bottomBeams, List<FamilyInstance> topBeams, List<PointAndReference> ra)
        {
            try
            {
                foreach (var beam in topBeams)
                {
                    // Each beam has its own try block, so an exception on one beam skips only that
                    // beam and the loop goes on with the rest.
                    try
                    {
                        var iLenghten = -1;
                        var lenghten = IsLengthlened(beam, out iLenghten);
                        if (lenghten)
                        {
                            List<PointAndReference> braL = null;
                            if (iLenghten == 0)
                                braL = GetBeamEndsReferencesAndPoint(doc, beam, vector);
                            else if (iLenghten == 1)
                                braL = GetBeamEndsReferencesAndPoint(doc, beam, vector.Negate());
                            else if (iLenghten == 10)
                            {
                                // For code 10 both ends are wanted; the negated-direction results
                                // are added only when both lists exist, so one null result does
                                // not hide the other.
                                braL = GetBeamEndsReferencesAndPoint(doc, beam, vector);
                                var braL1 = GetBeamEndsReferencesAndPoint(doc, beam, vector.Negate());

                                if (braL1 != null && braL != null)
                                {
                                    foreach (var ruL in braL1)
                                    {
                                        braL.Add(ruL);
                                    }
                                }
                            }

                            if (braL != null)
                            {
                                foreach (var ruL in braL)
                                {
                                    ra.Add(ruL);
                                }
                            }

                        }
                    }
                    catch { }
                }
                // Same handling as the top-beam loop; bottom beams are added after all top beams,
                // so ra keeps the top-then-bottom order.
                foreach (var beam in bottomBeams)
                {
                    try
                    {
                        var iLenghten = -1;
                        var lenghten = IsLengthlened(beam, out iLenghten);
                        if (lenghten)
                        {
                            List<PointAndReference> braL = null;
                            if (iLenghten == 0)
                                braL = GetBeamEndsReferencesAndPoint(doc, beam, vector);
                            else if (iLenghten == 1)
                                braL = GetBeamEndsReferencesAndPoint(doc, beam, vector.Negate());
                            else if (iLenghten == 10)
                            {
                                braL = GetBeamEndsReferencesAndPoint(doc, beam, vector);
                                var braL1 = GetBeamEndsReferencesAndPoint(doc, beam, vector.Negate());

                                if (braL1 != null && braL != null)
                                {
                                    foreach (var ruL in braL1)
                                    {
                                        braL.Add(ruL);
                                    }
                                }
                            }

                            if (braL != null)
                            {
                                foreach (var ruL in braL)
                                {
                                    ra.Add(ruL);
                                }
                            }

                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Combines one end reference from beam1 and one from beam2 into a single array, beam1's
        /// first. The order sets the order of the references in the array that comes back.
        /// </summary>
        private ReferenceArray GetWallEndsReferences(Document doc, FamilyInstance beam1, FamilyInstance beam2, XYZ vector)
        {
            var ra = new ReferenceArray();
            try
            {
                var beam1References = GetWallEndsReferences1(doc, beam1, vector);
                var beam2References = GetWallEndsReferences2(doc, beam2, vector);
                foreach (var ru in beam1References)
                {
                    ra.Append(ru);
                }
                foreach (var ru in beam2References)
                {
                    ra.Append(ru);
                }
            }
            catch { }
            return ra;
        }

        /// <summary>
        /// Finds a face reference at the start side of beam1 along vector. The probe begins at the
        /// start of the location curve, raised by INTERSECTION_OFFSET along
        /// FrameHostBottomToTopDirection, and runs along vector.
        /// </summary>
        private ReferenceArray GetWallEndsReferences1(Document doc, FamilyInstance beam1, XYZ vector)
        {
            var ra = new ReferenceArray();

            try
            {
                var iterator = 0;
                var intersectionCurve = LineUtils.NewLineUnbound(
                    CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam1), 0) + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, vector);

                // At most three probes run: the first at the raised start point, the second also
                // shifted by _hostObject.Fv.Normal times GetH() times 0.25, and the third shifted
                // the same amount the other way. Trace: a miss sets iterator to 1 and the positive
                // shift, a second miss sets iterator to 2 and the negative shift, and after a
                // third miss iterator is already 2, so the loop stops with ra empty.
                while (true)
                {
                    List<Face> faces = new List<Face>();
                    List<XYZ> intersectionPoints = IntersectionUtils.FindIntersectionsMethod(intersectionCurve, beam1, ref faces);
                    Transform tr = null;
                    // A result with fewer than two points cannot give a direction, so no face is
                    // picked and the loop moves on to the next probe.
                    if (intersectionPoints != null && intersectionPoints.Count > 1)
                    {
                        // When the first face belongs to a FamilySymbol, the search is redone with
                        // FindIntersectionsMethodEPP, which also returns the transform tr that the
                        // IsPlanar and GetMostDistantEdge calls use.
                        if (beam1.Document.GetElement(faces[0].Reference) is FamilySymbol)
                            intersectionPoints = FindIntersectionsMethodEPP(intersectionCurve, beam1, ref faces, beam1.Document.Application, out tr);
                    }

                    if (intersectionPoints != null && intersectionPoints.Count > 1)
                    {
                        // SortBy reorders the points and faces together, so faces[i] still matches
                        // intersectionPoints[i] in the checks below.
                        SortBy(ref intersectionPoints, ref faces, vector, doc);
                        // If the first two sorted points step along vector, faces[0] is taken;
                        // otherwise faces[1]. For edges the search runs toward the negated vector,
                        // the opposite of GetWallEndsReferences2.
                        if (VectorUtils.GetVector(intersectionPoints[0], intersectionPoints[1]).IsAlmostEqualTo(vector))
                        {
                            if (!USE_EDGE)
                                ra.Append(faces[0].Reference);
                            else if (!IsPlanar(faces[0], vector, tr))
                            {
                                ra.Append(GetMostDistantEdge(faces[0], vector.Negate(), tr));
                            }
                            else
                            {
                                ra.Append(faces[0].Reference);
                            }
                        }
                        else
                        {
                            if (!USE_EDGE)
                                ra.Append(faces[1].Reference);
                            else if (!IsPlanar(faces[1], vector, tr))
                            {
                                ra.Append(GetMostDistantEdge(faces[1], vector.Negate(), tr));
                            }
                            else
                            {
                                ra.Append(faces[1].Reference);
                            }
                        }
                    }
                    // The loop ends on the first probe that appended a reference, or after the
                    // third probe.
                    if (!ra.IsEmpty || iterator >= 2)
                        break;

                    iterator++;

                    var origin = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam1), 0);
                    // The shift across the host uses GetH() of the beam, so a taller section moves
                    // the retry probes further from the location line.
                    var vOffset = _hostObject.Fv.Normal * beam1.GetH() * 0.25;
                    if (iterator > 1)
                        vOffset = _hostObject.Fv.Normal.Negate() * beam1.GetH() * 0.25;

                    intersectionCurve = LineUtils.NewLineUnbound(origin + FrameHostBottomToTopDirection * INTERSECTION_OFFSET + vOffset, vector);
                }

            }
            catch { }
            return ra;
        }

        /// <summary>
        /// Mirrors GetWallEndsReferences1 for beam2 with the same three-probe retry, but takes the
        /// far face: faces.Last() when the sorted points step along vector, else faces[0]. Edges
        /// here are searched along vector itself, not its negation.
        /// </summary>
        private ReferenceArray GetWallEndsReferences2(Document doc, FamilyInstance beam2, XYZ vector)
        {
            var ra = new ReferenceArray();
            try
            {
                var iterator = 0;
                var intersectionCurve = LineUtils.NewLineUnbound(
                    CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam2), 0) + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, vector);

                while (true)
                {
                    Transform tr = null;
                    List<Face> faces = new List<Face>();
                    List<XYZ> intersectionPoints = IntersectionUtils.FindIntersectionsMethod(intersectionCurve, beam2, ref faces);

                    if (intersectionPoints != null && intersectionPoints.Count > 1)
                    {
                        if (beam2.Document.GetElement(faces[0].Reference) is FamilySymbol)
                            intersectionPoints = FindIntersectionsMethodEPP(intersectionCurve, beam2, ref faces, beam2.Document.Application, out tr);
                    }
                    if (intersectionPoints != null && intersectionPoints.Count > 1)
                    {
                        SortBy(ref intersectionPoints, ref faces, vector, doc);
                        // With more than two crossings faces.Last() and faces[1] differ, so this
                        // branch takes the face at the end of the sorted list, not the second one.
                        if (VectorUtils.GetVector(intersectionPoints[0], intersectionPoints[1]).IsAlmostEqualTo(vector))
                        {
                            if (!USE_EDGE)
                                ra.Append(faces.Last().Reference);
                            else if (!IsPlanar(faces.Last(), vector, tr))
                            {
                                ra.Append(GetMostDistantEdge(faces.Last(), vector, tr));
                            }
                            else
                            {
                                ra.Append(faces.Last().Reference);
                            }
                        }
                        else
                        {
                            if (!USE_EDGE)
                                ra.Append(faces[0].Reference);
                            else if (!IsPlanar(faces[0], vector, tr))
                            {
                                ra.Append(GetMostDistantEdge(faces[0], vector, tr));
                            }
                            else
                            {
                                ra.Append(faces[0].Reference);
                            }
                        }
                    }
                    // Same stop rule as GetWallEndsReferences1: a found reference or three probes
                    // in all.
                    if (!ra.IsEmpty || iterator >= 2)
                        break;

                    iterator++;

                    var origin = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam2), 0);
                    var vOffset = _hostObject.Fv.Normal * beam2.GetH() * 0.25;
                    if (iterator > 1)
                        vOffset = _hostObject.Fv.Normal.Negate() * beam2.GetH() * 0.25;

                    intersectionCurve = LineUtils.NewLineUnbound(origin + FrameHostBottomToTopDirection * INTERSECTION_OFFSET + vOffset, vector);
                }
            }
            catch { }
            return ra;
        }

        /// <summary>
        /// Returns the reference of one end face of beam1 by probing along its own location line
        /// from its start point. No SortBy is done here, so the pick depends on the order the
        /// search returns. If the first two points step along vector, faces[0] is used; if they
        /// step along the negated vector, faces[1]; if neither matches, the array is left empty.
        /// </summary>
        private static ReferenceArray GetBeamEndsReferences(Document doc, FamilyInstance beam1, XYZ vector)
        {
            var ra = new ReferenceArray();
            try
            {
                Curve intersectionCurve = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam1), 0),
                    LocationUtils.GetVectorOfElementLocationLine(beam1));
                var faces = new List<Face>();
                var intersectionPoints = IntersectionUtils.FindIntersectionsMethod(intersectionCurve, beam1, ref faces);
                Autodesk.Revit.DB.Transform tr = null;
                if (intersectionPoints != null && intersectionPoints.Count > 1)
                {
                    if (beam1.Document.GetElement(faces[0].Reference) is FamilySymbol)
                        intersectionPoints = FindIntersectionsMethodEPP(intersectionCurve, beam1, ref faces, beam1.Document.Application, out tr);
                }
                if (intersectionPoints != null && intersectionPoints.Count > 1)
                {
                    // Both branches search edges toward the negated vector; only the chosen face
                    // differs.
                    if (VectorUtils.GetVector(intersectionPoints[0], intersectionPoints[1]).IsAlmostEqualTo(vector))
                    {
                        if (!USE_EDGE)
                            ra.Append(faces[0].Reference);
                        else if (!IsPlanar(faces[0], vector, tr))
                        {
                            ra.Append(GetMostDistantEdge(faces[0], vector.Negate(), tr));
                        }
                        else
                        {
                            ra.Append(faces[0].Reference);
                        }
                    }
                    else if (VectorUtils.GetVector(intersectionPoints[0], intersectionPoints[1]).IsAlmostEqualTo(vector.Negate()))
                    {
                        if (!USE_EDGE)
                            ra.Append(faces[1].Reference);
                        else if (!IsPlanar(faces[1], vector, tr))
                        {
                            ra.Append(GetMostDistantEdge(faces[1], vector.Negate(), tr));
                        }
                        else
                        {
                            ra.Append(faces[1].Reference);
                        }
                    }
                }
            }
            catch { }
            return ra;
        }

        /// <summary>
        /// Same probe and face choice as GetBeamEndsReferences, but each reference is paired with
        /// its crossing point in a PointAndReference with an empty string. Unlike
        /// GetBeamEndsReferences, any direction that does not match vector falls to faces[1], so a
        /// two-point hit always yields one entry.
        /// </summary>
        private static List<PointAndReference> GetBeamEndsReferencesAndPoint(Document doc, FamilyInstance beam1, XYZ vector)
        {
            var ra = new List<PointAndReference>();
            try
            {
                // The probe follows the beam's own location line, not the caller's vector; vector
                // only decides which of the two crossings to keep.
                Curve intersectionCurve = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam1), 0),
                    LocationUtils.GetVectorOfElementLocationLine(beam1));
                var faces = new List<Face>();
                var intersectionPoints = IntersectionUtils.FindIntersectionsMethod(intersectionCurve, beam1, ref faces);
                Autodesk.Revit.DB.Transform tr = null;
                if (intersectionPoints != null && intersectionPoints.Count > 1)
                {
                    if (beam1.Document.GetElement(faces[0].Reference) is FamilySymbol)
                        intersectionPoints = FindIntersectionsMethodEPP(intersectionCurve, beam1, ref faces, beam1.Document.Application, out tr);
                }

                if (intersectionPoints != null && intersectionPoints.Count > 1)
                {
                    // Example: with a location line along +X, crossings at x=0 and x=10 in that
                    // order, and vector along +X, the first branch keeps the point at x=0 with
                    // faces[0]; with vector along -X the else branch keeps the point at x=10 with
                    // faces[1].
                    if (VectorUtils.GetVector(intersectionPoints[0], intersectionPoints[1]).IsAlmostEqualTo(vector))
                    {
                        if (!USE_EDGE)
                            ra.Add(new PointAndReference(intersectionPoints[0], faces[0].Reference, ""));
                        else if (!IsPlanar(faces[0], vector, tr))
                        {
                            ra.Add(new PointAndReference(intersectionPoints[0], GetMostDistantEdge(faces[0], vector.Negate(), tr), ""));
                        }
                        else
                        {
                            ra.Add(new PointAndReference(intersectionPoints[0], faces[0].Reference, ""));
                        }
                    }
                    else
                    {
                        if (!USE_EDGE)
                            ra.Add(new PointAndReference(intersectionPoints[1], faces[1].Reference, ""));
                        else if (!IsPlanar(faces[1], vector, tr))
                        {
                            ra.Add(new PointAndReference(intersectionPoints[1], GetMostDistantEdge(faces[1], vector.Negate(), tr), ""));
                        }
                        else
                        {
                            ra.Add(new PointAndReference(intersectionPoints[1], faces[1].Reference, ""));
                        }
                    }
                }
            }
            catch { }
            return ra;
        }

        /// <summary>
        /// Picks the edge of face that lies furthest along vec, judged by the midpoints of its
        /// edges projected onto a line through the origin along vec. Edges with no Reference are
        /// skipped. If the face yields no edge array or an exception occurs, the face's own
        /// reference is returned.
        /// </summary>
        private static Reference GetMostDistantEdge(Face face, XYZ vec, Transform t = null)
        {
            try
            {
                var edgeArray = FaceUtils.GetEdges(face);
                Edge me = null;
                XYZ mep = null;
                if (edgeArray != null)
                {
                    // Projecting onto one line through the origin turns each midpoint into a place
                    // along vec, so the midpoints can be compared by position along that line
                    // alone.
                    var line = LineUtils.NewLineUnbound(new XYZ(), vec);

                    foreach (Edge edge in edgeArray)
                    {
                        if (edge != null && edge.Reference != null)
                        {
                            // When the face came from family geometry, t moves the midpoint into
                            // the same coordinates as the instance before it is compared.
                            var pm = edge.AsCurve().GetMiddlePointOfCurve();
                            if (t != null)
                            {
                                pm = t.OfPoint(pm);
                            }
                            var p = ProjectionUtils.GetPointProjected(line, pm);
                            // The first usable edge seeds the choice; a later edge replaces it
                            // only when the step from the kept projection to its projection is
                            // almost equal to vec, so edges at the same or an earlier place do not
                            // displace it.
                            if (me == null)
                            {
                                me = edge;
                                mep = p;
                            }
                            else if (VectorUtils.GetVector(mep, p).IsAlmostEqualTo(vec))
                            {
                                me = edge;
                                mep = p;
                            }
                        }
                    }
                    return me.Reference;
                }
            }
            catch { }
            return face.Reference;
        }

        /// <summary>
        /// Returns one reference for beam1 in the given view, chosen by studDimensionMode.
        /// OnLocationLine tries the center reference first; otherwise a probe along vector checks
        /// that the beam is hit, and the reference itself then comes from
        /// EdgeDimensionUtils.GetMostSideRefenecesOnPlane using a transform built from the beam's
        /// orientation. With onlyPerpendicularToVector set, beams whose orientation does not fit
        /// vector return an empty array.
        /// </summary>
        private ReferenceArray GetWallEndsReferences(StudsDimensioningType studDimensionMode, Document doc, FamilyInstance beam1, XYZ vector, Curve intersectionCurve, View view, bool onlyPerpendicularToVector = false)
        {
            var ra = new ReferenceArray();

            try
            {
                // In OnLocationLine mode a beam with a location curve either ends here, on a
                // misfit direction or a successful GetCenterReference, or falls through to the
                // face-based search when GetCenterReference returns false.
                if (studDimensionMode == StudsDimensioningType.OnLocationLine)
                    if (LocationUtils.GetLocationCurveCurve(beam1) != null)
                    {
                        {
                            if (onlyPerpendicularToVector &&
                                !LocationUtils.GetVectorOfElementLocationCurve(beam1).IsVectorsPerpendicular(vector))
                                return ra;
                            if (GetCenterReference(vector, beam1, ra))
                                return ra;
                        }
                    }

                // A caller-supplied intersectionCurve is used as given; only a null one is
                // replaced by the default probe from the raised start point along vector.
                if (intersectionCurve == null)
                    intersectionCurve = LineUtils.NewLineUnbound(
                        CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam1), 0) + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, vector);
                // Create the base geometry for dimensioning
                var faces = new List<Face>();
                var intersectionPoints = IntersectionUtils.FindIntersectionsMethod(intersectionCurve, beam1, ref faces);
                Transform tr = null;
                if (intersectionPoints != null && intersectionPoints.Count > 1)
                {
                    if (beam1.Document.GetElement(faces[0].Reference) is FamilySymbol)
                        intersectionPoints = FindIntersectionsMethodEPP(intersectionCurve, beam1, ref faces, beam1.Document.Application, out tr);
                }

                bool tryOrtho = false;
                Transform eppTransform = null;
                try
                {
                    // When the probe hits nothing, a second probe is aimed through the middle of
                    // the first planar face found facing vector among all faces of beam1 in view.
                    // A null result from the first search makes Any() throw, and the local catch
                    // leaves intersectionPoints null, so the method returns an empty array.
                    if (!intersectionPoints.Any())
                    {
                        var planarFace = FaceUtils.FindPlannarFacesByDirection(vector, FaceUtils.GetFacesAll(beam1, view)).FirstOrDefault();
                        var pm = FaceUtils.GetMiddlePointOfFace(planarFace.Face);
                        if (planarFace.T != null)
                            pm = planarFace.T.OfPoint(pm);
                        
                        intersectionCurve = LineUtils.NewLineUnbound(pm + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, vector);
                        
                        // The retry goes straight to FindIntersectionsMethodEPP; a hit with two or
                        // more points sets tryOrtho, which later makes the Parallel mode use
                        // vector instead of the beam's facing.
                        intersectionPoints = FindIntersectionsMethodEPP(intersectionCurve, beam1, ref faces, beam1.Document.Application, out eppTransform);
                        if (intersectionPoints != null && intersectionPoints.Count > 1)
                        {
                            tryOrtho = true;
                            if (beam1.Document.GetElement(faces[0].Reference) is FamilySymbol)
                                intersectionPoints = FindIntersectionsMethodEPP(intersectionCurve, beam1, ref faces, beam1.Document.Application, out tr);
                        }


                    }
                }
                catch { }

                // The crossings only gate this step; neither the points nor the faces found above
                // feed the reference chosen below.
                if (intersectionPoints != null && intersectionPoints.Count > 0)
                {
                    Transform offset = Transform.Identity;
                    // In Parallel mode, BasisX follows the beam's FacingOrientation unless
                    // tryOrtho is set, either by the retry above or because the facing is
                    // parallel, either way round, to the cross product of
                    // FrameHostStartToEndDirection and FrameHostBottomToTopDirection; in that
                    // case, and in every other mode, BasisX is vector.
                    if (studDimensionMode == StudsDimensioningType.Parallel)
                    {
                        if ( !tryOrtho) tryOrtho = VectorUtils.IsVectorsEqualAnySide(beam1.FacingOrientation, FrameHostStartToEndDirection.CrossProduct(FrameHostBottomToTopDirection));
                        if (!tryOrtho)
                        {
                            offset.BasisX = beam1.FacingOrientation;
                            // This early return applies only when the facing is used as BasisX and
                            // it is not parallel, either way round, to vector.
                            if (onlyPerpendicularToVector && !VectorUtils.IsVectorsEqualAnySide(beam1.FacingOrientation, vector))
                                return ra;
                        }
                        else offset.BasisX = vector;
                    }
                    else offset.BasisX = vector;
                    // Roof frames always use vector as BasisX, whatever the mode decided above.
                    if (IsRoofFrame())
                        offset.BasisX = vector;
                    offset.BasisY = LocationUtils.GetVectorOfElementLocationLine(beam1);

                    PointAndReference pr;
                    PointAndReference pr1;

                    // Only the second of the two side references, pr1, is kept; if it is null the
                    // array stays empty.
                    EdgeDimensionUtils.GetMostSideRefenecesOnPlane(new List<Element>() { beam1 }, view, offset, out pr, out pr1,
                        view.ViewDirection);
                    if (pr1 != null)
                        ra.Append(pr1.ReferenceAPI);
                }

            }
            catch { }
            return ra;

        }

        /// <summary>
        /// Places a vertical dimension in view between a bottom beam and beam2, using the dimension
        /// type and offset from the Vertical entry of dimConfig. Returns null when beam2 or view is
        /// null or when any step throws.
        /// </summary>
        public Dimension CretateSimpleDimensionsHeight(Document doc, List<FamilyInstance> bottomBeams,
            FamilyInstance beam2, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig)
        {
            Dimension _dimension = null;
            try
            {
                // The bottom beam closest to a point 500 along view.RightDirection from the view
                // origin supplies the default line and the references.
                var beamB = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection * 500);

                if (beam2 != null && view != null)
                {
                    // The default dimension line runs along FrameHostBottomToTopDirection through
                    // the start of that beam's location curve, stepped back by 1 along its
                    // location line; it is kept when the position type is neither Left nor Right.
                    Curve intersectionCurveAtBottom = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beamB), 0)
                       + LocationUtils.GetVectorOfElementLocationLine(beamB).Negate() * 1
                   , FrameHostBottomToTopDirection);
                    var fDimConfig = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);
                    DimensionType dimType = null;
                    // References are gathered from the first chosen bottom beam, before any Left
                    // or Right reselection, so they stay the same whichever side the line moves
                    // to.
                    var ra = GetTopBottomReferences(doc, beamB, beam2, vector);
                    try
                    {
                        dimType = fDimConfig.GetDimensionType(doc);
                        // The offset distance is computed against the default line and the
                        // gathered references, then used to push the line sideways.
                        double offsetShift = fDimConfig.GetDimensionDistanceFromFrame(doc, dimType, view, intersectionCurveAtBottom, ra);
                        int iz = 0;
                        switch (fDimConfig.PositionType)
                        {
                            case FrameDimensionPositionType.Left:
                                {
                                    beamB = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection.Negate() * 500);
                                    var curve = LocationUtils.GetLocationCurveCurve(beamB);
                                    // Left reselects the bottom beam nearest a point 500 to the
                                    // left and uses the curve end that lies furthest left.
                                    // Example: a curve whose 2D direction equals
                                    // view.RightDirection keeps iz at 0, its start point; a
                                    // reversed curve gives iz 1, its end point. The line then
                                    // moves offsetShift further left.
                                    if (!curve.Get2DVector().IsAlmostEqualTo(view.RightDirection))
                                        iz = 1;
                                    intersectionCurveAtBottom = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(curve, iz) + view.RightDirection.Negate() * offsetShift, FrameHostBottomToTopDirection);
                                    break;
                                }
                            case FrameDimensionPositionType.Right:
                                {
                                    beamB = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection * 500);

                                    var curve = LocationUtils.GetLocationCurveCurve(beamB);
                                    // Right mirrors this: a curve along view.RightDirection uses
                                    // iz 1, its end point, and the line moves offsetShift to the
                                    // right.
                                    if (curve.Get2DVector().IsAlmostEqualTo(view.RightDirection))
                                        iz = 1;
                                    intersectionCurveAtBottom = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(curve, iz) + view.RightDirection * offsetShift, FrameHostBottomToTopDirection);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                    catch { }

                    // If reading the dimension type failed or gave null, the dimension is created
                    // without a type argument.
                    if (dimType == null)
                    _dimension = doc.Create.NewDimension(view, intersectionCurveAtBottom as Line, ra);
                    else _dimension = doc.Create.NewDimension(view, intersectionCurveAtBottom as Line, ra, dimType);
                }
            }
            catch { }
            return _dimension;
        }

        /// <summary>
        /// Combines the references of the bottom beam and of beam2, bottom first; an exception
        /// leaves whatever was appended before it.
        /// </summary>
        private ReferenceArray GetTopBottomReferences(Document doc, FamilyInstance beamBottom, FamilyInstance beam2, XYZ vector)
        {
            var ra = new ReferenceArray();
            try
            {
                var beamBottomReferences = GetTopBottomReferences1(doc, beamBottom, vector);
                var beam2References = GetTopBottomReferences2(doc, beam2, vector);
                foreach (var ru in beamBottomReferences)
                {
                    ra.Append(ru);
                }
                foreach (var ru in beam2References)
                {
                    ra.Append(ru);
                }
            }
            catch { }
            return ra;
        }

    }
}
