/*
 * Maps a fixed set of progress-status keys to localization codes chosen by host type, then turns
 * those keys into localized text on request. FillProgressStatusMessages must run first, because it
 * fills the shared static dictionary; until then both lookups find no key and return an empty
 * string. GetMessage returns the localized string as it is. GetFormattedMessage uses that string
 * as a format pattern for the given parameters and returns an empty string on any exception. Each
 * host type sets only some of the codes and keeps the wall codes for the rest.
 */
using Ac.Mui;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenveFen.CncWood.Service.ProgressMessages
{
    public class ProgressMessagesService
    {
        /// <summary>
        /// Static and shared by all callers, it holds status key to localization code, not
        /// localized text. It is public and writable, so it may be replaced or set to null from
        /// outside, which is why both readers check for null.
        /// </summary>
        public static Dictionary<string, string> messagesMlCodes = new Dictionary<string, string>();


        /// <summary>
        /// Returns "" for a missing key, but a null statusKey makes ContainsKey throw, and nothing
        /// here catches it.
        /// </summary>
        public static string GetMessage(string statusKey)
        {
            if(messagesMlCodes != null && messagesMlCodes.ContainsKey(statusKey))
            {
                return Localization.GetString(messagesMlCodes[statusKey]);
            }

            return "";
        }

        /// <summary>
        /// For example, a localized pattern "{0} of {1}" with parameters 3 and 10 gives "3 of 10".
        /// </summary>
        public static string GetFormattedMessage(string statusKey, List<object> parameters)
        {
            try
            {
                // Unlike GetMessage, a code that is empty or whitespace returns "" without calling
                // Localization at all.
                if (messagesMlCodes != null && messagesMlCodes.ContainsKey(statusKey) && !string.IsNullOrWhiteSpace(messagesMlCodes[statusKey]))
                {
                    var frmt = Localization.GetString(messagesMlCodes[statusKey]);
                    // A blank localized pattern skips formatting and falls through to the final
                    // return.
                    if (!string.IsNullOrWhiteSpace(frmt))
                    {
                        // A null parameters list, or a pattern that needs more arguments than it
                        // is given, throws here, and the empty catch turns that into "".
                        return string.Format(frmt, parameters.ToArray());
                    }
                }
                else
                {
                    return "";
                }
            }
            catch
            {

            }

            return "";
        }

        /// <summary>
        /// Each host block overrides only some codes, and the rest keep the wall defaults. For
        /// example, Truss keeps the wall layer-analysis and selection-tip codes, and Rafter also
        /// keeps the wall all-frames extraction code.
        /// </summary>
        public static void FillProgressStatusMessages(HostType hostType)
        {
            // Replacing the dictionary instead of clearing it means a repeat call starts empty, so
            // the Add calls below cannot hit duplicate keys. Any reference held to the old
            // dictionary keeps the old codes.
            messagesMlCodes = new Dictionary<string, string >();

            // These are the defaults for walls and for any host type that no block below matches.
            string exportFileDialogLabel = "cExportWallBeams";
            string extractAllFramesStatusMessage = "messageExtractingAllWalls";
            string gatheringdataStatusMessage = "messagGatheringWallToCNCMultipleFrames";
            
            string exportingDataStatusMessage = "messagExportingWallToCNCMultipleFrames";
            string mainFrameExtractionStatusMessage = "messagExtractingMainFrameFromWall";
            string layerAnalisStatusMessage = "messagAnalyzingWallLayerToCNC";
            string multiFrameSelectionHostTip = "messagePleaseSelectFramedWallAndPressExsForExport";
            string framAnalisisMessage = "messagAnalyzingWallToCNCMultipleFrames";



            if (hostType == HostType.Floor)
            {
                exportFileDialogLabel = "cExportFloorBeams";
                extractAllFramesStatusMessage = "messageExtractingAllFloors";
                gatheringdataStatusMessage = "messagGatheringFloorToCNCMultipleFrames";

                exportingDataStatusMessage = "messagExportingFloorToCNCMultipleFrames";
                mainFrameExtractionStatusMessage = "messagExtractingMainFrameFromFloor";
                layerAnalisStatusMessage = "messagAnalyzingFloorLayerToCNC";

                framAnalisisMessage = "messagAnalyzingFloorToCNCMultipleFrames";

                multiFrameSelectionHostTip = "messagePleaseSelectFramedFloorAndPressExsForExport";
            }

            if(hostType == HostType.Roof)
            {
                exportFileDialogLabel = "cExportRoofBeams";
                extractAllFramesStatusMessage = "messageExtractingAllRoofs";
                gatheringdataStatusMessage = "messagGatheringRoofToCNCMultipleFrames";

                exportingDataStatusMessage = "messagExportingRoofToCNCMultipleFrames";
                mainFrameExtractionStatusMessage = "messagExtractingMainFrameFromRoof";
                layerAnalisStatusMessage = "messagAnalyzingRoofLayerToCNC";

                framAnalisisMessage = "messagAnalyzingRoofToCNCMultipleFrames";

                multiFrameSelectionHostTip = "messagePleaseSelectFramedRoofAndPressExsForExport";


            }

            if (hostType == HostType.Truss)
            {
                exportFileDialogLabel = "cExportTrussBeams";
                extractAllFramesStatusMessage = "messageExtractingAllTrusses";
                gatheringdataStatusMessage = "messagGatheringTrussToCNCMultipleFrames";

                exportingDataStatusMessage = "messagExportingTrussToCNCMultipleFrames";
                mainFrameExtractionStatusMessage = "messagExtractingMainFrameFromTruss";


                framAnalisisMessage = "messagAnalyzingTrussToCNCMultipleFrames";
            }


            if (hostType == HostType.Rafter)
            {
                exportFileDialogLabel = "cExportRafterBeams";

                gatheringdataStatusMessage = "messagGatheringRafterToCNCMultipleFrames";

                exportingDataStatusMessage = "messagExportingRafterToCNCMultipleFrames";
                mainFrameExtractionStatusMessage = "messagExtractingMainFrameFromRafter";


                framAnalisisMessage = "messagAnalyzingRafterToCNCMultipleFrames";
            }

            // Schedule types reuse one code for both CollectingData and ExportingData. They keep
            // the wall codes for all-frames extraction, main-frame extraction and the selection
            // tip.
            if (hostType == HostType.ScheduleBeam)
            {
                exportFileDialogLabel = "cExportScheduleBeams";

                gatheringdataStatusMessage = "messagExportingScheduleViewToCNCMultipleFrames";

                exportingDataStatusMessage = "messagExportingScheduleViewToCNCMultipleFrames";


                framAnalisisMessage = "messagAnalyzingScheduleViewToCNCMultipleFrames";

                // An empty key is still stored. GetFormattedMessage returns "" for it without
                // a lookup, but GetMessage passes it to Localization.GetString.
                layerAnalisStatusMessage = "";
            }

            if (hostType == HostType.SchedulePanels)
            {
                exportFileDialogLabel = "cExportSchedulePanels";

                gatheringdataStatusMessage = "messagExportingScheduleViewPanelsToCNCMultipleFrames";

                exportingDataStatusMessage = "messagExportingScheduleViewPanelsToCNCMultipleFrames";


                framAnalisisMessage = "messagAnalyzingScheduleViewPanelsToCNCMultipleFrames";

                layerAnalisStatusMessage = "";
            }

            // Beam and Part blank the frame-analysis code, so GetFormattedMessage with
            // "AnalyzingFrame" returns "" for them.
            if (hostType == HostType.Beam)
            {
                framAnalisisMessage = "";
                layerAnalisStatusMessage = "messagAnalyzingSelectedBeams";
            }

            if (hostType == HostType.Part)
            {
                framAnalisisMessage = "";
                layerAnalisStatusMessage = "messagAnalyzingSelectedParts";

                multiFrameSelectionHostTip = "messagePleaseSelectFramedCLTPanelAndPressExsForExport";
            }

            // These host types get host-neutral codes, but their dialog label, all-frames
            // extraction and selection tip still use the wall codes.
            if(hostType == HostType.CLTPanelBeam || hostType == HostType.JoistBeam || hostType == HostType.DetailItem)
            {
                gatheringdataStatusMessage = "messagGatheringToCNCMultipleFrames";

                framAnalisisMessage = "messagAnalyzingToCNCMultipleFrames";
                exportingDataStatusMessage = "messagExportingToCNCMultipleFrames";
                mainFrameExtractionStatusMessage = "messagExtractingMainFrame";
                layerAnalisStatusMessage = "messagAnalyzingLayerToCNC";
            }

            // Eleven keys are written on every call, whatever the host type, so each key is
            // present afterwards even when its code is "".
            messagesMlCodes.Add("ProgressExport", exportFileDialogLabel);
            messagesMlCodes.Add("AllFramesExtraction", extractAllFramesStatusMessage);
            messagesMlCodes.Add("CollectingData", gatheringdataStatusMessage);
            messagesMlCodes.Add("ExportingData", exportingDataStatusMessage);
            // This code and the two beam and detail member codes below are the same for every host
            // type.
            messagesMlCodes.Add("ExportingDataNoHost", "messageExportingSelectedBeams");
            messagesMlCodes.Add("MainFrameExtraction", mainFrameExtractionStatusMessage);

            messagesMlCodes.Add("AnalyzingFrame", framAnalisisMessage);
            messagesMlCodes.Add("AnalyzingLayers", layerAnalisStatusMessage);
            messagesMlCodes.Add("AnalyzingFrameBeamMembers", "messageCollectingDataForBeamWithId");
            messagesMlCodes.Add("AnalyzingFrameDetailMembers", "messageCollectingDataForDetailWithId");
            messagesMlCodes.Add("SelectMultiFrame", multiFrameSelectionHostTip);
        }
    }
}
