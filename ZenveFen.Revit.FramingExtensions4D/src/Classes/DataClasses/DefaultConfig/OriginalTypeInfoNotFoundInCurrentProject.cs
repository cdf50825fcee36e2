/*
 * Holds a type's name, family name, UID, width and depth, copied from either of two type records
 * or passed in directly, and matches it back against either record kind by identity alone.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class OriginalTypeInfoNotFoundInCurrentProject
    {
        public string TypeName { get; set; }
        /// <summary>
        /// Get-only, so only a constructor can set the family name, while the other values stay
        /// writable.
        /// </summary>
        public string TypeFamilyName { get; }
        public string TypeUID { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }

        public OriginalTypeInfoNotFoundInCurrentProject(CommonTypeInfoBase commonTypeInfo)
        {
            TypeName = commonTypeInfo.TypeName;
            TypeFamilyName = commonTypeInfo.TypeFamilyName;
            TypeUID = commonTypeInfo.TypeUID;
            Width = commonTypeInfo.Width;
            Depth = commonTypeInfo.Depth;
        }

        public OriginalTypeInfoNotFoundInCurrentProject(OpeningModel.Configurations.LayeredTypes.SerializedType commonTypeInfo)
        {
            TypeName = commonTypeInfo.TypeName;
            TypeFamilyName = commonTypeInfo.TypeFamilyName;
            TypeUID = commonTypeInfo.TypeUID;
            Width = commonTypeInfo.Width;
            Depth = commonTypeInfo.Depth;
        }

        public OriginalTypeInfoNotFoundInCurrentProject(string typeFamilyName, string typeName, string typeUid,
            double width, double depth)
        {
            TypeFamilyName = typeFamilyName;
            TypeName = typeName;
            TypeUID = typeUid;
            Width = width;
            Depth = depth;
        }

        /// <summary>
        /// Compares the three identity strings with case-sensitive ordinal equality. Width and
        /// Depth are ignored, so a record with other dimensions still matches, and null gives
        /// false.
        /// </summary>
        public bool IsEqaulTo(CommonTypeInfoBase commonTypeInfo)
        {
            return commonTypeInfo != null &&
                   (commonTypeInfo.TypeName == TypeName && commonTypeInfo.TypeFamilyName == TypeFamilyName &&
                    commonTypeInfo.TypeUID == TypeUID);
        }

        /// <summary>
        /// Applies the same identity rule to the serialized record type.
        /// </summary>
        public bool IsEqaulTo(OpeningModel.Configurations.LayeredTypes.SerializedType commonTypeInfo)
        {
            return commonTypeInfo != null &&
                   (commonTypeInfo.TypeName == TypeName && commonTypeInfo.TypeFamilyName == TypeFamilyName &&
                    commonTypeInfo.TypeUID == TypeUID);
        }
    }
}
