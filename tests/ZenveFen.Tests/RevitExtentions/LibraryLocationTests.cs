/*
 * Checks where LibraryUtilities places the framing library: an Imperial folder for imperial
 * display units and a Metric folder otherwise, under the installed location. It also checks that
 * the folder is created only when the last argument is true.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.Extentions.Utilities;

namespace ZenveFen.Tests.RevitExtentions
{
    public class LibraryLocationTests
    {
        [Fact]
        public void TheLibraryOfAnImperialProjectIsTheImperialFolderAndOfAnyOtherTheMetricOne()
        {
            // The installed path is passed with a trailing separator, while the expected paths
            // below have none.
            string installed = LibraryUtilities.GetInstalledLibraryLocation(Path.Combine(Path.GetTempPath(), "Framing Library") + Path.DirectorySeparatorChar);

            Assert.Equal(Path.Combine(Path.GetTempPath(), "Framing Library", "Imperial"),
                LibraryUtilities.GetLibraryLocation(DisplayUnit.IMPERIAL, installed, false));
            Assert.Equal(Path.Combine(Path.GetTempPath(), "Framing Library", "Metric"),
                LibraryUtilities.GetLibraryLocation(DisplayUnit.METRIC, installed, false));
        }

        [Fact]
        public void TheUnitSystemsFolderIsMadeOnlyWhenAsked()
        {
            // A Guid in N format gives a folder name no other run uses, so the first Exists check
            // starts from nothing.
            string installed = Path.Combine(Path.GetTempPath(), "zf-library-" + Guid.NewGuid().ToString("N"));
            try
            {
                string metric = LibraryUtilities.GetLibraryLocation(DisplayUnit.METRIC, installed, false);
                Assert.False(Directory.Exists(metric));
                LibraryUtilities.GetLibraryLocation(DisplayUnit.METRIC, installed, true);
                Assert.True(Directory.Exists(metric));
            }
            finally
            {
                if (Directory.Exists(installed)) Directory.Delete(installed, true);
            }
        }
    }
}
