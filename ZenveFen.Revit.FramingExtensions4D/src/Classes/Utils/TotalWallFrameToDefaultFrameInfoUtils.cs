/*
 * Turns a generated wall frame back into a default configuration that can be saved, and stores it
 * under a name the user chooses. SaveAsXml checks that exactly one frame is selected and hands it
 * to Convert. Convert calls ConvertToXml to build a FrameConfigurationInfo and asks the user for a
 * name. It then copies the XML files of the configuration the frame was created from into a folder
 * of that name, and persists the new configuration through the cached repository. ConvertToXml
 * starts from the frame's stored defaults and overlays the values the frame currently uses:
 * noggings, bracing, offsets, stud settings and end connections.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.Extentions.BID.WallJoins;
using ZenveFen.Revit.Extentions.Common.Controls;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Provides methods related to the total wall frame information used in default configuration.
    /// </summary>
    public static class TotalWallFrameToDefaultFrameInfoUtils
    {
        /// <summary>
        /// Most fields come straight from frame.DefaultFrameInfo. The values that can differ on
        /// this frame are read from its managers, CommonWallFrameInfo and end segments instead:
        /// noggings, bracing, offsets, stud settings, end connections and the configuration name.
        /// </summary>
        public static FrameConfigurationInfo ConvertToXml(TotalFrame frame)
        {
            var result = new FrameConfigurationInfo
            {
                DefaultCommonFramingSettings = frame.DefaultFrameInfo.DefaultCommonFramingSettings,
            };

            // Called right after the assignment, so the settings the result holds have the
            // use-common-type option switched off before saving.
            result.DefaultCommonFramingSettings.TurnOffUseCommonType();

            // Each nogging list is rebuilt from the live managers' Settings, one entry per
            // manager, so an empty manager list saves an empty list. The vertical free nogging has
            // a single manager, so it is wrapped in a one-item list.
            result.CutOpeningsConfiguration.Noggings =
                frame.CutOpeningNoggingManagers.Managers.Select(x => x.Settings).ToList();
            result.NoggingsConfiguration.Noggings =
                frame.NoggingManagers.Managers.Select(x => x.Settings).ToList();
            result.VerticalNoggingsConfiguration.Noggings =
                frame.VerticalNoggingManagers.Managers.Select(x => x.Settings).ToList();
            result.VerticalFreeNoggingsConfiguration.Noggings = new List<NoggingSettings> { frame.VerticalFreeNoggingManager.Settings };

            // For each of the three bracing settings, the manager's current value wins. A missing
            // manager (the ?. yields null) or null settings fall back to the frame's stored
            // default.
            if (frame.BracingManager?.BracingSettings != null)
                result.DefaultBracingInfo = frame.BracingManager.BracingSettings;
            else
                result.DefaultBracingInfo = frame.DefaultFrameInfo.DefaultBracingInfo;


            if (frame.BracingManager?.CornerBracingSettings != null)
                result.DefaultCornerBracingInfo = frame.BracingManager.CornerBracingSettings;
            else
                result.DefaultCornerBracingInfo = frame.DefaultFrameInfo.DefaultCornerBracingInfo;


            if (frame.BracingGroupManager?.Settings != null)
                result.DefaultBracingGroupSettings = frame.BracingGroupManager.Settings;
            else
                result.DefaultBracingGroupSettings = frame.DefaultFrameInfo.DefaultBracingGroupSettings;

            result.DefaultWallCommonInfo = frame.DefaultFrameInfo.DefaultWallCommonInfo;
            result.RidgeSettings = frame.DefaultFrameInfo.RidgeSettings;
            // Offsets are read through the frame's getter methods, so the saved values are those
            // the frame uses now. The four IsNotOnFramePlane flags are copied from
            // CommonWallFrameInfo.
            result.DefaultWallOffsetsInfo.Offsets.LeftOffset = frame.GetSideOffset(FrameSide.Left);
            result.DefaultWallOffsetsInfo.Offsets.RightOffset = frame.GetSideOffset(FrameSide.Right);
            result.DefaultWallOffsetsInfo.Offsets.BottomOffset = frame.GetBottomOffset(false);
            result.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffset = frame.GetBottomSlopedOffset();
            result.DefaultWallOffsetsInfo.Offsets.TopOffset = frame.GetTopOffset(false);
            result.DefaultWallOffsetsInfo.Offsets.TopSlopedOffset = frame.GetTopSlopedOffset();
            result.DefaultWallOffsetsInfo.Offsets.BottomOffsetIsNotOnFramePlane = frame.CommonWallFrameInfo.BottomOffsetIsNotOnFramePlane;
            result.DefaultWallOffsetsInfo.Offsets.TopOffsetIsNotOnFramePlane = frame.CommonWallFrameInfo.TopOffsetIsNotOnFramePlane;
            result.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffsetIsNotOnFramePlane = frame.CommonWallFrameInfo.BottomSlopedOffsetIsNotOnFramePlane;
            result.DefaultWallOffsetsInfo.Offsets.TopSlopedOffsetIsNotOnFramePlane = frame.CommonWallFrameInfo.TopSlopedOffsetIsNotOnFramePlane;
            result.DefaultVerticalStudsInfo = frame.DefaultFrameInfo.DefaultVerticalStudsInfo;

            // The stud defaults start from the stored defaults. The frame's current DGL1, DGR1,
            // same start/end offset flag, spacing type and spacing are then written over them.
            result.DefaultVerticalStudsInfo.DGL1 = frame.CommonWallFrameInfo.DGL1;
            result.DefaultVerticalStudsInfo.DGR1 = frame.CommonWallFrameInfo.DGR1;

            result.DefaultVerticalStudsInfo.SameStartEndOffset = frame.CommonWallFrameInfo.SameStartEndOffset;
            result.DefaultVerticalStudsInfo.StudSpacingType = frame.CommonWallFrameInfo.StudSpacingType;
            result.DefaultVerticalStudsInfo.Spacing = frame.CommonWallFrameInfo.Spacing;
            result.BottomPlateSettings = frame.DefaultFrameInfo.BottomPlateSettings;
            result.SlopedBottomPlateSettings = frame.DefaultFrameInfo.SlopedBottomPlateSettings;
            result.SlopedTopPlateSettings = frame.DefaultFrameInfo.SlopedTopPlateSettings;
            result.SlopedAndNonSlopedBottomPlateAreSymmetrical = frame.DefaultFrameInfo.SlopedAndNonSlopedBottomPlateAreSymmetrical;
            result.BottomPadSettings = frame.DefaultFrameInfo.BottomPadSettings;
            result.SlopedBottomPadSettings = frame.DefaultFrameInfo.SlopedBottomPadSettings;
            result.TopCoverSettings = frame.DefaultFrameInfo.TopCoverSettings;
            result.TopPlateSettings = frame.DefaultFrameInfo.TopPlateSettings;
            result.SlopedTopPlateSettings = frame.DefaultFrameInfo.SlopedTopPlateSettings;
            result.SlopedAndNonSlopedTopPlateAreSymmetrical = frame.DefaultFrameInfo.SlopedAndNonSlopedTopPlateAreSymmetrical;
            result.DefaultWallFrame = frame.DefaultFrameInfo.DefaultWallFrame;
            result.WindowOpeningsRanges = frame.DefaultFrameInfo.WindowOpeningsRanges;
            result.DoorOpeningsRanges = frame.DefaultFrameInfo.DoorOpeningsRanges;
            result.SystemOpeningsRanges = frame.DefaultFrameInfo.SystemOpeningsRanges;
            result.WindowWindowJoinRanges = frame.DefaultFrameInfo.WindowWindowJoinRanges;
            result.DoorWindowJoinRanges = frame.DefaultFrameInfo.DoorWindowJoinRanges;
            // This is the name of the configuration the frame was created from. Convert uses it as
            // the dialog's default text and as the folder to copy from.
            result.ConfigurationName = frame.CommonWallFrameInfo.InitialConfigurationName;

            // For each end, the connection config matching that end's JoinType is picked from
            // result.DefaultWallFrame. It receives the frame's current connection via CopySettings
            // and gets the segment's EndType as its ConnectionJoinType. Any exception here is
            // caught and ignored, so the result is still returned with whatever part of this step
            // had already run.
            try
            {
                var leftConnection = frame.GetLeftEndFrameSegment().ConnectionConfig;
                var rightConnection = frame.GetRightEndFrameSegment().ConnectionConfig;

                var leftEndOfNewSettings = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(result.DefaultWallFrame, frame.GetLeftEndFrameSegment().JoinType);
                var rightEndOfNewSettings = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(result.DefaultWallFrame, frame.GetRightEndFrameSegment().JoinType);

                leftEndOfNewSettings.CopySettings(leftConnection);
                rightEndOfNewSettings.CopySettings(rightConnection);
                leftEndOfNewSettings.ConnectionJoinType = frame.GetLeftEndFrameSegment().EndType;
                rightEndOfNewSettings.ConnectionJoinType = frame.GetRightEndFrameSegment().EndType;
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Returns the saved configuration, or null in these cases: the dialog is cancelled, the
        /// name is not a valid file name, the user declines to overwrite, the original
        /// configuration is missing, or an exception occurs (its message is shown as an error).
        /// </summary>
        public static FrameConfigurationInfo Convert(TotalFrame totalWallFrame)
        {
            try
            {
                var result = TotalWallFrameToDefaultFrameInfoUtils.ConvertToXml(totalWallFrame);
                if (result != null)
                {
                    var form = new FormGetValue(Localization.GetString("globalCaptionSave"), typeof(string),
                     Localization.GetString("messageEnterConfigurationName"));
                    form.SetDefaultValueString(result.ConfigurationName);
                    // The dialog and its text box are both widened by 200 so that longer names
                    // fit.
                    form.Width += 200;
                    form.TexBoxValue.Width += 200;
                    var dialogResult = form.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        var nameAndDescription = form.ReturnValue;
                        // The entered name becomes a folder name and an XML file name in the
                        // repository directory, so it must pass this check before anything is
                        // written.
                        if (FileNameUtils.IsFileNameValid(nameAndDescription, true))
                        {
                            var dir = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                            // Example: with new name "A" and original name "B", configExist checks
                            // dir/A.xml, while nameTaken requires both the folder dir/B and the
                            // file dir/B.xml.
                            var configExist = File.Exists(Path.Combine(dir, nameAndDescription + ".xml"));
                            var nameTaken = Directory.Exists(Path.Combine(dir, result.ConfigurationName)) &&
                                File.Exists(Path.Combine(dir, result.ConfigurationName + ".xml"));

                            // The overwrite question comes first, so a user who confirms can still
                            // be stopped by the missing-original check below.
                            if (configExist)
                                if (MessageBoxUtilities.ShowMessageYesNo("Configuration with such name already exists. Do You want to overwrite it?")!= DialogResult.Yes)
                                return null;

                            if (!nameTaken)
                            {
                                MessageBoxUtilities.ShowMessage("Failed to save cofiguration, because original configuration used to create this frame no longer exists.",
                                    MessageBoxIcon.Warning);
                                return null;
                            }

                            // The original configuration's folder is copied, XML files only, into
                            // a folder named after the new configuration before the new
                            // configuration itself is persisted.
                            ZenveFen.Utilities.InputOutputUtilities.CopyDirectoryAndSubDirectories(Path.Combine(dir, result.ConfigurationName),
                                Path.Combine(dir, nameAndDescription), true, "*.xml");

                            // A fresh GUID gives the saved copy an identity separate from the
                            // configuration it was derived from.
                            result.GUID = Guid.NewGuid().ToString();
                            WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Persist(result, null, nameAndDescription);
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage(ex.Message, MessageBoxIcon.Error);
            }
            return null;
        }

        /// <summary>
        /// Acts only when the list holds exactly one wall with exactly one frame. More walls or
        /// more frames give a warning, while an empty list or a wall with no frames does nothing.
        /// Exceptions, including one from a null list, are swallowed without a message.
        /// </summary>
        public static void SaveAsXml(List<WallAndFrames> selectedFrames)
        {
            try
            {
                if (selectedFrames.Count == 1)
                {
                    if (selectedFrames[0].Frames.Count == 1)
                        TotalWallFrameToDefaultFrameInfoUtils.Convert(selectedFrames[0].Frames[0]);
                    else if (selectedFrames[0].Frames.Count > 1)
                        MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleFrame"), MessageBoxIcon.Warning);
                }
                else if (selectedFrames.Count > 1)
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleFrame"), MessageBoxIcon.Warning);
            }
            catch
            {
            }
        }
    }
}
