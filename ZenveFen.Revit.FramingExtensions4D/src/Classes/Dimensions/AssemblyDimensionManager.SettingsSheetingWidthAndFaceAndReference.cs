/*
 * Builds Revit dimensions for the sheeting parts of a framing assembly in a section view, and
 * defines FaceAndReference, a holder that pairs a dimension Reference with face, edge, point or
 * centerline data and an optional transform. Both width methods gather PointAndReference objects
 * from wall parts through EdgeDimensionUtils, look up a horizontal dimension type from the config,
 * choose a dimension line, and hand everything to CreateDimension. The dimension line comes from
 * GetTopBottomDimensionLine for roof frames and otherwise from beam1 refined by
 * GetSheetingWidthDimLine. Any exception in a width method ends it quietly and returns the list
 * collected so far. SheetingDimensionHeight instead sorts wall references along
 * FrameHostBottomToTopDirection and creates one dimension from them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Utilities;

using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public partial class AssemblyDimensionManager
    {
        /// <summary>
        /// Serves as the "up" axis: it is the sort axis for height references and is crossed with
        /// the view direction to get the horizontal dimension line direction.
        /// </summary>
        private XYZ FrameHostBottomToTopDirection = XYZ.BasisZ;

        private XYZ FrameHostStartToEndDirection = XYZ.BasisZ;

        /// <summary>
        /// These fields are public static, so they are shared by every manager instance and a
        /// change applies to all of them.
        /// </summary>
        public static bool CREATE_DIMENSIONS = true;

        public static SpecialReferenceType refType = SpecialReferenceType.CenterFB;

        public static bool USE_EDGE = true;

        public static bool USE_NOT_PLANNAR = false;

        public static double INTERSECTION_OFFSET = 0.795833333;

        /// <summary>
        /// Handed to GetTopBottomDimensionLine when the dimension line is built for a roof frame.
        /// </summary>
        List<FamilyInstance> _allElements = new List<FamilyInstance>();

        MostDistantPointsInView _mostDistantPoints = new MostDistantPointsInView();

        /// <summary>
        /// Creates one dimension through the wall references in bottom-to-top order, and only when
        /// at least two references exist. The result is appended to dims only when Revit returns a
        /// non-null dimension.
        /// </summary>
        private void SheetingDimensionHeight(Document doc, ViewSection view, FrameDimensionConfig dimConfig, List<Dimension> dims, Plane tstPlane, Curve tstCurve, List<PointAndReference> ra, List<PointAndReference> raWalls, Line dimLine, DimensionType dtSimple)
        {
            if (raWalls != null && raWalls.Count >= 2)
            {
                //aply sort...
                List<PointAndReference> l = new List<PointAndReference>();

                // Sorting a copy leaves the caller's raWalls list in its original order.
                l.AddRange(raWalls);
                // The comparer orders references along FrameHostBottomToTopDirection, so with the
                // default BasisZ the lowest point comes first.
                PointAndReferenceComparer izc = new PointAndReferenceComparer(FrameHostBottomToTopDirection,doc);
                l.Sort(izc);

                List<PointAndReference> raFinall = new List<PointAndReference>();
                l.ForEach(x =>
                {
                    raFinall.Add(x);
                });
                // A wall reference is appended only when no entry already shares its UID and no
                // entry lies at a Z that DoubleUtilities.IsDoublesEqual treats as equal.
                foreach (PointAndReference pointAndReference in raWalls)
                {
                    if (
                       raFinall.All(
                           x => x.UID != pointAndReference.UID) &&

                        !raFinall.Any(x => DoubleUtilities.IsDoublesEqual(x.Point.Z, pointAndReference.Point.Z))
                    )
                    {
                        raFinall.Add(pointAndReference);
                    }
                }
                ReferenceArray raApi = new ReferenceArray();

                // The API array receives the references in the same order as raFinall.
                raFinall.ForEach(x => { raApi.Append(x.ReferenceAPI); });
                // Without a dimension type, the overload without a type is used, so Revit applies
                // the document's default dimension type.
                if ( dtSimple == null)
                {
                    Dimension dim0 = doc.Create.NewDimension(view, dimLine, raApi);

                    if (dim0 != null)
                    {
                        dims.Add(dim0);
                    }
                }
                else
                {
                    Dimension dim0 = doc.Create.NewDimension(view, dimLine, raApi, dtSimple);

                    if (dim0 != null)
                    {
                        dims.Add(dim0);
                    }
                }

            }
        }

        /// <summary>
        /// Dimensions the overall sheeting width with one dimension between the furthest and
        /// closest references found over all back or front sheeting parts together. It runs when
        /// the view exists and either both beams are given or the frame is a roof frame. It returns
        /// an empty list when nothing is created or an exception occurs.
        /// </summary>
        public List<Dimension> CretateSheetingDimensionsWidthTotal(Document doc, FamilyInstance beam1, FamilyInstance beam2, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig, XYZ topBiggestZPoint, XYZ bottomLowestZPoint, List<HostObject> sheetingWalls, List<WallPartInfo> backOrFrontSheetngParts, FramingHost frameHost)
        {
            List<Dimension> dim1 = new List<Dimension>();
            try
            {
                if (view != null)
                {
                    if ((beam1 != null && beam2 != null) || IsRoofFrame())
                    {
                        // The width coordinate system of the view is used by
                        // GetMostSideRefenecesOnPlane to rank part edges from closest to furthest
                        // across the view.
                        Transform coordinateSystem = GetCoordinateSystemWidth(view);
                        PointAndReference _FurthestTransformedViewWidthPoint;
                        PointAndReference _ClosestTransformedViewWidthPoint;

                        EdgeDimensionUtils.GetMostSideRefenecesOnPlane(backOrFrontSheetngParts.Select(x => x.WallPart).ToList(), view, coordinateSystem, out _FurthestTransformedViewWidthPoint, out _ClosestTransformedViewWidthPoint, view.ViewDirection);


                        // The host plane and an unbound line through the host origin along
                        // frameHost.Fv.LeftToRight are only passed on to CreateDimension.
                        Plane tstPlane = HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost);
                        XYZ pOther = HostObjectUtilities.GetHostObjectOrigin(frameHost.ParentHost);
                        Curve tstCurve = LineUtils.NewLineUnbound(pOther, frameHost.Fv.LeftToRight);

                        // ra stays empty here; only the two extreme references in raSelected carry
                        // the measurement.
                        List<PointAndReference> ra = new List<PointAndReference>();
                        List<PointAndReference> raSelected = new List<PointAndReference>
                            {_FurthestTransformedViewWidthPoint, _ClosestTransformedViewWidthPoint};
                        Line HorizontalDimLine;

                        FrameDimensionConfigItem dimConfig0 = dimConfig.GetDimensionParameters(FrameDimensionType.Horizontal);
                        DimensionType dt0 = null;
                        // If the configured type cannot be resolved, dt0 stays null and the
                        // dimension is still attempted rather than abandoned.
                        try
                        {
                            dt0 = dimConfig0.GetDimensionType(doc);
                        }
                        catch
                        {

                        }

                        {


                            if (IsRoofFrame())
                            {
                                HorizontalDimLine = GetTopBottomDimensionLine(view, FrameHostBottomToTopDirection, dimConfig, _allElements);
                            }
                            else
                            {
                                // The seed line runs through the start point (index 0) of beam1's
                                // location curve, in the direction ViewDirection × up. For
                                // example, ViewDirection (0,-1,0) crossed with BasisZ gives
                                // (-1,0,0), a horizontal line lying in the view plane.
                                HorizontalDimLine = LineUtils.NewLineUnbound(
                                    CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam1), 0),
                                    view.ViewDirection.CrossProduct(FrameHostBottomToTopDirection));
                                // GetSheetingWidthDimLine takes the seed line together with the
                                // vertical extents and the selected references, and its result
                                // replaces the seed line.
                                HorizontalDimLine = GetSheetingWidthDimLine(doc, beam1, beam2, view, topBiggestZPoint, bottomLowestZPoint, dimConfig0, dt0, raSelected,
                                    HorizontalDimLine);


                            }
                            Dimension dim0 = CreateDimension(doc, beam1, view, vector, ra, dt0, HorizontalDimLine, raSelected, tstPlane, tstCurve);

                            if (dim0 != null)
                            {
                                dim1.Add(dim0);
                            }

                        }
                    }
                }
            }
            catch
            {
            }
            return dim1;
        }
        /// <summary>
        /// Dimensions the sheeting width part by part: each wall part contributes its own furthest
        /// and closest edges, so one chained dimension spans every part. For example, three parts
        /// with two valid edges each give six references. Unlike the total-width method, it
        /// requires both beams even for roof frames.
        /// </summary>
        public List<Dimension> CretateSheetingDimensionsWidthBetween(Document doc, FamilyInstance beam1, FamilyInstance beam2, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig, XYZ topBiggestZPoint, XYZ bottomLowestZPoint, List<HostObject> sheetingWalls, List<WallPartInfo> backOrFrontSheetngParts, FramingHost frameHost)
        {
            List<Dimension> dimBetween = new List<Dimension>();
            try
            {
                if (beam1 != null && beam2 != null && view != null)
                {
                    Transform coordinateSystem = GetCoordinateSystemWidth(view);


                    Plane tstPlane = HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost);
                    XYZ pOther = HostObjectUtilities.GetHostObjectOrigin(frameHost.ParentHost);
                    Curve tstCurve = LineUtils.NewLineUnbound(pOther, frameHost.Fv.LeftToRight);


                    List<PointAndReference> raSelected = new List<PointAndReference>();
                    backOrFrontSheetngParts.ForEach(x =>
                    {
                        PointAndReference _FurthestTransformedViewWidthPoint1;
                        PointAndReference _ClosestTransformedViewWidthPoint1;

                        // Each part is measured on its own, so the edges returned belong to that
                        // single part and not to the whole set.
                        EdgeDimensionUtils.GetMostSideRefenecesOnPlane(new List<Part>() { x.WallPart }, view, coordinateSystem, out _FurthestTransformedViewWidthPoint1, out _ClosestTransformedViewWidthPoint1, view.ViewDirection);
                        // Edges without an API reference are dropped, because a Revit dimension
                        // can only attach to a real Reference.
                        if (_FurthestTransformedViewWidthPoint1 != null && _FurthestTransformedViewWidthPoint1.ReferenceAPI != null)
                        {
                            raSelected.Add(_FurthestTransformedViewWidthPoint1);
                        }
                        if (_ClosestTransformedViewWidthPoint1 != null && _ClosestTransformedViewWidthPoint1.ReferenceAPI != null)
                        {
                            raSelected.Add(_ClosestTransformedViewWidthPoint1);
                        }
                    });

                    // At least two references are needed for a dimension; for example, a single
                    // part with only one usable edge produces nothing.
                    if (raSelected.Count >= 2)
                    {
                        FrameDimensionConfigItem dimConfig0 = dimConfig.GetDimensionParameters(FrameDimensionType.Horizontal);
                        DimensionType dt0 = null;
                        try
                        {
                            dt0 = dimConfig0.GetDimensionType(doc);
                        }
                        catch
                        {

                        }
                        Line HorizontalDimLine;
                        if (IsRoofFrame())
                        {
                            HorizontalDimLine = GetTopBottomDimensionLine(view, FrameHostBottomToTopDirection, dimConfig, _allElements);
                        }
                        else
                        {
                            HorizontalDimLine = LineUtils.NewLineUnbound(
                                CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam1), 0),
                                view.ViewDirection.CrossProduct(FrameHostBottomToTopDirection));

                            HorizontalDimLine = GetSheetingWidthDimLine(doc, beam1, beam2, view, topBiggestZPoint, bottomLowestZPoint, dimConfig0, dt0, raSelected,
                                    HorizontalDimLine);
                        }
                        // raSelected is passed both as the reference list and as the selected
                        // list, because here every collected edge is dimensioned.
                        Dimension dim0 = CreateDimension(doc, beam1, view, vector, raSelected, dt0, HorizontalDimLine, raSelected, tstPlane, tstCurve);

                        if (dim0 != null)
                        {
                            dimBetween.Add(dim0);
                        }
                    }
                }
            }
            catch
            {
            }
            return dimBetween;
        }
    }
    /// <summary>
    /// Which constructor is used decides which of Face, Point, C or Edge is filled; the others stay
    /// null. T maps the stored local geometry into the coordinates the caller needs.
    /// </summary>
    public class FaceAndReference
    {
        /// <summary>
        /// The point constructor assigns this field; with the other constructors it stays null, and
        /// GetSolidElements skips null values.
        /// </summary>
        public string SolidGUID;
        public Face Face { get; set; }
        public PointAndItem Edge { get; set; }
        public PointAndItem Edge0 { get; set; }
        public PointAndItem Edge1 { get; set; }
        public Reference Reference { get; set; }
        public Transform T { get; set; }
        /// <summary>
        /// No constructor sets E; it is assigned afterwards and read by GetElements.
        /// </summary>
        public Element E { get; set; }
        public XYZ Point { get; set; }
        public ZenveFen.Revit.Extentions.Common.StorageClasses.LineAndTransform C { get; set; }

        public FaceAndReference(Face face, Reference reference, Transform t = null)
        {
            Face = face;
            Reference = reference;
            T = t;
        }
        public FaceAndReference(Reference reference, XYZ point, string solidGUID = "")
        {
            Point = point;
            Reference = reference;
            SolidGUID = solidGUID;

        }
        public FaceAndReference(ZenveFen.Revit.Extentions.Common.StorageClasses.LineAndTransform centerline, Transform t = null)
        {
            C = centerline;
            // The reference is taken from the centerline's line L, so dimensions attach to the
            // centerline itself.
            Reference = (centerline.L).Reference;
            T = t;
        }
        public FaceAndReference(Reference reference, PointAndItem edge, Transform t = null)
        {
            Edge = edge;
            Reference = reference;
            T = t;
        }

        /// <summary>
        /// A face built this way uses its own Reference, so the face and the reference always point
        /// to the same geometry.
        /// </summary>
        public FaceAndReference(Face planarFace, Transform t = null) : this(planarFace, planarFace.Reference, t)
        {
        }
        /// <summary>
        /// The face origin is computed in local coordinates and mapped through T when a transform
        /// is present.
        /// </summary>
        public XYZ GetOrigin()
        {
            if (T != null) return T.OfPoint(GetNotTransformedOrigin());
            return GetNotTransformedOrigin();
        }

        public XYZ GetNotTransformedOrigin()
        {
            return FaceUtils.GetNotTransformedOrigin(Face);
        }
        /// <summary>
        /// The outer transform is applied after T, so the result is outterT(T(origin)).
        /// </summary>
        public XYZ GetOrigin(Transform outterT)
        {
            if (outterT != null) return outterT.OfPoint(GetOrigin());
            return GetOrigin();
        }

        /// <summary>
        /// OfVector applies only the rotation part of T, so a translation in T does not move the
        /// normal.
        /// </summary>
        internal XYZ GetNormal()
        {
            if (T != null) return T.OfVector(FaceUtils.GetNormal(Face, GetNotTransformedOrigin()));
            return FaceUtils.GetNormal(Face, GetNotTransformedOrigin());
        }

        internal XYZ GetNormalNotTransformed()
        {
            return FaceUtils.GetNormal(Face, GetNotTransformedOrigin());
        }
        /// <summary>
        /// An Edge takes precedence; without one, the plane is built from the transformed normal
        /// and the transformed origin.
        /// </summary>
        public Plane GetPlane()
        {
            if (Edge == null) return PlaneUtils.NewPlane(this.GetNormal(), GetOrigin());
            return Edge.GetPlane();
        }
        /// <summary>
        /// Collects the distinct non-null elements; entries that are null or have no element are
        /// skipped.
        /// </summary>
        public static List<Element> GetElements(List<FaceAndReference> fars)
        {
            List<Element> solidElements = new List<Element>();
            try
            {
                foreach (var far in fars)
                {
                    if (far != null && far.E != null)
                        solidElements.Add(far.E);
                }
                solidElements = solidElements.Distinct().ToList();
            }
            catch
            {
            }
            return solidElements;
        }
        /// <summary>
        /// Adds _mainElement once for each distinct non-null SolidGUID; for example, GUIDs "a", "a"
        /// and "b" yield two copies of _mainElement.
        /// </summary>
        public static List<Element> GetSolidElements(List<FaceAndReference> fars, Element _mainElement)
        {
            List<Element> solidElements = new List<Element>();

            try
            {
                List<string> backups = new List<string>();
                foreach (var far in fars)
                {
                    if (far != null && far.SolidGUID != null)
                        backups.Add(far.SolidGUID);
                }
                backups = backups.Distinct().ToList();
                foreach (var backup in backups)
                {

                    solidElements.Add(_mainElement);
                }
            }
            catch
            {
            }
            return solidElements;
        }
        /// <summary>
        /// Both sides need a face. Faces count as equal when their stable reference strings match,
        /// or else when their transformed normals and origins are almost equal. Any exception
        /// yields false.
        /// </summary>
        internal bool IsEqualTo(FaceAndReference x, Document doc)
        {
            try
            {
                if (this.Face != null && x.Face != null)
                {
                    if (this.Face.Reference.ConvertToStableRepresentation(doc) == x.Face.Reference.ConvertToStableRepresentation(doc))
                    {
                        return true;
                    }
                    else
                    {
                        if (GetNormal().IsAlmostEqualTo(x.GetNormal()) && GetOrigin().IsAlmostEqualTo(x.GetOrigin()))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        internal bool IsEqualTo(Face f, Document doc)
        {
            try
            {
                if (this.Face != null && f != null)
                {
                    // Only the stable reference strings are compared here: there is no geometric
                    // fallback, and no transform applies to f.
                    if (this.Face.Reference.ConvertToStableRepresentation(doc) == f.Reference.ConvertToStableRepresentation(doc))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
