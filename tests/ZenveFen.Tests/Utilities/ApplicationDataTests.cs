/*
 * Tests how ApplicationData resolves file names under the user's application data folder, and what
 * it does when a file of that name already exists: keep it, delete it, or count up an index.
 * CreateExisting writes a file with "old" at the resolved path, so each test starts from a name
 * that is already taken. The last test sets the folder names through ConfigAppDomain values.
 * Product and SubProduct come from AppDataTestBase.
 */
using System;
using System.IO;
using Xunit;
using ZenveFen.Utilities.AppDomainUtils;
using static ZenveFen.Utilities.AppDomainUtils.ApplicationData;

namespace ZenveFen.Tests.Utilities
{
    public class ApplicationDataTests : AppDataTestBase
    {
        /// <summary>
        /// Resolves the name with None, which keeps any file that is there, then writes the file so
        /// that later calls meet an existing one.
        /// </summary>
        private static string CreateExisting(string fileName)
        {
            string path = GetFileName(fileName, FileExistsAction.None);
            File.WriteAllText(path, "old");
            return path;
        }

        [Fact]
        public void GetFileName_CreatesTheSubProductFolder_AndKeepsAnExistingFileWithNone()
        {
            string path = CreateExisting("data.xml");

            // Resolving the name is enough to create the SubProduct folder under the application
            // data path.
            Assert.True(Directory.Exists(Path.Combine(GetApplicationData(), SubProduct)));
            Assert.Equal(path, GetFileName("data.xml", FileExistsAction.None));
            Assert.Equal("old", File.ReadAllText(path));
        }

        [Theory]
        [InlineData(FileExistsAction.Delete)]
        [InlineData(FileExistsAction.DeleteOrAddIndex)]
        public void GetFileName_DeletesAnExistingFile_AndReturnsTheSameName(FileExistsAction action)
        {
            string path = CreateExisting("data.xml");

            // When the old file can be removed, both actions delete it and return the original
            // name, not an indexed one.
            Assert.Equal(path, GetFileName("data.xml", action));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void GetFileName_AddIndex_KeepsTheFile_AndCountsUpToTheFirstFreeName()
        {
            string path = CreateExisting("data.xml");

            // AddIndex leaves data.xml in place and puts the index before the extension, starting
            // at 1. The second call skips to data2.xml only because data1.xml was written in
            // between.
            string first = GetFileName("data.xml", FileExistsAction.AddIndex);
            File.WriteAllText(first, "first");
            string second = GetFileName("data.xml", FileExistsAction.AddIndex);

            Assert.True(File.Exists(path));
            Assert.Equal("data1.xml", Path.GetFileName(first));
            Assert.Equal("data2.xml", Path.GetFileName(second));
        }

        [Fact]
        public void FolderNames_ComeFromTheResourcesWhenTheAppDomainHasNone_AndTheHackOverridesTheSubProduct()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // With both AppDomain values cleared, the folder names fall back to the resource
            // strings that the assertion expects.
            ConfigAppDomain.SetValue("ApplicationData_ProductC6", null);
            ConfigAppDomain.SetValue("ApplicationData_SubProductC6", null);

            Assert.Equal(Path.Combine(appData, "ZenveFen", "Utilities"), GetApplicationDataAndToolFolder());

            // A value under the _HACK key replaces only the sub-product folder; the product folder
            // stays the same.
            ConfigAppDomain.SetValue("ApplicationData_SubProductC6_HACK", "Workshop");
            Assert.Equal(Path.Combine(appData, "ZenveFen", "Workshop"), GetApplicationDataAndToolFolder());
        }
    }
}
