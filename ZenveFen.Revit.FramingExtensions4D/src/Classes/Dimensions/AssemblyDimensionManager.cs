/*
 * Builds Revit overall-extent dimensions and dimension lines for a framing assembly in a view.
 * Each entry point collects the view faces of the given elements. From the faces' edge endpoints
 * it finds the two points farthest apart along a search direction. Each point becomes a face
 * reference or an edge reference for Document.Create.NewDimension. The FrameDimensionConfig item
 * gives an offset and a position type, which pick which of _mostDistantPoints' Top, Bottom, Left
 * or Right points the line is shifted from, along FrameHostBottomToTopDirection or
 * FrameHostStartToEndDirection. Roof frames (IsRoofFrame) take references from all of _allElements
 * instead of a single beam.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using System.Collections.Generic;
using System;
using ZenveFen.Utilities;
using Autodesk.Revit.UI;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.ApplicationServices;
using System.Linq;
using ZenveFen.Common;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public partial class AssemblyDimensionManager
    {
        private FramingHost _hostObject;

        /// <summary>
        /// Creates the overall width dimension between the two extreme faces or edges of elements
        /// along searchDirection, using the config's Horizontal item for type and offset. With
        /// position Top the line passes through _mostDistantPoints.Top raised by the offset; with
        /// Bottom it passes through _mostDistantPoints.Bottom lowered by it. Either way it runs
        /// along the view direction crossed with FrameHostBottomToTopDirection. Any exception makes
        /// the method return null.
        /// </summary>
        public Dimension CreateGabaritDimensionWidth(View view, XYZ searchDirection, List<FamilyInstance> elements, FrameDimensionConfig dimConfig,
            FamilyInstance beam1, FamilyInstance beam2, Autodesk.Revit.DB.XYZ topBiggestZPoint, Autodesk.Revit.DB.XYZ bottomLowestZPoint)
        {
            try
            {
                List<FaceAndReference> allFacesByDirection = GetMostDistantGabarits(view, searchDirection, elements);
                if (allFacesByDirection.Count > 0)
                {
                    ReferenceArray referenceArray = GetReferenceArray(allFacesByDirection, searchDirection);

                    FrameDimensionConfigItem frameDimensionConfigItem = dimConfig.GetDimensionParameters(FrameDimensionType.Horizontal);
                    Autodesk.Revit.DB.DimensionType dimensionType = null;
                    // A failure to resolve the configured type is ignored, so the dimension can
                    // still be made with the document's default type through the three-argument
                    // NewDimension.
                    try
                    {
                        dimensionType = frameDimensionConfigItem.GetDimensionType(view.Document);
                    }
                    catch
                    {
                    }

                    // This first line, through topBiggestZPoint along
                    // FrameHostStartToEndDirection, is the input to the offset calculation and
                    // stays the dimension line when PositionType is neither Top nor Bottom.
                    Line line = LineUtils.NewLineUnbound(topBiggestZPoint, FrameHostStartToEndDirection);
                    double distnce = frameDimensionConfigItem.GetDimensionDistanceFromFrame(view.Document, dimensionType, view, line, referenceArray);
                    // Example: an offset of 0.5 with an up direction of (0,0,1) gives a shift of
                    // (0,0,0.5), added for Top and subtracted for Bottom.
                    XYZ pointShift = FrameHostBottomToTopDirection * distnce;

                    Dimension dimension;
                    switch (frameDimensionConfigItem.PositionType)
                    {
                        case FrameDimensionPositionType.Top:
                            line = LineUtils.NewLineUnbound(_mostDistantPoints.Top + pointShift, view.ViewDirection.CrossProduct(FrameHostBottomToTopDirection));
                            break;

                        case FrameDimensionPositionType.Bottom:
                            line = LineUtils.NewLineUnbound(_mostDistantPoints.Bottom + pointShift.Negate(), view.ViewDirection.CrossProduct(FrameHostBottomToTopDirection));
                            break;
                    }

                    if (dimensionType == null)
                        dimension = view.Document.Create.NewDimension(view, line, referenceArray);
                    else
                        dimension = view.Document.Create.NewDimension(view, line, referenceArray, dimensionType);
                    return dimension;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// For roof frames, wraps each reference from GetBottomBeamReferences in a
        /// PointAndReference with a zero point and the "Beam" tag. Other frames delegate to the
        /// Document overload of GetTopBottomPointReferences with no second beam, searching along
        /// FrameHostBottomToTopDirection rather than searchDirection.
        /// </summary>
        public List<PointAndReference> GetBottomBeamReferencesPointAndReference(View view, XYZ searchDirection, FamilyInstance bottomBeam)
        {
            if (IsRoofFrame())
            {
                ReferenceArray referenceArray = GetBottomBeamReferences(view, searchDirection, bottomBeam);

                List<PointAndReference> reference = new List<PointAndReference>();
                foreach (Reference item in referenceArray)
                {
                    reference.Add(new PointAndReference(XYZ.Zero, item, "Beam"));
                }

                return reference;
            }
            else
            {
                return GetTopBottomPointReferences(view.Document, bottomBeam, null, FrameHostBottomToTopDirection);
            }
        }

        /// <summary>
        /// For roof frames, takes the two extreme entries across _allElements along searchDirection
        /// and wraps the single reference chosen for each, first extreme then last. Other frames go
        /// to the Document overload with both beams.
        /// </summary>
        private List<PointAndReference> GetTopBottomPointReferences(View view, FamilyInstance beamBottom, FamilyInstance beam2, XYZ searchDirection)
        {
            if (IsRoofFrame())
            {
                List<FaceAndReference> allFacesByDirection = GetMostDistantGabarits(view, searchDirection, _allElements);

                List<PointAndReference> refs = new List<PointAndReference>();
                foreach (FaceAndReference faceAndReference in allFacesByDirection)
                {
                    ReferenceArray referenceArray = GetReferenceArray(faceAndReference, searchDirection);

                    foreach (Reference item in referenceArray)
                    {
                        refs.Add(new PointAndReference(XYZ.Zero, item, "Beam"));
                    }
                }

                return refs;
            }


            return GetTopBottomPointReferences(view.Document, beamBottom, beam2, searchDirection);
        }

        /// <summary>
        /// Returns one reference at the first extreme along searchDirection. It measures bottomBeam
        /// alone when one is given, or all of _allElements for a roof frame with no beam. When
        /// neither applies, the face list stays empty and GetTopBottomReferences on the document
        /// supplies the references.
        /// </summary>
        public ReferenceArray GetBottomBeamReferences(View view, XYZ searchDirection, FamilyInstance bottomBeam)
        {
            ReferenceArray referenceArray = new ReferenceArray();
            List<FaceAndReference> allFacesByDirection = new List<FaceAndReference>();

            if (bottomBeam != null)
            {
                allFacesByDirection = GetMostDistantGabarits(view, searchDirection, new List<FamilyInstance>() { bottomBeam });
            }
            else if (IsRoofFrame())
            {
                allFacesByDirection = GetMostDistantGabarits(view, searchDirection, _allElements);
            }

            if (allFacesByDirection.Count > 0)
            {
                // Only the first entry is used, the one that sorted first under the direction
                // comparer in GetMostDistantPointsByDirection.
                referenceArray = GetReferenceArray(allFacesByDirection.First(), searchDirection);
            }
            else
            {
                referenceArray = GetTopBottomReferences(view.Document, bottomBeam, null, searchDirection);
            }

            return referenceArray;
        }

        /// <summary>
        /// Collects the view-specific faces of elements and keeps the planar faces that
        /// FaceUtils.FindPlannarFacesByDirection matches to searchDirection. Both lists go to
        /// GetPriorityByDirection, which yields the two extreme entries.
        /// </summary>
        private static List<FaceAndReference> GetMostDistantGabarits(View view, XYZ searchDirection, List<FamilyInstance> elements)
        {
            bool createEdges = true;

            List<PlanarFace> allFacesByDirection = new List<PlanarFace>();
            Transform tFaces = Transform.Identity;

            var allFaces = elements.SelectMany(x => FaceUtils.GetFacesAll(x, view)).ToList();


            // createEdges is set to true above, so the view-dependent GetFacesAll overload
            // supplies the faces here.
            if (createEdges)
            {
                allFaces = elements.SelectMany(x => FaceUtils.GetFacesAll(x, view)).ToList();
            }
            else
            {
                var allFaces1 = elements.SelectMany(x => FaceUtils.GetFacesAll(x)).ToList();
                allFaces = (from x in allFaces1
                            select new ZenveFen.Geometry.FaceAndTransfom(x, Transform.Identity)).ToList();
            }

            // Faces without a transform get Identity so later code can apply T without null
            // checks.
            allFaces.ForEachExt(x =>  { if (x.T == null) x.T = Transform.Identity; });

            allFacesByDirection = FaceUtils.FindPlannarFacesByDirection(searchDirection, allFaces).Select(x => x.Face).Cast<PlanarFace>().ToList();


            // tFaces stays Identity, so ConvertEdgeP leaves the extreme points unchanged when they
            // are matched against faces.
            var priority = GetPriorityByDirection(view.Document, tFaces, allFaces, allFacesByDirection, searchDirection);


            return priority;
        }


        /// <summary>
        /// Returns final dimension for frame perimetr
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <param name="vector"></param>
        /// <param name="dimConfig"></param>
        /// <param name="elements"></param>
        public Dimension CreateGabaritDimensionHeight(Autodesk.Revit.DB.Document doc, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig, List<FamilyInstance> elements)
        {
            Dimension dimension = null;

            try
            {
                // The search direction is always the view's right direction; the passed vector is
                // replaced before use.
                vector = view.RightDirection;
                List<FaceAndReference> allFacesByDirection = GetMostDistantGabarits(view, vector, elements);
                if (allFacesByDirection.Count > 0)
                {
                    ReferenceArray referenceArray = GetReferenceArray(allFacesByDirection, vector);
                    // Initial vertical line through the first extreme's edge point, or its face
                    // origin when there is no edge, moved one unit against
                    // FrameHostStartToEndDirection. It feeds the offset calculation. It remains
                    // the line when PositionType is neither Left nor Right, or when the config
                    // calls throw.
                    Line line = LineUtils.NewLineUnbound((allFacesByDirection.First().Edge?.Point ?? allFacesByDirection.First().GetOrigin()) + FrameHostStartToEndDirection.Negate() * 1, FrameHostBottomToTopDirection);

                    FrameDimensionConfigItem frameDimensionConfigItem = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);
                    Autodesk.Revit.DB.DimensionType dimensionType = null;
                    // Type lookup and offset share one try, so if GetDimensionType throws, no
                    // offset is applied and the initial line is used with the default dimension
                    // type.
                    try
                    {
                        dimensionType = frameDimensionConfigItem.GetDimensionType(doc);
                        double distnce = frameDimensionConfigItem.GetDimensionDistanceFromFrame(doc, dimensionType, view, line, referenceArray);
                        switch (frameDimensionConfigItem.PositionType)
                        {
                            case FrameDimensionPositionType.Left:
                                // Example: with a start-to-end direction of (1,0,0) and an offset
                                // of 2, Left places the line at _mostDistantPoints.Left minus
                                // (2,0,0), and Right at _mostDistantPoints.Right plus (2,0,0).
                                line = LineUtils.NewLineUnbound(_mostDistantPoints.Left + FrameHostStartToEndDirection.Negate() * distnce, FrameHostBottomToTopDirection);
                                break;

                            case FrameDimensionPositionType.Right:
                                line = LineUtils.NewLineUnbound(_mostDistantPoints.Right + FrameHostStartToEndDirection * distnce, FrameHostBottomToTopDirection);
                                break;
                        }
                    }
                    catch { }

                    if (dimensionType == null)
                        dimension = doc.Create.NewDimension(view, line, referenceArray);
                    else
                        dimension = doc.Create.NewDimension(view, line, referenceArray, dimensionType);
                }
            }
            catch
            {

            }

            return dimension;
        }

        /// <summary>
        /// Computes the same vertical line as CreateGabaritDimensionHeight, but along the given
        /// vector and without creating a dimension. It returns null when no faces are found or an
        /// outer exception occurs.
        /// </summary>
        public Line GetLeftRightDimensionLine(View view, XYZ vector, FrameDimensionConfig dimConfig, List<FamilyInstance> elements)
        {
            Line line = null;

            try
            {
                List<FaceAndReference> allFacesByDirection = GetMostDistantGabarits(view, vector, elements);
                if (allFacesByDirection.Count > 0)
                {
                    ReferenceArray referenceArray = GetReferenceArray(allFacesByDirection, vector);
                    line = LineUtils.NewLineUnbound((allFacesByDirection.First().Edge?.Point ?? allFacesByDirection.First().GetOrigin()) + FrameHostStartToEndDirection.Negate() * 1, FrameHostBottomToTopDirection);

                    FrameDimensionConfigItem frameDimensionConfigItem = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);
                    Autodesk.Revit.DB.DimensionType dimensionType = null;
                    try
                    {
                        dimensionType = frameDimensionConfigItem.GetDimensionType(view.Document);
                        double distnce = frameDimensionConfigItem.GetDimensionDistanceFromFrame(view.Document, dimensionType, view, line, referenceArray);
                        switch (frameDimensionConfigItem.PositionType)
                        {
                            case FrameDimensionPositionType.Left:
                                line = LineUtils.NewLineUnbound(_mostDistantPoints.Left + FrameHostStartToEndDirection.Negate() * distnce, FrameHostBottomToTopDirection);
                                break;

                            case FrameDimensionPositionType.Right:
                                line = LineUtils.NewLineUnbound(_mostDistantPoints.Right + FrameHostStartToEndDirection * distnce, FrameHostBottomToTopDirection);
                                break;
                        }
                    }
                    catch { }
                }
            }
            catch { }

            return line;
        }

        /// <summary>
        /// Horizontal counterpart: the line runs along FrameHostStartToEndDirection and starts one
        /// unit below the first extreme. For Top or Bottom it is shifted from
        /// _mostDistantPoints.Top or Bottom by the configured offset along
        /// FrameHostBottomToTopDirection.
        /// </summary>
        public Line GetTopBottomDimensionLine(View view, XYZ vector, FrameDimensionConfig dimConfig, List<FamilyInstance> elements)
        {
            Line line = null;

            try
            {
                List<FaceAndReference> allFacesByDirection = GetMostDistantGabarits(view, vector, elements);
                if (allFacesByDirection.Count > 0)
                {
                    ReferenceArray referenceArray = GetReferenceArray(allFacesByDirection, vector);
                    line = LineUtils.NewLineUnbound((allFacesByDirection.First().Edge?.Point ?? allFacesByDirection.First().GetOrigin()) + FrameHostBottomToTopDirection.Negate() * 1, FrameHostStartToEndDirection);

                    FrameDimensionConfigItem frameDimensionConfigItem = dimConfig.GetDimensionParameters(FrameDimensionType.Horizontal);
                    Autodesk.Revit.DB.DimensionType dimensionType = null;
                    try
                    {
                        dimensionType = frameDimensionConfigItem.GetDimensionType(view.Document);

                        double distnce = frameDimensionConfigItem.GetDimensionDistanceFromFrame(view.Document, dimensionType, view, line, referenceArray);
                        switch (frameDimensionConfigItem.PositionType)
                        {
                            case FrameDimensionPositionType.Top:
                                line = LineUtils.NewLineUnbound(_mostDistantPoints.Top + FrameHostBottomToTopDirection * distnce, FrameHostStartToEndDirection);
                                break;

                            case FrameDimensionPositionType.Bottom:
                                line = LineUtils.NewLineUnbound(_mostDistantPoints.Bottom + FrameHostBottomToTopDirection.Negate() * distnce, FrameHostStartToEndDirection);
                                break;
                        }
                    }
                    catch { }
                }
            }
            catch { }

            return line;
        }





        /// <summary>
        /// Builds a two-reference array from the first and last entries of priority. For each entry
        /// the edge reference is preferred when the entry has an edge with a reference running
        /// perpendicular to dimensionDirection; otherwise the entry's own reference is used. A
        /// one-entry list appends the same entry twice, and an empty list throws from First.
        /// </summary>
        private static ReferenceArray GetReferenceArray(List<FaceAndReference> priority, XYZ dimensionDirection)
        {
            ReferenceArray referenceArray = new ReferenceArray();

            FaceAndReference priority1 = priority.First();
            FaceAndReference priority2 = priority.Last();
            // Edge direction is measured with an identity transform, in the edge's own
            // coordinates.
            if (priority1.Edge != null && priority1.Edge.Item.Reference != null && VectorUtils.IsVectorsPerpendicular(dimensionDirection, priority1.Edge.GetVector(Autodesk.Revit.DB.Transform.Identity)))
            {
                referenceArray.Append(priority1.Edge.Item.Reference);
            }
            else
            {
                referenceArray.Append(priority1.Reference);
            }

            if (priority2.Edge != null && priority2.Edge.Item.Reference != null && VectorUtils.IsVectorsPerpendicular(dimensionDirection, priority2.Edge.GetVector(Autodesk.Revit.DB.Transform.Identity)))
            {
                referenceArray.Append(priority2.Edge.Item.Reference);
            }
            else
            {
                referenceArray.Append(priority2.Reference);
            }

            return referenceArray;
        }

        /// <summary>
        /// Single-entry form of the above, yielding one reference with the same edge-or-face
        /// choice.
        /// </summary>
        private static ReferenceArray GetReferenceArray(FaceAndReference priority, XYZ dimensionDirection)
        {
            ReferenceArray referenceArray = new ReferenceArray();

            if (priority.Edge != null && priority.Edge.Item.Reference != null && VectorUtils.IsVectorsPerpendicular(dimensionDirection, priority.Edge.GetVector(Autodesk.Revit.DB.Transform.Identity)))
            {
                referenceArray.Append(priority.Edge.Item.Reference);
            }
            else
            {
                referenceArray.Append(priority.Reference);
            }

            return referenceArray;
        }

        /// <summary>
        /// Finds the two extreme points along searchDirection, then looks for a planar face in
        /// allFacesByDirection containing each point within 0.0001, after mapping the point through
        /// the inverse of t. A found face becomes a face-based entry; otherwise the entry is built
        /// from the point's edge end reference. When the method returns, the list has two entries,
        /// first extreme then last.
        /// </summary>
        public static List<FaceAndReference> GetPriorityByDirection(Document doc, Transform t, List<FaceAndTransfom> allFaces, List<PlanarFace> allFacesByDirection, XYZ searchDirection)
        {
            List<FaceAndReference> priority = new List<FaceAndReference>();

            GetMostDistantPointsByDirection(doc, allFaces, searchDirection, out PointAndItem pointAndItem, out PointAndItem pointAndItem2);


            PlanarFace planarFace = allFacesByDirection.Find(x => PointUtils.IsPointOnFace(x, ConvertEdgeP(pointAndItem.Point, t), 0.0001));
            PlanarFace planarFace2 = allFacesByDirection.Find(x => PointUtils.IsPointOnFace(x, ConvertEdgeP(pointAndItem2.Point, t), 0.0001));

            if (planarFace != default(PlanarFace))
            {
                priority.Add(new FaceAndReference(planarFace, t));
            }
            else
            {
                priority.Add(new FaceAndReference(pointAndItem.GetEndPointReference(), pointAndItem));
            }

            if (planarFace2 != default(PlanarFace))
            {
                priority.Add(new FaceAndReference(planarFace2, t));
            }
            else
            {
                priority.Add(new FaceAndReference(pointAndItem2.GetEndPointReference(), pointAndItem2));
            }

            return priority;
        }

        /// <summary>
        /// Maps p back through the inverse of t; a null t returns p as is.
        /// </summary>
        public static XYZ ConvertEdgeP(XYZ p, Autodesk.Revit.DB.Transform t)
        {
            if(t != null)
            {
                return t.Inverse.OfPoint(p);
            }
            return p;
        }

        /// <summary>
        /// Gathers every edge endpoint, plus arc midpoints, of all faces transformed by each face's
        /// T. It sorts them with PointAndEdgeDirectionComaparer built for vec and takes the first
        /// and last as the two extremes. Empty input, or an exception before assignment, leaves
        /// both outputs null.
        /// </summary>
        public static void GetMostDistantPointsByDirection(Document doc, List<FaceAndTransfom> allFaces, XYZ vec, out PointAndItem mdp0, out PointAndItem mdp1)
        {
            mdp0 = null;
            mdp1 = null;
            try
            {
                List<PointAndItem> edgesAndPoints = new List<PointAndItem>();

                foreach (var item in allFaces)
                {
                    List<Autodesk.Revit.DB.Edge> edges = FaceUtils.GetEdges(item.Face);
                    edgesAndPoints.AddRange(GetEdgesAndPoints(doc, edges, item.T));
                }

                if (!CollectionUtils.IsNullOrEmptyIList(edgesAndPoints))
                {
                    PointAndEdgeDirectionComaparer comparer = new PointAndEdgeDirectionComaparer(vec);
                    edgesAndPoints.Sort(comparer);

                    mdp0 = edgesAndPoints.First();
                    mdp1 = edgesAndPoints.Last();

                    try
                    {
                        PointAndItem pi0 = edgesAndPoints.First();

                        // Several entries can share the extreme point, as at a box corner where
                        // three edges meet. Among them, the first straight edge whose direction is
                        // unchanged by projection onto the plane normal to vec, that is an edge
                        // perpendicular to vec, replaces the extreme.
                        List<PointAndItem> mdp0s = edgesAndPoints.FindAll(x => pi0.Point.IsAlmostEqualTo(x.Point));
                        if (mdp0s.Count > 1)
                        {
                            Plane tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);

                            try
                            {
                                // Example: corner edges along X, Y and Z with vec = X. The X edge
                                // projects to zero and is rejected, while Y and Z both pass, so
                                // whichever sorted earlier is chosen. If none passes,
                                // FirstOrDefault gives null and the plain sorted extreme is kept.
                                pi0 = mdp0s.Where(x => (x.C is Autodesk.Revit.DB.Line)).FirstOrDefault(x => VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), tstPlane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                            }
                            catch { }
                            if (pi0 != null)
                            {
                                mdp0 = pi0;
                            }
                        }
                    }
                    catch { }


                    try
                    {
                        // Same tie-breaking applied to the last extreme.
                        PointAndItem pi1 = edgesAndPoints.Last();

                        List<PointAndItem> mdp0s = edgesAndPoints.FindAll(x => pi1.Point.IsAlmostEqualTo(x.Point));
                        if (mdp0s.Count > 1)
                        {
                            Plane tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);

                            try
                            {
                                pi1 = mdp0s.Where(x => (x.C is Autodesk.Revit.DB.Line)).FirstOrDefault(x => VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), tstPlane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                            }
                            catch { }
                            if (pi1 != null)
                            {
                                mdp1 = pi1;
                            }
                        }
                    }
                    catch { }

                    // Both extremes record vec as their plane normal.
                    mdp0.PlaneNormal = vec;
                    mdp1.PlaneNormal = vec;
                }

            }
            catch
            {
            }

            
        }

        /// <summary>
        /// Turns each edge into point entries: indices 0 and 1 at the curve's endpoints transformed
        /// by t, each carrying the transformed curve, plus index 2 at the midpoint for arcs. Edges
        /// without a reference are skipped, and in view-geometry mode so are edges lacking an end
        /// point reference at index 0. A null edge list gives an empty result, and an exception
        /// returns the entries collected so far.
        /// </summary>
        public static List<PointAndItem> GetEdgesAndPoints(Document doc, List<Autodesk.Revit.DB.Edge> edges, Transform t)
        {
            List<PointAndItem> edgesAndPoints = new List<PointAndItem>();
            try
            {
                if (edges != null)
                {
                    if (t == null)
                    {
                        t = Transform.Identity;
                    }

                    foreach (Autodesk.Revit.DB.Edge edge in edges)
                    {
                        if (edge != null && edge.Reference != null)
                        {
                            if (!CopiedGeometryHelper.SM_USE_VIEW_Geometry || edge.GetEndPointReference(0) != null)
                            {
                                Curve curve = edge.AsCurve();
                                if (curve != null)
                                {
                                    // Example: an edge from (0,0,0) to (1,0,0) under a transform
                                    // moving by (0,0,2) yields entries at (0,0,2) with index 0 and
                                    // (1,0,2) with index 1.
                                    edgesAndPoints.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(curve, 0)), edge, 0, curve.CreateTransformed(t)));
                                    edgesAndPoints.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(curve, 1)), edge, 1, curve.CreateTransformed(t)));
                                    if (curve is Autodesk.Revit.DB.Arc)
                                    {
                                        edgesAndPoints.Add(new PointAndItem(t.OfPoint(CurveUtils.GetMiddlePointOfCurve(curve)), edge, 2, curve));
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

            return edgesAndPoints;
        }
    }
}
