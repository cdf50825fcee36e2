/*
 * Shows a modal pre-framing report for the layers about to be framed and, once the user confirms
 * it, resolves framing configurations for layers whose validation result allows picking one. The
 * report window gets a view model built from the layer list and summary, and its size and
 * placement are bound to a settings file. A visible progress display is hidden while the dialog is
 * open and shown again afterwards. Configuration picking then prompts at most once per framing
 * layer type and rebuilds each eligible layer from the chosen configuration.
 */
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.UI;
using ZenveFen.Common.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate
{
    public class PreFrameValidation

    {
        private readonly FramingConfigurationProvider _framingConfigurationProvider;

        public PreFrameValidation(FramingConfigurationProvider framingConfigurationProvider)
        {
            _framingConfigurationProvider = framingConfigurationProvider;
        }

        public Result Validate(ref List<FrameLayerData> layersToFrame, ValidationSummaryInfo summary,
            FrameLayerType[] frameLayerTypes)
        {
            var reportWindow = new ValidatorReport();
            var reportWindowVm = new PreFrameValidationVm(layersToFrame, summary);
            reportWindow.DataContext = reportWindowVm;
            
          reportWindow.Width = 980;
            reportWindow.Height = 450;
      
            reportWindow.Title = FramingLocalizationUtils.GetString("globalCaptionReport");

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(reportWindow,
        "FramePreValidationReportWindowSettings.xml");
            RevitOwnerWindowHandler.SetOwner(reportWindow);
            // Remembers whether the progress display was visible, so the finally block restores it
            // only in that case, even if the dialog throws.
            var isProgressBarShowned = false;
            if (Ac.ProgressBar.Progress.IsShown)
            {
                Ac.ProgressBar.Progress.Hide();
                isProgressBarShowned = true;
            }

            try
            {
                // Any result other than an explicit true, including simply closing the window,
                // cancels before any configuration is picked.
                if (reportWindow.ShowDialog() != true)
                    return Result.Cancelled;
            }
            finally
            {
                if (isProgressBarShowned)
                    Ac.ProgressBar.Progress.Show();
            }

            // The list is edited in place, so the caller's list and the reassigned reference are
            // the same instance; an empty list here means the user declined a pick.
            layersToFrame =
                FillFramingConfigurationsForPickConfigurationResolution(layersToFrame, frameLayerTypes);

            return Result.Succeeded;
        }

        private List<FrameLayerData> FillFramingConfigurationsForPickConfigurationResolution(
            List<FrameLayerData> layersToFrame, FrameLayerType[] frameLayerTypes)
        {
            try
            {
                // Keyed by framing layer type: with two eligible layers of the same type, the user
                // is prompted for the first and that answer is reused for the second.
                var cachedConfigurationInfos =
                    new Dictionary<FrameLayerType, Classes.DataClasses.DefaultConfig.FrameConfigurationInfo>();

                for (var index = 0; index < layersToFrame.Count; index++)
                {
                    var frameLayerData = layersToFrame[index];
                    if (frameLayerData.ValidationResult.IsPickFrameConfigurationAllowed() &&
                        frameLayerData.LayerLinkInfo != null)
                    {
                        if (!cachedConfigurationInfos.TryGetValue
                            (frameLayerData.LayerLinkInfo.FramingLayerType, out var configInfo))
                        {
                            configInfo = _framingConfigurationProvider.PromptToPick(frameLayerData.LayerLinkInfo);

                            // A null pick aborts the whole resolution and empties the list,
                            // including layers already replaced.
                            if (configInfo == null)
                            {
                                layersToFrame.Clear();
                                return layersToFrame;
                            }

                            cachedConfigurationInfos.Add(frameLayerData.LayerLinkInfo.FramingLayerType,
                                configInfo);
                        }

                        var updatedLayer =
                            _framingConfigurationProvider.GetFrameLayerData
                            (frameLayerData.LayerLinkInfo, frameLayerData.FrameHost,
                                configInfo, frameLayerTypes);
                        // A null rebuild leaves the original layer at this index.
                        if (updatedLayer != null)
                            layersToFrame[index] = updatedLayer;
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Any exception is swallowed by the catch above, so the list can come back only partly
            // updated.
            return layersToFrame;
        }
    }
}
