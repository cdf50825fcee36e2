/*
 * Tests that ConfigAppDomain stores its settings and returns them, and falls back to defaults when
 * a value is missing or blank. Also checks that ApplicationData builds its folder paths from what
 * InitAppDomain stored. Values are kept under string keys, so a test can clear or set one directly
 * with SetValue.
 */
using System.Collections.Generic;
using System.IO;
using Ac.Products;
using Xunit;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Tests.Utilities
{
    public class ConfigAppDomainTests : AppDataTestBase
    {
        [Fact]
        public void InitAppDomain_StoresTheSettings_AndApplicationDataBuildsItsFoldersFromThem()
        {
            // The active function is set first to show that InitAppDomain resets it to an empty
            // string.
            ConfigAppDomain.SetActiveFunction("Framing");

            ConfigAppDomain.InitAppDomain("de", Product, "Tool", "https://help", "Display");

            Assert.Equal("https://help", ConfigAppDomain.GetHelpUrl());
            Assert.Equal("Display", ConfigAppDomain.GetComponentDisplayName());
            Assert.Equal("", ConfigAppDomain.GetActiveFunction());
            string appData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // The product and tool names passed to InitAppDomain become the two folder levels
            // under the application data folder.
            Assert.Equal(Path.Combine(appData, Product, "Tool"), ApplicationData.GetApplicationDataAndToolFolder());
            Assert.Equal(Path.Combine(appData, Product), ApplicationData.GetApplicationData());
        }

        [Fact]
        public void UnsetOrBlankValues_FallBackToTheirDefaults()
        {
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.ComponentName", null);
            // A whitespace-only stored language counts as unset, so the call yields "en" and not
            // the "xx" passed in.
            ConfigAppDomain.SetDesiredLanguage("  ");

            Assert.Equal("tools4revit", ConfigAppDomain.GetComponentName());
            Assert.Equal("en", ConfigAppDomain.GetDesiredLanguage("xx"));
            Assert.Equal("fallback", ConfigAppDomain.GetValue("ZenveFenTests.NeverSet", "fallback"));
        }

        [Fact]
        public void GetHelpAdress_ReadsTheUrlStoredUnderTheComponentsAppGuid()
        {
            // The help URL is stored under the component's AppGuid value followed by "HelpUrl".
            ConfigAppDomain.SetValue("guid-1HelpUrl", "https://help/guid-1");
            var component = new Component { Parameters = new ParameterCollection { new Parameter { Key = "AppGuid", Value = "guid-1" } } };
            var withoutGuid = new Component();

            Assert.Equal("https://help/guid-1", ConfigAppDomain.GetHelpAdress(component));
            // A component without an AppGuid parameter gets an empty string, not null.
            Assert.Equal(string.Empty, ConfigAppDomain.GetHelpAdress(withoutGuid));
        }
    }
}
