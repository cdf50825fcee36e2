/*
 * Seeds an empty custom join repository by copying configurations from the shared T-join folder,
 * for the stud types (nogging, plate, top cover and bottom pad kinds) whose configurations were
 * kept there. A T-folder configuration is copied only if every item's position and rotated
 * position are valid for the target identity. Each accepted copy is cloned through XML, given the
 * target identity, and persisted. The returned flag tells the repository to reload and check for a
 * default.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System.Linq;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class SeparateCustomJoinsFromTFolderMigrator
    {
        /// <summary>
        /// Returns true only when the stud type qualifies and at least one configuration was
        /// copied. A null repository gives false.
        /// </summary>
        public bool OnEmptyRepository(CustomJoinVmRepository repository)
        {
            bool needToRepersist = false;
            if (repository != null)
            {
                if (WasStudTypeSavedToTFolder(repository.Identity.StudType) && MigrateConfigurationsFromTFolder(repository))
                {
                    needToRepersist = true;
                }
            }

            return needToRepersist;
        }

        private bool MigrateConfigurationsFromTFolder(CustomJoinVmRepository repository)
        {
            bool migrated = false;

            try
            {
                // Using frame type NONE keeps any frame-type subfolder out of the resolved path.
                CustomJoinTypeIdentity tJoinIdentity = new CustomJoinTypeIdentity(WallJoinType.T, true, CustomJoinVmRepository.GetNoneConfigurationType());
                string path = CustomJoinVmRepository.GetPathToConfigs(tJoinIdentity);
                if (Directory.Exists(path))
                {
                    // Loading through GetCustomJoinRepository means an empty T folder is itself
                    // seeded with its default first.
                    var tRepo = CustomJoinVmRepository.GetCustomJoinRepository(tJoinIdentity);
                    foreach (var config in tRepo.Configurations)
                    {
                        if (ValidateXPosition(config.Item, repository) && ValidateRotatedPosition(config.Item, repository))
                        {
                            // The clone keeps the T repository's objects unchanged when their
                            // identity is overwritten.
                            CustomJoinVm clonedItem = ObjectCopier.CloneXML(config.Item);
                            clonedItem.Identity = repository.Identity;
                            clonedItem.Persist();
                            migrated = true;
                        }
                    }
                }
            }
            catch
            {
            }

            return migrated;
        }

        /// <summary>
        /// Wraps every JoinItemPossition value as an EnumerationMember and asks the converter which
        /// ones are valid for the target identity. A single item outside that set rejects the whole
        /// configuration. A configuration with no items passes. Any exception counts as invalid.
        /// </summary>
        private bool ValidateXPosition(CustomJoinVm config, CustomJoinVmRepository repository)
        {
            try
            {
                var allNumValues = Enum.GetValues(typeof(JoinItemPossition));
                List<MultilangEnumerationExtension.EnumerationMember> allMem = new List<MultilangEnumerationExtension.EnumerationMember>();
                foreach (var i in allNumValues)
                {
                    allMem.Add(new MultilangEnumerationExtension.EnumerationMember() { Value = i });
                }

                foreach (var item in config.Items)
                {
                    //One of them will not match standart set of position. It means that connection is illegal for current configuration
                    if (PositionByJoinTypeBindingConverter.GetValidXPositionTypes(repository.Identity, allMem).All(x => (JoinItemPossition)x.Value != item.Position))
                    {
                        return false; //illegal
                    }
                }

                return true; //legal
            }
            catch
            {
            }

            return false; //illegal
        }

        /// <summary>
        /// Works like ValidateXPosition, but the valid set is recomputed per item because it
        /// depends on that item's Rotate90 flag.
        /// </summary>
        private bool ValidateRotatedPosition(CustomJoinVm config, CustomJoinVmRepository repository)
        {
            try
            {
                var allNumValues = Enum.GetValues(typeof(JoinItemRotatedPositionType));
                List<MultilangEnumerationExtension.EnumerationMember> allMem = new List<MultilangEnumerationExtension.EnumerationMember>();
                foreach (var i in allNumValues)
                {
                    allMem.Add(new MultilangEnumerationExtension.EnumerationMember() { Value = i });
                }

                foreach (var item in config.Items)
                {
                    //One of them will not match standart set of position. It means that connection is illegal for current configuration
                    if (RotatedPositionByJoinTypeBindingConverter.GetValidRotatedPositionTypes(repository.Identity, allMem, item.Rotate90).All(x => (JoinItemRotatedPositionType)x.Value != item.RotatedPosition))
                    {
                        return false; //illegal
                    }
                }

                return true; //legal
            }
            catch
            {
            }

            return false; //illegal
        }

        private bool WasStudTypeSavedToTFolder(StudType studType)
        {
            switch (studType)
            {
                case StudType.NoggingStud:
                case StudType.VerticalNoggingStud:
                case StudType.VerticalFreeNoggingStud: return true;
                default:
                    if (StudTypeUtilities.IsTopOrBottomPlate(studType) || StudTypeUtilities.IsTopCoverOrBottomPad(studType))
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }
    }
}
