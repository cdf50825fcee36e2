/*
 * Writes the outcome of a family-type lookup back into stored type descriptors. When
 * GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID is set, a found symbol is recorded by family and type
 * name; otherwise it is recorded by UniqueId. Either way, the descriptor also records whether the
 * symbol came from the current project. A missing symbol leaves the identifying fields alone. The
 * connection overloads fan one symbol out to every item of a custom connection.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class CheckTypeUtils
    {
        /// <summary>
        /// An OriginallyNotFoundInProject record is built from the descriptor before its fields are
        /// overwritten whenever the symbol is missing or was found outside the current project. A
        /// null descriptor with a null symbol is ignored.
        /// </summary>
        public static void SetType(SerializedType commonTypeInfo, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            if (foundFs != null)
            {
                if (!foundInCurrentProject)
                {
                    commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                }
                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                {
                    commonTypeInfo.TypeFamilyName = foundFs.Family.Name;
                    commonTypeInfo.TypeName = foundFs.Name;
                }
                else
                {
                    commonTypeInfo.TypeUID = foundFs.UniqueId;
                }
                commonTypeInfo.FoundInCurrentProject = foundInCurrentProject;
            }
            else if (commonTypeInfo != null)
            {
                commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
            }
        }

        /// <summary>
        /// Same rules as the SerializedType overload, but the project flag is stored in
        /// IsTypeFoundInCurrentProject.
        /// </summary>
        public static void SetType(CommonTypeInfoBase commonTypeInfo, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            if (foundFs != null)
            {
                if (!foundInCurrentProject)
                {
                    commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                }

                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                {
                    commonTypeInfo.TypeFamilyName = foundFs.Family.Name;
                    commonTypeInfo.TypeName = foundFs.Name;
                }
                else
                {
                    commonTypeInfo.TypeUID = foundFs.UniqueId;
                }
                commonTypeInfo.IsTypeFoundInCurrentProject = foundInCurrentProject;
            }
            else if (commonTypeInfo != null)
            {
                commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
            }
        }

        /// <summary>
        /// A null symbol leaves the connection untouched, whereas SetType records the miss.
        /// </summary>
        public static void SetTypeConnection(RotatableConnectionBase commonTypeInfo, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            if (foundFs != null)
            {
                // foundInCurrentProject is passed on to the nested connection.
                SetType(commonTypeInfo.CustomConnection, foundFs, foundInCurrentProject);
            }
        }

        /// <summary>
        /// Every item gets the same symbol. An exception on one item is swallowed so the rest are
        /// still set, and the outer catch covers a null connection or definition.
        /// </summary>
        public static void SetType(CustomConnectionBase customConnection, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            try
            {
                foreach (CustomJoinItemWithType ci in customConnection.Definition.Items)
                {
                    try
                    {
                        SetType(ci.TypeDefinition, foundFs, foundInCurrentProject);
                    }
                    catch { }
                }
            }
            catch { }
        }
    }
}
