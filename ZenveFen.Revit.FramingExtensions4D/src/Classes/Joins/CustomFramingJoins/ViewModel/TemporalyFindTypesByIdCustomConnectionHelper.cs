/*
 * Walks every saved custom join configuration under the base folder and runs the layered-type
 * checks on each. Configurations that already had a type definition on every item are re-saved.
 * Frame-type separation decides which subfolders are read. Failures are swallowed at each level,
 * so one bad file or config does not stop the others.
 */
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using ZenveFen.Utilities.AppDomainUtils;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class TemporalyFindTypesByIdCustomConnectionHelper
    {
        public void FindTypesAndResaveConfigurations()
        {
            try
            {
                // One checker, built from the last-seen types filter, is shared across all
                // configurations.
                TypesChecker typeChecker = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
                foreach (var conf in GetAllCustomConnectionConfigs())
                {
                    FindTypesById(conf, typeChecker);
                }
            }
            catch
            {
            }
        }

        public static List<CustomJoinVm> GetAllCustomConnectionConfigs()
        {
            List<string> frameTypeDirectories = new List<string>();
            // Builds the expected full path of each frame-type folder from the localized enum
            // name, for comparison with the directories actually found.
            foreach (var type in Enum.GetValues(typeof(ConfigurationType)))
            {
                frameTypeDirectories.Add(Path.Combine(CustomJoinVmRepository.GetPathBase(), MultilangEnumerationConv.GetMultilanguageString(type)));
            }

            var customConnectionConfigs = new List<CustomJoinVm>();
            // With separation on, only frame-type folders are read. Otherwise only the other
            // folders, that is the per-join-kind ones, are read. AllDirectories also picks up the
            // Metric and Imperial subfolders.
            if (GLOBAL_SETTINGS.SeparateCustomJoinConfigsByFrameType)
            {
                foreach (string directory in Directory.GetDirectories(CustomJoinVmRepository.GetPathBase()).Where(d => frameTypeDirectories.Contains(d)))
                {
                    foreach (string file in Directory.GetFiles(directory, "*.xml", SearchOption.AllDirectories))
                    {
                        if (ApplicationData.DeserializeXmlFromPath(typeof(CustomJoinVm), file, true) is CustomJoinVm config)
                        {
                            try
                            {
                                // Frame type comes from the folder name. If this fails, the config
                                // is still added with whatever identity it was read with.
                                config.Identity.FrameType = CustomJoinVmRepository.GetFrameTypeFromFolderName(Path.GetFileName(directory));
                            }
                            catch{}
                            customConnectionConfigs.Add(config);
                        }
                    }
                }
            }
            else
            {
                foreach (string directory in Directory.GetDirectories(CustomJoinVmRepository.GetPathBase()).Where(d => !frameTypeDirectories.Contains(d)))
                {
                    foreach (string file in Directory.GetFiles(directory, "*.xml", SearchOption.AllDirectories))
                    {
                        if (ApplicationData.DeserializeXmlFromPath(typeof(CustomJoinVm), file, true) is CustomJoinVm config)
                        {
                            customConnectionConfigs.Add(config);
                        }
                    }
                }
            }

            return customConnectionConfigs;
        }

        private void FindTypesById(CustomJoinVmRepository repo)
        {
            try
            {
                TypesChecker typeChecker = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
                foreach (var conf in repo.Configurations)
                {
                    FindTypesById(conf.Item, typeChecker);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// The null check is taken before CheckTypes. For example, a config with three items, one
        /// lacking a TypeDefinition, is still checked but is not persisted.
        /// </summary>
        private static void FindTypesById(CustomJoinVm conf, TypesChecker typeChecker)
        {
            try
            {
                bool hasNullTypeDefinition = conf.Items.Any(x => x.TypeDefinition == null);
                CheckTypes(conf, typeChecker);
                if (!hasNullTypeDefinition)
                {
                    conf.Persist();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the layered-type check once for each StructuralMaterialType value. A null checker
        /// makes every call a no-op.
        /// </summary>
        public static void CheckTypes(CustomJoinVm conf, TypesChecker typeChecker)
        {
            var availableMaterialTypes = Enum.GetValues(typeof(StructuralMaterialType));
            foreach (StructuralMaterialType materialType in availableMaterialTypes)
            {
                typeChecker?.IsAllLayeredTypesValid(conf.Items, GLOBAL_SETTINGS.GlobalBeamsCache, materialType);
            }
        }
    }
}
