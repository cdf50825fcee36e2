/*
 * Lets the user pick a hip/valley configuration of the frame layer in a combobox dialog and
 * returns it as a rafter insertion configuration. The configuration name serves as both id and
 * label, and the chosen name is mapped back to the first configuration with that name. The result
 * pairs that configuration with the mark configuration for its layer type. Null comes back when
 * there are no configurations, when the dialog is not confirmed, or when anything throws.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Model;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection
{
    /// <summary>
    /// Asks the user to pick one of the hip/valley configurations of the frame layer, in a dialog
    /// with the caption as its title; the one of the given configuration comes selected, else the
    /// first. Null on cancel, with no configurations, or on any failure.
    /// </summary>
    public class RafterInsertionConfigBySelectionProvider : IProvider<RafterInsertionConfig>
    {
        private readonly DocumentContainer _docH;
        private readonly string _caption;
        private readonly RafterInsertionConfig _preselected;

        public RafterInsertionConfigBySelectionProvider(DocumentContainer docH, string caption, RafterInsertionConfig preselected)
        {
            _docH = docH;
            _caption = caption;
            _preselected = preselected;
        }

        public RafterInsertionConfig Provide()
        {
            try
            {
                List<HipValleyConfigVm> configs = HipValleyConfigRepository.GetRepository(_docH.Doc, FrameLayerType.Frame).GetConfigBaseInfo();
                if (configs.Count == 0)
                {
                    return null;
                }
                var model = new SelectItemVm
                {
                    Items = configs.Select(x => new DisplayModel(x.ConfigurationName, x.ConfigurationName)).ToList(),
                    SelectedId = _preselected?.Config?.ConfigurationName ?? configs[0].ConfigurationName
                };
                var dialog = new SelectValueWithCombobox { DataContext = model, Width = 300, Title = _caption };
                dialog.LabelSelectValue.Text = Ac.Mui.Localization.GetString("globalCaptionHipValleyConfiguration", "Hip/Valley Configuration");
                // ShowDialog returns a nullable bool, so both false and null count as cancel.
                if (dialog.ShowDialog() != true)
                {
                    return null;
                }
                // With duplicate names, the first configuration of that name wins. A name not
                // found gives null.
                HipValleyConfigVm config = configs.FirstOrDefault(x => x.ConfigurationName == model.SelectedId);
                return config == null ? null : new RafterInsertionConfig
                {
                    Config = config,
                    MarkConfig = HipValleyMarkRepository.GetRepository().GetConfiguration(config.FrameLayerType)
                };
            }
            catch
            {
            }
            // Reached only after the catch has swallowed an exception, since every path in the try
            // returns.
            return null;
        }
    }
}
