/*
 * Checks that ConfigurationGroupVm writes group ticks straight into the ConfigurationGroup it was
 * given. It also checks that deleting a ticked group removes it both from the view model's list
 * and from that configuration. Each test fills an in-memory repository with Walls and Floors and
 * builds the view model over it and a fresh ConfigurationGroup. It then changes item flags and
 * reads the shared ConfigurationGroup back.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class ConfigurationGroupVmTests
    {
        /// <summary>
        /// In-memory group store over a public list, so a test can fill Items before the view model
        /// reads them through Get.
        /// </summary>
        private class Groups : IRepositoryWithMaybe<ConfigurationGroupItem>
        {
            public readonly List<ConfigurationGroupItem> Items = new List<ConfigurationGroupItem>();

            /// <summary>
            /// Hands out a copy, so removing from Items in Delete does not disturb a list the
            /// caller is still enumerating.
            /// </summary>
            public List<ConfigurationGroupItem> Get() => Items.ToList();

            public Maybe<ConfigurationGroupItem> Get(string id)
            {
                // Matches on Name, not on the first constructor argument: Get("Floors") finds the
                // second item here, while Get("2") returns None.
                var item = Items.FirstOrDefault(x => x.Name == id);
                return item == null ? Maybe<ConfigurationGroupItem>.None() : Maybe<ConfigurationGroupItem>.Some(item);
            }

            public void Save(ConfigurationGroupItem item)
            {
                // A null item is ignored; the same item saved twice is listed twice.
                if (item != null) Items.Add(item);
            }

            public void Delete(ConfigurationGroupItem item) => Items.Remove(item);
        }

        [Fact]
        public void TickingAGroup_ListsTheConfigurationUnderIt_AndUntickingTakesItOff()
        {
            var groups = new Groups();
            groups.Items.Add(new ConfigurationGroupItem("1", "Walls"));
            groups.Items.Add(new ConfigurationGroupItem("2", "Floors"));
            var configurationGroups = new ConfigurationGroup();
            var vm = new ConfigurationGroupVm(configurationGroups, groups);

            // Ticking goes through the IsSelected setter, and the assertion reads the
            // ConfigurationGroup passed to the constructor, so the view model must write into that
            // same object.
            vm.Items.Single(x => x.Item.Name == "Floors").IsSelected = true;
            Assert.Equal(new[] { "Floors" }, configurationGroups.Groups.Select(x => x.Name));

            vm.Items.Single(x => x.Item.Name == "Floors").IsSelected = false;
            Assert.Empty(configurationGroups.Groups);
        }

        [Fact]
        public void DeletingATickedGroup_TakesItOffTheConfiguration()
        {
            var groups = new Groups();
            groups.Items.Add(new ConfigurationGroupItem("1", "Walls"));
            groups.Items.Add(new ConfigurationGroupItem("2", "Floors"));
            var configurationGroups = new ConfigurationGroup();
            var vm = new ConfigurationGroupVm(configurationGroups, groups);
            var floors = vm.Items.Single(x => x.Item.Name == "Floors");
            floors.IsSelected = true;
            floors.IsSelectedInUi = true;

            // Delete gets a null argument, so what it removes comes from the items' flags; Floors
            // is the item set both ticked and selected in the UI.
            vm.Delete(null);

            Assert.Equal(new[] { "Walls" }, vm.Items.Select(x => x.Item.Name));
            Assert.Empty(configurationGroups.Groups);
        }
    }
}
