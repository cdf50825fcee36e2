/*
 * Builds the dimensions and element selections for assembly section and elevation views of a
 * framed host. Sheeting walls and sheeting parts are split into those in front of and behind the
 * host plane, and the side matching the view type is kept. The overall thickness is then
 * dimensioned from where probe lines cross that sheeting, together with the width references of a
 * bottom beam. Other members filter parts by category and sheathing layer, collect bottom beams
 * from frames, dimension noggings against a bottom beam, and restack top and bottom dimensions.
 * Most steps swallow exceptions and return an empty list or null instead of throwing.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Geometry.DataClasses;

using DimensionType = Autodesk.Revit.DB.DimensionType;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public partial class AssemblyDimensionManager
    {
        /// <summary>
        /// Collects face references where a probe line along the frame normal crosses each sheeting
        /// part, or each sheeting wall when there are no parts. It adds the width references of the
        /// bottom beam nearest the host origin, sorts everything with a comparer built from the
        /// normal, and keeps only the first and last entry. The result is a two-reference dimension
        /// placed on the side given by the vertical dimension config. Returns null when the view is
        /// null, when fewer than two references remain, or when anything throws.
        /// </summary>
        private Dimension CreateDimensionAssemblyThickness(Autodesk.Revit.DB.Document doc,
                                                           ViewSection view,
                                                           FrameDimensionConfig dimConfig,
                                                           List<HostObject> backOrFrontSheetingWalls,
                                                           List<WallPartInfo> backOrFrontSheetngParts,
                                                           List<FamilyInstance> bottomBeams,
                                                           FramingHost frameHost)
        {
            // Stays null on every failure path, so callers must expect no dimension.
            Dimension dim = null;

            try
            {
                // The origin is used only to choose the bottom beam closest to the host.
                XYZ origin = frameHost.ParentHost.GetHostObjectOrigin();
                XYZ normal = frameHost.Fv.Normal;
                XYZ ltr = frameHost.Fv.LeftToRight;

                List<PointAndReference> pointAndRefs = new List<PointAndReference>();

                if (view != null)
                {
                    // Parts take precedence: the walls are probed only when the part list is
                    // empty.
                    if (backOrFrontSheetngParts.Count == 0)
                    {
                        foreach (HostObject wall in backOrFrontSheetingWalls)
                        {
                            XYZ middlePoint = wall.GetBoundingBoxMidPoint();

                            // An unbound line through the bounding-box middle along the normal
                            // passes through the whole sheeting thickness, so it can hit both of
                            // its faces.
                            Curve line = middlePoint.NewLineUnbound(normal);

                            List<Face> faceOfIntersections = null;
                            List<XYZ> intersectionPoints = line.FindIntersectionsMethod(wall, ref faceOfIntersections);

                            // If the line through the middle misses, for example where an opening
                            // sits at the middle, it is retried shifted 1, 2, … 9 internal units
                            // along the left-to-right direction. The retry stops at the first
                            // shift that hits, and it only moves in that one direction.
                            if (intersectionPoints.Count == 0)
                            {
                                for (int i = 1; i < 10; i++)
                                {
                                    line = (middlePoint + ltr * 1 * i).NewLineUnbound(normal);
                                    intersectionPoints = line.FindIntersectionsMethod(wall, ref faceOfIntersections);
                                    if (intersectionPoints.Count > 0)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (intersectionPoints != null && intersectionPoints.Count > 0)
                            {
                                for (int i = 0; i < intersectionPoints.Count; i++)
                                {
                                    // Each point is paired with the face at the same index; a
                                    // missing face or reference throws, and only that point is
                                    // skipped.
                                    try
                                    {
                                        pointAndRefs.Add(new PointAndReference(
                                            intersectionPoints[i],
                                            faceOfIntersections[i].Reference,
                                            ""));
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (WallPartInfo wallPartInfo in backOrFrontSheetngParts)
                        {
                            XYZ middlePoint = wallPartInfo.WallPart.GetBoundingBoxMidPoint();

                            Curve line = middlePoint.NewLineUnbound(normal);

                            List<Face> faceOfIntersections = null;
                            List<XYZ> intersectionPoints = line.FindIntersectionsMethod(wallPartInfo.WallPart, ref faceOfIntersections);

                            // Same probe and retry as for walls, applied to the part element
                            // carried by each part info.
                            if (intersectionPoints.Count == 0)
                            {
                                for (int i = 1; i < 10; i++)
                                {
                                    line = (middlePoint + ltr * 1 * i).NewLineUnbound(normal);
                                    intersectionPoints = line.FindIntersectionsMethod(wallPartInfo.WallPart, ref faceOfIntersections);
                                    if (intersectionPoints.Count > 0)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (intersectionPoints != null && intersectionPoints.Count > 0)
                            {
                                for (int i = 0; i < intersectionPoints.Count; i++)
                                {
                                    try
                                    {
                                        pointAndRefs.Add(new PointAndReference(
                                            intersectionPoints[i],
                                            faceOfIntersections[i].Reference,
                                            ""));
                                    }
                                    catch { }
                                }
                            }
                        }
                    }


                    // Beam references and sorting go into a separate list, so the raw sheeting
                    // references collected above are left untouched.
                    List<PointAndReference> pointAndRefCopy = new List<PointAndReference>();
                    foreach (PointAndReference pr in pointAndRefs)
                    {
                        pointAndRefCopy.Add(pr);
                    }

                    FamilyInstance bottomOfStudiA = GetTopBottomBeamClosestToPoint(bottomBeams, origin);

                    // Beam width references are added only when a closest bottom beam was found;
                    // otherwise only sheeting references take part.
                    if (bottomOfStudiA != null)
                    {
                        List<PointAndReference> p = GetTopBottomWidthPointReferences(doc, bottomOfStudiA, null, normal);

                        if (p != null)
                        {
                            pointAndRefCopy.AddRange(p);
                        }
                    }

                    PointAndReferenceComparer sorter = new PointAndReferenceComparer(normal, doc);

                    // After sorting, only the two ends of the order are kept. With fewer than two
                    // entries the final list stays empty, and the count check below skips
                    // creation.
                    pointAndRefCopy.Sort(sorter);

                    List<PointAndReference> pointAndRefFinal = new List<PointAndReference>();

                    if (pointAndRefCopy.Count > 1)
                    {
                        pointAndRefFinal = new List<PointAndReference>()
                        {
                            pointAndRefCopy.First(),
                            pointAndRefCopy.Last()
                        };
                    }

                    // Holds the same two entries in the same order as the final list; their
                    // references feed the reference array.
                    List<PointAndReference> reversePointAndRefFinal = new List<PointAndReference>();
                    reversePointAndRefFinal.AddRange(pointAndRefFinal);

                    // The vertical config item supplies the dimension type, the distance from the
                    // frame and the Left/Right position used below.
                    FrameDimensionConfigItem item = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);

                    DimensionType dimType = null;

                    // Default placement line: it starts one unit back from the beam's
                    // location-curve start, against the beam direction, and runs along the host
                    // bottom-to-top direction. It is used to compute the distance, and it stays
                    // the dimension line when the position is neither Left nor Right or when the
                    // block below throws.
                    Line line1 = (bottomOfStudiA.GetLocationCurveCurve().GetEndPoint(0) + bottomOfStudiA.GetVectorOfElementLocationLine().Negate() * 1).
                                 NewLineUnbound(FrameHostBottomToTopDirection);

                    Autodesk.Revit.DB.ReferenceArray raAPI = new Autodesk.Revit.DB.ReferenceArray();

                    reversePointAndRefFinal.ForEach(x =>
                    {
                        raAPI.Append(x.ReferenceAPI);
                    });

                    // An exception inside this block keeps whatever values dimType and line1
                    // already had, so the dimension can still be created with the default type or
                    // the default line.
                    try
                    {
                        dimType = item.GetDimensionType(doc);

                        double distance = item.GetDimensionDistanceFromFrame(doc, dimType, view, line1, raAPI);

                        int startPt = 0;
                        int n = 1;

                        Curve curveUN = null;

                        switch (item.PositionType)
                        {
                            // The beam closest to a point 500 units left of the view origin is
                            // chosen. End 0 of its curve is used when the curve's direction
                            // matches the view's right direction, otherwise end 1. The line is
                            // pushed further left by the configured distance and runs along the
                            // frame normal, across the thickness.
                            case (FrameDimensionPositionType.Left):
                                {
                                    bottomOfStudiA = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection.Negate() * 500);
                                    curveUN = bottomOfStudiA.GetLocationCurveCurve();

                                    if (!curveUN.Get2DVector().IsAlmostEqualTo(view.RightDirection))
                                    {
                                        startPt = 1;
                                    }

                                    line1 = (curveUN.GetEndPoint(startPt) + view.RightDirection.Negate() * distance).NewLineUnbound(normal);
                                    break;

                                }
                            // Mirror of the Left case: the beam is picked 500 units to the right,
                            // end 1 is used when the curve runs along the right direction, and the
                            // line is pushed right by the distance.
                            case (FrameDimensionPositionType.Right):
                                {
                                    bottomOfStudiA = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection * 500);
                                    curveUN = bottomOfStudiA.GetLocationCurveCurve();

                                    if (curveUN.Get2DVector().IsAlmostEqualTo(view.RightDirection))
                                    {
                                        startPt = 1;
                                    }

                                    line1 = (curveUN.GetEndPoint(startPt) + view.RightDirection * distance).NewLineUnbound(normal);
                                    break;
                                }
                        }
                    }
                    catch { }


                    if (reversePointAndRefFinal != null && reversePointAndRefFinal.Count > 1)
                    {
                        // With no configured type, the overload without a type is used, which
                        // applies the document's default dimension type.
                        if (dimType == null)
                            dim = doc.Create.NewDimension(view, line1, raAPI);
                        else
                            dim = doc.Create.NewDimension(view, line1, raAPI, dimType);
                    }
                }
            }
            catch { }

            return dim;
        }


        /// <summary>
        /// Sorts the assembly's parts into front and back of the host plane by probing each one
        /// with a line along the frame normal and testing its hit points against that plane. Each
        /// part is stored with the midpoint of its two hits when there are exactly two. A front or
        /// back elevation gets only its side; any other view type gets the back parts followed by
        /// the front parts. A part whose processing throws is left out of both lists.
        /// </summary>
        private List<WallPartInfo> GetSheetingParts(List<Part> partsInAssembly,
                                                    RevitAssemblyViewType viewType,
                                                    FramingHost frameHost)
        {
            List<WallPartInfo> parts = new List<WallPartInfo>();

            try
            {
                XYZ normal = frameHost.Fv.Normal;


                List<WallPartInfo> partsInFront = new List<WallPartInfo>();
                List<WallPartInfo> partsInBack = new List<WallPartInfo>();

                XYZ origin = frameHost.ParentHost.GetHostObjectOrigin();
                Plane plane = frameHost.ParentHost.GetHostObjectPlane();

                // The host normal is only used to build the fallback probe line when the part's
                // own middle point cannot be obtained.
                XYZ hostNormal = frameHost.ParentHost.GetHostObjectNormal();


                foreach (Part part in partsInAssembly)
                {
                    if (part != null)
                    {
                        try
                        {
                            Plane p = null;
                            Curve l = null;

                            try
                            {
                                XYZ middlePoint = part.GetBoundingBoxMidPoint();
                                p = PlaneUtils.NewPlane(normal, middlePoint);
                                l = middlePoint.NewLineUnbound(normal);
                            }
                            catch
                            {


                            }


                            // Fallback probe: it goes through the middle of the host's location
                            // curve, raised by INTERSECTION_OFFSET along bottom-to-top, and runs
                            // along the host normal.
                            if (l == null)
                            {
                                l = (frameHost.ParentHost.GetLocationCurveCurve().GetMiddlePointOfCurve()
                                         + FrameHostBottomToTopDirection * INTERSECTION_OFFSET).NewLineUnbound(hostNormal);
                            }


                            XYZ intersectionPoint = null;

                            List<Face> faceOfIntersections = new List<Face>();
                            List<XYZ> intersectionPoints = new List<XYZ>();

                            XYZ pntToLeft = null;

                            bool isInFront = false;

                            if (frameHost != null)
                            {
                                intersectionPoints =
                                                   l.FindIntersectionsMethod(part,
                                                   ref faceOfIntersections);

                                // A miss is retried shifted 1 to 9 units along the host
                                // start-to-end direction from the part's bounding-box middle,
                                // stopping at the first hit.
                                if (intersectionPoints.Count == 0)
                                {
                                    XYZ middlePoint = part.GetBoundingBoxMidPoint();

                                    XYZ vectorOfBeam = FrameHostStartToEndDirection;

                                    for (int i = 1; i < 10; i++)
                                    {
                                        l = (middlePoint + vectorOfBeam * 1 * i).NewLineUnbound(normal);
                                        intersectionPoints =
                                            l.FindIntersectionsMethod(part,
                                            ref faceOfIntersections);
                                        if (intersectionPoints.Count > 0)
                                        {
                                            break;
                                        }
                                    }
                                }

                                if (intersectionPoints != null)
                                {
                                    // Each hit point is projected onto the host plane. The part
                                    // counts as in front as soon as one hit's vector to its
                                    // projection is not almost equal to the frame normal. A part
                                    // with no hits stays in the back list.
                                    foreach (XYZ intPnt in intersectionPoints)
                                    {
                                        XYZ p2 = ProjectionUtils.PointProjectionOnPlane(plane, intPnt);

                                        XYZ v = intPnt.Get2DVector(p2);

                                        if (!v.IsAlmostEqualTo(normal))
                                        {
                                            isInFront = true;
                                            break;
                                        }
                                    }

                                    // Only with exactly two hits is the stored point set, to the
                                    // midpoint between entry and exit, which lies inside the
                                    // part's thickness. With any other count it stays null.
                                    if (intersectionPoints.Count == 2)
                                    {
                                        pntToLeft = (intersectionPoints[0] + intersectionPoints[1]) / 2;
                                    }
                                }
                            }
                            
                            try
                            {
                                // For wall hosts the stored point is moved to the host origin's
                                // height. Any failure here leaves the point as it was.
                                if (frameHost.ParentHost is Wall)
                                {
                                    pntToLeft = pntToLeft.GetXYZWithZ(origin.Z);
                                }
                            }
                            catch { }


                            if (isInFront)
                                partsInFront.Add(new WallPartInfo(part, pntToLeft));
                            else
                                partsInBack.Add(new WallPartInfo(part, pntToLeft));
                        }
                        catch { }
                    }
                }

                if (viewType == RevitAssemblyViewType.ElevationFront)
                {
                    parts = partsInFront;
                }

                else if (viewType == RevitAssemblyViewType.ElevationBack)
                {
                    parts = partsInBack;
                }

                else
                {
                    // The back list is reused, so the front parts are appended after the back
                    // parts in one list.
                    parts = partsInBack;
                    parts.AddRange(partsInFront);
                }
            }
            catch { }

            return parts;
        }

        /// <summary>
        /// Keeps elements whose category id is OST_Parts and casts them to Part. An empty list, or
        /// an exception (for example a null list making Any throw), gives an empty list.
        /// </summary>
        public static List<Part> GetPartsInElements(List<Element> elements)
        {
            List<Part> parts = new List<Part>();

            try
            {
                if (elements.Any())
                {
                    parts = elements.FindAll(x => x != null && x.Category != null && x.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Parts).Cast<Part>().ToList();
                }
            }
            catch { }

            return parts;
        }


        /// <summary>
        /// Keeps the parts that belong to sheeting layers whose layer type equals flt, matched
        /// through the host's compound-structure layers and the bottom-to-top direction, then drops
        /// those hidden in view v. If any step throws, every part found by category is returned
        /// unfiltered instead.
        /// </summary>
        public static List<Part> GetPartsInAssemblyOnlySpecifiedSheathing(
                                    List<Element> elements,
                                    FrameLayerType flt, FramingHost frameHost,
                                    View v,
                                    XYZ bottomToTop)
        {
            List<Part> parts = GetPartsInElements(elements);

            try
            {
                List<CompoundStructureLayerInfo> allLayerInfo = FrameAssemblyUtilities.GetSheetingLayers(frameHost,
                                                                                                        x => (x == flt));

                List<Part> layerParts = ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts.AssemblyPartsByConfigUtilities.GetLayerParts(frameHost, allLayerInfo, parts, bottomToTop);

                layerParts.RemoveAll(x => x.IsHidden(v));

                return layerParts;
            }
            catch { }

            return parts;
        }

        /// <summary>
        /// Same front/back split as for parts, but decided from the middle of each wall's location
        /// curve projected onto the host plane instead of a probe line. A wall without a usable
        /// location curve throws and is skipped. Other view types again get back walls followed by
        /// front walls.
        /// </summary>
        private List<HostObject> GetSheetingWalls(List<HostObject> wallsInAssembly,
                                                  RevitAssemblyViewType viewType,
                                                  FramingHost frameHost)
        {
            List<HostObject> wall = new List<HostObject>();

            try
            {
                Plane plane = frameHost.ParentHost.GetHostObjectPlane();
                XYZ normal = frameHost.Fv.Normal;

                List<HostObject> wallsInFront = new List<HostObject>();
                List<HostObject> wallsInBack = new List<HostObject>();


                foreach (HostObject hostObject in wallsInAssembly)
                {
                    if (hostObject != null)
                    {
                        try
                        {
                            XYZ origin = hostObject.GetLocationCurveCurve().GetMiddlePointOfCurve();
                            XYZ p = ProjectionUtils.PointProjectionOnPlane(plane, origin);
                            XYZ v = origin.Get2DVector(p);

                            if (!v.IsAlmostEqualTo(normal))
                            {
                                wallsInFront.Add(hostObject);
                            }

                            else
                            {
                                wallsInBack.Add(hostObject);
                            }
                        }
                        catch { }
                    }
                }

                if (viewType == RevitAssemblyViewType.ElevationFront)
                {
                    wall = wallsInFront;
                }

                else if (viewType == RevitAssemblyViewType.ElevationBack)
                {
                    wall = wallsInBack;
                }

                else
                {
                    wall = wallsInBack;
                    wall.AddRange(wallsInFront);
                }
            }
            catch { }

            return wall;
        }

        /// <summary>
        /// Maps the elements to frame hosts through GLOBAL_STATE. An empty input, or any result
        /// that is not a HostObject (Cast throws), ends in an empty list.
        /// </summary>
        public static List<HostObject> GetFrameHostInElement(List<Element> elements)
        {
            List<HostObject> hostObjects = new List<HostObject>();

            try
            {
                if (elements.Any())
                {
                    hostObjects = GLOBAL_STATE.GetFrameHostFromElements(elements).Cast<HostObject>().ToList();
                }
            }
            catch { }

            return hostObjects;
        }

        /// <summary>
        /// Handles only the entries tagged Top or Bottom; other positions and null entries are
        /// ignored. Top groups are flattened in input order and chained along bottom-to-top. Bottom
        /// groups are chained in the opposite direction, inside their own try, so a failure stops
        /// the remaining bottom moves silently.
        /// </summary>
        private void ChangeVerticalDimensionsPositions(ViewSection viewSectionA,
                                                       List<Tuple<List<Dimension>, FrameDimensionPositionType>> horizontalDimensions)
        {
            List<List<Dimension>> dimensionsBottom = new List<List<Dimension>>();

            horizontalDimensions.ForEach(x =>
            {
                if (x != null)
                {
                    if (x.Item2 == FrameDimensionPositionType.Bottom)
                    {
                        dimensionsBottom.Add(x.Item1);
                    }
                }
            });

            List<List<Dimension>> dimensionsTop = new List<List<Dimension>>();

            horizontalDimensions.ForEach(x =>
            {
                if (x != null)
                {
                    if (x.Item2 == FrameDimensionPositionType.Top)
                    {
                        dimensionsTop.Add(x.Item1);
                    }
                }
            });

            if (dimensionsTop.Count > 0)
            {
                List<Dimension> dims = new List<Dimension>();

                dimensionsTop.ForEach(x =>
                {
                    dims.AddRange(x);
                });

                ShiftDimensions(viewSectionA, dims, FrameHostBottomToTopDirection);
            }

            if (dimensionsBottom.Count > 0)
            {
                try
                {
                    List<Dimension> dims = new List<Dimension>();

                    dimensionsBottom.ForEach(x =>
                    {
                        dims.AddRange(x);
                    });

                    // Walks from the last dimension to the first. With d0, d1, d2, d1 is offset
                    // from d2 first, then d0 from the already moved d1, so the last dimension
                    // stays put and the others stack away from it.
                    for (int i = dims.Count - 1; i >= 0; i--)
                    {
                        if (i != 0)
                        {
                            dims[i - 1].ChangeDimensionOffsetFromAnotherDimension(dims[i],
                                                              FrameHostBottomToTopDirection.Negate(), 0, viewSectionA.Scale, viewSectionA.ViewDirection);
                        }
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// Chains each dimension off the one after it along vec, with the same last-to-first order,
        /// so the last one is the fixed anchor. An empty list or a single dimension moves nothing.
        /// </summary>
        private void ShiftDimensions(ViewSection viewSectionA,
                                     List<Dimension> dims,
                                     XYZ vec)
        {


            for (int i = dims.Count - 1; i >= 0; i--)
            {
                if (i != 0)
                {
                    dims[i - 1].ChangeDimensionOffsetFromAnotherDimension(dims[i],
                                                              vec, 0, viewSectionA.Scale, viewSectionA.ViewDirection);
                }
            }
        }


        /// <summary>
        /// Dimensions noggings vertically against a bottom beam. The beam chosen is the one nearest
        /// a point 500 units below the first nogging's middle, and its references start the array.
        /// A nogging adds its reference only when its top/bottom lookup returns exactly one. The
        /// line runs bottom-to-top through the first nogging's middle. An empty nogging list throws
        /// on elements[0], and the method returns null.
        /// </summary>
        private Dimension CretateSimpleDimensionsNoggings(
                                               Document doc,
                                               List<FamilyInstance> bottomBeams,
                                               List<FamilyInstance> elements,
                                               ViewSection view,
                                               XYZ vector,
                                               FrameDimensionConfig dimConfig
            )
        {
            Dimension dim = null;

            try
            {

                if (elements != null)
                {
                    if (view != null)
                    {

                        FamilyInstance bottomOfStudiA = GetTopBottomBeamClosestToPoint(bottomBeams, elements[0].GetLocationCurveCurve().GetMiddlePointOfCurve() +
                                                                                              FrameHostBottomToTopDirection.Negate() * 500);

                        ReferenceArray raAPI = GetBottomBeamReferences(view, vector, bottomOfStudiA);

                        foreach (FamilyInstance fi in elements)
                        {
                            if (fi != null)
                            {
                                ReferenceArray ra =
                                    GetTopBottomReferences(doc, fi, null, vector);

                                if (ra.Size == 1)
                                {
                                    foreach (Reference refr in ra)
                                    {
                                        raAPI.Append(refr);
                                    }
                                }
                            }
                        }

                        Curve curve = elements[0].GetLocationCurveCurve();

                        Line line1 = curve.GetMiddlePointOfCurve().NewLineUnbound(FrameHostBottomToTopDirection);

                        FrameDimensionConfigItem item = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);

                        DimensionType dimType = item.GetDimensionType(doc);

                        if (dimType == null)
                            dim = doc.Create.NewDimension(view, line1, raAPI);
                        else
                            dim = doc.Create.NewDimension(view, line1, raAPI, dimType);


                        // The new dimension is moved along start-to-end by its type's snap
                        // distance times the view scale. If the move fails, the dimension remains
                        // where it was created.
                        if (dim != null)
                        {
                            try
                            {


                                double snap = GetDimensionSnapDistance(dim.DimensionType);

                                ElementTransformUtils.MoveElement(dim.Document, dim.Id,
                                    FrameHostStartToEndDirection *
                                    snap * view.Scale);


                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

            return dim;
        }



        /// <summary>
        /// Flattens the most-bottom beams of every frame's bottom profile into one list. Any
        /// exception discards everything and returns an empty list.
        /// </summary>
        private static List<FamilyInstance> GetAllMostBotomBottomBeams(Autodesk.Revit.DB.Document doc,
                                                                                List<TotalFrame> totalWallFrames)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();

            try
            {
                beams = totalWallFrames.SelectMany(x => x.GetBottomProfileMostBottomBeams(doc)).ToList();

            }
            catch { }

            return beams;
        }
    }
}
