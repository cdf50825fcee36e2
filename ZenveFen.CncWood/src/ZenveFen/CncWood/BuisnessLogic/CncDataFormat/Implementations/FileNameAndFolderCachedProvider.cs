/*
 * Pairs a file-name provider with a folder creator for the current CNC machine type and caches the
 * pair per export configuration GUID. Provide chooses both from Core.SawType. Except for
 * EasyFrame, it wraps a FileNameProvider built from the config's FileNamingConfig in a
 * machine-specific provider. The folder creator is one instance held by the cache object: it is
 * built from the first configuration that reaches the switch and is then shared by every later
 * pair. The document container and host type from the constructor go only to the folder creators,
 * and the host type is also exposed as ExportedHostType.
 */
using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btl;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using System.Collections.Generic;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations
{
    /// <summary>
    /// Holds the two results of Provide. Either member can be null, for example the file-name
    /// provider when the machine type has no case in Provide.
    /// </summary>
    public class FileNameAndFolderCreator
    {
        public IFileNameProvider FileNameProvider { get; private set; }
        public IFolderCreator FolderCreator { get; private set; }

        public FileNameAndFolderCreator(IFileNameProvider fileNameProvider, IFolderCreator folderCreator)
        {
            FileNameProvider = fileNameProvider;
            FolderCreator = folderCreator;
        }
    }

    public class FileNameAndFolderCachedProvider
    {
        /// <summary>
        /// Once set it is shared by all configurations. It keeps the frameAnalyzerConfig it was
        /// built with, so a different configuration passed later does not produce a new folder
        /// creator.
        /// </summary>
        private IFolderCreator _folderCreator;
        private DocumentContainer _docH;
        private HostType _hostType;
        public HostType ExportedHostType { get { return _hostType; } }

        /// <summary>
        /// Keyed by ExportConfig.GUID. A pair stored here is returned as it is on later calls, even
        /// if its members are null.
        /// </summary>
        private Dictionary<string, FileNameAndFolderCreator> _cachedData = new Dictionary<string, FileNameAndFolderCreator>();
        private Dictionary<string, IFileNameProvider> _cachedFilenNamingData = new Dictionary<string, IFileNameProvider>();

        /// <summary>
        /// Neither argument is checked here; both are passed straight to the folder creator
        /// constructors.
        /// </summary>
        public FileNameAndFolderCachedProvider(DocumentContainer docH, HostType hostType)
        {
            _docH = docH;
            _hostType = hostType;
        }

        public FileNameAndFolderCreator Provide(FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            FileNameAndFolderCreator ret = null;
            try
            {
                if (_cachedData.ContainsKey(frameAnalyzerConfig.ExportConfig.GUID))
                {
                    return _cachedData[frameAnalyzerConfig.ExportConfig.GUID];
                }

                IFileNameProvider fileNameProvider = null;
                if (_cachedFilenNamingData.ContainsKey(frameAnalyzerConfig.ExportConfig.FileNamingConfig.ToString()))
                {
                    fileNameProvider = _cachedFilenNamingData[frameAnalyzerConfig.ExportConfig.FileNamingConfig.ToString()];
                }

                // Each case below creates only the parts that are still null, so a folder creator
                // built on an earlier call is reused for this configuration.
                if (fileNameProvider == null || _folderCreator == null)
                {
                    switch (Core.SawType)
                    {
                        case CncType.Hundegger_BVX:
                        case CncType.Hundegger_BVX2_Paneling:
                            if (fileNameProvider == null)
                            {
                                // Hundegger_BVX and Hundegger_BVX2_Paneling share the same naming wrapper around the
                                // generic file-name provider.
                                fileNameProvider = new FileNameProviderHundeger(new FileNameProvider(frameAnalyzerConfig.ExportConfig.FileNamingConfig));
                            }

                            if (_folderCreator == null)
                            {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);

                            }
                            break;

                        case CncType.WEINMANN_BTL:
                        case CncType.WEINMANN_BTL_CLT:
                            if (fileNameProvider == null)
                            {
                                // BTL and BTL_CLT share the Btl naming wrapper, while BTLx has its
                                // own below.
                                fileNameProvider = new FileNameProviderBtl(new FileNameProvider(frameAnalyzerConfig.ExportConfig.FileNamingConfig));
                            }

                            if (_folderCreator == null)
                            {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;

                        case CncType.WEINMANN_BTLx:
                            if (fileNameProvider == null)
                            {
                                fileNameProvider = new FileNameProviderBtlx(new FileNameProvider(frameAnalyzerConfig.ExportConfig.FileNamingConfig));
                            }
                            if (_folderCreator == null)
                            {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;


                        case CncType.Randek:
                            if (fileNameProvider == null)
                            {
                                fileNameProvider = new FileNameProviderRandekRCS(new FileNameProvider(frameAnalyzerConfig.ExportConfig.FileNamingConfig));
                            }
                            if (_folderCreator == null)
                            {
                                // Randek is the only machine type with its own folder creator;
                                // all others use the Wup one.
                                _folderCreator = new FolderCreatorRandekRCS(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;


                        case CncType.WEINMANN_WUP:
                        case CncType.WEINMANN_WUP_ST:
                            if (fileNameProvider == null)
                            {
                                // WUP and WUP_ST share the Wup naming wrapper.
                                fileNameProvider = new FileNameProviderWup(new FileNameProvider(frameAnalyzerConfig.ExportConfig.FileNamingConfig));
                            }
                            if (_folderCreator == null)
                            {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;

                        case CncType.RandekCDT4:
                            if (fileNameProvider == null)
                            {
                                fileNameProvider = new FileNameProviderCdt4(new FileNameProvider(frameAnalyzerConfig.ExportConfig.FileNamingConfig));
                            }
                            if (_folderCreator == null)
                            {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;

                        case CncType.EasyFrame:
                            if (fileNameProvider == null)
                            {
                                // EasyFrame names files from the by-parameter naming settings
                                // rather than FileNamingConfig, so those settings must be present
                                // for this type.
                                fileNameProvider = new FileNameProviderEasyFrame(frameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.FileNamingByParams);
                            }

                            if (_folderCreator == null)
                            {
                                _folderCreator = new FolderCreatorWup(_docH, _hostType, frameAnalyzerConfig);
                            }
                            break;

                        // Unlisted machine types leave the file-name provider null. The pair is
                        // still created and cached below, so later calls for this GUID return the
                        // same half-empty pair.
                        default:
                            break;
                    }
                }

                // Example: with Core.SawType set to Randek, the first call yields a
                // FileNameProviderRandekRCS and a FolderCreatorRandekRCS. A second call with a new
                // GUID gets a new Randek file-name provider but the same folder creator.
                ret = new FileNameAndFolderCreator(fileNameProvider, _folderCreator);
                _cachedData[frameAnalyzerConfig.ExportConfig.GUID] = ret;
            }
            catch
            {
            }
            // Null only when something above throws, such as a null configuration, ExportConfig,
            // GUID or FileNamingConfig, or missing FileNamingConfigByParams for EasyFrame. Nothing
            // is cached then, so a retry rebuilds.
            return ret;
        }
    }
}
