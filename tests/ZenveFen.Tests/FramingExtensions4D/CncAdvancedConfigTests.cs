/*
 * Checks that the nailing filter rules of an advanced CNC export configuration are written to a
 * folder and read back unchanged by AdvancedConfigRepository. Each test gets its own folder under
 * the temp path, deleted when the test class is disposed.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class CncAdvancedConfigTests : IDisposable
    {
        /// <summary>
        /// The Guid makes the folder name unique per test instance, so tests never read each
        /// other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "zf-advanced-config-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // xUnit disposes the test class after each test, so the folder and everything saved in
            // it are removed recursively.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void TheNailersFilterRulesOfASavedConfiguration_ReadBackAsSaved()
        {
            var config = new AdvancedConfigVM { ConfigurationName = "Nailers" };
            var rules = config.SidingNailingSettings.FilterRules.Filters;
            rules[0] = new PersistedFilterWithBooleanOperation { FilterByGuid = "family", Criteria = "Nailer" };
            // Writes the configuration into the test folder, where the repository below must then
            // find exactly one configuration.
            config.Persist("", _folder);

            var read = new AdvancedConfigRepository(_folder).Configurations.Single().Item.SidingNailingSettings.FilterRules.Filters;

            // Rules are compared in order, as parameter plus criteria text.
            Assert.Equal(rules.Select(r => r.FilterByGuid + r.Criteria), read.Select(r => r.FilterByGuid + r.Criteria));
        }
    }
}
