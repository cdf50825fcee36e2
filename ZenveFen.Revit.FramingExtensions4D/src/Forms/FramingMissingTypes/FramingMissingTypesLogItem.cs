namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// One beam type that a configuration names and the open project lacks.
    /// </summary>
    public class FramingMissingTypesLogItem
    {
        /// <summary>
        /// The GUID of the configuration that names the type.
        /// </summary>
        public string FramingUid { get; set; }

        public string TypeFamilyName { get; set; }

        public string TypeName { get; set; }

        public string TypeUID { get; set; }

        /// <summary>
        /// The text shown for the item ("'Family: Type' not found in current project.").
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The configuration file, when the caller gives it.
        /// </summary>
        public string ConfigurationPath { get; set; }

        public override string ToString()
        {
            return Message;
        }
    }
}
