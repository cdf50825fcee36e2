using System.IO;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// The export folder of one kind of host: a subfolder named by the host type in the
    /// configuration's export folder, or in the project's folder when the configuration names none.
    /// </summary>
    public class FolderCreatorWup : IFolderCreator
    {
        protected DocumentContainer _docH;
        protected FrameAnalyzerConfiguration _frameAnalyzerConfig;

        public HostType ExportedHostType { get; set; }

        public FolderCreatorWup(DocumentContainer docH, HostType hostType, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            _docH = docH;
            ExportedHostType = hostType;
            _frameAnalyzerConfig = frameAnalyzerConfig;
        }

        /// <summary>
        /// Creates the folder if it is missing; null when there is no export folder (an unsaved
        /// project with the project folder chosen).
        /// </summary>
        public virtual string Create()
        {
            string exportFolder = GetExportFolder();
            return string.IsNullOrWhiteSpace(exportFolder) ? null : CreateFolder(Path.Combine(exportFolder, ExportedHostType.ToString()));
        }

        protected string GetExportFolder()
        {
            string projectPath = _docH.CurrentProjectPath;
            return _frameAnalyzerConfig.ExportConfig.ExportPersistanceLocation.GetPath()
                ?? (string.IsNullOrWhiteSpace(projectPath) ? null : Path.GetDirectoryName(projectPath));
        }

        protected static string CreateFolder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
