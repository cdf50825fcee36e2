using System.Linq;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.SplitExtentions.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The configuration that a layer's parts are split and marked by: a sheathing configuration
    /// (its settings chosen by the part's side and layer and by the joins at its ends) or a part
    /// (paneling) configuration (one set of settings). It is kept with the parts it split.
    /// </summary>
    public class PartOrSheathingConfiguration
    {
        public PartOrSheathingConfiguration()
        {
        }

        public PartOrSheathingConfiguration(SheathingConfigurationVM sheathingConfiguration, PartConfigurationVM panelingConfiguration, FrameLayerType layerType)
        {
            SheathingConfiguration = sheathingConfiguration;
            PanelingConfiguration = panelingConfiguration;
            LayerType = layerType;
        }

        public SheathingConfigurationVM SheathingConfiguration { get; set; }

        public PartConfigurationVM PanelingConfiguration { get; set; }

        public FrameLayerType LayerType { get; set; }

        public bool HasConfig() => SheathingConfiguration != null || PanelingConfiguration != null;

        public bool IsSheathingConfiguration() => SheathingConfiguration != null;

        public SheathingLayout GetSheathingLayout(PartJoinInfo partJoinInfo) =>
            SheathingConfiguration != null
                ? SheatingSettingsByJoin.GetSheathingLayout(SheathingConfiguration, partJoinInfo)
                : PanelingConfiguration?.SheatingLayoutSettings;

        public SheathingOpeningOffset GetSheathingOpeningOffsetAdditional(PartJoinInfo partJoinInfo) =>
            SheathingConfiguration != null
                ? SheatingSettingsByJoin.GetSheathingOpeningOffsetAdditional(SheathingConfiguration, partJoinInfo)
                : PanelingConfiguration?.AdditionalOpeningOffsets;

        public PartConnectionSettings GetPartEndConnectionSettings(PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin) =>
            SheathingConfiguration != null
                ? SheatingSettingsByJoin.GetPartEndConnectionSettings(SheathingConfiguration, partJoinInfo, joinType, isStartJoin)
                : SheatingSettingsByJoin.GetPartEndConnectionSettings(PanelingConfiguration, partJoinInfo, joinType, isStartJoin);

        /// <summary>The marks that the configuration gives the part; null when it leaves them to the marking configuration.</summary>
        public StudMarkParameters GetStudMarkParameters(PartJoinInfo partJoinInfo) =>
            SheathingConfiguration != null
                ? SheatingSettingsByJoin.GetSheathingMarks(SheathingConfiguration, partJoinInfo)?.MarkParameters
                : PanelingConfiguration?.SheatingMarkSettings?.MarkParameters;

        public SheatingDimensions GetSheathingDimensions() =>
            SheathingConfiguration?.SheatingDimensionSettings ?? PanelingConfiguration?.SheatingDimensionSettings;

        public SplitSettings GetSplitSettings() =>
            (SheathingConfiguration?.SplitSettings ?? PanelingConfiguration?.SplitSettings)?.Settings;

        /// <summary>Both sheet sizes have a length and a width.</summary>
        public bool IsDimensionsValid()
        {
            SheatingDimensions dimensions = GetSheathingDimensions();
            return dimensions != null
                   && new[] { dimensions.Vertical, dimensions.Horizontal }.All(d => d != null && d.Length > 0 && d.Width > 0);
        }

        public ConfigurationNameAndGuid GetConfgiurationIdentity() =>
            SheathingConfiguration != null
                ? new ConfigurationNameAndGuid(SheathingConfiguration.ConfigurationName, SheathingConfiguration.GUID)
                : new ConfigurationNameAndGuid(PanelingConfiguration?.ConfigurationName, PanelingConfiguration?.GUID);

        /// <summary>
        /// Before the configuration is kept with the parts it split: names, from the document, the
        /// division profiles that the configuration (sheathing or part) refers to.
        /// </summary>
        public void MakePartOrSheatingConfigInstanceNaming(object configuration)
        {
            (configuration as SheathingConfigurationVM)?.UpdateDivisionProfileInfo();
            (configuration as PartConfigurationVM)?.UpdateDivisionProfileInfo();
        }

        /// <summary>Looks the division profiles of both configurations up in the document again.</summary>
        public void UpdateDivisionProfileType()
        {
            MakePartOrSheatingConfigInstanceNaming(SheathingConfiguration);
            MakePartOrSheatingConfigInstanceNaming(PanelingConfiguration);
        }
    }
}
