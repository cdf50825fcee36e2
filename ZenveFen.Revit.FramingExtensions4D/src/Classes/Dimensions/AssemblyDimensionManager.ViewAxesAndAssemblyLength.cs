/*
 * Builds what frame assembly views need for dimensioning: coordinate frames taken from a section
 * view, or for roof and floor frames from the host directions; beam lists filtered by view
 * visibility, assembly membership and bracing or additional status; a top beam's lengthening
 * flags; cleanup of created dimensions; sheeting and lengthening offsets; and the overall
 * horizontal length dimension. Several methods read process-wide GLOBAL_STATE or GLOBAL_SETTINGS,
 * so results depend on the frame host type set before the call. Most methods swallow exceptions
 * and return a fallback (null, an empty or partly built list, zero, or an input), so callers must
 * check results rather than catch. GetFrameSheetingOffset returns its values by writing into the
 * passed ViewDimensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;



using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;





using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;



using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;




using ZenveFen.Geometry;



using ZenveFen;
using ZenveFen.ElementUtils;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.GeometryAnalyzer;

using DimensionType = Autodesk.Revit.DB.DimensionType;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public partial class AssemblyDimensionManager
    {
        /// <summary>
        /// User to define from which coordinate system we should look on the wall.
        /// Vertical mean that we look in height direction by using the wall as host.
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private Transform GetCoordinateSystemHeight(ViewSection view)
        {
            // Only the basis vectors are replaced and Origin stays at the identity origin, so the
            // transform rotates without translating. X runs along the view's height, Y along its
            // width and Z along the view direction.
            Transform t = Transform.Identity;
            t.BasisX = view.UpDirection;
            t.BasisY = view.RightDirection;
            t.BasisZ = view.ViewDirection;

            // For roof and floor frames the view axes are replaced by the host's own directions in
            // the same roles: X bottom-to-top, Y start-to-end, and Z as start-to-end crossed with
            // bottom-to-top.
            if (IsRoofFrame())
            {
                t.BasisX = FrameHostBottomToTopDirection;
                t.BasisY = FrameHostStartToEndDirection;
                t.BasisZ = FrameHostStartToEndDirection.CrossProduct(FrameHostBottomToTopDirection);
            }

            return t;
        }
       
        private Transform GetCoordinateSystemWidth(ViewSection view)
        {
            // Width counterpart of GetCoordinateSystemHeight: X runs along the view's right
            // direction, Y along the view direction and Z up. The roof branch uses start-to-end,
            // the host normal and bottom-to-top in those roles.
            Transform t = Transform.Identity;
            t.BasisX = view.RightDirection;
            t.BasisY = view.ViewDirection;
            t.BasisZ = view.UpDirection;

            if (IsRoofFrame())
            {
                t.BasisX = FrameHostStartToEndDirection;
                t.BasisY = FrameHostStartToEndDirection.CrossProduct(FrameHostBottomToTopDirection);
                t.BasisZ = FrameHostBottomToTopDirection;
            }

            return t;
        }


        private List<T> GetElementsVisibleInView<T>(View view, IList<T> foundElements)
            where T : Element
        {
            // Collects every non-type element shown in the view once. Each candidate is then
            // matched against it by Id, which costs one scan per candidate.
            ICollection<Element> elementsInView = new FilteredElementCollector(view.Document, view.Id).WhereElementIsNotElementType().ToElements();

            List<T> lstVisibleInView = new List<T>();

            // Order and duplicates of foundElements are kept; only elements absent from the view
            // are dropped.
            foreach (var item in foundElements)
            {
                if (elementsInView.Any(x => x.Id == item.Id))
                {
                    lstVisibleInView.Add(item);
                }

            }

            return lstVisibleInView;

        }


        private static bool IsRoofFrame()
        {
            return GLOBAL_STATE.IsFloorRoof();
        }

        private static void FilterOutElementsNotInAssembly(List<Element> assemblyMembers, List<FamilyInstance> elements)
        {
            // Mutates the caller's list in place, keeping only elements whose Id appears among
            // assemblyMembers; nothing is returned.
            elements.RemoveAll(x => !(assemblyMembers.Any(y => y.Id == x.Id)));
        }


        private List<FamilyInstance> FilterOutFrameElements(List<FamilyInstance> elements, List<TotalFrame> totalWallFrames, Document doc)
        {
            // Works on a copy, so the caller's list is untouched.
            List<FamilyInstance> filteredBeam = new List<FamilyInstance>(elements);

            try
            {
                // bracingBeams is a deferred query, so GetBracingBeams runs again for every
                // element RemoveAll tests, and any exception it throws surfaces inside RemoveAll.
                // Bracing is matched by UniqueId, additional elements by Id.
                var bracingBeams = totalWallFrames.SelectMany(x => x.GetBracingBeams(doc));
                filteredBeam.RemoveAll(x => bracingBeams.Any(bracing => x.UniqueId == bracing.UniqueId));

                List<FamilyInstance> additional = GetAddtionalElements(elements, totalWallFrames, doc);

                filteredBeam.RemoveAll(x => additional.Any(y => x.Id == y.Id));
            }
            catch
            {
            }

            // If a step throws, the copy is returned as filtered so far; for example, bracing
            // removed but additional elements kept.
            return filteredBeam;

        }

        private List<FamilyInstance> GetAddtionalElements(List<FamilyInstance> elements, List<TotalFrame> totalWallFrames, Document doc)
        {

            try
            {
                // Deferred as well: the additional elements are gathered again for each element
                // FindAll tests. The result keeps only items from elements, in their order.
                var additional = totalWallFrames.SelectMany(x => x.GetAllAditionalElementsVerticalAndHorizontal(doc));

            return elements.FindAll(x => additional.Any(y => x.Id == y.Id));
            }
            catch
            {
            }

            // An empty list on failure means FilterOutFrameElements removes no additional
            // elements.
            return new List<FamilyInstance>();
        }


        private static bool CreateAllNotOnlyGabarit(RevitAssemblyViewType viewTypeElevationTop, RevitAssemblyViewType viewType)
        {
            // Wall frames get the full dimension set for every view type except the given top
            // elevation and plan details. Other hosts get it only for top or bottom elevations and
            // plan details, and there the ElevationTop constant is used instead of the parameter.
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
            {
                return viewType != viewTypeElevationTop && !viewType.IsPlanDetail();
            }
            else
            {
                var condition = viewType == RevitAssemblyViewType.ElevationTop || viewType == RevitAssemblyViewType.ElevationBottom || viewType.IsPlanDetail();

                return condition;
            }
        }

        private bool IsLengthlened(FamilyInstance topBiggestZBeam, out int end)
        {
            // end encodes which ends are lengthened: 0 start only, 1 end only, 10 both. Example:
            // start 0.5 and end 0 gives 0; start 0 and end 0.3 gives 1; both positive gives 10.
            // Because false also leaves end at 0, read end only when the method returns true.
            end = 0;
            try
            {
                if (topBiggestZBeam != null)
                {
                    var l1 = topBiggestZBeam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.BEAM_LENGTHEN_START);
                    var l2 = topBiggestZBeam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.BEAM_LENGTHEN_END);

                    // A parameter counts only when strictly positive; zero or negative values mean
                    // not lengthened.
                    if (l1 > 0 || l2 > 0)
                    {
                        if (l1 > 0)
                        {
                            end = 0;
                        }
                        if (l2 > 0)
                        {
                            end = 1;
                        }
                        if (l1 > 0 && l2 > 0)
                        {
                            end = 10;
                        }

                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }


        private void DeleteIfCurveNotEqual(Dimension dim, XYZ vec,bool height=false)
        {
            try
            {
                // Cleanup applies only to wall frames; dimensions of other host types are never
                // deleted here.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                {
                    return;
                }

                // Only straight dimensions are checked; arcs and other curves are left in place.
                if (dim != null && dim.Curve != null && vec != null && ( dim.Curve as Line) != null)
                {
                    XYZ dimLine = (dim.Curve as Line).Direction;

                    // A dimension survives when its line runs along vec in either sense. Example:
                    // vec (1,0,0) keeps a direction (-1,0,0) and deletes (0,1,0). Line.Direction
                    // is a unit vector, so vec must also be unit length or every dimension is
                    // deleted.
                    if (!dimLine.IsAlmostEqualTo(vec) && !dimLine.IsAlmostEqualTo(vec.Negate()))
                    {
                        DocumentUtils.DeleteElement(dim);
                    }
                }
            }
            catch
            {
            }
        }


        private void ReplazeZeroWithDotInDimension(ref Dimension dim)
        {
            try
            {
                if (dim != null)
                {
                    try
                    {
                        // Zero-length segments are stripped first, and the ref parameter hands the
                        // resulting dimension back to the caller. If stripping fails, the original
                        // dimension is kept.
                        dim = DimensionUtilities.RemoveZeroSegments(new List<Dimension>() { dim }, dim.View, true).First();
                    }
                    catch
                    {
                    }

                    if (GLOBAL_SETTINGS.REPLACE_ZERO_WITH_DOT_IN_DIMENSION)
                    {
                        // The element is nudged so Revit recomputes the segment value strings
                        // before they are read.
                        TransformationUtils.MoveElementToRefresh(dim);

                        if (dim.Segments != null)
                        {
                            // Ordinate dimensions are skipped. In the Revit API a single-segment
                            // dimension exposes an empty Segments collection, so it is not
                            // overridden either.
                            if (!DimensionUtilities.IsDimensionOrdinate(dim))
                            {
                                foreach (DimensionSegment segment in dim.Segments)
                                {
                                    if (segment != null)
                                    {
                                        // -10 is a nonzero sentinel, so a segment whose text
                                        // cannot be parsed keeps its value.
                                        double d = -10;
                                        if (!String.IsNullOrWhiteSpace(segment.ValueString))
                                        {
                                            if (!MyUnit.IsFractionalValue(segment.ValueString))
                                            {

                                                // Plain numbers are parsed with the current culture.
                                                // Example: "0" or "0.0" parse to 0 and the segment
                                                // shows ".", while "12" is left unchanged.
                                                if (double.TryParse(segment.ValueString, out d))
                                                {
                                                    if (d == 0)
                                                    {
                                                        segment.ValueOverride = ".";

                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Fractional text such as feet-and-inches strings is
                                                // converted through MyUnit before the zero test.
                                                d = MyUnit.ConvertFractionalStringToApi(segment.ValueString);
                                                if (d == 0)
                                                {
                                                    segment.ValueOverride = ".";
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }


        private void GetFrameSheetingOffset(ref ViewDimensions viewDimensions, Document doc, ViewSection view, FramingHost frameHost, List<HostObject> backOrFrontSheetingWalls, List<WallPartInfo> backOrFrontSheetngParts, FamilyInstance frameStartBeam, List<TotalFrame> totalWallFrames, bool isSheetingView)
        {


            // Both offsets default to 0 and stay 0 if any step fails or too few points are found.
            double remSheet = 0;
            double remLen = 0;
            try
            {
                // Wall end references of the start beam along the view's right direction act as
                // the anchor; listStart is not sorted, so its first entry as returned is used.
                List<PointAndReference> listStart = GetWallEndsPointReferences(doc, frameStartBeam, null, view.RightDirection);

                if (listStart != null && listStart.Count > 0)
                {
                    List<PointAndReference> listSheetingWidth = GetSheetingWidthPointAndReferences(doc, view, backOrFrontSheetingWalls, backOrFrontSheetngParts);

                    List<PointAndReference> listStartAndLengthened = new List<PointAndReference>();

                    // Start points seed the lengthened list so GetLenghtenedReferences can add the
                    // bottom and top plate references to the same list.
                    listStart.ForEach(x => listStartAndLengthened.Add(x));


                    GetLenghtenedReferences(doc, view.RightDirection, totalWallFrames.SelectMany(x => x.GetAllBottomPlateBeams(doc, true)).ToList(), totalWallFrames.SelectMany(x => x.GetAllTopPlateBeams(doc, true)).ToList(), listStartAndLengthened);



                    if (isSheetingView)
                    {

                        try
                        {

                            // Needs at least two sheeting points. Both lists are projected onto
                            // the host plane and flattened with GetXYZWithZ(0), so distances
                            // compare positions within the wall face.
                            if (listSheetingWidth.Count > 1)
                            {
                                Plane tstPlane = frameHost.ParentHost.GetHostObjectPlane();

                                listStart.ForEach(x => x.Point = ProjectionUtils.PointProjectionOnPlane(tstPlane, x.Point));
                                listSheetingWidth.ForEach(x => x.Point = ProjectionUtils.PointProjectionOnPlane(tstPlane, x.Point));
                                listStart.ForEach(x => x.Point = x.Point.GetXYZWithZ(0));
                                listSheetingWidth.ForEach(x => x.Point = x.Point.GetXYZWithZ(0));


                                PointAndReferenceComparer pointAndReferenceComparer = new PointAndReferenceComparer(view.RightDirection, doc);

                                // After sorting along the right direction, the first sheeting
                                // point is used as the sheeting edge.
                                listSheetingWidth.Sort(pointAndReferenceComparer);

                  

                                var vector = VectorUtils.GetVector(listStart[0].Point, listSheetingWidth[0].Point);
                                // The distance is measured along the view's right direction and
                                // made negative when the vector from the frame start to that edge
                                // points to the right side. This gives a signed overhang.
                                remSheet = PointUtils.GetDistance(listStart[0].Point, listSheetingWidth[0].Point, view.RightDirection);
                                if (VectorUtils.IsVectorPointingToSide(vector, view.RightDirection))
                                {
                                    remSheet = -remSheet;
                                }
                            }
                        }
                        catch
                        {
                        }

                    }


                    try
                    {

                        // Same measurement for lengthened plates, but a point on the right side
                        // gives 0 instead of a negative value, so only lengthening past the left
                        // edge is recorded.
                        if (listStartAndLengthened.Count > 1)
                        {
                            Plane tstPlane = frameHost.ParentHost.GetHostObjectPlane();

                            listStart.ForEach(x => x.Point = ProjectionUtils.PointProjectionOnPlane(tstPlane, x.Point));
                            listStartAndLengthened.ForEach(x => x.Point = ProjectionUtils.PointProjectionOnPlane(tstPlane, x.Point));

                            listStart.ForEach(x => x.Point = x.Point.GetXYZWithZ(0));
                            listStartAndLengthened.ForEach(x => x.Point = x.Point.GetXYZWithZ(0));


                            PointAndReferenceComparer pointAndReferenceComparer = new PointAndReferenceComparer(view.RightDirection, doc);

                            listStartAndLengthened.Sort(pointAndReferenceComparer);



                            var vector = VectorUtils.GetVector(listStart[0].Point, listStartAndLengthened[0].Point);
                            remLen = PointUtils.GetDistance(listStart[0].Point, listStartAndLengthened[0].Point, view.RightDirection);
                            if (VectorUtils.IsVectorPointingToSide(vector, view.RightDirection))
                            {
                                remLen = 0;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            catch
            {

            }

            // SheetingOffset is written only for sheeting views. The lengthening offset is written
            // whenever viewDimensions exists, even when it is 0.
            if (viewDimensions != null)
            {
                if (isSheetingView)
                {
                    viewDimensions.SheetingOffset = remSheet;
                }

                viewDimensions.LeftSideLenghtenedTopOrBottom = remLen;
            }
        }
     

      

        private List<PointAndReference> GetSheetingWidthPointAndReferences(Document doc, ViewSection view, List<HostObject> backOrFrontSheetingWalls, List<WallPartInfo> backOrFrontSheetngParts)
        {
            List<PointAndReference> listSheetingWidth = new List<PointAndReference>();
            try
            {
                // Sheeting parts take precedence; the sheeting walls are used only when no parts
                // are given. A failure returns whatever was collected so far.
                if (backOrFrontSheetngParts.Count == 0)
                {
                    foreach (HostObject item in backOrFrontSheetingWalls)
                    {
                        listSheetingWidth.AddRange(GetWallSideReferences(item, view.RightDirection));
                    }
                }
                else
                {
                    foreach (WallPartInfo item in backOrFrontSheetngParts)
                    {
                        listSheetingWidth.AddRange(GetWallSideReferences(item, view.RightDirection, view));
                    }
                }
            }
            catch
            {
            }

            return listSheetingWidth;
        }


        private FamilyInstance GetViewFrameStartBeam(FamilyInstance frameStartBeam, FamilyInstance frameEndBeam, ViewSection view)
        {
            try
            {
                // The test point lies 500 internal units to the view's left of its origin, so the
                // beam closest to it is the one at the view's left end. On failure the given start
                // beam is returned.
                XYZ pTst = view.Origin + view.RightDirection.Negate() * 500;

                return GetTopBottomBeamClosestToPoint(new List<FamilyInstance>() { frameStartBeam, frameEndBeam }, pTst);
            }
            catch
            {
            }

            return frameStartBeam;
        }


     
        private Dimension CreateDimensionAssemblyLength(
            Document doc, ViewSection view, FrameDimensionConfig dimConfig,
            List<HostObject> backOrFrontSheetingWalls,
            List<WallPartInfo> backOrFrontSheetngParts,
            FramingHost frameHost, FamilyInstance frameStartBeam, FamilyInstance frameEndBeam,
            FamilyInstance bottomLowestZBeam, FamilyInstance topBiggestZBeam, bool takeFrame = false)
        {

            // Stays null when a beam or the view is missing, fewer than two references are found,
            // or any step throws.
            Dimension dim = null;

            try
            {
                if (frameStartBeam != null && frameEndBeam != null && view != null)
                {

                    XYZ wallOrFloorRoofOrigin = frameHost.ParentHost.GetHostObjectOrigin();
                    List<PointAndReference> listStart = new List<PointAndReference>();
                    // Frame end references are included only when the config dimensions both frame
                    // and sheeting, or when takeFrame forces it; otherwise only sheeting faces are
                    // measured.
                    if (dimConfig.ViewGraphicsConfig.DimensionFrameAndSheeting || takeFrame)
                    {
                        listStart = GetWallEndsPointReferences(doc, frameStartBeam, frameEndBeam, view.RightDirection);
                    }
                    FrameDimensionConfigItem config = dimConfig.GetDimensionParameters(FrameDimensionType.Horizontal);





                    DimensionType dimType = null;
                    try
                    {
                        // A missing or failing dimension type leaves dimType null, and the
                        // document's default type is then used.
                        dimType = config.GetDimensionType(doc);
                    }
                    catch
                    {
                    }

                    Line line;


                    XYZ f = frameStartBeam.GetLocationCurveCurve().GetEndPoint(0);
                    // Provisional line through the start of the start beam's location curve,
                    // shifted down by DistanceFromFrame and parallel to the view's right
                    // direction. It is used only to work out the final placement.
                    line = LineUtils.NewLineUnbound((f + (view.UpDirection.Negate()) * config.DistanceFromFrame), view.RightDirection);
                    List<PointAndReference> listSecond = new List<PointAndReference>();


                    // As in GetSheetingWidthPointAndReferences, parts take precedence over walls,
                    // but faces here are taken along the host's LeftToRight direction instead of
                    // the view's right direction.
                    if (backOrFrontSheetngParts.Count == 0)
                    {
                        foreach (HostObject item in backOrFrontSheetingWalls)
                        {
                            listSecond.AddRange(GetWallSideReferences(item, frameHost.Fv.LeftToRight));
                        }
                    }
                    else
                    {
                        foreach (WallPartInfo item in backOrFrontSheetngParts)
                        {
                            listSecond.AddRange(GetWallSideReferences(item, frameHost.Fv.LeftToRight, view));
                        }
                    }

                    listSecond.AddRange(listStart);







                    // Ordering by distance from a point 500 units to the left of the host origin
                    // makes the first and last entries the two outermost references. Example:
                    // distances 500.2, 503 and 512 keep the points at 500.2 and 512. An empty list
                    // makes First throw, and null is returned.
                    XYZ tstP = wallOrFloorRoofOrigin + view.RightDirection.Negate() * 500;
                    listSecond = listSecond.OrderBy(x => tstP.DistanceTo(x.Point)).ToList();

                    var listLengthenedFirst = new List<PointAndReference>()
                        {
                            listSecond.First(),
                            listSecond.Last()
                        };



                    ReferenceArray raAPI = new ReferenceArray();


                    listLengthenedFirst.ForEach(x=> raAPI.Append(x.ReferenceAPI));

                    // Lengthened bottom or top beams may add their own references, so the
                    // dimension can extend past the frame ends.
                    GetLenghtenedReferences(doc, frameHost.Fv.LeftToRight, bottomLowestZBeam, topBiggestZBeam, raAPI);



                    if (raAPI.Size > 1)
                    {

                        // The offset from the frame is the config distance plus half the start
                        // beam's GetH value. Top places the line above the beam start, Bottom
                        // places it below, and any other position type keeps the provisional line.
                        var pos = config.GetDimensionDistanceFromFrame(doc, dimType, view, line, raAPI) + frameStartBeam.GetH() / 2;
                        switch (config.PositionType)
                        {
                            case FrameDimensionPositionType.Top:
                                line = LineUtils.NewLineUnbound((f + (view.UpDirection) * pos), view.RightDirection);
                                break;
                            case FrameDimensionPositionType.Bottom:
                                line = LineUtils.NewLineUnbound((f + (view.UpDirection.Negate()) * pos), view.RightDirection);
                                break;
                        }

                        if (dimType == null)
                        {
                            dim = doc.Create.NewDimension(view, line, raAPI);
                        }
                        else
                        {
                            dim = doc.Create.NewDimension(view, line, raAPI, dimType);
                        }

                    }
                }
            }
            catch
            {
            }
            return dim;
        }




    }




}
