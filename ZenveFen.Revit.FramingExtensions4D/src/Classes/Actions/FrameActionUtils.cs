/*
 * Decides what to do with a frame host that may already carry framing, asking the user when
 * needed. PreProccessFrameHost reads the host's existing frames. It returns ClearAndReFrame when
 * they belong to another wall, and Skip after a warning when a frame has lost its main layer.
 * Otherwise it uses a carried-over choice, stored global resolutions or the dialog built by
 * PromptToSelectAnswerFrame. The progress window is hidden around each message and shown again
 * afterward, and the ref argument lets one answer given with the option box checked apply to later
 * hosts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenveFen.Common.UI;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Brite.Controls;
using ZenveFen.Utilities.AppDomainUtils;
using Ac.ProgressBar;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Actions
{
    public static class FrameActionUtils
    {
        /// <summary>
        /// Returns the action for one host and layer. layerFrames is set only when an existing
        /// frame for csl is found; any exception, and every path that does not return early, ends
        /// in defaultFrameAction.
        /// </summary>
        public static FrameAction PreProccessFrameHost(FramingHost frameHost, CompoundStructureLayerInfo csl,
           out WallAndFrames layerFrames, ref FrameAction frameActionForAllConficts, bool prompUser = true, FrameAction defaultFrameAction = FrameAction.Frame)
        {
            layerFrames = null;

            try
            {
                // A host without stored frame info has nothing to conflict with, so it is framed
                // directly.
                if (!frameHost.HasFrameInfo())
                {
                    return FrameAction.Frame;
                }

                // ReSharper disable once ConvertIfStatementToReturnStatement
                var wallAndFrames = new WallAndFrames(frameHost);
                var frames = frameHost.GetTotalFramesFromElement();
                wallAndFrames.Frames = frames;

                if (frames.Any())
                {
                    // The first frame stands for all of them: if its stored wall UID is not this
                    // host's UniqueId, the frames came from another element and are cleared and
                    // rebuilt.
                    if (frames[0].CommonWallFrameInfo.WallUID != frameHost.UniqueId)
                    {
                        return FrameAction.ClearAndReFrame;
                    }
                    else if (prompUser)
                    {
                        // A frame whose layer info has no main layer means the host's structure no
                        // longer matches the framing, so the user is warned and the host is
                        // skipped.
                        if (wallAndFrames.Frames.Any(x => x.LayerInfo.MainLayer == null))
                        {
                            Progress.Hide();
                            FrameHostStructureChanged(frameHost);
                            Progress.Show();
                            return FrameAction.Skip;
                        }

                        // Only the frame for the given layer counts as a conflict; layerFrames is
                        // narrowed to that single frame before any return below.
                        var frame = wallAndFrames.GetLayerFrame(frameHost.Document, csl);

                        if (frame != null)
                        {
                            wallAndFrames.Frames = new List<TotalFrame>();
                            wallAndFrames.AddFrame(frame);
                            layerFrames = wallAndFrames;

                            // Once an action has been chosen for all conflicts, it is returned
                            // here without asking again.
                            if (frameActionForAllConficts != FrameAction.PromtToSelectAction)
                            {
                                return frameActionForAllConficts;
                            }

                            var useForNextConflicts = false;                            
                            var faction = defaultFrameAction;

                            // ReSharper disable once ConvertIfStatementToReturnStatement
                            if (GLOBAL_SETTINGS.ResolveFramingQuestions.HasResolutions())
                            {
                                // Stored resolutions in the global settings take precedence over
                                // the dialog, and on this path frameActionForAllConficts is left
                                // unchanged.
                                return GLOBAL_SETTINGS.ResolveFramingQuestions.ResolveAlreadyFramed();
                            }
                            else
                            {
                                // The dialog returns a button key; Delete maps to DeleteAndReframe
                                // rather than Delete, and any key other than the three keeps
                                // defaultFrameAction.
                                switch (PromptToSelectAnswerFrame(frameHost, out useForNextConflicts))
                                {
                                    case "Skip":
                                        faction = FrameAction.Skip;
                                        break;
                                    case "Delete":
                                        faction = FrameAction.DeleteAndReframe;
                                        break;
                                    case "Update":
                                        faction = FrameAction.Update;
                                        break;
                                }

                                // A checked option box stores this answer in the ref argument, so
                                // the next call returns it at the check above.
                                if (useForNextConflicts)
                                {
                                    frameActionForAllConficts = faction;
                                }

                                return faction;
                            }
                        }
                    }
                }
                else
                {
                    // Frame info with no frames left behind is stale, so the stored entity is
                    // removed and the host falls through to defaultFrameAction.
                    frameHost.DeleteEntity();
                }
            }
            catch
            {
                
            }

            return defaultFrameAction;
        }

        /// <summary>
        /// Shows a warning whose localized format string is filled with the parent host's mark, id
        /// and object type name, in that order.
        /// </summary>
        public static void FrameHostStructureChanged(this FramingHost frameHost)
        {
            MessageBoxUtilities.ShowMessage(string.Format(FramingLocalizationUtils.GetString("globalMessageStructureOfFrameHostChanged", ""), frameHost.ParentHost.GetMark(), frameHost.ParentHost.Id, frameHost.ParentHost.GetHostObjectType().Name), MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows a three-button dialog owned by the Revit window and returns the key of the chosen
        /// button: Delete, Update or Skip. A null, empty or whitespace result becomes Skip.
        /// </summary>
        public static string PromptToSelectAnswerFrame(FramingHost frameHost, out bool useForNextConflicts)
        {
 
            useForNextConflicts = false;
            var msg = FramingLocalizationUtils.GetString("globalMessageSelectFrameHost", "") + ":\n";
            msg += frameHost.DirectFrameHost.GetFamilyAndTypeName() + " , Id - " + frameHost.DirectFrameHost.Id.IntegerValue + "\n\nis already framed.\n\nHow do You want to proceed?\n";

            MessageBoxExInfo mbi = new MessageBoxExInfo();
            mbi.FormOwner = new RevitOwnerWindowHandler();
            mbi.Text = msg;
            mbi.Title = ConfigAppDomain.GetComponentDisplayName();
            mbi.Icon = MessageBoxExIcons.Question;    
            mbi.Buttons = new List<MessageBoxExButton>() { new MessageBoxExButton("Delete", "_Delete and Reframe"), new MessageBoxExButton("Update", "_Update Frame"), new MessageBoxExButton("Skip", "_Skip Frame") };
            mbi.UseOptionCheck = true;
            // The option box starts unchecked; its state is read back after the dialog closes,
            // with null read as false.
            mbi.OptionCheckValue = useForNextConflicts;
            mbi.OptionCheckText = Localization.GetString("globalCaptionUseForNextConflict");

            // Progress is hidden before the dialog and shown again only after the result has been
            // normalized.
            Progress.Hide();
            var r = MessageBoxEx.Show(mbi);
            useForNextConflicts = mbi.OptionCheckValue ?? false;

            if (string.IsNullOrWhiteSpace(r))
            {
                r = "Skip";
            }

            Progress.Show();
            return r;
        }
    }
}
