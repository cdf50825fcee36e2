using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    ///  Класс содержащий себя сегменты (купита нг1 и ноги) - это модель обрабатывающая данные (купита нг1 и ноги) на верхние\нижние
    /// </summary>
    public class TopProfileModelBaseWithUncut : TopProfileModelBase
    {
        /// <summary>
        /// Holds the profile segments before cuts are applied. It is kept apart from the left and
        /// right groups, which GetCount and Recreate read.
        /// </summary>
        LeftProfileSegmentGroup<TopProfileSegment> _unCutSegmentGroup = new LeftProfileSegmentGroup<TopProfileSegment>();

        public TopProfileModelBaseWithUncut() : base()
        {
        }

        public LeftProfileSegmentGroup<TopProfileSegment> UnCutSegmentGroup
        {
            get { return _unCutSegmentGroup; }
            set { _unCutSegmentGroup = value; }
        }
    }

    /// <summary>
    ///  Класс содержащий себя сегменты (купита нг1 и ноги) - это модель обрабатывающая данные (купита нг1 и ноги) на верхние\нижние
    /// </summary>
    public class TopProfileModel : TopProfileModelBaseWithUncut
    {
        List<TopProfileNode> _profileNodes = new List<TopProfileNode>();
        /// <summary>
        /// The frame math model, created with false passed to FrameInfo.
        /// </summary>
        FrameInfo _mathModel = new FrameInfo(false);

        public TopProfileModel() : base()
        {
        }

        public List<TopProfileNode> ProfileNodes
        {
            get { return _profileNodes; }
            set { _profileNodes = value; }
        }

        public FrameInfo MathModel
        {
            get { return _mathModel; }
            set { _mathModel = value; }
        }

        /// <summary>
        /// Total number of segments in the left and right groups. A null group or list counts as 0,
        /// and any exception yields the partial sum reached so far. The uncut group is not counted.
        /// </summary>
        public int GetCount()
        {
            int retVal = 0;

            try
            {
                if (LeftSegmentGroup != null)
                {
                    if (LeftSegmentGroup.Segments != null)
                    {
                        retVal += LeftSegmentGroup.Segments.Count;
                    }
                }

                if (RightSegmentGroup != null)
                {
                    if (RightSegmentGroup.Segments != null)
                    {
                        retVal += RightSegmentGroup.Segments.Count;
                    }
                }
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Returns the first node whose UID equals uid, or null when none matches or the node list
        /// is null.
        /// </summary>
        public TopProfileNode SearchNode(string uid)
        {
            TopProfileNode retVal = null;

            try
            {
                if (_profileNodes != null)
                {
                    // UID matching is ordinal and case-sensitive. If duplicates exist, only the
                    // first one in list order is returned.
                    retVal = _profileNodes.Find(x => x.UID == uid);
                }
            }
            catch { }

            return retVal;
        }
    }

    public static class TopProfileModelUtils
    {
        /// <summary>
        /// Обновить профиль верха.
        /// </summary>
        public static void UpdateTopProfileFromNeeded(
            TopProfileModel current,
            TopProfileModel neededBottomProfileModel,
            bool canChangeProfileNodes,
            bool recreateAllBottom)
        {
            // Обновили
            if (neededBottomProfileModel.LeftSegmentGroup.Segments.Count == current.LeftSegmentGroup.Segments.Count && !recreateAllBottom)
            {
                for (int i = 0; i < current.LeftSegmentGroup.Segments.Count; i++)
                {
                    // Pairing is by position, so both lists must be in the same order. For
                    // example, current segment 2 takes its data from needed segment 2.
                    current.LeftSegmentGroup.Segments[i].UpdateInfo(neededBottomProfileModel.LeftSegmentGroup.Segments[i], canChangeProfileNodes);
                }
            }

            // Обновили
            if (neededBottomProfileModel.RightSegmentGroup.Segments.Count == current.RightSegmentGroup.Segments.Count && !recreateAllBottom)
            {
                for (int i = 0; i < current.RightSegmentGroup.Segments.Count; i++)
                {
                    current.RightSegmentGroup.Segments[i].UpdateInfo(neededBottomProfileModel.RightSegmentGroup.Segments[i], canChangeProfileNodes);
                }
            }
        }

        /// <summary>
        /// Update inner start and end.
        /// </summary>
        public static void UpdateTopBottomInnerOffset(
            TopProfileModel neededModel,
            WallFramingManager frameManager,
            XYZ startToEndDirection)
        {
            try
            {
                // True only when exactly one segment exists across both groups. That lone segment
                // is both the first and the last, so each end pass below also trims its opposite
                // end. If either group is null, the catch leaves this false.
                bool hasOneSegment = false;
                try
                {
                    if (neededModel.LeftSegmentGroup.Segments.Count == 1 && neededModel.RightSegmentGroup.Segments.Count == 0)
                    {
                        hasOneSegment = true;
                    }
                    if (neededModel.LeftSegmentGroup.Segments.Count == 0 && neededModel.RightSegmentGroup.Segments.Count == 1)
                    {
                        hasOneSegment = true;
                    }
                }
                catch { }

                // Plates (not walls) trim to the frame's own start and end points, then return
                // early; the wall path below uses the analytical core start and end instead and
                // also copies join data onto the segments.
                if (!GLOBAL_STATE.IsWall())
                {
                    // Если это плата то вернули площади назад

                    // Взяли первый сегмент
                    {
                        XYZ start;
                        XYZ end;
                        frameManager.GetFrameStartEndPointSimple(frameManager.Frame, frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, out start, out end);

                        // ......Start
                        try
                        {
                            // Построили плоскть на старте центтральной нги2
                            Plane planeInner = PlaneUtils.NewPlane(startToEndDirection, start);

                            // Если  "LeftSegmentGroup" 1 то это первый(левый) сегмент
                            // Если  "RightSegmentGroup" 1 то значит это единственный сегмент так как мы катали первый(левый) сегмент
                            TopProfileSegment segClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(
                                 planeInner,
                                 neededModel.LeftSegmentGroup.Segments,
                                 neededModel.RightSegmentGroup.Segments)
                                 as TopProfileSegment;

                            // Try to elongate or shorten
                            if (segClosest != null)
                            {
                                // и получили первый сегмент
                                // если он режется отверстием то не трогаем его
                                if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segClosest))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeInner, segClosest, false, false);
                                }

                                // With a single segment, its far end is also moved, here to
                                // CoreEnd. This relies on
                                // WallConnectionInfoValidForLenthenAnalytical being set; if it is
                                // null, the exception is swallowed by the surrounding catch and
                                // the far end stays as it was.
                                if (hasOneSegment)
                                {
                                    // Если котнтом один то обновить его из мат модели, так как он"LeftSegmentGroupІ" и "RightSegmentGroup" в то же время
                                    // Так как если мы при захвате отделили сегмент вверху то этот сегмент не будет обработан модулем который двигает нги2 и уменьшает размер треугольника так как
                                    //  он не взанимодействует ни с одним планками после захвата
                                    // планки в модели обновились после захвата и двжения нги2 и объединения сегментов нг

                                    planeInner = PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);

                                    // если  он режется отверстием то не трогаем его
                                    if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segClosest))
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeInner, segClosest, false, false);
                                    }
                                }
                            }
                        }
                        catch { }

                        // ......End
                        try
                        {
                            // Построили плоскть на конце центтральной нги2
                            Plane planeInner = PlaneUtils.NewPlane(startToEndDirection, end);

                            // Если  "LeftSegmentGroup" 1 то это первый(левый) сегмент
                            // Если  "RightSegmentGroup" 1 то значит это единственный сегмент так как мы катали первый(левый) сегмент
                            TopProfileSegment segClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(
                                 planeInner,
                                 neededModel.LeftSegmentGroup.Segments,
                                 neededModel.RightSegmentGroup.Segments)
                                 as TopProfileSegment;

                            // Try to elongate or shorten
                            if (segClosest != null)
                            {
                                // и получили первый сегмент
                                // если он режется отверстием то не трогаем его
                                if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segClosest))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeInner, segClosest, false, false);
                                }

                                // With a single segment, the start side is re-trimmed to
                                // the frame start point. The start-pass result is then overwritten from this
                                // end pass, so the last trim applied wins.
                                if (hasOneSegment)
                                {
                                    // Если котнтом один то обновить его из мат модели, так как он"LeftSegmentGroupІ" и "RightSegmentGroup" в то же время
                                    // Так как если мы при захвате отделили сегмент вверху то этот сегмент не будет обработан модулем который двигает нги2 и уменьшает размер треугольника так как
                                    //  он не взанимодействует ни с одним планками после захвата
                                    // планки в модели обновились после захвата и двжения нги2 и объединения сегментов нг

                                    planeInner = PlaneUtils.NewPlane(startToEndDirection, start);

                                    // если  он режется отверстием то не трогаем его
                                    if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segClosest))
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeInner, segClosest, false, false);
                                    }
                                }
                            }
                        }
                        catch { }
                    }

                    return;
                }

                // ......Start
                try
                {
                    // With no connection info, neither end of a wall profile is trimmed.
                    if (frameManager.WallConnectionInfoValidForLenthenAnalytical != null)
                    {
                        // Построили плоскть на старте центтральной нги2
                        Plane planeInner = PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);

                        // Если  "LeftSegmentGroup" 1 то это первый(левый) сегмент
                        // Если  "RightSegmentGroup" 1 то значит это единственный сегмент так как мы катали первый(левый) сегмент
                        TopProfileSegment segClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(
                             planeInner,
                             neededModel.LeftSegmentGroup.Segments,
                             neededModel.RightSegmentGroup.Segments)
                             as TopProfileSegment;

                        // Try to elongate or shorten
                        if (segClosest != null)
                        {
                            // Установить V соединения в зависимости от его типа
                            if (WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo._wall0JoinType))
                            {
                                segClosest.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                            }
                            // The analytical lengthen lines are assigned for every join type, even
                            // when the segment is not trimmed.
                            segClosest.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;

                            // и получили первый сегмент
                            // если он режется отверстием то не трогаем его
                            if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segClosest))
                            {
                                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeInner, segClosest, false, false);
                            }

                            // The single segment gets the end-side join data and
                            // LengthenAnalyticalLines1 here as well, because no other segment will
                            // take the end role.
                            if (hasOneSegment)
                            {
                                // Установить V соединения в зависимости от его типа
                                if (WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo._wall0JoinType))
                                {
                                    segClosest.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                                }
                                segClosest.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;

                                // Если котнтом один то обновить его из мат модели, так как он"LeftSegmentGroup" и "RightSegmentGroup" в то же время
                                // Так как если мы при захвате отделили сегмент вверху то этот сегмент не будет обработан модулем который двигает нги2 и уменьшает размер треугольника так как
                                //  он не взанимодействует ни с одним планками после захвата
                                // планки в модели обновились после захвата и двжения нги2 и объединения сегментов нг

                                planeInner = PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);

                                // если  он режется отверстием то не трогаем его
                                if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segClosest))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeInner, segClosest, false, false);
                                }
                            }
                        }
                    }
                }
                catch { }

                // ......End
                try
                {
                    if (frameManager.WallConnectionInfoValidForLenthenAnalytical != null)
                    {
                        // Построили плоскть на конце центтральной нги2
                        Plane planeInner = PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);

                        // Если  "LeftSegmentGroup" 1 то это первый(левый) сегмент
                        // Если  "RightSegmentGroup" 1 то значит это единственный сегмент так как мы катали первый(левый) сегмент
                        TopProfileSegment segClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(
                             planeInner,
                             neededModel.LeftSegmentGroup.Segments,
                             neededModel.RightSegmentGroup.Segments)
                             as TopProfileSegment;

                        // Try to elongate or shorten
                        if (segClosest != null)
                        {
                            // Установить V соединения в зависимости от его типа
                            if (WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo._wall0JoinType))
                            {
                                segClosest.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                            }
                            segClosest.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;

                            // и получили первый сегмент
                            // если он режется отверстием то не трогаем его
                            if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segClosest))
                            {
                                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeInner, segClosest, false, false);
                            }

                            // This mirrors the start pass for a single segment. The start join
                            // data and LengthenAnalyticalLines0 are written again from the same
                            // CoreStartInfo, so the repeat leaves the same values.
                            if (hasOneSegment)
                            {
                                // Установить V соединения в зависимости от его типа
                                if (WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo._wall0JoinType))
                                {
                                    segClosest.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                                }
                                segClosest.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;

                                // Если котнтом один то обновить его из мат модели, так как он"LeftSegmentGroup" и "RightSegmentGroup" в то же время
                                // Так как если мы при захвате отделили сегмент вверху то этот сегмент не будет обработан модулем который двигает нги2 и уменьшает размер треугольника так как
                                //  он не взанимодействует ни с одним планками после захвата
                                // планки в модели обновились после захвата и двжения нги2 и объединения сегментов нг

                                planeInner = PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);

                                // если  он режется отверстием то не трогаем его
                                if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segClosest))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeInner, segClosest, false, false);
                                }
                            }
                        }
                    }
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Переопределить модель профиля
        /// </summary>
        public static bool Recreate(
            TopProfileModel current,
            TopProfileModel needed)
        {
            bool retVal = false;

            if (needed.LeftSegmentGroup != null && current.LeftSegmentGroup != null)
            {
                if (needed.LeftSegmentGroup.Segments.Count > current.LeftSegmentGroup.Segments.Count)
                {
                    retVal = true;
                }
                else if (needed.LeftSegmentGroup.Segments.Count < current.LeftSegmentGroup.Segments.Count)
                {
                    retVal = true;
                }
            }

            if (needed.RightSegmentGroup != null && current.RightSegmentGroup != null)
            {
                if (needed.RightSegmentGroup.Segments.Count > current.RightSegmentGroup.Segments.Count)
                {
                    retVal = true;
                }
                else if (needed.RightSegmentGroup.Segments.Count < current.RightSegmentGroup.Segments.Count)
                {
                    retVal = true;
                }
            }

            return retVal;
        }
    }
}
