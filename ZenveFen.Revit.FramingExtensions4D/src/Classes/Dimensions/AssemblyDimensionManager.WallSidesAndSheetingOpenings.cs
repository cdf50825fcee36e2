/*
 * Builds Revit references and vertical dimensions for wall frames in a section view. The overload
 * of GetWallSideReferences that takes a wall intersects it with a probe line and keeps the two
 * outer face or edge references. The overload that takes a part asks EdgeDimensionUtils for its
 * two side references. CretateDimensionsBottomTopOpeningsSheeting walks each frame: it dimensions
 * each single opening from sill, header and nearest bottom-beam references, or, when a frame has
 * no openings, dimensions the sheeting parts' outer sides together with bottom and top beam
 * points. All of these read the shared FrameHostBottomToTopDirection, FrameHostStartToEndDirection
 * and INTERSECTION_OFFSET, and most failures are swallowed so partial results are returned.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;

using DimensionType = Autodesk.Revit.DB.DimensionType;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public partial class AssemblyDimensionManager
    {
        /// <summary>
        /// Returns two references or none: none when there are fewer than two intersections or
        /// anything throws, and a null wall also leaves the list empty. The probe is an unbound
        /// line through the wall's location-curve midpoint, raised by INTERSECTION_OFFSET along
        /// FrameHostBottomToTopDirection and running along vector.
        /// </summary>
        List<PointAndReference> GetWallSideReferences(HostObject wall, XYZ vector)
        {
            List<PointAndReference> results = new List<PointAndReference>();
            try
            {
                // The line is unbound, so it reaches faces on both sides of the midpoint, not only
                // those ahead of it along vector.
                var wallWidhtSideTestLine = LineUtils.NewLineUnbound(
                    CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(wall)) + FrameHostBottomToTopDirection * INTERSECTION_OFFSET,
                    vector);


                var faces = new List<Face>();
                var tIntR = new List<XYZ>();
                if (wall != null)
                {
                    // faces is filled through ref by the same call, so it comes back alongside the
                    // intersection points read in the loop.
                    tIntR = IntersectionUtils.FindIntersectionsMethod(wallWidhtSideTestLine, wall, ref faces);
                    // Sorting by distance from tstP orders the hits along vector. With vector
                    // (1,0,0) and midpoint (0,0,0), tstP is (-500,0,0); hits at x=-0.5 and x=0.5
                    // lie 499.5 and 500.5 away, so First is the -x face.
                    XYZ tstP = CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(wall)) + vector.Negate() * 500;//arbitrary selected ref point for sorting
                    // A single intersection can't give two sides, so it produces no references at
                    // all.
                    if (tIntR is not null && tIntR.Count > 1)
                    {
                        var sideReferences = new List<PointAndReference>();
                        for (int i = 0; i < tIntR.Count; i++)
                        {
                            if (!USE_EDGE)
                            {
                                // faces[i] matches tIntR[i] by index, in the order that
                                // FindIntersectionsMethod returned them; they are sorted below,
                                // as pairs.
                                sideReferences.Add(new PointAndReference(tIntR[i], faces[i].Reference, "Wall"));
                            }
                            else
                            {
                                // With USE_EDGE set, only faces for which IsPlanar returns false
                                // take their reference from GetMostDistantEdge. The stored point
                                // is still the intersection point, so the sort below is the same
                                // in both cases.
                                if (!IsPlanar(faces[i], vector))
                                {
                                    sideReferences.Add(new PointAndReference(tIntR[i], GetMostDistantEdge(faces[i], vector), "Wall"));
                                }
                                else
                                {
                                    sideReferences.Add(new PointAndReference(tIntR[i], faces[i].Reference, "Wall"));
                                }

                            }

                        }
                        // The sort by distance to tstP makes First and Last the two faces
                        // nearest to and farthest from tstP, whichever reference type was chosen
                        // above.
                        sideReferences = sideReferences.OrderBy(x => tstP.DistanceTo(x.Point)).ToList();

                        // Only the two extreme hits are copied, each re-tagged "Wall"; with three
                        // or more intersections the inner ones are dropped.
                        results.Add(new PointAndReference(sideReferences.First().Point, sideReferences.First().ReferenceAPI, "Wall"));
                        results.Add(new PointAndReference(sideReferences.Last().Point, sideReferences.Last().ReferenceAPI, "Wall"));
                    }
                }
            }
            catch { }

            return results;
        }


        /// <summary>
        /// Returns the dimensions it created. The try wraps the whole frame loop, so an exception
        /// ends processing of every later frame, while dimensions already created stay in the
        /// document and in the result. vector is used only by the sheeting branch.
        /// </summary>
        private List<Dimension> CretateDimensionsBottomTopOpeningsSheeting(
            Document doc,
            List<TotalFrame> totalWallFrames,
            ViewSection view,
            XYZ vector,
            FrameDimensionConfig dimConfig,
            List<FamilyInstance> bottomBeams,
            List<WallPartInfo> backOrFrontSheetngParts,
            FramingHost frameHost,
            FamilyInstance topBeam)
        {
            List<Dimension> result = new List<Dimension>();
            try
            {
                // hostPlane and tstCurve, a vertical unbound line through the host origin, are
                // used only by the IsPointsDuplicate test further down.
                var hostPlane = HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost);
                var hostPoint = HostObjectUtilities.GetHostObjectOrigin(frameHost.ParentHost);
                var tstCurve = LineUtils.NewLineUnbound(hostPoint, FrameHostBottomToTopDirection);
                foreach (var wf in totalWallFrames)
                {
                    {
                        /*--------------------------------------------Create dimensions on opening heights ------------------------------*/
                        if (wf.HasFrameOpenings())
                        {
                            // A frame with openings never reaches the sheeting branch below; the
                            // two kinds of dimension are exclusive per frame.
                            foreach (var opening in wf.FrameOpenings)
                            {
                                foreach (var frameOpening in opening.GetSingleFrameOpenings(false))
                                {
                                    // Each non-null single opening gets its own vertical
                                    // dimension.
                                    if (frameOpening != null)
                                    {
                                        ReferenceArray ra = new ReferenceArray();

                                        List<PointAndReference> raWalls = new List<PointAndReference>();
                                        // The opening's location point both picks the nearest
                                        // bottom beam and anchors the dimension line.
                                        XYZ dimensonPoint = frameOpening.OpeningInfo.LocationPoint.GetXYZ();
                                        List<PointAndReference> raBottom = GetBottomBeamReferencesPointAndReference(
                                             view,
                                             FrameHostBottomToTopDirection,
                                             GetTopBottomBeamClosestToPoint(bottomBeams, dimensonPoint)
                                             );

                                        OpeningSill currentSill = frameOpening.OpeningSill;
                                        OpeningHeader currentOpening = frameOpening.OpeningHeader;
                                        // For a joined opening, the sill and header are looked up
                                        // in the joined opening by this opening's UID, replacing
                                        // the values set just above.
                                        if (opening.IsJoinedOpening())
                                        {
                                            string UID = frameOpening.OpeningInfo.OpeningUID;
                                            currentSill = opening.JoinedOpening.GetSillByOpening(UID).Sill;
                                            currentOpening = opening.JoinedOpening.GetHeaderByOpening(UID).Header;
                                        }

                                        // r always holds two entries, the top sill beam and then
                                        // the first header beam, so topInstance is null only when
                                        // GetFirstHeaderBeam returns null.
                                        List<FamilyInstance> r = new List<FamilyInstance>();
                                        r.Add(currentSill.GetMostTopSillBeam(doc));
                                        r.Add(currentOpening.GetFirstHeaderBeam(doc));

                                        if (r != null && r.Count > 0)
                                        {
                                            FamilyInstance topInstance = null;
                                            ReferenceArray refArray = null;
                                            FamilyInstance bottomInstance = r[0];
                                            if (r.Count > 1)
                                            {
                                                topInstance = r[1];

                                            }

                                            if (topInstance is not null)
                                            {
                                                // With a header beam present, the sill beam's
                                                // references come first and any header references
                                                // are appended after them.
                                                refArray = GetBottomBeamReferences(view,
                                                                               FrameHostBottomToTopDirection.Negate(),
                                                                               bottomInstance);

                                                ReferenceArray secTopos = GetTopBottomReferences(doc, null, topInstance, FrameHostBottomToTopDirection.Negate());
                                                if (!secTopos.IsEmpty)
                                                {
                                                    foreach (Reference r1 in secTopos)
                                                    {
                                                        refArray.Append(r1);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Without a header beam, GetTopBottomReferences gets
                                                // the null topInstance together with the sill beam.
                                                refArray = GetTopBottomReferences(doc, topInstance, bottomInstance, FrameHostBottomToTopDirection.Negate());
                                            }

                                            if (refArray is not null && refArray.Size > 0)
                                            {
                                                // The sill and header references go into ra first;
                                                // the bottom-beam reference is appended after them.
                                                foreach (Reference r1 in refArray)
                                                {
                                                    ra.Append(r1);
                                                }
                                            }

                                            raWalls = new List<PointAndReference>();

                                            // The comparer orders by position along
                                            // FrameHostBottomToTopDirection, and raFirsto keeps
                                            // only the element it puts first. An empty raBottom
                                            // makes First throw, which the outer catch turns into
                                            // the end of the whole frame loop.
                                            var rfc = new PointAndReferenceComparer(FrameHostBottomToTopDirection, doc);
                                            List<PointAndReference> raAll = new List<PointAndReference>();
                                            raAll.AddRange(raWalls);
                                            raAll.AddRange(raBottom);
                                            raAll.Sort(rfc);
                                            var raFirsto = new List<PointAndReference>() { raAll.First() };

                                            // raWalls is always empty here because it is
                                            // reassigned to a new list above, so only the first bottom
                                            // beam reference reaches the dimension.
                                            if (raWalls.Count > 0 &&
                                                !raFirsto.Any(x => x.UID == raWalls[0].UID) &&
                                                !raFirsto.Any(x => IsPointsDuplicate(hostPlane, tstCurve, x.Point, raWalls[0].Point)))
                                            {
                                                // A wall reference is skipped here when its UID
                                                // matches or IsPointsDuplicate finds it at the same
                                                // height on tstCurve as an entry already kept.
                                                raFirsto.Add(raWalls[0]);
                                            }
                                            raFirsto.AddRange(raWalls);

                                            raFirsto.ForEach(x =>
                                            {
                                                ra.Append(x.ReferenceAPI);
                                            });

                                            // With only one reference no dimension is made for
                                            // this opening.
                                            if (ra.Size > 1)
                                            {
                                                // The default line is vertical through the opening
                                                // point. It feeds the distance calculation and is
                                                // kept if the position type is neither Left nor
                                                // Right or the config throws.
                                                Line line = LineUtils.NewLineUnbound(dimensonPoint + FrameHostBottomToTopDirection * INTERSECTION_OFFSET, FrameHostBottomToTopDirection);

                                                FrameDimensionConfigItem config = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);
                                                DimensionType dt = null;
                                                try
                                                {
                                                    dt = config.GetDimensionType(doc);
                                                    // Left moves the line by -RightDirection times
                                                    // distance and Right by +RightDirection. With
                                                    // RightDirection (1,0,0), distance 2 and point
                                                    // (10,0,5), Left gives a vertical line through
                                                    // (8,0,5). Dropping INTERSECTION_OFFSET there
                                                    // doesn't matter, since the offset runs along the
                                                    // line's own direction.
                                                    var distance = config.GetDimensionDistanceFromFrame(doc, dt, view, line, ra);
                                                    FrameDimensionPositionType vt = config.PositionType;
                                                    switch (vt)
                                                    {
                                                        case FrameDimensionPositionType.Left:
                                                            {
                                                                line = LineUtils.NewLineUnbound(dimensonPoint + view.RightDirection.Negate() * distance, FrameHostBottomToTopDirection);
                                                                break;
                                                            }

                                                        case FrameDimensionPositionType.Right:
                                                            {
                                                                line = LineUtils.NewLineUnbound(dimensonPoint + view.RightDirection * distance, FrameHostBottomToTopDirection);
                                                                break;
                                                            }
                                                    }
                                                }
                                                catch { }

                                                // dt stays null when GetDimensionType throws, and
                                                // then the overload without a type is used. If only
                                                // the distance step throws, the typed overload still
                                                // runs, on the default line.
                                                if (dt is not null)
                                                {
                                                    Dimension typedDimension = doc.Create.NewDimension(view, line, ra, dt);
                                                    if (typedDimension is not null)
                                                    {
                                                        result.Add(typedDimension);
                                                    }

                                                }
                                                else
                                                {
                                                    Dimension defaultTypeDimension = doc.Create.NewDimension(view, line, ra);
                                                    if (defaultTypeDimension is not null)
                                                    {
                                                        result.Add(defaultTypeDimension);
                                                    }

                                                }
                                            }


                                        }

                                    }
                                }
                            }

                        }
                        else if (backOrFrontSheetngParts.Count > 0 &&
                                  !IsRoofFrame())
                        {
                            // This branch runs only for frames without openings, with sheeting
                            // parts present and IsRoofFrame false. The same part list is used for
                            // every such frame. The probe point 500 along
                            // FrameHostStartToEndDirection from the view origin picks the bottom
                            // beam on that side.
                            var closestBottomBeam = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + FrameHostStartToEndDirection * 500);//arbitrary selected point for giving proper vector
                            var raBottom = GetTopBottomPointReferences(view, closestBottomBeam, topBeam, vector);
                            List<PointAndReference> raWalls = new List<PointAndReference>();
                            // dm is the coordinate system passed to GetMostSideRefenecesOnPlane,
                            // which returns the start and end side references of all sheeting
                            // parts together.
                            var dm = GetCoordinateSystemHeight(view);
                            PointAndReference startRef;
                            PointAndReference endRef;
                            EdgeDimensionUtils.GetMostSideRefenecesOnPlane<Part>(
                            backOrFrontSheetngParts.Select(x => x.WallPart).ToList(),
                            view,
                            dm,
                            out startRef,
                            out endRef,
                            view.ViewDirection);

                            // A side is added only when both the object and its ReferenceAPI are
                            // non-null, so raWalls holds zero to two entries.
                            if (startRef is not null && startRef.ReferenceAPI is not null)
                            {
                                raWalls.Add(startRef);
                            }

                            if (endRef is not null && endRef.ReferenceAPI is not null)
                            {
                                raWalls.Add(endRef);
                            }

                            // Sheeting sides come first, then the bottom and top beam point
                            // references. Unlike the opening branch, the reference count isn't
                            // checked before NewDimension.
                            ReferenceArray ra = new ReferenceArray();

                            raWalls.ForEach(x =>
                            {
                                ra.Append(x.ReferenceAPI);
                            });

                            raBottom.ForEach(x =>
                            {
                                ra.Append(x.ReferenceAPI);
                            });

                            // The default line is vertical through the bottom beam's start point,
                            // moved 1 unit back against the beam's direction. It is used for the
                            // distance and kept if the switch doesn't replace it.
                            Line line = LineUtils.NewLineUnbound(LocationUtils.GetLocationCurveCurve(closestBottomBeam).GetEndPoint(0) + LocationUtils.GetVectorOfElementLocationLine(closestBottomBeam).Negate() * 1, FrameHostBottomToTopDirection);
                            FrameDimensionConfigItem config = dimConfig.GetDimensionParameters(FrameDimensionType.Vertical);
                            DimensionType dt = null;
                            try
                            {
                                dt = config.GetDimensionType(doc);
                                var distance = config.GetDimensionDistanceFromFrame(doc, dt, view, line, ra);
                                // beamInx picks which end of the beam curve the line is measured
                                // from; it starts at 0 for every frame.
                                var beamInx = 0;
                                Curve beamCurve = null;
                                FrameDimensionPositionType vt = config.PositionType;
                                // The opposite side of view.Origin is probed because the config
                                // can place the dimension on the other side than the beam picked
                                // by the probe point above.
                                switch (vt)
                                {
                                    case FrameDimensionPositionType.Left:
                                        {
                                            // For Left the beam is picked from the opposite side
                                            // of the view origin, and its end that lies toward
                                            // -FrameHostStartToEndDirection is chosen. With a
                                            // curve from (0,0,0) to (10,0,0) matching (1,0,0),
                                            // beamInx stays 0, and distance 1.5 puts the line at
                                            // x=-1.5.
                                            closestBottomBeam = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + FrameHostStartToEndDirection.Negate() * 500);//arbitrary selected point for giving proper vector
                                            beamCurve = LocationUtils.GetLocationCurveCurve(closestBottomBeam);
                                            if (!beamCurve.Get2DVector().IsAlmostEqualTo(FrameHostStartToEndDirection))
                                            {
                                                beamInx = 1;
                                            }

                                            line = LineUtils.NewLineUnbound(beamCurve.GetEndPoint(beamInx) + FrameHostStartToEndDirection.Negate() * distance, FrameHostBottomToTopDirection);
                                            break;
                                        }

                                    case FrameDimensionPositionType.Right:
                                        {
                                            // For Right the same beam runs to its far end: the
                                            // matching curve above gives beamInx 1, the point
                                            // (10,0,0), and a line at x=11.5.
                                            closestBottomBeam = GetTopBottomBeamClosestToPoint(bottomBeams, view.Origin + FrameHostStartToEndDirection * 500);//arbitrary selected point for giving proper vector
                                            beamCurve = LocationUtils.GetLocationCurveCurve(closestBottomBeam);
                                            if (beamCurve.Get2DVector().IsAlmostEqualTo(FrameHostStartToEndDirection))
                                            {
                                                beamInx = 1;
                                            }

                                            line = LineUtils.NewLineUnbound(beamCurve.GetEndPoint(beamInx) + FrameHostStartToEndDirection * distance, FrameHostBottomToTopDirection);
                                            break;
                                        }
                                }
                            }
                            catch { }

                            // As in the opening branch, a failed type lookup falls back to the
                            // document's default dimension type.
                            if (dt is not null)
                            {
                                Dimension typedDimension = doc.Create.NewDimension(view, line, ra, dt);
                                if (typedDimension is not null)
                                {
                                    result.Add(typedDimension);
                                }

                            }
                            else
                            {
                                Dimension defaultTypeDimension = doc.Create.NewDimension(view, line, ra);
                                if (defaultTypeDimension is not null)
                                {
                                    result.Add(defaultTypeDimension);
                                }

                            }



                        }
                    }
                }
            }
            catch { }
            return result;

        }

        /// <summary>
        /// Picks the beam whose location curve lies nearest the point, measured to the point
        /// GetPointProjected gives on that curve. OrderBy is stable, so on a tie the earlier beam
        /// in the list wins. An empty list or any error makes it return null.
        /// </summary>
        private static FamilyInstance GetTopBottomBeamClosestToPoint(List<FamilyInstance> bottomBeams, XYZ dimensonPoint)
        {
            FamilyInstance f = null;
            try
            {
                var r = bottomBeams.Select(beam => new { beam, lc = LocationUtils.GetLocationCurveCurve(beam) })
              .Select(a => new { a, projectation = a.lc.GetPointProjected(dimensonPoint) })
              .Select(a => new { a, distance = dimensonPoint.DistanceTo(a.projectation) })
              .OrderBy(a => a.distance)
              .Select(a => a.a.a.beam);
                f = r.First();

            }
            catch
            {
            }
            return f;
        }

        /// <summary>
        /// Projects both points onto the plane and then onto testCurve, and compares the results
        /// with IsAlmostEqualTo. In this file testCurve is the vertical line through the host
        /// origin, so this is a same-height test. Any exception gives false.
        /// </summary>
        public static bool IsPointsDuplicate(Plane plane, Curve testCurve, XYZ p1, XYZ p2)
        {

            try
            {
                var pr1 = ProjectionUtils.PointProjectionOnPlane(plane, p1);
                var pr2 = ProjectionUtils.PointProjectionOnPlane(plane, p2);

                var wc1 = ProjectionUtils.GetPointProjected(testCurve, pr1);
                var wc2 = ProjectionUtils.GetPointProjected(testCurve, pr2);
                if (wc1.IsAlmostEqualTo(wc2))
                    return true;

            }
            catch
            {

            }
            return false;

        }

        /// <summary>
        /// Builds a transform whose X, Y and Z axes are vector, FrameHostBottomToTopDirection and
        /// the view direction, and passes it to GetMostSideRefenecesOnPlane for this one part.
        /// </summary>
        private IEnumerable<PointAndReference> GetWallSideReferences(WallPartInfo part, XYZ vector, View view)
        {
            var t = Transform.Identity;
            t.BasisX = vector;
            t.BasisY = FrameHostBottomToTopDirection;
            t.BasisZ = view.ViewDirection;

            PointAndReference start;
            PointAndReference end;
            EdgeDimensionUtils.GetMostSideRefenecesOnPlane<Part>(
                new List<Part>() { part.WallPart },
                view,
                t,
                out start, out end, view.ViewDirection);
            List<PointAndReference> results = new List<PointAndReference>();

            // Null sides are dropped, so zero to two results come back. Unlike the sheeting
            // branch, ReferenceAPI isn't checked here.
            if (start is not null)
            {
                results.Add(start);
            }

            if (end is not null)
            {
                results.Add(end);
            }

            return results;
        }

    }
}
