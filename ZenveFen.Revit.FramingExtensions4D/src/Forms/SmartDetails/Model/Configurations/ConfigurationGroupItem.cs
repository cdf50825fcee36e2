using Ac.Mui;
using ZenveFen.Common.Model;
using System;
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations {
    /// <summary>
    /// A configuration group is simply a tag assigned to a configuration
    /// to be able to organize a list of configurations by group. This could
    /// be an information in it self (because a configuration could have mulitple
    /// configuration groups )or used to group the configurations in e.g. comboboxes.
    /// </summary>
    public class ConfigurationGroupItem : DisplayModel {
        public ConfigurationGroupItem() {
        }

        public ConfigurationGroupItem(string id, string name)
            : base(id, name) {
        }

        public Boolean IsEqualTo(ConfigurationGroupItem other) {
            // Compares by Name only, unlike Equals which compares Id, so two items with different
            // Ids but the same name count as equal here.
            return (this.Name == other.Name);
        }

        public static ConfigurationGroupItem GetNotAssignedItem() {
            return new ConfigurationGroupItem("-1", Localization.GetString("labelNotAssigned"));
        }

        public bool IsValidConfigurationGroup() {
            // The not-assigned item is matched by its localized name, so any group whose name
            // equals that label is treated as not assigned.
            return !this.IsEqualTo(GetNotAssignedItem());
        }

        public override bool Equals(object obj) {
            ConfigurationGroupItem other = obj as ConfigurationGroupItem;
            // The object cast avoids any overloaded == operator when testing for null.
            if ((object)other == null) {
                return false;
            }
            return this.Id == other.Id;
        }

        public override int GetHashCode() {
            // Kept consistent with Equals, which compares Id only.
            return this.Id.GetHashCode();
        }

    }
}
