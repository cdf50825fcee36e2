/*
 * Places, moves or removes the Revit beams of the vertical elements that have been added to a
 * frame. Elements are grouped by GroupUid. If any member of a group is flagged DeleteGroup, the
 * whole group's beams are removed and its members are taken out of the frame's list. Otherwise
 * every element is laid with the custom-join block of the group's main element, which is the
 * member with the lowest NumberInGroup. For each item the block analyzer yields, the insert-line
 * calculator gives a center line, the item's translations shift that line, and the beam in the
 * matching slot is moved, created, or removed when the line hits an opening; locked beams are left
 * alone. An exception in one element stops only that element.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud
{
    /// <summary>
    /// Lays the vertical elements added to a frame, group by group: a group marked for deletion is
    /// taken out with its members; every other element is placed on its insert line with the
    /// members of the group's block (that of the group's main element, the first of the group).
    /// </summary>
    public class AdditionalStudUpdater
    {
        private readonly Document _doc;

        public AdditionalStudUpdater(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Groups are handled in turn. A missing manager or a missing vertical list gives no
        /// groups, and null entries are dropped before grouping.
        /// </summary>
        public void UpdateVerticalAdditionalElements(FramingUpdater framingUpdater, TotalFrame frame,
            WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // ToList fixes the groups before any deletion removes items from the same list of the
            // frame.
            var groups = (frame.AdditionalElementsManager?.Vertical ?? new List<AdditionalVerticalCreateData>())
                .Where(x => x != null).GroupBy(x => x.GroupUid).ToList();
            foreach (var group in groups)
            {
                UpdateGroup(group, frame, frameManager, openingBoxes, openingBoxesFromElements);
            }
        }

        /// <summary>
        /// Updates only the group of the given element, then marks all beams of that group with the
        /// additional-element stud type.
        /// </summary>
        public void UpdateSingleAdditionalVerticalAdditionalElement(FramingUpdater framingUpdater,
            AdditionalVerticalCreateData element, TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // Yields no group when no element of the frame's list shares the element's GroupUid,
            // for example when the element is absent from the frame; nothing is updated in that
            // case.
            var group = (frame.AdditionalElementsManager?.Vertical ?? new List<AdditionalVerticalCreateData>())
                .Where(x => x != null && x.GroupUid == element.GroupUid).GroupBy(x => x.GroupUid).FirstOrDefault();
            if (group == null)
            {
                return;
            }

            UpdateGroup(group, frame, frameManager, openingBoxes, openingBoxesFromElements);
            // Marking runs after the update, so beams created by UpdateGroup are included in the
            // list that gets marked.
            FrameMarker.GetFrameMarker(frame, frameManager.FrameHost)
                .SetFramingMark(group.SelectMany(x => x.GetAllBeams(_doc)).ToList(), StudType.VerAdditionalElementStud);
        }

        /// <summary>
        /// When the group is marked for deletion, removes its members and takes it out of the
        /// frame; true when it did.
        /// </summary>
        public bool DeleteAdditionalVerticalGroupIfDeleteNeeded(TotalFrame frame,
            IGrouping<string, AdditionalVerticalCreateData> group)
        {
            // Null members are skipped both in the flag test and in the removal.
            var elements = group.Where(x => x != null).ToList();
            // A single flagged member is enough to delete the whole group.
            if (!elements.Any(x => x.DeleteGroup))
            {
                return false;
            }

            foreach (var element in elements)
            {
                // An element that was never laid has no CreatedSegment and nothing to remove.
                element.CreatedSegment?.RemoveAllBeams(_doc);
            }

            // Removes from the frame's vertical list every member of this group; the
            // null-conditional calls make a missing manager or list a no-op.
            frame.AdditionalElementsManager?.Vertical?.RemoveAll(elements.Contains);
            return true;
        }

        private void UpdateGroup(IGrouping<string, AdditionalVerticalCreateData> group, TotalFrame frame,
            WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            if (DeleteAdditionalVerticalGroupIfDeleteNeeded(frame, group))
            {
                return;
            }

            // The main element has the smallest NumberInGroup: with numbers 4, 2 and 7, the main
            // is the one numbered 2. On a tie, First picks the earliest in group order.
            var minNumber = group.Min(x => x.NumberInGroup);
            var main = group.First(x => x.NumberInGroup == minNumber);
            // The main element is laid too, with its own block, like every other member.
            foreach (var element in group)
            {
                CreateUpdate(element, main, frame, frameManager, openingBoxes, openingBoxesFromElements);
            }
        }

        private void CreateUpdate(AdditionalVerticalCreateData element, AdditionalVerticalCreateData main,
            TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // Any exception stops the rest of this element silently; the remaining elements of the
            // group are still laid.
            try
            {
                // The block always comes from the main element, so every member gets the members
                // of the main's block.
                var block = main.Settings.Block;
                var analyzer = new CustomJoinAnalyzer(block, frame.GetCurrentLayerWidth(), _doc);
                var fv = frame.CommonWallFrameInfo.FrameV;
                // Analyzed at the origin with the frame's left-to-right and normal directions;
                // each item carries the translations that move the element's insert line onto that
                // member.
                var items = analyzer.AnalyzeT(XYZ.Zero, fv.LeftToRight, fv.Normal, fv.Normal, 0);
                var calculator = new AdditionalStudInsertLineCalculator(frameManager);
                // A null DissallowJoins counts as false.
                var dissallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue &&
                                     frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

                // index pairs each analyzed item with the framing-beam slot at the same position.
                var index = 0;
                foreach (var item in items)
                {
                    // The center line is computed per item from that item's family symbol, so it
                    // can differ between items.
                    var centerLine = calculator.GetInsertLineAndVerticalFrameSegment(out var vfs, element, item.Symbol.Symbol);
                    // When any item has no insert line, every beam of the element is removed,
                    // including those placed for earlier items, and the element is abandoned.
                    if (centerLine == null)
                    {
                        element.CreatedSegment?.RemoveAllBeams(_doc);
                        return;
                    }

                    // The segment is created the first time the element is laid and is reused
                    // afterwards.
                    if (element.CreatedSegment == null)
                    {
                        element.CreatedSegment = new VerticalFrameSegment(centerLine);
                    }

                    // Only on the first item is the profile curve reset and
                    // RemoveAddSegmentFramingBeams called with the block's total beam count,
                    // before any slot is read by index.
                    if (index == 0)
                    {
                        element.CreatedSegment.ProfileCurve.SetCurve(centerLine);
                        element.CreatedSegment.RemoveAddSegmentFramingBeams(block.Definition.GetTotalBeamCount(), _doc);
                    }

                    // Applies TranslationFromZeroXAxis first and then TranslationFromXAxisToYAxis
                    // to the center line, which gives this item's line.
                    var line = centerLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis))
                        .CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
                    var framingBeams = element.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                    // beam is null when the slot holds no element yet; a new beam is then created
                    // below.
                    var beam = framingBeams[index].GetBeam(_doc) as FamilyInstance;
                    // A locked beam is neither moved nor removed, and its parameters are not
                    // touched.
                    if (!BeamCreator.IsBeamLocked(beam))
                    {
                        // The line is tested against the opening boxes first; only when it misses
                        // them are the element-based boxes checked. That second check takes the
                        // line by ref, so the line used below is the one it leaves.
                        if (line.IsLineIntersectingBoxes(openingBoxes, true) ||
                            OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(frame.Get180(), ref line,
                                openingBoxesFromElements, item.Symbol.Symbol, ElementIntersectsBoundingBoxResolveType.Delete))
                        {
                            // The slot's beams are removed, but the slot stays and index still
                            // advances, which keeps later items on their own slots.
                            framingBeams[index].RemoveAll(_doc);
                        }
                        else
                        {
                            if (beam != null)
                            {
                                beam.AssignLocationCurve(line, item.Symbol.Symbol, element.CreatedSegment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
                            }
                            else
                            {
                                // A new beam is tagged with the frame host's UniqueId and placed
                                // on the host's level, then stored in the slot.
                                beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameManager.FrameHost.UniqueId, _doc,
                                    item.Symbol.Symbol, frameManager.FrameHostLevel, line, dissallowJoins);
                                framingBeams[index] = new FramingBeam(beam);
                            }

                            // Runs for a moved beam and for a new one alike.
                            UpdateParameters(beam, item, vfs, framingBeams[index], frame, frameManager);
                        }
                    }

                    // index advances for locked and removed beams as well, so item and slot stay
                    // aligned.
                    index++;
                }

                // Runs once, after every item of the element has been handled.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(element.CreatedSegment, _doc, block);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Runs in a set order: the common parameters, then rotation, then roof slope, which takes
        /// the isRotatingDisabled result returned by the rotation. Insert side, row and the special
        /// 180 case are set last. A missing item definition passes null through the
        /// null-conditional calls.
        /// </summary>
        private static void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            FramingBeam fb, TotalFrame frame, WallFramingManager frameManager)
        {
            BeamCreator.SetCenterAndOtherCommonParameters(beam, frame.GetCreateBeamData(), false);
            var isRotatingDisabled = BeamRotator.RotateStud(frameManager, beam, fb, item.Item?.JoinItemDefinition);
            BeamCreator.SetRoofSlope(beam, segment, frame, item.Item?.JoinItemDefinition?.ExtendEnds, true, true, null, null, isRotatingDisabled);
            FrameEndsUpdater.SetInsertLeftRight(beam, item.Item);
            CustomJoinUpdaterUtils.SetRowParameter(beam, item);
            BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
        }
    }
}
