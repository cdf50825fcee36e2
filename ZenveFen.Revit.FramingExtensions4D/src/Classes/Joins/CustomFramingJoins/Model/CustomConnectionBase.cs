using System.Xml.Serialization;
using Prism.Events;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// A custom joint as a frame's settings hold it: its definition (the members, with their beam
    /// types) and what the settings window shows of it.
    /// </summary>
    public class CustomConnectionBase
    {
        /// <summary>
        /// The configuration name of a definition that stands on its own, made from older settings
        /// rather than taken from a stored configuration.
        /// </summary>
        public const string EmptyConfigurationName = "Empty Configuration";

        public CustomConnectionBaseBase Definition { get; set; } = new CustomConnectionBaseBase();

        [XmlIgnore]
        public CustomConnectionBaseUiData UiData { get; set; } = new CustomConnectionBaseUiData();

        /// <summary>
        /// The beam types that the members may take.
        /// </summary>
        [XmlIgnore]
        public ComboBoxRevitVM ComboBoxRevitVMDataContext { get; set; } = new ComboBoxRevitVM();

        /// <summary>
        /// A joint of one member of the type of the given stud settings.
        /// </summary>
        public static CustomConnectionBase CreateSingleItemCustomConnection(CommonTypeInfoBase typeInfo)
        {
            var typeDefinition = new SerializedTypeByDepth(typeInfo.TypeFamilyName, typeInfo.TypeName, typeInfo.TypeUID,
                typeInfo.Width, typeInfo.Depth, typeInfo.Rotate180, typeInfo.UseCoreData);
            var connection = new CustomConnectionBase();
            connection.Definition.ConfigurationName = EmptyConfigurationName;
            connection.Definition.Items.Add(new CustomJoinItemWithType
            {
                TypeDefinition = typeDefinition,
                JoinItemDefinition = new ItemInJoinVm
                {
                    Count = 1,
                    Position = JoinItemPossition.Standart,
                    DepthByLayer = typeInfo.UseCoreData,
                    Rotate180 = typeInfo.Rotate180,
                    TypeDefinition = new SerializedTypeByDepth(typeDefinition),
                },
            });
            return connection;
        }

        /// <summary>
        /// Takes the members of a stored configuration, keeping this joint's beam types where the
        /// configuration has none, and its link and notifications.
        /// </summary>
        public void AssignConfigurationFromDatabase(CustomConnectionBaseBase configuration, IEventAggregator eventAggregator)
        {
            if (configuration == null)
            {
                return;
            }

            CustomConnectionBaseBase previous = Definition;
            CustomConnectionBaseBase assigned = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(configuration, previous, this);
            assigned.IsConfigurationTypesValid = configuration.IsConfigurationTypesValid;
            assigned.IsConfigurationTypesValidTooltip = configuration.IsConfigurationTypesValidTooltip;
            assigned._eventAggregator = eventAggregator;
            if (previous != null)
            {
                assigned.ConnectionType = previous.ConnectionType;
                assigned.RaiseConfigurationListChangedEvent = previous.RaiseConfigurationListChangedEvent;
            }

            Definition = assigned;
        }

        /// <summary>
        /// Whether the joint places any beam.
        /// </summary>
        public bool HasDefinedBeams()
        {
            return Definition?.GetTotalBeamCount() > 0;
        }

        /// <summary>
        /// Sets the count of every member to nothing, so that the joint places no beam.
        /// </summary>
        public void NullifyBeamCount()
        {
            foreach (CustomJoinItemWithType item in Definition.Items)
            {
                if (item.JoinItemDefinition != null)
                {
                    item.JoinItemDefinition.Count = 0;
                }
            }
        }
    }
}
