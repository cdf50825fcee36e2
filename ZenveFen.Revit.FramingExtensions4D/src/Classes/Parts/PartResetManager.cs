/*
 * Resets Revit parts of a framing host back to their original, unsplit state, while guarding parts
 * that already carry a frame. Before a framed part is reset, the user is asked once to cancel,
 * skip framed parts, or delete their frames and continue. That answer is kept in a field and
 * governs every later reset made by the same instance. Layer-driven methods choose the parts to
 * reset from each layer's link configuration, reset each topmost parent part once, then regenerate
 * the document and reapply per-layer hiding. Split data persisted on the topmost part is cleared
 * with each single reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using Ac.Mui;
using ZenveFen.ElementUtils.PartUtilities;
using Autodesk.Revit.DB;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.CollectionExtensions;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts
{
    public class PartResetManager
    {
        /// <summary>
        /// Answer from the framed-part dialog; it stays set for the instance's lifetime, so a new
        /// instance is needed to ask again.
        /// </summary>
        private ResetPartWithFrameConflictResolution _framedPartResolution;


        public PartResetManager()
        {
            
        }


        /// <summary>
        /// Resets sheathing layers, then returns every part of the parent host; when the user chose
        /// to skip framed parts, framed parts are left out of the result.
        /// </summary>
        public List<Part> GetAllPartsWithSheathingPartsResetedToOriginal(FramingHost frameHost)
        {
            //taky musim volat GetAllParts
            //nejdriv ale chci sheathingParty resetnout, aby se render je brali v potaz

            ResetSheathingParts(frameHost);

            var parts = PartUtilities.GetAllParts(frameHost.ParentHost);

            if (this.IsSkip())
            {
                var filter = new FramedPartSelectionFilter(false);
                parts = parts.Where(part => !filter.AllowElement(part)).ToList();
            }

            return parts;
        }

        public Result ResetAllParts(HostObject frameParentHost)
        {
            var parts = PartUtilities.GetAllParts(frameParentHost);

            // This first pass shows the dialog on the first framed part and, in delete mode,
            // removes frames before anything is reset; a cancel stops the method with
            // Result.Cancelled.
            foreach (var part in parts)
            {
                if (SkipOrDeleteFrameWhenPartIsFramed(part))
                {
                    if (IsCanceled())
                        return Result.Cancelled;
                }
            }
            

            if (this.IsSkip())
            {
                //reset jen ty parts, ktere nejsou framed
                var filter = new FramedPartSelectionFilter(false);
                var partsNotFramed = parts.Where(part => !filter.AllowElement(part)).ToList();
                var framedParts = parts.Where(part => filter.AllowElement(part)).ToList();


                // Resets act on topmost parents, so a parent is dropped when a framed part shares
                // it: a parent P split into framed A and unframed B appears in both lists, so P is
                // not reset and A keeps its frame.
                var notFramedPartsMostParentParts = partsNotFramed.Select(part => part.GetPartsMostParentPart()).DistinctByExt(x => x.Id).ToList();
                var parentFramedParts = framedParts.Select(part => part.GetPartsMostParentPart()).DistinctByExt(x => x.Id).ToList();


                notFramedPartsMostParentParts.RemoveAll(x => parentFramedParts.Any(y => x.Id == y.Id));

                notFramedPartsMostParentParts.ForEach(x => this.ResetSinglePart(x));
            }
            else
            {
                // Without skip, either no part was framed or the loop above already deleted the
                // frames, so the whole host is reset in one call.
                PartUtilities.ResetPartsToOriginal(frameParentHost);
            }
            
            return Result.Succeeded;
        }

        public List<Part> GetAllResetPartsNotPredefinedToBeFramedToOriginal(FramingHost frameHost)
        {
            ResetPartsNotPredefinedToBeFramed(frameHost);

            // The parts are read again after the reset, so the list reflects the parts as they now
            // exist.
            return PartUtilities.GetAllParts(frameHost.ParentHost);
        }

        private Result ResetPartsNotPredefinedToBeFramed(FramingHost frameHost)
        {
            try
            {
                if (frameHost != null)
                {
                    var layersWithConfigAndParts = AssemblyPartsByConfigUtilities.GetAllPartsWithLinkInfo(frameHost);
                    
                    foreach (var layerWithConfigAndParts in layersWithConfigAndParts)
                    {
                        // Layers without link configuration are passed over; only layers whose
                        // FramePart flag is false are reset.
                        if (layerWithConfigAndParts.LayerWithLinkInfo?.LayerWithLinkInfo != null)
                        {
                            if (!layerWithConfigAndParts.LayerWithLinkInfo.LayerWithLinkInfo.FramePart)
                            {
                                // Split pieces share one topmost parent, so mapping to it and
                                // deduplicating by Id resets each original once; three split
                                // pieces of one part yield a single reset.
                                var mostParentParts = layerWithConfigAndParts.Parts.Select(x => x.GetPartsMostParentPart()).DistinctByExt(x => x.Id).ToList();

                                foreach (var mostParentPart in mostParentParts)
                                {
                                    this.ResetSinglePart(mostParentPart);

                                    // ResetSinglePart may have just shown the dialog; a cancel
                                    // there ends the loop at once, before regeneration and hiding.
                                    if (IsCanceled())
                                    {
                                        //stop
                                        return Result.Cancelled;
                                    }
                                }
                            }

                        }
                    }

                    frameHost.Document.RegenerateDocument();

                    HideParts(frameHost);
                }
            }
            catch
            {
                // Any exception is swallowed, and the method still reports Result.Succeeded.
                ;
            }


            return Result.Succeeded;
        }

        private Result ResetSheathingParts(FramingHost frameHost)
        {
            try
            {
                if (frameHost != null)
                {
                    var layersWithConfigAndParts = AssemblyPartsByConfigUtilities.GetSheathingPartsWithLinkInfo(frameHost, true);

                    //pokud neco reset nema, je to i tak pri vytahnuti Parts z partselector serazeno do spravnehho layeru
                    //tzn layer muze byt null

                    foreach (var layerWithConfigAndParts in layersWithConfigAndParts)
                    {
                        // Only layers whose AllowToSplitParts is set and true are reset; a null
                        // value is treated like false.
                        if (layerWithConfigAndParts.LayerWithLinkInfo?.LayerWithLinkInfo?.AllowToSplitParts != null)
                        {
                            //pokud je allowedSplitParts nullable + reset jde z partSplitelectoruProvideru
                            // => musim checknout null
                            if (layerWithConfigAndParts.LayerWithLinkInfo.LayerWithLinkInfo.AllowToSplitParts.Value)
                            {
                                var mostParentParts = layerWithConfigAndParts.Parts.Select(x => x.GetPartsMostParentPart()).DistinctByExt(x => x.Id).ToList();

                                foreach (var mostParentPart in mostParentParts)
                                {
                                    this.ResetSinglePart(mostParentPart);

                                    if (IsCanceled())
                                    {
                                        //stop
                                        return Result.Cancelled;
                                    }
                                }
                            }

                        }
                    }

                    // Regenerating before HideParts lets the hiding pass read the parts as they
                    // are after the resets.
                    frameHost.Document.RegenerateDocument();

                    HideParts(frameHost);
                }
            }
            catch
            {
                ;
            }


            return Result.Succeeded;
        }

        /// <summary>
        /// Applies each layer's HidePartsOfThisLayer value to all of its parts; layers without link
        /// info are left unchanged, and any exception ends the pass silently.
        /// </summary>
        public static void HideParts(FramingHost frameHost)
        {
            try
            {
                var layersWithConfigAndParts = AssemblyPartsByConfigUtilities.GetLayersWithLayerConfigAndParts(frameHost, false);

                foreach (var layerWithConfigAndParts in layersWithConfigAndParts)
                {
                    if (layerWithConfigAndParts.LayerWithLinkInfo != null)
                    {
                        layerWithConfigAndParts.Parts.ForEach(x => PartUtilities.HidePart(x, layerWithConfigAndParts.LayerWithLinkInfo.LayerWithLinkInfo.HidePartsOfThisLayer.Value));
                    }
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Returns the part unchanged when the stored answer is cancel or skip; otherwise resets
        /// it, clears the split data persisted on its topmost part through the callback, and
        /// returns the extension's result.
        /// </summary>
        public Part ResetSinglePart(Part part)
        {
            if (SkipOrDeleteFrameWhenPartIsFramed(part))
            {
                return part;
            }

            return part.ResetSinglePart(mostTopPart: (mostTopPart) =>
            {
                var partsProvider = new PartSplitInfoProvider();

                partsProvider.ClearPersistedData(mostTopPart);
            });
        }



        /// <summary>
        /// Returns true when the caller must leave the part alone (cancel or skip); returns false
        /// when the part is unframed, or after its frames have been deleted in delete mode.
        /// </summary>
        private bool SkipOrDeleteFrameWhenPartIsFramed(Part part)
        {
            if (FramedPartUtilities.PartOrItsChildsHasFrame(part))
            {
                // The dialog appears only while no answer is stored; the progress bar is hidden
                // around it and shown again afterwards.
                if (_framedPartResolution == ResetPartWithFrameConflictResolution.None)
                {
                    var shownedProgress = Ac.ProgressBar.Progress.IsShown;
                    if (shownedProgress)
                    {
                        Ac.ProgressBar.Progress.Hide();
                    }

                    MessageBoxExUtils.ShowWithSkipOption(Localization.GetString("messagePartResetPartHasFrames"),
                    ConfigAppDomain.GetComponentDisplayName(),
                    Localization.GetString("buttonCancel"), Localization.GetString("buttonSkipFramedPartReset"), Localization.GetString("buttonDeleteFrameAndContinue"),
                    () => _framedPartResolution = ResetPartWithFrameConflictResolution.Skip,
                    () => _framedPartResolution = ResetPartWithFrameConflictResolution.Cancel,
                    () => _framedPartResolution = ResetPartWithFrameConflictResolution.DeleteFrameAndContinue);

                    // Closing the dialog without choosing an option counts as cancel.
                    if (_framedPartResolution == ResetPartWithFrameConflictResolution.None)
                        _framedPartResolution = ResetPartWithFrameConflictResolution.Cancel;


                    if (shownedProgress)
                    {
                        Ac.ProgressBar.Progress.Show();
                    }
                }


                if (IsCanceled() || IsSkip())
                    return true;

                if (IsDelete())
                {
                    // Each framed part among the part and its children is wrapped as a
                    // FramingHost, its wall and frames are gathered, and those frames are deleted
                    // in the part's document.
                    var wallsAndFrames = FramedPartUtilities.GetFramedPartsFromPartOrItsChilds(part).Select(framedPart => new FramingHost(framedPart)).Select(WallAndFrames.Get).ToList();


                    wallsAndFrames.ForEach(partFrame => MultiHostFrameDeleter.DeleteFrames(partFrame, part.Document));
                }

            }

            return false;
        }

        /// <summary>
        /// These checks read the stored dialog answer, so callers can stop or filter after a reset
        /// call.
        /// </summary>
        public bool IsCanceled()
        {
            return _framedPartResolution == ResetPartWithFrameConflictResolution.Cancel;
        }

        public bool IsSkip()
        {
            return _framedPartResolution == ResetPartWithFrameConflictResolution.Skip;
        }

        public bool IsDelete()
        {
            return _framedPartResolution == ResetPartWithFrameConflictResolution.DeleteFrameAndContinue;
        }
    }
}
