using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Repository.Configuration;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// A details configuration of a frame: the details on plates and on studs, the holes in
    /// plates, and the additional details, each with its further tabs.
    /// </summary>
    public class FrameDetailsConfiguration : IXmlConfigurationBase, IXmlConfigurationWithPersistance<FrameDetailsConfiguration>
    {
        public FrameDetailsConfiguration()
        {
            DetailsOnPlates.InitAdditionalTabs(true, false);
            HolesOnPlates.InitAdditionalTabs(false, false);
            DetailsOnStud.InitAdditionalTabs(false, true);
        }

        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        public bool IsValid { get; set; } = true;

        public bool IsPedefinedConfig { get; set; }

        /// <summary>Whether the frame's details are made again when the frame is updated.</summary>
        public bool UpdateDetailsWithFrameUpdate { get; set; }

        public VerticalHolesInfo DetailsOnPlates { get; set; } = new VerticalHolesInfo { StudsType = StudType.DetailsOnHorizontal };

        public VerticalHolesInfo HolesOnPlates { get; set; } = new VerticalHolesInfo();

        public VerticalHolesInfo DetailsOnStud { get; set; } = new VerticalHolesInfo { StudsType = StudType.DetailsOnStud };

        public AdditionalDetails.AdditionalDetails AdditionalDetails { get; set; } = new AdditionalDetails.AdditionalDetails();

        /// <summary>
        /// Writes the configuration to "&lt;name&gt;.xml" of the details configurations folder; a
        /// name given renames it first, and with none its own name is used.
        /// </summary>
        public void Persist(string name = "")
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                ConfigurationName = name;
            }

            Serializer.SerializeXml(this, System.IO.Path.Combine(GLOBAL_PARAMETERS.GetFrameDetailsConfigPath(), ConfigurationName + ".xml"));
        }
    }
}
