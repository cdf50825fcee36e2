namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// What the elements of one kind of layer are named by in the CNC export.
    /// </summary>
    public class ElementIdNameConfigItem
    {
        public HostNamingLayerType HostLayerType { get; set; }

        public ElementIdNameType NameType { get; set; }

        /// <summary>XmlSerializer needs a parameterless constructor to load saved files.</summary>
        public ElementIdNameConfigItem()
        {
        }

        public ElementIdNameConfigItem(HostNamingLayerType hostLayerType, ElementIdNameType nameType)
        {
            HostLayerType = hostLayerType;
            NameType = nameType;
        }
    }
}
