/*
 * Checks how framing configurations are stored as XML files in a folder and read back. It also
 * checks how the default configuration name is kept in that folder apart from the configurations,
 * and which trimmer types let a sill or header run past them. Each test instance gets its own
 * empty temporary folder from the constructor, and Dispose removes it with all its files. Save
 * writes one FrameConfigurationData there with XmlSerializer.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class FramingConfigurationFilesTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit makes an instance per test, so tests never see each
        /// other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "zf-framing-config-" + Guid.NewGuid().ToString("N"));

        public FramingConfigurationFilesTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private void Save(FrameConfigurationData data, string fileName)
        {
            // File.Create replaces a file of the same name, and the stream is closed before the
            // test reads the folder.
            using (var stream = File.Create(Path.Combine(_folder, fileName)))
            {
                new XmlSerializer(typeof(FrameConfigurationData)).Serialize(stream, data);
            }
        }

        [Fact]
        public void AFramingConfigurationSavedInTheToolsFolderIsReadBackWithTheSameValues()
        {
            var saved = new FrameConfigurationData("b1c2", "Exterior 2x6", ConfigurationType.Steel, BearingType.Bearing,
                WallOpeningType.Door, OpeningOpeningJoinType.DoorToWindow);
            Save(saved, "Exterior 2x6.xml");

            // Reads every FrameConfigurationData file in the folder, each paired with its file
            // info.
            var read = new SerializedTypeProvider(_folder).GetObjectsAndFileInfoFromPath<FrameConfigurationData>();

            // Assert.Single fails unless exactly one configuration came back, and it returns that
            // one.
            var item = Assert.Single(read).Item;
            Assert.Equal("b1c2", item.ConfigurationGUID);
            Assert.Equal("Exterior 2x6", item.ConfigurationName);
            Assert.Equal(ConfigurationType.Steel, item.CT);
            Assert.Equal(BearingType.Bearing, item.BearingTypeOf);
            Assert.Equal(WallOpeningType.Door, item.OpeningType);
            // The opening-to-opening joint is not stored.
            Assert.Equal(OpeningOpeningJoinType.Invalid, item.OpeningToOpeningJoinType);
        }

        [Fact]
        public void TheDefaultConfigurationNameIsKeptBesideTheConfigurationsAndNotReadAsOne()
        {
            Save(new FrameConfigurationData("a", "Interior", ConfigurationType.Wood, BearingType.NonBearing), "Interior.xml");
            Save(new FrameConfigurationData("b", "Exterior", ConfigurationType.Wood, BearingType.Bearing), "Exterior.xml");

            var chosen = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_folder);
            chosen.ConfigurationName = "Exterior";
            // Persist writes the chosen name into the same folder, so the next read of that folder
            // finds it.
            chosen.Persist();

            Assert.Equal("Exterior", DefaultConfigurationNameProvider.GetDefaultConfigInfo(_folder).ConfigurationName);
            // Only the two saved configurations are listed, so the default-name file is not read
            // as a configuration; sorting removes any dependence on file order.
            var names = new SerializedTypeProvider(_folder).GetObjectsAndFileInfoFromPath<FrameConfigurationData>()
                .Select(x => x.Item.ConfigurationName).OrderBy(x => x).ToList();
            Assert.Equal(new[] { "Exterior", "Interior" }, names);
        }

        /// <summary>
        /// A trimmer that reaches only up to the sill, or starts there, lets the sill pass; one
        /// running from the bottom frame to the header or the top frame does not.
        /// </summary>
        [Theory]
        [InlineData(TrimmerType.BottomFrameToSill, true)]
        [InlineData(TrimmerType.SillToHeader, true)]
        [InlineData(TrimmerType.BottomFrameToHeader, false)]
        [InlineData(TrimmerType.BottomFrameToTopFrame, false)]
        public void ASillRunsOnOverATrimmerOnlyWhenTheTrimmerDoesNotCrossItsHeight(TrimmerType trimmer, bool passes)
        {
            Assert.Equal(passes, trimmer.IsTrimmerAllowingToPassAtSillLevel());
        }

        /// <summary>
        /// The answer depends on the header's stud type: BottomFrameToTopSupportHeader lets a top
        /// support header pass but not a HeaderStud, and HeaderToTopFrame does not let a top
        /// support header pass.
        /// </summary>
        [Theory]
        [InlineData(TrimmerType.BottomFrameToHeader, StudType.HeaderStud, true)]
        [InlineData(TrimmerType.BottomFrameToTopFrame, StudType.HeaderStud, false)]
        [InlineData(TrimmerType.BottomFrameToTopSupportHeader, StudType.HeaderStud, false)]
        [InlineData(TrimmerType.BottomFrameToTopSupportHeader, StudType.TopSupportHeaderStud, true)]
        [InlineData(TrimmerType.HeaderToTopFrame, StudType.TopSupportHeaderStud, false)]
        public void AHeaderRunsOnOverATrimmerOnlyWhenTheTrimmerDoesNotCrossItsHeight(TrimmerType trimmer, StudType header, bool passes)
        {
            Assert.Equal(passes, trimmer.IsTrimmerAllowingToPassAtHeaderLevel(header));
        }
    }
}
