using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// The Randek RCS export folder: the configuration's export folder (or the project's) itself,
    /// without a subfolder per host type.
    /// </summary>
    public class FolderCreatorRandekRCS : FolderCreatorWup
    {
        public FolderCreatorRandekRCS(DocumentContainer docH, HostType hostType, FrameAnalyzerConfiguration frameAnalyzerConfig)
            : base(docH, hostType, frameAnalyzerConfig)
        {
        }

        public override string Create()
        {
            string exportFolder = GetExportFolder();
            return string.IsNullOrWhiteSpace(exportFolder) ? null : CreateFolder(exportFolder);
        }
    }
}
