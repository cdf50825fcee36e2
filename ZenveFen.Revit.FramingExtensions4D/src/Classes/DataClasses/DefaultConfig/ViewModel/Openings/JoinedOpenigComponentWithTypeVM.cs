using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The settings page of one part of a joined opening (its trimmers): the rows of its beam
    /// types. The rows of the index-th type are named by the group name and the index:
    /// "ruleBeamType", "ruleWidth", "ruleDepth", "ruleRotate180" and "ruleDepthByCore", as the
    /// stored types read them back (<see cref="SerializedType.UpdateFromRuleParameters"/>).
    /// </summary>
    public class JoinedOpenigComponentWithTypeVM : ComponentWithTypeVM
    {
        /// <summary>
        /// The joined opening configuration that the page shows and writes back to.
        /// </summary>
        protected JoinedOpeningConfig joinedOpeningConfig;

        public JoinedOpenigComponentWithTypeVM(TypesFilter typesFilter) : base(typesFilter)
        {
        }

        /// <summary>
        /// Starts a new list of rows (see <see cref="ComponentWithTypeVM"/>) for the given
        /// configuration.
        /// </summary>
        protected void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, JoinedOpeningConfig config)
        {
            Init(doc, beamCache, ct);
            joinedOpeningConfig = config;
        }

        /// <summary>
        /// Adds the beam type row of the type; returns the UniqueId it shows.
        /// </summary>
        protected string AddBeamTypeRule(string ruleName, string caption, SerializedType type, string nr,
            StructuralMaterialType materialType, TypesFilter typesFilter)
        {
            return AddBeamTypeRule(ruleName, caption, type, nr, materialType, out _, typesFilter);
        }

        /// <summary>
        /// Adds the beam type row of the type (named group name + ruleName), listing the beam
        /// types of the material that the filter lets through; it shows the stored type when the
        /// list has it, else the first. Returns the UniqueId it shows.
        /// </summary>
        protected string AddBeamTypeRule(string ruleName, string caption, SerializedType type, string nr,
            StructuralMaterialType materialType, out RuleParameterExtended rule, TypesFilter typesFilter)
        {
            rule = new RuleParameterExtended
            {
                Group = GroupName,
                Name = GroupName + ruleName,
                Caption = GroupIdent + caption,
                ValueString = type?.TypeUID,
                ToolTipDescription = "RevitStyle",
            };

            try
            {
                DefaultSettingsUtilities.FillBeamTypes(_document, typesFilter, GlobalBeams, materialType, rule,
                    GLOBAL_STATE.GetFamilyFilter(_document, ct, false), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false));
                var offered = rule.KeyValues;
                if (offered != null && offered.Count > 0 && offered.All(x => x.Key != type?.TypeUID))
                {
                    rule.ValueString = offered.First().Key;
                }
            }
            catch
            {
            }

            rule.SetDataType(typeof(string));
            RuleParameters.Add(rule);
            return rule.ValueString;
        }

        /// <summary>
        /// The beam type with the given UniqueId; when it is not the stored type, or the stored
        /// type has no size yet, the stored type takes its identity and size. Null when the
        /// document has no such type.
        /// </summary>
        protected FamilySymbol FillTypeDimensions(SerializedType type, string typeUid)
        {
            var fs = string.IsNullOrWhiteSpace(typeUid) ? null : _document?.GetElement(typeUid) as FamilySymbol;
            if (fs != null && type != null
                && (type.TypeUID != fs.UniqueId || (Math.Abs(type.Width) < 1e-9 && Math.Abs(type.Depth) < 1e-9)))
            {
                type.TypeUID = fs.UniqueId;
                type.TypeName = fs.Name;
                type.TypeFamilyName = fs.Family?.Name;
                type.Width = FramingBeamUtils.GetB(fs);
                type.Depth = FramingBeamUtils.GetH(fs);
            }

            return fs;
        }

        /// <summary>
        /// The width row; read only, as the width follows the type.
        /// </summary>
        protected void AddBeamWidthRule(SerializedType type, string ruleName, string caption, UnitType unitType)
        {
            RuleParameters.Add(new RuleParameterExtended(_document, GroupName + ruleName, GroupIdent + caption, unitType,
                type.Width, LengthFormat, true, true, GroupName));
        }

        /// <summary>
        /// The depth row; read only, as the depth follows the type (or the layer).
        /// </summary>
        protected void AddBeamDepthRule(SerializedType type, string ruleName, string caption, UnitType unitType)
        {
            var rule = new RuleParameterExtended(_document, GroupName + ruleName, GroupIdent + caption, unitType,
                type.Depth, LengthFormat, true, true, GroupName);
            rule.ValidationCallback = Validator.ValidateDoubleValuePossitive;
            RuleParameters.Add(rule);
        }

        /// <summary>
        /// The "turned 180 degrees" row of the index-th type.
        /// </summary>
        protected void AddBeamRotateRule(int index, string caption, SerializedType type, StructuralMaterialType materialType)
        {
            var rule = RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleRotate180" + index,
                GroupIdent + caption, type.Rotate180);
            rule.Group = GroupName;
            RuleParameters.Add(rule);
        }

        /// <summary>
        /// The "depth from the layer" row of the index-th type; read only for wood unless the
        /// settings allow it for all.
        /// </summary>
        protected void AddDepthByCoreRule(SerializedTypeByDepth type, int index)
        {
            var rule = RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleDepthByCore" + index,
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionDepthByCore"), type.IsDepthDefinedByExternalSources);
            rule.Group = GroupName;
            rule.IsVisible = GLOBAL_SETTINGS.DEPTH_BY_CORE_IS_VISBLE_FOR_OPENINGS;
            rule.ReadOnly = ct == ConfigurationType.Wood && !GLOBAL_SETTINGS.DEPTH_BY_CORE_IS_NOT_READONLY_FORALL;
            RuleParameters.Add(rule);
        }

        /// <summary>
        /// Follows a change of a beam type row in this page's rows.
        /// </summary>
        public void BeamTypePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BeamTypePropertyChanged(sender, e, RuleParameters);
        }

        /// <summary>
        /// When a beam type row changes, the width and depth rows of the same index take the new
        /// type's size (the depth not while it comes from the layer).
        /// </summary>
        public void BeamTypePropertyChanged(object sender, PropertyChangedEventArgs e, ObservableCollectionEx<RuleParameterExtended> parameters)
        {
            try
            {
                var typeRule = sender as RuleParameterExtended;
                string prefix = GroupName + "ruleBeamType";
                if (typeRule?.Name == null || parameters == null || !typeRule.Name.StartsWith(prefix))
                {
                    return;
                }

                string nr = typeRule.Name.Substring(prefix.Length);
                var fs = _document?.GetElement(typeRule.ValueString) as FamilySymbol;
                if (fs == null)
                {
                    return;
                }

                var widthRule = parameters.FindParameter(GroupName + "ruleWidth" + nr);
                widthRule?.SetValueDouble(_document, FramingBeamUtils.GetBParameterUnitType(fs), FramingBeamUtils.GetB(fs), true);

                bool depthByCore = parameters.UpdateBoolean(GroupName + "ruleDepthByCore" + nr, false);
                var depthRule = parameters.FindParameter(GroupName + "ruleDepth" + nr);
                if (!depthByCore)
                {
                    depthRule?.SetValueDouble(_document, FramingBeamUtils.GetHParameterUnitType(fs), FramingBeamUtils.GetH(fs), true);
                }
            }
            catch
            {
            }
        }
    }
}
