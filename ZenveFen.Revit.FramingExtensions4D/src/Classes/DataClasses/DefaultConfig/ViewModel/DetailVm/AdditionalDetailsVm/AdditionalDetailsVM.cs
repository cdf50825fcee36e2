/*
 * Builds the two rows of one additional details tab from a DetailOnVerticalConfig, which are the
 * detail type and the origin point, and writes them back. Both row names start with the "ad"
 * prefix, and UpdateFromRuleParameters finds the rows by those same prefixed names, so
 * CreateRuleParameters has to run first. A null config gives an empty row list and an update that
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    /// <summary>
    /// The page of one additional details tab: the detail type (from the face based types) and the
    /// point of the member it is placed at.
    /// </summary>
    public class AdditionalDetailsVM : RuleParameterProviderBase
    {
        /// <summary>
        /// Prepended to both row names; creation and update have to use the same names.
        /// </summary>
        private const string Prefix = "ad";

        private readonly DetailOnVerticalConfig _config;

        public AdditionalDetailsVM(DetailOnVerticalConfig config, string displayName)
        {
            _config = config;
            DisplayName = displayName;
            GroupName = displayName;
            TAG = "AdditionalDetails";
            StudsType = StudType.DetailsOnStud;
        }

        /// <summary>
        /// XmlIgnore keeps the rows out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; } = new ObservableCollectionEx<RuleParameterExtended>();

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce globalHoles, ConfigurationType ct)
        {
            // Replaced on every call, so rows from an earlier call never linger.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            if (_config == null)
            {
                return;
            }

            // ValueString holds the chosen type's UniqueId, or null when the tab has no type yet.
            var typeRule = new RuleParameterExtended
            {
                Group = GroupName,
                Name = Prefix + "ruleBeamType",
                Caption = FramingLocalizationUtils.GetString("globalCaptionType"),
                ValueString = _config.TypeInfo?.TypeUID,
                ToolTipDescription = "RevitStyle",
            };
            // Fills the type choices from doc and globalHoles for the current structural material.
            DefaultSettingsUtilities.FillBeamTypes(doc, null, globalHoles, GLOBAL_STATE.GetCurrentStructuralMaterialType(), typeRule, new List<string>(), ct, false);
            typeRule.SetDataType(typeof(string));
            RuleParameters.Add(typeRule);

            var originPoint = new RuleParameterExtended { Group = GroupName, Name = Prefix + "OriginPoint", Caption = FramingLocalizationUtils.GetString("globalCaptionOriginPoint", "Origin Point") };
            // Adds one choice per OriginPointType value, keyed by the enum name and shown with its
            // caption; the name is stored in ValueString so UpdateEnum can parse it back.
            foreach (OriginPointType value in Enum.GetValues(typeof(OriginPointType)))
            {
                originPoint.AddKeyValue(value.ToString(), value.GetCaption());
            }
            originPoint.SetDataType(typeof(string));
            originPoint.ValueString = _config.OriginPoint.ToString();
            RuleParameters.Add(originPoint);
        }

        /// <summary>Writes the rows back to the tab; a missing row leaves its setting as it was.</summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            if (_config == null || RuleParameters == null)
            {
                return;
            }

            var typeRule = RuleParameters.FindParameter(Prefix + "ruleBeamType");
            // ValueString is looked up as an element id. With no document, or with an element that
            // is not a FamilySymbol, the type stays as it was.
            if (typeRule != null && doc?.GetElement(typeRule.ValueString) is FamilySymbol fs)
            {
                // TypeInfo is created the first time a type is picked.
                _config.TypeInfo = _config.TypeInfo ?? new CommonTypeInfoBase();
                _config.TypeInfo.TypeUID = fs.UniqueId;
                _config.TypeInfo.TypeName = fs.Name;
                // The family name is null when the symbol has no family.
                _config.TypeInfo.TypeFamilyName = fs.Family?.Name;
            }

            _config.OriginPoint = RuleParameters.UpdateEnum(Prefix + "OriginPoint", _config.OriginPoint);
        }
    }
}
