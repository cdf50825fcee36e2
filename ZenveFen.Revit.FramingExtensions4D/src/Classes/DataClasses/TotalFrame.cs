/*
 * Holds one layer's frame as a set of parts and answers lookups over them. Each plate profile is
 * split into a left and a right group; JoinGroups merges a pair and skips nulls, and NextInProfile
 * puts them in order from end to end. Nogging managers are kept both in lists and in single
 * properties, and GetNoggingManagers merges them without repeats. The beam getters turn segments
 * and managers into family instances of the given document. FindPropertiesOfType walks the whole
 * object graph by reflection, entering only ZenveFen types and visiting each object once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The frame of one layer of a framing host: the layer and its settings, the wall ends, the
    /// verticals, the top and bottom profiles with their plates, the openings, and the managers of
    /// noggings, braces, details and added elements. Each part is stored on the host under its own
    /// name (TotalFrameUtils.ReadLayerFrame reads them back).
    /// </summary>
    public partial class TotalFrame
    {
        /// <summary>
        /// A new frame has empty part lists and groups, while the layer, settings and managers stay
        /// null until they are set or an Init…IfEmpty method fills them.
        /// </summary>
        public TotalFrame()
        {
        }

        /// <summary>The layer of the host that this frame frames.</summary>
        public HostObjectLayerForConfig LayerInfo { get; set; }

        public CommonFrameInfo CommonWallFrameInfo { get; set; }

        /// <summary>The configuration the frame was made with.</summary>
        public DefaultFrameInfo DefaultFrameInfo { get; set; }

        public FrameDetailsIdentity FrameDetailsId { get; set; }

        /// <summary>The frame's two ends, left and right.</summary>
        public List<EndFrameSegment> SideSegments { get; set; } = new List<EndFrameSegment>();

        /// <summary>The studs between the ends, in groups.</summary>
        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get; set; } = new List<VerticalFrameSegmentGroup>();

        public MiddleStudBlockManager MiddleStudManager { get; set; }

        public LeftProfileSegmentGroup<TopProfileSegment> TopLeftProfileSegmentGroup { get; set; } = new LeftProfileSegmentGroup<TopProfileSegment>();

        public RightProfileSegmentGroup<TopProfileSegment> TopRightProfileSegmentGroup { get; set; } = new RightProfileSegmentGroup<TopProfileSegment>();

        public LeftProfileSegmentGroup<BottomProfileSegment> BottomLeftProfileSegmentGroup { get; set; } = new LeftProfileSegmentGroup<BottomProfileSegment>();

        public RightProfileSegmentGroup<BottomProfileSegment> BottomRightProfileSegmentGroup { get; set; } = new RightProfileSegmentGroup<BottomProfileSegment>();

        public List<TopProfileNode> TopProfileNodes { get; set; } = new List<TopProfileNode>();

        public List<BottomProfileNode> BottomProfileNodes { get; set; } = new List<BottomProfileNode>();

        /// <summary>The plates laid under the bottom plates.</summary>
        public BottomProfileModelBase BottomPad { get; set; } = new BottomProfileModelBase();

        /// <summary>The plates laid over the top plates.</summary>
        public TopProfileModelBase TopCover { get; set; } = new TopProfileModelBase();

        public List<FrameOpening> FrameOpenings { get; set; } = new List<FrameOpening>();

        public TJoinManager TJoinsManger { get; set; } = new TJoinManager();

        public NoggingManagers NoggingManagers { get; set; }

        public NoggingManagers VerticalNoggingManagers { get; set; }

        public NoggingManagers CutOpeningNoggingManagers { get; set; }

        // The single nogging managers of frames stored before the nogging managers lists.
        public NoggingsManager NoggingManager { get; set; }
        public NoggingsManager NoggingManager2 { get; set; }
        public NoggingsManager NoggingManager3 { get; set; }
        public NoggingsManager NoggingManager4 { get; set; }
        public NoggingsManager NoggingManager5 { get; set; }
        public NoggingsManager NoggingManager6 { get; set; }
        public NoggingsManager NoggingManager7 { get; set; }
        public NoggingsManager NoggingManager8 { get; set; }

        public NoggingsManager VerticalNoggingManager { get; set; }

        public NoggingsManager VerticalFreeNoggingManager { get; set; }

        public NoggingsManager CutOpeningsManager { get; set; }

        public VerticalHolesManager VerticalHoleManager { get; set; }

        public VerticalHolesManager DetailsOnStudsJoistsManager { get; set; }

        public VerticalHolesManager DetailsOnHorizontalManager { get; set; }

        public AdditionalDetailsManager AdditionalDetailsManager { get; set; }

        public AdditionalElementManager AdditionalElementsManager { get; set; }

        public BracingManager BracingManager { get; set; }

        public BraceGroupManager BracingGroupManager { get; set; }

        public FrameSplits SplitsOfFrame { get; set; } = new FrameSplits();

        public FrameDataExtension ExternalAdditionalFrameElements { get; set; } = new FrameDataExtension();

        /// <summary>
        /// Returns the property as it is, which may be null.
        /// </summary>
        public DefaultFrameInfo GetDefaultFrameInfo() => DefaultFrameInfo;

        /// <summary>What a new member of the frame is made with: its justification and the kind of frame.</summary>
        public class CreateBeamSettings
        {
            /// <summary>
            /// Members are centred unless the tool settings ask otherwise.
            /// </summary>
            public ZJustification ZJusztification { get; set; } = ZJustification.Center;

            public DefaultConfig.Config.ConfigurationType FrameType { get; set; }
        }

        /// <summary>The settings of the members the frame makes: the justification its tool settings ask for.</summary>
        public CreateBeamSettings GetCreateBeamData()
        {
            // Any missing link, from the common info to the tool settings, gives Center.
            BeamZJustification justification = CommonWallFrameInfo?.ToolsSettings?.ZJustification ?? BeamZJustification.Center;
            // The justification is converted by name: the BeamZJustification value's name is
            // parsed as a ZJustification, and Enum.Parse throws if that name is not a
            // ZJustification member.
            return new CreateBeamSettings
            {
                ZJusztification = (ZJustification)Enum.Parse(typeof(ZJustification), justification.ToString()),
                FrameType = this.GetConfigurationType(),
            };
        }

        /// <summary>
        /// Without layer info the width is 0.
        /// </summary>
        public double GetCurrentLayerWidth() => LayerInfo?.GetCurrentLayerWidth() ?? 0;

        #region Ends and openings

        /// <summary>
        /// Returns the first end marked Left; a null list or no such end gives null, and null
        /// entries are skipped.
        /// </summary>
        public EndFrameSegment GetLeftEndFrameSegment() => SideSegments?.FirstOrDefault(x => x?.Side == FrameSide.Left);

        public EndFrameSegment GetRightEndFrameSegment() => SideSegments?.FirstOrDefault(x => x?.Side == FrameSide.Right);

        /// <summary>The wall end that carries the beam with the uid, and the beam's place among the end's beams.</summary>
        public EndFrameSegment FindEndSegmentByStud(string studUid, out int index)
        {
            // index stays -1 unless a beam is found.
            index = -1;
            foreach (EndFrameSegment segment in SideSegments ?? new List<EndFrameSegment>())
            {
                var framingBeams = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
                if (framingBeams == null)
                {
                    continue;
                }
                // The index is the beam's place in that end's framing beams list, not across all
                // ends.
                index = framingBeams.FindIndex(x => x != null && x.IsBeamPresent(studUid));
                if (index >= 0)
                {
                    return segment;
                }
            }
            // Whenever null is returned, index is -1.
            index = -1;
            return null;
        }

        public TJoinInfo FindTJoinByStud(string studUid)
        {
            // Returns the first T join whose centre segment carries the beam; comparing to true
            // turns a broken null chain into no match.
            return TJoinsManger?.TJoins?.FirstOrDefault(x =>
                x?.CenterSegment?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(studUid) == true);
        }

        public bool HasFrameOpenings() => FrameOpenings != null && FrameOpenings.Count > 0;

        /// <summary>The openings one by one: a joined opening gives the openings it joins.</summary>
        public List<FrameOpening> GetSingleFrameOpenings()
        {
            // Null openings are skipped, and each opening adds the openings it stands for, so the
            // result can be longer than FrameOpenings.
            return (FrameOpenings ?? new List<FrameOpening>()).Where(x => x != null)
                .SelectMany(x => x.GetSingleFrameOpenings(false)).ToList();
        }

        #endregion

        #region Profiles

        public List<TopProfileSegment> GetTopPlateSegments()
        {
            // Lists the left group and then the right group as stored, without nulls; this is not
            // profile order, which NextInProfile gives.
            return JoinGroups(TopLeftProfileSegmentGroup?.Segments, TopRightProfileSegmentGroup?.Segments);
        }

        /// <summary>The bottom plate segments; with includeUnCut, the whole plates that openings cut them from too.</summary>
        public List<ProfileSegment> GetBottomPlateSegments(bool includeUnCut)
        {
            // The segments are cast to the base type so that the whole plates, which are plain
            // ProfileSegments, can be added to the same list.
            var result = JoinGroups(BottomLeftProfileSegmentGroup?.Segments, BottomRightProfileSegmentGroup?.Segments)
                .Cast<ProfileSegment>().ToList();
            if (includeUnCut)
            {
                // The whole plates come after the cut pieces, so a cut plate and the plate it was
                // cut from both appear.
                result.AddRange(GetBottomPlateUnCutSegments());
            }
            return result;
        }

        /// <summary>The whole bottom plates that openings cut the bottom segments from.</summary>
        public List<ProfileSegment> GetBottomPlateUnCutSegments()
        {
            return GetUnCut(JoinGroups(BottomLeftProfileSegmentGroup?.Segments, BottomRightProfileSegmentGroup?.Segments));
        }

        public List<ProfileSegment> GetBottomPadUnCutSegments()
        {
            return GetUnCut(JoinGroups(BottomPad?.LeftSegmentGroup?.Segments, BottomPad?.RightSegmentGroup?.Segments));
        }

        /// <summary>A top or bottom plate segment, by its uid.</summary>
        public ProfileSegment SearchTopBottomSegment(string uid)
        {
            // A null or empty uid returns null without searching.
            if (string.IsNullOrEmpty(uid))
            {
                return null;
            }
            // Top plates are searched before bottom plates, and the bottom search includes whole
            // plates, so a uid that only a whole plate has is still found.
            return (ProfileSegment)GetTopPlateSegments().FirstOrDefault(x => x.UID == uid) ??
                   GetBottomPlateSegments(true).FirstOrDefault(x => x.UID == uid);
        }

        /// <summary>The uid of the top segment that follows uid along the profile, from the left end to the right end.</summary>
        public string SearchNextTopProfileSegment(string uid)
        {
            return NextInProfile(TopLeftProfileSegmentGroup?.Segments, TopRightProfileSegmentGroup?.Segments, uid);
        }

        /// <summary>
        /// Works like SearchNextTopProfileSegment for the bottom plates.
        /// </summary>
        public string SearchNextBottomProfileSegment(string uid)
        {
            return NextInProfile(BottomLeftProfileSegmentGroup?.Segments, BottomRightProfileSegmentGroup?.Segments, uid);
        }

        /// <summary>The frame's top plates as a profile model; the model holds the frame's own lists.</summary>
        public TopProfileModel GetCurrentTopPlatesProfileModel()
        {
            return new TopProfileModel
            {
                LeftSegmentGroup = TopLeftProfileSegmentGroup,
                RightSegmentGroup = TopRightProfileSegmentGroup,
                ProfileNodes = TopProfileNodes,
            };
        }

        /// <summary>
        /// Like the top model, this one holds the frame's own bottom groups and nodes, so changes
        /// made through it change the frame.
        /// </summary>
        public BottomProfileModel GetCurrentBottomPlatesBottomProfileModel()
        {
            return new BottomProfileModel
            {
                LeftSegmentGroup = BottomLeftProfileSegmentGroup,
                RightSegmentGroup = BottomRightProfileSegmentGroup,
                ProfileNodes = BottomProfileNodes,
            };
        }

        public TopProfileModel GetCurrentTopCoverProfileModel()
        {
            // A missing cover is created first, so the model always shares the frame's own cover
            // groups; it gets no profile nodes.
            if (TopCover == null)
            {
                TopCover = new TopProfileModelBase();
            }
            return new TopProfileModel
            {
                LeftSegmentGroup = TopCover.LeftSegmentGroup,
                RightSegmentGroup = TopCover.RightSegmentGroup,
            };
        }

        public BottomProfileModel GetCurrentBottomPadProfileModel()
        {
            // A missing pad is created first so the model shares the frame's own pad groups; it
            // gets no profile nodes.
            if (BottomPad == null)
            {
                BottomPad = new BottomProfileModelBase();
            }
            return new BottomProfileModel
            {
                LeftSegmentGroup = BottomPad.LeftSegmentGroup,
                RightSegmentGroup = BottomPad.RightSegmentGroup,
            };
        }

        private static List<T> JoinGroups<T>(List<T> left, List<T> right)
        {
            var result = new List<T>();
            if (left != null)
            {
                result.AddRange(left.Where(x => x != null));
            }
            if (right != null)
            {
                result.AddRange(right.Where(x => x != null));
            }
            return result;
        }

        /// <summary>
        /// A whole plate shared by several cut pieces is listed once, and pieces with no whole
        /// plate add nothing.
        /// </summary>
        private static List<ProfileSegment> GetUnCut<T>(List<T> segments) where T : ProfileSegment
        {
            return segments.Select(x => x.UnCutSegment).Where(x => x != null).Distinct().ToList();
        }

        /// <summary>
        /// The left group runs from the frame's left end inwards and the right group from the
        /// right end inwards, so the profile in order is the left group followed by the right
        /// group reversed.
        /// </summary>
        private static string NextInProfile<T>(List<T> left, List<T> right, string uid) where T : ProfileSegment
        {
            // For example, a left group [L1, L2] and a right group [R1, R2] give L1, L2, R2, R1:
            // the segment after L2 is R2, and the last one, R1, has no next and gives null. An
            // unknown uid also gives null.
            var ordered = JoinGroups(left, null);
            ordered.AddRange(JoinGroups(right, null).AsEnumerable().Reverse());
            int index = ordered.FindIndex(x => x.UID == uid);
            return index >= 0 && index + 1 < ordered.Count ? ordered[index + 1].UID : null;
        }

        #endregion

        #region Managers

        /// <summary>
        /// The nogging managers of the frame: horizontal noggings, vertical free noggings,
        /// noggings through cut openings and vertical noggings, as the flags ask.
        /// </summary>
        public List<NoggingsManager> GetNoggingManagers(bool horizontal = true, bool verticalFree = true, bool cutOpenings = true, bool vertical = true)
        {
            // Managers come out in a fixed order: the horizontal lists, then the single horizontal
            // managers, vertical free, cut openings and vertical last.
            var result = new List<NoggingsManager>();
            if (horizontal)
            {
                AddManagers(result, NoggingManagers);
                AddManagers(result, NoggingManager, NoggingManager2, NoggingManager3, NoggingManager4,
                    NoggingManager5, NoggingManager6, NoggingManager7, NoggingManager8);
            }
            if (verticalFree)
            {
                AddManagers(result, VerticalFreeNoggingManager);
            }
            if (cutOpenings)
            {
                AddManagers(result, CutOpeningNoggingManagers);
                AddManagers(result, CutOpeningsManager);
            }
            if (vertical)
            {
                AddManagers(result, VerticalNoggingManagers);
                AddManagers(result, VerticalNoggingManager);
            }
            return result;
        }

        private static void AddManagers(List<NoggingsManager> result, NoggingManagers managers)
        {
            if (managers?.Managers != null)
            {
                AddManagers(result, managers.Managers.ToArray());
            }
        }

        private static void AddManagers(List<NoggingsManager> result, params NoggingsManager[] managers)
        {
            // Nulls and managers already added are skipped, so a manager held both in a list and
            // in a single property appears once; Contains compares with Equals.
            result.AddRange(managers.Where(x => x != null && !result.Contains(x)));
        }

        public void InitAdditionalManagerIfEmpty()
        {
            // An existing manager is kept; only a missing one is replaced by an empty manager.
            if (AdditionalElementsManager == null)
            {
                AdditionalElementsManager = new AdditionalElementManager();
            }
        }

        /// <summary>Gives the frame a bracing manager with the configuration's brace settings when it has none.</summary>
        public void InitBracingManagerIfEmpty(DefaultFrameInfo defaultSettings)
        {
            if (BracingManager == null)
            {
                // The brace settings are taken from defaultSettings as they are; with no
                // defaultSettings both stay null. An existing manager is left as it is.
                BracingManager = new BracingManager
                {
                    BracingSettings = defaultSettings?.DefaultBracingInfo,
                    CornerBracingSettings = defaultSettings?.DefaultCornerBracingInfo,
                };
            }
        }

        public void InitBracingGroupManagerIfEmpty(DefaultFrameInfo defaultSettings)
        {
            if (BracingGroupManager == null)
            {
                // Only a missing manager is created, with the group settings of defaultSettings,
                // or null settings when there are none.
                BracingGroupManager = new BraceGroupManager { Settings = defaultSettings?.DefaultBracingGroupSettings };
            }
        }

        #endregion

        #region Beams

        public List<FamilyInstance> GetAllTopPlateBeams(Document doc, bool includeSplittedBeams = false)
        {
            // includeSplittedBeams is passed to each curve; segments without a curve add nothing.
            return GetTopPlateSegments().SelectMany(x => x.ProfileCurve?.GetAllBeams(doc, includeSplittedBeams) ?? new List<FamilyInstance>()).ToList();
        }

        public List<FamilyInstance> GetAllBottomPlateBeams(Document doc, bool includeSplittedBeams = false)
        {
            // Whole plates are left out, so only the cut pieces' beams are returned.
            return GetBottomPlateSegments(false).SelectMany(x => x.ProfileCurve?.GetAllBeams(doc, includeSplittedBeams) ?? new List<FamilyInstance>()).ToList();
        }

        public List<FamilyInstance> GetAllTopBottomPlateBeams(Document doc)
        {
            // Top beams come first, then bottom beams, both with their split parts.
            var result = GetAllTopPlateBeams(doc, true);
            result.AddRange(GetAllBottomPlateBeams(doc, true));
            return result;
        }

        public List<FamilyInstance> GetAllSideSegmentsBeams(Document doc)
        {
            // Null ends are skipped; each end gives all of its beams.
            return (SideSegments ?? new List<EndFrameSegment>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>The studs of the wall ends and of the T joins that other walls make with this frame.</summary>
        public List<FamilyInstance> GetWallEndBeams(Document doc)
        {
            var result = GetAllSideSegmentsBeams(doc);
            if (TJoinsManger != null)
            {
                result.AddRange(TJoinsManger.GetAllBeams(doc));
            }
            return result;
        }

        public List<FamilyInstance> GetBracingBeams(Document doc)
        {
            // Each brace gives its beams with their split parts; a missing manager, brace list or
            // curve adds nothing.
            return (BracingManager?.Braces ?? new List<DiagonalFrameSegment>()).Where(x => x != null)
                .SelectMany(x => x.ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>()).ToList();
        }

        public List<FamilyInstance> GetCutOpeningNoggingBeams(Document doc)
        {
            // The flags pick only the cut-opening managers, from both the list and the single
            // property.
            return GetNoggingManagers(false, false, true, false).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        public List<FamilyInstance> GetHorizontalNoggingBeams(Document doc)
        {
            // Only the horizontal managers are used: the list together with NoggingManager to
            // NoggingManager8.
            return GetNoggingManagers(true, false, false, false).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>The nogging pieces of the frame's nogging managers; with studType, only those of managers of that type.</summary>
        public List<HorizontalFrameSegment> GetAllNoggingSegments(Mark.StudType? studType = null)
        {
            // With no studType, every manager counts; with one, managers whose settings are
            // missing do not match and are left out.
            return GetNoggingManagers()
                .Where(x => studType == null || x.Settings?.Settings?.StudsType == studType)
                .SelectMany(x => x.GetAllSegments()).ToList();
        }

        /// <summary>The ridge studs under the nodes of the top and bottom profiles, of the ridge type asked (Any for all).</summary>
        public List<FamilyInstance> GetAllRidgeBeams(Document doc, TotalFrame frame, RidgeType ridgeType)
        {
            // The nodes are read from the frame passed in when it is not null, otherwise from this
            // frame.
            var nodes = new List<ProfileNode>();
            nodes.AddRange((frame ?? this).TopProfileNodes ?? new List<TopProfileNode>());
            nodes.AddRange((frame ?? this).BottomProfileNodes ?? new List<BottomProfileNode>());
            return nodes.Where(x => x?.Ridge != null && IsRidgeOfType(x.Ridge.RidgeType, ridgeType))
                .SelectMany(x => x.Ridge.GetAllBeams(doc)).ToList();
        }

        /// <summary>
        /// Any matches every ridge; NonSteeped also matches its top and bottom forms;
        /// SteepedBottomOrTopRidge matches the steeped top, the steeped bottom and itself; any
        /// other type must match exactly.
        /// </summary>
        private static bool IsRidgeOfType(RidgeType ridgeType, RidgeType wanted)
        {
            switch (wanted)
            {
                case RidgeType.Any:
                    return true;
                case RidgeType.NonSteeped:
                    return ridgeType == RidgeType.NonSteeped || ridgeType == RidgeType.NonSteepedTop || ridgeType == RidgeType.NonSteepedBottom;
                case RidgeType.SteepedBottomOrTopRidge:
                    return ridgeType == RidgeType.SteepedTopRidge || ridgeType == RidgeType.SteepedBottomRidge || ridgeType == RidgeType.SteepedBottomOrTopRidge;
                default:
                    return ridgeType == wanted;
            }
        }

        /// <summary>Beams of a top profile group in rows: the plates of each segment by their row tag, first row first.</summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetTopProfileBeamsInRows(Document doc)
        {
            return GetBeamsInRows(doc, GetTopPlateSegments());
        }

        public List<Tuple<int, List<List<FamilyInstance>>>> GetBottomProfileBeamsInRows(Document doc)
        {
            return GetBeamsInRows(doc, GetBottomPlateSegments(false));
        }

        public List<Tuple<int, List<List<FamilyInstance>>>> GetTopCoverBeamsInRows(Document doc)
        {
            return GetBeamsInRows(doc, JoinGroups(TopCover?.LeftSegmentGroup?.Segments, TopCover?.RightSegmentGroup?.Segments));
        }

        public List<Tuple<int, List<List<FamilyInstance>>>> GetBottomPadBeamsInRows(Document doc)
        {
            return GetBeamsInRows(doc, JoinGroups(BottomPad?.LeftSegmentGroup?.Segments, BottomPad?.RightSegmentGroup?.Segments));
        }

        /// <summary>
        /// For each row (by the plates' index on their segment, or their "Row" tag) the beams of
        /// that row, one list per segment in profile order.
        /// </summary>
        private static List<Tuple<int, List<List<FamilyInstance>>>> GetBeamsInRows<T>(Document doc, List<T> segments) where T : ProfileSegment
        {
            // A sorted map, so rows come out in ascending order whatever order the segments give
            // them.
            var rows = new SortedDictionary<int, List<List<FamilyInstance>>>();
            foreach (T segment in segments)
            {
                var framingBeams = segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
                if (framingBeams == null)
                {
                    continue;
                }
                for (int i = 0; i < framingBeams.Count; i++)
                {
                    FramingBeam framingBeam = framingBeams[i];
                    if (framingBeam == null)
                    {
                        continue;
                    }
                    // By default a plate's row is its place in its segment's framing beams list,
                    // counting from 0.
                    int row = i;
                    // A row beam's tag is parsed after its first three characters: a tag "Row2"
                    // gives 2, stored as row 1 because tagged rows count from 1. If the rest does
                    // not parse, the list position is kept.
                    if (framingBeam.IsRowBeam() && int.TryParse(framingBeam.Tag.Substring(3), out int taggedRow))
                    {
                        row = taggedRow - 1;
                    }
                    if (!rows.TryGetValue(row, out var beamsOfRow))
                    {
                        rows[row] = beamsOfRow = new List<List<FamilyInstance>>();
                    }
                    // Each plate adds one list, the beam and its split parts, to its row, so a row
                    // holds one list per plate in segment order.
                    beamsOfRow.Add(framingBeam.GetBeamAndSplittedBeams(doc, true));
                }
            }
            return rows.Select(x => Tuple.Create(x.Key, x.Value)).ToList();
        }

        #endregion

        /// <summary>
        /// Every object of type T that the frame's data holds, found by walking its public
        /// properties, lists and fields; each object is visited once.
        /// </summary>
        public List<T> FindPropertiesOfType<T>() where T : class
        {
            var result = new List<T>();
            // Objects are tracked by identity rather than by Equals, so two equal but separate
            // objects are both walked and a cycle of references stops at the first repeat.
            var visited = new HashSet<object>(ReferenceComparer.Instance);
            Collect(this, result, visited);
            return result;
        }

        private static void Collect<T>(object item, List<T> result, HashSet<object> visited) where T : class
        {
            // Nulls, strings, primitives and enums are leaves; an object already visited returns
            // at once, which ends cycles.
            if (item == null || item is string || item.GetType().IsPrimitive || item.GetType().IsEnum || !visited.Add(item))
            {
                return;
            }
            // The type test comes before the Revit stop below, so Revit elements and geometry can
            // themselves be collected.
            if (item is T found)
            {
                result.Add(found);
            }
            // Revit elements, geometry, points and documents are never walked into.
            if (item is Element || item is GeometryObject || item is XYZ || item is Document)
            {
                return;
            }
            // A collection is walked through its items only; its own properties are not read.
            if (item is IEnumerable enumerable)
            {
                foreach (object child in enumerable)
                {
                    Collect(child, result, visited);
                }
                return;
            }
            Type type = item.GetType();
            // Types outside the ZenveFen namespaces are not walked, so library objects end the
            // search.
            if (type.Namespace == null || !type.Namespace.StartsWith("ZenveFen"))
            {
                return;
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers and properties without a getter are skipped.
                if (property.GetIndexParameters().Length > 0 || !property.CanRead)
                {
                    continue;
                }
                object value;
                try
                {
                    value = property.GetValue(item);
                }
                catch
                {
                    // A getter that throws skips that property and the walk goes on.
                    continue;
                }
                Collect(value, result, visited);
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Public fields are walked as well as properties; unlike properties, reading them
                // is not guarded by a try.
                Collect(field.GetValue(item), result, visited);
            }
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            /// <summary>
            /// The new keyword hides the static object.Equals; this method implements the interface
            /// and compares by reference.
            /// </summary>
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            /// <summary>
            /// Gives the identity hash, ignoring any GetHashCode override, to match the reference
            /// comparison above.
            /// </summary>
            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
