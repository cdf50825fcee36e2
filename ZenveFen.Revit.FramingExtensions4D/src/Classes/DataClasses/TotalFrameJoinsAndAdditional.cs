/*
 * Builds and looks up parts of the frame that sit beside its main members: the T-joins where other
 * walls meet it, the added element that owns a given member, and the lying members with their
 * lines and segment UIDs. The lookups read members from the Document on each call and treat
 * missing managers and lists as empty, while AddTJoin creates the manager it needs.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// The frame's T-join with the wall: the one it has, or a new one of the frame's T-join type
        /// and T connection, standing at the point over the height of the layer's profile.
        /// </summary>
        public TJoinInfo AddTJoin(FramingHost framingHost, Wall connectingWall, XYZ tPoint, WallAndInteger wai, HostObjectProfileInLayer currentWallProfile)
        {
            // The manager and its list are created on first use, so a new frame can take its first
            // T-join.
            if (TJoinsManger == null)
            {
                TJoinsManger = new TJoinManager();
            }
            if (TJoinsManger.TJoins == null)
            {
                TJoinsManger.TJoins = new List<TJoinInfo>();
            }
            // One T-join is kept per connecting wall, matched by the wall's UniqueId; a later call
            // for the same wall returns the stored join unchanged, whatever point or profile it is
            // given.
            var tJoin = TJoinsManger.TJoins.FirstOrDefault(x => x.ConnectorWallUID == connectingWall.UniqueId);
            if (tJoin != null)
            {
                return tJoin;
            }

            // The fallback centre line runs 10 units straight up from tPoint.
            Line centre = LineUtils.NewLineBound(tPoint, tPoint + XYZ.BasisZ * 10);
            try
            {
                // The layer profile is intersected along a vertical through tPoint; when both ends
                // are found they replace the fallback, and any failure in this step, a missing
                // profile included, keeps the fallback.
                new ProfileIntersectionProvider(currentWallProfile.Profile, currentWallProfile.ProfilePlane)
                    .ProvideIntersection(framingHost.Document, tPoint, XYZ.BasisZ, out XYZ start, out XYZ end);
                if (start != null && end != null)
                {
                    centre = LineUtils.NewLineBound(start, end);
                }
            }
            catch
            {
            }

            // The join type comes from the default frame info, and the new join is stored so that
            // later calls for this wall find it.
            tJoin = new TJoinInfo
            {
                CenterSegment = new VerticalFrameSegment(centre),
                ConnectorWallUID = connectingWall.UniqueId,
                JoinType = GetDefaultFrameInfo().DefaultWallFrame.TJoinType,
            };
            TJoinsManger.TJoins.Add(tJoin);
            return tJoin;
        }

        /// <summary>The added element (horizontal, upright, support stud or block) whose members hold the beam, and its kind; null when none does.</summary>
        public object FindAdditionalElementByStud(string studUid, out AdditionalElementType type)
        {
            // type is set to Vertical even when nothing is found, so callers must test the
            // returned object for null, not the type.
            type = AdditionalElementType.Vertical;
            var manager = AdditionalElementsManager;
            if (manager == null || string.IsNullOrEmpty(studUid))
            {
                return null;
            }
            bool Holds(ProfileCurve curve) => curve?.FramingBeamsMngr?.IsBeamPresent(studUid) == true;

            // The search runs horizontal, support studs, upright, then blocks, and the first owner
            // found wins; support studs come before the upright list, so a member held in both is
            // reported as a support stud.
            object found = manager.GetAllHorizontal().FirstOrDefault(x => Holds(x.CreatedSegment?.ProfileCurve));
            if (found != null)
            {
                type = AdditionalElementType.Horizontal;
                return found;
            }
            found = (manager.VerticalSupportStuds ?? new List<AdditionalVerticalAdditionalStudCreateData>()).FirstOrDefault(x => Holds(x?.CreatedSegment?.ProfileCurve));
            if (found != null)
            {
                type = AdditionalElementType.SupportStudVertical;
                return found;
            }
            found = (manager.Vertical ?? new List<AdditionalVerticalCreateData>()).FirstOrDefault(x => Holds(x?.CreatedSegment?.ProfileCurve));
            if (found != null)
            {
                type = AdditionalElementType.Vertical;
                return found;
            }
            found = manager.AdditionalVerticalBlocksManager?.Blocks?.FirstOrDefault(x => Holds(x?.CreatedSegment?.ProfileCurve));
            if (found != null)
            {
                type = AdditionalElementType.VerticalBlock;
            }
            return found;
        }

        /// <summary>
        /// The frame's lying members with their lines, segments and kinds: plates with their
        /// covers and pads, headers and sills, noggings and the horizontal elements added.
        /// </summary>
        public List<LineBeamAndSegmentUID> GetHorizontalLinesAndBeams(Document doc)
        {
            // By default it returns plates, openings, and noggings with the added horizontals, but
            // no braces.
            return GetHorizontalLinesAndBeams(doc, true, true, false, true);
        }

        /// <summary>
        /// The frame's lying members of the kinds asked for, with their lines, segments and kinds:
        /// the plates with their covers and pads, the headers and sills of the openings, the
        /// braces, and the noggings with the horizontal elements added.
        /// </summary>
        public List<LineBeamAndSegmentUID> GetHorizontalLinesAndBeams(Document doc, bool plates, bool openings, bool braces, bool noggings)
        {
            var result = new List<LineBeamAndSegmentUID>();
            // Members whose location gives no line are skipped.
            void Add(string uid, IEnumerable<FamilyInstance> beams, StudType type)
            {
                foreach (var beam in beams ?? Enumerable.Empty<FamilyInstance>())
                {
                    Line line = beam?.GetLocationCurveLineAsCopy();
                    if (line != null)
                    {
                        result.Add(new LineBeamAndSegmentUID(line, uid, beam, type));
                    }
                }
            }

            if (plates)
            {
                GetTopPlateSegments().ForEach(x => Add(x.UID, x.GetAllBeams(doc), StudType.TopStud));
                GetBottomPlateSegments(false).ForEach(x => Add(x.UID, x.GetAllBeams(doc), StudType.BottomStud));
                JoinGroups(TopCover?.LeftSegmentGroup?.Segments, TopCover?.RightSegmentGroup?.Segments).ForEach(x => Add(x.UID, x.GetAllBeams(doc), StudType.TopCover));
                JoinGroups(BottomPad?.LeftSegmentGroup?.Segments, BottomPad?.RightSegmentGroup?.Segments).ForEach(x => Add(x.UID, x.GetAllBeams(doc), StudType.BottomPad));
            }
            if (openings)
            {
                foreach (var opening in (FrameOpenings ?? new List<Opening.FrameOpening>()).Where(x => x != null))
                {
                    // Each opening member carries the UID of its header's top segment or its
                    // sill's bottom segment; when that part is missing the UID is null, but the
                    // members are still listed.
                    Add(opening.OpeningHeader?.TopSegment?.UID, opening.GetHeaderBeams(doc), StudType.HeaderStud);
                    Add(opening.TopSupportHeader?.TopSegment?.UID, opening.GetTopSupportHeaderBeams(doc), StudType.TopSupportHeaderStud);
                    Add(opening.OpeningSill?.BottomSegment?.UID, opening.GetSillBeams(doc), StudType.SillStud);
                }
            }
            if (braces)
            {
                // Braces are listed with no segment UID.
                Add(null, GetBracingBeams(doc), StudType.BracingStud);
            }
            if (noggings)
            {
                foreach (var nogging in GetNoggingManagers())
                {
                    // A nogging's kind comes from its settings, or NoggingStud when none is set,
                    // so a nogging manager's members can be listed under another kind.
                    var type = nogging.Settings?.Settings?.StudsType ?? StudType.NoggingStud;
                    nogging.GetAllSegments().ForEach(x => Add(x.UID, x.ProfileCurve?.GetAllBeams(doc, true), type));
                }
                (AdditionalElementsManager?.GetAllHorizontal() ?? new List<AdditionalElementCreateData>())
                    .ForEach(x => Add(x.CreatedSegment?.UID, x.GetAllBeams(doc), StudType.HorAdditionalElementStud));
            }
            return result;
        }
    }
}
