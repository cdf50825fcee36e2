/*
 * Builds one horizontal Revit dimension across a framed, sheeted wall, and places element tags in
 * a view. CretateDimensionsEndEndOpeningsSheeting gathers references in three groups: the wall's
 * end beams, the sheeting faces (from walls or from parts), and the innermost trimmer or king
 * studs of each opening. It then picks the two outermost area references as chain ends, adds the
 * rest without duplicates, and offsets the dimension line above or below the frame as the config
 * asks. CreateTags keeps the elements that are visible and not excluded, places a tag at a point
 * found for each one, and records the tags in a ViewTags that it persists on the view. The two
 * GetTopBottom helpers intersect an unbound line through a beam's middle with beam faces to get
 * point and reference pairs. The class members FrameHostBottomToTopDirection, USE_EDGE and
 * INTERSECTION_OFFSET are shared across these methods.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Resources.ML;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.UnitUtilities;

using DimensionType = Autodesk.Revit.DB.DimensionType;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{

	public partial class AssemblyDimensionManager
	{
		public Dimension CretateDimensionsEndEndOpeningsSheeting(Document doc, List<TotalFrame> totalWallFrames, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig, XYZ topBiggestZPoint, XYZ bottomLowestZPoint, List<HostObject> sheetingWalls, List<WallPartInfo> backOrFrontSheetngParts, Framing.FramingServices.FramingHost frameHost)
        {
            // Stays null unless the whole sequence succeeds, because the body's try/catch swallows
            // every exception. For example, a frame with no openings, or a failed NewDimension
            // call, both return null.
            Dimension dim = default;
            try
            {
                // This plane and the unbound line along the host's LeftToRight direction are used
                // only by IsPointsDuplicate, to decide whether two candidate points coincide.
                Plane tstPlane = HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost);
                Curve tstCurve = LineUtils.NewLineUnbound(HostObjectUtilities.GetHostObjectOrigin(frameHost.ParentHost), frameHost.Fv.LeftToRight);
                FamilyInstance leftBeam;
                FamilyInstance rightBeam;
                GetWallEndBeams(doc, totalWallFrames, frameHost.Fv, out leftBeam, out rightBeam);
                ReferenceArray references = new ReferenceArray();
                List<PointAndReference> topBottomRefList = new List<PointAndReference>();
                // Holds point/reference pairs for the left and right end beams along vector. Later
                // they serve both as candidate chain ends and as extra segments.
                topBottomRefList = GetWallEndsPointReferences(doc, leftBeam, rightBeam, vector);
                List<PointAndReference> listOfAreaReferences = new List<PointAndReference>();

                // Without sheeting parts, each sheeting wall gives its side references along its
                // own location-line vector. With parts, each part uses the shared vector and the
                // view instead.
                if (backOrFrontSheetngParts.Count == 0)
                {
                    foreach (HostObject wall in sheetingWalls)
                    {
                        listOfAreaReferences.AddRange(GetWallSideReferences(wall, LocationUtils.GetVectorOfElementLocationLine(wall)));
                    }
                }
                else
                {
                    foreach (WallPartInfo wallInfo in backOrFrontSheetngParts)
                    {
                        listOfAreaReferences.AddRange(GetWallSideReferences(wallInfo, vector, view));
                    }
                }

                foreach (var tf in totalWallFrames)
                {
                    if (tf.HasFrameOpenings())
                    {
                        foreach (var openingFrames in tf.FrameOpenings)
                        {
                            // Counts every entry from GetSingleFrameOpenings, null ones included,
                            // because the increment sits outside the null check. This keeps the
                            // index aligned with the joined opening's single-opening positions.
                            int i = 0;
                            foreach (var singleFrameOpening in openingFrames.GetSingleFrameOpenings(false))
                            {
                                if (singleFrameOpening != null)
                                {
                                    List<List<FamilyInstance>> mostInside = new List<List<FamilyInstance>>();
                                    // A joined opening is resolved through JoinedOpening by index
                                    // i into its left and right trimmer or king studs. A single
                                    // opening instead returns stud pairs directly.
                                    if (openingFrames.IsJoinedOpening())
                                    {
                                        var leftOpening = openingFrames.JoinedOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(i, null, doc, tf);
                                        if (leftOpening != null)
                                        {
                                            leftOpening.GetMostInsideTrimmerOrKingStuds(doc, out List<FamilyInstance> leftTrimmerOrKingStuds, out List<FamilyInstance> rightTrimmerOrKingStuds);
                                            // Only the first left stud that yields exactly one
                                            // reference contributes; the loop breaks after
                                            // appending it.
                                            foreach (FamilyInstance studToGetVerticalRefs in leftTrimmerOrKingStuds)
                                            {
                                                var studLeftEnds = GetWallEndsReferences1(doc, studToGetVerticalRefs, vector.Negate());
                                                if (studLeftEnds != null && studLeftEnds.Size == 1)
                                                {
                                                    foreach (Reference refer in studLeftEnds)
                                                    {
                                                        references.Append(refer);
                                                    }
                                                    break;
                                                }
                                            }
                                            // Mirrors the left side: only the first right stud
                                            // with exactly one end reference is appended.
                                            foreach (FamilyInstance studToGetVerticalRefs in rightTrimmerOrKingStuds)
                                            {
                                                var studRightEnds = GetWallEndsReferences2(doc, studToGetVerticalRefs, vector.Negate());
                                                if (studRightEnds != null && studRightEnds.Size == 1)
                                                {
                                                    foreach (Reference refer in studRightEnds)
                                                    {
                                                        references.Append(refer);
                                                    }
                                                    break;
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        mostInside = singleFrameOpening.GetMostInsideTrimmerOrKingStuds(doc);
                                        // Only the first pair of exactly two studs whose ends give
                                        // exactly two references is appended. That yields one
                                        // reference for each side of the opening.
                                        foreach (var studToGetVerticalRefs in mostInside)
                                        {
                                            if (studToGetVerticalRefs != null && studToGetVerticalRefs.Count == 2)
                                            {
                                                var studEnds = GetWallEndsReferences(doc, studToGetVerticalRefs[0], studToGetVerticalRefs[1], vector.Negate());
                                                if (studEnds != null && studEnds.Size == 2)
                                                {
                                                    foreach (Reference refer in studEnds)
                                                    {
                                                        references.Append(refer);
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                i++;
                            }
                        }
                    }
                }
                if (references.Size >= 0)
                {
                    // The dimension is created only when at least one frame has openings;
                    // otherwise dim stays null.
                    if (totalWallFrames.Any(x => x.HasFrameOpenings()))
                    {
                        List<PointAndReference> areas = new List<PointAndReference>();
                        areas.AddRange(topBottomRefList);
                        areas.AddRange(listOfAreaReferences);
                        // The sort key point starts at the left beam's start point and is moved
                        // 500 internal units against vector. Ordering by distance from it puts
                        // references near the left end first and far ones last. The second key,
                        // distance from a point 100 units along the view direction, only separates
                        // equal distances.
                        XYZ pt = leftBeam.GetCurveEndPoint(0);
                        pt = pt.Add(vector.Negate() * 500);
                        XYZ pt2 = view.Origin + view.ViewDirection * 100;
                        areas = areas.OrderBy(x => pt.DistanceTo(x.Point)).ThenBy(y=>pt2.DistanceTo(y.Point)).ToList();
                        // If both reference lists are empty, First() throws and the method returns
                        // null through the outer catch. With a single entry, first and last are
                        // the same element.
                        List<PointAndReference> ends = new List<PointAndReference>() { areas.First(), areas.Last() };
                        {
                            if (listOfAreaReferences.Count > 0)
                            {
                                foreach (PointAndReference pr in listOfAreaReferences)
                                {
                                    // A sheeting reference is added only if its UID is new and its
                                    // point does not duplicate an existing end. Sheeting
                                    // references are checked before beam references, so sheeting
                                    // wins when both sit at the same place.
                                    if (ends.All(x => x.UID != pr.UID) && !ends.Any(x => IsPointsDuplicate(tstPlane, tstCurve, x.Point, pr.Point)))
                                    {
                                        ends.Add(pr);
                                    }
                                }
                            }
                            if (topBottomRefList.Count > 0)
                            {
                                foreach (PointAndReference pr in topBottomRefList)
                                {
                                    if (ends.All(x => x.UID != pr.UID) && !ends.Any(x => IsPointsDuplicate(tstPlane, tstCurve, x.Point, pr.Point)))
                                    {
                                        ends.Add(pr);
                                    }
                                }
                            }
                        }
                        // Stud references collected earlier come first in the array, followed by
                        // the chain ends and the extra segments.
                        ends.ForEach(x => references.Append(x.ReferenceAPI));
                        // When no extreme points are passed in, the left beam's end and start
                        // points stand in as top and bottom.
                        if (topBiggestZPoint == null) topBiggestZPoint = leftBeam.GetCurveEndPoint(1);
                        if (bottomLowestZPoint == null) bottomLowestZPoint = leftBeam.GetCurveEndPoint(0);
                        XYZ dimDirection = GetHorizontalDimensionDirection(view);
                        // This provisional line sits INTERSECTION_OFFSET above the top point. It
                        // is used to measure the configured distance, and it stays the final line
                        // if that step fails or the position is neither Top nor Bottom.
                        Line line2 = LineUtils.NewLineUnbound(topBiggestZPoint + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, dimDirection);
                        FrameDimensionConfigItem dic = dimConfig.GetDimensionParameters(FrameDimensionType.Horizontal);
                        DimensionType dimTypeHorizOrVert = null;
                        // If the distance calculation throws after the type is found, the
                        // dimension still uses that type on the provisional line. If
                        // GetDimensionType throws, the type stays null and the document's default
                        // type is used.
                        try
                        {
                            dimTypeHorizOrVert = dic.GetDimensionType(doc);
                            double topOrBottom = dic.GetDimensionDistanceFromFrame(doc, dimTypeHorizOrVert, view, line2, references);
                            if (dic.PositionType == FrameDimensionPositionType.Top)
                            {
                                // Top offsets upward from the highest point; Bottom offsets
                                // downward from the lowest point by the same computed distance.
                                line2 = LineUtils.NewLineUnbound(topBiggestZPoint + FrameHostBottomToTopDirection * topOrBottom, dimDirection);
                            }
                            else if (dic.PositionType == FrameDimensionPositionType.Bottom)
                            {
                                line2 = LineUtils.NewLineUnbound(bottomLowestZPoint + FrameHostBottomToTopDirection.Negate() * topOrBottom, dimDirection);
                            }
                        }
                        catch
                        {
                        }
                        if (dimTypeHorizOrVert != null)
                        {

                            dim = doc.Create.NewDimension(view, line2, references, dimTypeHorizOrVert);
                        }
                        else
                        {
                            dim = doc.Create.NewDimension(view, line2, references);
                        }
                    }
                }
            }
            catch
            {
            }
            return dim;
        }

        /// <summary>
        /// The result is the negated cross product of the view direction and the up direction. For
        /// example, view direction (0,-1,0) with up (0,0,1) gives a cross of (-1,0,0), so the
        /// result is (1,0,0).
        /// </summary>
        private XYZ GetHorizontalDimensionDirection(ViewSection view)
        {
            return view.ViewDirection.CrossProduct(FrameHostBottomToTopDirection).Negate();
        }

        /// <summary>
        /// Returns the type's DIM_SNAPPING_SPACE value in internal units. It returns 0 if finding
        /// or reading the parameter throws.
        /// </summary>
        public static double GetDimensionSnapDistance(DimensionType dt)
        {
            try
            {
                Parameter p = ParameterUtils.GetParameter(dt,BuiltInParameter.DIM_SNAPPING_SPACE);
                return p.AsDouble();
            }
            catch
            {
            }
            return 0;
        }
   

		public static ViewTags CreateTags(Document doc, View currentView, TagMode tagMode, bool useLeader, TagOrientation tagOrientation, List<Element> elements, bool check4Volume, FamilySymbol tagSymbol, ViewTags currentViewsPersistedTags = null, bool isFirst = false, bool filterOutElementsToTagBySpecialParameter = true)
        {
            // Element ids visible in the view are collected once, so the filter below can keep
            // only elements actually shown in currentView.
            ICollection<ElementId> visibleIds = new FilteredElementCollector(currentView.Document, currentView.Id).WhereElementIsNotElementType().ToElementIds();
            Predicate<Element> skipElementTags = Tags.DoNotTagElementsWitSpecialParameters.GetSkipElementTaggingPredicate();
            // Turning off the special-parameter filter swaps in a predicate that skips nothing.
            if (!filterOutElementsToTagBySpecialParameter)
            {
                skipElementTags = e=>false;
            }
            List<Element> toModify = elements.Where(x=>visibleIds.Contains(x.Id) && !skipElementTags(x)).ToList();
            // Reusing the persisted ViewTags appends new tags to those already recorded for the
            // view, instead of replacing them.
            ViewTags vts = currentViewsPersistedTags ?? new ViewTags();
            try
            {
                foreach (Element e in toModify)
                {
                    bool ifTag = true;
                    if (ifTag)
                    {
                        // Elements for which no tag point is found are skipped without a tag.
                        XYZ tagPoint = GetPointForTag(e);
                        if (tagPoint != null)
                        {
                            // With distance 0 the point comes back unchanged, because the offset
                            // along the wall's left direction is zero.
                            tagPoint = PushTagPoint(tagPoint, e, 0);
                            // Each tag is wrapped separately, so a failure on one element skips
                            // only that element and the loop continues.
                            try
                            {
                                var tag = IndependentTagUtils.CreateTag(doc, currentView, e, useLeader, tagMode, tagOrientation, tagPoint);
                                if (useLeader & isFirst)
                                {
                                    // With a leader on the first pass, the tag head moves 1
                                    // internal unit opposite the view's right direction, away from
                                    // the tagged point.
                                    tag.TagHeadPosition = tagPoint + currentView.RightDirection.Negate() * 1;
                                }
                                if (tag == null)
                                {
                                    try
                                    {
                                        FramingExtensions4D.Forms.AssemblyErrorReport.AssemblyErrorLoger.Log(FramingExtensions4D.Forms.AssemblyErrorReport.ReportItemType.TagElementsFailed, currentView, string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnTagElementsFailed), e.Category.Name));
                                    }
                                    catch { }
                                }
                                vts.TagInstances.Add(new ViewTagInstance(tag));
                                // The tag type is applied after creation, so tags start with the
                                // default type and switch to tagSymbol when one is given.
                                if (tagSymbol != null)
                                    tag.ChangeTypeId(tagSymbol.Id);
                            }
                            catch { }
                        }
                    }
                }
                // Persisting runs once after all tags are made. If it throws, the exception is
                // swallowed and the in-memory ViewTags is still returned.
                vts.Persist(currentView);
            }
            catch (Exception) { }
            return vts;
        }

        /// <summary>
        /// Tries the element's location middle point first. If there is none, the bounding-box
        /// middle is used only when the element has a Location or its category id equals the listed
        /// numeric id. The location middle is then tried again. Returns null when nothing applies
        /// or an exception occurs.
        /// </summary>
        private static XYZ GetPointForTag(Element element)
        {
            try
            {
                if (element != null)
                {
                    XYZ toRet = element.GelLocationMiddlePoint();
                    if (toRet != null) return toRet;
                    if (element.Location != null || (element.Category != null && element.Category.Id.IntegerValue == -2000269))
                    {
                        XYZ centroid = element.GetBoundingBoxMidPoint();
                        if (centroid != null) return centroid;
                        return element.GelLocationMiddlePoint();
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Moves only elements with a curve location; others, or any failure, return the input
        /// point. The offset is horizontal, to the left of the curve's start-to-end direction. For
        /// example, direction (1,0,0) crossed with (0,0,1) gives (0,-1,0), negated to (0,1,0).
        /// </summary>
        private static XYZ PushTagPoint(XYZ point, Element element, double distance = 0.63507444965953)
        {
            try
            {
                if (point != null && element != null && element.Location is LocationCurve)
                {
                    Curve wallLocationLine = (element.Location as LocationCurve).Curve;
                    XYZ directionOfWall = wallLocationLine.GetEndPoint(1).Subtract(wallLocationLine.GetEndPoint(0)).Normalize();
                    XYZ wallDirLeft = directionOfWall.CrossProduct(XYZ.BasisZ).Negate();
                    point = point + wallDirLeft * distance;
                }
            }
            catch { }
            return point;
        }

        /// <summary>
        /// Intersects an unbound line, through the bottom beam's middle along
        /// FrameHostBottomToTopDirection, with the faces of both beams. Each beam adds at most one
        /// point/reference pair.
        /// </summary>
        private List<PointAndReference> GetTopBottomPointReferences(Document doc, FamilyInstance beamBottom, FamilyInstance beam2, XYZ vector)
        {
            List<PointAndReference> toRet = new List<PointAndReference>();
            try
            {
                Curve curve = LineUtils.NewLineUnbound(beamBottom.GetCurveMiddlePoint(), this.FrameHostBottomToTopDirection);
                List<Face> faces = new List<Face>();
                List<XYZ> points = new List<XYZ>();
                if (beamBottom != null)
                {
                    if (LineUtils.IsLinesPerpendicular(curve as Line, beamBottom.GetLocationCurveCurve()) || USE_EDGE)
                    {
                        points = IntersectionUtils.FindIntersectionsMethod(curve, beamBottom, ref faces);
                        Transform trf = null;
                        // When the first face's reference resolves to a FamilySymbol, the
                        // intersection is redone with FindIntersectionsMethodEPP. That also
                        // returns the transform passed to IsPlanar and GetMostDistantEdge.
                        if (points != null && points.Count > 1 && doc.GetElement(faces[0].Reference) is FamilySymbol)
                        {
                            points = FindIntersectionsMethodEPP(curve, beamBottom, ref faces, beamBottom.Document.Application, out trf);
                        }
                        if (points != null && points.Count > 1)
                        {
                            // If going from points[0] to points[1] runs along vector, the bottom
                            // beam keeps points[0], the intersection further back along vector;
                            // otherwise it keeps points[1].
                            if (VectorUtils.GetVector(points[0], points[1]).IsAlmostEqualTo(vector))
                            {
                                // With USE_EDGE set, a face that IsPlanar rejects is dimensioned
                                // through the edge GetMostDistantEdge picks against -vector, while
                                // accepted faces use the face reference.
                                if (!USE_EDGE)
                                    toRet.Add(new PointAndReference(points[0], faces[0].Reference, "Beam"));
                                else if ((!IsPlanar(faces[0], vector, trf)))
                                    toRet.Add(new PointAndReference(points[0], GetMostDistantEdge(faces[0], vector.Negate(), trf), "Beam"));
                                else
                                    toRet.Add(new PointAndReference(points[0], faces[0].Reference, "Beam"));
                            }
                            else
                            {
                                if (!USE_EDGE)
                                    toRet.Add(new PointAndReference(points[1], faces[1].Reference, "Beam"));
                                else if ((!IsPlanar(faces[1], vector, trf)))
                                    toRet.Add(new PointAndReference(points[1], GetMostDistantEdge(faces[1], vector.Negate(), trf), "Beam"));
                                else
                                    toRet.Add(new PointAndReference(points[1], faces[1].Reference, "Beam"));
                            }
                        }
                    }
                }
                // The same line through the bottom beam's middle is reused, and the faces list is
                // overwritten by this second intersection.
                if (beam2 != null)
                {
                    Transform trf = null;
                    if (LineUtils.IsLinesPerpendicular(curve as Line, beam2.GetLocationCurveCurve()) || USE_EDGE)
                    {
                        points = IntersectionUtils.FindIntersectionsMethod(curve, beam2, ref faces);
                        if (points != null && points.Count > 1 && doc.GetElement(faces[0].Reference) is FamilySymbol)
                        {
                            points = FindIntersectionsMethodEPP(curve, beam2, ref faces, beam2.Document.Application, out trf);
                        }
                        if (points != null && points.Count > 1)
                        {
                            // For the second beam the choice is reversed: it keeps the
                            // intersection further forward along vector. The two beams then
                            // contribute opposite sides.
                            if (VectorUtils.GetVector(points[0], points[1]).IsAlmostEqualTo(vector))
                            {
                                if (!USE_EDGE)
                                    toRet.Add(new PointAndReference(points[1], faces[1].Reference, "Beam"));
                                else if ((!IsPlanar(faces[1], vector, trf)))
                                    toRet.Add(new PointAndReference(points[1], GetMostDistantEdge(faces[1], vector, trf), "Beam"));
                                else if ((!IsPlanar(faces[1], vector, trf)))
                                    toRet.Add(new PointAndReference(points[1], faces[1].Reference, "Beam"));
                                else
                                    toRet.Add(new PointAndReference(points[1], GetMostDistantEdge(faces[1], vector, trf), "Beam"));
                            }
                            else
                            {
                                if (!USE_EDGE)
                                    toRet.Add(new PointAndReference(points[0], faces[0].Reference, "Beam"));
                                else if ((!IsPlanar(faces[0], vector, trf)))
                                    toRet.Add(new PointAndReference(points[0], GetMostDistantEdge(faces[0], vector, trf), "Beam"));
                                else
                                    toRet.Add(new PointAndReference(points[0], faces[0].Reference, "Beam"));
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return toRet;
        }

        /// <summary>
        /// Intersects an unbound line along vector, through the bottom beam's middle, with both
        /// beams. Each beam adds both of its intersection pairs, for up to four in total.
        /// </summary>
        private static List<PointAndReference> GetTopBottomWidthPointReferences(Document doc, FamilyInstance beamBottom, FamilyInstance beam2, XYZ vector)
        {
            List<PointAndReference> toRet = new List<PointAndReference>();
            try
            {
                Curve curve = LineUtils.NewLineUnbound(beamBottom.GetCurveMiddlePoint(), vector);
                List<Face> faces = new List<Face>();
                List<XYZ> points = new List<XYZ>();
                if (beamBottom != null)
                {
                    if (LineUtils.IsLinesPerpendicular(curve as Line, beamBottom.GetLocationCurveCurve()) || USE_EDGE)
                    {
                        points = IntersectionUtils.FindIntersectionsMethod(curve, beamBottom, ref faces);
                        Transform trf = null;
                        // FamilySymbol-owned faces trigger the same EPP re-intersection as in
                        // GetTopBottomPointReferences; the transform it returns is not used
                        // further here.
                        if (points != null && points.Count > 1 && doc.GetElement(faces[0].Reference) is FamilySymbol)
                        {
                            points = FindIntersectionsMethodEPP(curve, beamBottom, ref faces, beamBottom.Document.Application, out trf);
                        }
                        if (points != null && points.Count > 1)
                        {
                            toRet.Add(new PointAndReference(points[0], faces[0].Reference, "Beam"));
                            toRet.Add(new PointAndReference(points[1], faces[1].Reference, "Beam"));
                        }
                    }
                }
                if (beam2 != null)
                {
                    if (LineUtils.IsLinesPerpendicular(curve as Line, beam2.GetLocationCurveCurve()) || USE_EDGE)
                    {
                        Transform trf = null;
                        points = IntersectionUtils.FindIntersectionsMethod(curve, beam2, ref faces);
                        if (points != null && points.Count > 1 && doc.GetElement(faces[0].Reference) is FamilySymbol)
                        {
                            points = FindIntersectionsMethodEPP(curve, beam2, ref faces, beam2.Document.Application, out trf);
                        }
                        if (points != null && points.Count > 1)
                        {
                            // The second beam's pairs are added in reverse order (points[1] then
                            // points[0]), unlike the bottom beam's order.
                            toRet.Add(new PointAndReference(points[1], faces[1].Reference, "Beam"));
                            toRet.Add(new PointAndReference(points[0], faces[0].Reference, "Beam"));
                        }
                    }
                }
            }
            catch
            {
            }
            // If any step throws, the pairs collected before the failure are still returned.
            return toRet;
        }

    }
}
