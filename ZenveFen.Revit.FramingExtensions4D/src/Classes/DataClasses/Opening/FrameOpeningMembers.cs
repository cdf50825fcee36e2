using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The members framed around an opening: the beams of each kind, the managers of its sides,
    /// and the box it keeps clear in the frame.
    /// </summary>
    public partial class FrameOpening
    {
        #region Beams

        /// <summary>
        /// Every member of the opening: headers, sill, their frames, trimmers, kings and cripples;
        /// the braces of the header and sill, and those of the top support header, where asked.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool getBraceBeams = true, bool getTopSupportBraceBeams = true)
        {
            var result = new List<FamilyInstance>();
            result.AddRange(GetHeaderAndHeaderFrameBeams(doc, getBraceBeams));
            result.AddRange(GetTopSupportHeaderBeams(doc, getTopSupportBraceBeams));
            result.AddRange(GetSillAndSillFrameBeams(doc, getBraceBeams));
            result.AddRange(GetTrimerBeams(doc));
            result.AddRange(GetKingBeams(doc));
            result.AddRange(TopTrimmerStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            result.AddRange(BottomTrimmerStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            result.AddRange(GetTopCrippleBeams(doc));
            result.AddRange(GetBottomCrippleBeams(doc));
            return result.Where(x => x != null).Distinct().ToList();
        }

        public List<FamilyInstance> GetHeaderBeams(Document doc)
        {
            return OpeningHeader?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetTopSupportHeaderBeams(Document doc, bool getBraceBeams = true)
        {
            return TopSupportHeader?.GetAllBeams(doc, getBraceBeams) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetSillBeams(Document doc)
        {
            return OpeningSill?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetHeaderFrameBeams(Document doc)
        {
            return HeaderFrame?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetSillFrameBeams(Document doc)
        {
            return SillFrame?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetHeaderAndHeaderFrameBeams(Document doc, bool getBraceBeams)
        {
            var result = OpeningHeader?.GetAllBeams(doc, getBraceBeams) ?? new List<FamilyInstance>();
            result.AddRange(GetHeaderFrameBeams(doc));
            return result;
        }

        public List<FamilyInstance> GetSillAndSillFrameBeams(Document doc, bool getBraceBeams)
        {
            var result = OpeningSill?.GetAllBeams(doc, getBraceBeams) ?? new List<FamilyInstance>();
            result.AddRange(GetSillFrameBeams(doc));
            return result;
        }

        public List<FamilyInstance> GetKingBeams(Document doc)
        {
            return KingStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetTrimerBeams(Document doc)
        {
            return TrimmerStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetTopCrippleBeams(Document doc)
        {
            return TopCrippleStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetBottomCrippleBeams(Document doc)
        {
            return BottomCrippleStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        /// <summary>
        /// The upright members of the opening that its top and bottom trimmers and cripples are
        /// coped with: kings, trimmers, top and bottom trimmers, cripples; with the ridges of the
        /// frame unless the plates are cut the inverse way (by the studs).
        /// </summary>
        public List<FamilyInstance> GetBeamsForCopingTopBottomTimmerAndCripple(Document doc, bool inverseCut, List<FamilyInstance> ridgeBeams)
        {
            var result = new List<FamilyInstance>();
            result.AddRange(GetKingBeams(doc));
            result.AddRange(GetTrimerBeams(doc));
            result.AddRange(TopTrimmerStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            result.AddRange(BottomTrimmerStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            result.AddRange(GetTopCrippleBeams(doc));
            result.AddRange(GetBottomCrippleBeams(doc));
            if (!inverseCut && ridgeBeams != null)
            {
                result.AddRange(ridgeBeams);
            }
            return result.Where(x => x != null).Distinct().ToList();
        }

        /// <summary>
        /// The trimmers and then the kings of one side, from the opening outwards; with
        /// includeTopBottom the top and bottom trimmers of that side follow.
        /// </summary>
        public List<FamilyInstance> GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(Document doc, FrameSide side, bool includeTopBottom = true)
        {
            var result = new List<FamilyInstance>();
            foreach (TrimmerStudManager manager in new TrimmerStudManager[] { TrimmerStudsManager, KingStudsManager })
            {
                if (manager == null)
                {
                    continue;
                }
                result.AddRange(side == FrameSide.Left ? manager.GetLeftBeams(doc) : manager.GetRightBeams(doc));
            }
            if (includeTopBottom)
            {
                foreach (TrimmerStudManager manager in new TrimmerStudManager[] { TopTrimmerStudsManager, BottomTrimmerStudsManager })
                {
                    if (manager != null)
                    {
                        result.AddRange(side == FrameSide.Left ? manager.GetLeftBeams(doc) : manager.GetRightBeams(doc));
                    }
                }
            }
            return result.Where(x => x != null).ToList();
        }

        /// <summary>
        /// For each side, the members nearest to the opening: its first trimmer, or its first
        /// king when it has no trimmers. A joined opening gives none (its own members stand in the
        /// joined opening).
        /// </summary>
        public List<List<FamilyInstance>> GetMostInsideTrimmerOrKingStuds(Document doc)
        {
            var result = new List<List<FamilyInstance>>();
            if (IsJoinedOpening())
            {
                return result;
            }
            foreach (FrameSide side in new[] { FrameSide.Left, FrameSide.Right })
            {
                List<FamilyInstance> nearest = FirstSegmentBeams(TrimmerStudsManager, side, doc);
                if (nearest.Count == 0)
                {
                    nearest = FirstSegmentBeams(KingStudsManager, side, doc);
                }
                if (nearest.Count > 0)
                {
                    result.Add(nearest);
                }
            }
            return result;
        }

        private static List<FamilyInstance> FirstSegmentBeams(TrimmerStudManager manager, FrameSide side, Document doc)
        {
            VerticalFrameSegment first = manager == null ? null : (side == FrameSide.Left ? manager.GetLeftSegment() : manager.GetRightSegment());
            return first?.ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        #endregion

        #region Managers

        /// <summary>The width across the frame of the member nearest to the opening at its bottom: a bottom trimmer, else a trimmer, else a king.</summary>
        public double GetMostInsideElementsWidthAtBottom(Document doc, FrameSide side, TotalFrame frame)
        {
            XYZ leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
            foreach (TrimmerStudManager manager in new TrimmerStudManager[] { BottomTrimmerStudsManager, TrimmerStudsManager, KingStudsManager })
            {
                List<FamilyInstance> beams = FirstSegmentBeams(manager, side, doc);
                if (beams.Count > 0 && leftToRight != null)
                {
                    return HeightAcross(beams, leftToRight);
                }
            }
            return 0;
        }

        /// <summary>A wall opening of the host: an element that is not a family (a window or door).</summary>
        public bool IsStandartRevitOpening(Document doc)
        {
            Element opening = OpeningInfo?.GetOpening(doc);
            return opening != null && !(opening is FamilyInstance);
        }

        /// <summary>A sill laid like that of a skylight shaft, kept level (not turned by the slope).</summary>
        public bool IsSillShaftLikeAndMoveVertically()
        {
            return OpeningSill != null && OpeningSill.IsSkylightLike && !OpeningSill.RotateBySlope;
        }

        public bool IsHeaderShaftLikeAndMoveVertically()
        {
            return OpeningHeader != null && OpeningHeader.IsSkylightLike && !OpeningHeader.RotateBySlope;
        }


        public bool HasKingBeams()
        {
            return HasBeamPlaces(KingStudsManager);
        }

        public bool HasTrimmers()
        {
            try
            {
                return TrimmerStudsManager?.CustomTrimmerType != null ? TrimmerStudsManager.HasTrimmers()
                    : TrimmerStudsManager != null && (TrimmerStudsManager.CountLeft > 0 || TrimmerStudsManager.CountRight > 0);
            }
            catch
            {
                return false;
            }
        }

        public bool HasTrimmerBeams(Document doc)
        {
            return GetTrimerBeams(doc).Count > 0;
        }

        public bool HasTopTrimmers()
        {
            return HasBeamPlaces(TopTrimmerStudsManager);
        }

        /// <summary>Top trimmers on an opening whose top the frame reaches.</summary>
        public bool HasValidTopTrimmers()
        {
            return HasTopTrimmers() && OpeningInfo != null && OpeningInfo.IsTopValid && OpeningInfo.IsOpeningTopSideValid();
        }

        /// <summary>Whether the opening's sill holds members.</summary>
        public bool HasSills()
        {
            return OpeningSill?.BottomSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.Count > 0;
        }

        private static bool HasBeamPlaces(TrimmerStudManager manager)
        {
            return manager != null && manager.GetAllSegments().Any(x => x?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.Count > 0);
        }

        /// <summary>No kings on the side: the count goes to nothing (their members go at the next update).</summary>
        public void ClearKingStudsOnSide(FrameSide side)
        {
            if (KingStudsManager == null)
            {
                return;
            }
            if (side == FrameSide.Left)
            {
                KingStudsManager.CountLeft = 0;
            }
            else
            {
                KingStudsManager.CountRight = 0;
            }
            (KingStudsManager as KingStudManagerWithCustomBlock)?.CustomKingType?.GetCustomConnection(side)?.NullifyBeamCount();
        }

        /// <summary>
        /// The trimmer managers of the opening: its own, or for a joined opening those between
        /// its openings, with the outermost left and right ones when includeJoinedOpeningMostLeftRight.
        /// </summary>
        public List<SingleTrimmerStudManager> GetAllTrimmerManagers(bool includeJoinedOpeningMostLeftRight)
        {
            var result = new List<SingleTrimmerStudManager>();
            if (IsJoinedOpening())
            {
                if (JoinedOpening.OtherTrimmerManagers != null)
                {
                    result.AddRange(JoinedOpening.OtherTrimmerManagers.Where(x => x != null)
                        .SelectMany(x => new[] { x.Left, x.Middle, x.Right, x.RotatedCenter }));
                }
                if (includeJoinedOpeningMostLeftRight)
                {
                    result.Add(JoinedOpening.LeftTrimmerManager);
                    result.Add(JoinedOpening.RightTrimmerManager);
                }
            }
            else
            {
                result.Add(TrimmerStudsManager);
            }
            return result.Where(x => x != null).ToList();
        }

        public List<VerticalFrameSegment> GetAllTrimmerStudSegments(bool includeJoinedOpeningMostLeftRight)
        {
            return GetAllTrimmerManagers(includeJoinedOpeningMostLeftRight).SelectMany(x => x.GetAllSegments()).Where(x => x != null).ToList();
        }

        /// <summary>The opening's kings with the custom king type they are built of, measured in the frame's layer.</summary>
        public CustomJoinKingStudManager GetCustomKingManager(Document doc, TotalFrame frame)
        {
            CustomKingType kingType = (KingStudsManager as KingStudManagerWithCustomBlock)?.CustomKingType ?? OpeningSettings?.CustomKingType ?? new CustomKingType();
            return new CustomJoinKingStudManager(KingStudsManager ?? new KingStudManager(), kingType, doc, frame.GetCurrentLayerWidth(), frame.CommonWallFrameInfo.FrameV);
        }

        /// <summary>The width of the trimmer nearest to the opening on the side; nothing without trimmers.</summary>
        public double GetMostInsideTrimmerElementsWidth(FrameSide side)
        {
            try
            {
                return HasTrimmers() ? TrimmerStudsManager.GetFirstItemDimension(side) : 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// How far past the side of the opening (or of its trimmers) a header of the stud type
        /// reaches into the kings: through every king but the last, whose centre stops it; a top
        /// support header stops at the first king.
        /// </summary>
        public static double GetKingPassTrough(CustomJoinKingStudManager kingManager, Document doc, FrameSide side, StudType headerStudType, TotalFrame frame)
        {
            if (kingManager == null || !kingManager.HasCount(side))
            {
                return 0;
            }
            if (headerStudType == StudType.TopSupportHeaderStud)
            {
                return kingManager.GetAdditionalOffset(side);
            }
            return kingManager.GetDistanceToLastKingCenter(side);
        }

        public double GetKingPassTrough(Document doc, FrameSide side, StudType headerStudType, TotalFrame frame)
        {
            return GetKingPassTrough(GetCustomKingManager(doc, frame), doc, side, headerStudType, frame);
        }

        /// <summary>The cripple settings of the manager, as a joined opening places its cripples by them.</summary>
        public static JoinedCrippleSettings GetCrippleData(CrippleStudManager crippleManager)
        {
            var result = new JoinedCrippleSettings();
            if (crippleManager == null)
            {
                return result;
            }
            var settings = crippleManager.GetTopCrippleSettings();
            result.StudCount = settings.StudCount;
            result.Spacing = settings.Spacing;
            result.SpacingType = settings.SpacingType;
            result.DistributeBySpacing = settings.DistributeBySpacing;
            result.DiagonalPlacing = settings.DiagonalPlacing;
            result.PanelType = settings.PanelType;
            result.DiagonalOffset = settings.DiagonalOffset;
            result.UseTrimmerFamilyForTopCripples = settings.UseTrimmerFamilyForTopCripples;
            result.Rotate180 = settings.Rotate180;
            result.TopAndBottomCripplesAreSame = settings.TopAndBottomCripplesAreSame;
            return result;
        }

        #endregion

        #region Box

        /// <summary>
        /// The corners of the opening in the model: the bottom left and the top right of its
        /// width and height.
        /// </summary>
        public void GetThisBoxPointsInModel(TotalFrame frame, Document doc, XYZ leftToRight, XYZ facing, XYZ bottomToTop, out XYZ start, out XYZ end)
        {
            XYZ location = OpeningInfo?.LocationPoint?.GetXYZ();
            if (location == null)
            {
                start = null;
                end = null;
                return;
            }
            double width = OpeningInfo.Width;
            double height = OpeningInfo.Height;
            start = location - leftToRight * (width / 2);
            end = location + leftToRight * (width / 2) + bottomToTop * height;
        }

        /// <summary>
        /// The box that the opening keeps clear in the frame, boxWidth deep across the frame: the
        /// opening with its top and bottom offsets, grown by its header and sill
        /// (calculateRealBoxHeight) and by the trimmers and kings at its sides
        /// (calculateRealBoxWidth); a little wider with addWidthTolerance.
        /// </summary>
        public OrientedXYZBox GetOpeningBox(TotalFrame frame, Document doc, XYZ leftToRight, double boxWidth, XYZ facing, XYZ bottomToTop,
            bool calculateRealBoxHeight, bool calculateRealBoxWidth, bool addWidthTolerance)
        {
            GetThisBoxPointsInModel(frame, doc, leftToRight, facing, bottomToTop, out XYZ start, out XYZ end);
            if (start == null || end == null)
            {
                return null;
            }
            start -= bottomToTop * GetBottomOffset(true);
            end += bottomToTop * GetTopOffset(true);
            if (calculateRealBoxHeight)
            {
                start -= bottomToTop * HeightAcross(GetSillAndSillFrameBeams(doc, true), bottomToTop);
                end += bottomToTop * HeightAcross(GetHeaderAndHeaderFrameBeams(doc, true), bottomToTop);
            }
            if (calculateRealBoxWidth)
            {
                start -= leftToRight * WidthOfSide(doc, FrameSide.Left, leftToRight);
                end += leftToRight * WidthOfSide(doc, FrameSide.Right, leftToRight);
            }
            if (addWidthTolerance)
            {
                start -= leftToRight * 0.001;
                end += leftToRight * 0.001;
            }
            XYZ p1 = start + facing * (boxWidth / 2);
            XYZ p2 = end - facing * (boxWidth / 2);
            return new OrientedXYZBox(p1, p2, p1, p2, facing, leftToRight, false) { OpeningUID = OpeningInfo.OpeningUID };
        }

        /// <summary>The extent of the beams' boxes along direction.</summary>
        private static double HeightAcross(List<FamilyInstance> beams, XYZ direction)
        {
            var values = new List<double>();
            foreach (FamilyInstance beam in beams)
            {
                BoundingBoxXYZ box = beam?.get_BoundingBox(null);
                if (box != null)
                {
                    values.Add(box.Min.DotProduct(direction));
                    values.Add(box.Max.DotProduct(direction));
                }
            }
            return values.Count == 0 ? 0 : values.Max() - values.Min();
        }

        private double WidthOfSide(Document doc, FrameSide side, XYZ leftToRight)
        {
            return HeightAcross(GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(doc, side, false), leftToRight);
        }

        #endregion
    }
}
