using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsConfigurationUtils
    {
        /// <summary>
        /// Links every detail type of the configuration (with its further tabs) to the types of the
        /// details cache, and marks the configuration valid when each was found in the project.
        /// </summary>
        public static bool IsAllTypesValid(FrameDetailsConfiguration configuration, BeamTypesCahce globalDetails)
        {
            var checker = new TypesChecker(globalDetails?.LastSeenTypesFilter);
            var holesInfos = new List<VerticalHolesInfo> { configuration.DetailsOnPlates, configuration.HolesOnPlates, configuration.DetailsOnStud };
            foreach (var info in holesInfos)
            {
                checker.FindAndSetType(info, globalDetails, StructuralMaterialType.Undefined);
            }
            checker.FindAndSetType(configuration.AdditionalDetails, globalDetails, StructuralMaterialType.Undefined);

            configuration.IsValid = holesInfos.Where(x => x != null)
                .SelectMany(x => new[] { x }.Concat(x.AdditionalTabs ?? new List<VerticalHolesInfo>()))
                .All(x => x.IsTypeFoundInCurrentProject);
            return configuration.IsValid;
        }
    }
}
