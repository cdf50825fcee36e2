using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    /// <summary>
    /// Updates the support studs added to a frame group by group: a group marked for deletion is
    /// taken out with its members, every other stud is laid again after the group's main stud (the
    /// first of the group).
    /// </summary>
    public class AdditionalVerticalSupportStudGroupUpdater
    {
        private readonly FramingUpdater _framingUpdater;

        public AdditionalVerticalSupportStudGroupUpdater(FramingUpdater framingUpdater)
        {
            _framingUpdater = framingUpdater;
        }

        /// <summary>
        /// Old stud families take their start angle at the bottom face whichever way the stud was
        /// drawn: a stud drawn from its top down gets its start and end slope angles swapped.
        /// </summary>
        public static void FixOldAdditionalStudFamilyStartEndAngleSituation(TotalFrame frame, Element beam)
        {
            var line = (beam?.Location as LocationCurve)?.Curve as Line;
            var bottomToTop = frame?.CommonWallFrameInfo?.FrameV?.BottomToTop;
            if (line == null || bottomToTop == null || line.Direction.DotProduct(bottomToTop) >= 0)
            {
                return;
            }
            var start = FramingParameterUtils.GetParameterValueAsDoubleNotNullable(beam, GLOBAL_PARAMETERS.SLOPE_START);
            var end = FramingParameterUtils.GetParameterValueAsDoubleNotNullable(beam, GLOBAL_PARAMETERS.SLOPE_END);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, end);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, start);
        }

        /// <summary>The same for a stud of the frame that is not an added one (a T join's).</summary>
        public static void FixOldAdditionalStudFamilyStartEndAngleSituationNonAdditionsStud(TotalFrame frame, Element beam)
        {
            FixOldAdditionalStudFamilyStartEndAngleSituation(frame, beam);
        }

        public void UpdateSupportStuds(List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            var supportStuds = _framingUpdater._frameManager.Frame.AdditionalElementsManager?.VerticalSupportStuds;
            if (supportStuds == null)
            {
                return;
            }

            var deleted = new List<AdditionalVerticalAdditionalStudCreateData>();
            foreach (var group in supportStuds.Where(x => x != null).GroupBy(x => x.GroupUid).ToList())
            {
                UpdateAdditionalVerticalSupportStudGroup(openingBoxes, group, deleted, openingBoxesFromElements);
            }

            supportStuds.RemoveAll(deleted.Contains);
        }

        public void UpdateSingleAdditionalVerticalSupportStudAdditionalElement(
            AdditionalVerticalAdditionalStudCreateData supportStud, List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            var frameManager = _framingUpdater._frameManager;
            var group = frameManager.Frame.AdditionalElementsManager?.VerticalSupportStuds?
                .Where(x => x != null && x.GroupUid == supportStud.GroupUid).GroupBy(x => x.GroupUid).FirstOrDefault();
            if (group == null)
            {
                return;
            }

            var deleted = new List<AdditionalVerticalAdditionalStudCreateData>();
            UpdateAdditionalVerticalSupportStudGroup(openingBoxes, group, deleted, openingBoxesFromElements);
            frameManager.Frame.AdditionalElementsManager.VerticalSupportStuds.RemoveAll(deleted.Contains);
            VerticalSupportUpdater.ShortUpdate(frameManager, supportStud.GroupUid);
        }

        /// <summary>
        /// Lays the studs of one group again; when the group is marked for deletion, its members are
        /// removed and its studs are added to deleted, for the caller to take out of the frame.
        /// </summary>
        public void UpdateAdditionalVerticalSupportStudGroup(List<OrientedXYZBox> openingBoxes,
            IGrouping<string, AdditionalVerticalAdditionalStudCreateData> group,
            List<AdditionalVerticalAdditionalStudCreateData> deleted,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            var doc = _framingUpdater._frameManager.FrameHost.Document;
            if (group.Any(x => x.DeleteGroup))
            {
                RemoveBeams(group, doc);
                deleted.AddRange(group);
                return;
            }

            var minNumber = group.Min(x => x.NumberInGroup);
            var main = group.First(x => x.NumberInGroup == minNumber);
            var updater = new VerticalSupportUpdater(_framingUpdater._frameManager, openingBoxes, openingBoxesFromElements);
            foreach (var supportStud in group)
            {
                updater.CreateUpdateSupportStud(supportStud, main);
            }
        }

        /// <summary>
        /// When the group is marked for deletion, removes its members and takes its studs out of
        /// the frame; true when it did.
        /// </summary>
        public static bool DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(TotalFrame frame, Document doc,
            IGrouping<string, AdditionalVerticalAdditionalStudCreateData> group)
        {
            var studs = group.Where(x => x != null).ToList();
            if (!studs.Any(x => x.DeleteGroup))
            {
                return false;
            }

            RemoveBeams(studs, doc);
            frame.AdditionalElementsManager?.VerticalSupportStuds?.RemoveAll(studs.Contains);
            return true;
        }

        private static void RemoveBeams(IEnumerable<AdditionalVerticalAdditionalStudCreateData> studs, Document doc)
        {
            foreach (var stud in studs)
            {
                stud.CreatedSegment?.RemoveAllBeams(doc);
            }
        }
    }
}
