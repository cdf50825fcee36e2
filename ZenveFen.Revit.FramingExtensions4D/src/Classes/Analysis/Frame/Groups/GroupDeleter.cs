/*
 * Deletes framing from hosts across the instances of a model group type, one host at a time,
 * through a callback the caller supplies. After the user picks a group, the frame hosts of that
 * instance fix the list and order of hosts, and each instance processed is walked host by host,
 * pairing the host at position i with the host at position i in the selected instance. Target
 * hosts that pass GroupCopier.IsFlippedEqual and have frames are handed to the callback, and a
 * summary report is shown at the end. Any error ends the run quietly, and the progress bar is
 * always hidden on exit.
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
    /// <summary>
    /// Deletes framing from matching hosts across the instances of a model group through the
    /// supplied delete callback.
    /// </summary>
    public class GroupDeleter
    {
        /// <summary>
        /// The callback gets the walls and frames to delete, an empty stud list and false, and its
        /// Result decides whether the run stops.
        /// </summary>
        private Func<List<WallAndFrames>, List<StudInfo>, bool, Result> _deleteCallback;
        /// <summary>
        /// Used only to prompt the user to pick the group.
        /// </summary>
        private UIDocument _uiDoc;

        public GroupDeleter(UIDocument uiDoc, Func<List<WallAndFrames>, List<StudInfo>, bool, Result> deleteCallback)
        {
            _deleteCallback = deleteCallback;
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Returns Cancelled unless the callback ran, and otherwise the Result of the last
        /// callback, so a run that deletes nothing reports Cancelled; any exception is swallowed.
        /// </summary>
        public Result PromptToCopyGroup(string progressCaption)
        {
            Result res = Result.Cancelled;
            try
            {
                var sourceGroup = HostInGroupSelector.PrompToSelectGroup(_uiDoc);
                // Unlike copying, one instance is enough here, because the selected group itself
                // is included.
                if (sourceGroup != null && sourceGroup.GroupType.Groups.Size >= 1)
                {
                    // This list sets how many positions are tried in every instance. For example,
                    // with 3 source hosts and a target instance holding 2, position 2 throws, is
                    // caught, and only that host is passed over.
                    var hostsInSourceGroup = GLOBAL_STATE.GetFrameHostFromElements(sourceGroup.GetGroupElements());

                    // The bar is shown before the host check, so it also appears briefly when the
                    // group has no frame hosts; the finally block hides it either way.
                    Ac.ProgressBar.Progress.Show(progressCaption, true);
                    Ac.ProgressBar.Progress.ShowCancelButton();

                    if (hostsInSourceGroup.Any())
                    {
                        int groupIndex = 1;
                        int copiedToGroupCount = 0;
                        int skipedGroupCount = 0;
                        int totalCopiedFramesCount = 0;

                        // The set holds every instance of the type, including the selected one, so
                        // framing is deleted from the selected instance too.
                        GroupSet groups = sourceGroup.GroupType.Groups;
                        // With this setting on, only the selected instance is processed; the
                        // others keep their framing.
                        if (GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity)
                        {
                            groups = new GroupSet();
                            groups.Insert(sourceGroup);
                        }

                        foreach (Group group in groups)
                        {
                            var targetHosts = GLOBAL_STATE.GetFrameHostFromElements(group.GetGroupElements());
                            // The total is groups.Size. With 4 instances the status runs from 1 of
                            // 4 to 4 of 4, and with the setting above on it reads 1 of 1.
                            Ac.ProgressBar.Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalMessageDeletingFromGoup"), groupIndex++, groups.Size));

                            int hostIndex = 1;
                            bool wasCopiedToGroup = false;
                            for (int i = 0; i < hostsInSourceGroup.Count; i++)
                            {
                                try
                                {
                                    Ac.ProgressBar.Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("globalMessageDeletingFrames"), hostIndex++, hostsInSourceGroup.Count));

                                    // Flipped equality is checked against the source host at the
                                    // same position, but the frames deleted come from the target
                                    // host.
                                    if (GroupCopier.IsFlippedEqual(hostsInSourceGroup[i], targetHosts[i]))
                                    {
                                        WallAndFrames wallAndFrames = WallAndFrames.Get(targetHosts[i] as HostObject);
                                        if (wallAndFrames.Frames.Any())
                                        {
                                            // Each call covers a single host, so the callback
                                            // decides per host whether the run goes on; a
                                            // Cancelled result returns at once, so no report is
                                            // shown.
                                            res = _deleteCallback(new List<WallAndFrames>() { wallAndFrames }, new List<StudInfo>(), false);
                                            if (res == Result.Cancelled)
                                            {
                                                return res;
                                            }
                                            // As in copying, this counts hosts whose framing was
                                            // deleted, not individual frames.
                                            totalCopiedFramesCount++;
                                            wasCopiedToGroup = true;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // An instance counts as skipped when no host in it reached the
                            // callback, for example because none had frames, none matched, or
                            // every one threw.
                            if (wasCopiedToGroup)
                            {
                                copiedToGroupCount++;
                            }
                            else
                            {
                                skipedGroupCount++;
                            }
                        }
                        // Counts in the report refer to groups framing was deleted from, although
                        // the variables are named for copying.
                        ShowReport(sourceGroup, copiedToGroupCount, skipedGroupCount, totalCopiedFramesCount, progressCaption);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Passing true here and false in ShowReport are the only two ways the bar is
                // hidden in this class.
                if (Ac.ProgressBar.Progress.IsShown)
                {
                    Ac.ProgressBar.Progress.Hide(true);
                }
            }
            return res;
        }

        /// <summary>
        /// The instance count shown is the whole group type's count even when only the selected
        /// instance was processed under ModelGroupInstanceAffectFrameHostIdentity.
        /// </summary>
        private void ShowReport(Group sourceGroup, int copiedToGroupCount, int skipedGroupCount, int totalCopiedFramesCount, string title)
        {
            // Zero to Four carry the type name, the instance count, the instances with deletions,
            // the skipped instances and the number of hosts handled; the Tag selects the delete
            // report rather than the copy report.
            var messageData = new SmartAssembliesMessageData()
            {
                Zero = ((Element)sourceGroup.GroupType).Name,
                One = sourceGroup.GroupType.Groups.Size.ToString(),
                Two = copiedToGroupCount.ToString(),
                Three = skipedGroupCount.ToString(),
                Four = totalCopiedFramesCount.ToString(),
                Tag = "FramingDeleteGroupReport"
            };

            bool isProgressShown = false;
            if (Ac.ProgressBar.Progress.IsShown)
            {
                isProgressShown = true;
                // Hidden with false before the dialog opens so it does not cover the report; the
                // caller's finally block then hides it with true only if it is still shown.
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

            var result = MessageBoxExWPF.Show(msgBoxInfo, messageData);
        }
    }
}
