using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// The beam types that the configurations checked so far name and the open project lacks,
    /// for the report of missing types. A configuration clears its own items (by its GUID)
    /// before it is checked again.
    /// </summary>
    public static class FramingMissingTypesErrorLoger
    {
        public static List<FramingMissingTypesLogItem> LogItems { get; } = new List<FramingMissingTypesLogItem>();

        public static void Log(CommonTypeInfoBase typeInfo, string framingUid, string message, string configurationPath = "")
        {
            if (typeInfo != null)
            {
                Add(framingUid, typeInfo.TypeFamilyName, typeInfo.TypeName, typeInfo.TypeUID, message, configurationPath);
            }
        }

        public static void Log(SerializedType typeInfo, string framingUid, string message, string configurationPath = "")
        {
            if (typeInfo != null)
            {
                Add(framingUid, typeInfo.TypeFamilyName, typeInfo.TypeName, typeInfo.TypeUID, message, configurationPath);
            }
        }

        /// <summary>
        /// An item that is logged already for the same configuration and type is not added twice.
        /// </summary>
        private static void Add(string framingUid, string familyName, string typeName, string typeUid, string message, string configurationPath)
        {
            if (LogItems.Any(x => x.FramingUid == framingUid && x.TypeFamilyName == familyName && x.TypeName == typeName))
            {
                return;
            }

            LogItems.Add(new FramingMissingTypesLogItem
            {
                FramingUid = framingUid,
                TypeFamilyName = familyName,
                TypeName = typeName,
                TypeUID = typeUid,
                Message = message,
                ConfigurationPath = configurationPath,
            });
        }
    }
}
