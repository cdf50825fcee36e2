/*
 * Holds the user's CNC log export options: sort choices, one file or several, chamfered ends,
 * optimise-and-group, stock length and saw blade width. OpenConfig loads them from a fixed XML
 * file or falls back to defaults, and SaveConfig writes them back. Every instance setter raises
 * PropertyChanged, and the IDataErrorInfo indexer gives a localized message when the length or
 * blade width is not positive. The static sort settings are shared process-wide and are never
 * saved.
 */
using System.ComponentModel;
using System.Text;
using ZenveFen.ElementExtentions;
using ZenveFen.Utilities;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.Forms
{
    /// <summary>
    /// Sort orders for logs. Here only the static LogsSortingType refers to it, so the chosen value
    /// is not written to the settings file.
    /// </summary>
    public enum LogsSortType
    {
        DescFinishedLength,
        AscAscplasterStrapLocaltionAngle,
        AscPackAscAjustablePlateAscOpening,
        AscHaflLogsAscTopLogsAscOpeningCutsAscLogsAngleCutAscStickingLogs,
        Length,
        None,
        HeartShake,
    }

    public class CNCExportSettings : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Shared by OpenConfig and SaveConfig. Changing it means previously saved settings are no
        /// longer found, and defaults load instead.
        /// </summary>
        [XmlIgnore]
        static string ConfigFileName = "CNCLogsExporterSettings_v1.3.xml";

        /// <summary>
        /// Excluded from the XML, so it must be assigned again after OpenConfig. Its setter raises
        /// no change notification.
        /// </summary>
        [XmlIgnore]
        private DocumentContainer _docHolder;

        [XmlIgnore]
        public DocumentContainer DocHolder
        {
            get { return _docHolder; }
            set { _docHolder = value; }
        }

        /// <summary>
        /// SortByPack and SortByWall are stored independently, and setting one does not change the
        /// other. The same holds for MultipleFiles and SingleFile.
        /// </summary>
        private bool _sortByPack = true;

        public bool SortByPack
        {
            get
            {
                return _sortByPack;
            }
            set
            {
                _sortByPack = value;
                this.OnPropertyChanged("SortByPack");
            }
        }

        private bool _sortByWall = false;

        public bool SortByWall
        {
            get
            {
                return _sortByWall;
            }
            set
            {
                _sortByWall = value;
                this.OnPropertyChanged("SortByWall");
            }
        }

        /// <summary>
        /// Static, so one value is shared by all instances, and XmlSerializer never writes it.
        /// </summary>
        [XmlIgnore]
        public static bool ReverseSortedLogsList = true;

        [XmlIgnore]
        public static LogsSortType LogsSortingType = LogsSortType.AscHaflLogsAscTopLogsAscOpeningCutsAscLogsAngleCutAscStickingLogs;

        private bool _multipleFiles = true;

        public bool MultipleFiles
        {
            get
            {
                return _multipleFiles;
            }
            set
            {
                _multipleFiles = value;
                this.OnPropertyChanged("MultipleFiles");
            }
        }

        private bool _singleFile = false;

        public bool SingleFile
        {
            get
            {
                return _singleFile;
            }
            set
            {
                _singleFile = value;
                this.OnPropertyChanged("SingleFile");
            }
        }

        private bool _chamferEnds = true;

        public bool ChamferEnds
        {
            get
            {
                return _chamferEnds;
            }
            set
            {
                _chamferEnds = value;
                this.OnPropertyChanged("ChamferEnds");
            }
        }

        private bool _optimiseAndGroup = true;

        public bool OptimiseAndGroup
        {
            get
            {
                return _optimiseAndGroup;
            }
            set
            {
                _optimiseAndGroup = value;
                this.OnPropertyChanged("OptimiseAndGroup");
            }
        }

        /// <summary>
        /// Default stock length. The indexer below rejects zero or negative values.
        /// </summary>
        private double _logLenght = 19.68503937007874;

        public double LogLenght
        {
            get
            {
                return _logLenght;
            }
            set
            {
                _logLenght = value;
                this.OnPropertyChanged("LogLenght");
            }
        }

        /// <summary>
        /// Default blade width, validated by the same positive-value rule as LogLenght.
        /// </summary>
        private double _sawBladeWidth = 0.0164041994750656;

        public double SawBladeWidth
        {
            get
            {
                return _sawBladeWidth;
            }
            set
            {
                _sawBladeWidth = value;
                this.OnPropertyChanged("SawBladeWidth");
            }
        }

        public CNCExportSettings()
        {

        }

        /// <summary>
        /// Returns defaults when the file yields null. If deserialization throws, result is still
        /// null and null is returned.
        /// </summary>
        public static CNCExportSettings OpenConfig()
        {
            CNCExportSettings result = null;
            try
            {
                result = ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(CNCExportSettings), ConfigFileName) as CNCExportSettings;
                if (result == null)
                {
                    result = new CNCExportSettings();
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Writes the eight public read-write properties. DocHolder, the statics and the read-only
        /// Error are left out. Write errors are swallowed, so the caller cannot tell whether the
        /// save succeeded.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                ZenveFen.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, ConfigFileName);
            }
            catch { }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        /// <summary>
        /// No object-level error is ever reported; validation happens only per property through the
        /// indexer.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// columnName is the bound property name. For example, LogLenght -1 or 0 gives the message,
        /// 0.5 gives null, and any other property name gives null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                switch (columnName)
                {
                    case "LogLenght":
                        if (this._logLenght < 0 || DoubleUtilities.IsDoublesEqual(this._logLenght, 0))
                        {
                            result = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
                        }
                        break;
                    case "SawBladeWidth":
                        if (this._sawBladeWidth < 0 || DoubleUtilities.IsDoublesEqual(this._sawBladeWidth, 0))
                        {
                            result = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
                        }
                        break;
                }
                return result;
            }
        }

    }
}
