/*
 * Decides whether two framing hosts have the same profile, so that matching hosts can be treated
 * as identical. IsProfilesEqual runs cheap identity checks first: uniqueness flags and the
 * model-group settings in GLOBAL_SETTINGS. Only if those pass does it compare geometry: the outer
 * profile curves, then the opening edges, then the wall core joins, then the T-joins. Each
 * geometric check first moves both hosts into a shared local frame with GetFinalTransform, which
 * puts each profile's bottom-left point at the origin of its own plane axes. Hosts at different
 * places in the model can therefore still compare equal.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Comparers;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.CompoundStructureExtensions.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison
{
    public class ProfileComparer
    {
        /// <summary>
        /// Each stage runs only while isProfilesEqual is still true, so the costly geometry and
        /// opening analysis happen only for pairs that pass the flag and group checks.
        /// </summary>
        public static bool IsProfilesEqual(ProfileComparerData host0, ProfileComparerData host1, FrameHostComaringOptions options)
        {
            // A host compared with itself, or two hosts with the same parent element, is equal at
            // once, and none of the checks below run.
            if (host0.Host.ParentHost.Id == host1.Host.ParentHost.Id) return true;
            bool isProfilesEqual = true;
            // With GetFindIdenticalOptions this is on, so a host flagged unique matches only
            // another unique host; the default options skip this check.
            if (options.CheckIsUniqueParameter)
                isProfilesEqual = host0.IsUniqueFrame == host1.IsUniqueFrame;
            if (isProfilesEqual)
            {
                // When AllHostAreUniqueInGroup is set, a grouped host never matches anything
                // except through the same-parent shortcut above.
                if (isProfilesEqual && host0.IsInGroup() && GLOBAL_SETTINGS.AllHostAreUniqueInGroup) isProfilesEqual = false;
                if (isProfilesEqual && host1.IsInGroup() && GLOBAL_SETTINGS.AllHostAreUniqueInGroup) isProfilesEqual = false;
                // GroupTypeId is InvalidElementId for ungrouped hosts, so two ungrouped hosts pass
                // this check and a grouped host fails it against an ungrouped one.
                if (isProfilesEqual && GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity) isProfilesEqual = host0.GroupTypeId == host1.GroupTypeId;
                if (isProfilesEqual && GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity) isProfilesEqual = host0.Host.ParentHost.GroupId == host1.Host.ParentHost.GroupId;
            }
            if (isProfilesEqual)
                isProfilesEqual = host0.IsUniqueFrameInGroup == host1.IsUniqueFrameInGroup; 
            if (isProfilesEqual)
            {
                Transform finalTransformToProfile0;
                Transform finalTransformToProfile1;
                // Each host gets its own transform into the shared frame, and the same pair is
                // reused for the profile, opening, wall-join and T-join comparisons.
                GetFinalTransforms(host0, host1, out finalTransformToProfile0, out finalTransformToProfile1);
                // One-way match with a 0.0001 tolerance: every curve of host0 needs some equal
                // curve in host1 once both are transformed. If GetFinalTransform returned null,
                // CreateTransformed is handed null.
                isProfilesEqual = host0.Profile.All(profile0Curve =>
                      host1.Profile.Any(profile1Curve => profile0Curve.CreateTransformed(finalTransformToProfile0).IsCurvesEqual(profile1Curve.CreateTransformed(finalTransformToProfile1), 0.0001)));
                if (isProfilesEqual)
                {
                    // Reading OpeningsData here triggers the lazy face analysis in GetOpeningsData
                    // the first time, so hosts rejected earlier never pay for it.
                    isProfilesEqual = IsOpeningEdgeLoopsEqual(host0.OpeningsData, host1.OpeningsData, finalTransformToProfile0, finalTransformToProfile1);
                    if (isProfilesEqual)
                    {
                        isProfilesEqual = IsWallJoinsEqual(host0.ProfilePlane.FrameHost.ParentHost, host1.ProfilePlane.FrameHost.ParentHost, finalTransformToProfile0, finalTransformToProfile1);
                        if (isProfilesEqual)
                        {
                            isProfilesEqual = IsTJoinsEqual(host0,host1, finalTransformToProfile0, finalTransformToProfile1);
                        }
                    }
                }
            }
            return isProfilesEqual;
        }
        public static void GetFinalTransforms(ProfileComparerData host0, ProfileComparerData host1, out Transform finalTransformToProfile0, out Transform finalTransformToProfile1)
        {
            finalTransformToProfile0 = GetFinalTransform(host0);
            finalTransformToProfile1 = GetFinalTransform(host1);
        }
        /// <summary>
        /// Example: with the sorted first point at (10,5,0), the translation by (-10,-5,0) moves it
        /// to the origin. The plane transform then maps the LeftToRight, BottomToTop and Normal
        /// directions onto the XYZ axes, so both hosts end up with their bottom-left corner at
        /// zero.
        /// </summary>
        public static Transform GetFinalTransform(ProfileComparerData host)
        {
            Transform finalTransform = null;
            try
            {
                List<XYZ> pofilePoints = new List<XYZ>();
                // Both end points of every curve are collected, so the corner found is a real
                // profile vertex wherever the curves start.
                host.Profile.ForEach(x=> { pofilePoints.Add(CurveUtils.GetEndPoint(x, 0)); pofilePoints.Add(CurveUtils.GetEndPoint(x, 1)); });
                pofilePoints.Sort(new XYZ_ByMultipleDirectionComparer(host.ProfilePlane.LeftToRight, host.ProfilePlane.BottomToTop));
                XYZ mostBottomLeft = pofilePoints.FirstOrDefault();
                Transform transformBotLeftToPlane = TransformUtils.GetTransformToXYZPlane(host.ProfilePlane.LeftToRight, host.ProfilePlane.BottomToTop, host.ProfilePlane.Normal);
                Transform transformFromProfilePlaneToXYZ = Transform.CreateTranslation(XYZ.Zero - mostBottomLeft);                
                // Multiply applies the right-hand transform first, so points are translated to the
                // origin before they are reoriented. With the order reversed, the translation
                // would act in the wrong axes.
                finalTransform = transformBotLeftToPlane.Multiply(transformFromProfilePlaneToXYZ);
            }
            catch { }
            // Stays null if any step throws, and callers such as TransformToZero then see null.
            return finalTransform;
        }
        /// <summary>
        /// Builds a transform that maps points of the from host onto the to host. It uses the
        /// plane-to-plane transform of the datum planes anchored at the from host's bottom-left
        /// point, then shifts by the difference between the two bottom-left points. It returns null
        /// if any step throws.
        /// </summary>
        public static Transform GetFromToTransform(ProfileComparerData from, ProfileComparerData to)
        {
            Transform transform = null;
            try
            {
                XYZ mostBottomLeftFrom = GetMostBottomLeftPoint(from);
                XYZ mostBottomLeftTo = GetMostBottomLeftPoint(to);
                Transform transformFromTo = from.ProfilePlane.GetTransformTo(to.ProfilePlane, mostBottomLeftFrom);
                
                // Applied after transformFromTo, and moves the result so that the from corner
                // lands on the to corner.
                Transform transformPlus = Transform.CreateTranslation(mostBottomLeftTo - mostBottomLeftFrom);                
                transform = transformPlus.Multiply(transformFromTo);
            }
            catch { }
            return transform;
        }

        /// <summary>
        /// Uses the same end-point sort as GetFinalTransform, so both methods agree on the anchor
        /// point. It returns null for an empty profile.
        /// </summary>
        private static XYZ GetMostBottomLeftPoint(ProfileComparerData from)
        {
            List<XYZ> fromProfilePoints = new List<XYZ>();
            from.Profile.ForEach(x => { fromProfilePoints.Add(CurveUtils.GetEndPoint(x, 0)); fromProfilePoints.Add(CurveUtils.GetEndPoint(x, 1)); });
            fromProfilePoints.Sort(new XYZ_ByMultipleDirectionComparer(from.ProfilePlane.LeftToRight, from.ProfilePlane.BottomToTop));
            XYZ mostBottomLeftFrom = fromProfilePoints.FirstOrDefault();
            return mostBottomLeftFrom;
        }

        /// <summary>
        /// Flattens all opening loops of each host into one curve list, so loop boundaries are
        /// ignored. The curve totals must be equal before the one-way tolerance match runs. It
        /// gives false on a count mismatch or on any exception.
        /// </summary>
        private static bool IsOpeningEdgeLoopsEqual(List<OpeningComparerData> openingData0, List<OpeningComparerData> openingData1, Transform finalTransformToProfile0, Transform finalTransformToProfile1)
        {
            try
            {
                List<Curve> openingProfilesProfile0 = openingData0.Select(x => x.OpeningEdgeArray).SelectMany(x => x.GetEdgesAsCurves()).ToList();
                List<Curve>  openingProfilesProfile1 = openingData1.Select(x => x.OpeningEdgeArray).SelectMany(x => x.GetEdgesAsCurves()).ToList();
                if (openingProfilesProfile0.Count == openingProfilesProfile1.Count)
                {
                    bool isOpeningEdgeLoopsEqual = openingProfilesProfile0.All(profile0Curve =>
                       openingProfilesProfile1.Any(profile1Curve => profile0Curve.CreateTransformed(finalTransformToProfile0).IsCurvesEqual(profile1Curve.CreateTransformed(finalTransformToProfile1), 0.0001)));
                    return isOpeningEdgeLoopsEqual;
                }
            }
            catch { }
           return false;
        }

        /// <summary>
        /// Builds one entry per inner edge loop of the analysis face, then one entry per opening
        /// element that cuts the outer boundary. The list is empty if there is no face or if
        /// anything throws, so callers can cache it.
        /// </summary>
        public static List<OpeningComparerData> GetOpeningsData(FrameDatumPlane profile0Plane)
        {
            List<OpeningComparerData> openingData = new List<OpeningComparerData>();
            try
            {
                HostObject hostObject = profile0Plane.FrameHost.ParentHost;
                Face faceForOpeningAnalysis = profile0Plane.FrameHost.GetFaceForOpeningAnalysis();
                if (faceForOpeningAnalysis != null)
                {
                    // Inner loops are holes fully inside the face. Each gets exactly one entry,
                    // tagged with the first generating element in a valid opening category.
                    List<EdgeArray> innerEdgeLoops = faceForOpeningAnalysis.EdgeLoops.GetInnerEdgeLoops();
                    foreach (EdgeArray innerEdgeLoop in innerEdgeLoops)
                    {
                        bool innerEdgeLoopFinded = false;
                        foreach (Edge edge in innerEdgeLoop)
                        {
                            List<ElementId> genElementIds0 = hostObject.GetGeneratingElementIds(edge.GetFace(0)).ToList();
                            // An edge borders two faces, and the opening may have generated either
                            // one, so the ids of both faces are merged before searching.
                            List<ElementId> genElementIds1 = hostObject.GetGeneratingElementIds(edge.GetFace(1)).ToList();
                            genElementIds0.AddRange(genElementIds1);
                            foreach (var genElementId in genElementIds0)
                            {
                                Element genElement = CollectorUtils.GetElement(hostObject.Document, genElementId);
                                if (GlobalOpeningSettings.IsValidOpeningCategory(genElement))
                                {
                                    OpeningComparerData opeingData = new OpeningComparerData(genElement.Id, innerEdgeLoop);
                                    openingData.Add(opeingData);
                                    innerEdgeLoopFinded = true;
                                    break;
                                }
                            }
                            // The inner break only leaves the id loop, so this second break stops
                            // scanning further edges once the loop has an owner.
                            if (innerEdgeLoopFinded) break;
                        }
                        // A hole with no recognised opening element is still recorded, with
                        // InvalidElementId, so its edges take part in the comparison.
                        if (!innerEdgeLoopFinded)
                        {
                            OpeningComparerData opeingData = new OpeningComparerData(ElementId.InvalidElementId, innerEdgeLoop);
                            openingData.Add(opeingData);
                        }
                    }
                    List<System.Tuple<ElementId, EdgeArray>> idEdges = new List<System.Tuple<ElementId,EdgeArray>>();
                    // Openings that touch the boundary show up as edges of the longest loop, not
                    // as inner loops. Their edges are grouped by generating opening element here.
                    foreach (Edge edge in faceForOpeningAnalysis.EdgeLoops.GetLongestEdgeLoop())
                    {
                        List<ElementId> genElementIds0 = hostObject.GetGeneratingElementIds(edge.GetFace(0)).ToList();
                        List<ElementId> genElementIds1 = hostObject.GetGeneratingElementIds(edge.GetFace(1)).ToList();
                        genElementIds0.AddRange(genElementIds1);
                        foreach (var genElementId in genElementIds0)
                        {
                            Element genElement = CollectorUtils.GetElement(hostObject.Document, genElementId);
                            if (GlobalOpeningSettings.IsValidOpeningCategory(genElement))
                            { 
                               // Edges are collected per element id. An edge whose two faces come
                               // from different openings is appended to both groups.
                               System.Tuple<ElementId, EdgeArray> idEdge = idEdges.Find(x=>x.Item1==genElement.Id);
                               if (idEdge != null) idEdge.Item2.Append(edge);
                               else
                               {
                                   System.Tuple<ElementId, EdgeArray> tuple = new System.Tuple<ElementId, EdgeArray>(genElement.Id, new EdgeArray());
                                   tuple.Item2.Append(edge);
                                   idEdges.Add(tuple);
                               }
                             }
                        }
                    }
                    // Boundary-opening entries come after all inner-loop entries in the returned
                    // list.
                    foreach (System.Tuple<ElementId, EdgeArray> tuple in idEdges)
                    {
                        OpeningComparerData opeingData = new OpeningComparerData(tuple.Item1, tuple.Item2);
                        openingData.Add(opeingData);
                    }

                }
            }
            catch { }
            return openingData;
        }

        /// <summary>
        /// Compares the core join types at both wall ends, then the core start and end points in
        /// each host's local frame. It returns true when either host is not a Wall, and false when
        /// the join types differ or an exception is thrown.
        /// </summary>
        public static bool IsWallJoinsEqual(HostObject hostObject0, HostObject hostObject1, Transform finalTransformToProfile0, Transform finalTransformToProfile1)
        {
            try
            {
                if (hostObject0 is Wall && hostObject1 is Wall)
                {
                    CoreConnectionInfo info0 = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(hostObject0 as Wall, new HostObjectProfileInLayer(new FramingHost(hostObject0), hostObject0.GetCoreLayer()), null, 0);
                    CoreConnectionInfo info1 = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(hostObject1 as Wall, new HostObjectProfileInLayer(new FramingHost(hostObject1), hostObject1.GetCoreLayer()), null, 0);
                    // All four join types must match: wall0 and wall1 at the core start and at the
                    // core end.
                    if (info0.CoreStartInfo._wall0JoinType == info1.CoreStartInfo._wall0JoinType &&
                        info0.CoreStartInfo._wall1JoinType == info1.CoreStartInfo._wall1JoinType &&
                        info0.CoreEndInfo._wall0JoinType == info1.CoreEndInfo._wall0JoinType &&
                        info0.CoreEndInfo._wall1JoinType == info1.CoreEndInfo._wall1JoinType)
                    {
                        // RealCoreStart and RealCoreEnd are model points, so each is moved through
                        // its own host's final transform before the tolerance comparison.
                        bool isCoreStartPoitEquals = finalTransformToProfile0.OfPoint(info0.RealCoreStart).IsTwoPointsEqual(finalTransformToProfile1.OfPoint(info1.RealCoreStart));
                        bool isCoreEndPoitEquals = finalTransformToProfile0.OfPoint(info0.RealCoreEnd).IsTwoPointsEqual(finalTransformToProfile1.OfPoint(info1.RealCoreEnd));
                        return isCoreStartPoitEquals&&isCoreEndPoitEquals;
                    }
                }
                else return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Collects the T-type connections of each parent wall and compares their intersection
        /// points in the shared frame. Equal non-zero counts lead to a point match, two empty lists
        /// count as equal, and any other combination or an exception gives false.
        /// </summary>
        public static bool IsTJoinsEqual(ProfileComparerData host0, ProfileComparerData host1, Transform finalTransformToProfile0, Transform finalTransformToProfile1)
        {
            try
            {
                List<WallAndInteger> join0 = WallConnectionUtilities.GetTTypeConnectionsFromWall(host0.ProfilePlane.FrameHost.Document, host0.ProfilePlane.FrameHost.ParentHost as Wall, 0);
                List<WallAndInteger> join1 = WallConnectionUtilities.GetTTypeConnectionsFromWall(host0.ProfilePlane.FrameHost.Document, host1.ProfilePlane.FrameHost.ParentHost as Wall, 0);
                if (join0.Count == join1.Count && join0.Count != 0)
                {
                    IEnumerable<XYZ> tJoinPoints0 = join0.Select(x => x.GetTIntersectionPoint(host0.ProfilePlane.FrameHost, x._wall0, x._wall0.GetLocationCurveCurveAsCopy(), x._wall1.GetLocationCurveCurveAsCopy(), host0.ProfilePlane, 0));
                    // Each host's own profile plane is passed, so its points match its own
                    // final transform.
                    IEnumerable<XYZ> tJoinPoints1 = join1.Select(x => x.GetTIntersectionPoint(host1.ProfilePlane.FrameHost, x._wall0, x._wall0.GetLocationCurveCurveAsCopy(), x._wall1.GetLocationCurveCurveAsCopy(), host1.ProfilePlane, 0));
                    // One-way match: every T point of host0 needs some coinciding point of host1
                    // after each is transformed by its own host's final transform.
                    bool isTJointsEqual = tJoinPoints0.All(tp0 =>
                        tJoinPoints1.Any(tp1 => finalTransformToProfile0.OfPoint(tp0).IsTwoPointsEqual(finalTransformToProfile1.OfPoint(tp1))));
                    return isTJointsEqual;
                }
                else return join0.Count==join1.Count&&join0.Count==0;
            }
            catch { }
            return false;
        }
    }
}
