using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using Application = Autodesk.Revit.ApplicationServices.Application;
using CreationOptions = Autodesk.Revit.DB.Options;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public partial class AssemblyDimensionManager
    {
        /// <summary>
        /// Create empty lists (for refernces and points) and fulfill this lists with wall ends points
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="beam1"></param>
        /// <param name="beam2"></param>
        /// <param name="vector"></param>
        /// <returns></returns>
        List<PointAndReference> GetWallEndsPointReferences(Document doc, FamilyInstance beam1, FamilyInstance beam2, XYZ vector)
        {
            // Each of the two beams adds at most one entry, so the list holds zero, one or two
            // references. The catch below returns whatever was gathered before a failure.
            var raFinalReferences = new List<PointAndReference>();

            try
            {
                Transform transform=null;
                // The probe line starts at beam1's start point, lifted by INTERSECTION_OFFSET
                // along the frame's bottom-to-top direction, and runs along vector. The same line
                // is reused further down to pierce beam2.
                Curve lineUnbound = LineUtils.NewLineUnbound(LocationUtils.GetLocationCurveCurve(beam1).GetEndPoint(0) + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, vector);
                List<Face> faces = new List<Face>();
                var intersections = IntersectionUtils.FindIntersectionsMethod(lineUnbound, beam1, ref faces);
                // When the first face's reference resolves to a FamilySymbol, the search is
                // repeated with FindIntersectionsMethodEPP. That method also returns the instance
                // transform, which IsPlanar and GetMostDistantEdge need for such faces.
                if (intersections != null && intersections.Count > 1 && doc.GetElement(faces[0].Reference) is FamilySymbol)
                {                    
                    intersections = FindIntersectionsMethodEPP(lineUnbound, beam1, ref faces, beam1.Document.Application, out transform);
                }
                // Only the first two hits are looked at. With fewer than two, beam1 contributes no
                // entry.
                if (intersections != null && intersections.Count>1)
                {
                    // Hits come back in face order, not sorted along the line. So the vector from
                    // the first to the second hit is compared with vector to learn which hit lies
                    // first along vector, and for beam1 that earlier hit is kept. Example: with
                    // vector (1,0,0) and hits at x=3 then x=2, the vector points backwards, so the
                    // else branch keeps the hit at x=2.
                    if (VectorUtils.GetVector(intersections[0], intersections[1]).IsAlmostEqualTo(vector))
                    {
                        // Without USE_EDGE the face reference itself is dimensioned. With it, a
                        // face that is not planar along vector is replaced by one of its edges.
                        if (!USE_EDGE)
                        {
                            raFinalReferences.Add(new PointAndReference(intersections[0], faces[0].Reference, "Wall"));
                        }
                        else
                        {
                            // A face that is not planar along vector cannot carry a straight
                            // dimension reference, so the edge of that face farthest against
                            // vector, on the outer side, is used instead.
                            if (!IsPlanar(faces[0], vector, transform))
                            {
                                raFinalReferences.Add(new PointAndReference(intersections[0], GetMostDistantEdge(faces[0], vector.Negate(), transform), "Wall"));
                            }
                            else
                            {
                                raFinalReferences.Add(new PointAndReference(intersections[0], faces[0].Reference, "Wall"));
                            }
                        }
                    }
                    else
                    {
                        // Here the second hit lies first along vector, so that hit and its face
                        // are used, mirroring the branch above.
                        if (!USE_EDGE)
                        {
                            raFinalReferences.Add(new PointAndReference(intersections[1], faces[1].Reference, "Wall"));
                        }
                        else
                        {
                            if (!IsPlanar(faces[1], vector, transform))
                            {
                                // The direction is negated because here the outer face lies at the
                                // second hit, opposite to vector, so the edge is picked on that
                                // side, as in the branch above.
                                raFinalReferences.Add(new PointAndReference(intersections[1], GetMostDistantEdge(faces[1], vector.Negate(), transform), "Wall"));
                            }
                            else
                            {
                                raFinalReferences.Add(new PointAndReference(intersections[1], faces[1].Reference, "Wall"));
                            }
                        }
                    }
                }



                // The transform is reset so that, if beam2 does not go through
                // FindIntersectionsMethodEPP, beam1's instance transform is not passed to IsPlanar
                // or GetMostDistantEdge for beam2's faces.
                transform = null;
                // faces is passed again and now receives beam2's faces, index-aligned with the new
                // hits.
                intersections = IntersectionUtils.FindIntersectionsMethod(lineUnbound, beam2, ref faces);
                if (intersections!=null && intersections.Count > 1 && doc.GetElement(faces[0].Reference) is FamilySymbol)
                {
                    intersections = FindIntersectionsMethodEPP(lineUnbound, beam2, ref faces, beam2.Document.Application, out transform);
                }
                if (intersections!=null && intersections.Count>1)
                {
                    // For beam2 the choice is reversed: the hit lying last along vector is kept.
                    // Together with beam1's entry, the references then span both beams from outer
                    // side to outer side.
                    if (VectorUtils.GetVector(intersections[0],intersections[1]).IsAlmostEqualTo(vector))
                    {
                        if (!USE_EDGE)
                        {
                            raFinalReferences.Add(new PointAndReference(intersections[1], faces[1].Reference, "Wall"));
                        }
                        else
                        {
                            if (!IsPlanar(faces[1],vector,transform))
                            {
                                // Unlike beam1, the edge is searched along vector itself, because
                                // beam2's kept face is the one on the side vector points to.
                                raFinalReferences.Add(new PointAndReference(intersections[1], GetMostDistantEdge(faces[1],vector,transform), "Wall"));
                            }
                            else
                            {
                                raFinalReferences.Add(new PointAndReference(intersections[1], faces[1].Reference, "Wall"));
                            }
                        }
                    }
                    else
                    {                        
                        if (!USE_EDGE)
                        {
                            // The hits are in reverse order here, so hits[0] is the one lying last
                            // along vector and is taken as beam2's outer side.
                            raFinalReferences.Add(new PointAndReference(intersections[0], faces[0].Reference, "Wall"));
                        }
                        else
                        {
                            if (!IsPlanar(faces[0], vector, transform))
                            {
                                raFinalReferences.Add(new PointAndReference(intersections[0], GetMostDistantEdge(faces[0], vector, transform), "Wall"));
                            }
                            else
                            {
                                raFinalReferences.Add(new PointAndReference(intersections[0], faces[0].Reference, "Wall"));
                            }
                        }
                    }
                }

            }
            catch { }

            return raFinalReferences;
        }

        /// <summary>
        /// Intersects a curve with an element's solid faces and returns the hit points in model
        /// coordinates, filling oFaces so that oFaces[i] is the face of result i. Top-level solids
        /// are tested directly; instance geometry is tested in symbol space with the curve mapped
        /// there and the hits mapped back. Points come out in face-iteration order, not sorted
        /// along the curve, and t stays null unless a GeometryInstance is met.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethodEPP(
            Curve oCurve,
            Element oElement,
            ref List<Face> oFaces,
            Application application, out Transform t)
        {
            t = null;

            var xResults = new List<XYZ>();

            // The caller's list is replaced rather than appended to, so faces from any earlier
            // search are dropped.
            oFaces = new List<Face>();
            var oOptions = application.Create.NewGeometryOptions();
            // References must be computed, otherwise the collected faces carry no Reference usable
            // for dimensioning. Fine detail level requests the most detailed geometry.
            oOptions.ComputeReferences = true;
            oOptions.DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Fine;

            var oGeomElement = oElement.get_Geometry(oOptions);
            if (oGeomElement != null)
            {
                foreach (var oGeomObject in oGeomElement)
                {
                    // Top-level solids are already in model coordinates, so their hits are stored
                    // unchanged.
                    if (oGeomObject is Solid)
                    {
                        var oSolid = (Solid)oGeomObject;
                        if (oSolid.Faces != null)
                        {
                            #region - Finding Intersactions in Solids -
                            var oFaceIter = oSolid.Faces.ForwardIterator();

                            while (oFaceIter.MoveNext())
                            {
                                if (oFaceIter.Current is Face)
                                {
                                    var oFace = (Face)oFaceIter.Current;
                                    IntersectionResultArray xResultArray = null;
                                    var oResult = oFace.Intersect(oCurve, out xResultArray);

                                    // Only an Overlap result carries intersection points; every
                                    // other comparison result is skipped.
                                    if (oResult == SetComparisonResult.Overlap)
                                    {
                                        var xResultIter = xResultArray.GetEnumerator();

                                        while (xResultIter.MoveNext())
                                        {
                                            if (xResultIter.Current is IntersectionResult)
                                            {
                                                var oResultItem = (IntersectionResult)xResultIter.Current;

                                                if (oResultItem.XYZPoint != null)
                                                {
                                                    var pResult = oResultItem.XYZPoint;
                                                    xResults.Add(pResult);
                                                    oFaces.Add(oFace);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }

                    // Instance geometry is read in the symbol's own coordinates. The curve is
                    // therefore moved into that space with the inverse transform, and every hit is
                    // moved back with t.
                    if (oGeomObject is GeometryInstance)
                    {
                        var oGInstance = (GeometryInstance)oGeomObject;
                        var oGeomElement2 = oGInstance.GetSymbolGeometry();

                        // If several instances are met, t ends up holding the transform of the
                        // last one visited.
                        t = oGInstance.Transform;

                        if (oCurve.IsBound)
                        {
                            // A bound curve is rebuilt from its two endpoints, each mapped by the
                            // inverse transform.
                            oCurve = LineUtils.NewLineBound(t.Inverse.OfPoint(oCurve.GetEndPoint(0)), t.Inverse.OfPoint(oCurve.GetEndPoint(1)));
                        }
                        else
                        {
                            // An unbound curve is rebuilt from the point at raw parameter 0 and
                            // its Line direction. The direction goes through OfVector, so only
                            // rotation applies to it, not translation.
                            oCurve = LineUtils.NewLineUnbound(t.Inverse.OfPoint(oCurve.Evaluate(0, false)), t.Inverse.OfVector((oCurve as Autodesk.Revit.DB.Line).Direction));
                        }

                        if (oGeomElement2 != null)
                        {
                            foreach (var oGeomObject2 in oGeomElement2)
                            {
                                if (oGeomObject2 is Solid)
                                {
                                    var oSolid2 = (Solid)oGeomObject2;
                                    if (oSolid2.Faces != null)
                                    {
                                        #region - Finding Intersactions of Xcurve in Solids -
                                        var oFaceIter2 = oSolid2.Faces.ForwardIterator();

                                        while (oFaceIter2.MoveNext())
                                        {
                                            if (oFaceIter2.Current is Face)
                                            {
                                                var oFace2 = (Face)oFaceIter2.Current;
                                                IntersectionResultArray xResultArray2 = null;
                                                // oCurve is now in symbol space, the same space as
                                                // these faces.
                                                var oResult2 = oFace2.Intersect(oCurve, out xResultArray2);

                                                if (oResult2 == SetComparisonResult.Overlap)
                                                {
                                                    var xResultIter2 = xResultArray2.GetEnumerator();

                                                    while (xResultIter2.MoveNext())
                                                    {
                                                        if (xResultIter2.Current is IntersectionResult)
                                                        {
                                                            var oResultItem = (IntersectionResult)xResultIter2.Current;

                                                            if (oResultItem.XYZPoint != null)
                                                            {
                                                                var pResult = oResultItem.XYZPoint;
                                                                // The point is mapped back to model coordinates, but
                                                                // the stored face is still the symbol face. Its
                                                                // reference therefore belongs to the symbol, which
                                                                // is why t is handed to the caller.
                                                                xResults.Add(t.OfPoint(pResult));
                                                                oFaces.Add(oFace2);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return xResults;
        }


        /// <summary>
        /// returns the line for dimensioning the width of the top and bottom module in the workshop drawing
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="beam1"></param>
        /// <param name="beam2"></param>
        /// <param name="view"></param>
        /// <param name="topBiggestZPoint"></param>
        /// <param name="bottomLowestZPoint"></param>
        /// <param name="config"></param>
        /// <param name="dtSimple"></param>
        /// <returns></returns>
        Line GetSheetingWidthDimLine(Document doc, FamilyInstance beam1, FamilyInstance beam2, ViewSection view, XYZ topBiggestZPoint, XYZ bottomLowestZPoint, FrameDimensionConfigItem config, DimensionType dtSimple
            , List<PointAndReference> raWalls, Line dimLinePri)
        {
            // Missing extreme points fall back to beam1's start point and beam2's end point.
            if (bottomLowestZPoint == null)
            {
                bottomLowestZPoint = LocationUtils.GetLocationCurveCurve(beam1).GetEndPoint(0);
            }
            if (topBiggestZPoint == null)
            {
                topBiggestZPoint = LocationUtils.GetLocationCurveCurve(beam2).GetEndPoint(1);
            }
            
            var ra = new ReferenceArray();
            
            // The wall references only feed the offset calculation; they are not attached to the
            // returned line.
            raWalls.ForEach(x => ra.Append(x.ReferenceAPI));

            // dimLinePri serves only as the reference line for working out this distance.
            var dist = config.GetDimensionDistanceFromFrame(doc, dtSimple, view, dimLinePri, ra);

            XYZ offsetVect = FrameHostBottomToTopDirection * dist;

            // The line runs across the view, perpendicular to the frame's up direction, because
            // ViewDirection is crossed with that direction. It is built for Top first, so any
            // PositionType other than Bottom gets the line above topBiggestZPoint.
            var dimLine = LineUtils.NewLineUnbound(topBiggestZPoint + offsetVect, view.ViewDirection.CrossProduct(FrameHostBottomToTopDirection));
            switch (config.PositionType)
            {
                case FrameDimensionPositionType.Bottom:
                    // Bottom mirrors Top: the offset is reversed and measured from the lowest
                    // point. Example: with up (0,0,1), dist 0.5 and the lowest point at z=2, the
                    // line passes through z=1.5.
                    dimLine = LineUtils.NewLineUnbound(bottomLowestZPoint + offsetVect.Negate(), view.ViewDirection.CrossProduct(FrameHostBottomToTopDirection));
                    break;
                case FrameDimensionPositionType.Top:
                    dimLine = LineUtils.NewLineUnbound(topBiggestZPoint + offsetVect, view.ViewDirection.CrossProduct(FrameHostBottomToTopDirection));
                    break;
            }

            return dimLine;
        }
        #region Dimensions

        /// <summary>
        /// returns a single dimension
        /// </summary>
        /// <param name="beam1"></param>
        /// <param name="viewSectionA"></param>
        /// <param name="vector"></param>
        /// <param name="raFrameSides"></param>
        /// <param name="dtSimple"></param>
        /// <returns></returns>
        static Dimension CreateDimension(Document doc, FamilyInstance beam1, ViewSection viewSectionA, XYZ vector, List<PointAndReference> raFrameSides, DimensionType dtSimple, Line dimLine, List<PointAndReference> raWalls, Plane tstPlane = null, Curve tstCurve = null)
        {
            // The result stays null when fewer than two references remain or any step throws. An
            // empty raWalls makes First() throw and is caught the same way.
            Dimension dimension = null;
            try
            {
                var raWallFaces = new List<PointAndReference>();
                raWallFaces.AddRange(raWalls);

                
                // tstP lies 500 units from beam1's start against vector, so sorting by distance
                // from it orders the points along vector. Example: with vector (1,0,0) and the
                // start at the origin, tstP sits at x=-500, and walls at x=2 and x=8 sort by
                // distances 502 then 508.
                XYZ tstP = LocationUtils.GetLocationCurveCurve(beam1).GetEndPoint(0) + vector.Negate() * 500;
                raWallFaces = raWallFaces.OrderBy(x => tstP.DistanceTo(x.Point)).ToList();
                // Only the two extreme wall references are kept: the nearest and the farthest
                // along vector.
                var raWallFaces2 = new List<PointAndReference>() { raWallFaces.First(), raWallFaces.Last() };

                if (raFrameSides.Count > 0)
                {
                    foreach (var item in raFrameSides)
                    {
                        // A frame side is added only when neither its UID nor its point, as judged
                        // by IsPointsDuplicate with the optional test plane and curve, repeats an
                        // entry already chosen. The check runs against the growing list, so
                        // repeats among the frame sides themselves are also dropped.
                        if (!raWallFaces2.Any(x => x.UID == item.UID) && !raWallFaces2.Any(x => IsPointsDuplicate(tstPlane, tstCurve, x.Point, item.Point)))
                        {
                            raWallFaces2.Add(item);
                        }
                    }                    
                }

                // Re-sorting places the added frame sides in order along vector among the walls,
                // so the dimension segments follow the geometry.
                raWallFaces2 = raWallFaces2.OrderBy(x => tstP.DistanceTo(x.Point)).ToList();
                var raAPI = new ReferenceArray();
                raWallFaces2.ForEach(x => raAPI.Append(x.ReferenceAPI));

                if (raAPI.Size > 1)
                {
                    // With no dimension type given, the NewDimension overload without a type is
                    // called.
                    if (dtSimple == null)
                    {
                        dimension = doc.Create.NewDimension(viewSectionA, dimLine, raAPI);
                    }
                    else
                    {
                        dimension = doc.Create.NewDimension(viewSectionA, dimLine, raAPI, dtSimple);
                    }
                }
            }
            catch { }

            return dimension;
        }

        /// <summary>
        /// returns the height dimensions of a frame in the workshop drawing
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="bottomBeams"></param>
        /// <param name="beam2"></param>
        /// <param name="view"></param>
        /// <param name="vector"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public List<Dimension> CretateSheetingDimensionsHeightTotal(Document doc, List<FamilyInstance> bottomBeams, FamilyInstance beam2, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig,
            List<HostObject> sheetingWalls, List<WallPartInfo> backOrFrontSheetngParts, FramingHost frameHost)
        {
            // Collects the dimensions that SheetingDimensionHeight creates. It stays empty if view
            // is null, and an exception leaves it holding only what was added before the failure.
            var heightDimensions = new List<Dimension>();
            try
            {
                if (view != null) //height dimension
                {
                    var viewCS = GetCoordinateSystemHeight(view);
                    PointAndReference outMostLeft;
                    PointAndReference outMostRight;
                    // One outermost pair of references is taken over all front or back sheeting
                    // parts at once, giving a single overall span.
                    // CretateSheetingDimensionsHeightBetween instead takes a pair for each part.
                    EdgeDimensionUtils.GetMostSideRefenecesOnPlane(backOrFrontSheetngParts.Select(x => x.WallPart).ToList(), view, viewCS, out outMostLeft, out outMostRight, view.ViewDirection);

                    var hostPlane = HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost);

                    var hostOrigin = HostObjectUtilities.GetHostObjectOrigin(frameHost.ParentHost);
                    // This vertical line through the host origin is handed on, together with the
                    // host plane, to SheetingDimensionHeight.
                    var lineForIntersectPoints = LineUtils.NewLineUnbound(hostOrigin, FrameHostBottomToTopDirection);
                    var ptRefMinz = new List<PointAndReference>();

                    var config = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);
                    var dtSimple = config.GetDimensionType(doc);

                    Line dimLine;

                    var raWalls = new List<PointAndReference>() { outMostLeft, outMostRight };
                    // Roof frames take the line from GetLeftRightDimensionLine over all elements;
                    // other frames derive it from their bottom beams.
                    if (IsRoofFrame())
                    {
                        dimLine = GetLeftRightDimensionLine(view, FrameHostBottomToTopDirection, dimConfig, _allElements);
                    }
                    else
                    {
                        FamilyInstance beamBottom = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection * 500);
                        var dimLinePri = LineUtils.NewLineUnbound(LocationUtils.GetLocationCurveCurve(beamBottom).GetEndPoint(0) + LocationUtils.GetVectorOfElementLocationLine(beamBottom).Negate() * 1, FrameHostBottomToTopDirection);

                        dimLine = GetSheetingHeghtDimLine(doc, bottomBeams, view, config, out beamBottom, raWalls, dtSimple, dimLinePri);
                    }

                    // The created dimensions are appended into heightDimensions by this call
                    // rather than returned.
                    SheetingDimensionHeight(doc, view, dimConfig, heightDimensions, hostPlane, lineForIntersectPoints, ptRefMinz, raWalls, dimLine, dtSimple);
                }
            }
            catch
            {
               
            }
            return heightDimensions;
        }

        public List<Dimension> CretateSheetingDimensionsHeightBetween(Document doc, List<FamilyInstance> bottomBeams, FamilyInstance beam2, ViewSection view, XYZ vector, FrameDimensionConfig dimConfig,
            List<HostObject> sheetingWalls, List<WallPartInfo> backOrFrontSheetngParts, FramingHost frameHost)
        {
            var heightDimensions = new List<Dimension>();
            try
            {
                if (view != null) //height dimension
                {
                    var hostPlane = HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost);

                    var hostOrigin = HostObjectUtilities.GetHostObjectOrigin(frameHost.ParentHost);
                    var lineForIntersectPoints = LineUtils.NewLineUnbound(hostOrigin, FrameHostBottomToTopDirection);
                    var ptRefMinz = new List<PointAndReference>();

                    var config = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);
                    var dtSimple = config.GetDimensionType(doc);

                    var viewCS = GetCoordinateSystemHeight(view);

                    List<PointAndReference> raWalls = new List<PointAndReference>();
                    // Each part contributes its own outer pair, so the chain marks every part's
                    // boundaries. Null results and entries with a null reference are skipped.
                    foreach (var part in backOrFrontSheetngParts)
                    {
                        PointAndReference outMostLeft;
                        PointAndReference outMostRight;
                        EdgeDimensionUtils.GetMostSideRefenecesOnPlane(new List<Part>() { part.WallPart }, view, viewCS, out outMostLeft, out outMostRight, view.ViewDirection);

                        if (outMostLeft != null && outMostLeft.ReferenceAPI != null)
                        {
                            raWalls.Add(outMostLeft);
                        }
                        if (outMostRight != null && outMostRight.ReferenceAPI != null)
                        {
                            raWalls.Add(outMostRight);
                        }
                        
                    }

                    // The references are sorted by a comparer built from the view's three basis
                    // directions before they form one dimension chain.
                    var pointAndReferenceComparer = new PointAndReferenceByTripleComparer(viewCS.BasisX, viewCS.BasisY, viewCS.BasisZ);
                    raWalls.Sort(pointAndReferenceComparer);

                    // Fewer than two references cannot form a dimension, so in that case nothing
                    // is created.
                    if (raWalls.Count >= 2)
                    {
                        Line dimLine;
                        if (IsRoofFrame())
                        {
                            dimLine = GetLeftRightDimensionLine(view, FrameHostBottomToTopDirection, dimConfig, _allElements);
                        }
                        else
                        {
                            FamilyInstance beamBottom = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection * 500);
                            var dimLinePri = LineUtils.NewLineUnbound(LocationUtils.GetLocationCurveCurve(beamBottom).GetEndPoint(0) + LocationUtils.GetVectorOfElementLocationLine(beamBottom).Negate() * 1, FrameHostBottomToTopDirection);

                            dimLine = GetSheetingHeghtDimLine(doc, bottomBeams, view, config, out beamBottom, raWalls, dtSimple, dimLinePri);
                        }
                    
                        SheetingDimensionHeight(doc, view, dimConfig, heightDimensions, hostPlane, lineForIntersectPoints, ptRefMinz, raWalls, dimLine, dtSimple);
                    }
                }
            }
            catch
            {

            }
            return heightDimensions;
        }
        #endregion

        //
        // returns the line, where the height dimensions have to be created in the workshop drawing
        //
        private Line GetSheetingHeghtDimLine(Document doc, List<Autodesk.Revit.DB.FamilyInstance> bottomBeams, Autodesk.Revit.DB.ViewSection view,
            FrameDimensionConfigItem config, out FamilyInstance beamBottom, List<PointAndReference> raWalls, DimensionType dtSimple, Line dimLinePri)
        {
            // Both outputs stay null for a PositionType other than Left or Right, or when a step
            // throws.
            beamBottom = null;
            Line dimLine = null;

            try
            {
                ReferenceArray ra = new ReferenceArray();
                raWalls.ForEach(x => ra.Append(x.ReferenceAPI));

                // The wall references and dimLinePri only feed this distance calculation.
                var dist = config.GetDimensionDistanceFromFrame(doc, dtSimple, view, dimLinePri, ra);
                // i selects which end of the bottom beam's curve the line is placed from.
                var i = 0;  

                Curve bottomCurve = null;
                switch (config.PositionType)
                {
                    case FrameDimensionPositionType.Left:
                        // Left uses the bottom beam nearest a point 500 units left of the view
                        // origin.
                        beamBottom = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection.Negate() * 500);
                        bottomCurve = LocationUtils.GetLocationCurveCurve(beamBottom);
                        // If the beam's 2D vector does not match RightDirection, the curve runs
                        // right to left and end 1 is its left end; otherwise end 0 is. Example:
                        // with RightDirection (1,0,0), a beam from x=0 to x=4 and dist 1, i stays
                        // 0 and the line passes through x=-1.
                        if (!VectorUtils.Get2DVector(bottomCurve).IsAlmostEqualTo(view.RightDirection))
                        {
                            i = 1;
                        }
                        dimLine = LineUtils.NewLineUnbound(bottomCurve.GetEndPoint(i) + view.RightDirection.Negate() * dist, FrameHostBottomToTopDirection);
                        break;
                    case FrameDimensionPositionType.Right:
                        beamBottom = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + view.RightDirection * 500);
                        bottomCurve = LocationUtils.GetLocationCurveCurve(beamBottom);
                        // This mirrors Left: a curve running along RightDirection has its right
                        // end at end 1. With the same beam and dist, the line passes through x=5.
                        if (VectorUtils.Get2DVector(bottomCurve).IsAlmostEqualTo(view.RightDirection))
                        {
                            i = 1;
                        }
                        dimLine = LineUtils.NewLineUnbound(bottomCurve.GetEndPoint(i) + view.RightDirection * dist, FrameHostBottomToTopDirection);
                        break;
                }
            }
            catch { }

            return dimLine;
        }
    }
}
