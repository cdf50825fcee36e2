/*
 * Tests the XML round trip in ApplicationData: an object written under a file name is read back by
 * its type, and a missing file gives null. A broken file or a file of another type either throws
 * or gives null, depending on the flags. Settings and OtherSettings are public types with default
 * constructors, so the XML serializer can write and read them.
 */
using System;
using System.IO;
using Xunit;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Tests.Utilities
{
    public class XmlReadWriteTests : AppDataTestBase
    {
        public class Settings
        {
            public string Name { get; set; }
            public double Offset { get; set; }
        }

        public class OtherSettings
        {
            public int Count { get; set; }
        }

        [Fact]
        public void SerializeXml_ThenDeserializeXml_GivesTheObjectBack_AndOverwritesAnEarlierFile()
        {
            ApplicationData.SerializeXml(new Settings { Name = "old", Offset = 1 }, "settings.xml");
            // The second write to the same name replaces the first, so the read below sees Wall
            // and 2.5.
            ApplicationData.SerializeXml(new Settings { Name = "Wall", Offset = 2.5 }, "settings.xml");

            var read = (Settings)ApplicationData.DeserializeXml(typeof(Settings), "settings.xml");

            Assert.Equal("Wall", read.Name);
            Assert.Equal(2.5, read.Offset);
            // A file that doesn't exist is not an error; the result is null.
            Assert.Null(ApplicationData.DeserializeXml(typeof(Settings), "missing.xml"));
        }

        [Fact]
        public void DeserializeXml_OfABrokenFile_ThrowsUnlessExceptionsAreCaught()
        {
            File.WriteAllText(ApplicationData.GetFilePath("broken.xml"), "<Settings><Name>");

            Assert.ThrowsAny<Exception>(() => ApplicationData.DeserializeXml(typeof(Settings), "broken.xml"));
            // The third argument catches the parse error and returns null instead.
            Assert.Null(ApplicationData.DeserializeXml(typeof(Settings), "broken.xml", true));
        }

        [Fact]
        public void DeserializeXmlFromPath_WithTheCheck_GivesNullForAFileOfAnotherType()
        {
            ApplicationData.SerializeXml(new OtherSettings { Count = 3 }, "other.xml");
            string path = ApplicationData.GetFilePath("other.xml");

            // With the check on, OtherSettings XML read as Settings gives null, while reading it
            // as its own type still works.
            Assert.Null(ApplicationData.DeserializeXmlFromPath(typeof(Settings), path, true));
            Assert.Equal(3, ((OtherSettings)ApplicationData.DeserializeXmlFromPath(typeof(OtherSettings), path, true)).Count);
        }
    }
}
