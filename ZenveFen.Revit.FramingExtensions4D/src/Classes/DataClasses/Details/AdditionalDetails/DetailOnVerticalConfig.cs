using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// One tab of the additional details: the detail type placed and the point of the member it
    /// is placed at.
    /// </summary>
    public class DetailOnVerticalConfig
    {
        public CommonTypeInfoBase TypeInfo { get; set; } = new CommonTypeInfoBase();

        public OriginPointType OriginPoint { get; set; }

        /// <summary>A tab read from a file that holds no type gets an empty one.</summary>
        public static void OnDeserializedMigrateSettings(DetailOnVerticalConfig config)
        {
            if (config != null && config.TypeInfo == null)
            {
                config.TypeInfo = new CommonTypeInfoBase();
            }
        }
    }
}
