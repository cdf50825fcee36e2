/*
 * Static helpers that load, refresh and query the framing data a host element (wall, floor, roof
 * or part) keeps in a Revit extensible storage entity, plus geometry helpers used while placing
 * that framing. All layers' frames live in one string dictionary inside the entity: the
 * "WallLayerFrames" entry lists the framed layers, and each layer's own keys hold XML for its
 * segments, openings, noggings and other managers. Reading goes GetEntity, then
 * GetLayerFramesInfo, then ReadLayerFrame for each layer, and RefreshInfo must follow every read
 * because it runs migrations, resets per-load offsets and sets a static beam-creation flag. The
 * query helpers turn a loaded TotalFrame into LineBeamAndSegmentUID records, one per beam, for
 * studs, frame ends, openings, ridges, T-joins and noggings. Other helpers compute T-join centre
 * lines, frame width, end spacing and side-offset trims of segment curves.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Serialization;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Peristance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Utilities;
using ZenveFen.Utilities.SerializationUtils;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using static ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using WindowsInput;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.Geometry;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.CommonControls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Common;
using Serializer = ZenveFen.Utilities.SerializationUtils.Serializer;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Every member is static and several are extension methods on frame types, so the class holds
    /// no state of its own. The shared state it reads or writes sits in other static classes:
    /// GLOBAL_STATE and GLOBAL_SETTINGS are read, and RefreshInfo assigns
    /// BeamCreator.AlwaysGetSlopeOnFramePlane.
    /// </summary>
    public static class TotalFrameUtils
    {


        /// <summary>
        /// Only for Wall!
        /// </summary>
        public static XYZ GetPushToRightDirection(FrameSide segmentSide, Wall wall)
        {
            // The wall normal crossed with Z gives a horizontal vector along the wall; negating it
            // and crossing with Z again turns it back perpendicular to the wall face. segmentSide
            // is not used, so the result depends only on the wall.
            XYZ result = Geometry.VectorUtils.GetWallNormal(wall, false).CrossProduct(XYZ.BasisZ).Negate();

            // Worked through for a wall normal n of (0,1,0): n × Z is (1,0,0), negated (-1,0,0),
            // and crossing that with Z gives (0,1,0) again. In general the two steps give n minus
            // its Z component, so the push-right direction is the horizontal part of the wall
            // normal.
            XYZ resultForInstance = result.CrossProduct(XYZ.BasisZ);

            return resultForInstance;
        }



       /// <summary>
       /// The centre line comes from GetCenterLine for the current layer profile, and the info is
       /// filled with only three values: the vertical segment on that line, the connecting wall's
       /// UniqueId and the join type. Every other TJoinInfo member keeps the value its initializer
       /// gives it.
       /// </summary>
       public static TJoinInfo CreateTJoinInfo(this WallAndInteger wai,

                                                        Document doc,
                                                        FramingHost frameHost,
                                                        Wall connectingWall,
                                                        TJoinType joinType,
                                                        HostObjectProfileInLayer currentWallProfile
                                             )
        {
            // The centre line is taken from the profile of the current layer, so the stud stands
            // on that layer and not on the wall location line.
            Line centerLine = GetCenterLine(wai, doc, frameHost, connectingWall, currentWallProfile);
            TJoinInfo tJoinInfo = new TJoinInfo
            {
                CenterSegment = new VerticalFrameSegment(centerLine),
                ConnectorWallUID = connectingWall.UniqueId,
                JoinType = joinType
            };

            return tJoinInfo;
        }

        #region Center Line


        /// <summary>
        /// The T point is found on the current layer curve, and a vertical line is then raised from
        /// it and clipped to the profile. doc is used only by the profile intersection provider,
        /// and frameHost only by the T point search.
        /// </summary>
        public static Line GetCenterLine(this WallAndInteger wai,

                                                        Document doc,
                                                        FramingHost frameHost,
                                                        Wall connectingWall,
                                                        HostObjectProfileInLayer currentWallProfile)
        {

            // The core layer curve of the connecting wall is used, not its location line, so the
            // join point follows the core of the other wall whatever its location line setting.
            Curve connectingCoreLine = connectingWall.GetCoreLayerCurve();


            double thisCoreWidth;
            // thisCoreWidth is filled with the current layer's width. GetTIntersectionPoint halves
            // it to shift the curve onto the layer face that the connecting wall meets.
            Curve thisLc = currentWallProfile.GetCurrentLayerCurve(out thisCoreWidth);

            XYZ intersectionPoint = GetTIntersectionPoint(wai, frameHost, connectingWall, connectingCoreLine, thisLc, currentWallProfile.ProfilePlane, thisCoreWidth);

            // This is a 10-unit vertical line at the intersection point. It is the fallback used
            // when the profile gives no start and end points or the profile query throws.
            Line result = LineUtils.NewLineBound(intersectionPoint, intersectionPoint + (XYZ.BasisZ * 10));
            try
            {
                // This clips the vertical line to the real profile height, so a sloped or stepped
                // wall top gives a stud of the matching length.
                IProfileIntersectionProvider intersectionProvider = new ProfileIntersectionProvider(currentWallProfile.Profile, currentWallProfile.ProfilePlane);
                XYZ start;
                XYZ end;
                intersectionProvider.ProvideIntersection(doc, intersectionPoint, XYZ.BasisZ, out start, out end);

                // Both ends must be found before the clipped line replaces the fallback; if the
                // provider fills only one of them, the fallback vertical line is returned.
                if (start != null && end != null)
                {
                    result = LineUtils.NewLineBound(start, end);
                }
            }
            catch
            {

            }


            return result;
        }


        /// <summary>
        /// The steps run in this order: intersect the connecting core line with the frame plane,
        /// refine the point against the offset core curve, then project it back onto the current
        /// curve so the result always lies on it.
        /// </summary>
        public static XYZ GetTIntersectionPoint(this WallAndInteger wai,
                                                        FramingHost frameHost,
                                                        Wall connectingWall,
                                                        Curve connectingCoreLine,
                                                        Curve currentCoreCurve,
                                                        FrameDatumPlane currentFrameDatumPlane,
                                                        double currentLayerWidth)
        {
            XYZ result = currentFrameDatumPlane.CurvePlaneIntersection(connectingCoreLine);

            // This overload may return its input unchanged if the host is not a wall or a step
            // throws. The projection that follows still keeps the point on the curve.
            result = GetTIntersectionPoint(frameHost, connectingWall, wai, result, currentCoreCurve, currentLayerWidth);

            result = currentCoreCurve.GetPointProjected(result);

            return result;
        }


        /// <summary>
        /// Ovo MORA BITI NA CORE LAYERU!!!
        /// </summary>
        public static XYZ GetTIntersectionPoint(FramingHost framingHost,
                                                Wall connectingWall,
                                                WallAndInteger wai,
                                                XYZ intersectionPoint,
                                                Curve thisLc,
                                                double thisCoreWidth
                                                )
        {
            try
            {
                // The wall is needed for its Orientation. For a floor, roof or other non-wall host
                // the cast gives null, the block is skipped, and the point comes back as received,
                // so the caller's projection onto the curve is the only refinement.
                Wall wall = framingHost.ParentHost as Wall;
                if (wall != null)
                {

                    // childCoreLine is the bounded core curve of the connecting wall. Its end
                    // order matters, because the direction below is built from its ends by index.
                    Curve childCoreLine = connectingWall.GetCoreLayerCurve();
                    Curve intersectionCurve = null;
                    // An arc is always offset toward its larger radius, by half the core width.
                    // The side the connecting wall comes from is not checked on this path.
                    if (thisLc is Arc)
                    {
                        intersectionCurve = CurveUtils.GetArcOffsetedToPlusRadiusSide(thisLc as Arc, thisCoreWidth / 2);
                    }
                    else
                    {
                        // The direction runs from the far end of the connecting wall toward the
                        // end that meets this wall. (WallEnd + 1) % 2 picks the other end: 0 maps
                        // to 1 and 1 maps to 0.
                        XYZ connectingDirection = VectorUtils.Get2DVector(childCoreLine.GetEndPoint((wai.WallEnd + 1) % 2), childCoreLine.GetEndPoint(wai.WallEnd));

                        // t starts as the wall's Orientation and is negated below when the
                        // connecting wall comes from that side, so the curve is shifted toward the
                        // face it approaches from.
                        XYZ t = wall.Orientation;

                        // The offset is flipped so the shifted curve lies on the face the
                        // connecting wall approaches from. Shifting toward the wrong face would
                        // find the join on the far side of the core.
                        if (VectorUtils.IsVectorPointingToSide(wall.Orientation, connectingDirection))
                        {
                            t = wall.Orientation.Negate();
                        }

                        // Example: a layer width of 0.5 shifts the curve 0.25 along t. The
                        // translation is applied to a transformed copy, so thisLc itself stays
                        // where it was and can be used for the projection further down.
                        intersectionCurve = thisLc.CreateTransformed(Transform.CreateTranslation(t * thisCoreWidth / 2));//different intersectionPoint Z!
                    }



                    if (intersectionCurve != null)
                    {
                        // The bounded connecting curve is tried first, so a real crossing within
                        // its length is preferred over one found on its extension.
                        intersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(intersectionCurve, childCoreLine);
                        if (intersectionPoint == null)
                        {
                            // If a bounded connecting wall stops short of the shifted face, the
                            // unbound line is used so an intersection is still found.
                            intersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(intersectionCurve, CurveUtils.MakeUnbound(childCoreLine));
                        }


                        // The translation above can change Z, so the point is projected back onto
                        // the unshifted curve.
                        intersectionPoint = thisLc.GetPointProjected(intersectionPoint);


                    }
                }
            }
            catch
            {

            }


            // After an exception, whatever intersectionPoint held when the throw happened is
            // returned: the input point if the failure came early, or an intermediate result if it
            // came after one of the intersection steps.
            return intersectionPoint;

        }


        #endregion



        #region Frame Exists And Layer

        /// <summary>
        /// This returns true only when the stored layer list holds a layer that matches the given
        /// one. A missing entity, bad data or any exception gives false.
        /// </summary>
        internal static Boolean HasFrameInLayer(this FramingHost host, CompoundStructureLayerInfo layer)
        {
            try
            {
                if (host != null && layer != null)
                {

                    // The entity is read through GetEntity, so for a part host the part's own
                    // entity is checked and not the parent's.
                    var stringMap = GetEntity(host);
                    if (stringMap != null && stringMap.IsValid())
                    {
                        // All layers of the host share this one dictionary. GetLayerFramesInfo
                        // reads the list of framed layers from its "WallLayerFrames" entry.
                        var retrive = stringMap.Get<IDictionary<string, string>>(WallFrameDataPerisistance.FieldName);
                        var info = GetLayerFramesInfo(retrive);

                        // Stored layer descriptions are refreshed against the current host type
                        // before they are compared, so changes to the type are taken into account.
                        info.RefreshLayers(host.ParentHost.GetHostObjectType());

                        // Matching uses LayerComparer.IsEqual against each stored layer's
                        // MainLayer rather than reference equality, so a layer object rebuilt from
                        // the host type can still match a stored description.
                        return info.FramedLayers.Any(x => LayerComparer.IsEqual(host.Document, x.MainLayer, layer));
                    }
                }
            }
            catch
            {



            }

            return false;
        }




        /// <summary>
        /// This reads one layer's frame from this host's own entity only; parts are not searched.
        /// It returns null when no stored layer matches or reading fails.
        /// </summary>
        internal static TotalFrame GetTotalFrameFromElementSingular(FramingHost host,
                                                                                        CompoundStructureLayerInfo layer)
        {
            try
            {
                if (host != null && layer != null)
                {
                    var stringMap = GetEntity(host);
                    if (stringMap != null && stringMap.IsValid())
                    {
                        var retrive = stringMap.Get<IDictionary<string, string>>(WallFrameDataPerisistance.FieldName);
                        var info = GetLayerFramesInfo(retrive);

                        info.RefreshLayers(host.ParentHost.GetHostObjectType());

                        // Find returns the first match, so if two stored layers compare equal to
                        // the given layer only the first one is read.
                        var layerToLoad = info.FramedLayers.Find(x => LayerComparer.IsEqual(host.Document, x.MainLayer, layer));
                        if (layerToLoad != null)
                        {
                            var result = new TotalFrame();
                            // ReadLayerFrame picks this layer's entries from the shared dictionary
                            // through the matched layer's DicNames. This is how the frames of
                            // several layers coexist in one entity.
                            TotalFrameUtils.ReadLayerFrame(result, retrive, layerToLoad);


                            // LayerInfo is set from the stored and refreshed description, not from
                            // the layer argument, so callers see the layer data as the entity
                            // holds it.
                            result.LayerInfo = layerToLoad;

                            // RefreshInfo runs migrations and resets derived values. Leaving it
                            // out would return a frame in its saved, possibly older, shape.
                            TotalFrameUtils.RefreshInfo(result, host);

                            return result;
                        }
                    }
                }
            }
            catch
            {



            }

            return null;
        }


        #endregion



        #region Org

        /// <summary>
        /// The start is the end of the location curve that comes first along LeftToRight. If the
        /// curve runs the other way, its end point 1 is the start. It returns null if the wall has
        /// no location curve.
        /// </summary>
        public static XYZ GetStartPoint(Wall wall, FrameVectors fv)
        {
            XYZ result = null;
            try
            {
                Curve locationCurve = wall.GetLocationCurveCurve();
                // IsAlmostEqualTo asks for the same direction within tolerance. A curve running
                // opposite to LeftToRight fails the test, and so does a curve at any other angle,
                // so every case other than a match falls to end point 1.
                if (locationCurve.GetVectorOfCurve().IsAlmostEqualTo(fv.LeftToRight))
                {
                    result = locationCurve.GetEndPoint(0);
                }
                else
                {
                    result = locationCurve.GetEndPoint(1);
                }
            }
            catch
            {

            }
            return result;
        }


        /// <summary>
        /// This mirrors GetStartPoint and returns the opposite end of the location curve.
        /// </summary>
        public static XYZ GetEndPoint(Wall wall, FrameVectors fv)
        {
            XYZ result = null;
            try
            {
                Curve locationCurve = wall.GetLocationCurveCurve();
                // The test is the same as in GetStartPoint with the branches swapped, so for any
                // wall the two methods return opposite ends of the location curve.
                if (locationCurve.GetVectorOfCurve().IsAlmostEqualTo(fv.LeftToRight))
                {
                    result = locationCurve.GetEndPoint(1);
                }
                else
                {
                    result = locationCurve.GetEndPoint(0);
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Only for Wall!
        /// </summary>
        public static XYZ GetPushToSideDirection(FrameSide segmentSide, FrameSide configSide, Wall wall)
        {
            // XYZ.Zero is what a caller gets if reading the wall normal throws, so a failure
            // yields no push instead of an exception.
            XYZ result = XYZ.Zero;
            try
            {
                result = TotalFrameUtils.GetPushToRightDirection(segmentSide, wall);

                // Only configSide picks the sign: Left gives the opposite of the push-right
                // vector, and any other value keeps it.
                if (configSide == FrameSide.Left)
                {
                    result = result.Negate();
                }
            }
            catch
            {


            }
            return result;
        }




        /// <summary>
        /// The frame passed in is not read. The result depends only on the steel tool state or the
        /// global wood rotate setting.
        /// </summary>
        public static Boolean RotateFacingAwayFromJoin(TotalFrame totalWallFrame)
        {
            Boolean result = false;
            try
            {
                // The steel tool check comes first, so in steel mode the wood rotate setting is
                // never read. With neither set, the result is false.
                if (GLOBAL_STATE.IsSteelTool())
                {
                    result = true;
                }
                else if (GLOBAL_SETTINGS.ROTATE_WOOD_JOIN_TYPES_TO_INSIDE)
                {
                    result = true;
                }

            }
            catch
            {



            }
            return result;
        }


        /// <summary>
        /// Each beam that faces along startToEndDir becomes its own segment, and count numbers them
        /// in order. When allowDiagonal is true, every non-null beam is taken.
        /// </summary>
        public static void AddSeparateSegments(VerticalFrameSegment vfs
                                            , ref List<VerticalFrameSegment> verticalSegments
                                            , Document doc
                                            , XYZ startToEndDir
                                                , String tag
                                                , Boolean allowDiagonal = false
                                                , bool initalizeNewFramingManager = false
                                                , Boolean includeSegmentsWithNoBeams = false
            )
        {


            // count grows only for beams that pass the filter, so TMP_TAG2 numbers the split
            // pieces "0", "1", "2" in the order GetAllBeams returns them, not by the beam's index
            // in the full list.
            int count = 0;

            var beams = vfs.GetAllBeams(doc);
            foreach (FamilyInstance beam in beams)
            {
                // Null beams are skipped even when allowDiagonal is true, because the null test
                // sits outside the or.
                if (beam != null && (beam.FacingOrientation.IsVectorsEqualAnySide(startToEndDir) || allowDiagonal))
                {
                    // Each piece starts from the beam's location curve with offset 0 and side
                    // Left. TMP_TAG keeps the caller's tag and TMP_TAG3 the parent segment's UID,
                    // so a piece can be traced back to the segment it came from.
                    var tmpVfs = new VerticalFrameSegment(beam.GetLocationCurveCurve(), 0, FrameSide.Left) { TMP_TAG = tag, TMP_TAG2 = (count++).ToString(), TMP_TAG3 = vfs.UID };

                    // A new manager makes each split segment own only its beam. Otherwise every
                    // split shares the parent's manager and so sees all of its beams.
                    if (initalizeNewFramingManager)
                    {
                        tmpVfs.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(new FramingBeam(beam));
                    }
                    else
                    {
                        tmpVfs.ProfileCurve.FramingBeamsMngr = vfs.ProfileCurve.FramingBeamsMngr;
                    }

                    // verticalSegments is only appended to and never cleared, so repeated calls
                    // with the same list add up.
                    verticalSegments.Add(tmpVfs);


                }
            }
            // The original segment is added after its split pieces, not instead of them.
            if (includeSegmentsWithNoBeams)
            {
                verticalSegments.Add(vfs);
            }
        }

        public static void AddSeparateSegments(VerticalFrameSegment vfs
                                , List<Tuple<VerticalFrameSegment, String, String>> verticalSegments
                                , Document doc
                                , FamilySymbol framingSymbol
                                , XYZ startToEndDir
                                    , String tag
                                    , String openingUid
                                    , String joinedOpeningUid
            , Boolean allowDiagonal = false)
        {
            // A temporary list collects the pieces from the core overload before each piece is
            // wrapped in a tuple with the opening UIDs.
            var verticalSegmentsPart = new List<VerticalFrameSegment>();
            // Passing true here gives every split its own beams manager, so each tuple refers to a
            // single beam.
            AddSeparateSegments(vfs, ref verticalSegmentsPart, doc, startToEndDir, tag, allowDiagonal, true);
            // Every tuple carries the same openingUid and joinedOpeningUid.
            // includeSegmentsWithNoBeams stays at its default of false in the call above, so the
            // unsplit segment itself is not added.
            verticalSegmentsPart.ForEach(x =>
            {
                verticalSegments.Add(new Tuple<VerticalFrameSegment, string, string>(x, openingUid, joinedOpeningUid));
            });
        }


        public static List<LineBeamAndSegmentUID> GetOpeningBeamsVerticalLinesAndBeams(
                                        this TotalFrame totalWallFrame,
                                        Document doc,
                                        FetchOpeningVerticalLinesAndBeamsSettings fetchSettings,
                                        SheathigNearOpeningsSettings openingSheathingSettings = null
                                                                                            )
        {
            var vertical = new List<LineBeamAndSegmentUID>();

            try
            {
                // If the frame has no openings, fetchSettings is never read and the empty list
                // comes back. If it has openings, a null fetchSettings throws and the catch also
                // gives the empty list.
                if (totalWallFrame.HasFrameOpenings() && !fetchSettings.None)
                {
                    foreach (FrameOpening item in totalWallFrame.FrameOpenings)
                    {
                        // Openings are handled in stored order. An exception that escapes one
                        // opening's call ends the loop, so later openings are dropped while
                        // records from earlier ones stay in the list.
                        vertical.AddRange(GetOpeningBeamsVerticalLinesAndBeams(doc,
                                                                                item,
                                                                                fetchSettings,
                                                                                openingSheathingSettings,

                                                                                totalWallFrame));
                    }
                }
            }
            catch
            {

            }

            return vertical;
        }


        /// <summary>
        /// Stud types are gathered in a fixed order: kings, trimmers, joined-opening studs, top and
        /// bottom trimmers, cripples, then header and sill frames. Each block has its own try, so
        /// one failure drops only that block's beams.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetOpeningBeamsVerticalLinesAndBeams(
                                        Document doc,
                                        FrameOpening fOpening,
                                        FetchOpeningVerticalLinesAndBeamsSettings fetchSettings,
                                        SheathigNearOpeningsSettings openingSheathingSettings,
                                        TotalFrame frame)
        {
            var vertical = new List<LineBeamAndSegmentUID>();

            // A null opening gives an empty list. Each stud type below adds to the same list, so
            // the output is grouped by type in the order the blocks run.
            if (fOpening != null)
            {

                // The left and right king blocks have separate tries, so a failure on one side
                // keeps the other side's kings.
                if (fetchSettings.King && fOpening.KingStudsManager != null)
                {
                    try
                    {
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.KingStudsManager.LeftStuds.Segments)
                            {
                                var beams = segment.GetAllBeams(doc);
                                if (openingSheathingSettings != null)
                                {
                                    // Index 0 is the stud closest to the opening. It is dropped
                                    // only when the opening has no trimmers, because otherwise the
                                    // king is not the innermost element.
                                    if (!openingSheathingSettings.IncludeElementMostInsideToOpening && !fOpening.HasTrimmerBeams(doc))
                                    {
                                        // An empty list throws here and the exception is
                                        // swallowed, so there is nothing to remove.
                                        try { beams.RemoveAt(0); } catch { }
                                    }
                                    // Clear runs after the removal, so when this flag is off no
                                    // king studs are added at all, whatever the first flag says.
                                    if (!openingSheathingSettings.IncludeElementsAfterMostInsideToOpening)
                                    {
                                        beams.Clear();
                                    }
                                }
                                // Only index 0 is kept, which is the innermost king left after the
                                // sheathing filtering.
                                if (fetchSettings.GetOnlyMostInsideKingStud)
                                {
                                    if (beams.Count > 1)
                                    {
                                        beams = new List<FamilyInstance>() { beams[0] };
                                    }
                                }

                                foreach (FamilyInstance beam in beams)
                                {
                                    // King records keep the segment UID of the stud they came
                                    // from, unlike AddBeams, which stores an empty UID.
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.KingStud));
                                }
                            }
                        }
                    }
                    catch
                    {


                    }
                    try
                    {
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Right))
                        {
                            // The right side repeats the left side's filtering step for step: the
                            // same sheathing removal and clear, then the same innermost-only
                            // choice.
                            foreach (VerticalFrameSegment segment in fOpening.KingStudsManager.RightStuds.Segments)
                            {
                                var beams = segment.GetAllBeams(doc);
                                if (openingSheathingSettings != null)
                                {
                                    if (!openingSheathingSettings.IncludeElementMostInsideToOpening && !fOpening.HasTrimmerBeams(doc))
                                    {
                                        try { beams.RemoveAt(0); } catch { }
                                    }
                                    if (!openingSheathingSettings.IncludeElementsAfterMostInsideToOpening)
                                    {
                                        beams.Clear();
                                    }
                                }

                                if (fetchSettings.GetOnlyMostInsideKingStud)
                                {
                                    if (beams.Count > 1)
                                    {
                                        beams = new List<FamilyInstance>() { beams[0] };
                                    }
                                }

                                foreach (FamilyInstance beam in beams)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.KingStud));
                                }
                            }
                        }
                    }
                    catch
                    {


                    }
                }
                // Trimmers are fetched through the manager with the manager-level filter and then
                // filtered per element. AddBeams then applies the sheathing rules and gives each
                // record an empty segment UID.
                if (fetchSettings.Trimmer && fOpening.TrimmerStudsManager != null)
                {

                    try
                    {
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Left))
                        {
                            List<FamilyInstance> beams = fOpening.TrimmerStudsManager.GetLeftBeams(doc, fetchSettings.TrimmersFilter.SingleStudManagerFilter).Where(neki => fetchSettings.TrimmersFilter.SingleElementFilter(neki)).ToList();
                            AddBeams(openingSheathingSettings, vertical, beams, StudType.TrimmerStud);
                        }
                    }
                    catch
                    {


                    }
                    try
                    {
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Right))
                        {
                            List<FamilyInstance> beams = fOpening.TrimmerStudsManager.GetRightBeams(doc, fetchSettings.TrimmersFilter.SingleStudManagerFilter).Where(neki => fetchSettings.TrimmersFilter.SingleElementFilter(neki)).ToList();
                            AddBeams(openingSheathingSettings, vertical, beams, StudType.TrimmerStud);
                        }
                    }
                    catch
                    {


                    }


                }

                // This block runs whether or not KingStudsManager or TrimmerStudsManager is null,
                // and has no try of its own, so an exception here reaches the caller's try.
                if (fOpening.IsJoinedOpening())
                {

                    // GetSingleFrameOpenings(false) gives the member openings of the join. Each
                    // member adds its own innermost kings and trimmers, so a joined opening can
                    // add studs for every member.
                    foreach (var singleFOpening in fOpening.GetSingleFrameOpenings(false))
                    {
                        // The index of this single opening inside the joined group picks out its
                        // own left and right studs. If no match is found, -1 is passed on.
                        var wholeJoinedInfo = fOpening.JoinedOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(fOpening.JoinedOpening.OpeningsInJoin.FindIndex(x => (x.IsEqualOpenings(singleFOpening))), null, doc, frame);


                        wholeJoinedInfo.GetMostInsideKingStuds(doc, out List<FamilyInstance> kingstudsl, out List<FamilyInstance> kingstudsr);

                        if (fetchSettings.King)
                        {
                            if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Left))
                            {
                                AddBeams(openingSheathingSettings, vertical, kingstudsl, StudType.KingStud);
                            }
                            if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Right))
                            {
                                AddBeams(openingSheathingSettings, vertical, kingstudsr, StudType.KingStud);
                            }

                        }

                        if (fetchSettings.Trimmer)
                        {

                            // Only the manager-level filter goes into this query; the per-element
                            // filter is applied separately for each side below.
                            wholeJoinedInfo.GetMostInsideTrimmerStuds(doc, out List<FamilyInstance> trimmerstudsl, out List<FamilyInstance> trimmerstudsr, fetchSettings.TrimmersFilter.SingleStudManagerFilter);

                            if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Left))
                            {
                                trimmerstudsl = trimmerstudsl.Where(beam => fetchSettings.TrimmersFilter.SingleElementFilter(beam)).ToList();
                                AddBeams(openingSheathingSettings, vertical, trimmerstudsl, StudType.TrimmerStud);
                            }
                            if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Right))
                            {
                                trimmerstudsr = trimmerstudsr.Where(beam => fetchSettings.TrimmersFilter.SingleElementFilter(beam)).ToList();
                                AddBeams(openingSheathingSettings, vertical, trimmerstudsr, StudType.TrimmerStud);
                            }

                        }
                    }
                }
                // Top and bottom trimmers are skipped whenever sheathing settings are given, so
                // sheathing queries never include them.
                if (fOpening.HasTopTrimmers() && openingSheathingSettings == null && fetchSettings.TopTrimmer)//sheathing settings not used ovde
                {
                    try
                    {
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Left))
                        {

                            // Side membership of top trimmers comes from GetLeftSegments and
                            // GetRightSegments. All beams of each segment are taken, with no
                            // sheathing or innermost filtering.
                            foreach (VerticalFrameSegment segment in fOpening.TopTrimmerStudsManager.GetLeftSegments())
                            {
                                var beams = segment.GetAllBeams(doc);

                                foreach (FamilyInstance beam in beams)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.TopTrimmerStud));
                                }
                            }
                        }
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.TopTrimmerStudsManager.GetRightSegments())
                            {
                                var beams = segment.GetAllBeams(doc);

                                foreach (FamilyInstance beam in beams)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.TopTrimmerStud));
                                }
                            }
                        }
                    }
                    catch
                    {


                    }

                    // For a joined opening, the top trimmers of the whole join are added after the
                    // opening's own. This part is outside the try above, so an exception here
                    // reaches the caller.
                    if (fOpening.IsJoinedOpening())
                    {

                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllTopTrimmerLeftSegments())
                            {
                                var beams = segment.GetAllBeams(doc);

                                foreach (FamilyInstance beam in beams)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.TopTrimmerStud));
                                }
                            }
                        }
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllTopTrimmerRightSegments())
                            {
                                var beams = segment.GetAllBeams(doc);

                                foreach (FamilyInstance beam in beams)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.TopTrimmerStud));
                                }
                            }
                        }

                    }
                }
                // Bottom trimmers follow the top trimmer pattern: the opening's own segments
                // first, then those of the join, all typed BottomTrimmerStud and left out whenever
                // sheathing settings are given.
                if (fOpening.BottomTrimmerStudsManager != null && openingSheathingSettings == null && fetchSettings.BottomTrimmer)//ovde sheathing settings ne use se
                {

                    try
                    {
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.BottomTrimmerStudsManager.GetLeftSegments())
                            {
                                var beams = segment.GetAllBeams(doc);

                                foreach (FamilyInstance beam in beams)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.BottomTrimmerStud));
                                }
                            }
                        }
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.BottomTrimmerStudsManager.GetRightSegments())
                            {
                                var beams = segment.GetAllBeams(doc);

                                foreach (FamilyInstance beam in beams)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.BottomTrimmerStud));
                                }
                            }
                        }
                    }
                    catch
                    { }
                    if (fOpening.IsJoinedOpening())
                    {
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Left))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllBottomTrimmerLeftSegments())
                            {
                                var beams = segment.GetAllBeams(doc);

                                foreach (FamilyInstance beam in beams)
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.BottomTrimmerStud));
                                }
                            }
                        }
                        if (FrameSideUtilities.IsOpeningSideAllowed(fetchSettings.Side, FrameSide.Right))
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllBottomTrimmerRightSegments())
                            {
                                var beams = segment.GetAllBeams(doc);

                                foreach (FamilyInstance beam in beams)
                                {

                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.BottomTrimmerStud));
                                }
                            }
                        }
                    }
                }

                if (fetchSettings.TopCripple)
                {
                    // Ridge cripples are added only for this opening's own header. Joined managers
                    // pass null ridges so the same beams are not collected twice.
                    AddTopCripples(doc, openingSheathingSettings, vertical, fOpening.TopCrippleStudsManager, fOpening.HeaderFrame?.TopCripleRidges);
                    if (fOpening.IsJoinedOpening())
                    {
                        try
                        {
                            // Each joined cripple manager is read with null ridges. Since ForEach
                            // runs inside one try, a failing manager stops the managers after it
                            // but keeps what was already added.
                            fOpening.JoinedOpening.TopCrippleManagers.ForEach(x => AddTopCripples(doc, openingSheathingSettings, vertical, x, null));
                        }
                        catch
                        {

                        }
                    }
                }
                try
                {
                    if (fetchSettings.BottomCripple)
                    {
                        // SillFrame is used here without a null test, so an opening with no sill
                        // frame throws, the catch below takes it, and no bottom cripples are added
                        // for that opening, including those from BottomCrippleStudsManager and the
                        // join.
                        if (fOpening.SillFrame.TopCripleRidges != null)
                        {
                            try
                            {
                                foreach (VerticalFrameSegment verticalFrameSegment in fOpening.SillFrame.TopCripleRidges.CrippleRidges)
                                {
                                    foreach (FamilyInstance beam in verticalFrameSegment.GetAllBeams(doc))
                                    {
                                        vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), verticalFrameSegment.UID, beam, StudType.BottomCripleStud));
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }

                        // The sill frame's TopCripleRidges are bottom cripple ridges from this
                        // opening's point of view, so they and the manager's segments are all
                        // typed BottomCripleStud.
                        if (fOpening.BottomCrippleStudsManager != null)
                        {
                            foreach (VerticalFrameSegment segment in fOpening.BottomCrippleStudsManager.GetAllSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.BottomCripleStud));
                                }
                            }
                        }

                        if (fOpening.IsJoinedOpening())
                        {
                            foreach (VerticalFrameSegment segment in fOpening.JoinedOpening.GetAllBottomCrippleSegments())
                            {
                                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.BottomCripleStud));
                                }
                            }
                        }
                    }
                }
                catch
                {

                }


                // Header and sill frames share one helper and differ only in the stud type passed.
                // Each is gated by its own flag and a null check.
                if (fetchSettings.HeaderFrameStud && fOpening.HeaderFrame != null)
                {
                    AddSillHeaderFrame(doc, vertical, fOpening.HeaderFrame, StudType.HeaderFrameStud);
                }
                if (fetchSettings.SillFrameStud && fOpening.SillFrame != null)
                {
                    AddSillHeaderFrame(doc, vertical, fOpening.SillFrame, StudType.SillFrameStud);
                }



                if (fetchSettings.DontTakeBuildInPlace)
                {
                    // Build-in-place beams are removed last, so the rule covers every stud type
                    // collected above.
                    vertical.RemoveAll(x => BeamCreator.IsBuildInPlace(x.SegmentBeam));
                }
            }
            return vertical;
        }

        private static void AddSillHeaderFrame(Document doc, List<LineBeamAndSegmentUID> vertical, Opening.Header.OpeningHeaderFrame sillHeaderFrame, StudType studType)
        {
            // A single try wraps the whole walk, so one failing group ends collection for the rest
            // of this header or sill, while records already added stay.
            try
            {
                // GetSingleHeaderFrames gives the single header frames to walk; each one's
                // vertical segment groups are checked for null at the group and segment list level
                // before their beams are read.
                foreach (var singleHeaderFrame in sillHeaderFrame.GetSingleHeaderFrames())
                {
                    if (singleHeaderFrame.VerticalSegmentGroups != null)
                    {
                        foreach (VerticalFrameSegmentGroup headerVerticalSegments in singleHeaderFrame.VerticalSegmentGroups)
                        {

                            if (headerVerticalSegments != null && headerVerticalSegments.Segments != null)
                            {
                                foreach (VerticalFrameSegment segment in headerVerticalSegments.Segments)
                                {
                                    foreach (var beam in segment.GetAllBeams(doc))
                                    {
                                        vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, studType));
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

        private static void AddTopCripples(Document doc,
            SheathigNearOpeningsSettings openingSheathingSettings,
            List<LineBeamAndSegmentUID> vertical,
            CrippleStudManager topCrippleStudsManager,
            TopRidgeCrippleManager topCrippleRidgesManager)
        {
            // Stud managers and ridges are read independently, so either may be null and the other
            // is still read. Every record here is typed TopCrippleStud.
            if (topCrippleStudsManager != null)
            {
                try
                {
                    foreach (var segment in topCrippleStudsManager.LeftStuds.Segments)
                    {
                        foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                        {
                            // With sheathing settings and a cripple panel of the FromOpeningType
                            // kind, only beams parallel to the bottom-to-top direction are kept on
                            // the left side. The right side below has no such filter.
                            if (openingSheathingSettings != null && topCrippleStudsManager.CriplePanelType == CrippleType.FromOpeningType)
                            {
                                // The kept beams are those whose location line is parallel to
                                // BottomToTopDirection, so on the left side sloped or horizontal
                                // members of such a panel are dropped.
                                if (openingSheathingSettings.BottomToTopDirection.IsVectorsEqualAnySide(beam.GetVectorOfElementLocationLine()))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.TopCrippleStud));
                                }
                            }
                            else
                            {
                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.TopCrippleStud));
                            }
                        }
                    }
                }
                catch
                {

                }
                try
                {
                    foreach (var segment in topCrippleStudsManager.RightStuds.Segments)
                    {
                        foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                        {
                            vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.TopCrippleStud));
                        }
                    }
                }
                catch
                {

                }
            }

            // Ridge cripples carry the ridge segment's UID but the same TopCrippleStud type, so
            // callers can tell them from side cripples only by UID.
            if (topCrippleRidgesManager != null)
            {
                try
                {
                    foreach (VerticalFrameSegment segment in topCrippleRidgesManager.CrippleRidges)
                    {
                        foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                        {
                            vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.TopCrippleStud));
                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// The list passed in is changed in place. The first element is treated as the one closest
        /// to the opening, and all beams get an empty segment UID.
        /// </summary>
        public static void AddBeams(SheathigNearOpeningsSettings openingSheathingSettings, List<LineBeamAndSegmentUID> vertical, List<FamilyInstance> beams, StudType typeOStud)
        {
            // With null settings every beam is added unchanged, in the order given.
            if (openingSheathingSettings != null)
            {
                // Example with beams [a, b, c]: innermost flag off and the later flag on give [b,
                // c]; both flags on give [a, b, c]; the later flag off gives no beams whatever the
                // innermost flag says.
                if (!openingSheathingSettings.IncludeElementMostInsideToOpening)
                {
                    try
                    {
                        if (beams.Any())
                        {
                            // Removing the first element drops the innermost stud. Clear below
                            // then empties the list if the later elements are excluded as well.
                            beams.RemoveAt(0);
                        }
                    }
                    catch
                    {

                    }
                }
                if (!openingSheathingSettings.IncludeElementsAfterMostInsideToOpening)
                {
                    beams.Clear();
                }
            }

            foreach (FamilyInstance beam in beams)
            {
                // The segment UID is empty because this helper receives only beams; callers that
                // need the UID build their records themselves, as the king loops do.
                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), "", beam, typeOStud));
            }
        }

        /// <summary>
        /// The "bottom" in the name is served by the private top-beam helper, which takes the last
        /// beam. Check the helper, not the name, before changing which beam is returned.
        /// </summary>
        public static List<FamilyInstance> GetTopSegmentMostBottomBeams(Document doc, ProfileSegment segment, Boolean takeUncutIfNoCutBems = false, bool ignoreCenterStuds = false)
        {
            return WithoutCenterStuds(GetSegmentMostTopBeam(doc, segment, takeUncutIfNoCutBems), ignoreCenterStuds);
        }


        /// <summary>
        /// The "top" in the name is served by the bottom-beam helper, which takes the first beam.
        /// </summary>
        public static List<FamilyInstance> GetTopSegmentMostTopBeams(Document doc, ProfileSegment segment, Boolean takeUncutIfNoCutBems = false, bool ignoreCenterStuds = false)
        {
            return WithoutCenterStuds(GetSegmentMostBottomBeam(doc, segment, takeUncutIfNoCutBems), ignoreCenterStuds);
        }




        /// <summary>
        /// The bottom beam here is the last entry in FramingBeams. This order is the reverse of the
        /// ProfileSegment helper of the same name.
        /// </summary>
        public static List<FamilyInstance> GetSegmentMostBottomBeam(Document doc, IProfileCurve segment)
        {
            var result = new List<FamilyInstance>();
            try
            {
                // The null-conditional chain gives the empty list for a null segment, curve,
                // manager or beam list. An empty beam list makes Last throw, and the inner catch
                // returns the empty list as well.
                if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                {
                    try
                    {
                        var fbFirst = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Last();
                        // Unlike the ProfileSegment overloads, this one has no uncut fallback and
                        // no row-beam handling; it returns whatever GetBeamAndSplittedBeams gives
                        // for the last entry.
                        result = fbFirst.GetBeamAndSplittedBeams(doc, true);
                    }
                    catch
                    { }
                }
            }
            catch
            {

            }
            return result;
        }


        /// <summary>
        /// The top beam here is the first entry in FramingBeams.
        /// </summary>
        public static List<FamilyInstance> GetSegmentMostTopBeam(Document doc, IProfileCurve segment)
        {
            var result = new List<FamilyInstance>();
            try
            {
                if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                {
                    try
                    {
                        var fbFirst = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.First();
                        result = fbFirst.GetBeamAndSplittedBeams(doc, true);
                    }
                    catch
                    { }
                }
            }
            catch
            {

            }
            return result;
        }







        /// <summary>The beams without those marked as centred, when asked to ignore them.</summary>
        private static List<FamilyInstance> WithoutCenterStuds(List<FamilyInstance> beams, bool ignoreCenterStuds)
        {
            // Beams whose CENTERED parameter reads true are dropped. The parameter is read as a
            // non-nullable boolean. With ignoreCenterStuds false, the same list object passed in
            // is returned.
            return ignoreCenterStuds
                ? beams.Where(x => !FramingParameterUtils.GetParameterValueAsBooleanNotNullable(x, GLOBAL_PARAMETERS.CENTERED)).ToList()
                : beams;
        }

        /// <summary>
        /// For a bottom segment the top beam comes from the last-beam helper, while
        /// GetTopSegmentMostTopBeams uses the first-beam helper. The two kinds of segment are read
        /// from opposite ends of FramingBeams.
        /// </summary>
        public static List<FamilyInstance> GetBottomSegmentMostTopBeams(Document doc, ProfileSegment segment, Boolean takeUncutIfNoCutBems = false, bool ignoreCenterStuds = false)
        {
            return WithoutCenterStuds(GetSegmentMostTopBeam(doc, segment, takeUncutIfNoCutBems), ignoreCenterStuds);
        }


        /// <summary>
        /// This takes the first FramingBeams entry of the bottom segment, through the same
        /// first-beam helper that serves GetTopSegmentMostTopBeams.
        /// </summary>
        public static List<FamilyInstance> GetBottomSegmentMostBottomBeams(Document doc, ProfileSegment segment, Boolean takeUncutIfNoCutBems = false, bool ignoreCenterStuds = false)
        {
            return WithoutCenterStuds(GetSegmentMostBottomBeam(doc, segment, takeUncutIfNoCutBems), ignoreCenterStuds);
        }





        /// <summary>
        /// This takes the last framing beam. If it has no cut beams and takeUncut is set, the uncut
        /// segment's last beam is used instead. For a row beam, the last beam sharing its tag
        /// replaces the result.
        /// </summary>
        static List<FamilyInstance> GetSegmentMostTopBeam(Document doc, ProfileSegment segment, Boolean takeUncutIfNoCutBems = false)
        {
            var result = new List<FamilyInstance>();
            try
            {
                FramingBeam fbFirst = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.LastOrDefault();
                if (fbFirst != null)
                {
                    result = fbFirst.GetBeamAndSplittedBeams(doc, true);
                    // The uncut fallback fires only when a last beam exists but gives no beams; a
                    // segment with no framing beams at all skips the whole block and returns the
                    // empty list.
                    if (takeUncutIfNoCutBems && result.Count == 0 && segment.UnCutSegment != null)
                    {
                        segment = segment.UnCutSegment;
                        // Last() throws on an empty list. The outer catch then returns an empty
                        // list.
                        fbFirst = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Last();
                        result = fbFirst.GetBeamAndSplittedBeams(doc, true);
                    }

                    // The row test uses fbFirst after any fallback, so when the uncut segment was
                    // used the row is searched there too, since segment was reassigned.
                    if (fbFirst.IsRowBeam())
                    {
                        // Beams with a null Tag never join a row. Example: FramingBeams [A(tag r),
                        // B, C(tag r)] with a row beam last gives the row [A, C], and C's beams
                        // replace the result.
                        var beamsInRow = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.FindAll(x => x.Tag != null && x.Tag == fbFirst.Tag);
                        if (beamsInRow.Any())
                        {
                            // Clear and AddRange work on the list GetBeamAndSplittedBeams
                            // returned, which is then this method's result.
                            result.Clear();
                            result.AddRange(beamsInRow.Last().GetBeamAndSplittedBeams(doc, true));
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }




        /// <summary>
        /// This mirrors the helper above but uses the first beam, and the first beam in the row.
        /// </summary>
        public static List<FamilyInstance> GetSegmentMostBottomBeam(Document doc, ProfileSegment segment, Boolean takeUncutIfNoCutBems = false)
        {
            var result = new List<FamilyInstance>();
            try
            {
                FramingBeam fbFirst = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.FirstOrDefault();
                if (fbFirst != null)
                {
                    result = fbFirst.GetBeamAndSplittedBeams(doc, true);
                    if (takeUncutIfNoCutBems && result.Count == 0 && segment.UnCutSegment != null)
                    {
                        segment = segment.UnCutSegment;
                        // First throws on an empty uncut list. The catch then returns the empty
                        // list left from the first attempt.
                        fbFirst = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.First();
                        result = fbFirst.GetBeamAndSplittedBeams(doc, true);
                    }

                    if (fbFirst.IsRowBeam())
                    {
                        // Same row search as the top helper, but the first beam of the row wins
                        // instead of the last.
                        var beamsInRow = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.FindAll(x => x.Tag != null && x.Tag == fbFirst.Tag);
                        if (beamsInRow.Any())
                        {
                            result.Clear();
                            result.AddRange(beamsInRow.First().GetBeamAndSplittedBeams(doc, true));
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }




        public static VerticalFrameSegment SearchStudManagerByBeamUid(this TrimmerStudManager studManager, String studUid)
        {
            // foundOnLeft is dropped here, so this overload returns only the matching segment or
            // null.
            return SearchStudManagerByBeamUid(studManager, studUid, out bool foundOnLeft);
        }

        /// <summary>
        /// The left studs are searched first, so if a UID is on both sides the left match is
        /// returned. If a search throws, that side is treated as not found.
        /// </summary>
        public static VerticalFrameSegment SearchStudManagerByBeamUid(this TrimmerStudManager studManager, String studUid, out Boolean foundOnLeft)
        {
            foundOnLeft = false;
            VerticalFrameSegment result = null;
            if (studManager != null)
            {
                if (studManager.LeftStuds?.Segments != null)
                {
                    try
                    {
                        // Find calls IsBeamPresent on each segment's beams manager. A segment with
                        // a null ProfileCurve or manager throws, and the catch then ends the
                        // search on that side only.
                        result = studManager.LeftStuds.Segments.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                        if (result != null)
                        {
                            foundOnLeft = true;
                            return result;
                        }
                    }
                    catch
                    {
                    }
                }

                if (studManager.RightStuds?.Segments != null)
                {
                    try
                    {
                        result = studManager.RightStuds.Segments.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                        if (result != null)
                        {
                            foundOnLeft = false;
                            return result;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // This line is reached only when neither side matched, so result is null and
            // foundOnLeft is false.
            return result;
        }

        /// <summary>
        /// Sets the distances from the frame's ends to their nearest studs from the frame width. Of
        /// the side given, the distance stays and the other end gets the rest that the studs at
        /// SPLM from it leave (a whole SPLM when nothing is left). With no side, the spacing type
        /// decides: Start puts the spacing at the left and the rest at the right, End the other way
        /// round, Both the spacing at both ends; where both ends are set freely, or the studs are
        /// laid from the middle, nothing changes.
        /// </summary>
        public static void RecalculateDGR1(this TotalFrame frame, double frameWidth, FrameSide? fixedSide)
        {
            CommonFrameInfo info = frame.CommonWallFrameInfo;
            FrameSide? side = fixedSide;
            if (side == null)
            {
                // Only a null fixedSide reads the spacing type. With a side given, the switch is
                // skipped and that side keeps its stored value.
                switch (info.StudSpacingType)
                {
                    case DefaultConfig.Config.SpacingType.Start:
                        side = FrameSide.Left;
                        break;
                    case DefaultConfig.Config.SpacingType.End:
                        side = FrameSide.Right;
                        break;
                    case DefaultConfig.Config.SpacingType.Both:
                        info.DGL1 = info.Spacing;
                        info.DGR1 = info.Spacing;
                        return;
                    default:
                        return;
                }
                // The chosen side is reset to the plain spacing first; the other side is derived
                // from it below.
                info.SetDGLR(side.Value, info.Spacing);
            }
            // Example: width 10, left and right side offsets 0.5 each and DGL1 1.2 give 10 − 0.5 −
            // 0.5 − 1.2 = 7.8, the length from the first left stud to the right end.
            double fromFirstStud = frameWidth - frame.GetSideOffset(FrameSide.Left) - frame.GetSideOffset(FrameSide.Right)
                - (side == FrameSide.Left ? info.DGL1 : info.DGR1);
            // The setting that allows first and last spacing larger than the stud spacing counts
            // as false when ToolsSettings is null.
            double rest = CommonFrameInfo.RecalculateDglrFromSpacing(fromFirstStud, info.SPLM, false,
                info.ToolsSettings?.AllowFirstLastSpacingBiggerThenStudSpacing ?? false);
            // Only the side opposite to the chosen one is written here.
            info.SetDGLR(side == FrameSide.Left ? FrameSide.Right : FrameSide.Left, rest);
        }

        /// <summary>
        /// As the other overload, with the width of the frame between its side segments.
        /// </summary>
        public static void RecalculateDGR1(this TotalFrame frame, Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer hostProfile, TotalFrame frameOfSegments)
        {
            // fixedSide is null here, so the frame's stud spacing type decides which end keeps the
            // spacing.
            frame.RecalculateDGR1(GetFrameWidth(doc, sideSegments, hostProfile, frameOfSegments), null);
        }

        public static double GetFrameWidth(TotalFrame totalWallFrame, Document doc)
        {
            // The frame's own side segments are used with no profile, so the width is measured
            // between parallel lines.
            return GetFrameWidth(doc, totalWallFrame.SideSegments, null, totalWallFrame);
        }

        public static double GetFrameWidth(Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer hostProfile, TotalFrame totalWallFrame)
        {
            double halfStartB2;
            double halfEndB2;
            // The two half offsets are thrown away; only the width is returned.
            return GetFrameWidth(doc, sideSegments, hostProfile, totalWallFrame, out halfStartB2, out halfEndB2);
        }


        /// <summary>
        /// The width is the distance between the two end segments plus the end offsets for each
        /// side. Without a profile the distance is between parallel lines. Example: lines 3.0 apart
        /// with half-offsets 0.1 and 0.15 give a width of 3.25.
        /// </summary>
        public static double GetFrameWidth(Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer hostProfile, TotalFrame frame, out double halfStartB, out double halfEndB)
        {
            #region START End OFFSET

            // The left and right half offsets come from the end family symbols through
            // FrameEndUtils, and both are also handed back through the out parameters.
            halfStartB = FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Left, frame, hostProfile, doc);

            halfEndB = FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Right, frame, hostProfile, doc);

            #endregion


            double result;

            if (hostProfile == null)
            {
                // sideSegments must hold at least two entries, index 0 and 1. The caller's try
                // decides what happens if it holds fewer.
                result = IntersectUtil.GetDistanceBetweenParallelLines(doc, sideSegments[0].ProfileCurve.GetLine(), sideSegments[1].ProfileCurve.GetLine()) + halfStartB + halfEndB;
            }
            else
            {
                // With a profile, both the distance and the offsets are measured on the profile
                // surface, so a sloped plane gives a length along the slope.
                result = hostProfile.ProfilePlane.GetDistanceOnSurface(sideSegments[0].ProfileCurve.GetLine().GetEndPoint(0),
                         sideSegments[1].ProfileCurve.GetLine().GetEndPoint(0),
                             frame.CommonWallFrameInfo.FrameV.LeftToRight) +
                             hostProfile.ProfilePlane.GetDistanceOnSurface(halfStartB + halfEndB);
            }


            return result;
        }



        public static XYZ GetFrameSideCoordinateAtZeroPossition(WallFramingManager wallFramingManager, FrameSide frameSide)
        {
            var t = wallFramingManager.Frame.GetLeftEndFrameSegment();
            if (frameSide == FrameSide.Right)
            {
                t = wallFramingManager.Frame.GetRightEndFrameSegment();
            }

            // A new FrameEndsCalculator is built from the manager on every call, and its offset is
            // used here instead of FrameEndUtils.
            var frameEndsCalculator = new Classes.Framing.FrameEnds.FrameEndsCalculator(wallFramingManager);


            // Example for the right end: start at x = 10, LeftToRight (1,0,0), symbol offset 0.1
            // and side offset 0.3 give 10 + (0.1 − 0.3) = 9.8.
            var halfSideBBGTemp = frameEndsCalculator.GetSideFamilySymbolOffset(frameSide);
            var result = t.ProfileCurve.GetStartPoint();
            if (frameSide == FrameSide.Right)
            {
                // The right end moves along LeftToRight by the family symbol offset minus the side
                // offset. The left end moves the opposite way. A negative difference pulls the
                // point inward.
                result = result + (wallFramingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight * (halfSideBBGTemp - wallFramingManager.Frame.GetSideOffset(frameSide)));
            }
            else
            {
                result = result + (wallFramingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * (halfSideBBGTemp - wallFramingManager.Frame.GetSideOffset(frameSide)));
            }

            return result;
        }


        /// <summary>
        /// The stud start point is moved inward by the side offset. It returns null if placement
        /// fails.
        /// </summary>
        public static XYZ GetLeftRightOrigin(WallFramingManager frameManager, FrameSide frameSide)
        {
            try
            {
                XYZ leftP1 = null;
                XYZ rightP1 = null;
                // leftP1 and rightP1 start null and are filled through ref by the manager. If one
                // is left null, the addition below throws and the catch returns null.
                frameManager.GetStartEndPointsForVerticalStudPlacement(frameManager.Frame, frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, ref leftP1, ref rightP1);
                if (frameSide == FrameSide.Left)
                {
                    // Example: a left point at x = 0 with LeftToRight (1,0,0) and left offset 0.2
                    // gives x = 0.2; a right point at x = 10 with right offset 0.3 gives x = 9.7.
                    leftP1 = leftP1 + frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight * frameManager.Frame.GetSideOffset(FrameSide.Left);
                    return leftP1;
                }
                rightP1 = rightP1 + (frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * frameManager.Frame.GetSideOffset(FrameSide.Right));
                return rightP1;
            }
            catch
            {



            }
            return null;
        }









        public static XYZ GetFrameCenter(WallFramingManager frameManager)
        {
            // Both origins come from GetLeftRightOrigin and there is no catch here, so a null
            // origin from either side makes the distance or the addition throw to the caller.
            var start = GetLeftRightOrigin(frameManager, FrameSide.Left);
            var end = GetLeftRightOrigin(frameManager, FrameSide.Right);
            // The distance is measured along LeftToRight, so the centre is the midpoint projected
            // on that axis.
            var distance = PointUtils.GetDistance(start, end, frameManager.FrameHost.Fv.LeftToRight, 0);
            // The axis is FrameHost.Fv, the same vectors RefreshInfo copies into FrameV. Example:
            // origins at x = 0.2 and x = 9.7 along (1,0,0) give distance 9.5 and a centre at x =
            // 4.95.
            return start + frameManager.FrameHost.Fv.LeftToRight * distance / 2;
        }

        #endregion


        #region Wall End ExternalInfo



        public static Boolean HasFrameInfo(this Element element)
        {
            // The element is wrapped in a FramingHost and checked through the FramingHost
            // overload, which reads the entity of its DirectFrameHost.
            return HasFrameInfo(new FramingHost(element));
        }



        /// <summary>Whether the element holds the stud info of a framed element.</summary>
        public static bool HasStudInfo(this Element element) => StudInfo.HasStudInfo(element);

        public static Boolean HasPartParentHasFrameInfo(Element element)
        {
            var part = element as Part;
            // Only parts qualify. The check runs on the part's parent host, so a part whose parent
            // is framed gives true even if the part has no entity of its own.
            return part != null && HasFrameInfo(new FramingHost(PartUtilities.GetPartParent(part)));
        }



        public static Boolean HasFrameInfo(this FramingHost element)
        {
            try
            {
                // The UID out value is ignored; true means a valid entity exists, whether or not
                // the UID could be read.
                if (HasFrameInfo(element, out String wallUid))
                {
                    return true;
                }
            }
            catch
            {



            }
            return false;
        }


        public static Boolean HasFrameInfo(this Element element, out String wallUid)
        {
            return HasFrameInfo(new FramingHost(element), out wallUid);
        }

        /// <summary>
        /// The result is true as soon as a valid entity exists, even if wallUid cannot be read. The
        /// UID comes from the first key that contains "CommonWallFrameInfo".
        /// </summary>
        public static Boolean HasFrameInfo(this FramingHost element, out String wallUid)
        {
            wallUid = "";
            Boolean result = false;
            try
            {
                if (element != null)
                {
                    var stringMap = GetEntity(element);
                    if (stringMap != null && stringMap.IsValid())
                    {
                        result = true;

                        var retrive = stringMap.Get<IDictionary<String, String>>(WallFrameDataPerisistance.FieldName);
                        try
                        {

                            // Contains matches any key that includes the text, so with several
                            // layers the first such key in the dictionary's order supplies the
                            // UID.
                            var q = retrive.Keys.FirstOrDefault(x => x.Contains("CommonWallFrameInfo"));
                            // If no key matches, q is null and ContainsKey throws. The inner catch
                            // keeps result true with an empty UID.
                            if (retrive.ContainsKey(q))
                            {
                                var n = Serializer.DeserializeXml(retrive[q], typeof(CommonFrameInfo), true) as CommonFrameInfo;
                                if (n != null)
                                {
                                    wallUid = n.WallUID;
                                }
                            }


                        }
                        catch
                        {



                        }


                    }
                }
            }
            catch
            {



            }
            return result;
        }

        #endregion


        #region Persistance Point

        /// <summary>
        /// The entity is read from DirectFrameHost, which may be a part and not the parent host. It
        /// returns null on any failure.
        /// </summary>
        public static Entity GetEntity(FramingHost element)
        {
            Entity result = null;
            try
            {
                if (element != null)
                {
                    // A null schema gives null without touching the element.
                    var sc = WallFrameDataPerisistance.GetSchema();
                    if (sc != null)
                    {
                        // Element.GetEntity returns an invalid entity when nothing is stored for
                        // the schema, which is why callers test IsValid before reading.
                        result = element.DirectFrameHost.GetEntity(sc);
                    }
                }
            }
            catch
            {

            }
            return result;
        }


        public static void DeleteEntity(this FramingHost element)
        {
            try
            {
                // The whole entity is removed, so the frames of every layer on DirectFrameHost go,
                // not one layer. Revit needs an open transaction for this, and a failure is
                // swallowed.
                var sc = WallFrameDataPerisistance.GetSchema();
                if (sc != null)
                {
                    element.DirectFrameHost.DeleteEntity(sc);
                }
            }
            catch
            {

            }
        }

        public static void SaveLayerFramesToStringMap(IDictionary<String, String> stringMap, LayerFrames layerFrames)
        {
            try
            {
                // The layer list is stored under the fixed key "WallLayerFrames", the same key
                // GetLayerFramesInfo reads. An existing entry is overwritten; a serialization
                // failure leaves the dictionary as it was.
                if (stringMap.ContainsKey("WallLayerFrames"))
                {
                    stringMap["WallLayerFrames"] = layerFrames.SerializeXml();
                }
                else
                {
                    stringMap.Add("WallLayerFrames", layerFrames.SerializeXml());
                }
            }
            catch
            {

            }
        }

        public static TotalFrame GetTotalFrameFromElement(FramingHost element, CompoundStructureLayerInfo layer)
        {
            try
            {

                // Unlike GetTotalFrameFromElementSingular, this reads and refreshes every layer
                // first and then picks one.
                var all = GetTotalFramesFromElement(element);

                if (all != null)
                {
                    // This returns the first frame whose layer matches, from the host's own entity
                    // only.
                    return all.FirstOrDefault(x => LayerComparer.IsEqual(element.Document, x.LayerInfo, layer));
                }
            }
            catch
            {

            }
            return null;
        }


        public static List<TotalFrame> GetTotalFramesFromElement(FramingHost element, CompoundStructureLayerInfo layer)
        {
            try
            {
                // Frames stored on parts of the parent host are included too, so more than one
                // frame can match one layer.
                var all = GetAllTotalFramesFromElement(element.ParentHost);
                if (all != null)
                {
                    // The layer is compared against each frame's LayerInfo. A null return means an
                    // exception occurred, while an empty list means nothing matched.
                    return all.FindAll(x => LayerComparer.IsEqual(element.Document, x.LayerInfo, layer));
                }
            }
            catch
            {

            }
            return null;
        }


        /// <summary>
        /// Among the Wood frames, the one whose main layer is the structural one inside the core
        /// boundary is preferred. Otherwise the first is returned. It returns null if there are
        /// none.
        /// </summary>
        public static TotalFrame GetMainFrame(this FramingHost frameHost)
        {
            TotalFrame result = null;
            try
            {
                // Frames on parts are not looked at here; only the host's own entity is read.
                var allFrames = GetTotalFramesFromElement(frameHost).FindAll(x => x.GetConfigurationType() == Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
                result = allFrames.FirstOrDefault();
                if (allFrames.Count > 1)
                {
                    // The preference applies only when there are two or more Wood frames; among
                    // those with the structural flag, the first wins.
                    var tmp = allFrames.Find(x => x.LayerInfo?.MainLayer?.IsStructuralMaterialIndexInCoreBoundary == true);
                    if (tmp != null)
                    {
                        result = tmp;
                    }
                }
            }
            catch
            {

            }
            return result;
        }

        public static TotalFrame GetWoodLogFrame(FramingHost frameHost)
        {
            TotalFrame result = null;
            try
            {
                // The first WoodLog frame from the host's own entity is returned; null means none
                // was found or an exception occurred.
                result = GetTotalFramesFromElement(frameHost).Find(x => x.GetConfigurationType() == Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.WoodLog);
            }
            catch
            {

            }
            return result;
        }

        public static List<TotalFrame> GetAllMainFrames(FramingHost frameHost)
        {
            List<TotalFrame> result = null;
            try
            {
                // Unlike GetMainFrame, this includes frames stored on parts. It returns null
                // rather than an empty list only if an exception occurs.
                result = GetAllTotalFramesFromElement(frameHost).FindAll(x => x.GetConfigurationType() == Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
            }
            catch
            {

            }
            return result;
        }


        public static List<TotalFrame> GetTotalFramesFromElement(this HostObject frameHost)
        {
            try
            {

                // This reads only the host's own entity; the overload below adds the frames stored
                // on its parts.
                return GetTotalFramesFromElement(new FramingHost(frameHost));

            }
            catch
            {

            }
            return new List<TotalFrame>();
        }

        public static List<TotalFrame> GetAllTotalFramesFromElement(this HostObject frameHost)
        {
            try
            {

                // Parts are looked up from the HostObject itself; frames on the host come first,
                // then those of each part.
                var result = GetTotalFramesFromElement(new FramingHost(frameHost));
                result.AddRange(GetFramesFromParts(frameHost));

                return result;
            }
            catch
            {

            }
            return new List<TotalFrame>();
        }


        /// <summary>
        /// Frames stored on the host come first, then frames from each of its parts.
        /// </summary>
        public static List<TotalFrame> GetAllTotalFramesFromElement(FramingHost frameHost)
        {
            try
            {
                var result = GetTotalFramesFromElement(frameHost);
                // Parts are looked up from ParentHost, so even when frameHost wraps a part the
                // parts of the whole parent are gathered.
                result.AddRange(GetFramesFromParts(frameHost.ParentHost));

                return result;
            }
            catch
            {

            }
            return new List<TotalFrame>();
        }

        public static List<TotalFrame> GetFramesFromParts(HostObject frameHost)
        {
            List<TotalFrame> result = new List<TotalFrame>();
            try
            {
                // Frames are appended part by part in the order GetAllParts returns. A throw stops
                // the loop and keeps the frames of earlier parts.
                var tmpFrames = PartUtilities.GetAllParts(frameHost);
                foreach (Part tmpFrame in tmpFrames)
                {
                    result.AddRange(GetTotalFramesFromElement(new FramingHost(tmpFrame)));
                }
            }
            catch
            {

            }
            return result;
        }

        public static List<WallAndFrames> GetHostAndFramesFromParts(HostObject frameHost)
        {
            List<WallAndFrames> result = new List<WallAndFrames>();
            try
            {
                var tmpFrames = PartUtilities.GetAllParts(frameHost);
                foreach (Part tmpFrame in tmpFrames)
                {
                    var hostAndFrames = WallAndFrames.Get(new FramingHost(tmpFrame));
                    // Parts with no frames are left out, so every entry pairs a part with at least
                    // one frame.
                    if (hostAndFrames != null && hostAndFrames.Frames.Any())
                    {
                        result.Add(hostAndFrames);
                    }
                }
            }
            catch
            {

            }
            return result;
        }


        /// <summary>
        /// RefreshInfo runs after the try block, so frames already read are still refreshed if a
        /// later layer throws.
        /// </summary>
        public static List<TotalFrame> GetTotalFramesFromElement(this FramingHost element)
        {
            List<TotalFrame> result = new List<TotalFrame>();
            try
            {
                if (element != null)
                {
                    var stringMap = GetEntity(element);
                    if (stringMap != null && stringMap.IsValid())
                    {
                        var retrive = stringMap.Get<IDictionary<String, String>>(WallFrameDataPerisistance.FieldName);
                        var info = GetLayerFramesInfo(retrive);

                        // RefreshLayers takes the parent's host object type, so for a part host
                        // the layer data still comes from the parent's type.
                        info.RefreshLayers(element.ParentHost.GetHostObjectType());

                        // Frames come out in the order of FramedLayers. GetMainFrame's
                        // FirstOrDefault and GetTotalFrameFromElement's first match depend on this
                        // order.
                        foreach (var l in info.FramedLayers)
                        {
                            var resultTf = new TotalFrame();
                            ReadLayerFrame(resultTf, retrive, l);

                            resultTf.LayerInfo = l;
                            result.Add(resultTf);
                        }
                    }
                }
            }
            catch
            {

            }

            foreach (var item in result)
            {
                RefreshInfo(item, element);
            }
            return result;
        }

        public static LayerFrames GetLayerFramesInfo(IDictionary<String, String> stringMap)
        {
            var result = new LayerFrames();
            try
            {
                // A missing "WallLayerFrames" key or bad XML gives an empty LayerFrames, so
                // callers go over no layers.
                result = Serializer.DeserializeXml(stringMap["WallLayerFrames"], typeof(LayerFrames), true) as LayerFrames ?? new LayerFrames();
            }
            catch
            {

            }
            return result;
        }


        /// <summary>
        /// Each field is read in its own try, so a damaged entry loses only that field. A missing
        /// key leaves the TotalFrame default.
        /// </summary>
        public static void ReadLayerFrame(TotalFrame result, IDictionary<String, String> stringMap, HostObjectLayerForConfig l)
        {
            try
            {
                try
                {
                    // If deserialization returns null instead of throwing, the field is set to
                    // null and not left at its default; this holds for every block below.
                    if (stringMap.Keys.Contains(l.DicNames.SideSegments))
                    {
                        result.SideSegments = Serializer.DeserializeXml(stringMap[l.DicNames.SideSegments], typeof(List<EndFrameSegment>), true) as List<EndFrameSegment>;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalFrameSegmentGroups))
                    {
                        result.VerticalSegmentGroups = Serializer.DeserializeXml(stringMap[l.DicNames.VerticalFrameSegmentGroups], typeof(List<VerticalFrameSegmentGroup>), true) as List<VerticalFrameSegmentGroup>;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.MiddleStudManager))
                    {
                        result.MiddleStudManager = Serializer.DeserializeXml(stringMap[l.DicNames.MiddleStudManager], typeof(MiddleStudBlockManager), true) as MiddleStudBlockManager;
                    }
                }
                catch
                {



                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TopLeftProfileSegmentGroup))
                    {
                        // First the concrete subclass is tried, then the generic base, so both
                        // saved forms can be read.
                        result.TopLeftProfileSegmentGroup = Serializer.DeserializeXml(stringMap[l.DicNames.TopLeftProfileSegmentGroup], typeof(TopLeftProfileSegmentGroup), true) as LeftProfileSegmentGroup<Plate.Segments.TopProfileSegment>;
                        if (result.TopLeftProfileSegmentGroup == null)
                        {
                            result.TopLeftProfileSegmentGroup = Serializer.DeserializeXml(stringMap[l.DicNames.TopLeftProfileSegmentGroup], typeof(LeftProfileSegmentGroup<Plate.Segments.TopProfileSegment>), true) as LeftProfileSegmentGroup<Plate.Segments.TopProfileSegment>;
                        }
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TopRightProfileSegmentGroup))
                    {
                        result.TopRightProfileSegmentGroup = Serializer.DeserializeXml(stringMap[l.DicNames.TopRightProfileSegmentGroup], typeof(TopRightProfileSegmentGroup), true) as RightProfileSegmentGroup<Plate.Segments.TopProfileSegment>;
                        if (result.TopRightProfileSegmentGroup == null)
                        {
                            result.TopRightProfileSegmentGroup = Serializer.DeserializeXml(stringMap[l.DicNames.TopRightProfileSegmentGroup], typeof(RightProfileSegmentGroup<Plate.Segments.TopProfileSegment>), true) as RightProfileSegmentGroup<Plate.Segments.TopProfileSegment>;
                        }
                    }
                }
                catch
                {


                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.CommonWallFrameInfo))
                    {
                        // A missing CommonWallFrameInfo key leaves that field at its default, and
                        // the tool settings check is then not called at all.
                        result.CommonWallFrameInfo = Serializer.DeserializeXml(stringMap[l.DicNames.CommonWallFrameInfo], typeof(CommonFrameInfo), true) as CommonFrameInfo;
                        // Tool settings are upgraded right after reading, before any other code
                        // sees the frame.
                        InstanceToolSettingsVM.CheckAndFixToolSettingsCompatability(result.CommonWallFrameInfo);
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TopProfileNodes))
                    {
                        result.TopProfileNodes = Serializer.DeserializeXml(stringMap[l.DicNames.TopProfileNodes], typeof(List<TopProfileNode>), true) as List<TopProfileNode>;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BottomProfileNodes))
                    {
                        result.BottomProfileNodes = Serializer.DeserializeXml(stringMap[l.DicNames.BottomProfileNodes], typeof(List<BottomProfileNode>), true) as List<BottomProfileNode>;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BottomLeftProfileSegmentGroup))
                    {
                        result.BottomLeftProfileSegmentGroup = Serializer.DeserializeXml(stringMap[l.DicNames.BottomLeftProfileSegmentGroup], typeof(BottomLeftProfileSegmentGroup), true) as LeftProfileSegmentGroup<Plate.Segments.BottomProfileSegment>;
                        if (result.BottomLeftProfileSegmentGroup == null)
                        {
                            result.BottomLeftProfileSegmentGroup = Serializer.DeserializeXml(stringMap[l.DicNames.BottomLeftProfileSegmentGroup], typeof(LeftProfileSegmentGroup<Plate.Segments.BottomProfileSegment>), true) as LeftProfileSegmentGroup<Plate.Segments.BottomProfileSegment>;
                        }
                    }
                }
                catch { }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BottomRightProfileSegmentGroup))
                    {
                        result.BottomRightProfileSegmentGroup = Serializer.DeserializeXml(stringMap[l.DicNames.BottomRightProfileSegmentGroup], typeof(BottomRightProfileSegmentGroup), true) as RightProfileSegmentGroup<Plate.Segments.BottomProfileSegment>;
                        if (result.BottomRightProfileSegmentGroup == null)
                        {
                            result.BottomRightProfileSegmentGroup = Serializer.DeserializeXml(stringMap[l.DicNames.BottomRightProfileSegmentGroup], typeof(RightProfileSegmentGroup<Plate.Segments.BottomProfileSegment>), true) as RightProfileSegmentGroup<Plate.Segments.BottomProfileSegment>;

                        }
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BottomPad))
                    {
                        result.BottomPad = Serializer.DeserializeXml(stringMap[l.DicNames.BottomPad], typeof(BottomProfileModelBase), true) as BottomProfileModelBase;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TopCover))
                    {
                        result.TopCover = Serializer.DeserializeXml(stringMap[l.DicNames.TopCover], typeof(TopProfileModelBase), true) as TopProfileModelBase;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.FrameOpenings))
                    {
                        // The openings list is read as a whole, so one bad opening in the XML
                        // loses every opening of this layer.
                        result.FrameOpenings = Serializer.DeserializeXml(stringMap[l.DicNames.FrameOpenings], typeof(List<FrameOpening>), true) as List<FrameOpening>;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.TJoinsManger))
                    {
                        result.TJoinsManger = Serializer.DeserializeXml(stringMap[l.DicNames.TJoinsManger], typeof(TJoinManager), true) as TJoinManager;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.DefaultFrameInfo))
                    {
                        // This first tries the DefaultFrameInfo form, then falls back to
                        // FrameConfigurationInfo for data saved in that type.
                        var tmp = Serializer.DeserializeXml(stringMap[l.DicNames.DefaultFrameInfo], typeof(DefaultFrameInfo), true);
                        if (tmp != null)
                        {
                            result.DefaultFrameInfo = tmp as DefaultFrameInfo;
                        }
                        else
                        {
                            try
                            {
                                if (stringMap.Keys.Contains(l.DicNames.DefaultFrameInfo))
                                {
                                    // This inner fallback covers a null first result; the catch
                                    // below repeats the same fallback for the case where the first
                                    // attempt throws.
                                    var deserWoodFrameInfo = Serializer.DeserializeXml(stringMap[l.DicNames.DefaultFrameInfo], typeof(FrameConfigurationInfo), true);
                                    if (deserWoodFrameInfo != null)
                                    {
                                        result.DefaultFrameInfo = deserWoodFrameInfo as FrameConfigurationInfo;

                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                catch
                {
                    // Reached when reading as DefaultFrameInfo throws; the FrameConfigurationInfo
                    // form is then tried once more.
                    try
                    {
                        if (stringMap.Keys.Contains(l.DicNames.DefaultFrameInfo))
                        {
                            var deserWoodFrameInfo = Serializer.DeserializeXml(stringMap[l.DicNames.DefaultFrameInfo], typeof(FrameConfigurationInfo), true);
                            if (deserWoodFrameInfo != null)
                            {
                                result.DefaultFrameInfo = deserWoodFrameInfo as FrameConfigurationInfo;
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManagers))
                    {
                        result.NoggingManagers = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManagers], typeof(NoggingManagers), true) as NoggingManagers;

                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalNoggingManagers))
                    {
                        result.VerticalNoggingManagers = Serializer.DeserializeXml(stringMap[l.DicNames.VerticalNoggingManagers], typeof(NoggingManagers), true) as NoggingManagers;
                        // Every manager in the list is forced to the vertical stud type. A null
                        // Settings or Settings.Settings throws and stops the rest, but the list
                        // itself stays assigned.
                        result.VerticalNoggingManagers?.Managers?.ForEach(nm =>
                        {
                            // The stud type is forced after reading, so saved values cannot
                            // override the vertical kind.
                            nm.Settings.Settings.StudsType = StudType.VerticalNoggingStud;
                        });
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.CutOpeningNoggingManagers))
                    {
                        result.CutOpeningNoggingManagers = Serializer.DeserializeXml(stringMap[l.DicNames.CutOpeningNoggingManagers], typeof(NoggingManagers), true) as NoggingManagers;
                        result.CutOpeningNoggingManagers?.Managers?.ForEach(nm =>
                        {
                            // Cut opening noggings are forced to CutOpeningStud the same way, so
                            // saved values cannot change their kind.
                            nm.Settings.Settings.StudsType = StudType.CutOpeningStud;
                        });
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager))
                    {
                        // The eight single NoggingsManager fields, NoggingManager and
                        // NoggingManager2 to NoggingManager8, are each read in their own try and
                        // get no stud type forcing.
                        result.NoggingManager = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager2))
                    {
                        result.NoggingManager2 = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager2], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager3))
                    {
                        result.NoggingManager3 = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager3], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager4))
                    {
                        result.NoggingManager4 = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager4], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager5))
                    {
                        result.NoggingManager5 = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager5], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager6))
                    {
                        result.NoggingManager6 = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager6], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager7))
                    {
                        result.NoggingManager7 = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager7], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.NoggingManager8))
                    {
                        result.NoggingManager8 = Serializer.DeserializeXml(stringMap[l.DicNames.NoggingManager8], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalNoggingManager))
                    {
                        // Both the NoggingSettings and the Settings.Settings stud types are
                        // forced, so either path a consumer reads gives the vertical kind.
                        result.VerticalNoggingManager = Serializer.DeserializeXml(stringMap[l.DicNames.VerticalNoggingManager], typeof(NoggingsManager), true) as NoggingsManager;
                        if (result.VerticalNoggingManager?.NoggingSettings != null)
                        {
                            result.VerticalNoggingManager.NoggingSettings.StudsType = StudType.VerticalNoggingStud;
                        }
                        // This runs even when NoggingSettings is null. A null Settings throws, and
                        // the exception is swallowed after the manager is assigned.
                        result.VerticalNoggingManager.Settings.Settings.StudsType = StudType.VerticalNoggingStud;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalFreeNoggingManager))
                    {
                        result.VerticalFreeNoggingManager = Serializer.DeserializeXml(stringMap[l.DicNames.VerticalFreeNoggingManager], typeof(NoggingsManager), true) as NoggingsManager;
                        if (result.VerticalFreeNoggingManager?.NoggingSettings != null)
                        {
                            result.VerticalFreeNoggingManager.NoggingSettings.StudsType = StudType.VerticalFreeNoggingStud;
                        }
                        result.VerticalFreeNoggingManager.Settings.Settings.StudsType = StudType.VerticalFreeNoggingStud;

                    }
                }
                catch
                {

                }

                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.CutOpeningsManager))
                    {
                        // CutOpeningsManager is read as a NoggingsManager with no stud type
                        // change, unlike the cut opening nogging list above.
                        result.CutOpeningsManager = Serializer.DeserializeXml(stringMap[l.DicNames.CutOpeningsManager], typeof(NoggingsManager), true) as NoggingsManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.FrameDetailsId))
                    {
                        result.FrameDetailsId = Serializer.DeserializeXml(stringMap[l.DicNames.FrameDetailsId], typeof(FrameDetailsIdentity), true) as FrameDetailsIdentity;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.VerticalHoleManager))
                    {
                        result.VerticalHoleManager = Serializer.DeserializeXml(stringMap[l.DicNames.VerticalHoleManager], typeof(VerticalHolesManager), true) as VerticalHolesManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.DetailsOnStudsJoistsManager))
                    {
                        // DetailsOnStudsJoistsManager and DetailsOnHorizontalManager are read as
                        // VerticalHolesManager.
                        result.DetailsOnStudsJoistsManager = Serializer.DeserializeXml(stringMap[l.DicNames.DetailsOnStudsJoistsManager], typeof(VerticalHolesManager), true) as VerticalHolesManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.AdditionalDetailsManager))
                    {
                        result.AdditionalDetailsManager = Serializer.DeserializeXml(stringMap[l.DicNames.AdditionalDetailsManager], typeof(AdditionalDetailsManager), true) as AdditionalDetailsManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.DetailsOnHorizontalManager))
                    {
                        result.DetailsOnHorizontalManager = Serializer.DeserializeXml(stringMap[l.DicNames.DetailsOnHorizontalManager], typeof(VerticalHolesManager), true) as VerticalHolesManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.AdditionalElementsManager))
                    {

                        result.AdditionalElementsManager = Serializer.DeserializeXml(stringMap[l.DicNames.AdditionalElementsManager], typeof(AdditionalElementManager), true) as AdditionalElementManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BracingManager))
                    {
                        result.BracingManager = Serializer.DeserializeXml(stringMap[l.DicNames.BracingManager], typeof(BracingManager), true) as BracingManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.BracingGroupManager))
                    {
                        result.BracingGroupManager = Serializer.DeserializeXml(stringMap[l.DicNames.BracingGroupManager], typeof(BraceGroupManager), true) as BraceGroupManager;
                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.SplitsOfFrame))
                    {
                        result.SplitsOfFrame = Serializer.DeserializeXml(stringMap[l.DicNames.SplitsOfFrame], typeof(FrameSplits), true) as FrameSplits;

                    }
                }
                catch
                {

                }
                try
                {
                    if (stringMap.Keys.Contains(l.DicNames.ExternalAdditionalFrameElements))
                    {
                        // This is the FrameDataExtension that GetVerticalLinesAndBeams later reads
                        // for copied and external beams.
                        result.ExternalAdditionalFrameElements = Serializer.DeserializeXml(stringMap[l.DicNames.ExternalAdditionalFrameElements], typeof(FrameDataExtension), true) as FrameDataExtension;

                    }
                }
                catch
                {

                }
            }
            catch
            {

            }
        }
        public static void DeleteLayerFromStringMap(IDictionary<String, String> stringMap, HostObjectLayerForConfig l)
        {
            try
            {
                // A null layer throws when DicNames is read and the catch swallows it, leaving the
                // dictionary untouched.
                DeleteLayerFromStringMap(stringMap, l.DicNames);
            }
            catch
            {

            }
        }



        /// <summary>
        /// The keys of both FrameOpeningsManager and FrameOpenings are removed. Only NoggingManager
        /// of the single nogging keys is deleted here.
        /// </summary>
        public static void DeleteLayerFromStringMap(IDictionary<String, String> stringMap, NamesInDictionary dicNames)
        {
            try
            {

                // Each key is removed only if present. One exception ends the rest of the removals
                // and leaves later keys in place. The "WallLayerFrames" entry is not changed here.
                if (stringMap.ContainsKey(dicNames.SideSegments))
                {
                    stringMap.Remove(dicNames.SideSegments);
                }
                if (stringMap.ContainsKey(dicNames.VerticalFrameSegmentGroups))
                {
                    stringMap.Remove(dicNames.VerticalFrameSegmentGroups);
                }
                if (stringMap.ContainsKey(dicNames.MiddleStudManager))
                {
                    stringMap.Remove(dicNames.MiddleStudManager);
                }
                if (stringMap.ContainsKey(dicNames.TopLeftProfileSegmentGroup))
                {
                    stringMap.Remove(dicNames.TopLeftProfileSegmentGroup);
                }
                if (stringMap.ContainsKey(dicNames.TopRightProfileSegmentGroup))
                {
                    stringMap.Remove(dicNames.TopRightProfileSegmentGroup);
                }
                if (stringMap.ContainsKey(dicNames.CommonWallFrameInfo))
                {
                    stringMap.Remove(dicNames.CommonWallFrameInfo);
                }
                if (stringMap.ContainsKey(dicNames.TopProfileNodes))
                {
                    stringMap.Remove(dicNames.TopProfileNodes);
                }
                if (stringMap.ContainsKey(dicNames.BottomProfileNodes))
                {
                    stringMap.Remove(dicNames.BottomProfileNodes);
                }
                if (stringMap.ContainsKey(dicNames.FrameOpeningsManager))
                {

                    stringMap.Remove(dicNames.FrameOpeningsManager);
                }
                if (stringMap.ContainsKey(dicNames.BottomLeftProfileSegmentGroup))
                {
                    stringMap.Remove(dicNames.BottomLeftProfileSegmentGroup);
                }
                if (stringMap.ContainsKey(dicNames.BottomRightProfileSegmentGroup))
                {
                    stringMap.Remove(dicNames.BottomRightProfileSegmentGroup);
                }
                if (stringMap.ContainsKey(dicNames.BottomPad))
                {
                    stringMap.Remove(dicNames.BottomPad);
                }
                if (stringMap.ContainsKey(dicNames.TopCover))
                {
                    stringMap.Remove(dicNames.TopCover);
                }
                if (stringMap.ContainsKey(dicNames.FrameOpenings))
                {
                    stringMap.Remove(dicNames.FrameOpenings);
                }
                if (stringMap.ContainsKey(dicNames.TJoinsManger))
                {
                    stringMap.Remove(dicNames.TJoinsManger);
                }
                if (stringMap.ContainsKey(dicNames.DefaultFrameInfo))
                {
                    stringMap.Remove(dicNames.DefaultFrameInfo);
                }
                if (stringMap.ContainsKey(dicNames.NoggingManagers))
                {
                    stringMap.Remove(dicNames.NoggingManagers);
                }
                if (stringMap.ContainsKey(dicNames.VerticalNoggingManagers))
                {
                    stringMap.Remove(dicNames.VerticalNoggingManagers);
                }
                if (stringMap.ContainsKey(dicNames.CutOpeningNoggingManagers))
                {
                    stringMap.Remove(dicNames.CutOpeningNoggingManagers);
                }
                if (stringMap.ContainsKey(dicNames.NoggingManager))
                {
                    stringMap.Remove(dicNames.NoggingManager);
                }
                if (stringMap.ContainsKey(dicNames.BracingManager))
                {
                    stringMap.Remove(dicNames.BracingManager);
                }
                if (stringMap.ContainsKey(dicNames.BracingGroupManager))
                {
                    stringMap.Remove(dicNames.BracingGroupManager);
                }
                if (stringMap.ContainsKey(dicNames.SplitsOfFrame))
                {
                    stringMap.Remove(dicNames.SplitsOfFrame);
                }
                if (stringMap.ContainsKey(dicNames.ExternalAdditionalFrameElements))
                {
                    stringMap.Remove(dicNames.ExternalAdditionalFrameElements);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The order matters. Migrations run before offsets, host data and the links are set up.
        /// Each step is guarded, so one failure does not stop the others, but a throw outside an
        /// inner try ends the rest.
        /// </summary>
        public static void RefreshInfo(TotalFrame result, FramingHost frameHost, XYZ startToEndDirection = null)
        {
            try
            {
                if (result != null && frameHost != null)
                {
                    // These two steps run before the offsets are reset and outside any inner try,
                    // so they see the frame exactly as read from storage.
                    Plate.SeparateSlopedNonSlopedPlatesMigrate.Migrate(result);
                    var tmpIfDoNotMakePPlates = new IfDoNotMakePanelsThenVIsCutEnds();
                    tmpIfDoNotMakePPlates.Process(result);

                    #region More Of a Refresh than a Loader
                    try
                    {
                        // Dynamic offsets are always reset on load, so saved values are never
                        // reused.
                        result.CommonWallFrameInfo.DOffsetLeft = 0;
                        result.CommonWallFrameInfo.DOffsetRight = 0;

                        // If DefaultFrameInfo is null, the two CommonWallFrameInfo resets have
                        // already happened and only the default offsets are skipped.
                        result.DefaultFrameInfo.DefaultWallOffsetsInfo.Offsets.LeftOffset = 0;
                        result.DefaultFrameInfo.DefaultWallOffsetsInfo.Offsets.RightOffset = 0;
                    }
                    catch
                    {

                    }

                    try
                    {
                        // The slope is recomputed from the host on every load, so the stored value
                        // is replaced.
                        result.CommonWallFrameInfo.FrameHostSlope = frameHost.GetFrameHostSlope();
                    }
                    catch
                    {

                    }

                    try
                    {
                        var fv = frameHost.Fv;
                        // FrameV is replaced by the host's current vectors, so a host that was
                        // moved or flipped gets its new directions on load.
                        result.CommonWallFrameInfo.FrameV = fv;
                        if (startToEndDirection == null)
                        {
                            // A copy is made so that later changes to StartToEndDirection do not
                            // change FrameV.
                            result.CommonWallFrameInfo.StartToEndDirection = new ZenveFen.Revit.Extentions.Serialization.XYZ(fv.LeftToRight);
                        }
                        else
                        {
                            // A caller-supplied direction replaces LeftToRight here, which lets
                            // StartToEndDirection differ from FrameV.LeftToRight.
                            result.CommonWallFrameInfo.StartToEndDirection = new ZenveFen.Revit.Extentions.Serialization.XYZ(startToEndDirection);
                        }
                    }
                    catch
                    {

                    }

                    var wall = frameHost.ParentHost as Wall;
                    if (wall != null)
                    {
                        try
                        {
                            result.CommonWallFrameInfo.FrameHostType = FrameHostType.WallFrame;
                        }
                        catch
                        {

                        }
                        try
                        {
                            // FUNCTION_PARAM is read from the wall type as an integer and cast
                            // straight to WallFunction.
                            result.CommonWallFrameInfo.WallTypeFunction = (WallFunction)wall.WallType.GetParameterValueAsInteger(BuiltInParameter.FUNCTION_PARAM);

                        }
                        catch
                        {

                        }
                    }
                    else if (frameHost.ParentHost is CeilingAndFloor)
                    {
                        try
                        {
                            result.CommonWallFrameInfo.FrameHostType = FrameHostType.FloorFrame;
                        }
                        catch
                        {

                        }

                    }
                    else if (frameHost.ParentHost is RoofBase)
                    {
                        try
                        {
                            result.CommonWallFrameInfo.FrameHostType = FrameHostType.RoofFrame;
                        }
                        catch
                        {

                        }
                    }


                    try
                    {
                        result.CommonWallFrameInfo.ToolsSettings.CheckAndFixToolSettingsCompatability();
                    }
                    catch
                    {

                    }

                    // From here on the migrations and inits have no local try, so the first one
                    // that throws ends the refresh. Top and bottom cripples migrate before
                    // noggings and skylight data are refreshed.
                    MigrateTopBottomCripplesToCustomJoins.Migrate(result);

                    NoggingsManagerUtils.RefreshNoggingsManagers(result, frameHost);

                    SkylightOpeningDataUtils.RefreshSkylightData(result, frameHost);

                    MigrateOldOpeningHeadersSillsToCustomJoins.Migrate(result);

                    var tmpMigrateFFrameEndsToMixJoins = new MigrateFrameEndsAndTToCustomJoins();
                    tmpMigrateFFrameEndsToMixJoins.Migrate(result);

                    // Empty custom trimmer joins are set up before the analyzers that take the
                    // current layer width.
                    Opening.Trimmer.CustomTypeLeftRightSideAnalyzer.InitEmptyCustomTrimmersJoins(result?.FrameOpenings, result, frameHost);

                    Opening.Trimmer.CustomTypeLeftRightSideAnalyzer.InitTrimmersCustomAnalyzers(result, frameHost.Document, result.GetCurrentLayerWidth());

                    // Kings and trimmers move to their own openings after the custom trimmer joins
                    // and analyzers exist.
                    result.MigrateKingsTrimmersToOwnFromMostSideOpenings();

                    // A joined opening gets the current layer width pushed into its shared sill,
                    // header and top support segments; a single opening goes through the old
                    // trimmer conversion instead.
                    foreach (FrameOpening fOpening in result.FrameOpenings)
                    {
                        if (fOpening.IsJoinedOpening())
                        {
                            fOpening.JoinedOpening.SillPool?.SharedSegments?.ForEach(seg =>
                            {
                                // GetCurrentLayerWidth is called once for each shared segment, and
                                // every segment gets the same value.
                                seg.CurrentLayerWidth = result.GetCurrentLayerWidth();
                            });
                            fOpening.JoinedOpening.HeaderPool?.SharedSegments?.ForEach(seg =>
                            {
                                seg.CurrentLayerWidth = result.GetCurrentLayerWidth();

                            });
                            fOpening.JoinedOpening.TopSupportPool?.SharedSegments?.ForEach(seg =>
                            {
                                seg.CurrentLayerWidth = result.GetCurrentLayerWidth();
                            });

                        }
                        else
                        {
                            // Old count-based top trimmers are turned into a custom type. Setting
                            // the counts to -1 marks them as done, so this runs only once.
                            if (fOpening.TopTrimmerStudsManager.CountLeft > -1 && fOpening.TopTrimmerStudsManager.CountRight > -1 && fOpening.TopTrimmerStudsManager.RowCount != -1 && fOpening.OpeningSettings.TopTrimmerLayeredTypes?.Types?.Count > 0)
                            {//konvetuj stare trimere u nove
                                fOpening.OpeningSettings.CustomTopTrimmerType = new Opening.OpeningModel.Configurations.CustomTopBottomTrimmerType(fOpening.OpeningSettings.TopTrimmerLayeredTypes.Types[0], fOpening.TopTrimmerStudsManager);


                                fOpening.TopTrimmerStudsManager.CountLeft = fOpening.TopTrimmerStudsManager.CountRight = fOpening.TopTrimmerStudsManager.RowCount = -1;

                            }
                            // The bottom conversion also reads TopTrimmerLayeredTypes for its
                            // type.
                            if (fOpening.BottomTrimmerStudsManager.CountLeft > -1 && fOpening.BottomTrimmerStudsManager.CountRight > -1 && fOpening.BottomTrimmerStudsManager.RowCount != -1 && fOpening.OpeningSettings.TopTrimmerLayeredTypes?.Types?.Count > 0)
                            {//konvetuj stare trimere u nove
                                fOpening.OpeningSettings.CustomBottomTrimmerType = new Opening.OpeningModel.Configurations.CustomTopBottomTrimmerType(fOpening.OpeningSettings.TopTrimmerLayeredTypes.Types[0], fOpening.BottomTrimmerStudsManager);


                                fOpening.BottomTrimmerStudsManager.CountLeft = fOpening.BottomTrimmerStudsManager.CountRight = fOpening.BottomTrimmerStudsManager.RowCount = -1;
                            }

                        }
                    }
                    try
                    {
                        // The flag is set before the work, so even if the migration throws partway
                        // it is never tried again.
                        if (result.CommonWallFrameInfo.ToolsSettings.ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated == false)
                        {
                            result.CommonWallFrameInfo.ToolsSettings.ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated = true;

                            #region Remove empty DefaultConnection
                            // The old tool setting is applied only when no end or T connection has
                            // the new flag on. It falls back to the steel tool state when the old
                            // value is null.
                            if (!(result.SideSegments?.Any(sideSeg => sideSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud) == true)
                                        && !(result.TJoinsManger?.TJoins?.Any(sideSeg => sideSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud) == true))
                            {
                                var value = false;
                                if (result.CommonWallFrameInfo.ToolsSettings.ConnectNogingToExternalWallEndStud != null)
                                {
                                    value = (Boolean)result.CommonWallFrameInfo.ToolsSettings.ConnectNogingToExternalWallEndStud;
                                }
                                else
                                {
                                    value = GLOBAL_STATE.IsSteelTool();
                                }

                                // The new value is written to every default join config that has
                                // misc settings, every side segment and every T-join, so all three
                                // agree after the migration.
                                result.DefaultFrameInfo.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs().Where(x => x?.MiscFrameEndSettings != null).ForEachExt(conection => conection.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud = value);


                                result.SideSegments?.ForEach(sideSeg => sideSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud = value);
                                result.TJoinsManger?.TJoins?.ForEach(sideSeg => sideSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud = value);
                            }
                            #endregion
                        }
                    }
                    catch { }


                    try
                    {
                        if (!(result?.AdditionalDetailsManager?.Settings?.AdditionalTabs).IsNullOrEmptyIList())
                        {
                            // Each additional tab's settings are migrated in place; a null or
                            // empty tab list skips the loop.
                            foreach (DetailOnVerticalConfig detailOnVerticalConfig in result.AdditionalDetailsManager.Settings.AdditionalTabs)
                            {
                                DetailOnVerticalConfig.OnDeserializedMigrateSettings(detailOnVerticalConfig);
                            }
                        }
                    }
                    catch { }


                    result.InitAdditionalManagerIfEmpty();

                    // This sets a static value, so loading any frame changes the slope behaviour
                    // for all beam creation that follows.
                    BeamCreator.AlwaysGetSlopeOnFramePlane = result.CommonWallFrameInfo.ToolsSettings.AlwaysSetStartEndSlopesOnFramePlane;

                    // The link to custom connections is made last, after all migrations have
                    // shaped the frame.
                    CustomConnectionLinkToConfiguration.OnFrameDeserialized(result);
                    #endregion
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Null fetchSettings uses the defaults. Opening beams are always gathered; which kinds
        /// come in is set by the opening settings inside.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetVerticalLinesAndBeams(this TotalFrame frame, Document doc,
                                                                           SheathigNearOpeningsSettings openingSheathingSettings = null,
                                                                           FetchVerticalLinesAndBeamsSettings fetchSettings = null,
                                                                           bool includeMiddleStuds = true)
        {
            List<LineBeamAndSegmentUID> vertical = new List<LineBeamAndSegmentUID>();

            if (fetchSettings == null)
            {
                // The default settings come from FetchVerticalLinesAndBeamsSettings; settings
                // passed in by a caller replace every flag, not only some.
                fetchSettings = FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();
            }
            try
            {
                if (fetchSettings.Studs)
                {
                    // includeMiddleStuds defaults to true in this method, while
                    // GetVerticalLinesBeamsForStuds on its own defaults it to false.
                    var verticalsStudsBeamUids = GetVerticalLinesBeamsForStuds(frame, doc, fetchSettings.TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted, includeMiddleStuds);

                    vertical.AddRange(verticalsStudsBeamUids);
                }
                if (fetchSettings.FrameEnds && frame.SideSegments != null)
                {
                    foreach (EndFrameSegment sideSegment in frame.SideSegments)
                    {
                        var beams = sideSegment.GetAllBeams(doc);
                        // A side segment with beams gives one record per beam; the placeholder
                        // below is built only when it has none.
                        if (beams.Any())
                        {
                            foreach (var beam in beams)
                            {
                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), sideSegment.UID, beam, StudType.WallEndStud));
                            }
                        }
                        else if (fetchSettings.TakeFrameEndsEvenIfNoBeamsPresent)
                        {
                            try
                            {
                                // Example: a right end line at x = 10 with StartToEndDirection
                                // (1,0,0) and right offset 0.3 moves to x = 9.7; a left end at x =
                                // 0 with offset 0.2 moves to x = 0.2.
                                var sideOffset = frame.GetSideOffset(sideSegment.Side);
                                var dir = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                                if (sideSegment.Side == FrameSide.Right)
                                {
                                    dir = dir.Negate();
                                }
                                // With no beams, the end line is moved inward by the side offset
                                // and tagged so callers can tell it is a placeholder.
                                var tmp = new LineBeamAndSegmentUID(sideSegment.ProfileCurve.GetCurve().CreateTransformed(Transform.CreateTranslation(dir * sideOffset)) as Line, sideSegment.UID, null, StudType.WallEndStud);
                                // If the end curve is not a Line, the as-cast above gives null and
                                // the record is still added with a null line.
                                tmp.Tag = "WallEndWithNoBeams";
                                vertical.Add(tmp);
                            }
                            catch
                            {

                            }
                        }
                    }
                }

                if (fetchSettings.AdditionalStuds)
                {
                    // Additional verticals and additional vertical blocks share
                    // StudType.VerAdditionalElementStud; only segments that were created and have
                    // a profile curve are read.
                    if (frame.AdditionalElementsManager?.Vertical != null)
                    {
                        foreach (AdditionalVerticalCreateData segment in frame.AdditionalElementsManager.Vertical)
                        {
                            if (segment.CreatedSegment?.ProfileCurve != null)
                            {
                                foreach (var beam in segment.CreatedSegment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.CreatedSegment.UID, beam, StudType.VerAdditionalElementStud));
                                }
                            }
                        }
                    }
                    if (frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
                    {
                        foreach (AdditionalVerticalBlock segment in frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks)
                        {
                            if (segment.CreatedSegment?.ProfileCurve != null)
                            {
                                foreach (var beam in segment.CreatedSegment.GetAllBeams(doc))
                                {
                                    vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.CreatedSegment.UID, beam, StudType.VerAdditionalElementStud));
                                }
                            }
                        }
                    }
                }

                if (fetchSettings.AdditionalSupportStuds && frame.AdditionalElementsManager != null && frame.AdditionalElementsManager.VerticalSupportStuds != null)
                {
                    foreach (AdditionalVerticalAdditionalStudCreateData vSupportAddStud in frame.AdditionalElementsManager.VerticalSupportStuds)
                    {
                        // Segments that were never created are skipped before fetchSettings.Filter
                        // is called, so the filter sees only created support studs.
                        if (vSupportAddStud.CreatedSegment != null && vSupportAddStud.CreatedSegment.ProfileCurve != null && fetchSettings.Filter(vSupportAddStud))
                        {
                            foreach (var beam in vSupportAddStud.CreatedSegment.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), vSupportAddStud.CreatedSegment.UID, beam, StudType.VerAdditionalElementStud));
                            }
                        }
                    }
                }


                // Only the ridge of each profile node is read; top and bottom ridges both use
                // StudType.RidgeStud.
                if (fetchSettings.TopRidges && frame.TopProfileNodes != null && frame.TopProfileNodes.Count > 0)
                {
                    foreach (TopProfileNode tpn in frame.TopProfileNodes)
                    {
                        if (tpn.Ridge != null)
                        {
                            foreach (var beam in tpn.Ridge.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), tpn.Ridge.UID, beam, StudType.RidgeStud));
                            }
                        }
                    }
                }

                if (fetchSettings.BottomRidges && frame.BottomProfileNodes != null && frame.BottomProfileNodes.Count > 0)
                {
                    foreach (BottomProfileNode bpn in frame.BottomProfileNodes)
                    {
                        if (bpn.Ridge != null)
                        {
                            foreach (var beam in bpn.Ridge.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), bpn.Ridge.UID, beam, StudType.RidgeStud));
                            }
                        }
                    }
                }

                try
                {
                    // Opening beams are gathered under their own try, so a failure there does not
                    // stop the T-joins and noggings that follow.
                    vertical.AddRange(GetOpeningBeamsVerticalLinesAndBeams(frame, doc, fetchSettings.OpeningSettings, openingSheathingSettings));
                }
                catch
                {

                }

                if (fetchSettings.Tjoin)
                {
                    try
                    {
                        if (frame.TJoinsManger != null && frame.TJoinsManger.TJoins != null)
                        {
                            try
                            {
                                // Each T-join's centre segment is read; with no sheathing
                                // settings, a stud counts only if IsVectorsEqualAnySide holds
                                // between its facing and the frame's StartToEndDirection.
                                foreach (TJoinInfo tj in frame.TJoinsManger.TJoins)
                                {

                                    if (tj?.CenterSegment != null)
                                    {
                                        foreach (var beam in tj.CenterSegment.GetAllBeams(doc))
                                        {
                                            // T studs are normally kept only when they face along
                                            // the frame direction. The sheathing flag lets rotated
                                            // ones in as well.
                                            if (openingSheathingSettings != null && openingSheathingSettings.IncludeTRotatedElement == true)
                                            {
                                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), tj.CenterSegment.UID, beam, StudType.TJoinStud));
                                            }
                                            else if (beam.FacingOrientation.IsVectorsEqualAnySide(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()))
                                            {
                                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), tj.CenterSegment.UID, beam, StudType.TJoinStud));
                                            }
                                        }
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
                        // ignored
                    }

                }

                if (fetchSettings.VerticalNoggings)
                {
                    // VerticalNoggingManagers null throws here, and the outer catch then drops
                    // everything gathered after this point.
                    foreach (NoggingsManager nm in frame.VerticalNoggingManagers.Managers)
                    {
                        if (fetchSettings != null && fetchSettings.CustomBlockSettings?.VerticalNoggingGetBlockCenterAxis == true)
                        {
                            foreach (var segment in nm.GetAllSegments())
                            {
                                // With the centre axis setting, segment lines are returned instead
                                // of beam lines, one per segment, with the first beam or null.
                                vertical.Add(new LineBeamAndSegmentUID(segment.ProfileCurve.GetLine(), segment.UID, segment.GetAllBeams(doc).FirstOrDefault(), StudType.VerticalNoggingStud)
                                { Tag = "DirectSplit" }); //this is for split - custom perpendicular joins noggings
                            }
                            // continue skips the beam loop, so each manager gives either segment
                            // lines or beam lines, never both.
                            continue;
                        }


                        foreach (var segment in nm.GetAllSegments())
                        {
                            foreach (var beam in segment.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.VerticalNoggingStud));
                            }
                        }
                    }
                    // The free nogging manager is read under the same VerticalNoggings flag, with
                    // beam lines only; the centre axis setting does not apply to it.
                    if (frame.VerticalFreeNoggingManager != null)
                    {
                        foreach (var segment in frame.VerticalFreeNoggingManager.GetAllSegments())
                        {
                            foreach (var beam in segment.GetAllBeams(doc))
                            {
                                vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.VerticalFreeNoggingStud));
                            }
                        }
                    }
                }

                if (fetchSettings.CopiedAndExternalElementsInFrame)
                {
                    try
                    {
                        // External elements carry no segment, so their UID is empty; only beams
                        // whose location curve is parallel to FrameV.BottomToTop count. The Where
                        // runs lazily inside the foreach, which is still within this try.
                        var children = frame.ExternalAdditionalFrameElements.GetAllBeams(doc).Where(x => x.GetVectorOfElementLocationCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.BottomToTop));

                        foreach (FamilyInstance beam in children)
                        {
                            vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), "", beam, StudType.VerAdditionalElementSupportStud));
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
            return vertical;
        }
        public static List<LineBeamAndSegmentUID> GetVerticalLinesBeamsForStuds(TotalFrame frame, Document doc, Boolean takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false, bool includeMiddleStuds = false)
        {
            var studUidAndBeams = new List<LineBeamAndSegmentUID>();

            // GetStudSegments decides which segments are studs; middle studs come in only when
            // includeMiddleStuds is true.
            foreach (VerticalFrameSegment segment in frame.GetStudSegments(includeMiddleStuds))
            {
                var beams = segment.GetAllBeams(doc);

                // A stud without beams gives one record with the segment's profile line and a null
                // beam; with beams, one record per beam and no profile line record.
                if (takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && !beams.Any())
                {
                    studUidAndBeams.Add(new LineBeamAndSegmentUID(segment.ProfileCurve.GetLine(), segment.UID, null, StudType.VerticalStud));

                }

                foreach (FamilyInstance beam in beams)
                {
                    studUidAndBeams.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), segment.UID, beam, StudType.VerticalStud));
                }
            }
            return studUidAndBeams;
        }


        public static void ApplyFrameEndsOffset(Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment segment, Curve insertCurve, FrameSide side
            , Plane plane, Boolean bothEnds, XYZ vec, XYZ frameStartToEndDir, TotalFrame totalWallFrame, Revit.FramingExtensions4D.Classes.Framing.Update.LeftRightManager tmpLeftRightManager)
        {
            var segmentDirection = insertCurve.GetVectorOfCurve();

            // whichhEnd stays 0 if the plane projection fails, so end 0 is then treated as the end
            // at the frame side.
            int whichhEnd = 0;

            // StartEndAngle is set before any try, so it changes even if the rest of the method
            // fails.
            segment.StartEndAngle = frameStartToEndDir.GetMinAngle(segmentDirection);
            var isArc = insertCurve is Arc;

            try
            {

                var sp = insertCurve.GetEndPoint(0);
                var ep = insertCurve.GetEndPoint(1);
                XYZ pointOnPlaneX;
                XYZ pointOnPlaneY;
                ProfileSegmentUtils.GetCurvePointsOnPlane(out pointOnPlaneX,
                                                                                              plane,
                                                                                              insertCurve,
                                                                                              sp,
                                                                                              isArc,
                                                                                              ep,
                                                                                              out pointOnPlaneY);



                // The end that lies closer to its point on the plane is taken as the end at the
                // frame side. Example: distances 0.0 and 4.0 pick end 0; equal distances pick end
                // 1.
                var distance1 = pointOnPlaneX.DistanceTo(sp);
                var distance2 = pointOnPlaneY.DistanceTo(ep);

                if (distance1 < distance2)
                {
                    whichhEnd = 0;
                }
                else
                {
                    whichhEnd = 1;
                }
            }
            catch
            {

            }
            try
            {


                if (side == FrameSide.Left)
                {
                    // The side offset is divided by cos(Pitch) so the change is measured along the
                    // sloped segment. Example: offset 0.3 at a pitch of π/3 (cos 0.5) gives 0.6,
                    // negated before LenthenCurve.
                    var distance1 = (totalWallFrame.GetSideOffset(side)) / Math.Cos(segment.Pitch);
                    distance1 = -distance1;
                    if (whichhEnd == 0)
                    {
                        // LenthenCurve(d) is used for end 0 and LenthenCurve(0, d) for end 1, so
                        // the change goes to the end found above.
                        insertCurve = insertCurve.LenthenCurve(distance1);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(0, distance1);
                    }
                    // The opposite end is changed only when a LeftRightManager is given and
                    // bothEnds is set; it uses the other side's offset and the other curve end.
                    if (tmpLeftRightManager != null)
                    {
                        if (bothEnds)
                        {
                            distance1 = (totalWallFrame.GetSideOffset(FrameSide.Right)) / Math.Cos(segment.Pitch);
                            distance1 = -distance1;
                            if (whichhEnd == 0)
                            {
                                insertCurve = insertCurve.LenthenCurve(0, distance1);
                            }
                            else
                            {
                                insertCurve = insertCurve.LenthenCurve(distance1);
                            }
                        }
                    }



                }
                // The right branch mirrors the left with the offsets swapped. A side that is
                // neither Left nor Right leaves the curve unchanged, but it is still stored below.
                if (side == FrameSide.Right)
                {
                    var distance1 = (totalWallFrame.GetSideOffset(FrameSide.Right)) / Math.Cos(segment.Pitch);
                    distance1 = -distance1;
                    if (whichhEnd == 0)
                    {
                        insertCurve = insertCurve.LenthenCurve(distance1);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(0, distance1);
                    }
                    if (tmpLeftRightManager != null)
                    {
                        if (bothEnds)
                        {
                            distance1 = (totalWallFrame.GetSideOffset(FrameSide.Left)) / Math.Cos(segment.Pitch);
                            distance1 = -distance1;
                            if (whichhEnd == 0)
                            {
                                insertCurve = insertCurve.LenthenCurve(0, distance1);
                            }
                            else
                            {
                                insertCurve = insertCurve.LenthenCurve(distance1);
                            }
                        }
                    }
                }


                // The new curve and its length are stored only if every step above succeeded; a
                // throw leaves the segment's old curve and length.
                segment.ProfileCurve.SetCurve(insertCurve);
                segment.Length = segment.ProfileCurve.GetLength();
            }
            catch
            {


            }


        }




        internal static void CopyFrameExtendedDataIfNull(FramingHost copiedFrameHost, FramingHost mainFrameHost)
        {
            try
            {
                if (copiedFrameHost != null && mainFrameHost != null)
                {
                    var stringMap = GetEntity(mainFrameHost);
                    if (stringMap != null && stringMap.IsValid())
                    {
                        var stringMapCopyTarget = GetEntity(copiedFrameHost);
                        // The main host's entity is copied only when the target has no valid
                        // entity of its own.
                        if (stringMapCopyTarget == null || !stringMapCopyTarget.IsValid())
                        {
                            // SetEntity writes the main host's whole entity onto the copy,
                            // including every layer's data and the stored wall UID. Revit needs an
                            // open transaction for this.
                            copiedFrameHost.DirectFrameHost.SetEntity(stringMap);
                        }

                    }
                }
            }
            catch { }
        }

        public static List<LineBeamAndSegmentUID> GetFrameVerticalsForSplitPurposes(TotalFrame totalWallFrame, Document doc)
        {
            // The split-plate settings are taken and then changed, so the opening settings of this
            // fetch differ from the plain split defaults.
            var settings = FetchVerticalLinesAndBeamsSettings.GetSettingsForSplitPlates();
            // Build-in-place beams are kept so that split plates take them into account.
            settings.OpeningSettings.DontTakeBuildInPlace = false;
            // No sheathing settings are passed, so top and bottom trimmers are gathered whenever
            // the split settings ask for them.
            var verticalDataFrame = GetVerticalLinesAndBeams(totalWallFrame, doc, null, settings);
            return verticalDataFrame;
        }

        public static List<TotalFrame> GetFramesInLayer(CompoundStructureLayerInfo layer, FramingHost frameHost)
        {
            List<TotalFrame> frames = new List<TotalFrame>();
            try
            {
                // For a host object, its own frame for the layer is joined with frames from the
                // parts that belong to that layer. Other frame hosts are read as they are.
                if (frameHost.DirectFrameHost is HostObject)
                {

                    // The host's own frame for the layer is read with the singular reader, which
                    // looks only at the host entity and refreshes the frame.
                    var resultin = TotalFrameUtils.GetTotalFrameFromElementSingular(frameHost, layer);
                    if (resultin != null)
                    {
                        frames.Add(resultin);
                    }

                    var parts = PartUtilities.GetAllParts(frameHost.ParentHost);
                    // GetLayerParts picks the parts for this one layer using the host's
                    // BottomToTop. Every frame on each such part is added, not only those whose
                    // layer matches.
                    var usedParts = (AssemblyPartsByConfigUtilities.GetLayerParts(frameHost, new List<CompoundStructureLayerInfo>() { layer }, parts, frameHost.Fv.BottomToTop));
                    usedParts.ForEach(x =>
                    {
                        frames.AddRange(GetTotalFramesFromElement(new FramingHost(x)));
                    });





                }
                else
                {
                    // For a frame host that is not a HostObject, all frames of its entity are
                    // returned without filtering by layer.
                    frames = GetTotalFramesFromElement(frameHost);
                }
            }
            catch
            {

            }
            // An exception keeps whatever was gathered before it.
            return frames;
        }

        public static List<FamilyInstance> GetAllTopMostPlates(Document doc, List<TotalFrame> frames)
        {
            var result = new List<FamilyInstance>();
            // A null doc or an empty or null frames list gives an empty list; frames are processed
            // in the order given.
            if (doc != null && !frames.IsNullOrEmptyIList())
            {
                foreach (TotalFrame frame in frames)
                {
                    result.AddRange(GetAllTopMostPlates(doc, frame));
                }
            }

            return result;
        }

        public static List<FamilyInstance> GetAllTopMostPlates(Document doc, TotalFrame frame)
        {
            var result = new List<FamilyInstance>();
            if (frame != null && doc != null)
            {
                // Left and right top profile groups are read in that order through the frame's
                // GetTopProfileMostTopBeams, and a null frame or doc gives an empty list.
                result.AddRange(frame.GetTopProfileMostTopBeams(doc, frame.TopLeftProfileSegmentGroup));
                result.AddRange(frame.GetTopProfileMostTopBeams(doc, frame.TopRightProfileSegmentGroup));
            }

            return result;
        }
        #endregion Wall End ExternalInfo
    }
}
