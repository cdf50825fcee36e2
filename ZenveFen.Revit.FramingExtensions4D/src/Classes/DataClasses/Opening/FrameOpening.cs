using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// An opening of a frame and the members framed around it: header, top support header and
    /// sill (or the frames of a shaped header and sill), trimmers and kings at its sides, top and
    /// bottom trimmers, and the cripples above and below; with the settings it was framed by. An
    /// opening joined with others holds the joined opening, whose members then stand for it.
    /// </summary>
    public partial class FrameOpening
    {
        public FrameOpening()
        {
        }

        /// <summary>An opening made by an element (window, door, wall opening) hosted in the frame's host.</summary>
        public FrameOpening(Element opening, FamilySymbol framingSymbol, TotalFrame frame, HostObjectProfileInLayer hostProfile, ProfileCurveModel profileOfOpening)
        {
            OpeningInfo = new FrameOpeningInfo
            {
                OpeningUID = opening.UniqueId,
                ProfileOfOpening = profileOfOpening,
                CategoryOfOpening = opening.Category != null ? (BuiltInCategory)opening.Category.Id.IntegerValue : BuiltInCategory.INVALID,
            };
            ReadElement(opening, hostProfile?.Host, hostProfile?.FrameVectors);
            InitManagers(frame);
        }

        public FrameOpeningInfo OpeningInfo { get; set; } = new FrameOpeningInfo();

        /// <summary>The opening settings the opening is framed by (a copy of the configuration's, or its own).</summary>
        public DefaultOpeningFrameInfoBase OpeningSettings { get; set; }

        public OpeningInstanceSettings InstanceSettings { get; set; } = new OpeningInstanceSettings();

        /// <summary>The name of the configuration the opening's settings were taken from.</summary>
        public string InitialConfigurationName { get; set; }

        /// <summary>The opening is a hole of the host's profile, found without an element.</summary>
        public bool IsProfileOpening { get; set; }

        [XmlIgnore]
        public Analysis.Profile.ExtendedOutline OpeningOutline { get; set; }

        /// <summary>The joined opening this opening stands for, when it joins others.</summary>
        public JoinedFrameOpening JoinedOpening { get; set; }

        public OpeningHeader OpeningHeader { get; set; } = new OpeningHeader();

        public OpeningHeader TopSupportHeader { get; set; } = new OpeningHeader();

        public OpeningSill OpeningSill { get; set; } = new OpeningSill();

        /// <summary>The frame of a header that follows a shaped top.</summary>
        public OpeningHeaderFrame HeaderFrame { get; set; }

        public OpeningHeaderFrame SillFrame { get; set; }

        public MainTrimmerStudManager TrimmerStudsManager { get; set; }

        public KingStudManager KingStudsManager { get; set; }

        public TopTrimmerStudManager TopTrimmerStudsManager { get; set; }

        public BottomTrimmerStudManager BottomTrimmerStudsManager { get; set; }

        public CrippleStudManager TopCrippleStudsManager { get; set; }

        public CrippleStudManager BottomCrippleStudsManager { get; set; }

        private void ReadElement(Element opening, FramingHost frameHost, FrameVectors fv)
        {
            XYZ location = FrameOpeningUtils.GetLocationPoint(opening, fv);
            OpeningInfo.LocationPoint = location == null ? null : new ZenveFen.Revit.Extentions.Serialization.XYZ(location);
            FrameOpeningUtils.GetWidthAndHeight(opening, frameHost, out double width, out double height);
            OpeningInfo.Width = width;
            OpeningInfo.Height = height;
            if (fv != null)
            {
                OpeningInfo.SetTopPoint(fv.BottomToTop);
            }
        }

        /// <summary>The managers of the members of an opening not framed yet: one of each, on each side.</summary>
        private void InitManagers(TotalFrame frame)
        {
            TrimmerStudsManager = new MainTrimmerStudManager(1);
            KingStudsManager = new KingStudManagerWithCustomBlock(1, new CustomKingType());
            TopTrimmerStudsManager = new TopTrimmerStudManager(1);
            BottomTrimmerStudsManager = new BottomTrimmerStudManager(1);
            TopCrippleStudsManager = new CrippleStudManager(1);
            BottomCrippleStudsManager = new CrippleStudManager(1);
            double slope = frame?.CommonWallFrameInfo?.FrameHostSlope ?? 0;
            OpeningHeader.FrameHostSlope = slope;
            TopSupportHeader.FrameHostSlope = slope;
            OpeningSill.FrameHostSlope = slope;
        }

        #region Joined openings

        public bool IsJoinedOpening()
        {
            return JoinedOpening != null && JoinedOpening.OpeningsInJoin != null && JoinedOpening.OpeningsInJoin.Count > 1;
        }

        /// <summary>The openings one by one: those a joined opening joins (and itself with includeJoined), else itself.</summary>
        public List<FrameOpening> GetSingleFrameOpenings(bool includeJoined = false)
        {
            if (!IsJoinedOpening())
            {
                return new List<FrameOpening> { this };
            }
            var result = JoinedOpening.OpeningsInJoin.Where(x => x != null).ToList();
            if (includeJoined && !result.Contains(this))
            {
                result.Insert(0, this);
            }
            return result;
        }

        public bool IsEqualOpenings(FrameOpening other)
        {
            if (other?.OpeningInfo == null || OpeningInfo == null)
            {
                return false;
            }
            if (IsJoinedOpening() || other.IsJoinedOpening())
            {
                var mine = GetSingleFrameOpenings(false).Select(x => x.OpeningInfo?.OpeningUID).OrderBy(x => x).ToList();
                var theirs = other.GetSingleFrameOpenings(false).Select(x => x.OpeningInfo?.OpeningUID).OrderBy(x => x).ToList();
                return mine.SequenceEqual(theirs);
            }
            return OpeningInfo.OpeningUID == other.OpeningInfo.OpeningUID;
        }

        /// <summary>Whether the uid is this opening's (or, for a joined opening, the joined opening's or one of its openings').</summary>
        public bool IsEqualOpenings(string openingUid)
        {
            if (string.IsNullOrEmpty(openingUid))
            {
                return false;
            }
            if (OpeningInfo?.OpeningUID == openingUid)
            {
                return true;
            }
            return IsJoinedOpening() && (JoinedOpening.OpeningUid == openingUid
                                         || JoinedOpening.OpeningsInJoin.Any(x => x?.OpeningInfo?.OpeningUID == openingUid));
        }

        #endregion

        #region Offsets

        /// <summary>The offset of the header above the opening.</summary>
        public double GetTopOffset(bool withSkylight = false)
        {
            return OpeningInfo?.OffsetInfo?.TopOffset ?? 0;
        }

        /// <summary>
        /// The offset of a header segment above the opening, the segment lying at
        /// angleToGround: the sloped offset (else the plain one) measured square to the segment,
        /// turned into the distance along the frame's bottom-to-top.
        /// </summary>
        public double GetTopOffset(double angleToGround, bool withSkylight)
        {
            OpeningOffsets offsets = OpeningInfo?.OffsetInfo;
            if (offsets == null)
            {
                return 0;
            }
            if (Math.Abs(angleToGround) < 1e-9)
            {
                return offsets.TopOffset;
            }
            double offset = Math.Abs(offsets.TopSlopedOffset) > 1e-9 ? offsets.TopSlopedOffset : offsets.TopOffset;
            double cos = Math.Cos(angleToGround);
            return Math.Abs(cos) < 1e-9 ? offset : offset / cos;
        }

        /// <summary>The offset of the sill below the opening.</summary>
        public double GetBottomOffset(bool withSkylight = false)
        {
            return OpeningInfo?.OffsetInfo?.BottomOffset ?? 0;
        }

        /// <summary>
        /// The offsets the frame is laid by: those of the opening, with no offset on a side the
        /// frame does not reach (the top or bottom of a cut-out that the profile leaves open); the
        /// outline is shaped again after offsetting when the opening has one.
        /// </summary>
        public OffsetInfo GetOffsetInfoWithRecalculations()
        {
            var result = new OffsetInfo(OpeningInfo?.OffsetInfo ?? new OpeningOffsets());
            if (OpeningInfo != null)
            {
                if (!OpeningInfo.IsOpeningTopSideValid())
                {
                    result.TopOffset = 0;
                    result.TopSlopedOffset = 0;
                }
                if (!OpeningInfo.IsOpeningBottomSideValid())
                {
                    result.BottomOffset = 0;
                    result.BottomSlopedOffset = 0;
                }
                if (!OpeningInfo.IsOpeningLeftSideValid())
                {
                    result.ClearLeftOffset();
                }
                if (!OpeningInfo.IsOpeningRightSideValid())
                {
                    result.ClearRightOffset();
                }
                result.RecalculateOpeningProfileAfterOffset = OpeningInfo.ProfileOfOpening != null;
            }
            return result;
        }

        #endregion

        #region Refresh

        /// <summary>Reads the opening's element again: its location, size and the profile of the layer.</summary>
        public void UpdateInfo(Document doc, TotalFrame frame, HostObjectProfileInLayer profileInfo)
        {
            UpdateInfo(doc, frame, profileInfo, OpeningInfo?.ProfileOfOpening);
        }

        public void UpdateInfo(Document doc, TotalFrame frame, HostObjectProfileInLayer profileInfo, ProfileCurveModel profileOfOpening)
        {
            foreach (FrameOpening single in GetSingleFrameOpenings(false))
            {
                if (single != this)
                {
                    single.UpdateInfo(doc, frame, profileInfo);
                }
            }
            if (OpeningInfo == null)
            {
                return;
            }
            OpeningInfo.ProfileOfOpening = profileOfOpening;
            Element opening = OpeningInfo.GetOpening(doc);
            if (opening != null && !IsProfileOpening)
            {
                ReadElement(opening, profileInfo?.Host, profileInfo?.FrameVectors ?? frame?.CommonWallFrameInfo?.FrameV);
            }
            double slope = frame?.CommonWallFrameInfo?.FrameHostSlope ?? 0;
            if (OpeningHeader != null) OpeningHeader.FrameHostSlope = slope;
            if (TopSupportHeader != null) TopSupportHeader.FrameHostSlope = slope;
            if (OpeningSill != null) OpeningSill.FrameHostSlope = slope;
        }

        #endregion
    }
}
