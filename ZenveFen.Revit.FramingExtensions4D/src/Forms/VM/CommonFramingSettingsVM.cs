using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.VM
{
    /// <summary>
    /// The common settings page of the framing window: the type that all studs and all plates
    /// take while their "use for all" switch is on. Its parameters are named as the elements'
    /// own ones with the CommonTypeInfoBase prefix (the plates' type with
    /// GroupHorizontalCommonType); an element takes the value of its parameter of the same name.
    /// </summary>
    public class CommonFramingSettingsVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider
    {
        public const string CommonGroupName = "CommonTypeInfoBase";
        public const string HorizontalGroupName = "GroupHorizontalCommonType";
        public const string UseForAllStudsName = "UseForAllFramingElementsStud";
        public const string UseForAllPlatesName = "UseForAllFramingElementsPlate";

        /// <summary>
        /// The parameters that the common settings give to the elements; depth by core alone
        /// where only that changed.
        /// </summary>
        private static readonly string[] SharedNames = { "ruleMaterial", "ruleBeamType", "ruleWidth", "ruleDepth", "ruleDepthByCore" };
        private static readonly string[] DepthByCoreNames = { "ruleDepth", "ruleDepthByCore" };

        private readonly CommonFramingSettings _settings;

        public CommonFramingSettingsVM(CommonFramingSettings settings, TypesFilter typesFilter, ConfigurationType ct)
            : base(settings, typesFilter, ct)
        {
            _settings = settings;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; } = new ObservableCollectionEx<RuleParameterExtended>();

        public string TAG { get; set; } = "CommonSettings";

        public string GroupName { get => CommonGroupName; set { } }

        public string DisplayName { get; set; }

        public bool IsVisible { get; set; } = true;

        public StudType StudsType { get; set; }

        /// <summary>
        /// Builds the page: the configuration type, the switches that give the common type to all
        /// studs and to all plates, the common type (group CommonTypeInfoBase) and the plates' type
        /// (group GroupHorizontalCommonType).
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateEnumParameter("ruleConfigurationType", Ac.Mui.Localization.GetString("labelConfigurationType"), _settings.ConfigType),
                RuleParameterExtended.CreateBooleanParameter(UseForAllStudsName, Ac.Mui.Localization.GetString("globalUseForAllFramingElements"), _settings.UseForAllFramingElementsStud),
                RuleParameterExtended.CreateBooleanParameter(UseForAllPlatesName, Ac.Mui.Localization.GetString("globalUseForAllFramingElements"), _settings.UseForAllFramingElementsPlate)
            };
            var familyFilter = GLOBAL_STATE.GetFamilyFilter(doc, ct);
            var strict = GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct);
            CreateRuleParameters(RuleParameters, doc, "", beamCache, familyFilter, useTypeFilterStrict: strict, explicitGroupName: CommonGroupName, useExplicitGroup: true);
            new CommonTypeInfoBaseVM(_settings.HorizontalPlatesTypeInfo, _typesFilter, ct)
                .CreateRuleParameters(RuleParameters, doc, "", beamCache, familyFilter, useTypeFilterStrict: strict, explicitGroupName: HorizontalGroupName, useExplicitGroup: true);
        }

        /// <summary>
        /// Locks the shared parameters of an element's page while the switch of its kind (plates
        /// for horizontal elements, studs for the others) is on, and unlocks the editable ones
        /// when it is off;
        /// with copyValues the page takes the common values first. onlyDepthByCore limits both to
        /// the depth.
        /// </summary>
        public void SetForAll(bool horizontal, ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, bool copyValues, bool onlyDepthByCore)
        {
            if (ruleParameters == null)
                return;
            var useForAll = RuleParameters.UpdateBoolean(horizontal ? UseForAllPlatesName : UseForAllStudsName, false);
            foreach (var name in onlyDepthByCore ? DepthByCoreNames : SharedNames)
            {
                var target = ruleParameters.FirstOrDefault(x => x.Name == groupName + name);
                if (target == null)
                    continue;
                if (copyValues && useForAll)
                    CopyValue(horizontal, target, name);
                target.SetReadOnly(useForAll || IsAlwaysReadOnly(name));
            }
        }

        /// <summary>
        /// Gives the element's parameter of the given name the common value of that name.
        /// </summary>
        public void CopyValuesSetChanged(bool horizontal, ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, string name)
        {
            var target = ruleParameters?.FirstOrDefault(x => x.Name == groupName + name);
            if (target != null)
                CopyValue(horizontal, target, name);
        }

        /// <summary>
        /// Writes the switches back to the settings.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            _settings.UseForAllFramingElementsStud = RuleParameters.UpdateBoolean(UseForAllStudsName, _settings.UseForAllFramingElementsStud);
            _settings.UseForAllFramingElementsPlate = RuleParameters.UpdateBoolean(UseForAllPlatesName, _settings.UseForAllFramingElementsPlate);
            UpdateFromRuleParameters(RuleParameters, doc, false, CommonGroupName);
            new CommonTypeInfoBaseVM(_settings.HorizontalPlatesTypeInfo, _typesFilter, _settings.ConfigType).UpdateFromRuleParameters(RuleParameters, doc, false, HorizontalGroupName);
        }

        private void CopyValue(bool horizontal, RuleParameterExtended target, string name)
        {
            var sourceName = horizontal && name == "ruleBeamType" ? HorizontalGroupName + name : CommonGroupName + name;
            var source = RuleParameters.FirstOrDefault(x => x.Name == sourceName)
                         ?? RuleParameters.FirstOrDefault(x => x.Name == CommonGroupName + name);
            if (source != null)
                target.ValueString = source.ValueString;
        }

        /// <summary>
        /// The width follows the type, and the depth too where the settings say so.
        /// </summary>
        private static bool IsAlwaysReadOnly(string name)
        {
            return name == "ruleWidth" || name == "ruleDepth" && GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY;
        }
    }
}
