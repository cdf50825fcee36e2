/*
 * Creates or updates all nogging kinds for one wall frame by running a fixed sequence of passes,
 * each handing one group of nogging managers to NoggingsUpdater.CreateUpdateNoggings.
 * CreateNoggings first gathers shared inputs: opening boxes, the frame polygon, the vertical stud
 * symbol and plate protection boxes. It then runs long vertical, long horizontal, a cleanup that
 * deletes horizontal noggings hitting plates, short vertical, short horizontal, vertical
 * split-by-other-elements, vertical free and cut-opening passes. Each pass checks the progress bar
 * before every manager and returns true on user cancellation. That true result ends the sequence
 * at once and is returned to the caller.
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
    /// Holds no state; everything a pass needs is passed in from CreateNoggings, and the helper
    /// passes are static.
    /// </summary>
    public class CreateUpdateNoggingsProcessManagerMixup
    {
        /// <summary>
        /// Returns true when the user cancelled through the progress bar and false when every pass
        /// ran. Because each pass returns as soon as cancellation is seen, the later passes are
        /// skipped. For example, a cancel seen before the second of three short horizontal managers
        /// makes CreateHorizontal return true, and the split, free and cut-opening passes never
        /// run.
        /// </summary>
        public bool CreateNoggings(WallFramingManager fMngr, List<OrientedXYZBox> tJoinBoxes, FramingUpdater reUpdater, List<OrientedXYZBox> openingBoxes)
        {
            List<OrientedXYZBox> openingBoxesRealHeight = new List<OrientedXYZBox>();
            Boolean updateObjectCouldNotBeNull = false;
            var defInfo = fMngr.Frame.GetDefaultFrameInfo();
            // These boxes are built from the frame and its host document, separately from the
            // openingBoxes argument. Only the horizontal and cut-opening passes receive them as
            // their second opening list; the vertical and free passes get openingBoxes for both
            // lists.
            openingBoxesRealHeight = OrientedXyzBoxUtils.GetOpeningBoxes(fMngr.Frame, fMngr.FrameHost.Document, true,
                                                                         false, true, true);
            // Only T-join boxes flagged IsGap are added, so gaps at T-joins are handled alongside
            // real openings in that list.
            openingBoxesRealHeight.AddRange(tJoinBoxes.FindAll(x => x.IsGap));
            updateObjectCouldNotBeNull = (fMngr.Frame.GetDefaultFrameInfo().DefaultCommonFramingSettings.ConfigType ==
                                          DataClasses.DefaultConfig.Config.ConfigurationType.WoodLog);
            // Runs before any pass, because every pass reads the frame's nogging manager
            // collections or its vertical free manager.
            NoggingsManagerUtils.InitAllNoggingsManagers(fMngr.FrameHost, fMngr.Frame, defInfo,
                                                         fMngr.FrameHost.Document);

            List<OrientedBoundingBoxFromElements> l_all_joining_other_element_boxes =
                new List<OrientedBoundingBoxFromElements>();

            bool isVerticalPriorHorizontal = NoggingsUpdater.ShouldVerticalNoggingsBePlacedPriorToHorizontal(
                defInfo.VerticalNoggingsConfiguration);
            // The vertical stud symbol is fetched once and passed to every pass, including the
            // horizontal ones.
            var symbolVStud = fMngr.FramingSymbols.VerticalStudSymbol.Symbol;
            // The frame polygon is computed once here and shared by all passes rather than rebuilt
            // per manager.
            FramePolygon framePolygon = fMngr.GetFramePolygon();

            // CreateUpdateCreateVerticalLongNoggings.
            if (CreateVerticalNoggings(fMngr,
                                      reUpdater,
                                      openingBoxes,
                                      framePolygon,
                                      symbolVStud,
                                      NoggingMixupProcessBase.IsUseLongNoggingsVertical))
                return true;

            // Computed after the long vertical pass and reused for both horizontal passes. The
            // vertical passes instead compute their own protection boxes for each manager.
            List<OrientedBoundingBoxFromElements> protectionBoxes =
                LimiitingFrameBoxesUtils.GetProtectionBoxesCantOverlapPlates(fMngr.Frame, fMngr.FrameHost);
            
            // Long horizontal noggings.
            if (CreateHorizontal(fMngr,
                                 reUpdater,
                                 openingBoxes,
                                 framePolygon,
                                 openingBoxesRealHeight,
                                 symbolVStud,
                                 protectionBoxes,
                                 NoggingMixupProcessBase.IsUseLongNoggings))
                return true;

            ////////////////////////////////////
            try
            {
                // This cleanup sits between the long and the short passes, so it acts on the
                // horizontal noggings that exist at that point, before any short noggings are
                // created.
                var plateDistanceCheck = new DeleteNoggingIfLessThenMinimalDistanceFromPlates(fMngr.Frame, fMngr.FrameHost);
                // Takes the frame's horizontal nogging beams, keeps those the plate check reports
                // as intersecting a plate, and collects their ids for one delete call.
                var noggings =
                    fMngr.Frame.GetHorizontalNoggingBeams(fMngr.FrameHost.Document)
                        .Where(nogging=> plateDistanceCheck.IsNoggingIntersectingPlate(nogging)).Select(x=> x.Id).ToList();

              // Any exception from the check or the delete is swallowed, so a failed cleanup does
              // not stop the short, split, free and cut-opening passes that follow.
              DocumentUtils.DeleteElements(noggings , fMngr.FrameHost.Document);
            }
            catch
            {
            }

            //////////////////////
            // CreateUpdateCreateVerticalShortNoggings.
            if (CreateVerticalNoggings(fMngr,
                                      reUpdater,
                                      openingBoxes,
                                      framePolygon,
                                      symbolVStud,
                                      NoggingMixupProcessBase.IsUseShortNoggingsVertical))
                return true;

            // Short horizontal noggings.
            if (CreateHorizontal(fMngr,
                                 reUpdater,
                                 openingBoxes,
                                 framePolygon,
                                 openingBoxesRealHeight,
                                 symbolVStud,
                                 protectionBoxes,
                                 NoggingMixupProcessBase.IsUseShortNoggings))
                return true;

            // Vertical noggings split by other elements.
            if (CreateVerticalNoggings(fMngr,
                                      reUpdater,
                                      openingBoxes,
                                      framePolygon,
                                      symbolVStud,
                                      NoggingMixupProcessBase.IsOtherElementsSplitMe))
                return true;

            // Vertical free noggings.
            if (CreateVerticalFree(fMngr,
                                   reUpdater,
                                   openingBoxes,
                                   defInfo,
                                   framePolygon,
                                   symbolVStud,
                                   l_all_joining_other_element_boxes)) return true;

            // Cut opening noggings.
            if (CreateCutOpenings(fMngr,
                                  reUpdater,
                                  openingBoxes,
                                  framePolygon,
                                  openingBoxesRealHeight,
                                  symbolVStud,
                                  l_all_joining_other_element_boxes)) return true;

            // The helpers only check for cancellation before each manager, so this final check
            // reports a cancel that happened during the last managers processed.
            return Progress.IsShown && Progress.WasTerminatedByUser;
        }

        /// <summary>
        /// Handles the frame's regular nogging managers. The predicate picks the long or short
        /// group, so the same loop serves both horizontal passes. Plate protection boxes are passed
        /// through as the limiting boxes.
        /// </summary>
        private static Boolean CreateHorizontal(WallFramingManager fMngr,
                                                FramingUpdater reUpdater,
                                                List<OrientedXYZBox> openingBoxes,
                                                FramePolygon framePolygon,
                                                List<OrientedXYZBox> openingBoxesRealHeight,
                                                FamilySymbol verticalStudSymbol,
                                                List<OrientedBoundingBoxFromElements> boxes,
                                                Predicate<NoggingsManager> filter)
        {
            foreach (NoggingsManager nm in fMngr.Frame.NoggingManagers.Managers)
            {
                // A manager is processed only when its own settings enable insertion and the
                // predicate accepts it. Managers failing either test are skipped without a
                // progress check.
                if (nm.Settings.Settings.InsertNoggings && filter(nm))
                {
                    // Cancellation is checked only while the progress bar is shown. Without it,
                    // the loop always runs every eligible manager.
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            // Returning here leaves the remaining managers in this collection
                            // unprocessed.
                            return true;
                        }
                    }

                    // The false flag is what separates this call from the cut-opening pass, which
                    // passes true with the same argument layout.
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
                                                         verticalStudSymbol,
                                                         boxes);
                }
            }

            return false;
        }

        /// <summary>
        /// Handles the frame's cut-opening managers. It applies no predicate, so every manager with
        /// insertion enabled is processed.
        /// </summary>
        private static Boolean CreateCutOpenings(WallFramingManager fMngr,
                                                 FramingUpdater reUpdater,
                                                 List<OrientedXYZBox> openingBoxes,
                                                 FramePolygon framePolygon,
                                                 List<OrientedXYZBox> openingBoxesRealHeight,
                                                 FamilySymbol verticalStudSymbol,
                                                 List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            foreach (NoggingsManager nm in fMngr.Frame.CutOpeningNoggingManagers.Managers)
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

                    // Passes true in the flag position where the other passes pass false, along
                    // with the real-height opening list.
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
                                                         verticalStudSymbol,
                                                         openingBoxesFromElements);
                }
            }

            return false;
        }

        /// <summary>
        /// Handles the single vertical free manager rather than a collection. It is gated by the
        /// frame's default vertical free settings instead of the manager's own settings.
        /// </summary>
        private static Boolean CreateVerticalFree(WallFramingManager fMngr,
                                                  FramingUpdater reUpdater,
                                                  List<OrientedXYZBox> openingBoxes,
                                                  DefaultFrameInfo dfi,
                                                  FramePolygon framePolygon,
                                                  FamilySymbol verticalStudSymbol,
                                                  List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // When insertion is disabled, the method returns false without checking the progress
            // bar, so a cancel here is only seen by a later pass or the final check.
            if (dfi.DefaultVerticalFreeNoggingInfo.InsertNoggings)
            {
                if (Progress.IsShown)
                {
                    if (Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }


                // openingBoxes fills both opening-list parameters, so this pass does not use the
                // real-height boxes with gap T-joins.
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
                                                     verticalStudSymbol,
                                                     openingBoxesFromElements);
            }

            return false;
        }

        /// <summary>
        /// Handles the frame's vertical nogging managers and is called three times with different
        /// predicates for long, short and split-by-other-elements managers. Each selected manager
        /// gets limiting boxes built for that manager.
        /// </summary>
        private static Boolean CreateVerticalNoggings(WallFramingManager fMngr,
                                                      FramingUpdater reUpdater,
                                                      List<OrientedXYZBox> openingBoxes,
                                                      FramePolygon framePolygon,
                                                      FamilySymbol verticalStudSymbol,
                                                      Predicate<NoggingsManager> filter)
        {
            foreach (NoggingsManager nm in fMngr.Frame.VerticalNoggingManagers.Managers)
            {
                if (nm.Settings.Settings.InsertNoggings && filter(nm))
                {
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            return true;
                        }
                    }

                    // Built inside the loop because the boxes depend on the current manager. The
                    // last argument is passed as null here.
                    var protectionBoxes = 
                        LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(nm, fMngr.Frame,
                                                                                             fMngr.FrameHost, null);
                    // Like the free pass, this passes openingBoxes for both opening lists and
                    // false for the flag. The per-manager protection boxes take the place of the
                    // plate protection boxes used by the horizontal passes.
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
                                                         verticalStudSymbol,
                                                         protectionBoxes);
                }
            }

            // Reached only when no cancellation was seen before any eligible manager, telling
            // CreateNoggings to continue with its next pass.
            return false;
        }
    }
}
