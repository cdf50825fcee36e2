using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// Lays the horizontal elements added to a frame, group by group: each element runs between the
    /// members it starts and ends at, at its place in the group's array (the main element's first
    /// array: offset from the picked point, then one spacing per element), and is built of the
    /// group's nogging block. Elements added from outside beams keep those beams.
    /// </summary>
    public class AdditionalHorizontalGroupUpdater
    {
        private readonly FramingUpdater _framingUpdater;

        public AdditionalHorizontalGroupUpdater(FramingUpdater framingUpdater)
        {
            _framingUpdater = framingUpdater;
        }

        public void UpdateHorizontalAdditionalElements(TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes)
        {
            var groups = (frame.AdditionalElementsManager?.GetAllHorizontal() ?? new List<AdditionalElementCreateData>())
                .GroupBy(x => x.GroupUid).ToList();
            foreach (var group in groups)
            {
                UpdateGroup(group, frame, frameManager, openingBoxes);
            }
        }

        public void UpdateSingleAdditionalHorizontalAdditionalElement(string groupUid, TotalFrame frame,
            WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
        {
            var group = (frame.AdditionalElementsManager?.GetAllHorizontal() ?? new List<AdditionalElementCreateData>())
                .Where(x => x.GroupUid == groupUid).GroupBy(x => x.GroupUid).FirstOrDefault();
            if (group == null)
            {
                return;
            }

            UpdateGroup(group, frame, frameManager, openingBoxes);
            var beams = group.SelectMany(x => x.GetAllBeams(frameManager.FrameHost.Document)).ToList();
            FrameMarker.GetFrameMarker(frame, frameManager.FrameHost).SetFramingMark(beams, StudType.HorAdditionalElementStud);
        }

        private void UpdateGroup(IGrouping<string, AdditionalElementCreateData> group, TotalFrame frame,
            WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
        {
            var doc = frameManager.FrameHost.Document;
            var main = GetMainHorizontalGroupElement(group);
            if (main.DeleteGroup)
            {
                DeleteAdditionalHorizontalGroup(frame, group.Key, doc, false);
                return;
            }

            if (main.HorizontalAdditionalElementType.IsExternal())
            {
                return;
            }

            foreach (var element in group)
            {
                var curve = GetInsertCurve(element, main, frameManager);
                if (curve == null || curve.IsLineIntersectingBoxes(openingBoxes, true))
                {
                    element.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
                    continue;
                }

                if (element.CreatedSegment?.ProfileCurve == null)
                {
                    element.CreatedSegment = new HorizontalFrameSegment(curve, element.NumberInGroup, FrameSide.Center);
                }
                else
                {
                    element.CreatedSegment.ProfileCurve.SetCurve(curve);
                }

                element.CreatedSegment.LeftUID = element.StartSegment.SegmentUID;
                element.CreatedSegment.RightUID = element.EndSegment.SegmentUID;
                var noggingManager = new NoggingsManager(main.NoggingSettings);
                new NoggingBlockUpdater(frameManager, noggingManager, frameManager.FramingSymbols.VerticalStudSymbol.Symbol,
                        _framingUpdater.GetOpeningBoxesFromElements(false), false)
                    .CreateUpdate(new List<HorizontalFrameSegment> { element.CreatedSegment }, main.NoggingSettings.Settings.Array1,
                        main.NoggingSettings.Block);
            }

            var cutter = new AdditionalHorizontalNoggingsCutter(frame, doc);
            foreach (var element in group)
            {
                cutter.Cut(element);
            }
        }

        /// <summary>
        /// The line between the start and end members, through the picked point moved along the
        /// array's direction by the array offset and one spacing for each element before this one.
        /// </summary>
        private static Line GetInsertCurve(AdditionalElementCreateData element, AdditionalElementCreateData main,
            WallFramingManager frameManager)
        {
            var doc = frameManager.FrameHost.Document;
            if (element.StartSegment?.GetSegmentBeamAndRefreshInfo(doc, frameManager) == null ||
                element.EndSegment?.GetSegmentBeamAndRefreshInfo(doc, frameManager) == null)
            {
                return null;
            }

            var fv = frameManager.Frame.CommonWallFrameInfo.FrameV;
            var array = main.NoggingSettings.Settings.Array1;
            var direction = array.ArrayDirection.IsFromTop() ? fv.BottomToTop.Negate() : fv.BottomToTop;
            var point = element.StartSegment.PickedSegmentPoint ?? element.StartSegment.SegmentLine.GetEndPoint(0);
            point = point + direction * (array.Offset + (element.NumberInGroup - 1) * array.Spacing);

            var across = LineUtils.NewLineUnbound(point, fv.LeftToRight);
            var start = IntersectionUtils.GetCurvesIntersectionPoint(element.StartSegment.SegmentLine, across, null);
            var end = IntersectionUtils.GetCurvesIntersectionPoint(element.EndSegment.SegmentLine, across, null);
            if (start == null || end == null || start.IsAlmostEqualTo(end))
            {
                return null;
            }

            return frameManager.DatumPlane.PushCurveOnPlane(LineUtils.NewLineBound(start, end), true) as Line;
        }

        /// <summary>The group's main element: the first of it.</summary>
        public static AdditionalElementCreateData GetMainHorizontalGroupElement(IGrouping<string, AdditionalElementCreateData> group)
        {
            var minNumber = group.Min(x => x.NumberInGroup);
            return group.First(x => x.NumberInGroup == minNumber);
        }

        /// <summary>The main element of the group the element is in, within the frame; null when the frame holds none of it.</summary>
        public static AdditionalElementCreateData GetMainGroupElementAdditionHorizontal(AdditionalElementCreateData element,
            TotalFrame frame)
        {
            var group = frame?.AdditionalElementsManager?.GetAllHorizontal().Where(x => x.GroupUid == element?.GroupUid)
                .GroupBy(x => x.GroupUid).FirstOrDefault();
            return group == null ? null : GetMainHorizontalGroupElement(group);
        }

        /// <summary>
        /// Takes the group out of the frame and removes the members made for it. Members that were
        /// outside beams added to the frame are removed only when deleteExternal is set.
        /// </summary>
        public static void DeleteAdditionalHorizontalGroup(TotalFrame frame, string groupUid, Document doc, bool deleteExternal)
        {
            var group = frame?.AdditionalElementsManager?.Horizontal?.FindAll(x => x != null && x.GroupUid == groupUid);
            if (group == null)
            {
                return;
            }

            foreach (var element in group)
            {
                if (!element.HorizontalAdditionalElementType.IsExternal() || deleteExternal)
                {
                    element.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
                }

                frame.AdditionalElementsManager.Horizontal.Remove(element);
            }
        }
    }
}
