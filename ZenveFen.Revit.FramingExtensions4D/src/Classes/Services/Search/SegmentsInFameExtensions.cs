/*
 * Resolves a framing beam id to the frame segment that holds it inside a TotalFrame. A set of
 * extension methods each scan one part of the frame: plates, pads, studs, noggings, bracing,
 * ridges, T-joins, opening members, and additional and external elements. Each search asks a
 * segment's framing-beam manager whether it holds the id and stops at the first hit.
 * FindVerticalSegmentByBeamUid and SearchAnyHorizontalStud chain these searches in a fixed order
 * and report a StudType for the category that matched, and FindAnySegmentByBeamUid tries the
 * vertical chain before the horizontal one. Most methods swallow exceptions, so a failure inside a
 * search reads as null ("not found") rather than propagating, while SearchOpening looks up an
 * opening by its own id.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using SearchInOpeningUtils = ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search.SearchInOpeningUtils;
using ProfileSegmentUtils = ZenveFen.Revit.FramingExtensions4D.Classes.Utils.ProfileSegmentUtils;
using ProfileSegment = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search
{
    public static class SegmentsInFameExtensions
    {
        /// <summary>
        /// Short overload that rejects a null id with an immediate null, before any search runs.
        /// Otherwise it delegates and discards the stud type and custom connection. A whitespace id
        /// is not rejected here, but most of the individual searches return null for it.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(this TotalFrame frame, string studUid)
        {
            if (studUid == null) return null;
            return FindVerticalSegmentByBeamUid(frame, studUid, out var foundType);
        }


        /// <summary>
        /// Drops only the custom connection. Unlike the two-argument overload it has no null guard,
        /// so a null id is passed on to every search in the chain.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(this TotalFrame frame, string studUid, out StudType studType)
        {
            return FindVerticalSegmentByBeamUid(frame, studUid, out studType, out var foundTypeCustomSegment);
        }
        /// <summary>
        /// Core vertical dispatcher. It tries each category in a fixed order, and the first
        /// category that holds the id sets studType and customConnection and returns, so later
        /// categories are never consulted. For example, an id held by a wall end stud is reported
        /// as WallEndStud even if another category would also hold it. When nothing matches, the
        /// result is null and studType stays INVALID. customConnection also ends null, because the
        /// last search reached, the T-join scan, resets it before looking.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(this TotalFrame frame, string studUid, out StudType studType, out CustomConnectionBase customConnection)
        {
            // Out values are set before the try so they hold defined defaults even if an exception
            // jumps straight to the catch.
            studType = StudType.INVALID;
            VerticalFrameSegment foundSgmt = null;
            customConnection = null;
            try
            {

                // Wall end studs are checked first. The connection is read from ConnectionConfig
                // only when the found segment is an EndFrameSegment; for any other segment type
                // the cast yields null and so does the connection.
                foundSgmt = SearchWallEndStudByBeamUid(frame, studUid);
                if (foundSgmt != null)
                {
                    studType = StudType.WallEndStud;
                    customConnection = (foundSgmt as EndFrameSegment)?.ConnectionConfig?.CustomConnection;
                    return foundSgmt;
                }
                // Regular stud groups. Every stud in them shares the frame's default vertical-stud
                // block as its connection. studType is assigned before that block is read, so if
                // reading it throws, the catch still returns this segment with studType
                // VerticalStud and customConnection null.
                foundSgmt = SearchVerticalStud(frame, studUid);
                if (foundSgmt != null)
                {
                    studType = StudType.VerticalStud;
                    customConnection = frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block;
                    return foundSgmt;
                }

                // A vertical nogging is stored as a HorizontalFrameSegment. It is therefore
                // reported through a new VerticalFrameSegment that carries only the UID, so
                // callers get no curve or geometry for this category. The connection comes from
                // the Settings of the manager in which the nogging was found.
                var searchedNoggingSegment = SearchVerticalNoggingsByBeamUid(frame, studUid, out var foundInManager);
                if (searchedNoggingSegment != null)
                {
                    studType = StudType.VerticalNoggingStud;
                    foundSgmt = new VerticalFrameSegment()
                    {
                        UID = searchedNoggingSegment.UID
                    };
                    customConnection = foundInManager?.Settings?.Block?.Block;
                    return foundSgmt;
                }

                // Free vertical noggings live in a single manager rather than a list of managers.
                // The result is again wrapped as a UID-only segment, with the connection taken
                // from that manager's settings.
                var searchedFreeNoggingSegment = SearchVerticalFreeNoggingsByBeamUid(frame, studUid);
                if (searchedFreeNoggingSegment != null)
                {
                    studType = StudType.VerticalFreeNoggingStud;
                    foundSgmt = new VerticalFrameSegment()
                    {
                        UID = searchedFreeNoggingSegment.UID
                    };
                    customConnection = frame?.VerticalFreeNoggingManager?.Settings?.Block?.Block;
                    return foundSgmt;
                }

                // Additional vertical elements are reported with the same VerticalStud type as
                // regular studs. The callee fills customConnection from the element's own
                // settings.
                foundSgmt = SearchAdditionalVerticalStud(frame, studUid, out customConnection);
                if (foundSgmt != null)
                {
                    studType = StudType.VerticalStud;
                    return foundSgmt;
                }
                // Additional vertical blocks are also reported as VerticalStud. studType alone
                // therefore cannot tell a regular stud, an additional vertical element and an
                // additional block apart.
                foundSgmt = SearchAdditionalVerticalBlockStud(frame, studUid, out customConnection);
                if (foundSgmt != null)
                {
                    studType = StudType.VerticalStud;
                    return foundSgmt;
                }

                // Additional vertical support studs get their own type, VerAdditionalElementStud.
                // The returned segment carries only the UID, because returnCreatedSegment is left
                // at its default.
                foundSgmt = SearchAdditionalVerticalSupportStud(frame, studUid, out customConnection);
                if (foundSgmt != null)
                {
                    studType = StudType.VerAdditionalElementStud;
                    return foundSgmt;
                }

                // King studs are resolved by the opening search utilities, which also supply the
                // connection.
                foundSgmt = SearchInOpeningUtils.SearchKingStudsByBeamUid(frame, studUid, out customConnection, false);
                if (foundSgmt != null)
                {
                    studType = StudType.KingStud;
                    return foundSgmt;
                }

                // The opening that owns the trimmer is returned through an out value but is not
                // used by this method.
                foundSgmt = SearchInOpeningUtils.SearchTrimmerStudsByBeamUid(frame, studUid, out var foundOpening, out customConnection, false, true);
                if (foundSgmt != null)
                {
                    studType = StudType.TrimmerStud;
                    return foundSgmt;
                }
                foundSgmt = SearchInOpeningUtils.SearchTopTrimmerStuds(frame, studUid, out customConnection);
                if (foundSgmt != null)
                {
                    studType = StudType.TopTrimmerStud;
                    return foundSgmt;
                }
                foundSgmt = SearchInOpeningUtils.SearchBottomTrimmerStuds(frame, studUid, out customConnection);
                if (foundSgmt != null)
                {
                    studType = StudType.BottomTrimmerStud;
                    return foundSgmt;
                }


                // Cripple studs come from extension methods defined elsewhere. Like regular studs,
                // they use the frame's default vertical-stud block as their connection.
                foundSgmt = frame.SearchTopCrippleStuds(studUid);
                if (foundSgmt != null)
                {
                    customConnection = frame?.DefaultFrameInfo?.DefaultVerticalStudsInfo.Block;
                    studType = StudType.TopCrippleStud;
                    return foundSgmt;
                }
                foundSgmt = frame.SearchBottomCrippleStuds( studUid);
                if (foundSgmt != null)
                {
                    customConnection = frame?.DefaultFrameInfo?.DefaultVerticalStudsInfo.Block;
                    studType = StudType.BottomCripleStud;
                    return foundSgmt;
                }
                
                
                // Top ridges are checked before bottom ridges. Both report RidgeStud, and their
                // connection is picked from the ridge settings by ridge type.
                foundSgmt = SearchTopRidgeStudsByBeamUid(frame, studUid, out customConnection);
                if (foundSgmt != null)
                {
                    studType = StudType.RidgeStud;
                    return foundSgmt;
                }


                foundSgmt = SearchBottomRidgeStudsByBeamUid(frame, studUid, out customConnection);
                if (foundSgmt != null)
                {
                    studType = StudType.RidgeStud;
                    return foundSgmt;
                }

                // T-join centre studs are the last vertical category. A miss here leaves foundSgmt
                // null and customConnection reset to null.
                foundSgmt = SearchTJoinStuds(frame, studUid, out customConnection);
                if (foundSgmt != null)
                {
                    studType = StudType.TJoinStud;
                    return foundSgmt;
                }
            }
            catch
            {
                // ignored
            }

            // Reached on a full miss or after a swallowed exception. In the exception case,
            // whatever foundSgmt held when the exception was thrown is returned.
            return foundSgmt;
        }


        /// <summary>
        /// True when the id belongs to any top or bottom plate or pad segment; noggings and bracing
        /// are not checked.
        /// </summary>
        public static bool IsInAnyPlateSegment(this TotalFrame frame, string studUid)
        {
            return SearchAnyPlateSegment(frame, studUid) != null;

        }
        /// <summary>
        /// Checks plate and pad segments in a fixed order: top plate, top pad, bottom plate, bottom
        /// pad. The first non-null result wins. Each callee returns null for a null or whitespace
        /// id and handles its own exceptions, and the bottom searches also fall back to the uncut
        /// segments.
        /// </summary>
        public static ProfileSegment SearchAnyPlateSegment(this TotalFrame frame, string studUid)
        {
            var foundHorStud = frame.SearchTopProfileSegmentForRealBeam(studUid);
            if (foundHorStud != null) return foundHorStud;
            foundHorStud = frame.SearchTopPadSegmentForRealBeam(studUid);
            if (foundHorStud != null) return foundHorStud;
            foundHorStud = frame.SearchBottomProfileSegmentForRealBeam(studUid);
            if (foundHorStud != null) return foundHorStud;
            foundHorStud = frame.SearchBottomPadSegmentForRealBeam(studUid);
            return foundHorStud;
           
        }


        /// <summary>
        /// Convenience overload that delegates to the typed search and discards the stud type.
        /// </summary>
        public static VerticalFrameSegment SearchAnyHorizontalStud(this TotalFrame frame, string studUid, Document doc)
        {
            var st = StudType.INVALID;
            return SearchAnyHorizontalStud(frame, studUid, out st);
        }
        /// <summary>
        /// Horizontal dispatcher. It checks opening horizontals, noggings, cut openings, top plate,
        /// top pad, bottom plate, bottom pad, bracing, bracing groups, additional horizontals and
        /// external free elements, in that order. Most hits are wrapped by the VerticalFrameSegment
        /// constructor that takes the found segment, with UID copied explicitly. The last two
        /// categories already come back as VerticalFrameSegment carrying only a UID and are
        /// returned unchanged.
        /// </summary>
        public static VerticalFrameSegment SearchAnyHorizontalStud(this TotalFrame frame, string studUid, out StudType studType)
        {
            studType = StudType.INVALID;
            VerticalFrameSegment foundHorStud = null;
            try
            {
                

                // Opening horizontal members are tried first, and studType is filled by
                // FrameOpeningUtils itself rather than set here.
                var foundFromOpeningHorStud = FrameOpeningUtils.SearchOpeningHorizontalStudByBeamUid(frame, studUid, out studType);
                if (foundFromOpeningHorStud != null)
                {
                    foundHorStud = new VerticalFrameSegment(foundFromOpeningHorStud)
                    {
                        UID = foundFromOpeningHorStud.UID
                    };
                    return foundHorStud;
                }

                // Nogging managers are searched before cut-opening managers. Both use
                // SearchInNoggingManager and differ only in the manager flags passed to
                // GetNoggingManagers.
                var foundNogging = frame.SearchNoggingsByBeamUid(studUid);
                if (foundNogging != null)
                {
                    studType = StudType.NoggingStud;

                    foundHorStud = new VerticalFrameSegment(foundNogging)
                    {
                        UID = foundNogging.UID
                    };
                    return foundHorStud;
                }

                var foundCutOpening = frame.SearchCutOpeningsByBeamUid(studUid);
                if (foundCutOpening != null)
                {
                    studType = StudType.CutOpeningStud;

                    foundHorStud = new VerticalFrameSegment(foundCutOpening)
                    {
                        UID = foundCutOpening.UID
                    };
                    return foundHorStud;
                }

               

                // Top plate and top pad hits both report TopStud, and bottom plate and pad hits
                // both report BottomStud. studType therefore does not tell a plate from a pad.
                var foundTopStud = frame.SearchTopProfileSegmentForRealBeam(studUid);
                if (foundTopStud != null)
                {
                    studType = StudType.TopStud;
                    foundHorStud = new VerticalFrameSegment(foundTopStud)
                    {
                        UID = foundTopStud.UID
                    };
                    return foundHorStud;
                }

                var foundTopPadStud = frame.SearchTopPadSegmentForRealBeam(studUid);
                if (foundTopPadStud != null)
                {
                    studType = StudType.TopStud;
                    foundHorStud = new VerticalFrameSegment(foundTopPadStud)
                    {
                        UID = foundTopPadStud.UID
                    };
                    return foundHorStud;
                }

                var foundBottomStud = frame.SearchBottomProfileSegmentForRealBeam(studUid);
                if (foundBottomStud != null)
                {
                    studType = StudType.BottomStud;
                    foundHorStud = new VerticalFrameSegment(foundBottomStud)
                    {
                        UID = foundBottomStud.UID
                    };
                    return foundHorStud;
                }
                var foundBottomPadStud = frame.SearchBottomPadSegmentForRealBeam(studUid);
                if (foundBottomPadStud != null)
                {
                    studType = StudType.BottomStud;
                    foundHorStud = new VerticalFrameSegment(foundBottomPadStud)
                    {
                        UID = foundBottomPadStud.UID
                    };
                    return foundHorStud;
                }

                // A plain bracing hit is checked before bracing groups. For a group hit only the
                // item is returned; the owning group is available through the overload of
                // SearchBracingGroupBeams with an out group.
                var foundBracing = frame.SearchBracingBeams(studUid);
                if (foundBracing != null)
                {
                    studType = StudType.BracingStud;
                    foundHorStud = new VerticalFrameSegment(foundBracing)
                    {
                        UID = foundBracing.UID
                    };
                    return foundHorStud;
                }

                var foundBracingGroup = frame.SearchBracingGroupBeams(studUid);
                if (foundBracingGroup != null)
                {
                    studType = StudType.BracingGroupStud;
                    foundHorStud = new VerticalFrameSegment(foundBracingGroup)
                    {
                        UID = foundBracingGroup.UID
                    };
                    return foundHorStud;
                }

                var foundAdditionalHorStud = frame.SearchAdditionalHorizontalStud(studUid);
                if (foundAdditionalHorStud != null)
                {
                    studType = StudType.HorAdditionalElementStud;
                    foundHorStud = foundAdditionalHorStud;
                    return foundHorStud;
                }
                // External free elements are found through the horizontal chain but are reported
                // as VerAdditionalElementSupportStud.
                var foundAddedExternalFreeStud = frame.SearchAddedExternalFreeStud(studUid);
                if (foundAddedExternalFreeStud != null)
                {
                    studType = StudType.VerAdditionalElementSupportStud;
                    foundHorStud = foundAddedExternalFreeStud;
                    return foundHorStud;
                }
            }
            catch
            {
                // ignored
            }

            return foundHorStud;
        }

        /// <summary>
        /// Scans the bracing manager's braces in order and returns the first brace whose profile
        /// curve's beam manager holds the id. A missing manager, no match, or any exception during
        /// the scan all give null.
        /// </summary>
        public static DiagonalFrameSegment SearchBracingBeams(this TotalFrame frame, string studUid)
        {
            try
            {
                try
                {
                    if (frame.BracingManager != null)
                    {
                        foreach (var br in frame.BracingManager.Braces)
                        {
                            if (br.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
                            {
                                return br;
                            }
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }
        
        /// <summary>
        /// Convenience overload that discards the owning group.
        /// </summary>
        public static BraceGroupItem SearchBracingGroupBeams(this TotalFrame frame, string studUid)
        {
            return frame.SearchBracingGroupBeams(studUid, out var braceGroup);
        }
        /// <summary>
        /// Walks every group and then every item in it, returning the first matching item and
        /// setting braceGroup to the group that contains it. braceGroup stays null on a miss, when
        /// the manager or its Groups is null, or after a swallowed exception.
        /// </summary>
        public static BraceGroupItem SearchBracingGroupBeams(this TotalFrame frame, string studUid, out BraceGroup braceGroup)
        {
            braceGroup = null;
            try
            {
                

                if (frame.BracingGroupManager?.Groups != null)
                {
                    foreach (var group in frame.BracingGroupManager.Groups)
                    foreach (var br in group.Items)
                    {
                        if (br.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
                        {
                            braceGroup = group;
                            return br;
                        }
                    }
                }

            }
            catch
            {
                // ignored
            }


            return null;
        }
        /// <summary>
        /// Wrapper that discards the manager in which the nogging was found.
        /// </summary>
        public static HorizontalFrameSegment SearchNoggingsByBeamUid(this TotalFrame frame, string studUid)
        {
            HorizontalFrameSegment searchedModel = null;
            try
            {
                
                searchedModel = frame.SearchNoggingsByBeamUid(studUid, out var foundInManager);
            }
            catch
            {
                // ignored
            }
            return searchedModel;
        }
        /// <summary>
        /// Iterates the nogging managers chosen by this flag combination and stops at the first
        /// manager in which SearchInNoggingManager finds the id. That manager is reported through
        /// foundInManager so the caller can read its settings. Both out results stay null on a
        /// miss.
        /// </summary>
        public static HorizontalFrameSegment SearchNoggingsByBeamUid(this TotalFrame frame, string studUid, out NoggingsManager foundInManager)
        {
            HorizontalFrameSegment foundModel = null;
            foundInManager = null;
            try
            {
                foreach (var nm in frame.GetNoggingManagers(true, false, false, false))
                {
                    foundModel = frame.SearchInNoggingManager(nm, studUid);
                    if (foundModel != null)
                    {
                        foundInManager = nm;
                        break;
                    }

                }
            }
            catch
            {
                // ignored
            }
            return foundModel;
        }
        /// <summary>
        /// Wrapper that discards the manager of the vertical nogging.
        /// </summary>
        public static HorizontalFrameSegment SearchVerticalNoggingsByBeamUid(this TotalFrame frame, string studUid)
        {
            HorizontalFrameSegment searchedModel = null;
            try
            {
                searchedModel = frame.SearchVerticalNoggingsByBeamUid(studUid, out var foundInManager);
            }
            catch
            {
                // ignored
            }
            return searchedModel;
        }
        /// <summary>
        /// Same loop as the regular nogging search but with a different GetNoggingManagers flag
        /// combination, which is what separates vertical noggings from the others.
        /// FindVerticalSegmentByBeamUid reads the block connection from the manager returned here.
        /// </summary>
        public static HorizontalFrameSegment SearchVerticalNoggingsByBeamUid(this TotalFrame frame, string studUid, out NoggingsManager foundInManager)
        {
            HorizontalFrameSegment foundModel = null;
            foundInManager = null;
            try
            {
                
                foreach (var nm in frame.GetNoggingManagers(false, false, false, true))
                {
                    foundModel = frame.SearchInNoggingManager(nm, studUid);
                    if (foundModel != null)
                    {
                        foundInManager = nm;
                        break;
                    }
                }
            }
            catch
            {
                // ignored
            }
            return foundModel;
        }


        /// <summary>
        /// Searches only the frame's VerticalFreeNoggingManager. A null manager is handled by
        /// SearchInNoggingManager, which then returns null.
        /// </summary>
        private static HorizontalFrameSegment SearchVerticalFreeNoggingsByBeamUid(this TotalFrame frame, string studUid)
        {
            HorizontalFrameSegment foundModel = null;
            try
            {
                foundModel = frame.SearchInNoggingManager(frame.VerticalFreeNoggingManager, studUid);
            }
            catch
            {
                // ignored
            }
            return foundModel;
        }

        /// <summary>
        /// Searches Noggings first and falls back to Noggings2 only when the first list gives
        /// nothing; List.Find returns the first matching entry. If an entry with a null
        /// ProfileCurve throws inside the first Find, the catch ends the search, so Noggings2 is
        /// not checked for that call.
        /// </summary>
        public static HorizontalFrameSegment SearchInNoggingManager(this TotalFrame frame, NoggingsManager nm, string studUid)
        {
            HorizontalFrameSegment searchedModel = null;
            try
            {
                if (nm?.Noggings != null)
                {
                    searchedModel = nm.Noggings.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                }

                if (searchedModel == null)
                    if (nm?.Noggings2 != null)
                    {
                        searchedModel = nm.Noggings2.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                    }
            }
            catch
            {
                // ignored
            }

            return searchedModel;
        }


        /// <summary>
        /// Wrapper that discards the manager of the cut opening.
        /// </summary>
        public static HorizontalFrameSegment SearchCutOpeningsByBeamUid(this TotalFrame frame, string studUid)
        {
            HorizontalFrameSegment searchedModel = null;
            try
            {
                searchedModel = frame.SearchCutOpeningsByBeamUid(studUid, out var foundInManager);
            }
            catch
            {
                // ignored
            }
            return searchedModel;
        }
        /// <summary>
        /// Same first-manager-wins loop, using the flag combination that selects cut-opening
        /// managers.
        /// </summary>
        public static HorizontalFrameSegment SearchCutOpeningsByBeamUid(this TotalFrame frame, string studUid, out NoggingsManager foundInManager)
        {
            HorizontalFrameSegment foundModel = null;
            foundInManager = null;
            try
            {
                foreach (var nm in frame.GetNoggingManagers(false, false, true, false))
                {
                    foundModel = frame.SearchInNoggingManager(nm, studUid);
                    if (foundModel != null)
                    {
                        foundInManager = nm;
                        break;
                    }
                }
            }
            catch
            {
                // ignored
            }
            return foundModel;
        }
        /// <summary>
        /// True when either the vertical chain or the horizontal chain resolves the id.
        /// </summary>
        public static bool ContainsElement(this TotalFrame frame, string studUid)
        {
            return frame.FindAnySegmentByBeamUid(studUid,out var studType) != null;
        }

        public static VerticalFrameSegment FindAnySegmentByBeamUid(this TotalFrame frame, string studUid)
        {
            return frame.FindAnySegmentByBeamUid(studUid, out var st);
        }
        /// <summary>
        /// Tries the full vertical chain and then the full horizontal chain. When the vertical
        /// chain misses, the horizontal search overwrites studType, so on a total miss studType
        /// reflects the horizontal chain's final state.
        /// </summary>
        public static VerticalFrameSegment FindAnySegmentByBeamUid(this TotalFrame frame, string studUid, out StudType studType)
        {
            studType = StudType.INVALID;
            VerticalFrameSegment foundSgmt = null;
            try
            {

                foundSgmt = frame.FindVerticalSegmentByBeamUid(studUid, out studType);
                if (foundSgmt != null) return foundSgmt;
                
                foundSgmt = frame.SearchAnyHorizontalStud(studUid, out studType);
                if (foundSgmt != null) return foundSgmt;

                
            }
            catch
            {
                // ignored
            }

            return foundSgmt;
        }



        /// <summary>
        /// Each join is tested in its own try, so a join with a missing CenterSegment or curve is
        /// skipped instead of ending the whole scan. On a hit, the join's own CenterSegment is
        /// returned, and its connection comes from the join's ConnectionConfig.
        /// </summary>
        private static VerticalFrameSegment SearchTJoinStuds(this TotalFrame frame, string uid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            try
            {
                if (frame.TJoinsManger?.TJoins != null)
                {
                    foreach (var join in frame.TJoinsManger.TJoins)
                    {
                        try
                        {
                            if (join.CenterSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                            {
                                customConnection = join?.ConnectionConfig?.CustomConnection;
                                return join.CenterSegment;
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }


        /// <summary>
        /// A null frame returns null straight away; the full overload would also give null, through
        /// its catch.
        /// </summary>
        public static VerticalFrameSegment SearchTopRidgeStudsByBeamUid(this TotalFrame frame, string studUid)
        {
            if (frame == null) return null;
            return SearchTopRidgeStudsByBeamUid(frame, studUid, out var customConnection);
        }
        /// <summary>
        /// Finds the first top profile node whose ridge has a beam manager, reports
        /// HasFramingBeams, and holds the id. The ridge segment itself is returned, not a copy. The
        /// connection is picked from the frame's RidgeSettings by the ridge's RidgeType and is null
        /// if any link in that chain is null.
        /// </summary>
        public static VerticalFrameSegment SearchTopRidgeStudsByBeamUid(this TotalFrame frame, string studUid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment result = null;
            try
            {
                var ridgeNode = frame.TopProfileNodes?.Find(x =>
                      x.Ridge?.ProfileCurve?.FramingBeamsMngr!=null 
                      && x.Ridge.ProfileCurve.HasFramingBeams() 
                      && x.Ridge.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                if (ridgeNode != null)
                {
                    customConnection = frame?.DefaultFrameInfo?.RidgeSettings?.Pick(ridgeNode?.Ridge?.RidgeType)
                        
                        ;
                    result = ridgeNode.Ridge;
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }
        /// <summary>
        /// Bottom-ridge counterpart that discards the connection.
        /// </summary>
        public static VerticalFrameSegment SearchBottomRidgeStudsByBeamUid(this TotalFrame frame, string studUid)
        {
            return SearchBottomRidgeStudsByBeamUid(frame, studUid, out var customConnection);
        }
        /// <summary>
        /// Same rule as the top-ridge search, applied to BottomProfileNodes.
        /// </summary>
        public static VerticalFrameSegment SearchBottomRidgeStudsByBeamUid(this TotalFrame frame, string studUid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment result = null;
            try
            {
                var ridgeNode = frame.BottomProfileNodes?.Find(x =>
                    x.Ridge?.ProfileCurve?.FramingBeamsMngr != null
                    && x.Ridge.ProfileCurve.HasFramingBeams()
                    && x.Ridge.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                if (ridgeNode != null)
                {
                    customConnection = frame?.DefaultFrameInfo?.RidgeSettings?.Pick(ridgeNode?.Ridge?.RidgeType)
                    
                        ;
                    result = ridgeNode.Ridge;
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }


        




        /// <summary>
        ///     Search opening by uid. Return first in every join group or non join
        /// </summary>
        public static FrameOpening SearchOpening(this TotalFrame frame, string openingUid, FramingHost frameHost, bool takeInsideFromJoined = false)
        {
            try
            {
                if (frame.HasFrameOpenings())
                {
                    // A direct match is returned as-is unless it is missing or is itself a joined
                    // opening. In either of those two cases the lookup continues through the
                    // joined-opening handling below.
                    var searcedOp = frame.FrameOpenings.Find(x => x.IsEqualOpenings(openingUid));
                    if (searcedOp == null || searcedOp.IsJoinedOpening())
                    {
                        
                        if (takeInsideFromJoined)
                        {
                            // Flattens every frame opening into its single openings and matches
                            // the id among them. This lets a caller reach an opening that exists
                            // only as a member of a joined one.
                            searcedOp = frame.FrameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList()
                                .Find(x => x.IsEqualOpenings(openingUid));
                            if (searcedOp != null)
                            {
                                return searcedOp;
                            }
                        }


                        if (frameHost != null)
                        {
                            // The join definitions come from the persisted JoinedOpeningManager of
                            // the host, not from the frame. The first join whose JoinedOpenings
                            // list contains the id decides which openings are grouped.
                            var jManager = JoinedOpeningManager.GetPersisted(frameHost);
                            var openingParticipatesInJoin = jManager.OpeningJoins.Find(x => x.JoinedOpenings.Contains(openingUid));
                            if (openingParticipatesInJoin != null)
                            {
                                var jOpenings = frame.FrameOpenings
                                    .Where(x => openingParticipatesInJoin.JoinedOpenings.Contains(x.OpeningInfo.OpeningUID))

                                    .ToList();
                                // The widest member stands for the whole join. For example, joined
                                // openings 900 and 1200 wide return the 1200 opening. If no frame
                                // opening carries one of the joined ids, First throws and the
                                // catch turns that into a null result.
                                jOpenings = jOpenings.OrderByDescending(x => x.OpeningInfo.Width).ToList();
                                var jOp = jOpenings.First();
                                searcedOp = jOp;
                            }
                        }
                    }


                    // This may still be the joined opening found directly, or null, when no join
                    // definition named the id or no host was supplied.
                    return searcedOp;
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }





        /// <summary>
        /// Delegates both top segment groups to ProfileSegmentUtils.Find. There is no try and no id
        /// check here, so an exception from that call reaches the caller.
        /// </summary>
        public static TopProfileSegment SearchTopProfileSegment(this TotalFrame frame, string uid)
        {
            return ProfileSegmentUtils.Find(
                frame.TopLeftProfileSegmentGroup,
                frame.TopRightProfileSegmentGroup,
                uid);
        }

        /// <summary>
        /// Matches by beam id held in each segment's framing-beam manager, searching the left group
        /// before the right. Segments without a curve or manager are skipped by the predicate, and
        /// a throw while searching one group is swallowed so the right group is still searched.
        /// </summary>
        public static ProfileSegment SearchTopProfileSegmentForRealBeam(this TotalFrame frame, string uid)
        {
            TopProfileSegment foundSegment = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return foundSegment;
                if (frame.TopLeftProfileSegmentGroup?.Segments != null)
                {
                    try
                    {
                        foundSegment = frame.TopLeftProfileSegmentGroup.Segments.Find(x =>
                            x.ProfileCurve?.FramingBeamsMngr!=null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundSegment != null) return foundSegment;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (frame.TopRightProfileSegmentGroup?.Segments != null)
                {
                    try
                    {
                        foundSegment = frame.TopRightProfileSegmentGroup.Segments.Find(x =>
                            x.ProfileCurve?.FramingBeamsMngr!=null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundSegment != null) return foundSegment;
                    }
                    catch
                    {
                        // ignored
                    }
                }

            }
            catch
            {
                // ignored
            }

            return foundSegment;
        }


        /// <summary>
        /// Same left-then-right beam-id search over the TopCover groups. A frame without a TopCover
        /// returns null. Unlike the bottom searches there is no uncut fallback.
        /// </summary>
        public static ProfileSegment SearchTopPadSegmentForRealBeam(this TotalFrame frame, string uid)
        {
            ProfileSegment foundSegment = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return foundSegment;
                if (frame.TopCover == null) return null;
                if (frame.TopCover.LeftSegmentGroup != null && frame.TopCover.LeftSegmentGroup.Segments != null)
                {
                    try
                    {
                        foundSegment = frame.TopCover.LeftSegmentGroup.Segments.Find(x =>
                            x.ProfileCurve != null && x.ProfileCurve.FramingBeamsMngr != null &&
                            x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundSegment != null) return foundSegment;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (frame.TopCover.RightSegmentGroup != null && frame.TopCover.RightSegmentGroup.Segments != null)
                {
                    try
                    {
                        foundSegment = frame.TopCover.RightSegmentGroup.Segments.Find(x =>
                            x.ProfileCurve != null && x.ProfileCurve.FramingBeamsMngr != null &&
                            x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundSegment != null) return foundSegment;
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }

            return foundSegment;
        }


        /// <summary>
        /// First delegates to ProfileSegmentUtils.Find on the bottom groups. If that misses, it
        /// falls back to the uncut bottom plate segments and compares the segment's own UID, not a
        /// beam id. A null uncut list makes Find throw, which is swallowed, and the result is null.
        /// </summary>
        public static ProfileSegment SearchBottomProfileSegment(this TotalFrame frame, string uid)
        {
            ProfileSegment foundStud = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return foundStud;

                foundStud = ProfileSegmentUtils.Find(
                    frame.BottomLeftProfileSegmentGroup,
                    frame.BottomRightProfileSegmentGroup,
                    uid);
                if (foundStud != null) return foundStud;

                var unCut = frame.GetBottomPlateUnCutSegments();
                try
                {
                    foundStud = unCut.Find(x => x.UID == uid);
                    if (foundStud != null) return foundStud;
                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }



        /// <summary>
        /// Searches the cut left group, then the cut right group, then the uncut bottom plate
        /// segments, all by beam id in the framing-beam manager. An uncut segment is therefore
        /// found even when no cut segment holds the id.
        /// </summary>
        public static ProfileSegment SearchBottomProfileSegmentForRealBeam(this TotalFrame frame, string uid)
        {
            ProfileSegment foundSegment = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return foundSegment;
                if (frame.BottomLeftProfileSegmentGroup != null && frame.BottomLeftProfileSegmentGroup.Segments != null)
                {
                    try
                    {
                        foundSegment = frame.BottomLeftProfileSegmentGroup.Segments.Find(x =>
                            x.ProfileCurve != null && x.ProfileCurve.FramingBeamsMngr != null &&
                            x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundSegment != null) return foundSegment;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (frame.BottomRightProfileSegmentGroup != null && frame.BottomRightProfileSegmentGroup.Segments != null)
                {
                    try
                    {
                        foundSegment = frame.BottomRightProfileSegmentGroup.Segments.Find(x =>
                            x.ProfileCurve != null && x.ProfileCurve.FramingBeamsMngr != null &&
                            x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundSegment != null) return foundSegment;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                var unCut = frame.GetBottomPlateUnCutSegments();
                try
                {
                    foundSegment = unCut.Find(x => x.ProfileCurve != null && x.ProfileCurve.FramingBeamsMngr != null &&
                                                   x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                    if (foundSegment != null) return foundSegment;
                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }

            return foundSegment;
        }



        /// <summary>
        /// Same three-stage search for the bottom pad: left group, right group, then the pad's
        /// uncut segments. A frame without a BottomPad returns null before any group is read.
        /// </summary>
        public static ProfileSegment SearchBottomPadSegmentForRealBeam(this TotalFrame frame, string uid)
        {
            ProfileSegment foundSegment = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return foundSegment;

                if (frame.BottomPad == null) return null;
                if (frame.BottomPad.LeftSegmentGroup != null && frame.BottomPad.LeftSegmentGroup.Segments != null)
                {
                    try
                    {
                        foundSegment = frame.BottomPad.LeftSegmentGroup.Segments.Find(x =>
                            x.ProfileCurve != null && x.ProfileCurve.FramingBeamsMngr != null &&
                            x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundSegment != null) return foundSegment;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (frame.BottomPad.RightSegmentGroup != null && frame.BottomPad.RightSegmentGroup.Segments != null)
                {
                    try
                    {
                        foundSegment = frame.BottomPad.RightSegmentGroup.Segments.Find(x =>
                            x.ProfileCurve != null && x.ProfileCurve.FramingBeamsMngr != null &&
                            x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundSegment != null) return foundSegment;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                var unCut = frame.GetBottomPadUnCutSegments();
                try
                {
                    foundSegment = unCut.Find(x => x.ProfileCurve != null && x.ProfileCurve.FramingBeamsMngr != null &&
                                                   x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                    if (foundSegment != null) return foundSegment;
                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }

            return foundSegment;
        }


        



        /// <summary>
        /// Walks the stud groups in order and returns the stored segment itself. Each group has its
        /// own try, so an exception inside one group abandons the rest of that group's segments but
        /// moves on to the next group.
        /// </summary>
        public static VerticalFrameSegment SearchVerticalStud(this TotalFrame frame, string uid)
        {
            VerticalFrameSegment foundStud = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return foundStud;
                if (frame.VerticalSegmentGroups == null) return null;

                foreach (var group in frame.VerticalSegmentGroups)
                {
                    try
                    {
                        foundStud = group.Segments.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));
                        if (foundStud != null) return foundStud;
                    }
                    catch
                    {
                       // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
            return foundStud;
        }


       

        /// <summary>
        /// Resolves through the create-data entry and returns a new segment holding only the
        /// created segment's UID. The connection is taken from the entry's Settings.Block.
        /// </summary>
        private static VerticalFrameSegment SearchAdditionalVerticalStud(this TotalFrame frame, string uid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment foundStud = null;
            try
            {
                var addedVerticalCreateData = SearchAdditionalVerticalStudCreateData(frame, uid);
                if (addedVerticalCreateData != null)
                {
                    customConnection = addedVerticalCreateData?.Settings?.Block;
                    return new VerticalFrameSegment()
                    {
                        UID = addedVerticalCreateData.CreatedSegment.UID
                    };
                }
            }
            catch
            {
                // ignored
            }
            return foundStud;
        }
        /// <summary>
        /// Scans the additional vertical blocks. Each block has its own try, so a block without a
        /// created segment or curve is skipped. A hit returns a UID-only segment with the block's
        /// settings as the connection.
        /// </summary>
        private static VerticalFrameSegment SearchAdditionalVerticalBlockStud(this TotalFrame frame, string uid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return null;

                if (frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
                {
                    foreach (var block in frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks)
                    {
                        try
                        {
                            if (block.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                            {
                                customConnection = block?.Settings?.Block;
                                return new VerticalFrameSegment()
                                {
                                    UID = block.CreatedSegment.UID
                                };
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            return null;
        }


        /// <summary>
        /// Returns the first additional vertical entry whose created segment holds the id. Entries
        /// that throw are skipped, and a blank id or missing Vertical list returns null.
        /// </summary>
        public static AdditionalVerticalCreateData SearchAdditionalVerticalStudCreateData(this TotalFrame frame, string uid)
        {
            AdditionalVerticalCreateData foundStud = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return foundStud;
                if (frame.AdditionalElementsManager?.Vertical == null) return null;

                foreach (var avert in frame.AdditionalElementsManager.Vertical)
                {
                    try
                    {
                        if (avert.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                        {
                            return avert;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
            return foundStud;
        }
        public static VerticalFrameSegment SearchAdditionalVerticalSupportStud(this TotalFrame frame, string uid, bool returnCreatedSegment = false)
        {
            return SearchAdditionalVerticalSupportStud(frame, uid, out var customConnection, returnCreatedSegment);
        }
        /// <summary>
        /// The nested ifs skip the scan for a blank id or when the manager or its support-stud list
        /// is null. A hit always copies the UID; with returnCreatedSegment true, the created
        /// segment's ProfileCurve is also assigned so the caller gets its geometry.
        /// </summary>
        public static VerticalFrameSegment SearchAdditionalVerticalSupportStud(this TotalFrame frame, string uid, out CustomConnectionBase customConnection, bool returnCreatedSegment = false)
        {
            customConnection = null;
            VerticalFrameSegment newStud = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(uid))
                    if (frame.AdditionalElementsManager != null)
                        if (frame.AdditionalElementsManager.VerticalSupportStuds != null)
                            foreach (var avert in frame.AdditionalElementsManager.VerticalSupportStuds)
                                try
                                {
                                    if (avert.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                                    {
                                        customConnection = avert?.Settings?.Block;

                                        newStud = new VerticalFrameSegment();
                                        newStud.UID = avert.CreatedSegment.UID;
                                        if (returnCreatedSegment)
                                        {
                                            newStud.ProfileCurve = avert.CreatedSegment.ProfileCurve;
                                        }
                                        return newStud;
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }
            }
            catch
            {
                // ignored
            }
            return newStud;
        }
        /// <summary>
        /// The scan runs only when the Horizontal list is non-null, and it then iterates
        /// GetAllHorizontal(). A hit returns a new segment holding only the UID.
        /// </summary>
        private static VerticalFrameSegment SearchAdditionalHorizontalStud(this TotalFrame frame, string uid)
        {
            VerticalFrameSegment newStud = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(uid))
                    if (frame.AdditionalElementsManager?.Horizontal != null)
                        foreach (var avert in frame.AdditionalElementsManager.GetAllHorizontal())
                            try
                            {
                                if (avert.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                                {
                                    newStud = new VerticalFrameSegment();
                                    newStud.UID = avert.CreatedSegment.UID;
                                    return newStud;
                                }
                            }
                            catch
                            {
                                // ignored
                            }
            }
            catch
            {
                // ignored
            }
            return newStud;
        }


        /// <summary>
        /// Checks copied frame elements before added external elements; both are searched with the
        /// same repository-based overload.
        /// </summary>
        private static VerticalFrameSegment SearchAddedExternalFreeStud(this TotalFrame frame, string uid)
        {
            VerticalFrameSegment foundStud = null;
            try
            {
                if (string.IsNullOrWhiteSpace(uid)) return foundStud;
                if (frame.ExternalAdditionalFrameElements == null) return null;
                var foundStud1 = frame.SearchAddedExternalFreeStud(uid,
                    frame.ExternalAdditionalFrameElements.CopiedFrameElements);
                if (foundStud1 != null) return foundStud1;

                var foundStud2 = frame.SearchAddedExternalFreeStud(uid,
                    frame.ExternalAdditionalFrameElements.AddedExternalFrameElements);
                if (foundStud2 != null) return foundStud2;
            }
            catch
            {
                // ignored
            }

            return foundStud;
        }

        /// <summary>
        /// Tests each element's FrameElement directly rather than a profile curve's manager. The
        /// loop has no early exit, so when several elements hold the id the last one's UID is
        /// returned. An exception while enumerating ends the scan and keeps any match already
        /// found.
        /// </summary>
        public static VerticalFrameSegment SearchAddedExternalFreeStud(this TotalFrame frame, string uid, CopiedFrameElementsRepository copiedFrameElementsRepository)
        {
            VerticalFrameSegment foundStud = null;
            if (copiedFrameElementsRepository != null)
            {
                try
                {
                    foreach (var ad in copiedFrameElementsRepository.CopiedFrameElements)

                        try
                        {
                            if (ad.FrameElement.IsBeamPresent(uid))
                            {
                                foundStud = new VerticalFrameSegment() {UID = ad.FrameElement.UID};
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                }
                catch
                {
                    // ignored
                }
            }

            return foundStud;
        }



        /// <summary>
        /// Scans SideSegments in order and returns the stored segment itself.
        /// FindVerticalSegmentByBeamUid relies on this: it casts the result to EndFrameSegment to
        /// read its connection config. A blank id returns null, and any segment that throws is
        /// skipped.
        /// </summary>
        public static VerticalFrameSegment SearchWallEndStudByBeamUid(this TotalFrame frame, string beamUid)
        {
            VerticalFrameSegment foundStud = null;
            try
            {
                if (string.IsNullOrWhiteSpace(beamUid)) return foundStud;
                if (frame.SideSegments == null) return null;

                foreach (var stud in frame.SideSegments)
                    try
                    {

                        if (stud.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid))
                        {
                            foundStud = stud;
                            return foundStud;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
            }
            catch
            {
                // ignored
            }

            return foundStud;
        }
    }
}
