/*
 * Checks that the smart-details filter view model lists only the configurations of its current
 * group and records a chosen group as the repository's default group name. When a group has no
 * configurations, it falls back to a disabled placeholder entry. The repository holds one
 * configuration in the Walls group and one in no group.
 */
using System.Linq;
using Xunit;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.Extentions.Common.ConfigurationFiles;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Tests.FramingExtensions4D.Forms
{
    public class SmartDetailsFilterByGroupTests
    {
        [Fact]
        public void TheConfigurationList_FollowsTheChosenGroup_KeepsItAsDefault_AndShowsAPlaceholderWhenEmpty()
        {
            var walls = new ConfigurationGroupItem("1", "Walls");
            var inWalls = new SmartDetailsConfiguration { ConfigurationName = "Walls detail" };
            inWalls.ConfigurationGroup.Groups.Add(walls);
            // The default info is set because switching group writes the group name into it, as
            // checked below.
            var repository = new SettingsConfigurationRepository { DefaultConfigInfo = new DefaultConfigurationNameAndCategoryProvider() };
            // Each configuration is wrapped as if read from a file named after it.
            repository.SetConfigurations(new[] { inWalls, new SmartDetailsConfiguration { ConfigurationName = "Loose" } }
                .Select(x => new DeserializedObjectFromFile<SmartDetailsConfiguration>(x, x.ConfigurationName + ".xml")).ToList());

            // Starts on the not-assigned group with "Loose" named, so only the configuration that
            // belongs to no group is listed.
            var vm = new SmartDetailsFilterConfigurationsByGroupVm(repository, null, null, ConfigurationGroupItem.GetNotAssignedItem(), "Loose");
            Assert.Equal(new[] { "Loose" }, vm.AvailableConfigurations.Select(x => x.ConfigurationName));

            vm.CurrentGroup = walls;
            Assert.Equal(new[] { "Walls detail" }, vm.AvailableConfigurations.Select(x => x.ConfigurationName));
            Assert.Equal(walls.Name, repository.DefaultConfigInfo.GroupName);

            // Floors has no configurations: the list holds only the placeholder entry, the list is
            // disabled and the placeholder becomes the selected name.
            vm.CurrentGroup = new ConfigurationGroupItem("2", "Floors");
            Assert.Equal(new[] { "-- No Configurations --" }, vm.AvailableConfigurations.Select(x => x.ConfigurationName));
            Assert.False(vm.IsConfigurationsEnabled);
            Assert.Equal("-- No Configurations --", vm.SelectedConfigurationName);
        }
    }
}
