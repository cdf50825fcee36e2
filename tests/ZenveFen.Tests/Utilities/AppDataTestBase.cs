using System;
using System.IO;
using Xunit;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Tests.Utilities
{
    /// <summary>
    /// The AppDomain settings are shared by the whole test run, so the tests that set or read them
    /// run one after another.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AppDomainSettingsCollection
    {
        public const string Name = "AppDomain settings";
    }

    /// <summary>
    /// Points the product folder under AppData at a folder of this test only, and removes it after.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public abstract class AppDataTestBase : IDisposable
    {
        protected readonly string Product = "ZenveFenTests_" + Guid.NewGuid().ToString("N");
        protected const string SubProduct = "Sub";

        protected AppDataTestBase()
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductC6", Product);
            ConfigAppDomain.SetValue("ApplicationData_SubProductC6", SubProduct);
            ConfigAppDomain.SetValue("ApplicationData_SubProductC6_HACK", null);
        }

        public void Dispose()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Product);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
