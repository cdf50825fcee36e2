/*
 * Exposes the ridge plates gap setting as a boolean rule parameter that can appear in several
 * parameter lists at once. The first parameter created becomes the main one. Later ones are
 * read-only copies that follow its value through a property-changed handler. UpdateRuleParameters
 * writes the value found in a given list back to TopPlatesConnected.
 */
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using System.ComponentModel;
using ZenveFen.Revit.WPFStyles.EventsHandlers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View
{
    /// <summary>
    /// Config vm. Update handler.
    /// </summary>
    public class OtherRidgeSettingsVm
    {
        private readonly OtherRidgeStudsSettings _otherSettings;

        /// <summary>
        /// _main is set on the first CreateRuleParameters call and is not replaced after that.
        /// _secondary gathers the read-only parameters made on later calls.
        /// </summary>
        private RuleParameterExtended? _main;
        private readonly ObservableCollectionEx<RuleParameterExtended> _secondary = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public OtherRidgeSettingsVm(OtherRidgeStudsSettings settings)
        {
            _otherSettings = settings;
        }

        /// <summary>
        /// Create rule parameters.
        /// </summary>
        public void CreateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            var enableRidgePlatesGap = RuleParameterExtended.CreateBooleanParameter("enableRidgePlatesGap",
                    Localization.GetString("globalCaptionEnableRidgePlatesGap"),
                    _otherSettings.TopPlatesConnected, GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE);

            if (_main == null)
            {
                _main = enableRidgePlatesGap;
                // The handler is wrapped by EventHandlerUtils.MakeWeakSpecial, together with a
                // lambda that detaches it from _main.
                _main.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, (h => _main.PropertyChanged -= h));
            }
            else
            {
                enableRidgePlatesGap.ReadOnly = true;
                _secondary.Add(enableRidgePlatesGap);
            }
            // With a null list the parameter is not added anywhere, but it is still recorded as
            // main or secondary above.
            ruleParameters?.Add(enableRidgePlatesGap);
        }

        /// <summary>
        /// Update rule parameters.
        /// </summary>
        public void UpdateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            var enableRidgePlatesGap = ruleParameters.FindParameter("enableRidgePlatesGap");
            _otherSettings.TopPlatesConnected = enableRidgePlatesGap.GetValueBoolean();
        }

        private void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {

                if (sender is RuleParameterExtended rp)
                {
                    var value = rp.GetValueBoolean();
                    foreach (var ruleParameterExtended in _secondary)
                    {
                        // Only copies whose value differs are written. Each is given the boolean's
                        // text form, such as True or False.
                        if (ruleParameterExtended.GetValueBoolean() != value)
                        {
                            ruleParameterExtended.ValueString = value.ToString();
                        }
                    }
                }
            }
            catch
            {
                // ignore
            }
        }
    }
}
