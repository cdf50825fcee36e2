/*
 * Settings window for dynamic smart-assembly updates. It loads the settings object once, binds it
 * as the DataContext and fills four disclaimer paragraphs with localized text. Each localized
 * template is formatted with bold-tagged localized labels and turned into inlines by
 * LocalizationUtils.
 */
using System.Windows;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for SmartAssembliesSettings.xaml
    /// </summary>
    public partial class SmartAssembliesSettings : Window
    {
        /// <summary>
        /// Settings are loaded once per window and bound directly. Only OK persists them, so
        /// closing any other way skips Persist.
        /// </summary>
        private readonly AssembliesDynamicUpateSettings _settings = AssembliesDynamicUpateSettings.Get();

        public SmartAssembliesSettings()
        {
            InitializeComponent();
            LoadDiscalmerParagraphs();
            DataContext = _settings;
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Persist runs before Close, so the settings are saved while the window is still open.
            _settings.Persist();
            Close();
        }

        private void LoadDiscalmerParagraphs()
        {
            string content = string.Empty;

            // The localized text is the format string, so its {0} is replaced by the bold label,
            // e.g. "Enable {0} first" becomes "Enable <b>label</b> first". A template that uses an
            // index with no matching argument makes string.Format throw a FormatException.
            content = string.Format($"{Localization.GetString("labelDynamicUpdateParagraph1")}",
                                    $"<b>{Localization.GetString("discalmerDynamicSmartAssembliesUpdate")}</b>");
            dynamicUpdateParagraph1.Inlines.AddRange(LocalizationUtils.GetInlinesList(content));

            content = string.Format($"{Localization.GetString("labelDynamicUpdateParagraph3")}",
                                    $"<b>{Localization.GetString("labelSmartAssemblies")}</b>");
            dynamicUpdateParagraph3.Inlines.AddRange(LocalizationUtils.GetInlinesList(content));

            content = string.Format($"{Localization.GetString("labelDynamicUpdateParagraph4")}",
                                    $"<b>{Localization.GetString("discalmerDynamicSmartAssembliesUpdate")}</b>");
            dynamicUpdateParagraph4.Inlines.AddRange(LocalizationUtils.GetInlinesList(content));

            // Paragraph 5 takes two arguments: {0} is the update disclaimer label and {1} is the
            // smart assemblies label.
            content = string.Format($"{Localization.GetString("labelDynamicUpdateParagraph5")}",
                                    $"<b>{Localization.GetString("discalmerDynamicSmartAssembliesUpdate")}</b>", 
                                    $"<b>{Localization.GetString("labelSmartAssemblies")}</b>");
            dynamicUpdateParagraph5.Inlines.AddRange(LocalizationUtils.GetInlinesList(content));
        }
    }
}
