using System.Xml.Serialization;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncWood.ExporterConfiguration.DetailsExport
{
    /// <summary>
    /// Serialized to XML. The [XmlIgnore] visibility flags are computed from Core.SawType on every
    /// read and are never stored.
    /// </summary>
    public class DetailExportSettings : BindableBase
    {
        #region Свойства

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        public bool ExportWoodenDetails
        {
            get { return _exportWoodenDetails; }
            set
            {
                SetProperty(ref _exportWoodenDetails, value);
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        public bool ExportWoodDetailsToSeparateFile
        {
            get { return _exportWoodDetailsToSeparateFile; }
            set
            {
                SetProperty(ref _exportWoodDetailsToSeparateFile, value);
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        public string DetailsFileNameSuffix
        {
            get { return _detailsFileNameSuffix; }
            set
            {
                SetProperty(ref _detailsFileNameSuffix, value);
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        [XmlIgnore]
        public bool FrameDetailsSettingsVisible
        {
            get
            {
                // Shown for Hundegger_BVX, WEINMANN_BTLx and WEINMANN_BTL only. EasyFrame gets detail filters in the marking
                // editor but not these options.
                return Core.SawType == CncType.Hundegger_BVX
                       || Core.SawType == CncType.WEINMANN_BTLx
                       || Core.SawType == CncType.WEINMANN_BTL;
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        [XmlIgnore]
        public bool ExportWoodDetailsVisible
        {
            get
            {
                return Core.SawType == CncType.Hundegger_BVX
                       || Core.SawType == CncType.WEINMANN_BTLx
                       || Core.SawType == CncType.WEINMANN_BTL;
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        [XmlIgnore]
        public bool ExportWoodDetailsToSeparateFileVisible
        {
            get
            {
                // The separate-file option exists only for Hundegger_BVX, a narrower set than
                // ExportWoodDetailsVisible.
                return Core.SawType == CncType.Hundegger_BVX;
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        [XmlIgnore]
        public bool FileNameSuffixVisible
        {
            get
            {
                // Always hidden, so the suffix keeps whatever the file holds, or "Det".
                return false;
            }
        }

        #endregion

        #region Поля

        private bool _exportWoodenDetails;
        private bool _exportWoodDetailsToSeparateFile;
        /// <summary>
        /// XmlSerializer leaves this initial value in place when the file has no suffix element, so
        /// older files read as "Det".
        /// </summary>
        private string _detailsFileNameSuffix = "Det";

        #endregion
    }
}
