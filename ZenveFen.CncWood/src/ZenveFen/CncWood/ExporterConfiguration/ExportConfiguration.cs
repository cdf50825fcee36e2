/*
 * Holds one named CNC export configuration and stores it as XML: the export folder, which Project
 * Information parameters to use, assembly station, frame element, detail, ordering, file naming
 * and cut naming settings. View models and the flags that depend on the saw type are marked
 * XmlIgnore, so they stay in memory only. Persist writes the instance into the repository folder.
 * DocH must point to the active Revit document before the project name and number can be read or
 * checked. The static ManageConfigBySaw overloads take a loaded configuration and force, reset or
 * fill in settings to match the current Core.SawType.
 */
using Ac.Mui;
using ZenveFen.CncUtils.ExportDestination.Model;
using ZenveFen.CncUtils.Model.FileNamimg;
using ZenveFen.CncWood.ExporterConfiguration.AssemblyStation;
using ZenveFen.CncWood.ExporterConfiguration.DetailsExport;
using ZenveFen.CncWood.ExporterConfiguration.ExportedFrameSetup;
using ZenveFen.CncWood.ExporterConfiguration.FileNamings;
using ZenveFen.CncWood.ExporterConfiguration.OrderFramesBy;
using ZenveFen.CncWood.ExporterConfiguration.ProjectInfo;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Base = ZenveFen.Revit.WPFStyles.Base;
using AdvancedConfigSelectionN = ZenveFen.CncWood.ExporterConfiguration.AdvancedSettingsSelection;
using ConfigElementMarking = ZenveFen.CncWood.ExporterConfiguration.ElementMarking;
using CutsNamingModels = ZenveFen.CncWood.ExporterConfiguration.CutsNaming;

namespace ZenveFen.CncWood.ExporterConfiguration
{
    /// <summary>
    /// Settings that feed the UI go through SetProperty from BindableBase, so bound views are
    /// notified. The GUID, name, predefined flag and file naming properties use plain setters and
    /// raise no notification.
    /// </summary>
    public class ExportConfiguration : Base.BindableBase
    {
        /// <summary>
        /// A fresh GUID is made for every new instance. When an instance is loaded from XML, the
        /// stored value replaces it through the public setter.
        /// </summary>
        private string _guid = Guid.NewGuid().ToString();
        /// <summary>
        /// Identifikátor
        /// </summary>
        public string GUID { get => _guid; set => _guid = value; }

        /// <summary>
        /// Persist uses this name as the file name when no explicit name is given.
        /// GetDirectoryByConfigName uses it with its spaces removed.
        /// </summary>
        private string _configurationName = "Default Configuration";
        /// <summary>
        /// Název konfigurace
        /// </summary>
        public string ConfigurationName { get => _configurationName; set => _configurationName = value; }
        /// <summary>
        /// Konfigurace exportu je předdefinovaná konfigurace z adresáře PredefinedConfig
        /// </summary>
		private bool _isPredefinedConfig;
        /// <summary>
        /// Konfigurace exportu je předdefinovaná konfigurace z adresáře PredefinedConfig
        /// </summary>
        public bool IsPredefinedConfig { get => _isPredefinedConfig; set => _isPredefinedConfig = value; }

        /// <summary>
        /// Kontejner dokumentu kurentní session
        /// </summary>
        [XmlIgnore]
        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// The field starts out non-null, but the getter below replaces whatever the field holds
        /// unless it has exactly one destination item.
        /// </summary>
        private CncExportDestinationConfiguration _exportPersistanceLocation = new CncExportDestinationConfiguration();
        /// <summary>
        /// Lokace pro export. Defaultně s nastavenou složkou z ApplicationData
        /// </summary>
        public CncExportDestinationConfiguration ExportPersistanceLocation
        {
            get
            {
                // Items?.Count is null when Items is null, and null != 1 is true. So a missing
                // list, an empty list or a list with two or more entries are all replaced by the
                // single default entry.
                if (_exportPersistanceLocation == null || _exportPersistanceLocation.Items?.Count != 1)
                {
                    // The field is assigned directly here instead of through SetProperty, so no
                    // change notification is raised when the default replaces the stored value.
                    _exportPersistanceLocation = new CncExportDestinationConfiguration()
                    {
                        Items = new List<Revit.FramingExtensions4D.Classes.Library.MultiSelectItemWithBrowseCommandModel>()
                    {
                        new Revit.FramingExtensions4D.Classes.Library.MultiSelectItemWithBrowseCommandModel()
                        {
                            // The default destination is the application data and tool folder,
                            // with an empty display name.
                            Item= AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(),
                            DisplayName = string.Empty
                        }
                    }
                    };
                }
                return _exportPersistanceLocation;
            }
            set => SetProperty(ref _exportPersistanceLocation, value);
        }

        /// <summary>
        /// Holds the chosen project name and object number parameters.
        /// AssignDefaultProjectInfoForConfigIfEmpty fills these when they are missing, and
        /// CheckIfProjectInformationAvailableAndParametersAreSetAndExist validates them.
        /// </summary>
        private ProjectInformation _projectInfo = new ProjectInformation();
        /// <summary>
        /// Označení programu CNC - Název a Číslo střediska. Ukládají se hodnoty z Project Info
        /// </summary>
        public ProjectInformation ProjectInfo { get => _projectInfo; set => SetProperty(ref _projectInfo, value); }

        private AssemblyStationConfiguration _assemblyStationConfig = new AssemblyStationConfiguration();
        /// <summary>
        /// Nastavení Assembly program
        /// </summary>
        public AssemblyStationConfiguration AssemblyStationConfig { get => _assemblyStationConfig; set => SetProperty(ref _assemblyStationConfig, value); }

        /// <summary>
        /// ManageConfigBySaw overwrites several values in this object (ExportLayers,
        /// ExportByNominalSize, ExportFlipped, panel contour options) depending on the saw type.
        /// </summary>
        private FrameElementsConfiguration _frameElementsConfig = new FrameElementsConfiguration();
        /// <summary>
        /// Nastavení exportu prvků
        /// </summary>
        public FrameElementsConfiguration FrameElementsConfig { get => _frameElementsConfig; set => SetProperty(ref _frameElementsConfig, value); }

        /// <summary>
        /// For CadwalkNew6, ManageConfigBySaw switches off wooden detail export in this object.
        /// </summary>
        private DetailExportSettings _detailsExportSetup = new DetailExportSettings();
        /// <summary>
        /// Nastavení exportu Detailů
        /// </summary>
        public DetailExportSettings DetailsExportSetup { get => _detailsExportSetup; set => SetProperty(ref _detailsExportSetup, value); }

        private FramesOrderBy _framesOrderingSetup = new FramesOrderBy();
        /// <summary>
        /// Nastavení řazení rámů
        /// </summary>
        public FramesOrderBy FramesOrderingSetup { get => _framesOrderingSetup; set => SetProperty(ref _framesOrderingSetup, value); }

        /// <summary>
        /// Editace v kombobxu pro členy rámů je viditelná
        /// </summary>
        [XmlIgnore]
        public bool MembersOrderingVisible => Core.SawType == CncType.GrandimatHSKDualFree;

        /// <summary>
        /// Uses the same FramesOrderBy model as frame ordering. MembersOrderingVisible shows its
        /// editor only for GrandimatHSKDualFree, but the value is still serialized for every saw
        /// type.
        /// </summary>
        private FramesOrderBy _membersOrderingSetup = new FramesOrderBy();
        /// <summary>
        /// Nastavení řazení prvků uvnitř rámu
        /// </summary>
        public FramesOrderBy MembersOrderingSetup { get => _membersOrderingSetup; set => SetProperty(ref _membersOrderingSetup, value); }

        public FileNaming FileNamingConfig { get; set; } = new FileNaming();

        /// <summary>
        /// The getter creates an empty configuration on first read whenever the field is null, for
        /// example after deserializing XML that lacks this element. Callers therefore never get
        /// null back.
        /// </summary>
        private FileNamingConfiguration _fileNamingConfigByParams = new FileNamingConfiguration();
        /// <summary>
        /// Konfigurace pro generování názvu export souboru z hodnot parametrů elementů
        /// </summary>
        public FileNamingConfiguration FileNamingConfigByParams
        {
            get
            {
                if (_fileNamingConfigByParams == null)
                {
                    _fileNamingConfigByParams = new FileNamingConfiguration();
                }
                return _fileNamingConfigByParams;
            }
            // A null may be assigned here, but the next read replaces it with a new instance.
            set => _fileNamingConfigByParams = value;
        }

        /// <summary>
        /// Nastavení pojmenování řezů
        /// </summary>
        public CutsNamingModels.CutTypesNaming CutsNaming { get; set; }

        /// <summary>
        /// Used only by the UI and not serialized. FileNamingVmVisible hides its editor for
        /// CadwalkNew6.
        /// </summary>
        private FileNamingViewModel _fileNamingVm;
        /// <summary>
        /// Nastaveni pojmenování exportových souborů. ViewModel. Pouze pro zobrazení v UI. Obsahuje CncHeaderConfig.FileNamingConfig
        /// </summary>
        [XmlIgnore]
        public FileNamingViewModel FileNamingVm { get => _fileNamingVm; set => SetProperty(ref _fileNamingVm, value); }

        /// <summary>
        /// Editace nastaveni pojmenování exportových souborů, obsahuje datové informace
        /// </summary>
        [XmlIgnore]
        public bool FileNamingVmVisible => Core.SawType != CncType.CadwalkNew6;

        /// <summary>
        /// This flag, the marking suffix and the part number flag are XmlIgnore. After loading they
        /// return to their initial values: true, "_" and true.
        /// </summary>
        private bool _includeCNCPartName = true;

        /// <summary>
        /// Zahrnout CNC Part Name do názvu export souboru
        /// </summary>
        [XmlIgnore]
        public bool IncludeCNCPartName { get => _includeCNCPartName; set => SetProperty(ref _includeCNCPartName, value); }

        private string _markingSufix = "_";
        /// <summary>
        /// Defaultní znak pro oddělení čísla prvku a vlastního názvu pro cad featury
        /// </summary>
        [XmlIgnore]
        public string MarkingSufix { get => _markingSufix; set => SetProperty(ref _markingSufix, value); }

        private bool _includeCNCPartNumber = true;

        /// <summary>
        /// Zahrnout CNC Part Number do názvu export souboru
        /// </summary>
        [XmlIgnore]
        public bool IncludeCNCPartNumber { get => _includeCNCPartNumber; set => SetProperty(ref _includeCNCPartNumber, value); }

        /// <summary>
        /// Název projektu pro export z Project Info
        /// </summary>
        public string ProjectNameValue => GetProjectNameValue();

        /// <summary>
        /// Číslo projektu pro export z Project Info
        /// </summary>
        public string ObjectNumberValue => GetObjectNumberValue();


        /// <summary>
        /// Automaticky přeskakovat označení prvků nedefinovaných v MEP Layers
        /// </summary>
        public bool AutomaticallySkipNotMarkedElements { get; set; }

        /// <summary>
        /// Automaticky přeskakovat prvky vyfiltrované v Element filteru
        /// </summary>
        public bool AutomaticallySkipFilteredOutElements { get; set; }

        /// <summary>
        /// Orientace označení elementu (viditelná pouze p̌i eb - cnclh16)
        /// </summary>
        [XmlIgnore]
        public bool MarkingOrientationByVisible => Core.SawType == CncType.Eurobyg;

        /// <summary>
        /// Seznam orientací označení
        /// </summary>
        [XmlIgnore]
        public List<MarkingOrientationType> AvailableMarkingOrientationTypes { get => new List<MarkingOrientationType>() { MarkingOrientationType.Element, MarkingOrientationType.Host }; }

        /// <summary>
        /// Defaults to Host. The selector offers only Element and Host, and
        /// MarkingOrientationByVisible shows it only for Eurobyg, but the chosen value is
        /// serialized for every saw type.
        /// </summary>
        private MarkingOrientationType _markingOrientationBy = MarkingOrientationType.Host;
        /// <summary>
        /// Orientace označení elementu (viditelná pouze p̌i eb - cnclh16)
        /// </summary>
        public MarkingOrientationType MarkingOrientationBy { get => _markingOrientationBy; set => SetProperty(ref _markingOrientationBy, value); }

        /// <summary>
        /// View model for mapping element markings. It is XmlIgnore and has no default, so it stays
        /// null until something assigns it.
        /// </summary>
        ConfigElementMarking.ElementMarkingConfigSelectionViewModel _elementMarkingVM;
        /// <summary>
        /// Nastavení mapování C6 a CNC
        /// </summary>
        [XmlIgnore]
        public ConfigElementMarking.ElementMarkingConfigSelectionViewModel ElementMarkingVM { get => _elementMarkingVM; set => SetProperty(ref _elementMarkingVM, value); }

        /// <summary>
        /// Pouze Pro GUID - Advanced Config konfigurace
        /// </summary>
        public AdvancedConfigSelectionN.AdvancedConfigSettings LinkedAdvancedConfig { get; set; }

        /// <summary>
        /// Pouze Pro GUID - Advanced Config konfigurace
        /// </summary>
        AdvancedConfigSelectionN.AdvancedConfigSelectionViewModel _advancedConfigSelectionVM;

        /// <summary>
        /// Nastavení Advanced konfigurace
        /// </summary>
        [XmlIgnore]
        public AdvancedConfigSelectionN.AdvancedConfigSelectionViewModel AdvancedConfigSelectionVM
        {
            get => _advancedConfigSelectionVM;
            set
            {
                // SetProperty only stores the value. Whatever LinkedAdvancedConfig holds is
                // serialized separately and is not changed here.
                SetProperty(ref _advancedConfigSelectionVM, value);
            }
        }

        public ExportConfiguration()
        {
        }

        public static ExportConfiguration Open(Autodesk.Revit.DB.Document doc)
        {
            return null;
        }

        #region Buildfire
        public void Save()
        {
        }

        #endregion

        /// <summary>
        /// Writes this instance as XML into the repository folder and creates the folder first if
        /// needed. With an empty or whitespace name and ConfigurationName "Default Configuration",
        /// the file is "Default Configuration.xml". With name "Shop", it is "Shop.xml". An existing
        /// file with the same name is overwritten by the serializer call.
        /// </summary>
        public void Persist(string name = "")
        {
            string directory = ExportConfigRepository.GetPath();
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            // The name argument only chooses the file name. ConfigurationName inside the written
            // XML stays unchanged.
            if (string.IsNullOrWhiteSpace(name))
            {
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(directory, this.ConfigurationName + ".xml"));
            }
            else
            {
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(directory, name + ".xml"));
            }
        }

        /// <summary>
        /// Zkontroluje zda jsou u dokumenty nastaveny jsou zobrazeny parametry Project Informations
        /// Zkontroluje zda a parametry Project Informations mají vyplněné hodnoty a pokud ne, zobrazi hlášku
        /// Hláška dále oznamuje že export bude vypočítán a bude se pokračovat
        /// </summary>
        public bool CheckIfProjectInformationAvailableAndParametersAreSetAndExist()
        {
            // Returns true only when Project Information exists, both parameters are selected,
            // both are found on the element and both hold non-blank text. Every other path shows a
            // message and returns false. Any exception, for example when DocH is null, is
            // swallowed and also returns false, with no message.
            try
            {
                if (DocH.Doc.ProjectInformation != null)
                {
                    // If either selection is null, no lookup is done and the generic "please
                    // select parameters" message is shown.
                    if (this.ProjectInfo.ProjectNameParameter != null && this.ProjectInfo.ObjectNumberParameter != null)
                    {
                        var projNameParam = ParameterInfoBase.GetParameter(DocH.Doc.ProjectInformation, this.ProjectInfo.ProjectNameParameter);
                        var objectNumber = ParameterInfoBase.GetParameter(DocH.Doc.ProjectInformation, this.ProjectInfo.ObjectNumberParameter);

                        // Both parameters must be found before values are compared. If either is
                        // missing, the else branch lists the missing ones instead.
                        if (projNameParam != null && objectNumber != null)
                        {
                            var projectNameValue = projNameParam.AsString();
                            var objectNumberValue = objectNumber.AsString();
                            if (!string.IsNullOrWhiteSpace(projectNameValue) && !string.IsNullOrWhiteSpace(objectNumberValue))
                            {
                                return true;
                            }
                            else
                            {
                                // Builds one message with an entry for each blank value, separated
                                // by a blank line, then adds the request to fill them in. If only
                                // the object number is blank, the text starts directly with its
                                // entry and has no leading separator.
                                string text = "";
                                if (string.IsNullOrWhiteSpace(projectNameValue))
                                    text += string.Format(Localization.GetString("messageParameterValueIsEmpty"), this.ProjectInfo.ProjectNameParameter.Name);
                                if (string.IsNullOrWhiteSpace(objectNumberValue))
                                {
                                    if (!string.IsNullOrWhiteSpace(text))
                                        text += Environment.NewLine + Environment.NewLine;

                                    text += string.Format(Localization.GetString("messageParameterValueIsEmpty"), this.ProjectInfo.ObjectNumberParameter.Name);
                                }
                                text += Environment.NewLine + Environment.NewLine + Localization.GetString("messagePleaseFillParameters");
                                // After the message the method continues to the final return
                                // false. The caller gets false even though the user was only
                                // informed.
                                MessageBoxUtilities.ShowMessage(text, MessageBoxIcon.Asterisk, true, false);
                            }
                        }
                        else
                        {
                            // Same pattern as above, but for parameters that are selected yet not
                            // present on Project Information. The closing message depends on
                            // whether the saw type is Accord.
                            string text = "";
                            if (projNameParam == null)
                                text += string.Format(Localization.GetString("messageParameterSetButNotFoundInProjectInformation"), this.ProjectInfo.ProjectNameParameter.Name);
                            if (objectNumber == null)
                            {
                                if (!string.IsNullOrWhiteSpace(text))
                                    text += Environment.NewLine + Environment.NewLine;
                                text += string.Format(Localization.GetString("messageParameterSetButNotFoundInProjectInformation"), this.ProjectInfo.ObjectNumberParameter.Name);
                            }
                            text += Environment.NewLine + Environment.NewLine + Localization.GetString(Core.SawType == CncType.Accord ? "messagePleaseSelectParameters" : "messagePleaseSelectParametersGeneral");
                            MessageBoxUtilities.ShowMessage(text, MessageBoxIcon.Asterisk, true, false);
                        }
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage(Localization.GetString(Core.SawType == CncType.Accord ? "messagePleaseSelectParameters" : "messagePleaseSelectParametersGeneral"), MessageBoxIcon.Asterisk, true, false);
                    }
                }
                else
                {
                    // Missing Project Information is the only case reported with an error icon.
                    // All other cases use the asterisk icon.
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageProjectInformationIsNotAvailable"), MessageBoxIcon.Error, true, false);
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Vrátil by cestu k configuraci podle názvu
        /// </summary>
        public string GetDirectoryByConfigName()
        {
            // Combines the repository path with ConfigurationName after removing all spaces, so
            // "Default Configuration" gives "DefaultConfiguration". Persist keeps the spaces in
            // its file names. If anything throws, for example a null ConfigurationName, the method
            // returns an empty string.
            try
            {
                return Path.Combine(ExportConfigRepository.GetPath(), this.ConfigurationName.Replace(" ", ""));
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Hodnota parametru Název
        /// </summary>
        private string GetProjectNameValue()
        {
            // Reads the selected project name parameter from the document's Project Information.
            // If the parameter is not found, or if DocH, its document or the selection throws
            // while being resolved, the method falls back to an empty string. ProjectNameValue
            // calls this on every read.
            try
            {
                var projNameParam = ParameterInfoBase.GetParameter(DocH.Doc.ProjectInformation, this.ProjectInfo.ProjectNameParameter);
                if (projNameParam != null)
                {
                    return projNameParam.AsString();
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Hodnota parametru Číslo
        /// </summary>
        private string GetObjectNumberValue()
        {
            // Same lookup as GetProjectNameValue, but for the object number parameter, with the
            // same empty-string fallback.
            try
            {
                var objectNumber = ParameterInfoBase.GetParameter(DocH.Doc.ProjectInformation, this.ProjectInfo.ObjectNumberParameter);
                if (objectNumber != null)
                {
                    return objectNumber.AsString();
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Adjusts a loaded configuration in place to the current Core.SawType and returns the same
        /// instance. The project info defaults are only filled when a document is attached. Apart
        /// from the DocH check, the rules below use config directly and expect it to be non-null.
        /// </summary>
        public static ExportConfiguration ManageConfigBySaw(ExportConfiguration config)
        {
            if (config?.DocH != null)
            {
                AssignDefaultProjectInfoForConfigIfEmpty(config);
            }
            // Accord, GrandimatHSKDualFree, Woodsoft, CadworkMulticam, Pitagoras and CadwalkNew6
            // always export main frame layers, whatever was stored.
            if (Core.SawType == CncType.Accord || Core.SawType == CncType.GrandimatHSKDualFree || Core.SawType == CncType.Woodsoft)
            {
                config.FrameElementsConfig.ExportLayers = ExporteLayersType.MainFrame;
            }
            else if (Core.SawType == CncType.CadworkMulticam || Core.SawType == CncType.Pitagoras)
            {
                config.FrameElementsConfig.ExportLayers = ExporteLayersType.MainFrame;
            }
            else if (Core.SawType == CncType.Eurobyg || Core.SawType == CncType.MultiCAM)
            {
                // Eurobyg and MultiCAM keep a stored MainFrame or CLTPanel choice. Any other layer
                // type is reset to MainFrame. Other saw types keep their stored value.
                if (!(config.FrameElementsConfig.ExportLayers == ExporteLayersType.MainFrame || config.FrameElementsConfig.ExportLayers == ExporteLayersType.CLTPanel))
                {
                    config.FrameElementsConfig.ExportLayers = ExporteLayersType.MainFrame;
                }
            }
            else if (Core.SawType == CncType.CadwalkNew6)
            {
                config.FrameElementsConfig.ExportLayers = ExporteLayersType.MainFrame;
                config.DetailsExportSetup.ExportWoodenDetails = false;
                // The getter already replaces null with a new instance, so this check only ever
                // sees a non-null value.
                if (config.FileNamingConfigByParams == null)
                {
                    config.FileNamingConfigByParams = new FileNamingConfiguration();
                }
            }

            //Common Rules
            if (Core.SawType != CncType.GrandimatHSKDualFree && Core.SawType != CncType.Eurobyg && Core.SawType != CncType.MultiCAM)
            {
                config.FrameElementsConfig.ExportByNominalSize = false;
            }

            // Eurobyg and CadworkMulticam need BTL cut namings. The defaults are built fresh on
            // each call and are used both to replace unusable namings and to fill in missing
            // codes.
            if (Core.SawType == CncType.Eurobyg || Core.SawType == CncType.CadworkMulticam)
            {
                var cutNamingsDefaultProvider = new CutTypeNamingsDefaultProviderBTL();
                var cutNamings = cutNamingsDefaultProvider.Provide();

                if (config.CutsNaming == null)
                {
                    config.CutsNaming = new CutsNamingModels.CutTypesNaming(cutNamings);
                }
                else
                {
                    // A CutsNaming object whose Namings list is null or empty is rebuilt from the
                    // defaults.
                    if (config.CutsNaming?.Namings.IsNullOrEmptyIList() ?? true)
                    {
                        config.CutsNaming = new CutsNamingModels.CutTypesNaming(cutNamings);
                    }
                    else
                    if (config.CutsNaming.Namings.IsNullOrEmptyIList() == false)
                    {
                        //pokud je existující kofigurace pojmenování řezů, není správná, tak ji přenastavíme na defaultn~hodnoty
                        if (config.CutsNaming.Namings.All(x => string.IsNullOrWhiteSpace(x.DefaultName)))
                        {
                            config.CutsNaming = new CutsNamingModels.CutTypesNaming(cutNamings);
                        }
                    }
                }

                try
                {
                    //doplnujeme řezy ktory usme mohli přidat do Eurobyg připadně MultiCAM exportu v novější verzi programu
                    if (cutNamings.Count != config.CutsNaming.Namings.Count)
                    {
                        foreach (var naming in cutNamings)
                        {
                            if (!config.CutsNaming.Namings.Any(n => n.Code == naming.Code))
                            {
                                config.CutsNaming.Namings.Add(naming);
                            }
                        }
                    }
                }
                catch { }
            }


            // Flipped export is allowed only for CadworkJSON and Pitagoras. Every other saw type
            // has it forced off, so a stored true is lost on the next call.
            if (Core.SawType != CncType.CadworkJSON && Core.SawType != CncType.Pitagoras)
            {
                config.FrameElementsConfig.ExportFlipped = false;
            }

            // Pitagoras always has panel contour analysis for cuts and contour trimming switched
            // off.
            if (Core.SawType == CncType.Pitagoras)
            {
                config.FrameElementsConfig.AnalysePanelContourForCuts = false;
                config.FrameElementsConfig.TrimPanelContour = false;
            }

            return config;
        }

        /// <summary>
        /// Fills in the project name and object number selections only where they are null, and
        /// never overwrites a user's choice. The available parameters are loaded from the document
        /// first, but only when at least one selection is missing. Each default is looked up by a
        /// fixed built-in parameter id. Any failure, including a missing DocH, is swallowed and
        /// leaves the configuration as it was.
        /// </summary>
        public static void AssignDefaultProjectInfoForConfigIfEmpty(ExportConfiguration config)
        {
            try
            {
                if (config?.DocH?.Doc.ProjectInformation != null)
                {
                    // When both selections are already set, AvailableParameters is not refreshed
                    // here, so the Find calls below are skipped for both.
                    if (config.ProjectInfo.ProjectNameParameter == null || config.ProjectInfo.ObjectNumberParameter == null)
                    {
                        config.ProjectInfo.FillAvailableParametersFromProjectInfo(config.DocH.Doc);
                    }

                    if (config.ProjectInfo.ProjectNameParameter == null)
                        config.ProjectInfo.ProjectNameParameter = config.ProjectInfo.AvailableParameters.Find(pi => (int)pi.BuiltinParam == -1006317);

                    if (config.ProjectInfo.ObjectNumberParameter == null)
                        config.ProjectInfo.ObjectNumberParameter = config.ProjectInfo.AvailableParameters.Find(pi => (int)pi.BuiltinParam == -1006316);
                }
            }
            catch { }
        }

        /// <summary>
        /// Overload for the advanced settings view model. For any saw type other than CadworkJSON,
        /// pads nailing is switched off when the main frame pad settings exist. Null parts are
        /// skipped, exceptions are swallowed, and the same instance is returned.
        /// </summary>
        public static AdvancedConfigVM ManageConfigBySaw(AdvancedConfigVM config)
        {
            try
            {
                if (Core.SawType != CncType.CadworkJSON)
                {
                    if (config?.MainFrameConfig?.PadsNailingSettings != null)
                    {
                        config.MainFrameConfig.PadsNailingSettings.PerformPadsNailing = false;
                    }
                }
            }
            catch { }
            return config;
        }
    }
}
