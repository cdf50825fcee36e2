/*
 * Copies framing from hosts in one Revit model group to the matching hosts in every other instance
 * of the same group type. PromptToCopyGroup copies all framed hosts of a chosen group, while
 * PromptToCopySingleGroupItem and CopyToGroupsSingleItem copy one chosen host. Source and target
 * hosts are paired by their position in the lists that GLOBAL_STATE.GetFrameHostFromElements
 * returns for each group. Each pair must pass the unique-frame option and IsFlippedEqual before
 * CopyFramesToSimilar.CopyToIdentical runs. Per-group counts feed ShowReport, and each method
 * hides the shared progress bar in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZenveFen.Common.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Brite.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    public class GroupCopier
    {
        /// <summary>
        /// Document used for every prompt, option lookup and copy call.
        /// </summary>
        private UIDocument _uiDoc;
        
        public GroupCopier(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }
         
        /// <summary>
        /// Returns Cancelled unless a copy ran; otherwise it holds the result of the last
        /// CopyToIdentical call. If the user cancels a copy, all remaining groups are stopped at
        /// once.
        /// </summary>
        public Result PromptToCopyGroup(string progressCaption)
        {
            Result res = Result.Cancelled;
            try
            {
                var sourceGroup = HostInGroupSelector.PrompToSelectGroup(_uiDoc);
                // A group type with only one instance has nowhere to copy to, so nothing happens
                // and Cancelled is returned.
                if (sourceGroup != null && sourceGroup.GroupType.Groups.Size > 1)
                {
                    var hostsInSourceGroup = GLOBAL_STATE.GetFrameHostFromElements(sourceGroup.GetGroupElements());

                    // Progress is shown before the empty-host check, so the finally block hides it
                    // even when no host is found.
                    Ac.ProgressBar.Progress.Show(progressCaption, true);
                    Ac.ProgressBar.Progress.ShowCancelButton();

                    if (hostsInSourceGroup.Any())
                    {
                        int groupIndex = 1;
                        int copiedToGroupCount = 0;
                        int skipedGroupCount = 0;
                        int totalCopiedFramesCount = 0;
                        // Visits every instance of the group type and skips the source by id. For
                        // example, a type with 4 instances gives 3 target groups, with status
                        // shown as 1 of 3 through 3 of 3.
                        foreach (Group group in sourceGroup.GroupType.Groups)
                        {
                            if (group.Id != sourceGroup.Id)
                            {
                                // Target hosts are paired with source hosts by index i below, so
                                // the i-th host of each list is treated as the same member of the
                                // group.
                                var targetHosts = GLOBAL_STATE.GetFrameHostFromElements(group.GetGroupElements());
                                Ac.ProgressBar.Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalMessageCopyingToGoup"), groupIndex++, sourceGroup.GroupType.Groups.Size - 1));

                                int hostIndex = 1;
                                bool wasCopiedToGroup = false;
                                for (int i = 0; i < hostsInSourceGroup.Count; i++)
                                {
                                    // Per-host try: a failure, such as targetHosts having fewer
                                    // items than the source so that targetHosts[i] throws, skips
                                    // only that host.
                                    try
                                    {
                                        Ac.ProgressBar.Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("globalMessageCopyingTo"), hostIndex++, hostsInSourceGroup.Count));
                                        FramingHost framingHost = new FramingHost(hostsInSourceGroup[i]);
                                        // When the DontCopyIfIsUniqueFrame option is on, hosts
                                        // whose frame UniqueFrameFilter reports as unique are left
                                        // out.
                                        bool isFilteredByUniqueFrameFilter = CopyFrameOptions.GetDefaultOptions(_uiDoc).DontCopyIfIsUniqueFrame
                                            && UniqueFrameFilter.IsUniqueFrame(framingHost);
                                        // Wall pairs must share the same Flipped state; any other
                                        // pair passes (see IsFlippedEqual).
                                        if (!isFilteredByUniqueFrameFilter && IsFlippedEqual(hostsInSourceGroup[i], targetHosts[i]))
                                        {
                                            WallAndFrames wallAndFrames = WallAndFrames.Get(hostsInSourceGroup[i] as HostObject);
                                            if (wallAndFrames.Frames.Any())
                                            {
                                                // Copies the source host's frames to this one target
                                                // host only, given as a one-item ProfileComparerData
                                                // list, using the default copy options.
                                                res = CopyFramesToSimilar.CopyToIdentical(_uiDoc, progressCaption, wallAndFrames,
                                                    new List<Analysis.Frame.ProfileComparison.ProfileComparerData>() { new Analysis.Frame.ProfileComparison.ProfileComparerData(new FramingHost(targetHosts[i])) },
                                                    CopyFrameOptions.GetDefaultOptions(_uiDoc), false);

                                                if (res == Result.Cancelled)
                                                {
                                                    // Returning here skips ShowReport; the finally block
                                                    // still hides the progress bar.
                                                    return res;
                                                }

                                                // Counts one per host copied, not one per frame
                                                // inside it.
                                                totalCopiedFramesCount++;
                                                wasCopiedToGroup = true;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                // A target group counts as skipped when none of its hosts received
                                // a copy.
                                if (wasCopiedToGroup)
                                {
                                    copiedToGroupCount++;
                                }
                                else
                                {
                                    skipedGroupCount++;
                                }
                            }
                        }
                        // Runs only when the source group has framed hosts, after every target
                        // group has been handled.
                        ShowReport(sourceGroup, copiedToGroupCount, skipedGroupCount, totalCopiedFramesCount, progressCaption);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Hiding the bar here means it never outlives the command, whether the method
                // returned, was cancelled or threw.
                if (Ac.ProgressBar.Progress.IsShown)
                {
                    Ac.ProgressBar.Progress.Hide(true);
                }
            }
            return res;
        }

        /// <summary>
        /// Shows the totals in a templated message box: group type name, instance count (source
        /// included), groups copied, groups skipped and hosts copied. The progress bar is hidden
        /// first so it does not sit over the dialog.
        /// </summary>
        private void ShowReport(Group sourceGroup, int copiedToGroupCount, int skipedGroupCount, int totalCopiedFramesCount, string title)
        {
            var messageData = new SmartAssembliesMessageData()
            {
                Zero = ((Element)sourceGroup.GroupType).Name,
                One = sourceGroup.GroupType.Groups.Size.ToString(),
                Two = copiedToGroupCount.ToString(),
                Three = skipedGroupCount.ToString(),
                Four = totalCopiedFramesCount.ToString(),
                Tag = "FramingCopyGroupReport"
            };

            bool isProgressShown = false;
            if (Ac.ProgressBar.Progress.IsShown)
            {
                isProgressShown = true;
                Ac.ProgressBar.Progress.Hide(false);
            }

            var msgBoxInfo = new MessageBoxExInfo();
            msgBoxInfo.FormOwner = new RevitOwnerWindowHandler();

            msgBoxInfo.Text = "a";
            msgBoxInfo.Title = title;
            msgBoxInfo.Icon = MessageBoxExIcons.Information;

            msgBoxInfo.Buttons = new List<MessageBoxExButton>()
                {
                    new MessageBoxExButton("OK", "_" + Ac.Mui.Localization.GetString("buttonOK")),
                };

            var result = Forms.SmartAssemblies.MessageBoxExWPF.Show(msgBoxInfo, messageData);
        }

        /// <summary>
        /// Lets the user pick exactly one framed host that sits in a group, then copies its main
        /// frame to the matching host in the other group instances. A second prompt follows when
        /// more than one host was picked. If that still gives anything other than one host, nothing
        /// is copied and Cancelled is returned.
        /// </summary>
        public Result PromptToCopySingleGroupItem(string progressCaption)
        {
            Result res = Result.Cancelled;
            try
            {
                var hosts = FramedHostObjectSelectionManager.PrompToSelectHostObjects(_uiDoc, new FramedHostObjectSelectionFilter(false, null, false));
                // Clears any selection left by the first prompt before a possible second one.
                SelectionUtils.ClearSelection(_uiDoc);
                if (hosts.Count > 1)
                {
                    hosts = FramedHostObjectSelectionManager.PrompToSelectHostObjects(_uiDoc, new FramedHostObjectSelectionFilter(false, null, false));
                }
                if (hosts.Count == 1)
                {
                    var wallAndFrames = WallAndFrames.GetMainFrame(new FramingHost(hosts.First()));
                    if (wallAndFrames != null && wallAndFrames.Frames.Any())
                    {
                        // A host that is not in any group gets a warning instead of a copy.
                        if (wallAndFrames.FrameHost.DirectFrameHost.GroupId != ElementId.InvalidElementId)
                        {
                            Group sourceGroup = wallAndFrames.FrameHost.DirectFrameHost.GetGroup();

                            //here is another filter
                            if (UniqueFrameFilter.IsCommandAllowedToProceed(wallAndFrames)
                                &&
                                UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(wallAndFrames)
                                )
                            {
                                // Copies only when both UniqueFrameFilter checks allow the command
                                // for this main frame. The group and the host come from the main
                                // frame's direct host.
                                res = CopyToGroupsSingleItem(sourceGroup, wallAndFrames.FrameHost.DirectFrameHost, progressCaption);
                            }
                        }
                        else
                        {
                            MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageHosIsNotInGroup", ""), System.Windows.Forms.MessageBoxIcon.Exclamation, true, false);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (Ac.ProgressBar.Progress.IsShown)
                {
                    Ac.ProgressBar.Progress.Hide(true);
                }
            }
            return res;
        }
         
        /// <summary>
        /// Uses the same per-group loop as PromptToCopyGroup, but only for the one host at
        /// sourceHost's index in the source group's host list. That host is paired with the host at
        /// the same index in each target group.
        /// </summary>
        public Result CopyToGroupsSingleItem(Group sourceGroup, Element sourceHost, string progressCaption)
        {
            Result res = Result.Cancelled;
            try
            {
                if (sourceGroup != null && sourceGroup.GroupType.Groups.Size > 1)
                {
                    var sourceGroupElements = sourceGroup.GetGroupElements();
                    var hostsInSourceGroup = GLOBAL_STATE.GetFrameHostFromElements(sourceGroupElements);
                    // Is -1 when sourceHost is not among the group's framed hosts. Indexing then
                    // throws inside the per-group try, so every target group is counted as
                    // skipped.
                    var indexOfHostToCopy = hostsInSourceGroup.FindIndex(x => x.Id == sourceHost.Id);

                    Ac.ProgressBar.Progress.Show(progressCaption, true);
                    Ac.ProgressBar.Progress.ShowCancelButton();

                    if (hostsInSourceGroup.Any())
                    {
                        int groupIndex = 1;
                        int copiedToGroupCount = 0;
                        int skipedGroupCount = 0;
                        int totalCopiedFramesCount = 0;

                        foreach (Group group in sourceGroup.GroupType.Groups)
                        {
                            if (group.Id != sourceGroup.Id)
                            {
                                var targetHosts = GLOBAL_STATE.GetFrameHostFromElements(group.GetGroupElements());
                                Ac.ProgressBar.Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalMessageCopyingToGoup"), groupIndex++, sourceGroup.GroupType.Groups.Size - 1));


                                bool wasCopiedToGroup = false;
                                // A failure for one target group is swallowed, which leaves
                                // wasCopiedToGroup false, so the group counts as skipped.
                                try
                                {
                                    FramingHost framingHost = new FramingHost(hostsInSourceGroup[indexOfHostToCopy]);
                                    bool isFilteredByUniqueFrameFilter = CopyFrameOptions.GetDefaultOptions(_uiDoc).DontCopyIfIsUniqueFrame
                                        && UniqueFrameFilter.IsUniqueFrame(framingHost);
                                    if (!isFilteredByUniqueFrameFilter && IsFlippedEqual(hostsInSourceGroup[indexOfHostToCopy], targetHosts[indexOfHostToCopy]))
                                    {
                                        WallAndFrames wallAndFrames = WallAndFrames.Get(hostsInSourceGroup[indexOfHostToCopy] as HostObject);
                                        if (wallAndFrames.Frames.Any())
                                        {
                                            res = CopyFramesToSimilar.CopyToIdentical(_uiDoc, progressCaption, wallAndFrames,
                                                new List<Analysis.Frame.ProfileComparison.ProfileComparerData>() { new Analysis.Frame.ProfileComparison.ProfileComparerData(new FramingHost(targetHosts[indexOfHostToCopy])) },
                                                CopyFrameOptions.GetDefaultOptions(_uiDoc), false);

                                            if (res == Result.Cancelled)
                                            {
                                                // As in PromptToCopyGroup, a cancelled copy returns
                                                // at once without showing a report.
                                                return res;
                                            }

                                            totalCopiedFramesCount++;
                                            wasCopiedToGroup = true;
                                        }
                                    }
                                }
                                catch
                                {
                                }

                                if (wasCopiedToGroup)
                                {
                                    copiedToGroupCount++;
                                }
                                else
                                {
                                    skipedGroupCount++;
                                }
                            }
                        }
                        ShowReport(sourceGroup, copiedToGroupCount, skipedGroupCount, totalCopiedFramesCount, progressCaption);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (Ac.ProgressBar.Progress.IsShown)
                {
                    Ac.ProgressBar.Progress.Hide(true);
                }
            }
            return res;
        }

        /// <summary>
        /// Returns false only when both elements are walls with different Flipped values.
        /// Non-walls, a mixed pair, or an exception all give true, so the copy goes ahead.
        /// </summary>
        public static bool IsFlippedEqual(Element host1, Element host2)
        {
            try
            {
                Wall wall1 = host1 as Wall;
                Wall wall2 = host2 as Wall;
                if (wall1 != null && wall2 != null)
                {
                    return wall1.Flipped == wall2.Flipped;
                }
            }
            catch
            {
            }
            return true;
        }
    }
}
