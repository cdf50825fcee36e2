/*
 * Places noggings in a wall frame by running a series of passes through
 * NoggingsUpdater.CreateUpdateNoggings, each over managers that InitAllNoggingsManagers prepares
 * on the frame. The vertical managers run in one of two places, chosen from the vertical noggings
 * configuration: before the horizontal pass, or after the horizontal pass and the removal of
 * plate-intersecting noggings. The vertical free pass and the cut opening pass follow. All passes
 * share one frame polygon, the vertical stud symbol and the updater. Vertical passes get
 * openingBoxes for both box arguments, while horizontal and cut opening passes get
 * openingBoxesRealHeight as the second one. Before each manager the progress dialog is checked,
 * and a user cancel returns true at once without undoing what is already placed.
 */
using Ac.ProgressBar;

using Autodesk.Revit.DB;

using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;

using System;
using System.Collections.Generic;
using System.Linq;
using Object = System.Object;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service
{
    /// <summary>
    /// Same sequence as the mixup class, but vertical placement comes either before or after the
    /// horizontal one, as the configuration decides, and no manager filters are used.
    /// </summary>
    public class CreateUpdateNoggingsProcessManager
    {
        /// <summary>
        /// Returns true when the user stopped the run from the progress dialog; work that is
        /// already placed stays in the document.
        /// </summary>
        public bool CreateNoggings(WallFramingManager fMngr, List<OrientedXYZBox> tJoinBoxes, FramingUpdater reUpdater, List<OrientedXYZBox> openingBoxes)
        {
            // The empty list made here is replaced by the GetOpeningBoxes result below, then
            // extended with the gap T-join boxes.
            List<OrientedXYZBox> openingBoxesRealHeight = new List<OrientedXYZBox>();
            Boolean updateObjectCouldNotBeNull = false;
            // Read once and reused for manager initialisation, the vertical order decision and the
            // vertical free check.
            var defInfo = fMngr.Frame.GetDefaultFrameInfo();

            // Real-height opening boxes plus the T-join gaps are used only by the horizontal and
            // cut opening passes.
            openingBoxesRealHeight = OrientedXyzBoxUtils.GetOpeningBoxes(fMngr.Frame, fMngr.FrameHost.Document, true, false, true, true);

            // Only T-join boxes with IsGap set are appended, so the passes that receive this list
            // see those gaps alongside the real-height openings, and non-gap T-joins are left out.
            openingBoxesRealHeight.AddRange(tJoinBoxes.FindAll(x => x.IsGap));

            // This value is computed but nothing below reads it.
            updateObjectCouldNotBeNull = (fMngr.Frame.GetDefaultFrameInfo().DefaultCommonFramingSettings.ConfigType ==
                                          DataClasses.DefaultConfig.Config.ConfigurationType.WoodLog);

            // Must run before the manager lists and their settings are read.
            NoggingsManagerUtils.InitAllNoggingsManagers(fMngr.FrameHost,
                                                         fMngr.Frame,
                                                         defInfo,
                                                         fMngr.FrameHost.Document);

            // Stays empty for the whole run, so the vertical free and cut opening passes get no
            // extra element boxes.
            List<OrientedBoundingBoxFromElements> l_all_joining_other_element_boxes =
                new List<OrientedBoundingBoxFromElements>();

            // Sets which of the two vertical blocks below runs; exactly one of them runs on each
            // call.
            bool isVerticalPriorHorizontal = NoggingsUpdater.ShouldVerticalNoggingsBePlacedPriorToHorizontal(
                defInfo.VerticalNoggingsConfiguration);
            // The same vertical stud symbol is passed to every CreateUpdateNoggings call,
            // including the horizontal and cut opening passes.
            var symbolVStud = fMngr.FramingSymbols.VerticalStudSymbol.Symbol;
            // Computed once and not rebuilt between passes, so every pass gets this same polygon
            // object.
            FramePolygon framePolygon = fMngr.GetFramePolygon();
            // Vertical noggings placed before horizontal ones.
            if (isVerticalPriorHorizontal)
            {
                // Protection boxes are built again for each manager, because studs that earlier
                // managers added change them.
                foreach (NoggingsManager nm in fMngr.Frame.VerticalNoggingManagers.Managers)
                {
                    // A manager with InsertNoggings off is skipped entirely, with no cancel check
                    // and no protection boxes built for it.
                    if (nm.Settings.Settings.InsertNoggings)
                    {
                        // WasTerminatedByUser is read only while the dialog is shown, so without a
                        // dialog the run cannot be stopped at these checks.
                        if (Progress.IsShown)
                        {
                            if (Progress.WasTerminatedByUser)
                            {
                                // Returning here skips the plate protection, the horizontal pass,
                                // the cleanup and all later passes, and keeps the noggings that
                                // earlier managers placed.
                                return true;
                            }
                        }

                        // Built just before this manager's own call, so it reflects studs from
                        // managers earlier in the list but not the ones this manager is about to
                        // add.
                        var protectionBoxes = 
                            LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(nm, fMngr.Frame,
                                                                                                 fMngr.FrameHost, null);

                        // Passing openingBoxes twice means the real-height boxes and T-join gaps
                        // are not applied to vertical noggings; false is the flag that only the
                        // cut opening pass sets to true.
                        NoggingsUpdater.CreateUpdateNoggings(nm,
                                                             framePolygon,
                                                             fMngr.FrameHost.Document,
                                                             fMngr.Frame,
                                                             fMngr.FrameHost,
                                                             fMngr.FrameHostProfile,
                                                             reUpdater,
                                                             openingBoxes,
                                                             openingBoxes,
                                                             false,
                                                             symbolVStud,
                                                             protectionBoxes);
                    }
                }
            }

            // Built after a vertical block placed first, so here the plate protection reflects
            // those vertical noggings.
            List<OrientedBoundingBoxFromElements> plateProtectionBoxes =
                LimiitingFrameBoxesUtils.GetProtectionBoxesCantOverlapPlates(fMngr.Frame, fMngr.FrameHost);

            // Horizontal noggings.
            foreach (NoggingsManager nm in fMngr.Frame.NoggingManagers.Managers)
            {
                // Horizontal managers get no protection boxes of their own and all share
                // plateProtectionBoxes, which is built once above.
                if (nm.Settings.Settings.InsertNoggings)
                {
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            // A cancel here leaves the horizontal noggings placed so far in place,
                            // and the plate-distance deletion below does not run for them.
                            return true;
                        }
                    }

                    // Differs from the vertical calls only in the second box list and the
                    // protection boxes: openingBoxesRealHeight, which includes the gap T-join
                    // boxes, and plateProtectionBoxes.
                    NoggingsUpdater.CreateUpdateNoggings(nm,
                                                         framePolygon,
                                                         fMngr.FrameHost.Document,
                                                         fMngr.Frame,
                                                         fMngr.FrameHost,
                                                         fMngr.FrameHostProfile,
                                                         reUpdater,
                                                         openingBoxes,
                                                         openingBoxesRealHeight,
                                                         false,
                                                         symbolVStud,
                                                         plateProtectionBoxes);
                }
            }

            ////////////////////////////////////
            try
            {
                // The deletion of noggings near the plates runs after the horizontal pass and
                // before the late vertical block, and any error is swallowed.
                var plateDistanceCheck = new DeleteNoggingIfLessThenMinimalDistanceFromPlates(fMngr.Frame, fMngr.FrameHost);
                // Where keeps only the noggings that IsNoggingIntersectingPlate reports true, and
                // ToList fixes the Id list before anything is deleted. For example, with three
                // horizontal noggings of which one crosses a plate, only that one Id is collected.
                var noggings =
                    fMngr.Frame.GetHorizontalNoggingBeams(fMngr.FrameHost.Document)
                        .Where(nogging=> plateDistanceCheck.IsNoggingIntersectingPlate(nogging)).Select(x=> x.Id).ToList();

              // If finding or deleting throws, the empty catch lets the run go on to the later
              // passes, and noggings that cross a plate may then stay.
              DocumentUtils.DeleteElements(noggings , fMngr.FrameHost.Document);
            }
            catch
            {
            }

            //////////////////////
            // Vertical noggings placed after horizontal ones.
            if (isVerticalPriorHorizontal == false)
            {
                // Runs when the configuration puts vertical placement after horizontal, so these
                // noggings come after the plate-distance deletion and are not covered by
                // plateProtectionBoxes.
                foreach (NoggingsManager nm in fMngr.Frame.VerticalNoggingManagers.Managers)
                {
                    if (nm.Settings.Settings.InsertNoggings)
                    {
                        if (Progress.IsShown)
                        {
                            if (Progress.WasTerminatedByUser)
                            {
                                return true;
                            }
                        }

                        var protectionBoxes =
                            LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(nm, fMngr.Frame,
                                                                                                 fMngr.FrameHost, null);

                        // The arguments match the early vertical block, so the two blocks differ
                        // only in when they run relative to the horizontal pass.
                        NoggingsUpdater.CreateUpdateNoggings(nm,
                                                             framePolygon,
                                                             fMngr.FrameHost.Document,
                                                             fMngr.Frame,
                                                             fMngr.FrameHost,
                                                             fMngr.FrameHostProfile,
                                                             reUpdater,
                                                             openingBoxes,
                                                             openingBoxes,
                                                             false,
                                                             symbolVStud,
                                                             protectionBoxes);
                    }
                }
            }

            // Vertical free noggings.
            if (defInfo.DefaultVerticalFreeNoggingInfo.InsertNoggings)
            {
                // Only one cancel check is needed here, because this pass uses the frame's single
                // VerticalFreeNoggingManager instead of a manager list.
                if (Progress.IsShown)
                {
                    if (Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }

                // Gated by the default frame info flag rather than the manager's own Settings, and
                // given the empty element box list instead of protection boxes.
                NoggingsUpdater.CreateUpdateNoggings(fMngr.Frame.VerticalFreeNoggingManager,
                                                     framePolygon,
                                                     fMngr.FrameHost.Document,
                                                     fMngr.Frame,
                                                     fMngr.FrameHost,
                                                     fMngr.FrameHostProfile,
                                                     reUpdater,
                                                     openingBoxes,
                                                     openingBoxes,
                                                     false,
                                                     symbolVStud,
                                                     l_all_joining_other_element_boxes);
            }

            // Cut opening noggings.
            foreach (NoggingsManager nm in fMngr.Frame.CutOpeningNoggingManagers.Managers)
            {
                // Each cut opening manager is gated by its own InsertNoggings flag, and no filter
                // or order setting applies to this pass.
                if (nm.Settings.Settings.InsertNoggings)
                {
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            return true;
                        }
                    }

                    // The only call that passes true for the flag; like the horizontal pass it
                    // uses openingBoxesRealHeight, but with the empty element box list.
                    NoggingsUpdater.CreateUpdateNoggings(nm,
                                                         framePolygon,
                                                         fMngr.FrameHost.Document,
                                                         fMngr.Frame,
                                                         fMngr.FrameHost,
                                                         fMngr.FrameHostProfile,
                                                         reUpdater,
                                                         openingBoxes,
                                                         openingBoxesRealHeight,
                                                         true,
                                                         symbolVStud,
                                                         l_all_joining_other_element_boxes);
                }
            }

            // Only reports a cancel made during the final pass; an earlier cancel has already
            // returned true.
            return Progress.IsShown && Progress.WasTerminatedByUser;
        }
    }
}
