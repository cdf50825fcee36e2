/*
 * Drives CNC export from a Revit model. It builds one output folder per session, turns wall,
 * floor, roof and truss frames into member lists, and hands those lists to format-specific
 * writers. Frame and truss exports are single calls that resolve the file format, check
 * FM_SortMark values, sort the members and write plates and studs or chords and webs. Log walls
 * use a multi-step pipeline that shares state on the instance: CollectLogsWallFramesData fills
 * WallsForExport, CheckWallsForExportForMaxLogLenght and one of the CheckLogsForSortBy…AndSort
 * methods build LogsList or LogsByPackDic, and ExportDataByWall or ExportDataByPack writes the
 * text and barcode files, optionally through a cutting-stock solver.
 */
using Ac.Mui;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.UI.ReportViews;
using ZenveFen.CuttingStock.BinPackingCuttingStock;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.Forms;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using ZenveFen.Utilities.Comparers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UnitType = Autodesk.Revit.DB.UnitType;
using DefaultConfig = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace ZenveFen.CncUtils
{
    /// <summary>
    /// One instance acts as one export session: the folder flag, the resolved file format and the
    /// log collections all persist between calls, so a fresh folder and empty log lists need a new
    /// instance.
    /// </summary>
    public class CncExporter
    {
        /// <summary>
        /// Only ExportToFile creates folders and selects the factory-built writers; any other value
        /// sends collected data through the data object's own ExportData. It is a public field, so
        /// callers may set it directly as well as through the two setters below.
        /// </summary>
        public TypeOfCncExport ExportDestination;
        /// <summary>
        /// Log walls gathered by CollectLogsWallFramesData; the length check and both sort methods
        /// read these entries and prune their Logs lists in place.
        /// </summary>
        public List<CncUtils.WallPlusExport.CNCWallFrame> WallsForExport = new List<CncUtils.WallPlusExport.CNCWallFrame>();
        /// <summary>
        /// Filled only by CheckLogsForSortByPackParametersAndSort when a file per pack is wanted;
        /// keys are Pack values and each list is already sorted for cutting.
        /// </summary>
        public Dictionary<string, List<WallFrameElement>> LogsByPackDic = new Dictionary<string, List<WallFrameElement>>();
        /// <summary>
        /// Filled only in single-file mode by the two CheckLogsForSortBy… methods, holding logs
        /// from all walls in one list; shown code never empties it, so it keeps what earlier calls
        /// added.
        /// </summary>
        public List<WallFrameElement> LogsList = new List<WallFrameElement>();
        /// <summary>
        /// Selects the AsComment destination; because that is not ExportToFile, the frame and truss
        /// exports skip folder creation and use the collected data's own ExportData.
        /// </summary>
        public void SetToComments()
        {
            ExportDestination = TypeOfCncExport.AsComment;
        }
        /// <summary>
        /// Selects the CalculateScrews destination, with the same effect on folder creation and
        /// writer choice as SetToComments.
        /// </summary>
        public void SetCalculateScrews()
        {
            ExportDestination = TypeOfCncExport.CalculateScrews;
        }

        /// <summary>
        /// Set once the output folder exists; after that CreateDirectoryForExporting returns true
        /// at once, and DirectoryPath and exportFolder keep their first values whatever export type
        /// is passed later.
        /// </summary>
        private bool _folderCreated;
        /// <summary>
        /// Supplies the active project document, its file name and its folder; it is also handed to
        /// every collected CNCWallFrame and TrussMembers object.
        /// </summary>
        public DocumentContainer _docHolder;
        /// <summary>
        /// Optional; passed through unchanged, null included, to each CNCWallFrame and TrussMembers
        /// this class creates.
        /// </summary>
        public Func<CNCElement, string, string> _elementIdentityFormater;
        /// <summary>
        /// Optional; besides being passed through, ExportWall calls it for HundegREJ exports with
        /// the element, the default export name and the FM_SortMark, and uses its result as the new
        /// name.
        /// </summary>
        public Func<Element, string, string, string> _fileNameFormater;
        /// <summary>
        /// When not null it replaces the project folder as the base of every export directory; an
        /// empty string still counts as set because only null is tested.
        /// </summary>
        private readonly string _customExportPath;
        /// <summary>
        /// Never null after construction; evaluated per host element and passed as a flag to
        /// HowickV2.HowickExporterFactory, the only consumer in this class.
        /// </summary>
        private Predicate<Element> _isInverseLabels;
        private Predicate<Element> _isInverseCommands;

        /// <summary>
        /// A Default configuration changes this only when IsHowick() is true (to Csv); otherwise it
        /// keeps whatever value the instance already holds, starting from Txt. An explicit
        /// configured format always replaces it.
        /// </summary>
        public CncExportFileFormat exportFileFormat = CncExportFileFormat.Txt;
        /// <summary>
        /// Help link handed to the exporter window that InvokeExport opens.
        /// </summary>
        public string helpURl = "http://www.vendor.example/tools/";
        /// <summary>
        /// Unit that lengths are converted to, with rounding, before they are written, passed to
        /// the cutting-stock solver or shown in messages.
        /// </summary>
        public DisplayUnitType DutForExport = DisplayUnitType.DUT_MILLIMETERS;
        public DisplayUnitType AngleDutForExport = DisplayUnitType.DUT_DECIMAL_DEGREES;
        /// <summary>
        /// Full output folder, set by CreateDirectoryForExporting and possibly rewritten by
        /// CreateDirectoryWithNumber through its ref parameter; it stays empty until a folder is
        /// created.
        /// </summary>
        public string DirectoryPath = string.Empty;
        /// <summary>
        /// Folder name relative to the base directory; it also serves as the stem of single-file
        /// log exports and is passed to every ExportData call.
        /// </summary>
        public string exportFolder = string.Empty;
        /// <summary>
        /// Alphanumeric comparer, so digit runs compare by value: "2" sorts before "10", whereas
        /// the default string order puts "10" first.
        /// </summary>
        private IComparer<string> _comparer = new AlphanumComparatorIvariantCultureInfo<string>();

        /// <summary>
        /// The formatters and the custom path may be null; the two predicates are replaced by
        /// always-false lambdas so later code can invoke them without null checks.
        /// </summary>
        public CncExporter(Autodesk.Revit.UI.UIApplication uiApp, 
            Func<CNCElement, string, string> elementIdentityFormater = null,
            Func<Element, string, string, string> fileNameFormater = null,
            string customExportPath = null,
            Predicate<Element> isInverseLabels = null,
            Predicate<Element> isInverseCommands = null)
        {
            _docHolder = new DocumentContainer(uiApp);
            _elementIdentityFormater = elementIdentityFormater;
            _fileNameFormater = fileNameFormater;
            _customExportPath = customExportPath;

            _isInverseLabels = isInverseLabels;
            if (_isInverseLabels == null)
            {
                _isInverseLabels = (e) => false;
            }

            _isInverseCommands = isInverseCommands;
            if (_isInverseCommands == null)
            {
                _isInverseCommands = (e) => false;
            }
            
        }

        /// <summary>
        /// Opens the exporter window rather than exporting anything itself: it builds the view
        /// model from the saved configuration, attaches the current project document through
        /// WPF_DOC_HACk, and passes both to the form's static ShowForm.
        /// </summary>
        public void InvokeExport()
        {
            ConfigTreeWindowCncExporterVM vm = new ConfigTreeWindowCncExporterVM(ConfigurationVM.GetConfig());
            vm.RDOC = new WPF_DOC_HACk();
            vm.RDOC.ProjectDocument = _docHolder.CurrentProjectDocument;
            TMainWindow2SCncExporterShower.ShowForm(Localization.GetString("commandExportToCnc"), vm, _docHolder.CurrentProjectDocument, helpURl);
        }

        /// <summary>
        /// Builds the folder name from the project name, the localized type name and a minute
        /// timestamp joined by underscores, then creates it under the base directory. For example,
        /// project "House" exported as walls gives "House_" + localized walls word + "_" +
        /// timestamp. It returns false after a message when creation or the write check fails, and
        /// _folderCreated then stays false, so a later call tries again.
        /// </summary>
        public bool CreateDirectoryForExporting(ExportType exportType, string projectName = "", bool addType = true, CncType cncType = CncType.Generic, Element cncHost = null)
        {
            if (!_folderCreated)
            {
                // A blank project name falls back to the current project file name without its
                // extension.
                if (String.IsNullOrWhiteSpace(projectName))
                {
                    projectName = _docHolder.CurrentProjectFileNameWithoutExtension;
                }
                exportFolder = projectName;
                if (addType)
                {
                    // Starts as the walls word, so export types the switch does not list still get
                    // a type suffix.
                    string typeName = Localization.GetString("globalConstantWalls");
                    switch (exportType)
                    {
                        case ExportType.Truss:
                            typeName = Localization.GetString("globalConstantTrussesChords");
                            break;
                        case ExportType.Wall:
                            typeName = Localization.GetString("globalConstantWalls");
                            break;
                        case ExportType.Floor:
                            typeName = Localization.GetString("globalConstantFloors");
                            break;
                        case ExportType.Roof:
                            typeName = Localization.GetString("globalConstantRoofs");
                            break;
                        case ExportType.ScheduleView:
                            typeName = Localization.GetString("globalConstantScheduleView");
                            break;
                        case ExportType.Packs:
                            typeName = Localization.GetString("globalConstantPacks");
                            break;
                        case ExportType.SelectedBeams:
                            typeName = Localization.GetString("globalConstantSelectedBeams");
                            break;
                        default:
                            break;
                    }
                    exportFolder +=  "_" + typeName;
                }

                // The timestamp keeps runs of the same project and type in separate folders.
                exportFolder += "_" + StringUtils.GetTimeStampWithMinutes();

                // HundegREJ exports get a subfolder named after the host: its mark, or its element
                // id when the mark is blank, e.g. "House_Walls_<stamp>" + "\" + "12345".
                if (cncType == CncType.HundegREJ)
                {
                    string folderByName = cncHost.GetMark();
                    if (string.IsNullOrWhiteSpace(folderByName) && cncHost != null)
                    {
                        folderByName = cncHost.Id.IntegerValue.ToString();
                    }

                    exportFolder = Path.Combine(exportFolder, folderByName);
                }

                // Base is the custom path when one was given, otherwise the project's own folder.
                String currentApplicationPath = GetBaseExportDirectory();
                DirectoryPath = Path.Combine(currentApplicationPath, exportFolder);

                // CreateDirectoryWithNumber takes DirectoryPath by ref and may change it, so
                // DirectoryPath is only final after this call.
                if (!InputOutputUtilities.CreateDirectoryWithNumber(ref DirectoryPath))
                {
                    // 260 characters is the classic Windows path limit; at or above it the failure
                    // is reported as a path that is too long, below it as missing permission on
                    // the base folder.
                    if (DirectoryPath.Length >= 260)
                    {
                        // The progress display is hidden around each message box and restored
                        // before false is returned.
                        ProgressUtilities.Hide();
                        MessageBox.Show((Ac.Mui.Localization.GetString("messagePathTooLong")), Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ProgressUtilities.Show();
                        return false;
                    }
                    else
                    {
                        ProgressUtilities.Hide();
                        MessageBox.Show(String.Format(Ac.Mui.Localization.GetString("messageNoPermissionsToCreate"), currentApplicationPath), Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ProgressUtilities.Show();
                        return false;
                    }
                }
                else
                {
                    // A folder that was created is still rejected when the write-permission check
                    // on it fails.
                    if (!DirectoryPath.CheckWritePermissionsInApplicationDataFolder())
                    {
                        ProgressUtilities.Hide();
                        MessageBox.Show(String.Format(Ac.Mui.Localization.GetString("messageNoPermissionsForSave"), DirectoryPath), Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ProgressUtilities.Show();
                        return false;
                    }
                }
            }
            // Reached only on success or when the folder already exists from an earlier call.
            _folderCreated = true;
            return true;
        }

        private string GetBaseExportDirectory()
        {
            if (_customExportPath != null)
            {
                return _customExportPath;
            }
            return _docHolder.CurrentProjectDirectory;
        }

        /// <summary>
        /// Exports one wall, floor or roof frame as a plates file and a studs file, adding report
        /// items to finishMessages. Plates are checked and written before studs are checked, so a
        /// stud without FM_SortMark stops the export after the plates file has been written. Any
        /// exception is swallowed and gives false.
        /// </summary>
        public bool ExportWall(Element element, TotalFrame wallFrame, CncConfig cncExportConfiguration, CncType cncType = CncType.Generic, List<SimpleReportItemViewModel> finishMessages = null, ExportType exportType = ExportType.Wall)
        {
            try
            {
                // Without a caller list the report items go to a local list and are discarded when
                // the method returns.
                if (finishMessages == null)
                {
                    finishMessages = new List<SimpleReportItemViewModel>();
                }
                // Harvey_2x8_2x12 never reaches the folder, format or sort-mark steps below; the
                // ScottsdaleCnc exporter receives the element, the frame, the configuration and
                // this exporter instance.
                if (cncType == CncType.Harvey_2x8_2x12)
                {
                    ScottsdaleCnc.ScottsdaleCncExporter exporter = new ScottsdaleCnc.ScottsdaleCncExporter(element, wallFrame, cncExportConfiguration, this, exportType);
                    return exporter.ExportWall("");
                }
                else
                {
                    if (ExportDestination == TypeOfCncExport.ExportToFile)
                    {
                        // Only file export creates the folder; other destinations leave
                        // DirectoryPath as it is.
                        if (!CreateDirectoryForExporting(exportType, cncType: cncType, cncHost: element))
                        {
                            return false;
                        }
                    }

                    // Default means Csv when IsHowick() is true, and otherwise the format already
                    // on this exporter; any explicit configured format overrides both.
                    if (cncExportConfiguration.ExportFileFormat == CncExportFileFormat.Default)
                    {
                        if (cncType.IsHowick())
                        {
                            exportFileFormat = CncExportFileFormat.Csv;
                        }
                    }
                    else
                    {
                        exportFileFormat = cncExportConfiguration.ExportFileFormat;
                    }

                    // The returned object carries the configuration values, but not the format
                    // resolved above, which stays on this exporter and drives file naming here.
                    var cncData = InitAndCollectCncFrame(element, wallFrame, cncExportConfiguration);
                    cncData.CncExportDestination = ExportDestination;

                    // Example: frame mark "W12" gives the localized wall word + "_W12"; floor and
                    // roof exports swap only the prefix.
                    string exportName = Localization.GetString("globalConstantWall") + "_" + cncData.FM_SortMark;

                    if (exportType == ExportType.Floor)
                    {
                        exportName = Localization.GetString("globalConstantFloor") + "_" + cncData.FM_SortMark;
                    }
                    else if (exportType == ExportType.Roof)
                    {
                        exportName = Localization.GetString("globalConstantRoof") + "_" + cncData.FM_SortMark;
                    }

                    // When IsHowick() is true, secondary frames get "-Sec" appended, e.g.
                    // "…_W12-Sec", so their files are named apart from the primary frame with the
                    // same mark.
                    if (cncType.IsHowick())
                    {
                        if (wallFrame.GetConfigurationType() == DefaultConfig.Config.ConfigurationType.SecondaryFrame)
                        {
                            exportName += "-Sec";
                        }
                    }

                    // The formatter may replace the name entirely; it sees the element, the
                    // default name and the frame's sort mark.
                    if (cncType == CncType.HundegREJ)
                    {
                        if (this._fileNameFormater != null)
                        {
                            exportName = this._fileNameFormater(element, exportName, cncData.FM_SortMark);
                        }
                    }

                    // Export Plates first
                    string ExportedPlatesFile = "";
                    List<WallFrameElement> plates = cncData.Plates;
                    if (plates != null && plates.Count > 0)
                    {
                        int platesCountBeforeRemove = plates.Count;

                        // Plates without FM_SortMark are removed, and if there were any, a message
                        // listing their distinct family and type names is shown and the export
                        // stops before any plate file is written.
                        List<WallFrameElement> platesWithNoSortmark = plates.FindAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark)).ToList();
                        plates.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark));

                        int platesCountAfterRemove = plates.Count;
                        if (platesCountBeforeRemove != platesCountAfterRemove)
                        {
                            List<string> typeNames = new List<string>();
                            platesWithNoSortmark.ForEach(x => { typeNames.Add(x.InstanceElement.GetFamilyAndTypeName()); });
                            typeNames = typeNames.Distinct().ToList();
                            string wrongTypes = "";
                            typeNames.ForEach(x => { wrongTypes += x + "\n"; });

                            MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameElementsLacksSortMarkWall"), "FM SortMark", element.GetFamilyAndTypeName(), element.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK), element.Id, wrongTypes), MessageBoxIcon.Exclamation);
                            return false;
                        }
                        // Sorted with the default string comparer, not the alphanumeric one, so
                        // "P10" comes before "P9".
                        if (plates != null && plates.Count > 0)
                        {
                            plates = plates.OrderBy(x => x.FM_SortMark).ToList();

                            // Text output gets the localized plates word as a suffix; Csv output
                            // uses the bare exportName, the same path the studs use below.
                            string fileName = exportName + "_" + Localization.GetString("globalConstantPlates") + ".txt";
                            ExportedPlatesFile = Path.Combine(DirectoryPath, fileName);

                            // Commands are built from the sorted list, in export units, before any
                            // writer runs.
                            cncData.CollectTrussFramingElementCommands(plates, DutForExport);

                            if (this.exportFileFormat == CncExportFileFormat.Csv)
                            {
                                ExportedPlatesFile = Path.Combine(DirectoryPath, exportName + ".csv");
                            }
                            // The factory-built writers run only for file export; every other
                            // destination, and every other CNC type, goes through the collected
                            // data's ExportData. Each writer takes the path by ref, and its final
                            // value is what the report shows.
                            if (cncData.CncExportDestination == TypeOfCncExport.ExportToFile && cncType.IsHowickNoLog())
                            {
                                CncUtils.HowickV2.HowickExporterFactory.Create(cncData, cncType, _docHolder.CurrentProjectDocument, wallFrame, _isInverseLabels(element), _isInverseCommands(element)).ExportData(plates, ref ExportedPlatesFile, exportFolder, cncType);
                            }
                            else if (cncData.CncExportDestination == TypeOfCncExport.ExportToFile && cncType.IsAMS_XL206())
                            {
                                CncUtils.Royal_AMS_XL206.RoyalAmsXL206ExporterFactory.Create(cncData, cncType, _docHolder.CurrentProjectDocument, wallFrame).ExportData(plates, ref ExportedPlatesFile, exportFolder, cncType);
                            }
                            else
                            {
                                cncData.ExportData(plates, ref ExportedPlatesFile, exportFolder, cncType);
                            }
                        }
                    }

                    //Export Studs
                    string ExportedStudsFile = "";
                    // Studs follow the same rules as plates: unmarked studs abort with the same
                    // message, the rest are sorted by FM_SortMark with the default comparer, and
                    // commands are built before writing.
                    List<WallFrameElement> studs = cncData.Studs;
                    if (studs != null && studs.Count > 0)
                    {
                        int studsCountBeforeRemove = studs.Count;
                        List<WallFrameElement> studsWithNoSortmark = studs.FindAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark)).ToList();
                        studs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark));
                        int studsCountAfterRemove = studs.Count;
                        if (studsCountBeforeRemove != studsCountAfterRemove)
                        {
                            List<string> typeNames = new List<string>();
                            studsWithNoSortmark.ForEach(x => { typeNames.Add(x.InstanceElement.GetFamilyAndTypeName()); });
                            typeNames = typeNames.Distinct().ToList();
                            string wrongTypes = "";
                            typeNames.ForEach(x => { wrongTypes += x + "\n"; });

                            MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameElementsLacksSortMarkWall"), "FM SortMark", element.GetFamilyAndTypeName(), element.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK), element.Id, wrongTypes), MessageBoxIcon.Exclamation);
                            return false;
                        }
                        if (studs != null && studs.Count > 0)
                        {
                            studs = studs.OrderBy(x => x.FM_SortMark).ToList();

                            string fileName = exportName + "_" + Localization.GetString("globalConstantStuds") + ".txt";
                            ExportedStudsFile = Path.Combine(DirectoryPath, fileName);

                            cncData.CollectTrussFramingElementCommands(studs, DutForExport);

                            if (this.exportFileFormat == CncExportFileFormat.Csv)
                            {
                                ExportedStudsFile = Path.Combine(DirectoryPath, exportName + ".csv");
                            }

                            if (cncData.CncExportDestination == TypeOfCncExport.ExportToFile && cncType.IsHowickNoLog())
                            {
                                CncUtils.HowickV2.HowickExporterFactory.Create(cncData, cncType, _docHolder.CurrentProjectDocument, wallFrame, _isInverseLabels(element), _isInverseCommands(element)).ExportData(studs, ref ExportedStudsFile, exportFolder, cncType);
                            }
                            else if (cncData.CncExportDestination == TypeOfCncExport.ExportToFile && cncType.IsAMS_XL206())
                            {
                                CncUtils.Royal_AMS_XL206.RoyalAmsXL206ExporterFactory.Create(cncData, cncType, _docHolder.CurrentProjectDocument, wallFrame).ExportData(studs, ref ExportedStudsFile, exportFolder, cncType);
                            }
                            else
                            {
                                cncData.ExportData(studs, ref ExportedStudsFile, exportFolder, cncType);
                            }
                        }
                    }

                    string message = "";

                    if (cncType == CncType.Harvey_2x8_2x12)
                    {
                        finishMessages.Add(new SimpleReportItemViewModel("", "CNC Export finnished.", message));
                        return true;
                    }

                    // In Csv mode a single report item names the plates path, or the studs path
                    // when no plates were exported.
                    if (ExportDestination == TypeOfCncExport.ExportToFile)
                    {
                        if (exportFileFormat == CncExportFileFormat.Csv)
                        {
                            string csvFilePath = ExportedPlatesFile;
                            if (string.IsNullOrWhiteSpace(csvFilePath))
                            {
                                csvFilePath = ExportedStudsFile;
                            }
                            message += csvFilePath;
                            finishMessages.Add(new SimpleReportItemViewModel("", "Exported file:", message));
                        }
                        else
                        {
                            // In text mode one report item lists both paths separated by a blank
                            // line; its description ends as the studs label whenever studs were
                            // exported.
                            if (!string.IsNullOrWhiteSpace(ExportedPlatesFile) || !string.IsNullOrWhiteSpace(ExportedStudsFile))
                            {
                                SimpleReportItemViewModel item = new SimpleReportItemViewModel("", "", "");

                                if (!string.IsNullOrWhiteSpace(ExportedPlatesFile))
                                {
                                    item.ItemDescription = "Exported plates file:";
                                    message += ExportedPlatesFile;
                                    if (!string.IsNullOrWhiteSpace(ExportedStudsFile))
                                    {
                                        message += "\n\n";
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(ExportedStudsFile))
                                {
                                    item.ItemDescription = "Exported studs file:";
                                    message += ExportedStudsFile;
                                }

                                item.Message = message;
                                finishMessages.Add(item);
                            }
                        }
                    }
                }
                // Also reached for non-file destinations, which add no report item.
                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Exports the logs of one log-wall frame to a single text file and adds the path to
        /// exportedFiles when the file exists afterwards. It returns false after a message when the
        /// frame has no logs, has no FM_SortMark, or holds a log lacking FM_SortMark or
        /// FM_HostMemberSortMark; the last two cases delete DirectoryPath first. Exceptions also
        /// give false.
        /// </summary>
        public bool ExportLogWall(Element element, TotalFrame wallFrame, CncConfig cncExportConfiguration, ref List<string> exportedFiles)
        {
            try
            {
                CncUtils.WallPlusExport.CNCWallFrame data = InitAndCollectCncFrame(element, wallFrame, cncExportConfiguration, CNCElementType.Log);

                if (data != null)
                {
                    if (data.Logs != null && data.Logs.Count > 0)
                    {
                        // The folder is created only after the frame is known to have logs and a
                        // mark.
                        if (!String.IsNullOrEmpty(data.FM_SortMark))
                        {
                            if (ExportDestination == TypeOfCncExport.ExportToFile)
                            {
                                if (!CreateDirectoryForExporting(ExportType.Wall))
                                {
                                    return false;
                                }
                            }

                            // Name stem: the localized wall word + "_" + the frame's FM_SortMark.
                            string exportName = Localization.GetString("globalConstantWall") + "_" + data.FM_SortMark;

                            string ExportedPlatesFile = "";
                            data.CncExportDestination = ExportDestination;
                            if (data.Logs != null && data.Logs.Count > 0)
                            {
                                int logs_countBeforeRemove = data.Logs.Count;
                                // A log missing either mark fails the whole call; the session
                                // folder in DirectoryPath is deleted before the message.
                                data.Logs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                                int logs_countAfterRemove = data.Logs.Count;
                                if (logs_countBeforeRemove != logs_countAfterRemove)
                                {
                                    if (!string.IsNullOrWhiteSpace(DirectoryPath))
                                    {
                                        InputOutputUtilities.DeleteDirectory(DirectoryPath);
                                    }
                                    MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), element.GetFamilyAndTypeName(), element.Id), MessageBoxIcon.Exclamation);
                                    return false;
                                }
                                if (data.Logs != null && data.Logs.Count > 0)
                                {
                                    // Ordered by FM_SortMark with a new alphanumeric comparer, so
                                    // "L2" precedes "L10", unlike the plate and stud order.
                                    data.Logs = data.Logs.OrderBy(x => x.FM_SortMark, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();

                                    string fileName = exportName + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                                    ExportedPlatesFile = Path.Combine(DirectoryPath, fileName);

                                    data.CollectTrussFramingElementCommands(data.Logs, DutForExport, CNCElementType.Log);

                                    // When a parameter name is configured, each log's
                                    // AdditionalCutNeeded is written to that parameter on its
                                    // model element, after command generation and before the file
                                    // is written, whatever the destination.
                                    if (!string.IsNullOrWhiteSpace(cncExportConfiguration.AdditionalCutParameter))
                                    {
                                        foreach (WallFrameElement item in data.Logs)
                                        {
                                            item.InstanceElement.SetParameterValue(cncExportConfiguration.AdditionalCutParameter, item.AdditionalCutNeeded);
                                        }
                                    }
                                    // The writer type is fixed to HundegdobN here, whatever
                                    // CNC_Type the configuration holds.
                                    data.ExportData(data.Logs, ref ExportedPlatesFile, exportFolder, CncType.HundegdobN);

                                    // Only a file that exists on disk is reported; a null list is
                                    // created on demand.
                                    if (ExportDestination == TypeOfCncExport.ExportToFile && !string.IsNullOrWhiteSpace(ExportedPlatesFile) && File.Exists(ExportedPlatesFile))
                                    {
                                        if (exportedFiles == null)
                                        {
                                            exportedFiles = new List<string>();
                                        }
                                        exportedFiles.Add(ExportedPlatesFile);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(DirectoryPath))
                            {
                                InputOutputUtilities.DeleteDirectory(DirectoryPath);
                            }
                            // A frame without FM_SortMark shows its parent element id, and the
                            // session folder is deleted first when DirectoryPath is set.
                            MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameLacksSortMark"), data.ParentElement.Id.IntegerValue), MessageBoxIcon.Exclamation);
                            return false;
                        }
                    }
                    else
                    {
                        // A frame with no logs shows a message and gives false; DirectoryPath is
                        // left in place.
                        MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameDoesNotContainLogs"), data.ParentElement.Id.IntegerValue), MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps the single frame in a CNCWallFrame, copies the configuration's export settings
        /// onto it, then collects either log members or ordinary frame members. The copied
        /// exportFileFormat is the raw configuration value, which may be Default, not the format
        /// resolved on this exporter.
        /// </summary>
        public CncUtils.WallPlusExport.CNCWallFrame InitAndCollectCncFrame(Element element, TotalFrame wallFrame, CncConfig cncExportConfiguration, CNCElementType cncElementType = CNCElementType.Generic)
        {
            CncUtils.WallPlusExport.CNCWallFrame data = new WallPlusExport.CNCWallFrame(element, new[] { wallFrame }.ToList(), this._elementIdentityFormater, this._fileNameFormater);
            data.exportFileFormat = cncExportConfiguration.ExportFileFormat;
            data.GetCncCommandInfo = cncExportConfiguration.GetCncCommandInfo;
            data.ScrewCountCoeficient = cncExportConfiguration.NumberOfScrewsCoeficient;
            data.IncludeEndToEndOnSameLineConnection = cncExportConfiguration.IsEndToEndOnSameLineConnetionEnabled;
            data.CncExportType = cncExportConfiguration.CNC_Type;
            data._docHolder = _docHolder;

            if (cncElementType == CNCElementType.Log)
            {
                data.CollectLogFrameMembers();
            }
            else
            {
                data.CollectFrameMembers();
            }
            
            return data;
        }

        /// <summary>
        /// Exports a truss as a chords file and a webs file, in the same way as ExportWall, but
        /// every member must carry both FM_SortMark and FM_HostMemberSortMark, and the truss itself
        /// must have an FM_SortMark. Harvey_2x8_2x12 again goes wholly to the ScottsdaleCnc
        /// exporter, and exceptions give false.
        /// </summary>
        public bool ExportTruss(Element element, CncConfig cncExportConfiguration, CncType cncType = CncType.Generic)
        {
            try
            {
                if (cncType == CncType.Harvey_2x8_2x12)
                {
                    ScottsdaleCnc.ScottsdaleCncExporter exporter = new ScottsdaleCnc.ScottsdaleCncExporter((element as Truss), cncExportConfiguration, this);
                    return exporter.ExportTruss("");
                }

                // As in ExportWall, only file export creates the folder, and HundegREJ adds a
                // subfolder for this truss.
                if (ExportDestination == TypeOfCncExport.ExportToFile)
                {
                    if (!CreateDirectoryForExporting(ExportType.Truss, cncType: cncType, cncHost: element))
                    {
                        return false;
                    }
                }

                // Same format resolution as ExportWall: Default gives Csv only when IsHowick() is
                // true, and an explicit format always wins.
                if (cncExportConfiguration.ExportFileFormat == CncExportFileFormat.Default)
                {
                    if (cncType.IsHowick())
                    {
                        exportFileFormat = CncExportFileFormat.Csv;
                    }
                }
                else
                {
                    exportFileFormat = cncExportConfiguration.ExportFileFormat;
                }

                // TrussMembers gets the raw configured format, while the file names below use the
                // resolved exportFileFormat.
                var trussData = new TrussMembers(element as Truss, _elementIdentityFormater, _fileNameFormater);
                trussData.exportFileFormat = cncExportConfiguration.ExportFileFormat;
                // This check runs after the folder step, so a rejected truss leaves the session
                // folder in place.
                if (string.IsNullOrWhiteSpace(trussData.FM_SortMark))
                {
                    MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), element.GetFamilyAndTypeName(), element.Id), MessageBoxIcon.Exclamation);
                    return false;
                }
                trussData._docHolder = _docHolder;
                trussData.GetCncCommandInfo = cncExportConfiguration.GetCncCommandInfo;
                trussData.ScrewCountCoeficient = cncExportConfiguration.NumberOfScrewsCoeficient;
                trussData.IncludeEndToEndOnSameLineConnection = cncExportConfiguration.IsEndToEndOnSameLineConnetionEnabled;
                trussData.CncExportType = cncExportConfiguration.CNC_Type;
                trussData.CncExportDestination = ExportDestination;
                trussData.CollectTrussMembers();
                // Example: truss mark "T4" gives the localized truss word + "_T4" as the file name
                // stem.
                string exportName = Localization.GetString("globalConstantTruss") + "_" + trussData.FM_SortMark;
                // A chord missing either mark stops the export before chords are written, and webs
                // are not processed then.
                if (trussData.Chords != null && trussData.Chords.Count > 0)
                {
                    int chordsCountBeforeRemove = trussData.Chords.Count;
                    trussData.Chords.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                    int chordsCountAfterRemove = trussData.Chords.Count;
                    if (chordsCountBeforeRemove != chordsCountAfterRemove)
                    {
                        MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), element.GetFamilyAndTypeName(), element.Id), MessageBoxIcon.Exclamation);
                        return false;
                    }
                    if (trussData.Chords != null && trussData.Chords.Count > 0)
                    {
                        // Default string order, as for plates and studs.
                        trussData.Chords = trussData.Chords.OrderBy(x => x.FM_SortMark).ToList();

                        string fileName = exportName + "_" + Localization.GetString("globalConstantChords") + ".txt";
                        string ExportedChordsFile = Path.Combine(DirectoryPath, fileName);

                        // In Csv mode chords and webs share the path exportName + ".csv".
                        if (exportFileFormat == CncExportFileFormat.Csv)
                        {
                            ExportedChordsFile = Path.Combine(DirectoryPath, exportName + ".csv");
                        }
                        trussData.CollectTrussFramingElementCommands(trussData.Chords, DutForExport);
                        if (trussData.CncExportDestination == TypeOfCncExport.ExportToFile && cncType.IsHowickNoLog())
                        {
                            CncUtils.HowickV2.HowickExporterFactory.Create(trussData, cncType, element as Truss, _isInverseLabels(element), _isInverseCommands(element)).ExportData(trussData.Chords, ref ExportedChordsFile, exportFolder, cncType);
                        }
                        else if (trussData.CncExportDestination == TypeOfCncExport.ExportToFile && cncType.IsAMS_XL206())
                        {
                            CncUtils.Royal_AMS_XL206.RoyalAmsXL206ExporterFactory.Create(trussData, cncType, element as Truss).ExportData(trussData.Chords, ref ExportedChordsFile, exportFolder, cncType);
                        }
                        else
                        {
                            trussData.ExportData(trussData.Chords, ref ExportedChordsFile, exportFolder, cncType);
                        }
                    }
                }
                // A web missing either mark stops the export after the chords file has already
                // been written.
                if (trussData.Webs != null && trussData.Webs.Count > 0)
                {
                    int websCountBeforeRemove = trussData.Webs.Count;
                    trussData.Webs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                    int websCountAfterRemove = trussData.Webs.Count;
                    if (websCountBeforeRemove != websCountAfterRemove)
                    {
                        MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), element.GetFamilyAndTypeName(), element.Id), MessageBoxIcon.Exclamation);
                        return false;
                    }
                    if (trussData.Webs != null && trussData.Webs.Count > 0)
                    {
                        trussData.Webs = trussData.Webs.OrderBy(x => x.FM_SortMark).ToList();

                        string fileName = exportName + "_" + Localization.GetString("globalConstantWebs") + ".txt";
                        string ExportedWebsFiles = Path.Combine(DirectoryPath, fileName);

                        if (exportFileFormat == CncExportFileFormat.Csv)
                        {
                            ExportedWebsFiles = Path.Combine(DirectoryPath, exportName + ".csv");
                        }

                        trussData.CollectTrussFramingElementCommands(trussData.Webs, DutForExport);
                        if (trussData.CncExportDestination == TypeOfCncExport.ExportToFile && cncType.IsHowickNoLog())
                        {
                            CncUtils.HowickV2.HowickExporterFactory.Create(trussData, cncType, element as Truss, _isInverseLabels(element), _isInverseCommands(element)).ExportData(trussData.Webs, ref ExportedWebsFiles, exportFolder, cncType);
                        }
                        else if (trussData.CncExportDestination == TypeOfCncExport.ExportToFile && cncType.IsAMS_XL206())
                        {
                            CncUtils.Royal_AMS_XL206.RoyalAmsXL206ExporterFactory.Create(trussData, cncType, element as Truss).ExportData(trussData.Webs, ref ExportedWebsFiles, exportFolder, cncType);
                        }
                        else
                        {
                            trussData.ExportData(trussData.Webs, ref ExportedWebsFiles, exportFolder, cncType);
                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }



        #region Log export code
        /// <summary>
        /// Collects data from selectedWalls taking in consederation CncConfigation
        /// </summary>
        /// <param name="selectedWalls"></param>
        /// <param name="cncConfig"></param>
        public void CollectLogsWallFramesData(List<WallAndFrames> selectedWalls, CncConfig cncConfig, CNCExportSettings exportSettings)
        {
            // Each WoodLog frame is collected, checked and given its commands, then added to
            // WallsForExport. The first frame with no logs, no FM_SortMark, or a log lacking
            // either mark shows a message and ends the method, so WallsForExport keeps only the
            // frames handled before it and the caller gets no return value. A null or empty
            // selection or a null config does nothing.
            if (selectedWalls != null && selectedWalls.Count > 0 && cncConfig != null)
            {
                int count1 = 1;
                Progress.Show(Localization.GetString("cCNCExport"), true);
                foreach (WallAndFrames wallAndFrame in selectedWalls)
                {
                    Progress.SetStatus(String.Format(Localization.GetString("messageAnalizingFrames"), count1++, selectedWalls.Count, wallAndFrame.FrameHost.DirectFrameHost.Id.IntegerValue.ToString()));
                    if (wallAndFrame != null)
                    {
                        // Only WoodLog frames are collected as log walls. Other configurations on
                        // the same host are skipped without a message.
                        foreach (TotalFrame frame in wallAndFrame.Frames.FindAll(x => x.GetConfigurationType() == DefaultConfig.Config.ConfigurationType.WoodLog))
                        {
                            // Each frame becomes its own CNCWallFrame entry, so a host with two
                            // WoodLog frames appears twice in WallsForExport.
                            var data = new CncUtils.WallPlusExport.CNCWallFrame(wallAndFrame.FrameHost.DirectFrameHost, new List<TotalFrame>() { frame }, this._elementIdentityFormater, this._fileNameFormater);
                            data.exportFileFormat = cncConfig.ExportFileFormat;
                            data.GetCncCommandInfo = cncConfig.GetCncCommandInfo;
                            data.ScrewCountCoeficient = cncConfig.NumberOfScrewsCoeficient;
                            data.IncludeEndToEndOnSameLineConnection = cncConfig.IsEndToEndOnSameLineConnetionEnabled;
                            data.CncExportType = cncConfig.CNC_Type;
                            data._docHolder = _docHolder;

                            // Only log members are collected for this pipeline.
                            data.CollectLogFrameMembers();

                            if (data.Logs != null && data.Logs.Count > 0)
                            {
                                if (!String.IsNullOrEmpty(data.FM_SortMark))
                                {
                                    data.CncExportDestination = ExportDestination;

                                    if (data.Logs != null && data.Logs.Count > 0)
                                    {
                                        int logs_countBeforeRemove = data.Logs.Count;

                                        // Same two-mark rule as ExportLogWall; on failure
                                        // DirectoryPath is deleted when set and collection stops.
                                        data.Logs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                                        int logs_countAfterRemove = data.Logs.Count;

                                        if (logs_countBeforeRemove != logs_countAfterRemove)
                                        {
                                            if (!string.IsNullOrWhiteSpace(DirectoryPath))
                                            {
                                                InputOutputUtilities.DeleteDirectory(DirectoryPath);
                                            }
                                            MessageBoxUtilities.ShowMessage(Localization.GetString("messageFrameElementsLacksSortMark"), MessageBoxIcon.Exclamation);
                                            return;
                                        }
                                        if (data.Logs != null && data.Logs.Count > 0)
                                        {
                                            // ChamferEnds from the export settings goes to command
                                            // generation; the additional-cut parameter is then
                                            // written to the model elements as in ExportLogWall.
                                            data.CollectTrussFramingElementCommands(data.Logs, DutForExport, CNCElementType.Log, exportSettings.ChamferEnds);

                                            if (!string.IsNullOrWhiteSpace(cncConfig.AdditionalCutParameter))
                                            {
                                                foreach (WallFrameElement item in data.Logs)
                                                {
                                                    item.InstanceElement.SetParameterValue(cncConfig.AdditionalCutParameter, item.AdditionalCutNeeded);
                                                }
                                            }

                                            // Added only when logs remain after validation.
                                            WallsForExport.Add(data);
                                        }
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(DirectoryPath))
                                    {
                                        InputOutputUtilities.DeleteDirectory(DirectoryPath);
                                    }
                                    MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameLacksSortMark"), data.ParentElement.Id.IntegerValue), MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            else
                            {
                                MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameDoesNotContainLogs"), data.ParentElement.Id.IntegerValue), MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fails on the first wall that has a log longer than the stock log length, comparing
        /// internal lengths. The message shows the stock length and that wall's longest log in
        /// export units with no decimals, e.g. 6000 and 6250.
        /// </summary>
        public bool CheckWallsForExportForMaxLogLenght(CNCExportSettings exportSettings)
        {
            if (WallsForExport != null && WallsForExport.Count > 0)
            {
                foreach (CncUtils.WallPlusExport.CNCWallFrame item in WallsForExport)
                {
                    if (item.Logs != null && item.Logs.Count > 0)
                    {
                        if (item.Logs.Any(x => x.memberLenght > exportSettings.LogLenght))
                        {
                            double maxLog = item.Logs.Max(x => x.memberLenght);
                            MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageToBigLogFound"), DoubleUtilities.ZeroDecimals(exportSettings.LogLenght.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument)), DoubleUtilities.ZeroDecimals(maxLog.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument))), MessageBoxIcon.Exclamation);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Validates and orders the collected logs for per-wall files, or gathers them into
        /// LogsList for one file. Returns false when WallsForExport is empty, or when a wall has a
        /// log with any of FM_HostMemberSortMark, Priority, Crown, NumberInCrown or CrownName
        /// blank.
        /// </summary>
        public bool CheckLogsForSortByWallsParametersAndSort(bool singleFile)
        {
            if (WallsForExport != null && WallsForExport.Count > 0)
            {
                foreach (CncUtils.WallPlusExport.CNCWallFrame item in WallsForExport)
                {
                    int logsCountBeforeRemove = item.Logs.Count;

                    // Invalid logs are removed before the message is shown, so that wall's list is
                    // already pruned when false is returned, and later walls are not checked.
                    item.Logs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark) || string.IsNullOrWhiteSpace(x.Priority) || string.IsNullOrWhiteSpace(x.Crown) || string.IsNullOrWhiteSpace(x.NumberInCrown) || string.IsNullOrWhiteSpace(x.CrownName));

                    int logsCountAfterRemove = item.Logs.Count;
                    if (logsCountBeforeRemove != logsCountAfterRemove)
                    {
                        // The message always lists all five parameter names, not just the blank
                        // ones.
                        List<string> invalidParams = new List<string>();

                        invalidParams.Add("FM HostMemberSortMark\n");
                        invalidParams.Add("Priority\n");
                        invalidParams.Add("Crown\n");
                        invalidParams.Add("Number in Crown\n");
                        invalidParams.Add("Crown Name\n");

                        string parameters = string.Empty;
                        invalidParams.ForEach(x => { parameters += x; });

                        MessageBoxUtilities.ShowMessage(String.Format(Localization.GetString("messageWallLogsHaveEmptyParameters"), item.hostElement.Id.IntegerValue, parameters), MessageBoxIcon.Exclamation);
                        return false;
                    }
                    else
                    {
                        // In single-file mode the per-wall lists stay unsorted; ordering happens
                        // once on LogsList below.
                        if (singleFile)
                        {
                            foreach (WallFrameElement log in item.Logs)
                            {
                                LogsList.Add(log);
                            }
                        }
                        else
                        {
                            // Per-wall order: host mark, Priority, Crown descending, then
                            // NumberInCrown, all with the alphanumeric comparer; crowns "10", "9"
                            // and "2" come out in that order.
                            item.Logs = item.Logs.OrderBy(x => x.FM_HostMemberSortMark, _comparer).ThenBy(x => x.Priority, _comparer).ThenByDescending(x => x.Crown, _comparer).ThenBy(x => x.NumberInCrown, _comparer).ToList();

                            // The static ReverseSortedLogsList setting replaces that order with
                            // Priority, Crown ascending and NumberInCrown, so the host mark no
                            // longer takes part in the sort.
                            if (CNCExportSettings.ReverseSortedLogsList && !item.Logs.IsNullOrEmptyIList())
                            {
                                item.Logs = item.Logs.OrderBy(x => x.Priority, _comparer).ThenBy(x => x.Crown, _comparer).ThenBy(x => x.NumberInCrown, _comparer).ToList();
                            }
                        }
                    }
                }
                if (singleFile && LogsList.Count > 0)
                {
                    // Single file: Priority, Crown descending, then LenghtenedLenght with its
                    // default comparer; the reverse setting only turns Crown to ascending.
                    LogsList = LogsList.OrderBy(x => x.Priority, _comparer).ThenByDescending(x => x.Crown, _comparer).ThenBy(x => x.LenghtenedLenght).ToList();

                    if (CNCExportSettings.ReverseSortedLogsList && !LogsList.IsNullOrEmptyIList())
                    {
                        LogsList = LogsList.OrderBy(x => x.Priority, _comparer).ThenBy(x => x.Crown, _comparer).ThenBy(x => x.LenghtenedLenght).ToList();
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same validation as the wall variant, but the required fields are Pack, Priority, Crown,
        /// FM_SortMark and CrownName. In single-file mode the logs go to LogsList; otherwise they
        /// are grouped by Pack, and each group becomes one entry of LogsByPackDic.
        /// </summary>
        public bool CheckLogsForSortByPackParametersAndSort(bool singleFile)
        {
            if (WallsForExport != null && WallsForExport.Count > 0)
            {
                Dictionary<string, List<WallFrameElement>> tempDic = new Dictionary<string, List<WallFrameElement>>();
                foreach (CncUtils.WallPlusExport.CNCWallFrame item in WallsForExport)
                {
                    int logsCountBeforeRemove = item.Logs.Count;

                    // As in the wall variant, the list is pruned before false is returned and
                    // later walls are left unchecked.
                    item.Logs.RemoveAll(x => string.IsNullOrWhiteSpace(x.Pack) || string.IsNullOrWhiteSpace(x.Priority) || string.IsNullOrWhiteSpace(x.Crown) || string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.CrownName));

                    int logsCountAfterRemove = item.Logs.Count;
                    if (logsCountBeforeRemove != logsCountAfterRemove)
                    {
                        List<string> invalidParams = new List<string>();

                        invalidParams.Add("Pack\n");
                        invalidParams.Add("Priority\n");
                        invalidParams.Add("Crown\n");
                        invalidParams.Add("FM SortMark\n");
                        invalidParams.Add("Crown Name\n");

                        string parameters = string.Empty;
                        invalidParams.ForEach(x => { parameters += x; });

                        MessageBoxUtilities.ShowMessage(String.Format(Localization.GetString("messageWallLogsHaveEmptyParameters"), item.hostElement.Id.IntegerValue, parameters), MessageBoxIcon.Exclamation);
                        return false;
                    }
                    else
                    {
                        foreach (WallFrameElement log in item.Logs)
                        {
                            if (singleFile)
                            {
                                LogsList.Add(log);
                            }
                            else
                            {
                                // Grouping spans all walls, so logs of one pack from several walls
                                // end up in the same file.
                                if (!tempDic.ContainsKey(log.Pack))
                                {
                                    tempDic.Add(log.Pack, new List<WallFrameElement>());
                                }

                                tempDic[log.Pack].Add(log);
                            }
                        }
                    }
                }
                if (singleFile && LogsList.Count > 0)
                {
                    // Single file: Priority, Crown descending, then FM_SortMark with the default
                    // comparer; the reverse setting makes Crown ascending.
                    LogsList = LogsList.OrderBy(x => x.Priority, _comparer).ThenByDescending(x => x.Crown, _comparer).ThenBy(x => x.FM_SortMark).ToList();

                    if (CNCExportSettings.ReverseSortedLogsList && !LogsList.IsNullOrEmptyIList())
                    {
                        LogsList = LogsList.OrderBy(x => x.Priority, _comparer).ThenBy(x => x.Crown, _comparer).ThenBy(x => x.FM_SortMark).ToList();
                    }
                }
                else if (tempDic != null && tempDic.Count > 0)
                {
                    foreach (KeyValuePair<string, List<WallFrameElement>> item in tempDic)
                    {
                        if (item.Value != null && item.Value.Count > 0)
                        {
                            // Pack is equal within a group, so the effective order is Priority,
                            // Crown descending and FM_SortMark; the reverse setting makes Crown
                            // ascending.
                            List<WallFrameElement> tempList = item.Value.OrderBy(x => x.Pack, _comparer).ThenBy(x => x.Priority, _comparer).ThenByDescending(x => x.Crown, _comparer).ThenBy(x => x.FM_SortMark).ToList();

                            if (CNCExportSettings.ReverseSortedLogsList && !tempList.IsNullOrEmptyIList())
                            {
                                tempList = item.Value.OrderBy(x => x.Pack, _comparer).ThenBy(x => x.Priority, _comparer).ThenBy(x => x.Crown, _comparer).ThenBy(x => x.FM_SortMark).ToList();
                            }
                            // Add throws if a pack key is already present from an earlier call on
                            // this instance, and nothing here catches it.
                            LogsByPackDic.Add(item.Key, tempList);
                        }
                    }
                    // Keys use the default string order, so pack "10" comes before pack "2".
                    LogsByPackDic = LogsByPackDic.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a new list sorted by Priority, Crown and NumberInCrown with the alphanumeric
        /// comparer: Crown ascends for Length and descends for HeartShake or any other value. None
        /// returns null rather than the input list, and a null or empty input is returned
        /// unchanged.
        /// </summary>
        public List<WallFrameElement> SortLogsBySortingType(List<WallFrameElement> logs, LogsSortType sortType)
        {
            if (!logs.IsNullOrEmptyIList())
            {
                switch (sortType)
                {
                    case LogsSortType.Length:
                        return logs.OrderBy(x => x.Priority, _comparer).ThenBy(x => x.Crown,
                                            _comparer).ThenBy(x => x.NumberInCrown,
                                            _comparer).ToList();
                    case LogsSortType.None:
                        return null;
                    case LogsSortType.HeartShake:
                    default:
                        return logs.OrderBy(x => x.Priority, _comparer).ThenByDescending(x => x.Crown, _comparer).ThenBy(x => x.NumberInCrown, _comparer).ToList();
                }
            }
            return logs;
        }

        /// <summary>
        /// Writes the sorted logs as text and barcode files: one pair for all walls from LogsList,
        /// or one pair per wall from WallsForExport, so a CheckLogsForSortBy… method must run
        /// first. exportedFiles must not be null. If the solver path fails for any wall, the method
        /// returns at once, and paths already added stay in the list.
        /// </summary>
        public void ExportDataByWall(CNCExportSettings exportSettings, ref List<string> exportedFiles)
        {
            // Uses the Wall folder type, or reuses the session folder if it already exists;
            // nothing is written when creation fails.
            if (CreateDirectoryForExporting(ExportType.Wall))
            {
                if (exportSettings.SingleFile)
                {
                    // Single-file names reuse exportFolder, e.g. "House_Walls_<stamp>" + "_" + the
                    // localized logs word + ".txt".
                    string fileName = exportFolder + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                    string filePath = Path.Combine(DirectoryPath, fileName);

                    string barcodeFileName = exportFolder + "_" + Localization.GetString("globalConstantBarcode") + ".txt";
                    string barcodeFilePath = Path.Combine(DirectoryPath, barcodeFileName);

                    // OptimiseAndGroup sends the logs through the cutting-stock solver, whose
                    // bin-based lines and barcode file replace the direct writing below.
                    if (exportSettings.OptimiseAndGroup)
                    {
                        if (!GroupLogsForCuttingAndExportToFile(exportSettings, LogsList, filePath, barcodeFilePath))
                        {
                            return;
                        }
                    }
                    else
                    {
                        // A path that fails the length check skips the logs file without a
                        // message; the barcode file is still attempted with its own check.
                        if (filePath.CheckFilePathLength())
                        {
                            using (FileStream writeStream = new FileStream(filePath, FileMode.Create))
                            {
                                using (TextWriter _writer = new StreamWriter(writeStream))
                                {
                                    foreach (WallFrameElement wPE in LogsList)
                                    {
                                        if (wPE != null && !string.IsNullOrWhiteSpace(wPE.CommandsString))
                                        {
                                            // Each line holds CrownName, FM_SortMark and the
                                            // command string joined by commas, followed by the
                                            // reject size and six semicolons.
                                            string itemInfo = wPE.CrownName + "," + wPE.FM_SortMark + "," + wPE.CommandsString;

                                            // Reject = stock log − blade − cutting length,
                                            // converted to export units. Example: 6000 − 5 − 5200
                                            // = 795. A clearly negative result such as 6000 − 5 −
                                            // 6010 = −15 is written as 0, while values within
                                            // IsDoublesEqual tolerance of zero are kept as they
                                            // are.
                                            double rejectSize = exportSettings.LogLenght - exportSettings.SawBladeWidth - wPE.CuttingLenght;
                                            rejectSize = rejectSize.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument);
                                            if (rejectSize < 0 && !rejectSize.IsDoublesEqual(0))
                                            {
                                                rejectSize = 0;
                                            }
                                            itemInfo += rejectSize.ToStringWithZeroDecimals() + ";;;;;;";
                                            _writer.WriteLine(itemInfo);
                                        }
                                    }
                                }
                            }
                        }
                        // Barcode lines cover every log in the list, including those without
                        // commands, unlike the solver path.
                        CreateBarCodeFile(LogsList, barcodeFilePath);
                    }
                    // The path is reported only when the file really exists on disk.
                    if (File.Exists(filePath))
                    {
                        exportedFiles.Add(filePath);
                    }
                }
                else
                {
                    // Per-wall names use each entry's FM_SortMark, so entries with equal marks
                    // target the same paths, and FileMode.Create overwrites the earlier file.
                    foreach (CncUtils.WallPlusExport.CNCWallFrame wallsToExport in WallsForExport)
                    {
                        string exportName = Localization.GetString("globalConstantWall") + "_" + wallsToExport.FM_SortMark;

                        string fileName = exportName + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                        string filePath = Path.Combine(DirectoryPath, fileName);

                        string barcodeFileName = exportName + "_" + Localization.GetString("globalConstantBarcode") + ".txt";
                        string barcodeFilePath = Path.Combine(DirectoryPath, barcodeFileName);

                        // Same solver path as in single-file mode, applied to this wall's logs
                        // alone.
                        if (exportSettings.OptimiseAndGroup)
                        {
                            if (!GroupLogsForCuttingAndExportToFile(exportSettings, wallsToExport.Logs, filePath, barcodeFilePath))
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (filePath.CheckFilePathLength())
                            {
                                using (FileStream writeStream = new FileStream(filePath, FileMode.Create))
                                {
                                    using (TextWriter _writer = new StreamWriter(writeStream))
                                    {
                                        foreach (WallFrameElement wPE in wallsToExport.Logs)
                                        {
                                            if (wPE != null && !string.IsNullOrWhiteSpace(wPE.CommandsString))
                                            {
                                                string itemInfo = wPE.CrownName + "," + wPE.FM_SortMark + "," + wPE.CommandsString;

                                                double rejectSize = exportSettings.LogLenght - exportSettings.SawBladeWidth - wPE.CuttingLenght;
                                                rejectSize = rejectSize.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument);
                                                if (rejectSize < 0 && !rejectSize.IsDoublesEqual(0))
                                                {
                                                    rejectSize = 0;
                                                }
                                                itemInfo += rejectSize.ToStringWithZeroDecimals() + ";;;;;;";
                                                _writer.WriteLine(itemInfo);
                                            }
                                        }
                                    }
                                }
                            }

                            CreateBarCodeFile(wallsToExport.Logs.ToList(), barcodeFilePath);
                        }

                        if (File.Exists(filePath))
                        {
                            exportedFiles.Add(filePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of ExportDataByWall for packs: one pair of files from LogsList, or one pair
        /// per LogsByPackDic entry named from the pack key. It asks for the Packs folder type, but
        /// if a folder was already created in this session, that folder is reused under its
        /// original name.
        /// </summary>
        public void ExportDataByPack(CNCExportSettings exportSettings, ref List<string> exportedFiles)
        {
            if (CreateDirectoryForExporting(ExportType.Packs))
            {
                if (exportSettings.SingleFile)
                {
                    string fileName = exportFolder + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                    string filePath = Path.Combine(DirectoryPath, fileName);

                    string barcodeFileName = exportFolder + "_" + Localization.GetString("globalConstantBarcode") + ".txt";
                    string barcodeFilePath = Path.Combine(DirectoryPath, barcodeFileName);

                    if (exportSettings.OptimiseAndGroup)
                    {
                        if (!GroupLogsForCuttingAndExportToFile(exportSettings, LogsList, filePath, barcodeFilePath))
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (filePath.CheckFilePathLength())
                        {
                            using (FileStream writeStream = new FileStream(filePath, FileMode.Create))
                            {
                                using (TextWriter _writer = new StreamWriter(writeStream))
                                {
                                    foreach (WallFrameElement wPE in LogsList)
                                    {
                                        if (wPE != null && !string.IsNullOrWhiteSpace(wPE.CommandsString))
                                        {
                                            string itemInfo = wPE.CrownName + "," + wPE.FM_SortMark + "," + wPE.CommandsString;

                                            double rejectSize = exportSettings.LogLenght - exportSettings.SawBladeWidth - wPE.CuttingLenght;
                                            rejectSize = rejectSize.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument);
                                            if (rejectSize < 0 && !rejectSize.IsDoublesEqual(0))
                                            {
                                                rejectSize = 0;
                                            }
                                            itemInfo += rejectSize.ToStringWithZeroDecimals() + ";;;;;;";
                                            _writer.WriteLine(itemInfo);
                                        }
                                    }
                                }
                            }
                        }

                        CreateBarCodeFile(LogsList, barcodeFilePath);
                    }
                    if (File.Exists(filePath))
                    {
                        exportedFiles.Add(filePath);
                    }
                }
                else
                {
                    // Pack files follow the key order of LogsByPackDic, sorted by key when it is filled.
                    foreach (KeyValuePair<string, List<WallFrameElement>> packsToExport in LogsByPackDic)
                    {
                        // Example: pack "A3" gives the localized pack word + "_A3" as the stem of
                        // both file names.
                        string exportName = Localization.GetString("globalConstantPack") + "_" + packsToExport.Key;

                        string fileName = exportName + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                        string filePath = Path.Combine(DirectoryPath, fileName);

                        string barcodeFileName = exportName + "_" + Localization.GetString("globalConstantBarcode") + ".txt";
                        string barcodeFilePath = Path.Combine(DirectoryPath, barcodeFileName);

                        if (exportSettings.OptimiseAndGroup)
                        {
                            if (!GroupLogsForCuttingAndExportToFile(exportSettings, packsToExport.Value, filePath, barcodeFilePath))
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (filePath.CheckFilePathLength())
                            {
                                using (FileStream writeStream = new FileStream(filePath, FileMode.Create))
                                {
                                    using (TextWriter _writer = new StreamWriter(writeStream))
                                    {
                                        foreach (WallFrameElement wPE in packsToExport.Value)
                                        {
                                            if (!string.IsNullOrWhiteSpace(wPE.CommandsString))
                                            {
                                                string itemInfo = wPE.CrownName + "," + wPE.FM_SortMark + "," + wPE.CommandsString;

                                                double rejectSize = exportSettings.LogLenght - exportSettings.SawBladeWidth - wPE.CuttingLenght;
                                                rejectSize = rejectSize.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument);
                                                if (rejectSize < 0 && !rejectSize.IsDoublesEqual(0))
                                                {
                                                    rejectSize = 0;
                                                }
                                                itemInfo += rejectSize.ToStringWithZeroDecimals() + ";;;;;;";
                                                _writer.WriteLine(itemInfo);
                                            }
                                        }
                                    }
                                }
                            }

                            CreateBarCodeFile(packsToExport.Value, barcodeFilePath);
                        }
                        if (File.Exists(filePath))
                        {
                            exportedFiles.Add(filePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packs the logs into stock logs with the cutting-stock solver, one solver run per group,
        /// collects the resulting bins and writes them through ExportBinsToFile. Returns false for
        /// a blank path, an empty list, a group whose solution gives no ordered bins, or when no
        /// bins were produced at all. A group whose Solve returns nothing is skipped without
        /// failing.
        /// </summary>
        private bool GroupLogsForCuttingAndExportToFile(CNCExportSettings exportSettings, List<WallFrameElement> logs, string filePath, string barcodeFilePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath) && logs != null && logs.Count > 0)
            {
                List<Bin> cuttingList = new List<Bin>();
                // Groups are packed one at a time in ascending key order. The cutting list is
                // therefore ordered by group before ExportBinsToFile sorts the bins by smallest index.
                List<IGrouping<string, WallFrameElement>> byLenght = logs.GroupBy(lg => lg.Priority).OrderBy(priorityLogsGroup => priorityLogsGroup.Key).ToList();
                // Groups are keyed by Priority unless only pack sorting is chosen, in which case
                // the dummyString key is used.
                if (!exportSettings.SortByWall && exportSettings.SortByPack)
                {
                    byLenght = logs.GroupBy(lg => lg.dummyString).OrderBy(priorityLogsGroup => priorityLogsGroup.Key).ToList();
                }

                if (byLenght != null && byLenght.Count() > 0)
                {
                    // The stock length is the log length plus one saw blade width, and each item
                    // also carries one blade width. Because of that pad, n cuts on a log
                    // need only n-1 kerfs. For example, with a 6000 mm log and a 5 mm blade, the
                    // stock is 6005. Cuts of 2000, 2000 and 1990 become items of 2005 + 2005 +
                    // 1995 = 6005, so they fit exactly, and the real material used is 2000 + 2000
                    // + 1990 + 2×5 = 6000. Values are converted to the export unit and rounded to
                    // whole numbers before packing.
                    List<Stock> bins = new List<Stock>() { new Stock((exportSettings.LogLenght + exportSettings.SawBladeWidth).ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument).ZeroDecimals()) };
                    // SortedIndex records each log's position in the already sorted list; item
                    // indices and the final bin and item order come from it, so the earlier sort
                    // decides the cutting order.
                    int count = 0;
                    logs.ForEach(x => x.SortedIndex = count++);
                    foreach (IGrouping<string, WallFrameElement> lenghtItem in byLenght)
                    {
                        // Each group is solved separately, so logs from different groups never
                        // share a stock log.
                        if (lenghtItem != null && lenghtItem.Count() > 0)
                        {
                            // The sum uses the same padded, rounded lengths as the items built below,
                            // so it matches the total the solver packs.
                            double sum = lenghtItem.Sum(x => (x.memberLenght + exportSettings.SawBladeWidth).ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument).ZeroDecimals());
                            List<Item> items = new List<Item>();
                            // Each item carries its SortedIndex and its log, with the same padded,
                            // rounded length used in the sum.
                            lenghtItem.ToList().ForEach(x => items.Add(new Item(x.SortedIndex, x, (x.memberLenght + exportSettings.SawBladeWidth).ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument).ZeroDecimals())));

                            // The blade thickness handed to the solver is in the same rounded
                            // export units as the stock and item lengths.
                            CuttingStockSolver solver = new CuttingStockSolver(bins, items, sum, false);
                            solver.SawBladeThickness = exportSettings.SawBladeWidth.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument).ZeroDecimals();
                            Dictionary<string, List<Bin>> bsp = solver.Solve();

                            if (bsp != null && bsp.Count > 0)
                            {
                                // GetBinByPriority turns the solution dictionary into an ordered
                                // bin list; an empty result aborts the whole export for this file.
                                List<Bin> rowsByPriority = solver.GetBinByPriority(bsp);
                                if (rowsByPriority != null && rowsByPriority.Count > 0)
                                {
                                    cuttingList.AddRange(rowsByPriority);
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                if (cuttingList != null && cuttingList.Count > 0)
                {
                    // The blade width passed on is rounded export units, like the values used for
                    // packing.
                    return this.ExportBinsToFile(cuttingList, filePath, exportSettings.SawBladeWidth.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, _docHolder.CurrentProjectDocument).ZeroDecimals(), barcodeFilePath);
                }
            }
            return false;
        }

        private List<Bin> CleanOrderingForRows(List<Bin> groupedCuts)
        {
            List<Bin> result = new List<Bin>();
            foreach (Bin item in groupedCuts)
            {
                Bin b = OrderBinByCuts(item);
                result.Add(b);
            }
            return result;
        }

        /// <summary>
        /// Reorders a bin in place and returns it: the first item whose log has EndAorV moves to
        /// the end, then the first with StartAorV moves to the front. The start move runs second,
        /// so a log matching both ends up first. Bins with a single item are left alone.
        /// </summary>
        private static Bin OrderBinByCuts(Bin bin)
        {
            if (bin.ItemsAssigned.Count > 1)
            {
                if (bin.ItemsAssigned.Any(x => x.CNCELEMENT.EndAorV()))
                {
                    Item itemToMoveToEnd = bin.ItemsAssigned.Find(x => x.CNCELEMENT.EndAorV());
                    bin.ItemsAssigned.Remove(itemToMoveToEnd);
                    bin.ItemsAssigned.Add(itemToMoveToEnd);
                }
            }
            if (bin.ItemsAssigned.Count > 1)
            {
                if (bin.ItemsAssigned.Any(x => x.CNCELEMENT.StartAorV()))
                {
                    Item itemToMoveToStart = bin.ItemsAssigned.Find(x => x.CNCELEMENT.StartAorV());
                    bin.ItemsAssigned.Remove(itemToMoveToStart);
                    bin.ItemsAssigned.Insert(0, itemToMoveToStart);
                }
            }
            return bin;
        }

        /// <summary>
        /// Writes one line per bin: every assigned log that has commands, as CrownName, FM_SortMark
        /// and commands, then the bin's Reject less one blade width and six semicolons. Bins are
        /// ordered by their smallest item index and items by index before the start and end moves.
        /// Any exception gives false.
        /// </summary>
        private bool ExportBinsToFile(List<Bin> groupedCutting, string logsFilePath, double sawBladeWidth, string barcodeFilePath)
        {
            try
            {
                if (groupedCutting != null && groupedCutting.Count > 0)
                {
                    //Sorting bins
                    groupedCutting = groupedCutting.OrderBy(x => x.ItemsAssigned.Min(index => index.Index)).ToList();

                    // Collects only logs that have commands, in written order, so the barcode file
                    // matches the cutting lines.
                    List<WallFrameElement> logsForBarCode = new List<WallFrameElement>();

                    if (logsFilePath.CheckFilePathLength())
                    {
                        using (FileStream writeStream = new FileStream(logsFilePath, FileMode.Create))
                        {
                            using (TextWriter _writer = new StreamWriter(writeStream))
                            {
                                foreach (Bin item in groupedCutting)
                                {
                                    if (item.ItemsAssigned != null && item.ItemsAssigned.Count > 0)
                                    {
                                        // Items go back into sorted-list order before
                                        // OrderBinByCuts applies its start and end moves.
                                        item.ItemsAssigned = item.ItemsAssigned.OrderBy(x => x.Index).ToList();

                                        OrderBinByCuts(item);

                                        string exportedString = string.Empty;
                                        foreach (Item it in item.ItemsAssigned)
                                        {
                                            // A log without commands adds nothing to the line, but
                                            // the bin's reject value is still written.
                                            if (!string.IsNullOrWhiteSpace(it.CNCELEMENT.CommandsString))
                                            {
                                                logsForBarCode.Add(it.CNCELEMENT);
                                                exportedString += it.CNCELEMENT.CrownName + "," + it.CNCELEMENT.FM_SortMark + "," + it.CNCELEMENT.CommandsString;
                                            }
                                        }
                                        // Example with a blade width of 5: a bin with Reject 800
                                        // ends its line with "795" and six semicolons.
                                        exportedString += (item.Reject - sawBladeWidth).ToStringWithZeroDecimals() + ";;;;;;";
                                        if (!string.IsNullOrWhiteSpace(exportedString))
                                        {
                                            _writer.WriteLine(exportedString);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Runs even when the logs path failed its length check, since
                    // CreateBarCodeFile checks its own path.
                    this.CreateBarCodeFile(logsForBarCode, barcodeFilePath);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes one line per non-null log: FM_SortMark, the project information name, then the
        /// values from GetBeamB, GetBeamH and the STRUCTURAL_BEND_DIR_ANGLE parameter, each
        /// converted as a length to export units with no decimals, and finally Type_Specification,
        /// every field followed by a semicolon. Nothing is written for an empty list or a path that
        /// fails the length check; an existing file is overwritten.
        /// </summary>
        public void CreateBarCodeFile(List<WallFrameElement> logs, string barcodeFilePath)
        {
            if (logs != null && logs.Count > 0 && barcodeFilePath.CheckFilePathLength())
            {
                using (FileStream writeStream = new FileStream(barcodeFilePath, FileMode.Create))
                {
                    using (TextWriter _writer = new StreamWriter(writeStream))
                    {
                        foreach (WallFrameElement item in logs)
                        {
                            if (item != null)
                            {
                                string exportedString = item.FM_SortMark + ";" + this._docHolder.ProjectInformationName + ";";
                                double length = item.InstanceElement.GetBeamB();
                                double diameter = item.InstanceElement.GetBeamH();
                                double radius = item.InstanceElement.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
                                length = length.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, this._docHolder.CurrentProjectDocument);
                                exportedString += length.ToStringWithZeroDecimals() + ";";
                                diameter = diameter.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, this._docHolder.CurrentProjectDocument);
                                exportedString += diameter.ToStringWithZeroDecimals() + ";";
                                radius = radius.ConvertFromApiWithRounding(DutForExport, UnitType.UT_Length, this._docHolder.CurrentProjectDocument);
                                exportedString += radius.ToStringWithZeroDecimals() + ";";
                                exportedString += item.Type_Specification + ";";
                                _writer.WriteLine(exportedString);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
