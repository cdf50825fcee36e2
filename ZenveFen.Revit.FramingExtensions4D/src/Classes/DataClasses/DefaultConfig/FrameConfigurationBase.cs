using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A framing (or sheathing, or part) configuration as a list shows it: its name, its id, its
    /// type and its material.
    /// </summary>
    public class FrameConfigurationBase
    {
        public FrameConfigurationBase()
        {
        }

        public FrameConfigurationBase(string name, string guid, ConfigurationType ct, int materialClass = (int)StructuralMaterialType.Undefined, object tag = null)
        {
            Name = name;
            Guid = guid;
            Ct = ct;
            MaterialClass = materialClass;
            Tag = tag;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public ConfigurationType Ct { get; set; }

        /// <summary>
        /// The StructuralMaterialType of the configuration, as its number.
        /// </summary>
        public int MaterialClass { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// The name of the entry that stands for no configuration.
        /// </summary>
        public static string GetNoneString()
        {
            return Ac.Mui.Localization.GetString("enumValueInvalid", "-- None --");
        }

        /// <summary>
        /// The entry that stands for no configuration (id "-1").
        /// </summary>
        public static FrameConfigurationBase GetNone()
        {
            return new FrameConfigurationBase(GetNoneString(), "-1", ConfigurationType.NONE);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
