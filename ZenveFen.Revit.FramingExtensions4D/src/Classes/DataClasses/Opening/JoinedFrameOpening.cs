using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Openings framed together: their openings from left to right, the gaps between them (the
    /// in-betweens, the first and last being the outer sides), the headers, top support headers
    /// and sills shared between them, the trimmers and kings of the outer sides, the trimmers of
    /// each gap, and the top and bottom trimmers and cripples.
    /// </summary>
    public class JoinedFrameOpening
    {
        public JoinedFrameOpening()
        {
        }

        public string OpeningUid { get; set; } = Guid.NewGuid().ToString();

        public List<FrameOpening> OpeningsInJoin { get; set; } = new List<FrameOpening>();

        /// <summary>The openings are joined by the link of the host wall (their settings taken from the openings).</summary>
        public bool UpdateOpeningByWallLink { get; set; }

        public JoinedOpeningInBetweens InBetweens { get; set; }

        public SharedHeaders HeaderPool { get; set; }

        public SharedHeaders TopSupportPool { get; set; }

        public SharedSills SillPool { get; set; }

        public MainTrimmerStudManager LeftTrimmerManager { get; set; }

        public MainTrimmerStudManager RightTrimmerManager { get; set; }

        public KingStudManagerWithCustomBlock LeftKingManager { get; set; }

        public KingStudManagerWithCustomBlock RightKingManager { get; set; }

        /// <summary>The trimmers of the gaps between the openings, the gap after the first opening first.</summary>
        public List<InBetweenTrimmers> OtherTrimmerManagers { get; set; } = new List<InBetweenTrimmers>();

        public List<TopTrimmerStudManagerWithCustomBlock> TopTrimmerManagers { get; set; } = new List<TopTrimmerStudManagerWithCustomBlock>();

        public List<BottomTrimmerStudManagerWithCustomBlock> BottomTrimmerManagers { get; set; } = new List<BottomTrimmerStudManagerWithCustomBlock>();

        public List<CrippleStudManager> TopCrippleManagers { get; set; } = new List<CrippleStudManager>();

        public List<CrippleStudManager> BottomCrippleManagers { get; set; } = new List<CrippleStudManager>();

        #region Openings

        public FrameOpening FindFrameOpening(string openingUid)
        {
            return OpeningsInJoin?.FirstOrDefault(x => x?.OpeningInfo?.OpeningUID == openingUid);
        }

        /// <summary>The widest of the openings with the uids.</summary>
        public FrameOpening FindBiggestOpening(IEnumerable<string> openingUids)
        {
            var uids = new HashSet<string>(openingUids ?? Enumerable.Empty<string>());
            return OpeningsInJoin?.Where(x => x?.OpeningInfo != null && uids.Contains(x.OpeningInfo.OpeningUID))
                .OrderByDescending(x => x.OpeningInfo.Width).FirstOrDefault();
        }

        /// <summary>The opening at the left end: the one beside the first gap, else the first of the openings.</summary>
        public FrameOpening GetMostLeftOpening()
        {
            string uid = InBetweens?.InBetweens?.FirstOrDefault()?.InBetween?.Right?.Item;
            return FindFrameOpening(uid) ?? OpeningsInJoin?.FirstOrDefault();
        }

        public FrameOpening GetMostRightOpening()
        {
            string uid = InBetweens?.InBetweens?.LastOrDefault()?.InBetween?.Left?.Item;
            return FindFrameOpening(uid) ?? OpeningsInJoin?.LastOrDefault();
        }

        #endregion

        #region Settings

        /// <summary>The trimmer type of the outer side: that of the opening at that end (else the frame's).</summary>
        public CustomTrimmerType GetTrimmerSettings(FrameSide side, TotalFrame frame, FramingHost frameHost)
        {
            FrameOpening opening = side == FrameSide.Left ? GetMostLeftOpening() : GetMostRightOpening();
            return opening?.OpeningSettings?.CustomTrimmerType
                   ?? frame?.GetDefaultFrameInfo()?.DefaultOpeningFrame?.CustomTrimmerType;
        }

        /// <summary>The settings a shared header is framed by: those of the widest opening it spans.</summary>
        public DefaultOpeningFrameInfoBase GetHeaderConfiguration(SharedOpeningSegmentWithInBetweens sharedSegment, TotalFrame frame, FramingHost frameHost)
        {
            FrameOpening biggest = FindBiggestOpening(sharedSegment?.SharedSegment?.SharedBetween);
            return biggest?.OpeningSettings ?? frame?.GetDefaultFrameInfo()?.DefaultOpeningFrame;
        }

        #endregion

        #region Sides

        /// <summary>The kings of the left end with their custom type, measured in the frame's layer.</summary>
        public CustomJoinKingStudManager GetMostLeftKingManager(Document doc, TotalFrame frame)
        {
            return ToCustomManager(LeftKingManager, doc, frame);
        }

        public CustomJoinKingStudManager GetMostRightKingManager(Document doc, TotalFrame frame)
        {
            return ToCustomManager(RightKingManager, doc, frame);
        }

        /// <summary>The kings of the left end; before the joined opening has its own, those of the opening at that end.</summary>
        public CustomJoinKingStudManager GetMostLeftKingManagerWhenKingsMightNotExist(Document doc, TotalFrame frame, FramingHost frameHost)
        {
            return LeftKingManager != null ? GetMostLeftKingManager(doc, frame) : GetMostLeftOpening()?.GetCustomKingManager(doc, frame);
        }

        public CustomJoinKingStudManager GetMostRightKingManagerWhenKingsMightNotExist(Document doc, TotalFrame frame, FramingHost frameHost)
        {
            return RightKingManager != null ? GetMostRightKingManager(doc, frame) : GetMostRightOpening()?.GetCustomKingManager(doc, frame);
        }

        private static CustomJoinKingStudManager ToCustomManager(KingStudManagerWithCustomBlock kings, Document doc, TotalFrame frame)
        {
            if (kings == null)
            {
                return null;
            }
            return new CustomJoinKingStudManager(kings, kings.CustomKingType ?? new CustomKingType(), doc, frame.GetCurrentLayerWidth(), frame.CommonWallFrameInfo.FrameV);
        }

        /// <summary>
        /// The members at both sides of the opening at index: at an outer side the joined
        /// opening's trimmers and kings, at a gap the trimmers of that gap.
        /// </summary>
        public JoinedOpeningSideMembers GetLeftRightTrimmersOrKingsOfSingleOpening(int index, JoinedOpeningSideMembers into, Document doc, TotalFrame frame)
        {
            var result = into ?? new JoinedOpeningSideMembers();
            int count = OpeningsInJoin?.Count ?? 0;
            if (index < 0 || index >= count)
            {
                return result;
            }
            if (index == 0)
            {
                result.LeftMainTrimmerStudsManager = LeftTrimmerManager;
                result.LeftKingManager = GetMostLeftKingManager(doc, frame);
            }
            else
            {
                InBetweenTrimmers gap = GapTrimmers(index - 1);
                result.LeftTrimmerManager = gap?.Right ?? gap?.Middle;
            }
            if (index == count - 1)
            {
                result.RightMainTrimmerStudsManager = RightTrimmerManager;
                result.RightKingManager = GetMostRightKingManager(doc, frame);
            }
            else
            {
                InBetweenTrimmers gap = GapTrimmers(index);
                result.RightTrimmerManager = gap?.Left ?? gap?.Middle;
            }
            return result;
        }

        private InBetweenTrimmers GapTrimmers(int gapIndex)
        {
            return OtherTrimmerManagers != null && gapIndex >= 0 && gapIndex < OtherTrimmerManagers.Count ? OtherTrimmerManagers[gapIndex] : null;
        }

        /// <summary>The gap whose trimmers hold the member.</summary>
        public InBetweenVerticalOpeningJoin GetInbetweenByTrimmer(Element trimmer)
        {
            if (trimmer == null || OtherTrimmerManagers == null)
            {
                return null;
            }
            int index = OtherTrimmerManagers.FindIndex(x => x != null && x.HasTrimmer(trimmer.UniqueId));
            var inBetweens = InBetweens?.InBetweens;
            if (index < 0 || inBetweens == null)
            {
                return null;
            }
            return inBetweens.FirstOrDefault(x => x.Uid == OtherTrimmerManagers[index].Uid)
                   ?? (index + 1 < inBetweens.Count ? inBetweens[index + 1] : null);
        }

        /// <summary>The width of the members at the side of one of the openings, across the frame.</summary>
        public double GetOpeningSideWidth(string openingUid, Document doc, FrameSide side, TotalFrame frame)
        {
            int index = OpeningsInJoin?.FindIndex(x => x?.OpeningInfo?.OpeningUID == openingUid) ?? -1;
            if (index < 0)
            {
                return 0;
            }
            List<FamilyInstance> beams = GetLeftRightTrimmersOrKingsOfSingleOpening(index, null, doc, frame).GetSide(side, doc);
            XYZ leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            var values = beams.Select(x => x.get_BoundingBox(null)).Where(x => x != null)
                .SelectMany(x => new[] { x.Min.DotProduct(leftToRight), x.Max.DotProduct(leftToRight) }).ToList();
            return values.Count == 0 ? 0 : values.Max() - values.Min();
        }

        #endregion

        #region Beams and segments

        public SharedSegmentAndHeader GetHeaderByOpening(string openingUid)
        {
            return HeaderPool?.FindSegmentByOpeningUid(openingUid);
        }

        public SharedSegmentAndSill GetSillByOpening(string openingUid)
        {
            return SillPool?.FindSegmentByOpeningUid(openingUid);
        }

        public List<FamilyInstance> GetHeaderBeams(Document doc, bool getBraceBeams = true)
        {
            return (HeaderPool?.SharedSegments ?? new List<SharedSegmentAndHeader>())
                .SelectMany(x => x?.Header?.GetAllBeams(doc, getBraceBeams) ?? new List<FamilyInstance>()).ToList();
        }

        public List<FamilyInstance> GetTopSupportHeaderBeams(Document doc, bool getBraceBeams = true)
        {
            return (TopSupportPool?.SharedSegments ?? new List<SharedSegmentAndHeader>())
                .SelectMany(x => x?.Header?.GetAllBeams(doc, getBraceBeams) ?? new List<FamilyInstance>()).ToList();
        }

        public List<FamilyInstance> GetSillBeams(Document doc, bool getBraceBeams = true)
        {
            return (SillPool?.SharedSegments ?? new List<SharedSegmentAndSill>())
                .SelectMany(x => x?.Sill?.GetAllBeams(doc, getBraceBeams) ?? new List<FamilyInstance>()).ToList();
        }

        /// <summary>The trimmers and then the kings of an outer side, from the openings outwards.</summary>
        public List<FamilyInstance> GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(Document doc, FrameSide side, bool includeTopBottom = true)
        {
            var result = new List<FamilyInstance>();
            TrimmerStudManager trimmers = side == FrameSide.Left ? LeftTrimmerManager : RightTrimmerManager;
            TrimmerStudManager kings = side == FrameSide.Left ? (TrimmerStudManager)LeftKingManager : RightKingManager;
            foreach (TrimmerStudManager manager in new[] { trimmers, kings }.Where(x => x != null))
            {
                result.AddRange(side == FrameSide.Left ? manager.GetLeftBeams(doc) : manager.GetRightBeams(doc));
            }
            if (includeTopBottom)
            {
                IEnumerable<TrimmerStudManager> topBottom = (TopTrimmerManagers ?? new List<TopTrimmerStudManagerWithCustomBlock>()).Cast<TrimmerStudManager>()
                    .Concat((BottomTrimmerManagers ?? new List<BottomTrimmerStudManagerWithCustomBlock>()).Cast<TrimmerStudManager>());
                foreach (TrimmerStudManager manager in topBottom.Where(x => x != null))
                {
                    result.AddRange(side == FrameSide.Left ? manager.GetLeftBeams(doc) : manager.GetRightBeams(doc));
                }
            }
            return result;
        }

        public List<VerticalFrameSegment> GetAllTopTrimmerLeftSegments()
        {
            return (TopTrimmerManagers ?? new List<TopTrimmerStudManagerWithCustomBlock>()).Where(x => x != null).SelectMany(x => x.GetLeftSegments()).ToList();
        }

        public List<VerticalFrameSegment> GetAllTopTrimmerRightSegments()
        {
            return (TopTrimmerManagers ?? new List<TopTrimmerStudManagerWithCustomBlock>()).Where(x => x != null).SelectMany(x => x.GetRightSegments()).ToList();
        }

        public List<VerticalFrameSegment> GetAllBottomTrimmerLeftSegments()
        {
            return (BottomTrimmerManagers ?? new List<BottomTrimmerStudManagerWithCustomBlock>()).Where(x => x != null).SelectMany(x => x.GetLeftSegments()).ToList();
        }

        public List<VerticalFrameSegment> GetAllBottomTrimmerRightSegments()
        {
            return (BottomTrimmerManagers ?? new List<BottomTrimmerStudManagerWithCustomBlock>()).Where(x => x != null).SelectMany(x => x.GetRightSegments()).ToList();
        }

        public List<VerticalFrameSegment> GetAllTopCrippleSegments()
        {
            return (TopCrippleManagers ?? new List<CrippleStudManager>()).Where(x => x != null).SelectMany(x => x.GetAllSegments()).ToList();
        }

        public List<VerticalFrameSegment> GetAllBottomCrippleSegments()
        {
            return (BottomCrippleManagers ?? new List<CrippleStudManager>()).Where(x => x != null).SelectMany(x => x.GetAllSegments()).ToList();
        }

        #endregion
    }

    /// <summary>
    /// The members at the two sides of one opening of a joined opening: trimmers and kings at an
    /// outer side, the trimmers of the gap at an inner side.
    /// </summary>
    public class JoinedOpeningSideMembers
    {
        public SingleTrimmerStudManager LeftMainTrimmerStudsManager { get; set; }

        public SingleTrimmerStudManager RightMainTrimmerStudsManager { get; set; }

        public CustomJoinKingStudManager LeftKingManager { get; set; }

        public CustomJoinKingStudManager RightKingManager { get; set; }

        public SingleTrimmerStudManager LeftTrimmerManager { get; set; }

        public SingleTrimmerStudManager RightTrimmerManager { get; set; }

        /// <summary>The members of one side.</summary>
        public List<FamilyInstance> GetSide(FrameSide side, Document doc)
        {
            var result = new List<FamilyInstance>();
            if (side == FrameSide.Left)
            {
                result.AddRange(LeftMainTrimmerStudsManager?.GetLeftBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(LeftKingManager?.KingStudManager?.GetLeftBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(LeftTrimmerManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            }
            else
            {
                result.AddRange(RightMainTrimmerStudsManager?.GetRightBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(RightKingManager?.KingStudManager?.GetRightBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(RightTrimmerManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            }
            return result.Where(x => x != null).ToList();
        }

        /// <summary>
        /// The kings nearest to the opening on each side: the first king of each side's king
        /// manager.
        /// </summary>
        public void GetMostInsideKingStuds(Document doc, out List<FamilyInstance> left, out List<FamilyInstance> right)
        {
            left = FirstSegmentBeams(LeftKingManager?.KingStudManager, FrameSide.Left, doc);
            right = FirstSegmentBeams(RightKingManager?.KingStudManager, FrameSide.Right, doc);
        }

        /// <summary>
        /// The trimmers nearest to the opening on each side: the first trimmer of the side's main
        /// trimmers at an outer side, of the gap's trimmers at an inner side; none from a manager
        /// that the filter leaves out.
        /// </summary>
        public void GetMostInsideTrimmerStuds(Document doc, out List<FamilyInstance> left, out List<FamilyInstance> right,
            Predicate<TrimmerStudManager> managerFilter = null)
        {
            TrimmerStudManager leftManager = (TrimmerStudManager)LeftMainTrimmerStudsManager ?? LeftTrimmerManager;
            TrimmerStudManager rightManager = (TrimmerStudManager)RightMainTrimmerStudsManager ?? RightTrimmerManager;
            left = managerFilter == null || leftManager == null || managerFilter(leftManager)
                ? FirstSegmentBeams(leftManager, FrameSide.Left, doc) : new List<FamilyInstance>();
            right = managerFilter == null || rightManager == null || managerFilter(rightManager)
                ? FirstSegmentBeams(rightManager, FrameSide.Right, doc) : new List<FamilyInstance>();
        }

        /// <summary>
        /// The members nearest to the opening on each side: its nearest trimmers, or its nearest
        /// kings when it has no trimmers.
        /// </summary>
        public void GetMostInsideTrimmerOrKingStuds(Document doc, out List<FamilyInstance> left, out List<FamilyInstance> right)
        {
            GetMostInsideTrimmerStuds(doc, out left, out right);
            GetMostInsideKingStuds(doc, out List<FamilyInstance> leftKings, out List<FamilyInstance> rightKings);
            if (left.Count == 0) left = leftKings;
            if (right.Count == 0) right = rightKings;
        }

        private static List<FamilyInstance> FirstSegmentBeams(TrimmerStudManager manager, FrameSide side, Document doc)
        {
            VerticalFrameSegment first = manager == null ? null : (side == FrameSide.Left ? manager.GetLeftSegment() : manager.GetRightSegment());
            return first?.ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        /// <summary>The members of both sides.</summary>
        public List<FamilyInstance> GetAll(Document doc)
        {
            var result = GetSide(FrameSide.Left, doc);
            result.AddRange(GetSide(FrameSide.Right, doc));
            return result;
        }
    }
}
