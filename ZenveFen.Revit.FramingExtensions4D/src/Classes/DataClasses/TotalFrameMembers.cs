using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The offsets of a frame from its host's profile, where its layer lies in the host, and the
    /// searches of its parts by the uids of their members and segments.
    /// </summary>
    public partial class TotalFrame
    {
        #region Offsets

        /// <summary>The offsets of the frame from the host's profile, as its configuration holds them.</summary>
        private OpeningOffsets FrameOffsets => DefaultFrameInfo?.DefaultWallOffsetsInfo?.Offsets;

        private double SlopeCos()
        {
            double cos = Math.Cos(CommonWallFrameInfo?.FrameHostSlope ?? 0);
            return Math.Abs(cos) < 1e-9 ? 1 : cos;
        }

        /// <summary>The offset of the frame's end from the host's side.</summary>
        public double GetSideOffset(FrameSide side)
        {
            return FrameOffsets?.GetOffsetBySide(side) ?? 0;
        }

        /// <summary>
        /// The offset of the frame's top under the host's top; with onFramePlane an offset that
        /// the settings measure square to the ground (not on the frame's plane) is turned into
        /// the distance along the frame.
        /// </summary>
        public double GetTopOffset(bool onFramePlane)
        {
            double offset = FrameOffsets?.TopOffset ?? 0;
            return onFramePlane && (CommonWallFrameInfo?.TopOffsetIsNotOnFramePlane ?? false) ? offset / SlopeCos() : offset;
        }

        public double GetBottomOffset(bool onFramePlane)
        {
            double offset = FrameOffsets?.BottomOffset ?? 0;
            return onFramePlane && (CommonWallFrameInfo?.BottomOffsetIsNotOnFramePlane ?? false) ? offset / SlopeCos() : offset;
        }

        /// <summary>The offset of a sloped top: its own when the tool settings allow one, else the top offset.</summary>
        public double GetTopSlopedOffset()
        {
            bool enabled = CommonWallFrameInfo?.ToolsSettings?.EnableTopSlopedOffset ?? false;
            return enabled ? FrameOffsets?.TopSlopedOffset ?? 0 : GetTopOffset(false);
        }

        /// <summary>The same for a sloped bottom (the one setting allows both, as the configuration shows them).</summary>
        public double GetBottomSlopedOffset()
        {
            bool enabled = CommonWallFrameInfo?.ToolsSettings?.EnableTopSlopedOffset ?? false;
            return enabled ? FrameOffsets?.BottomSlopedOffset ?? 0 : GetBottomOffset(false);
        }

        /// <summary>The frame's offsets, to lay its profile in the host's by.</summary>
        public OffsetInfo GetOffsetInfo()
        {
            return new OffsetInfo(FrameOffsets ?? new OpeningOffsets());
        }

        #endregion

        /// <summary>
        /// The distance from the frame's end to its last stud worked out again for a frame that
        /// wide: what the studs at the stud spacing leave of the width between the side offsets
        /// after the first distance (a whole spacing when nothing is left). Frames whose first
        /// and last distances are both set (Both, FreeBoth) keep them. splm, when given, stands
        /// for the frame's stud spacing.
        /// </summary>
        public void RecalculateDGR1(double frameWidth, double? splm)
        {
            CommonFrameInfo info = CommonWallFrameInfo;
            if (info == null || info.StudSpacingType == DefaultConfig.Config.SpacingType.Both || info.StudSpacingType == DefaultConfig.Config.SpacingType.FreeBoth)
            {
                return;
            }
            bool allowBigger = info.ToolsSettings?.AllowFirstLastSpacingBiggerThenStudSpacing ?? false;
            double rest = frameWidth - GetSideOffset(FrameSide.Left) - GetSideOffset(FrameSide.Right) - info.DGL1;
            info.DGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(rest, splm ?? info.SPLM, false, allowBigger);
        }

        /// <summary>The same for the width that the frame's side segments span.</summary>
        public void RecalculateDGR1(Document doc, List<EndFrameSegment> sideSegments, Classes.Profile.HostObjectProfileInLayer hostProfile, TotalFrame frame)
        {
            frame.RecalculateDGR1(TotalFrameUtils.GetFrameWidth(doc, sideSegments, hostProfile, frame), null);
        }

        #region Layer

        /// <summary>The depth of the middle of the frame's layer below the host's external face.</summary>
        public double GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FramingHost frameHost)
        {
            return LayerInfo?.MainLayer?.DistanceFromExternalToCenter ?? 0;
        }

        /// <summary>The depth of the layer's face nearer the external face (its top in a floor or roof).</summary>
        public double GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(FramingHost frameHost)
        {
            return GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(frameHost) - GetCurrentLayerWidth() / 2;
        }

        public double GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(FramingHost frameHost)
        {
            return GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(frameHost) + GetCurrentLayerWidth() / 2;
        }

        /// <summary>Whether the frame's studs are turned half round (their facing from right to left).</summary>
        public bool Get180()
        {
            return DefaultFrameInfo?.DefaultVerticalStudsInfo?.Rotate180 ?? false;
        }

        /// <summary>How far from a member's ends the members it is cut by are looked for: the layer's width, with the coping distance.</summary>
        public double GetCutOnEndsSearchDistance(bool addCopingDistance = true)
        {
            double distance = GetCurrentLayerWidth();
            if (addCopingDistance)
            {
                distance += CommonWallFrameInfo?.ToolsSettings?.CopingDistance ?? 0;
            }
            return distance;
        }

        /// <summary>The configuration the frame's openings of the kind are framed by.</summary>
        public FrameConfigurationData GetFrameConfigurationData(FramingHost frameHost, WallOpeningType openingType)
        {
            var configuration = DefaultFrameInfo as FrameConfigurationInfo;
            return new FrameConfigurationData(configuration?.GUID ?? "", configuration?.ConfigurationName ?? CommonWallFrameInfo?.InitialConfigurationName ?? "",
                this.GetConfigurationType(), IsBearing(frameHost) ? BearingType.Bearing : BearingType.NonBearing, openingType);
        }

        private static bool IsBearing(FramingHost frameHost)
        {
            Parameter structural = frameHost?.ParentHost?.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
            return structural == null || structural.AsInteger() != 0;
        }

        /// <summary>The frame's stud settings take the spacing and end distances the frame has now.</summary>
        public void CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(DefaultFrameInfo defaults)
        {
            var studs = defaults?.DefaultVerticalStudsInfo;
            if (studs == null || CommonWallFrameInfo == null)
            {
                return;
            }
            studs.DGL1 = CommonWallFrameInfo.DGL1;
            studs.DGR1 = CommonWallFrameInfo.DGR1;
            studs.SameStartEndOffset = CommonWallFrameInfo.SameStartEndOffset;
            studs.StudSpacingType = CommonWallFrameInfo.StudSpacingType;
            studs.Spacing = CommonWallFrameInfo.Spacing;
        }

        #endregion

        /// <summary>The marker that writes the framing mark on this frame's members on its host.</summary>
        public Framing.FramingServices.Mark.FrameMarker GetFrameMarker(FramingHost frameHost)
        {
            return Framing.FramingServices.Mark.FrameMarker.GetFrameMarker(this, frameHost);
        }

        #region Searches

        /// <summary>The kind of member the beam is in this frame; INVALID when the frame has no such beam.</summary>
        public StudType GetStudTypeOfElement(Element beam)
        {
            string uid = beam?.UniqueId;
            if (string.IsNullOrEmpty(uid))
            {
                return StudType.INVALID;
            }
            this.FindAnySegmentByBeamUid(uid, out StudType studType);
            return studType;
        }

        /// <summary>The nogging set whose pieces hold the beam.</summary>
        public NoggingsManager GetNoggingManagerByBeam(Element beam)
        {
            string uid = beam?.UniqueId;
            return uid == null ? null : GetNoggingManagers().FirstOrDefault(x => x.GetAllSegments().Any(s => s?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(uid) == true));
        }

        /// <summary>The opening whose header, sill or their frames hold the segment with the uid.</summary>
        public FrameOpening SearchFrameOpeningBySegmentUid(string segmentUid)
        {
            if (string.IsNullOrEmpty(segmentUid))
            {
                return null;
            }
            foreach (FrameOpening opening in GetSingleFrameOpenings())
            {
                if (opening.OpeningHeader?.TopSegment?.UID == segmentUid || opening.TopSupportHeader?.TopSegment?.UID == segmentUid
                    || opening.OpeningSill?.BottomSegment?.UID == segmentUid
                    || opening.HeaderFrame?.GetAllSegments(true).Any(x => x.UID == segmentUid) == true
                    || opening.SillFrame?.GetAllSegments(true).Any(x => x.UID == segmentUid) == true)
                {
                    return opening;
                }
            }
            return null;
        }

        public VerticalFrameSegment SearchTopCrippleStuds(string studUid)
        {
            return SearchOpeningSegments(studUid, x => x.TopCrippleStudsManager, x => x.GetAllTopCrippleSegments());
        }

        public VerticalFrameSegment SearchBottomCrippleStuds(string studUid)
        {
            return SearchOpeningSegments(studUid, x => x.BottomCrippleStudsManager, x => x.GetAllBottomCrippleSegments());
        }

        private VerticalFrameSegment SearchOpeningSegments(string studUid, Func<FrameOpening, TrimmerStudManager> manager, Func<JoinedFrameOpening, List<VerticalFrameSegment>> joined)
        {
            foreach (FrameOpening opening in FrameOpenings ?? new List<FrameOpening>())
            {
                var segments = new List<VerticalFrameSegment>();
                if (opening?.IsJoinedOpening() == true)
                {
                    segments.AddRange(joined(opening.JoinedOpening));
                }
                foreach (FrameOpening single in opening?.GetSingleFrameOpenings(true) ?? new List<FrameOpening>())
                {
                    segments.AddRange(manager(single)?.GetAllSegments() ?? new List<VerticalFrameSegment>());
                }
                VerticalFrameSegment found = segments.FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(studUid) == true);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The stud (or, with includeOpenings, the opening member; with includeNoggings, the
        /// vertical nogging) whose segment has the uid.
        /// </summary>
        public VerticalFrameSegment FindVerticalSegmentBySegmentUid(Document doc, string segmentUid, bool includeOpenings, bool includeNoggings)
        {
            var segments = new List<VerticalFrameSegment>();
            segments.AddRange((VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>()).Where(x => x?.Segments != null).SelectMany(x => x.Segments));
            if (MiddleStudManager?.Segment != null)
            {
                segments.Add(MiddleStudManager.Segment);
            }
            if (includeOpenings)
            {
                foreach (FrameOpening opening in GetSingleFrameOpenings())
                {
                    foreach (TrimmerStudManager manager in new TrimmerStudManager[] { opening.TrimmerStudsManager, opening.KingStudsManager,
                                 opening.TopTrimmerStudsManager, opening.BottomTrimmerStudsManager, opening.TopCrippleStudsManager, opening.BottomCrippleStudsManager })
                    {
                        segments.AddRange(manager?.GetAllSegments() ?? new List<VerticalFrameSegment>());
                    }
                }
            }
            VerticalFrameSegment found = segments.FirstOrDefault(x => x?.UID == segmentUid);
            if (found == null && includeNoggings)
            {
                HorizontalFrameSegment nogging = GetNoggingManagers(false, false, false, true).SelectMany(x => x.GetAllSegments()).FirstOrDefault(x => x?.UID == segmentUid);
                if (nogging?.ProfileCurve?.GetCurve() != null)
                {
                    found = new VerticalFrameSegment(nogging.ProfileCurve.GetCurve(), 0, FrameSide.Left) { UID = nogging.UID, ProfileCurve = nogging.ProfileCurve };
                }
            }
            return found;
        }

        /// <summary>
        /// Finds for each end of the frame the top and bottom plates it meets: those whose line
        /// passes nearest to the top and the bottom of the end's line.
        /// </summary>
        public void FindSideSegmentsJoinsTo(Document doc)
        {
            foreach (EndFrameSegment end in SideSegments ?? new List<EndFrameSegment>())
            {
                Curve curve = end?.ProfileCurve?.GetCurve();
                if (curve == null)
                {
                    continue;
                }
                XYZ bottom = curve.GetEndPoint(0);
                XYZ top = curve.GetEndPoint(1);
                if (CommonWallFrameInfo?.FrameV != null && (top - bottom).DotProduct(CommonWallFrameInfo.FrameV.BottomToTop) < 0)
                {
                    XYZ swap = top;
                    top = bottom;
                    bottom = swap;
                }
                end.TopUID = Nearest(GetTopPlateSegments(), top)?.UID ?? end.TopUID;
                end.BottomUID = Nearest(GetBottomPlateSegments(false), bottom)?.UID ?? end.BottomUID;
            }
        }

        private static T Nearest<T>(IEnumerable<T> segments, XYZ point) where T : ProfileSegment
        {
            T best = null;
            double bestDistance = double.MaxValue;
            foreach (T segment in segments)
            {
                Curve curve = segment?.ProfileCurve?.GetCurve();
                if (curve == null)
                {
                    continue;
                }
                double distance = curve.Distance(point);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = segment;
                }
            }
            return best;
        }

        /// <summary>How many plates the segment holds (the rows of its members), for the plates of the kind.</summary>
        public int GetPlateCount(ProfileSegment segment, StudType plateType)
        {
            var framingBeams = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
            if (framingBeams == null)
            {
                return 0;
            }
            int rows = framingBeams.Count(x => x != null && x.IsRowBeam());
            return rows > 0 ? rows : framingBeams.Count(x => x != null);
        }

        #endregion
    }
}
