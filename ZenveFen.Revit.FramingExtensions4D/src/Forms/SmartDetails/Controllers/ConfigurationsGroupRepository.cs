/*
 * Keeps the available configuration groups in an XML file under the configuration path and serves
 * them through the repository interface. The constructor loads the file, or seeds a default list
 * of category-named groups when deserialization yields no ConfigurationGroup, then writes that
 * list out. Get hands out the live list, so a caller that changes it changes this repository's
 * state. Save and Delete change that list and rewrite the whole file. Every GetRepository call
 * builds a new instance that reads the file again, so separate instances do not see each other's
 * later writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Utilities.AppDomainUtils;
using Ac.Mui;
using System.IO;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ConfigurationsGroupRepository : IRepositoryWithMaybe<ConfigurationGroupItem>
    {
        private readonly string _fullPath;

        private readonly ConfigurationGroup _availabelGroups;

        /// <summary>
        /// Protected so the derived repository can reuse the load-or-seed logic; the folder is
        /// created first so the later write has a directory to go into.
        /// </summary>
        protected ConfigurationsGroupRepository()
        {
            var folderPath = Path.Combine(ConfigManagerSettings.GetConfigurationPath(), "Configuration Groups");
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            _fullPath = System.IO.Path.Combine(folderPath, "AvailableGroups.xml");

            // The `as` cast also gives null when the file holds some other type, and that case
            // takes the seeding path too.
            _availabelGroups = ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationGroup), _fullPath, false) as ConfigurationGroup;

            if (_availabelGroups == null)
            {
                _availabelGroups = new ConfigurationGroup
                {
                    Groups = new List<ConfigurationGroupItem>
                    {
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionStructuralColumns")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionWalls")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionFloors")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionRoofs")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionStructuralFoundations")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionStructuralFraming")),
                    },
                };

                // The MEP hangers tool type gets six more default groups; the last two use fixed
                // English names rather than localized captions.
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    _availabelGroups.Groups.AddRange(new List<ConfigurationGroupItem>()
                    {
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionDucts")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionPipes")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionCableTrays")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionConduits")),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), "Round Ducts"),
                        new ConfigurationGroupItem(Guid.NewGuid().ToString(), "Rectangular Ducts")
                    });
                }

                // Only a freshly seeded list is sorted by name; a list loaded from the file keeps
                // its file order, and Save appends to the end.
                _availabelGroups.Groups = _availabelGroups.Groups.OrderBy(x => x.Name).ToList();

                // Writing the seeded list at once lets later instances load the same Guid ids
                // instead of generating new ones each time.
                Persit();
            }
        }

        private void Persit()
        {
            ApplicationData.SerializeXmlWithPath(_availabelGroups, _fullPath);
        }

        public static ConfigurationsGroupRepository GetRepository()
        {
            return new ConfigurationsGroupRepository();
        }


        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public virtual List<ConfigurationGroupItem> Get()
        {
            return _availabelGroups.Groups;
        }

        /// <summary>
        /// The lookup compares the argument with Name, not Id, and returns the first match, or None
        /// when nothing matches.
        /// </summary>
        public Maybe<ConfigurationGroupItem> Get(string id)
        {
            var result = _availabelGroups.Groups.Find(x => x.Name == id);

            if (result != null)
            {
                return Maybe<ConfigurationGroupItem>.Some(result);
            }

            return Maybe<ConfigurationGroupItem>.None();
        }

        public void Delete(ConfigurationGroupItem item)
        {
            if (item != null)
            {
                // Removes every entry equal to the item by IsEqualTo; a null item leaves the list
                // and file untouched.
                _availabelGroups.Groups.RemoveAll(x => x.IsEqualTo(item));

                Persit();
            }
        }

        /// <summary>
        /// No duplicate check is made here; the syncer checks before it calls this. The file is
        /// rewritten even when the item is null.
        /// </summary>
        public void Save(ConfigurationGroupItem item)
        {
            if (item != null)
            {
                _availabelGroups.Groups.Add(item);
            }

            Persit();
        }
    }
}
