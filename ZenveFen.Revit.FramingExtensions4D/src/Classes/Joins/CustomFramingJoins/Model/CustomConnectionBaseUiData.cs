/*
 * Supplies a join settings view with the stored custom join configurations for the current
 * Identity, along with preview and type lists. Each read of AllAvailableConfigurations reloads the
 * repository and converts every stored configuration with
 * CustomConnectionToConnectionWithTypesConverter. It marks whether each configuration's family
 * types exist in the current project, builds a tooltip naming the missing ones, and puts a "--
 * Select --" placeholder first.
 */
using ZenveFen.Common.Model;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Ac.Mui;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model

{
    /// <summary>
    /// Every property except Identity is XmlIgnore or get-only, so XmlSerializer writes only
    /// Identity.
    /// </summary>
    public class CustomConnectionBaseUiData : INotifyPropertyChanged
    {
        [XmlIgnore]
        public List<DisplayModel> AllAvailableRebarBarTypes { get; set; } = new List<DisplayModel>();

        private CustomJoinVm _previewData;

        [XmlIgnore]
        public CustomJoinVm PreviewData
        {
            get => _previewData;
            // Every assignment raises PropertyChanged, even when the value is the same.
            set { _previewData = value; OnPropertyChanged(nameof(PreviewData)); }
        }

        private List<KeyValue> _allAvailableTypes = new List<KeyValue>();
        [XmlIgnore]
        public List<KeyValue> AllAvailableTypes
        {
            get => _allAvailableTypes;
            // Unlike PreviewData, assigning this list raises no change notification.
            set => _allAvailableTypes = value;
        }

        private ObservableCollectionEx<CustomConnectionBaseBase> _allAvailableConfigurations = new ObservableCollectionEx<CustomConnectionBaseBase>();

        [XmlIgnore]
        ObservableCollectionEx<CustomConnectionBaseBase> AllAvailableConfigurationsStatic;
        [XmlIgnore]
        public ObservableCollectionEx<CustomConnectionBaseBase> AllAvailableConfigurations
        {
            get
            {
                try
                {
                    AllAvailableConfigurationsStatic = new ObservableCollectionEx<CustomConnectionBaseBase>();
                    // The repository is chosen by Identity, which defaults to an L join.
                    var repos = CustomJoinVmRepository.GetCustomJoinRepository(Identity);
                    TypesChecker typesChecker = null;
                    // The checker is created only when the global beam cache has a last-seen types
                    // filter; otherwise the check below is skipped.
                    if (GLOBAL_SETTINGS.GlobalBeamsCache?.LastSeenTypesFilter != null)
                    {
                        typesChecker = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
                    }


                    foreach (var item in repos.Configurations)
                    {
                        var isDefaultConfiguration = item.Item.Items.Any(x => x.TypeDefinition == null);

                        // Runs the layered type check once for each StructuralMaterialType value,
                        // before FoundInCurrentProject is read below.
                        foreach (StructuralMaterialType type in System.Enum.GetValues(typeof(StructuralMaterialType)))
                        {
                            //Test all types
                            typesChecker?.IsAllLayeredTypesValid(item.Item.Items, GLOBAL_SETTINGS.GlobalBeamsCache, type);
                        }

                        var createTypeConfiguration =
                            Controlers.CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(item.Item);

                        // A configuration with any item lacking a TypeDefinition counts as default
                        // and is valid. The || short-circuit also keeps All from reading
                        // FoundInCurrentProject on a null definition.
                        createTypeConfiguration.IsConfigurationTypesValid = isDefaultConfiguration ||
                                                                  item.Item.Items.All(x => x.TypeDefinition.FoundInCurrentProject);

                        createTypeConfiguration.IsConfigurationTypesValidTooltip = GetTooltip(item.Item);
                        AllAvailableConfigurationsStatic.Add(createTypeConfiguration);
                    }

                    // The placeholder is marked valid, so ConfigurationNameWithMessage shows only
                    // the localized select text.
                    var emptyConfig = new CustomConnectionBaseBase
                    {
                        ConfigurationName = Ac.Mui.Localization.GetString("listItemSelect", "-- Select --"),
                        GUID = "-1",
                        IsConfigurationTypesValid = true
                    };

                    AllAvailableConfigurationsStatic.Insert(0, emptyConfig);


                    _allAvailableConfigurations = AllAvailableConfigurationsStatic;
                }
                catch
                {
                }
                // After an exception, the previous list is returned; if no read has succeeded yet,
                // that is the initial empty collection.
                return _allAvailableConfigurations;
            }

        }

        private string GetTooltip(CustomJoinVm customJoinVm)
        {
            var ret = "";

            if (customJoinVm != null && customJoinVm.Items != null)
                foreach (var item in customJoinVm.Items.Where(x =>
                             x.TypeDefinition != null && !x.TypeDefinition.FoundInCurrentProject))
                {
                    // Items whose definition is null or found are skipped. Example: two missing
                    // types give two lines, each quoting family and type name followed by the
                    // localized warning; if every type is found, the result is an empty string.
                    ret += $"'{item.TypeDefinition.TypeFamilyName}: {item.TypeDefinition.TypeName}' " + Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.") + "\n";
                }

            return ret;
        }

        /// <summary>
        /// Defaults to an L join identity for the current tool. The setter replaces it without
        /// notification, and the next read of AllAvailableConfigurations uses the new value.
        /// </summary>
        private CustomJoinTypeIdentity _identity = new CustomJoinTypeIdentity(WallJoinType.L, GLOBAL_STATE.IsWoodTool(), CustomJoinVmRepository.GetNoneConfigurationType());


        public CustomJoinTypeIdentity Identity
        {
            get => _identity;
            set => _identity = value;
        }


        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }


}
