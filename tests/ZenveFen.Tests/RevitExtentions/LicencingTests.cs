/*
 * Checks that without a granted licence LaunchProtectedTool never calls its delegate, and that
 * Nl.CheckLicence returns false for a package with an id but an empty InstalledPackage.
 */
using Ac.Products;
using Xunit;
using ZenveFen.Revit.Extentions.Licencing;
using ZenveFen.Revit.Extentions.Nlm;

namespace ZenveFen.Tests.RevitExtentions
{
    /// <summary>
    /// The licence checks that every command goes through: a refused licence runs no tool.
    /// </summary>
    public class LicencingTests
    {
        [Fact]
        public void LaunchProtectedTool_RefusedLicence_RunsNoTool()
        {
            // Only the delegate sets this, so false afterwards shows it never ran.
            bool ran = false;

            LicencingManager.LaunchProtectedTool(() => ran = true);

            Assert.False(ran);
        }

        [Fact]
        public void CheckLicence_RefusedLicence_StopsTheCommand()
        {
            var package = new Package();
            package.Definition.Id = "package";
            var component = new Component { DisplayName = "Tool" };

            Assert.False(Nl.CheckLicence(package, new InstalledPackage(), component, "component"));
            // The same package is also not treated as single.
            Assert.False(Nl.IsSingle(package));
        }
    }
}
