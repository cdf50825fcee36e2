/*
 * Code-behind for a WPF window that edits framing settings for Revit frame hosts. An Init overload
 * stores the Revit Document and the beam-type caches, builds a DefaultFrameInfoWPF for the item
 * being edited, and makes its TreeTabs the DataContext. Selecting a tree node in listBox then
 * fills tc with that node's tabs. cbConfigs_SelectionChanged and BindConfigurationToView rebuild
 * WPF for a chosen FrameConfigurationInfo, and BindCurrentConfig does the same for opening,
 * joined-opening and details configurations. Save, Save As, Rename, Delete, OK and closing write
 * configuration folders, repository entries, marks, default names and column sizes. The window
 * also draws HelixToolkit box previews of header and sill layouts and swaps preview bitmaps taken
 * from the resource manager.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Ac.Gui.Controls;
using ZenveFen.CollectionExtensions;
using Ac.Mui;
using ZenveFen.CommonControls.Filtering;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.Revit.Extentions.Common.Controls;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions.EnumerationExtension;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.Forms.VM;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using ZenveFen.Revit.FramingExtensions4D.Properties;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Utilities;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Common.UI;
using ZenveFen.ElementUtils;
using Binding = System.Windows.Data.Binding;
using Brushes = System.Windows.Media.Brushes;
using Control = System.Windows.Controls.Control;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridRow = System.Windows.Controls.DataGridRow;
using Image = System.Drawing.Image;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;
using Mui = Ac.Mui;
using Size = System.Windows.Size;
using TextBox = System.Windows.Controls.TextBox;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow : INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        /// <summary>
        /// Localized caption for non-structural frame hosts, read through FramingLocalizationUtils.
        /// NonBearingWallsCaption is built on top of it, and the CurrentConfiguration setter raises
        /// change notices for both.
        /// </summary>
        public string NonBearingWallsCaptionPartial
        {
            get { return FramingLocalizationUtils.GetString("globalCaptionNonStructuralFrameHosts", ""); }
        }
        /// <summary>
        /// Joins the partial caption, a period and the width label from GetWidthCaption, and ends
        /// with a colon, giving "&lt;non-structural caption&gt;. &lt;width label&gt;:". Both the
        /// CurrentRanges setter and the CurrentConfiguration setter raise its change notice, so
        /// bound labels re-read it when the ranges or the configuration change.
        /// </summary>
        public string NonBearingWallsCaption
        {
            get
            {
                var widthText = GetWidthCaption();
                return NonBearingWallsCaptionPartial + ". " + widthText + ":";
            }
        }

        /// <summary>
        /// Chooses between two localized labels. The openings-width label is the default. The
        /// join-width label is used only when currentRanges is set and its NonBearingWalls side
        /// carries a join type that IsValidOpeningJoinType accepts. The same check, on the
        /// NonBearingWalls side, serves both wall captions, so they always show the same label.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetWidthCaption()
        {
            var widthText = Mui.Localization.GetString("globalCaptionWidthOfOpenings");
            // currentRanges stays null until InitRanges picks a ranges set for a window, door,
            // opening or join tag, so until then the default label is shown.
            if (currentRanges != null && OpeningOpeningJoinTypeUtils.IsValidOpeningJoinType(currentRanges.NonBearingWalls.OpeningToOpeningJoinType))
            {
                widthText = Mui.Localization.GetString("globalCaptionWidthOfJoin");
            }
            return widthText;
        }

        /// <summary>
        /// Same shape as NonBearingWallsCaption but uses the structural-hosts caption; the
        /// CurrentRanges setter raises its change notice.
        /// </summary>
        public string BearingWallsCaption
        {
            get
            {
                var widthText = GetWidthCaption();
                return FramingLocalizationUtils.GetString("globalCaptionStructuralFrameHosts", "") + ". " + widthText + ":";
            }
        }

        private bool _setDimensioningConfigsForAllFromFirst;
        /// <summary>
        /// Setting true takes the first assembly view that creates a view or free view and is
        /// dimensionable. Its dimensioning template GUID is copied into every other matching view,
        /// and PreviewAssemblyConfig then refreshes the preview. Setting false copies nothing.
        /// Because of the empty catch, the change notice is raised in every case, even when the
        /// copy throws.
        /// </summary>
        public bool SetDimensioningConfigsForAllFromFirst
        {
            get { return _setDimensioningConfigsForAllFromFirst; }
            set
            {
                try
                {
                    if (value)
                    {
                        // First throws when no view matches; the catch below then ends the action
                        // with nothing copied.
                        var assemblyViewConfigItem = ConfigManager.ASSEMBLY_VIEWS.First(x =>
                            x.IsCreateViewOrCreateFreeView() && x.IsViewDimensionable()
                            );
                        if (assemblyViewConfigItem != null)
                        {
                            foreach (var item in ConfigManager.ASSEMBLY_VIEWS)
                            {
                                if (item.IsCreateViewOrCreateFreeView()
                                    && item.IsViewDimensionable())
                                {
                                    // Only the inner GUID value is assigned, so each view keeps
                                    // its own DimensioningTemplate object. Example: if
                                    // dimensionable views A (first match), B and C exist, B and C
                                    // receive A's GUID, and A is assigned its own value.
                                    item.DimensioningTemplate.DimensioningGUID.GUID =
                                        assemblyViewConfigItem.DimensioningTemplate.DimensioningGUID.GUID;
                                }
                            }

                            PreviewAssemblyConfig();
                        }
                    }
                }
                catch { }
                OnPropertyChanged("SetDimensioningConfigsForAllFromFirst");
            }
        }

        private WPF_DOC_HACk _RDOC = null;
        /// <summary>
        /// Holds the project document. InitDocument builds a new one whenever a document is stored,
        /// and btSave_Click reads RDOC.ProjectDocument when refreshing tool settings and loading
        /// saved configurations.
        /// </summary>
        public WPF_DOC_HACk RDOC
        {
            get { return this._RDOC; }
            set { this._RDOC = value; }
        }

        private ConfigManagerWithCommands _configManager = null;

        /// <summary>
        /// Created by the two Init overloads that take an AssemblyViewConfigVisibility, or assigned
        /// through this setter. While it is null, buttonOK_Click persists WPF directly and
        /// PreviewAssemblyConfig returns false.
        /// </summary>
        public ConfigManagerWithCommands ConfigManager
        {
            get { return this._configManager; }
            set { this._configManager = value; }
        }

        /// <summary>
        /// Host type given to the constructor and forwarded into every DefaultFrameInfoWPF this
        /// window builds.
        /// </summary>
        private FrameHostType _ft;

        /// <summary>
        /// Builds the title as the component display name, ". " and the title. For a frame it
        /// appends, in order: the host type's manufacturer parameter, the main layer function, the
        /// configuration type description with its initial configuration name, and, for a named
        /// opening, its module type and configuration name. Example: title "Wall", manufacturer
        /// "M", layer function F and configuration "Std" give "&lt;component&gt;. Wall. M. Layer:
        /// F. Framing Configuration: &lt;type&gt;: Std".
        /// </summary>
        public void SetTitle(string title, Document doc = null, TotalFrame frame = null, FrameOpening opening = null)
        {
            if (frame != null)
            {
                try
                {
                    var host = frame.CommonWallFrameInfo.GetFrameHost(doc);
                    if (host != null)
                    {
                        var ht1 = ZenveFen.ElementUtils.HostObjectUtilities.GetHostObjectType(host.ParentHost);
                        if (ht1 != null)
                        {
                            var hostComment = ht1.GetParameterValueString(BuiltInParameter.ALL_MODEL_MANUFACTURER);
                            if (!string.IsNullOrWhiteSpace(hostComment))
                            {
                                // Frame parts are appended one by one, so if a later step throws,
                                // the parts already added stay in the title.
                                title += ". " + hostComment;
                            }
                        }
                    }
                    if (frame.LayerInfo != null && frame.LayerInfo.MainLayer != null && frame.LayerInfo.MainLayer.Layer !=
                        null)
                    {
                        // The separator is added only when the title already has text, so an empty
                        // title starts directly with "Layer: ".
                        if (!string.IsNullOrWhiteSpace(title))
                        {
                            title += ". ";
                        }
                        title = title + "Layer: " + frame.LayerInfo.MainLayer.Layer.Function.ToString();
                    }

                    var configExtens = ". Framing Configuration: " + EnumHellper.GetDescription(frame.GetConfigurationType());
                    configExtens = configExtens + ": " + frame.CommonWallFrameInfo.InitialConfigurationName;


                    // Opening details are added only for an opening with a non-blank configuration
                    // name. The module type lookup uses the stored _doc, not the doc argument.
                    if (opening != null && !string.IsNullOrWhiteSpace(opening.InitialConfigurationName))
                    {
                        configExtens += ". " +
                                        OpeningsFmModuleWriter.GetSingleOpeningFmModuleType(opening, _doc) +
                                        " Configuration: " + opening.InitialConfigurationName;
                    }

                    title += configExtens;


                }
                catch { }
            }

            // This runs outside the try, so the title is set even when frame is null or reading
            // the frame details fails.
            Title = ConfigAppDomain.GetComponentDisplayName() + ". " + title;
        }


        FrameConfigurationInfo _currentConfiguration;
        /// <summary>
        /// The framing configuration being edited. It is set by BindConfigurationToView and by the
        /// first-selection path of cbConfigs_SelectionChanged, and InitRanges and the nogging add
        /// and delete handlers read it.
        /// </summary>
        public FrameConfigurationInfo CurrentConfiguration
        {
            get { return _currentConfiguration; }
            set
            {
                _currentConfiguration = value;
                OnPropertyChanged("CurrentConfiguration");
                OnPropertyChanged("NonBearingWallsCaption");
                OnPropertyChanged("NonBearingWallsCaptionPartial");
            }
        }

        /// <summary>
        /// Visuals shown in the 3D preview. The combo handlers assign a whole new collection, so
        /// this setter's change notice makes bindings pick up the new scene.
        /// </summary>
        public ObservableCollection<Visual3D> Configuration3D
        {
            get { return _Configuration3D; }
            set
            {
                _Configuration3D = value;
                OnPropertyChanged("Configuration3D");
            }
        }

        public ModelVisual3D Model3D
        {
            get { return _model3D; }
            set
            {
                _model3D = value;
                OnPropertyChanged("Model3D");
            }
        }

        /// <summary>
        /// Loaded lazily on first read from the resource named by _defaultImageName. The
        /// System.Drawing image is saved as PNG into a MemoryStream, and ImageSourceConverter turns
        /// that stream into a WPF ImageSource. If the resource is missing, null is returned and the
        /// load is tried again on the next read. Assigning through the property raises the change
        /// notice from inside the getter.
        /// </summary>
        public ImageSource ImageFromForm
        {
            get
            {
                if (_imageFromForm == null)
                {
                    var rm = Properties.Resources.ResourceManager;
                    var imageObject = (Image)rm.GetObject(_defaultImageName);
                    if (imageObject != null)
                    {
                        Stream ms = new MemoryStream();
                        imageObject.Save(ms, ImageFormat.Png);
                        ImageFromForm = new ImageSourceConverter().ConvertFrom(ms) as ImageSource;
                    }
                }

                return _imageFromForm;
            }
            set
            {
                _imageFromForm = value;
                OnPropertyChanged("ImageFromForm");
            }
        }

        ImageSource _imageFromForm;

        bool imageTypePreviewVisible = false;
        /// <summary>
        /// Cleared at each tab switch by TabSelectionChanged. It is set again only for a nogging
        /// tab whose "ruleParG" parameter exists and is visible.
        /// </summary>
        public bool ImageTypePreviewVisible
        {
            get { return imageTypePreviewVisible; }
            set { imageTypePreviewVisible = value; OnPropertyChanged("ImageTypePreviewVisible"); }
        }

        /// <summary>
        /// Same lazy PNG round trip as ImageFromForm from the same default resource, kept in its
        /// own field so the type preview and the main preview can show different images.
        /// </summary>
        public ImageSource ImageTypePreview
        {
            get
            {
                if (_imageTypePreview == null)
                {
                    var rm = Properties.Resources.ResourceManager;
                    var imageObject = (Image)rm.GetObject(_defaultImageName);
                    if (imageObject != null)
                    {
                        Stream ms = new MemoryStream();
                        imageObject.Save(ms, ImageFormat.Png);
                        ImageTypePreview = new ImageSourceConverter().ConvertFrom(ms) as ImageSource;
                    }
                }

                return _imageTypePreview;
            }
            set
            {
                _imageTypePreview = value;
                OnPropertyChanged("ImageTypePreview");
            }
        }

        ImageSource _imageTypePreview;

        /// <summary>
        /// Mark settings for the current configuration type. The frame-based Init overloads replace
        /// the field's Wood default with MarkConfig.GetConfig for the frame's type, and
        /// CreateMarkTab copies its stud mark parameters into MARKS.
        /// </summary>
        public MarkConfig MarkConf
        {
            get { return _markConf; }
            set { _markConf = value; }
        }

        /// <summary>
        /// Replaced by PreviewAssemblyConfig. This setter raises no change notice, so
        /// PreviewAssemblyConfig writes the field and raises the notice itself.
        /// </summary>
        public AssemblyViewSheetConfigItemVM AssembySheetConfigItemVM
        {
            get { return _assembySheetConfigItemVM; }
            set { _assembySheetConfigItemVM = value; }
        }

        AssemblyViewSheetConfigItemVM _assembySheetConfigItemVM;

        /// <summary>
        /// Project document stored by InitDocument; the persist, delete, pick and preview code all
        /// read it.
        /// </summary>
        Document _doc;

        /// <summary>
        /// Copies the event to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Central view model for the current edit; each Init overload and bind method replaces it.
        /// Its setter raises the notice for UpdateDetailsWithFrameUpdate, which reads WPF's details
        /// configuration. It raises none for WPF itself, so callers reassign DataContext
        /// themselves.
        /// </summary>
        public DefaultFrameInfoWPF WPF
        {
            get { return _WPF; }
            set
            {
                _WPF = value;
                OnPropertyChanged("UpdateDetailsWithFrameUpdate");
            }
        }

        /// <summary>
        /// Reads false when WPF or its details configuration is missing. Setting it writes into the
        /// details configuration and then informs the controller, but only when that controller is
        /// a DetailsMultiConfigController. The setter dereferences _WPF and DetailsConfiguration
        /// without checks, so both must exist before it is set.
        /// </summary>
        public bool UpdateDetailsWithFrameUpdate
        {
            get
            {
                return _WPF != null && _WPF.DetailsConfiguration != null && _WPF.DetailsConfiguration.UpdateDetailsWithFrameUpdate;
            }
            set
            {
                _WPF.DetailsConfiguration.UpdateDetailsWithFrameUpdate = value;
                var configController = ConfigController as DetailsMultiConfigController;
                if (configController != null)
                {
                    configController.UpdateDetailsWithFrameUpdateChanged(value);
                }
            }
        }

        DefaultFrameInfoWPF _WPF;

        /// <summary>
        /// Visibility settings for assembly-view mode. ListBox_SelectionChanged and
        /// CreateAssemblyViewsTab compare its ToolName with "SmartAssemblies" and "truss" to choose
        /// tabs, and the field starts with a default instance.
        /// </summary>
        public AssemblyViewConfigVisibility AssemblyViewVisibilityConf
        {
            get { return _assemblyViewVisibilityConf; }
            set { _assemblyViewVisibilityConf = value; }
        }

        /// <summary>
        /// Loaded from "WorkshopColumnSizes.xml" when the window is constructed and written back to
        /// the same file when the window closes.
        /// </summary>
        public ColumnSizePeristance ColumnSizes { get { return _ColumnSizes; } set { _ColumnSizes = value; } }


        /// <summary>
        /// Assembly-view entry point that starts from a configuration name. The
        /// ConfigManagerWithCommands is created before the shared Init runs, so Init finds a
        /// manager and runs the assembly preview.
        /// </summary>
        public void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc, string currentConfigurationName)
        {

            _configManager = new ConfigManagerWithCommands(this, doc, currentConfigurationName);
            Init(assemblyViewVisibilityConf, doc);
        }

        /// <summary>
        /// Same as the name-based overload but starts from an AssemblyViewInstanceConfig.
        /// Afterwards the four assembly configuration buttons (save, save as, delete, rename) are
        /// set to Hidden.
        /// </summary>
        public void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc, AssemblyViewInstanceConfig currentConfiguration)
        {
            _configManager = new ConfigManagerWithCommands(this, doc, currentConfiguration);
            Init(assemblyViewVisibilityConf, doc);
            SetButtonsVisibility(Visibility.Hidden);
        }

        /// <summary>
        /// Hidden keeps the buttons' layout space; HideConfigurationButtons uses Collapsed instead.
        /// </summary>
        private void SetButtonsVisibility(Visibility visibility)
        {
            btSaveA.Visibility = visibility;
            btSaveAsA.Visibility = visibility;
            btDeleteA.Visibility = visibility;
            btRenameA.Visibility = visibility;
        }

        /// <summary>
        /// Shared assembly-view setup, whose order matters. The manager first receives the
        /// visibility flags and runs a preview. Then the document is stored, a DefaultFrameInfoWPF
        /// is built, its TreeTabs becomes the DataContext, the first tree item is selected, and the
        /// preview runs again. The first preview therefore builds its sheet view model with
        /// whatever _doc held before; the second rebuilds it with the new document.
        /// </summary>
        private void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc)
        {

            if (_configManager != null)
            {

                _configManager.ShowDimensionigWindow = assemblyViewVisibilityConf.ShowDimensionigWindow;
                if (assemblyViewVisibilityConf.MultiConfigurationVisible)
                {
                    assViewConfigBorder.Visibility = Visibility.Visible;
                    _configManager.IsSmartAssemblies = true;
                }
                // IsSmartAssemblies ends up true only when ToolName is exactly "SmartAssemblies"
                // (the comparison is case-sensitive). buttonOK_Click uses this flag to choose the
                // validated save path.
                _configManager.IsSmartAssemblies = assemblyViewVisibilityConf.ToolName == "SmartAssemblies";
                PreviewAssemblyConfig();

            }
            AssemblyViewVisibilityConf = assemblyViewVisibilityConf;
            InitDocument(doc);

            WPF = new DefaultFrameInfoWPF(false, doc, _ft);

            DataContext = WPF.TreeTabs;
            // Selects the first tree node so a tab set is chosen as soon as the window opens.
            listBox.SelectedIndex = 0;
            if (_configManager != null)
            {
                if (assemblyViewVisibilityConf.MultiConfigurationVisible)
                {
                    assViewConfigBorder.Visibility = Visibility.Visible;
                }

                PreviewAssemblyConfig();
            }
        }

        /// <summary>
        /// WPF must already exist, since the new join controller is handed to WPF.OpeningConfigOrJoinedOpeningConfigController. Passing
        /// _globalDetails back in keeps the current details cache.
        /// </summary>
        public void InitWindowWindowJoin(FrameConfigurationData confData, Document doc, BeamTypesCahce beamCache, string activateConfguration, StructuralMaterialType mt, IBindCondigurationToFramingWindow bindConfigImplementation)
        {
            // Only the document and the beam cache change here; _globalDetails is passed back in
            // as it is.
            InitDocumentAndBeams(doc, beamCache, _globalDetails);
            // The join manager receives _globalBeams, which was set from beamCache on the previous
            // line, together with the caller's bind implementation, and is then shared with WPF.
            OpeningConfigOrJoinedOpeningConfigController = new JoinedOpeningConfigManager(confData, this, doc, activateConfguration, mt, _globalBeams, bindConfigImplementation);
            WPF.OpeningConfigOrJoinedOpeningConfigController = OpeningConfigOrJoinedOpeningConfigController;
        }

        /// <summary>
        /// Stores the document, rebuilding RDOC, and both caches. Callers that pass _globalDetails
        /// leave the details cache unchanged.
        /// </summary>
        public void InitDocumentAndBeams(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            InitDocument(doc);
            _globalBeams = beamCache;
            _globalDetails = globalDetails;
        }

        /// <summary>
        /// Sets _doc and a new RDOC wrapping the same document, so after this call
        /// RDOC.ProjectDocument and _doc refer to the same Document.
        /// </summary>
        private void InitDocument(Document doc)
        {
            _doc = doc;
            RDOC = new WPF_DOC_HACk { ProjectDocument = doc };
        }
        private BeamTypesCahce _globalBeams;
        private BeamTypesCahce _globalDetails;

        /// <summary>
        /// Configuration-editor entry point. The first grid column is set to 230. initDetails
        /// chooses the controller: a DetailsMultiConfigController backed by the details repository
        /// and the last-used-name callback, or a MultiConfigController. Both get the config combo
        /// and the four buttons, and take _RefreshControls by ref, which lets the constructor write
        /// the window's field directly before it is passed to each DefaultFrameInfoWPF.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, bool initDetails = false, FrameDetailsConfigurationRepository detailsRepository = null, Func<string> getLastusedConfigurationName = null)
        {
            InitDocumentAndBeams(doc, beamCache, globalDetails);

            grid.ColumnDefinitions[0].Width = new GridLength(230);
            if (initDetails)
            {
                _ConfigController = new DetailsMultiConfigController(this, detailsRepository, getLastusedConfigurationName, doc, cbConfigs, btSave, btSaveAs, btRename,
                btDelete, beamCache, globalDetails, ref _RefreshControls);

            }
            else
            {
                _ConfigController = new MultiConfigController(doc, this.cbConfigs, this.btSave, this.btSaveAs, this.btRename,
                this.btDelete, beamCache, globalDetails, ref this._RefreshControls);
            }

            // In this mode OK is captioned Save and Cancel is captioned Close.
            this.buttonOk.Content = Mui.Localization.GetString("globalCaptionSave");
            this.buttonCancel.Content = Mui.Localization.GetString("globalCaptionClose");

            this.labelMaterialType.Content = Mui.Localization.GetString("globalCaptionMaterial") + ": ";
            this.labelConfigType.Content = Mui.Localization.GetString("labelConfigurationType");
            this.labelConfiguration1.Content = Mui.Localization.GetString("globalCaptionConfigurationName");
            // Applies the current material to an opening controller if one is set; it does nothing
            // while WPF or OpeningConfigOrJoinedOpeningConfigController is missing.
            CbMaterialType_OnSelectionChanged(null, null);
        }

        /// <summary>
        /// Returns null whenever the controller is not a DetailsMultiConfigController: the as-cast
        /// yields null, the call throws, and the catch falls through to the null return.
        /// </summary>
        public FrameDetailsConfiguration GetCurrentlySelectedConfiguration()
        {
            try
            {

                return (_ConfigController as DetailsMultiConfigController).GetCurrentlySelectedConfiguration();
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Frame edit. Mark settings follow the frame's configuration type, WPF is built for the
        /// frame in the given mode with both caches, and TreeTabs becomes the DataContext before
        /// the first tree node is selected.
        /// </summary>
        public void Init(TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            _markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType());
            InitDocumentAndBeams(doc, beamCache, globalDetails);

            WPF = new DefaultFrameInfoWPF(totalWallFrame, doc, mode, beamCache, globalDetails, this, _ft);

            DataContext = WPF.TreeTabs;
            listBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Kept so BindCurrentConfig can pass it to OpenningConfigurationChanged listeners.
        /// </summary>
        public FrameConfigurationData OpeningConfData;
        /// <summary>
        /// Block of the configuration's default vertical studs, or null when config or its stud
        /// info is missing.
        /// </summary>
        public CustomConnectionBase StudBlock;
        /// <summary>
        /// WPF must already exist, since the opening controller is handed to WPF.OpeningConfigOrJoinedOpeningConfigController.
        /// </summary>
        public void Init(FrameConfigurationData confData, FrameConfigurationInfo config, Document doc, BeamTypesCahce beamCache, string activateConfguration, StructuralMaterialType mt)
        {
            OpeningConfData = confData;
            StudBlock = config?.DefaultVerticalStudsInfo?.Block;
            // _globalDetails is passed back in, so only the document and the beam cache change.
            InitDocumentAndBeams(doc, beamCache, _globalDetails);

            // The opening manager receives the configuration, the name to activate, the material
            // type and the current beam cache.
            OpeningConfigOrJoinedOpeningConfigController = new FrameInfoOpeningConfigManager(confData, config, this, doc, activateConfguration, mt, _globalBeams);

            WPF.OpeningConfigOrJoinedOpeningConfigController = OpeningConfigOrJoinedOpeningConfigController;
        }

        /// <summary>
        /// Set by InitWindowWindowJoin (join manager) or by the opening Init (opening manager).
        /// When set, OK saves through it unless it is a FrameInfoOpeningConfigManagerModifyOpening,
        /// material combo changes refresh it, and BindConfigurationToView leaves the material combo
        /// to BindCurrentConfig.
        /// </summary>
        public ITemporaryOpeningConfigOrOpeningToOpeningJoinManager OpeningConfigOrJoinedOpeningConfigController;

        /// <summary>
        /// Edit of one opening in a frame. It follows the same order as the frame overload but
        /// keeps the existing details cache.
        /// </summary>
        public void Init(FrameOpening fOpening, TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache)
        {

            _markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType());

            InitDocumentAndBeams(doc, beamCache, _globalDetails);

            WPF = new DefaultFrameInfoWPF(fOpening, totalWallFrame, doc, mode, beamCache, this, _ft);

            DataContext = WPF.TreeTabs;
            listBox.SelectedIndex = 0;
        }

        /// <summary>
        /// T-join edit. Only the document is stored, so _globalBeams and _globalDetails keep their
        /// earlier values while beamCache goes straight into WPF. The tree column is set to 175.
        /// </summary>
        public void Init(TJoinInfo tJoinInfo, TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache)
        {
            InitDocument(doc);
            _markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType());
            WPF = new DefaultFrameInfoWPF(tJoinInfo, totalWallFrame, doc, mode, this, beamCache, _ft);

            DataContext = WPF.TreeTabs;

            listBox.SelectedIndex = 0;
            grid.ColumnDefinitions[0].Width = new GridLength(175);
        }

        /// <summary>
        /// Edit of an additional vertical element. HideTreeView then leaves only the first tree
        /// node's tabs on screen, and showSelectStartOffsetElementButton is forwarded to the view
        /// model.
        /// </summary>
        public void Init(AdditionalVerticalInfo additionalVerticalElementInfo, TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache, bool isModify, AdditionalElementType additionalElementType, bool showSelectStartOffsetElementButton = false)
        {
            _markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType());
            InitDocument(doc);
            WPF = new DefaultFrameInfoWPF(
                additionalVerticalElementInfo, totalWallFrame, doc, mode, this,
                beamCache, _ft, isModify, additionalElementType, showSelectStartOffsetElementButton);
            DataContext = WPF.TreeTabs;
            HideTreeView();
        }

        /// <summary>
        /// Selects the first tree node, then shrinks the tree column to zero width and disables the
        /// splitter, so the column cannot be dragged open again.
        /// </summary>
        public void HideTreeView()
        {
            listBox.SelectedIndex = 0;
            grid.ColumnDefinitions[0].Width = new GridLength(0);
            gridSplitter.IsEnabled = false;
        }

        /// <summary>
        /// Collapses all eight configuration buttons, both the framing set and the set whose names
        /// end in "A"; Collapsed also frees their layout space.
        /// </summary>
        public void HideConfigurationButtons()
        {
            try
            {
                btDeleteA.Visibility = Visibility.Collapsed;
                btDelete.Visibility = Visibility.Collapsed;
                btRename.Visibility = Visibility.Collapsed;
                btRenameA.Visibility = Visibility.Collapsed;
                btSave.Visibility = Visibility.Collapsed;
                btSaveA.Visibility = Visibility.Collapsed;
                btSaveAs.Visibility = Visibility.Collapsed;
                btSaveAsA.Visibility = Visibility.Collapsed;
            }
            catch { }
        }

        /// <summary>
        /// Hides the material combo together with its label.
        /// </summary>
        public void HideMaterialClass()
        {
            cbMaterialType.Visibility = Visibility.Collapsed;
            labelMaterialType.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Additional element edit with no tree; formShowReason is forwarded to the view model.
        /// </summary>
        public void Init(AdditionalElementCreateData additionalElementInfo, TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache, FormShowReason formShowReason)
        {
            _markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType());
            InitDocument(doc);
            WPF = new DefaultFrameInfoWPF(
               additionalElementInfo, totalWallFrame, doc, mode, this,
               beamCache, _ft, formShowReason);
            DataContext = WPF.TreeTabs;
            HideTreeView();
        }

        /// <summary>
        /// Stud-split edit with no tree; the split settings view model comes back from the
        /// DefaultFrameInfoWPF constructor through the out parameter.
        /// </summary>
        public void Init(StudSplitSettings splitSettings, TotalFrame frame, Document doc, int mode, FormShowReason formShowReason, string tabCaption, out SplitStudSettingsVm splitStudSettingsVm)
        {
            InitDocument(doc);
            WPF = new DefaultFrameInfoWPF(
               splitSettings, frame, doc, mode, this, _ft, formShowReason, tabCaption, out splitStudSettingsVm);
            DataContext = WPF.TreeTabs;
            HideTreeView();
        }

        /// <summary>
        /// Additional vertical block edit with no tree; the block view model is returned through
        /// the out parameter, and mt and tabCaption are forwarded.
        /// </summary>
        public void Init(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, int mode, BeamTypesCahce beamCache, StructuralMaterialType mt, string tabCaption, out AdditionalVerticalBlockVm splitStudSettingsVm)
        {
            InitDocument(doc);
            WPF = new DefaultFrameInfoWPF(
               settings, frame, doc, mode, this, beamCache, _ft, mt, tabCaption, out splitStudSettingsVm);
            DataContext = WPF.TreeTabs;
            HideTreeView();
        }

        /// <summary>
        /// Brace-group edit with no tree, built from the given beam cache.
        /// </summary>
        public void Init(BraceGroup braceGroup, TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache, FormShowReason formShowReason)
        {
            InitDocument(doc);
            WPF = new DefaultFrameInfoWPF(
               braceGroup, totalWallFrame, doc, mode, this, beamCache, _ft, formShowReason);
            DataContext = WPF.TreeTabs;
            HideTreeView();
        }

        /// <summary>
        /// Bracing edit with no tree.
        /// </summary>
        public void Init(BracingInfo bracingInfo, TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache)
        {
            InitDocument(doc);
            WPF = new DefaultFrameInfoWPF(bracingInfo, totalWallFrame, doc, mode, this, beamCache, _ft);
            DataContext = WPF.TreeTabs;
            HideTreeView();
        }

        /// <summary>
        /// Frame-end segment edit; like the T-join overload, it keeps the tree and narrows its
        /// column to 175.
        /// </summary>
        public void Init(EndFrameSegment endSegment, TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache)
        {
            InitDocument(doc);
            WPF = new DefaultFrameInfoWPF(endSegment, totalWallFrame, doc, mode, this, beamCache, _ft);

            DataContext = WPF.TreeTabs;
            listBox.SelectedIndex = 0;
            grid.ColumnDefinitions[0].Width = new GridLength(175);
        }

        private ObservableCollection<Visual3D> _Configuration3D = new ObservableCollection<Visual3D>();

        private ModelVisual3D _model3D = new ModelVisual3D();

        /// <summary>
        /// Binds ApplicationCommands.Help to this window. It can always execute, and it opens the
        /// help address returned by ConfigAppDomain.GetHelpUrl.
        /// </summary>
        public MainWindow(FrameHostType ft)
        {
            InitializeComponent();
            _ft = ft;
            var bv = new HelixToolkit.Wpf.BoxVisual3D();
            var iub = new Ac.WpfControls.IntegerUpDown();
            var vf = new ZenveFen.CommonControls.UI.View.SimpleFilteringView();
            CommandBinding helpCmdBinding = new CommandBinding(ApplicationCommands.Help);
            helpCmdBinding.CanExecute += new CanExecuteRoutedEventHandler(CanHelpExecute);
            helpCmdBinding.Executed += new ExecutedRoutedEventHandler(HelpExecuted);
            this.CommandBindings.Add(helpCmdBinding);
        }

        void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Base help address that is passed through ConfigAppDomain.GetHelpUrl before it is opened.
        /// It is a public field and can be replaced before the command runs.
        /// </summary>
        public string HelpURl = "http://www.vendor.example/help/";
        void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            HttpLinkLauncher.OpenLink(ConfigAppDomain.GetHelpUrl(HelpURl));
        }

        /// <summary>
        /// Resource key used by both lazy preview getters.
        /// </summary>
        private string _defaultImageName = "OpeningFrame";
        private MarkConfig _markConf = MarkConfig.GetConfig(ConfigurationType.Wood);
        /// <summary>
        /// When true, btSave_Click also compares the find-types-by-id setting before and after
        /// saving and, if it flipped, re-saves every configuration.
        /// </summary>
        public bool SaveAllConfigs = true;

        /// <summary>
        /// List of stud mark parameters for the MARK tab, rebuilt by CreateMarkTab. The collection
        /// is new, but its items are the same objects as in _markConf.StudsMarkParameters, so grid
        /// edits reach the settings that PersistMark saves.
        /// </summary>
        public ObservableCollection<StudMarkParameters> MARKS
        {
            get { return _MARKS; }
            set { _MARKS = value; }
        }

        /// <summary>
        /// Content and Tag are both the string "MARK"; only Header is localized, with an English
        /// fallback.
        /// </summary>
        public TabItem CreateMarkTab()
        {
            var tabCaption = Mui.Localization.GetString("globalCaptionElementsMarkDefinitions", "Elements Mark Definitions");
            MARKS = new ObservableCollection<StudMarkParameters>(_markConf.StudsMarkParameters);
            return new TabItem
            {
                Content = "MARK",
                Header = tabCaption,
                Tag = "MARK"
            };
        }

        private ObservableCollection<StudMarkParameters> _MARKS;

        string _CurrentConfigName = "";

        /// <summary>
        /// Name of the current assembly configuration. PreviewAssemblyConfig sets it, and
        /// buttonOK_Click passes it to the uniqueness check.
        /// </summary>
        public string CurrentConfigName
        {
            get { return _CurrentConfigName; }
            set
            {
                _CurrentConfigName = value;
                OnPropertyChanged("CurrentConfigName");
            }
        }

        private string currentRangesName = "";

        /// <summary>
        /// Caption of the opening kind whose ranges are shown; InitRanges sets it from the tab tag.
        /// </summary>
        public string CurrentRangesName
        {
            get { return currentRangesName; }
            set
            {
                currentRangesName = value;
                OnPropertyChanged("CurrentRangesName");
            }
        }

        /// <summary>
        /// The ranges set chosen by InitRanges. Raising both wall captions keeps their width label
        /// in step with the new ranges' join type.
        /// </summary>
        public OpeningConfigurationRanges CurrentRanges
        {
            get { return currentRanges; }
            set
            {
                currentRanges = value;
                OnPropertyChanged("CurrentRanges");
                OnPropertyChanged("BearingWallsCaption");
                OnPropertyChanged("NonBearingWallsCaption");
                OnPropertyChanged("CurrentRangesName");
            }
        }

        private OpeningConfigurationRanges currentRanges;

        public IMultiConfigController ConfigController
        {
            get { return _ConfigController; }
        }

        /// <summary>
        /// Set only by the configuration Init. In other modes it is null, and OK and closing skip
        /// writing the default configuration name.
        /// </summary>
        public IMultiConfigController _ConfigController;

        /// <summary>
        /// Returns false when there is no manager. Otherwise it copies the current configuration's
        /// name, refreshes the manager's assembly views, and replaces the sheet view model with one
        /// built on _doc and an empty AssemblyViewSheetConfigItem. It raises the property notice so
        /// bindings pick up the new view model.
        /// </summary>
        public bool PreviewAssemblyConfig()
        {
            if (_configManager != null)
            {
                var cFg = _configManager.GetCurentConfig();
                CurrentConfigName = cFg.ConfigurationName;
                var previewItem = _configManager.RefreshAssemblyViews();
                {
                    _assembySheetConfigItemVM = null;
                    _assembySheetConfigItemVM = new AssemblyViewSheetConfigItemVM(_doc, new AssemblyViewSheetConfigItem());

                    OnPropertyChanged("AssembySheetConfigItemVM");
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Header is "Assembly", or "Assembly Views" for the SmartAssemblies tool. Content is
        /// "ASSEMBLY_VIEWS", or "ASSEMBLY_VIEW_TRUSS" for the truss tool, while Tag stays
        /// "ASSEMBLY_VIEWS" in both cases.
        /// </summary>
        public TabItem CreateAssemblyViewsTab()
        {
            var tabCaption = Mui.Localization.GetString("globalCaptionAssembly", "Assembly");
            if (AssemblyViewVisibilityConf.ToolName == "SmartAssemblies")
            {
                tabCaption = Mui.Localization.GetString("globalCaptionAssemblyViews", "Assembly Views");
            }


            var tb1 = new TabItem();
            tb1.Content =
                "ASSEMBLY_VIEWS";

            if (AssemblyViewVisibilityConf.ToolName == "truss")
            {
                tb1.Content = "ASSEMBLY_VIEW_TRUSS";
            }
            tb1.Header = tabCaption;
            tb1.Tag = "ASSEMBLY_VIEWS";
            return tb1;
        }


        /// <summary>
        /// Sheets tab; Content and Tag carry the same key.
        /// </summary>
        public TabItem CreateAssemblySheetViewsTab()
        {

            return new TabItem
            {
                Content =
                    "ASSEMBLY_SHEET_VIEWS",
                Header = Mui.Localization.GetString("globalCaptionSheets", "Sheets"),
                Tag = "ASSEMBLY_SHEET_VIEWS"
            };
        }

        /// <summary>
        /// Schedules tab with a localized header and an English fallback.
        /// </summary>
        public TabItem CreateAssemblyScheduleViewsTab()
        {
            var tabCaption1 = Mui.Localization.GetString("globalCaptionSchedules", "Schedules");

            var tb2 = new TabItem();
            tb2.Content = "ASSEMBLY_SCHEDULE_VIEWS";
            tb2.Header = tabCaption1;
            tb2.Tag = "ASSEMBLY_SCHEDULE_VIEWS";
            return tb2;
        }

        /// <summary>
        /// Detail-view tab; unlike the other builders, its caption lookup passes no fallback text.
        /// </summary>
        public TabItem CreateAssemblyDetailViewsTab()
        {
            var tabCaption = Mui.Localization.GetString("globalCaptionDetailView");

            var tb1 = new TabItem();
            tb1.Content =
                "ASSEMBLY_DETAIL_VIEWS";
            tb1.Header = tabCaption;
            tb1.Tag = "ASSEMBLY_DETAIL_VIEWS";
            return tb1;
        }

        /// <summary>
        /// Tag carries the opening tag, so TabSelectionChanged can pass it to InitRanges when the
        /// tab is selected. Content is "WINDOW_WIDTH" for every opening kind, and the header comes
        /// from OpeningVmConstants.
        /// </summary>
        public TabItem CreateWindowOpeningWidthTab(string tag)
        {
            var tb1 = new TabItem();
            tb1.Content = "WINDOW_WIDTH";
            tb1.Header = OpeningVmConstants.GetOpeningTabCaption(tag);
            tb1.Tag = tag;
            return tb1;
        }

        /// <summary>
        /// Header is the fixed, unlocalized text "FM Type".
        /// </summary>
        public TabItem CreateFMTypeTab()
        {
            var tb1 = new TabItem();
            tb1.Content = "FM_TYPE";
            tb1.Header = "FM Type";
            tb1.Tag = "FM_TYPE";
            return tb1;
        }

        /// <summary>
        /// Rebuilds tc's items when the tree selection changes, choosing by the kinds of providers
        /// in the selected node. Common-settings nodes show visible tabs with each
        /// CommWindowWidthTab replaced by an FM Type tab, plus a MARK tab. Assembly nodes show
        /// assembly tabs and hide the tree. Opening nodes set the ranges and show one width tab per
        /// visible CommWindowWidthTab. Other nodes show their providers directly. Any failure is
        /// swallowed and leaves tc as it was.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selection events bubbling from inner controls such as combo boxes carry a
                // different Source and are ignored here.
                if (e.Source is ListBox)
                {
                    var selItem = (listBox.SelectedItem as NameIRuleParameterProviderExtended);
                    var rpProv = selItem.RuleParamProvider;
                    // The style is set before ItemsSource, so nogging nodes get the add/delete
                    // style before their tabs appear.
                    SetStyle(selItem.TAG);
                    if (rpProv.Any(x => x is CommonFramingSettingsVM))
                    {
                        var selectedTabs = new CompositeCollection();
                        foreach (var tab in selItem.RuleParamProvider)
                        {
                            // GLOBAL_SETTINGS.OPEN_ALL_TREE also shows hidden tabs, but only in
                            // this branch; the opening branch below checks IsVisible alone.
                            if (tab.IsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE)
                            {
                                try
                                {
                                    if (tab is CommWindowWidthTab)
                                    {
                                        if (tab.IsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE)
                                        {
                                            var ctab = CreateFMTypeTab();
                                            selectedTabs.Add(ctab);
                                        }
                                    }

                                    else
                                    {
                                        selectedTabs.Add(tab);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // Insert(2, ...) needs at least two tabs already in the collection; with
                        // fewer it throws and the outer catch leaves tc unchanged. Example: tabs
                        // A, B, C become A, B, MARK, C.
                        selectedTabs.Insert(2, CreateMarkTab());
                        tc.ItemsSource = selectedTabs;
                    }
                    else if (rpProv.Any(x => x is AssemblyViewConfig))
                    {
                        var selectedTabs = new CompositeCollection();
                        selectedTabs.Add(CreateAssemblyViewsTab());
                        // Detail, schedule and sheet tabs appear only for the SmartAssemblies
                        // tool; the detail tab also requires DetailsViewTabVisible.
                        if (AssemblyViewVisibilityConf != null && AssemblyViewVisibilityConf.ToolName == ("SmartAssemblies"))
                        {
                            if (AssemblyViewVisibilityConf.DetailsViewTabVisible)
                            {
                                selectedTabs.Add(CreateAssemblyDetailViewsTab());
                            }
                            selectedTabs.Add(CreateAssemblyScheduleViewsTab());
                            selectedTabs.Add(CreateAssemblySheetViewsTab());
                        }

                        tc.ItemsSource = selectedTabs;

                        try
                        {
                            // Hides the tree column and disables the splitter like HideTreeView,
                            // but keeps the current tree selection.
                            grid.ColumnDefinitions[0].Width = new GridLength(0);
                            gridSplitter.IsEnabled = false;
                        }
                        catch
                        {

                        }
                    }

                    else if (rpProv.Any(x => x is CommWindowWidthTab))
                    {
                        var selectedTabs = new CompositeCollection();
                        // InitRanges runs before the tabs are built, so CurrentRanges and the
                        // captions already match this node's opening kind.
                        InitRanges(selItem.TAG);
                        foreach (var tab in selItem.RuleParamProvider)
                        {
                            if (tab is CommWindowWidthTab)
                            {
                                if (tab.IsVisible)
                                {
                                    var ctab = CreateWindowOpeningWidthTab(tab.TAG);
                                    selectedTabs.Add(ctab);
                                }
                            }
                            else
                            {
                                if (tab.IsVisible)
                                {
                                    selectedTabs.Add(tab);
                                }
                            }
                        }

                        tc.ItemsSource = selectedTabs;
                    }
                    else
                    {
                        tc.ItemsSource = selItem.RuleParamProvider;
                        if (selItem.TAG == "VerticalNogging" || selItem.TAG == "Nogging")
                        {
                            if (selItem.TAG == "Nogging")
                            {
                                // Only the manager that matches the tag turns on drag-drop
                                // ordering of the tabs; if WPF or that manager is null, the ?.
                                // chain skips the call.
                                WPF?.StandartNoggingsManager?.EnableDisableTabsDragDropOrdering(tc, true);
                            }

                            if (selItem.TAG == "VerticalNogging")
                            {
                                WPF?.VerticalNoggingsManager?.EnableDisableTabsDragDropOrdering(tc, true);
                            }

                            tc.ItemsSource = selItem.RuleParamProvider;
                        }
                        else
                        {
                            NoggingInfoVmsManager.EnableDisableDragDropOrdering(tc, false);
                        }
                    }
                    // Drag-drop ordering is turned off for every non-nogging node, whichever
                    // branch above ran.
                    if (selItem.TAG != "VerticalNogging" && selItem.TAG != "Nogging")
                    {
                        NoggingInfoVmsManager.EnableDisableDragDropOrdering(tc, false);
                    }
                    // Each rebuild starts on the first tab.
                    tc.SelectedIndex = 0;
                }
            }
            catch { }
        }

        /// <summary>
        /// Nogging nodes use the tab style with add and delete buttons; all others use the plain
        /// style. FindResource throws if a key is missing, and ListBox_SelectionChanged's catch
        /// then stops the rebuild.
        /// </summary>
        private void SetStyle(string tag)
        {
            if (tag == "Nogging" || tag == "VerticalNogging")
            {
                var style = this.FindResource("TabControlWithAddDeleteButtonsStyle") as System.Windows.Style;
                tc.Style = style;
            }
            else
            {
                var style = this.FindResource("TabControlStyle") as System.Windows.Style;
                tc.Style = style;
            }
        }

        /// <summary>
        /// Stamps each ranges set of CurrentConfiguration with its opening type, its bearing type
        /// per side and, for joins, its join type. It then makes the set that matches the tab tag
        /// current. An unknown tag still updates CurrentRangesName but leaves CurrentRanges as it
        /// was. Without a bound configuration nothing happens, and a null ranges set ends the
        /// method through the catch.
        /// </summary>
        private void InitRanges(string tabTag)
        {
            if (CurrentConfiguration == null)
            {
                return;
            }
            try
            {
                CurrentConfiguration.WindowOpeningsRanges.BearingWalls.OpeniningType = WallOpeningType.Window;
                CurrentConfiguration.WindowOpeningsRanges.NonBearingWalls.OpeniningType = WallOpeningType.Window;

                CurrentConfiguration.WindowOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;
                CurrentConfiguration.WindowOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                CurrentConfiguration.DoorOpeningsRanges.BearingWalls.OpeniningType = WallOpeningType.Door;
                CurrentConfiguration.DoorOpeningsRanges.NonBearingWalls.OpeniningType = WallOpeningType.Door;

                CurrentConfiguration.DoorOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;
                CurrentConfiguration.DoorOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                CurrentConfiguration.SystemOpeningsRanges.BearingWalls.OpeniningType = WallOpeningType.SystemOpening;

                CurrentConfiguration.SystemOpeningsRanges.NonBearingWalls.OpeniningType = WallOpeningType.SystemOpening;

                CurrentConfiguration.SystemOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;

                CurrentConfiguration.SystemOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                // Both sides of a window-window join are tagged Window and WindowToWindow;
                // door-window joins are tagged Door and DoorToWindow.
                CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.OpeniningType = WallOpeningType.Window;

                CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.OpeniningType = WallOpeningType.Window;

                CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;

                CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;

                CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.BearingType = BearingType.Bearing;

                CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.OpeniningType = WallOpeningType.Door;

                CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.OpeniningType = WallOpeningType.Door;

                CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;

                CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;

                CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.BearingType = BearingType.Bearing;

                CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                // The name is set before the ranges set, so the notice that CurrentRanges raises
                // for CurrentRangesName already sees the new name.
                CurrentRangesName = OpeningVmConstants.GetOpeningTabCaption(tabTag);
                // The tags are distinct strings, so at most one of these separate checks matches.
                if (tabTag == "WindowFraming")
                {
                    CurrentRanges = CurrentConfiguration.WindowOpeningsRanges;
                }
                if (tabTag == "DoorFraming")
                {
                    CurrentRanges = CurrentConfiguration.DoorOpeningsRanges;
                }

                if (tabTag == "OpeningFraming")
                {
                    CurrentRanges = CurrentConfiguration.SystemOpeningsRanges;
                }
                if (tabTag == "WindowWindowJoin")
                {
                    CurrentRanges = CurrentConfiguration.WindowWindowJoinRanges;
                }
                if (tabTag == "DoorWindowJoin")
                {
                    CurrentRanges = CurrentConfiguration.DoorWindowJoinRanges;
                }


            }
            catch { }
        }

        /// <summary>
        /// GotFocus bubbles up from any focused child, so the tab handling reruns whenever focus
        /// moves within the control this handler is attached to. It passes sender, not e.Source.
        /// </summary>
        private void tc_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                TabSelectionChanged(sender);
            }
        }

        /// <summary>
        /// Passes e.Source, so selection changes that bubble from combo boxes or lists inside a tab
        /// fail TabSelectionChanged's TabControl check and are ignored.
        /// </summary>
        private void tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e != null)
            {
                TabSelectionChanged(e.Source);
            }
        }

        /// <summary>
        /// Does nothing for the SmartAssemblies tool. For a TabControl with a selection, it hides
        /// the type preview and then acts on the selected value. A nogging view model shows the
        /// preview and sets its image when its "ruleParG" parameter is visible. A generated TabItem
        /// with a Tag has that tag passed to InitRanges as an opening tag.
        /// </summary>
        private void TabSelectionChanged(object source)
        {
            try
            {
                if (GLOBAL_SETTINGS.IsSmartAssembliesTool)
                {
                    return;
                }
                if (source is TabControl)
                {
                    var n = (source as TabControl).SelectedValue;
                    if (n != null)
                    {
                        ImageTypePreviewVisible = false;
                        if (n is NoggingInfoVM)
                        {
                            try
                            {
                                var nogTab = n as NoggingInfoVM;
                                try
                                {
                                    var pb = nogTab.RuleParameters.FindParameter("ruleParG");
                                    if (pb != null && pb.IsVisible)
                                    {
                                        ImageTypePreviewVisible = true;
                                        this.WPF.SetTypePreviewImage(nogTab.RuleParameters);
                                    }
                                }
                                catch { }
                            }
                            catch { }
                            // Nogging tabs return here, so they never reach the ranges handling
                            // below.
                            return;
                        }

                        if (n is TabItem)
                        {
                            var tab1 = n as TabItem;
                            if (tab1.Tag != null)
                            {
                                try
                                {
                                    // A Tag that is not a string makes this cast throw; the catch
                                    // ignores that tab.
                                    var tag = (string)tab1.Tag;
                                    InitRanges(tag);
                                }
                                catch { }
                            }

                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Устанавливает картинку изображения
        /// </summary>
        /// <param name="imageName">Имя ресурса</param>
        public bool SetImage(string imageName)
        {
            // imageName must not be null: the lookup runs before the try, so a null name throws to
            // the caller instead of falling back. A name with no resource falls back to the
            // opening-framing preview named in WPF's tree info. The method returns true when
            // either lookup produced an image, and false when both are missing or fail.
            var rm = Properties.Resources.ResourceManager;
            var imageObject = (Image)rm.GetObject(imageName);
            try
            {
                if (imageObject != null)
                {
                    // The bitmap is re-encoded as PNG into a stream and converted to an
                    // ImageSource; ImageFromForm's setter then raises its change notice.
                    Stream ms = new MemoryStream();
                    imageObject.Save(ms, ImageFormat.Png);
                    ImageFromForm = new ImageSourceConverter().ConvertFrom(ms) as ImageSource;
                    return true;
                }
                try
                {
                    if (WPF != null && WPF.TreeInfo != null)
                    {
                        imageObject = (Image)rm.GetObject(WPF.TreeInfo.OpeningFraming.PreviewResourceImage);
                        if (imageObject != null)
                        {
                            Stream ms = new MemoryStream();
                            imageObject.Save(ms, ImageFormat.Png);
                            ImageFromForm = new ImageSourceConverter().ConvertFrom(ms) as ImageSource;
                            return true;
                        }
                    }
                }
                catch { }
            }
            catch { }

            return false;
        }


        /// <summary>
        /// Save and close. Order: persist WPF when there is no assembly manager; save marks; when a
        /// config controller exists, write the default configuration name and run btSave_Click;
        /// save through the opening or join controller unless it is the modify-opening kind; then
        /// save assembly configurations. An exception anywhere leaves the window open.
        /// </summary>
        public void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    if (ConfigManager == null)
                        WPF.Persist(_doc);
                }
                catch { }

                PersistMark();
                if (_ConfigController != null)
                {
                    // The default-name record is written before the configuration save.
                    // btSave_Click is called with null arguments, and it reads neither.
                    var config = DefaultConfigurationName.GetConfig();
                    config.ConfigurationName = _ConfigController.DefaultConfig;
                    config.Persist(_doc);
                    btSave_Click(null, null);
                }

                if (OpeningConfigOrJoinedOpeningConfigController != null && !(OpeningConfigOrJoinedOpeningConfigController is FrameInfoOpeningConfigManagerModifyOpening))
                {
                    OpeningConfigOrJoinedOpeningConfigController.btSave_Click(null, null);
                }
                bool continueclose = true;

                if (_configManager != null)
                {
                    // For SmartAssemblies the dynamic update settings are saved first. The
                    // configuration itself is saved only when its assembly views are uniquely
                    // comparable under CurrentConfigName; otherwise the window stays open.
                    if (_configManager.IsSmartAssemblies)
                    {
                        _configManager.DynamicUpateSettings.Persist();


                        if (
                            _configManager.GetCurentConfig().AssemblyViewsConfig.IsAllItemsUniquelyComparable(_doc,
                                 CurrentConfigName))
                        {
                            _configManager.btSave_Click(null, null);
                            _configManager.PersistDefault();
                        }
                        else
                        {
                            continueclose = false;
                        }
                    }
                    else
                    {
                        _configManager.btSave_Click(null, null);
                        _configManager.PersistDefault();

                    }
                }
                if (continueclose)
                {
                    try
                    {
                        // Setting DialogResult throws when the window was not opened with
                        // ShowDialog; the catch lets Close still run.
                        DialogResult = true;
                    }
                    catch { }
                    Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Saves the mark settings and ignores errors. It is called after saves, on OK, and at the
        /// end of each configuration switch.
        /// </summary>
        private void PersistMark()
        {
            try
            {
                if (_markConf != null)
                    _markConf.Persist();
            }
            catch { }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same DialogResult guard as OK, so a window shown modelessly still closes.
                DialogResult = false;
            }
            catch { }
            Close();
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Uses DisplayName attributes as column headers. It drops the IsVisible and
        /// FrameHostLinkFramingType columns, and drops FmWoodGrade outside the wood tool.
        /// FramingLayer and Framing become read-only with dim gray text. Setting Cancel only stops
        /// the column from being added; the later checks still run on it.
        /// </summary>
        private void dataGrid1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            try
            {
                var displayName = GetPropertyDisplayName(e.PropertyDescriptor);
                if (!string.IsNullOrEmpty(displayName))
                {
                    e.Column.Header = displayName;
                }
                if (e.PropertyName == "IsVisible" || e.PropertyName == "FrameHostLinkFramingType")
                {
                    e.Cancel = true;
                }
                if (e.PropertyName == "FmWoodGrade" && !GLOBAL_STATE.IsWoodTool())
                {
                    e.Cancel = true;
                }
                if (e.PropertyName == "FramingLayer" || e.PropertyName == "Framing")
                {
                    e.Column.IsReadOnly = true;
                    e.Column.CellStyle = new Style(typeof(DataGridCell));
                    e.Column.CellStyle.Setters.Add(new Setter(Control.ForegroundProperty,
                                          Brushes.DimGray));
                   


                }

            }
            catch { }

        }

        /// <summary>
        /// Accepts a PropertyDescriptor, which the DataGrid event supplies, or a reflection
        /// PropertyInfo. Returns the DisplayName attribute text, or null when the attribute is
        /// missing or is the shared Default instance. For a PropertyInfo, inherited attributes
        /// count and the first non-default one wins.
        /// </summary>
        public static string GetPropertyDisplayName(object descriptor)
        {

            var pd = descriptor as PropertyDescriptor;

            if (pd != null)
            {
                // Check for DisplayName attribute and set the column header accordingly
                var displayName = pd.Attributes[typeof(DisplayNameAttribute)] as DisplayNameAttribute;

                if (displayName != null && displayName != DisplayNameAttribute.Default)
                {
                    return displayName.DisplayName;
                }

            }

            else
            {
                var pi = descriptor as System.Reflection.PropertyInfo;

                if (pi != null)
                {
                    // Check for DisplayName attribute and set the column header accordingly
                    Object[] attributes = pi.GetCustomAttributes(typeof(DisplayNameAttribute), true);
                    for (int i = 0; i < attributes.Length; ++i)
                    {
                        var displayName = attributes[i] as DisplayNameAttribute;
                        if (displayName != null && displayName != DisplayNameAttribute.Default)
                        {
                            return displayName.DisplayName;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Shows the preview picture for the stud type in the row of the first selected cell. Most
        /// types look up a picture by tree tag ("WindowFraming", "Nogging" or an empty tag) and
        /// stud type. Ridge and wall-end studs use the opening-framing picture; T-join, bracing and
        /// the F and L ends use their connection's picture. TopSupportHeaderStud shares
        /// HeaderStud's picture. An empty selection throws on SelectedCells[0] and is ignored.
        /// </summary>
        private void dataGrid1_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {

                var dg = sender as DataGrid;

                if (dg != null)
                {
                    var item = dg.SelectedCells[0].Item as StudMarkParameters;
                    if (item != null)
                    {
                        switch (item.StudsType)
                        {

                            case StudType.BottomCripleStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.BottomCripleStud));
                                }
                                break;
                            case StudType.BottomStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("", StudType.BottomStud));
                                }
                                break;
                            case StudType.BottomTrimmerStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.BottomTrimmerStud));
                                }
                                break;
                            case StudType.HeaderStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.HeaderStud));
                                }
                                break;
                            case StudType.TopSupportHeaderStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.HeaderStud));
                                }
                                break;

                            case StudType.KingStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.KingStud));
                                }
                                break;
                            case StudType.NoggingStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("Nogging", StudType.NoggingStud));
                                }
                                break;
                            case StudType.NoggingStud2:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("Nogging", StudType.NoggingStud2));
                                }
                                break;
                            case StudType.RidgeStud:

                                {
                                    SetImage(WPF.TreeInfo.OpeningFraming.PreviewResourceImage);
                                }
                                break;
                            case StudType.SillStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.SillStud));
                                }
                                break;
                            case StudType.TJoinStud:
                                {
                                    SetImage(WPF.TreeInfo.TConnection.PreviewResourceImage);
                                }
                                break;
                            case StudType.TopCrippleStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.TopCrippleStud));
                                }
                                break;
                            case StudType.TopStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("", StudType.TopStud));
                                }
                                break;
                            case StudType.TopTrimmerStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.TopTrimmerStud));
                                }
                                break;
                            case StudType.TrimmerStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("WindowFraming", StudType.TrimmerStud));
                                }
                                break;
                            case StudType.VerticalStud:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("", StudType.VerticalStud));
                                }
                                break;
                            case StudType.WallEndStud:
                                {
                                    SetImage(WPF.TreeInfo.OpeningFraming.PreviewResourceImage);
                                }
                                break;
                            case StudType.BracingStud:
                                {
                                    SetImage(WPF.TreeInfo.Brace.PreviewResourceImage);
                                }
                                break;
                            // The default label sits before the last two cases; C# matches case
                            // labels by value, so WallEndFEnd and WallEndLEnd still reach their
                            // own branches.
                            default:
                                {
                                    SetImage(WPF.TreeInfo.GetPreviewImage("", StudType.INVALID));
                                }
                                break;
                            case StudType.WallEndFEnd:
                                {
                                    SetImage(WPF.TreeInfo.FConnection.PreviewResourceImage);
                                }
                                break;
                            case StudType.WallEndLEnd:
                                {
                                    SetImage(WPF.TreeInfo.LConnection.PreviewResourceImage);
                                }
                                break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The preview (tunneling) mouse-down arrives before the clicked tab header acts, so
        /// pending DataGrid edits under tc are committed before the selected tab changes.
        /// </summary>
        private void tc_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsUnderTabHeader(e.OriginalSource as DependencyObject))
                {
                    CommitTables(tc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Walks up visual parents until it finds a TabItem (true) or reaches the root (false). A
        /// source that is not a Visual, such as text content, or a null source makes GetParent
        /// throw, and the catch returns false.
        /// </summary>
        private bool IsUnderTabHeader(DependencyObject control)
        {
            try
            {
                if (control is TabItem)
                {
                    return true;
                }
                var parent = VisualTreeHelper.GetParent(control);
                if (parent == null)
                {
                    return false;
                }
                return IsUnderTabHeader(parent);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Depth-first search of the visual tree. Each DataGrid found commits its current cell edit
        /// and then its row edit, and its own children are not searched. Grids in tab content that
        /// is not currently in the visual tree are not reached.
        /// </summary>
        private void CommitTables(DependencyObject control)
        {
            try
            {
                if (control is DataGrid)
                {
                    var dataGrid1 = control as DataGrid;
                    var b = dataGrid1.CommitEdit(DataGridEditingUnit.Cell, true);
                    dataGrid1.CommitEdit(DataGridEditingUnit.Cell, true);
                    dataGrid1.CommitEdit(DataGridEditingUnit.Row, true);

                    return;
                }
                var childsCount = VisualTreeHelper.GetChildrenCount(control);
                for (int i = 0; i < childsCount; i++)
                {
                    CommitTables(VisualTreeHelper.GetChild(control, i));
                }


            }
            catch { }
        }

        private void XXYYZZ_Loaded(object sender, RoutedEventArgs e)
        {
            var bv = new HelixToolkit.Wpf.BoxVisual3D();
        }

        /// <summary>
        /// Four independent saves, each in its own try so one failure does not skip the rest: the
        /// assembly default configuration, the column sizes, the marks, and the default
        /// configuration name. The name is skipped when the controller is a
        /// DetailsMultiConfigController. They run again whenever this handler runs, including after
        /// OK's own saves.
        /// </summary>
        private void XXYYZZ_Closed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_configManager != null)
                {
                    _configManager.PersistDefault();
                }
            }

            catch { }
            try
            {
                if (ColumnSizes != null)
                {
                    ColumnSizes.Persist("WorkshopColumnSizes.xml");
                }

            }
            catch { }
            try
            {
                _markConf.Persist();
            }
            catch { }

            try
            {
                if (_ConfigController != null && !(_ConfigController is DetailsMultiConfigController))
                {
                    var config = DefaultConfigurationName.GetConfig();
                    config.ConfigurationName = _ConfigController.DefaultConfig;
                    config.Persist(_doc);
                }
            }
            catch { }
        }

        private AssemblyViewConfigVisibility _assemblyViewVisibilityConf = new AssemblyViewConfigVisibility();
        private ColumnSizePeristance _ColumnSizes = ColumnSizePeristance.Get("WorkshopColumnSizes.xml");

        /// <summary>
        /// Builds the 3D header preview for a header type in preview units: length 150, beams 5 by
        /// 12, gap 0.2. For a wall frame with drawWindow, a glass pane and a brown frame go below
        /// the start point at Z 100. Then it stacks upwards: a first row of upright beams across
        /// the width, flat beams, a second upright row and a second flat run. The counts and sides
        /// come from OpeningHeaderTypeUtils.
        /// </summary>
        public List<Visual3D> GetBeamsByConfig(OpeningHeaderType headerType, bool drawWindow)
        {
            var beam3D = new List<Visual3D>();
            var LENGTH = 150.0;
            var B = 5.0;
            var H = 12.0;
            var OFFSET = 0.2;
            var packerStartCenter = new Point3D(0, 0, 100);
            var currentCENTER = packerStartCenter;


            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame
                && drawWindow)
            {
                var bv1 = new HelixToolkit.Wpf.BoxVisual3D();
                bv1.Width = 0.5;
                // Pane height is 100 − 2.5 = 97.5, centred at Z 50 + 2.5 = 52.5, so it spans about
                // Z 3.75 to 101.25.
                bv1.Height = 100.0 - B * 1.0 / 2;
                bv1.Length = LENGTH;
                bv1.Center = new Point3D(currentCENTER.X,
                                         currentCENTER.Y, currentCENTER.Z / 2 + B / 2);
                bv1.Fill = Brushes.LightSkyBlue;

                beam3D.Add(bv1);

                var bv2 = new HelixToolkit.Wpf.BoxVisual3D();
                bv2.Width = 2;
                bv2.Height = packerStartCenter.Z;
                bv2.Length = 2;
                // Posts stand at X ±75, 100 tall and centred at Z 52.5. The rails below sit at Z
                // 2.5 + 1 = 3.5 and 100 + 1.5 = 101.5.
                bv2.Center = new Point3D(currentCENTER.X + LENGTH / 2,
                                         currentCENTER.Y, currentCENTER.Z / 2 + B / 2);
                bv2.Fill = Brushes.SaddleBrown;
                beam3D.Add(bv2);

                var bv3 = new HelixToolkit.Wpf.BoxVisual3D();
                bv3.Width = 2;
                bv3.Height = packerStartCenter.Z;
                bv3.Length = 2;
                bv3.Center = new Point3D(currentCENTER.X - LENGTH / 2,
                                         currentCENTER.Y, currentCENTER.Z / 2 + B / 2);
                bv3.Fill = Brushes.SaddleBrown;
                beam3D.Add(bv3);

                var bv4 = new HelixToolkit.Wpf.BoxVisual3D();
                bv4.Width = 2;
                bv4.Height = 2;
                bv4.Length = LENGTH;
                bv4.Center = new Point3D(currentCENTER.X,
                         currentCENTER.Y, B / 2 + 1);
                bv4.Fill = Brushes.SaddleBrown;
                beam3D.Add(bv4);

                var bv5 = new HelixToolkit.Wpf.BoxVisual3D();
                bv5.Width = 2;
                bv5.Height = 2;
                bv5.Length = LENGTH;
                bv5.Center = new Point3D(currentCENTER.X,
                    currentCENTER.Y, currentCENTER.Z + 1.5);
                bv5.Fill = Brushes.SaddleBrown;

                beam3D.Add(bv5);
            }


            try
            {
                var specBeamColorBrush = GetBeamColorBrush();

                FrameSide side = FrameSide.Undefined;
                // The utility sets side; a count of 0 leaves currentCENTER unchanged, because
                // DrawHeaderX moves the centre only when it draws beams.
                int countInXDirection = OpeningHeaderTypeUtils.GetCountAndSindeInXDirectionFirst(headerType, out side);
                currentCENTER = DrawHeaderX(beam3D, LENGTH, B, H, OFFSET, currentCENTER, side, countInXDirection);
                if (countInXDirection > 0)
                {
                    // After a first upright row, the centre rises by H/2 − B/2 = 3.5 so the next
                    // flat beam, stepped up by 5.2, sits 0.2 above it. Example: start Z 100, row
                    // centre 100 + 8.5 + 0.2 = 108.7, top 114.7. The centre moves to 112.2 and the
                    // first flat beam is at 117.4, with its bottom at 114.9.
                    currentCENTER = new Point3D(currentCENTER.X, currentCENTER.Y, currentCENTER.Z + H / 2 - B / 2);
                }

                int countInYDirection = OpeningHeaderTypeUtils.GetCountInYDirectionFirst(headerType);
                // Each flat beam is 12 wide and 5 high, and its centre rises by B + OFFSET = 5.2,
                // leaving a 0.2 gap between beams.
                for (int i = 0; i < countInYDirection; i++)
                {
                    var bv3 = new HelixToolkit.Wpf.BoxVisual3D();
                    bv3.Width = H;
                    bv3.Height = B;
                    bv3.Length = LENGTH;
                    bv3.Center = new Point3D(currentCENTER.X, currentCENTER.Y,
                        currentCENTER.Z + (B + OFFSET));
                    currentCENTER = bv3.Center;
                    bv3.Fill = specBeamColorBrush;
                    beam3D.Add(bv3);
                }
                int countInXDirection2 = OpeningHeaderTypeUtils.GetCountAndSindeInXDirectionSecond(headerType, out side);
                // DrawHeaderX raises the centre by 8.7 from the last flat beam, so a second
                // upright row starts 0.2 above that beam's top.
                currentCENTER = DrawHeaderX(beam3D, LENGTH, B, H, OFFSET, currentCENTER, side, countInXDirection2);
                if (countInXDirection2 > 0)
                {
                    // After a second upright row, the centre climbs 6 + 2.7 = 8.7, so the first
                    // beam of the next flat run is 0.2 above the row's top and is placed without a
                    // further step.
                    currentCENTER = new Point3D(currentCENTER.X, currentCENTER.Y, currentCENTER.Z + H / 2);
                    currentCENTER = new Point3D(currentCENTER.X, currentCENTER.Y, currentCENTER.Z + B / 2 + OFFSET);
                }
                else if (countInXDirection > 0)
                {
                    // With only a first upright row, the centre rises B/2 + 1.7 = 4.2 from where
                    // the flat loop left it.
                    currentCENTER = new Point3D(currentCENTER.X, currentCENTER.Y, currentCENTER.Z + B / 2 + 1.7);
                }
                var countInYDirection2 = OpeningHeaderTypeUtils.GetCountInYDirectionSecond(headerType);
                // B drops to 3 when a first upright row exists, so the second flat run uses 3-high
                // beams stepped 3.2 apart.
                if (countInXDirection > 0)
                {
                    B = 3;
                }
                for (int i = 0; i < countInYDirection2; i++)
                {
                    // The first beam of the second run sits at the prepared centre; each later one
                    // steps up by B + OFFSET.
                    if (i != 0)
                    {
                        currentCENTER = new Point3D(currentCENTER.X, currentCENTER.Y,
                                                    currentCENTER.Z + (B + OFFSET));
                    }


                    var bv3 = new HelixToolkit.Wpf.BoxVisual3D();
                    bv3.Width = H;
                    bv3.Height = B;
                    bv3.Length = LENGTH;
                    bv3.Center = currentCENTER;
                    bv3.Fill = specBeamColorBrush;
                    beam3D.Add(bv3);
                }
            }
            catch
            {

            }
            return beam3D;

        }

        /// <summary>
        /// Sandy brown, or light slate gray for the steel tool.
        /// </summary>
        private static SolidColorBrush GetBeamColorBrush()
        {
            var specBeamColorBrush = Brushes.SandyBrown;
            if (GLOBAL_STATE.IsSteelTool())
            {
                specBeamColorBrush = Brushes.LightSlateGray;
            }

            return specBeamColorBrush;
        }

        /// <summary>
        /// Adds countInXDirection upright beams, B wide and H tall, along the length. The centre
        /// first moves by B/2 + H/2 + OFFSET (up for headers, down for sills), and that moved
        /// centre is returned. With B 5 and H 12, Right places beams at +3.5, −1.7, −6.9 in Y and
        /// Left mirrors this. Sided uses ±3.5, or ±5.95 when there are more than two beams, and
        /// puts the rest at the centre. Center places two beams at ±2.5, and later beams reuse the
        /// previous position.
        /// </summary>
        private static Point3D DrawHeaderX(List<Visual3D> beam3D, double _LENGTH, double _B, double _H, double _OFFSET, Point3D _currentCENTER, FrameSide side, int countInXDirection, bool isSill = false)
        {
            if (countInXDirection > 0)
            {
                if (isSill)
                {
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y,
                                                         _currentCENTER.Z - (_B / 2 + _H / 2 + _OFFSET));
                }
                else
                {
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y,
                                                 _currentCENTER.Z + (_B / 2 + _H / 2) + _OFFSET);
                }

            }
            Point3D headerPoint = _currentCENTER;
            for (int i = 0; i < countInXDirection; i++)
            {

                switch (side)
                {
                    case FrameSide.Left:
                        {
                            headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y - ((_H / 2 - _B / 2) - _B * i - i * _OFFSET), _currentCENTER.Z);
                        }
                        break;
                    case FrameSide.Right:
                        {
                            headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y + ((_H / 2 - _B / 2) - _B * i - i * _OFFSET), _currentCENTER.Z);
                        }
                        break;
                    case FrameSide.Sided:
                        {
                            // 1.7 × (6 − 2.5) = 5.95, which spreads the outer pair when a third
                            // beam goes in the middle.
                            if (countInXDirection > 2)
                            {
                                if (i == 0)
                                {
                                    headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y + 1.7 * ((_H / 2 - _B / 2)), _currentCENTER.Z);
                                }
                                else if (i == 1)
                                {
                                    headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y - 1.7 * ((_H / 2 - _B / 2)), _currentCENTER.Z);
                                }
                                else
                                {
                                    headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y + 0, _currentCENTER.Z);
                                }
                            }
                            else
                            {
                                if (i == 0)
                                {
                                    headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y + (_H / 2 - _B / 2), _currentCENTER.Z);
                                }
                                else
                                {
                                    headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y - (_H / 2 - _B / 2), _currentCENTER.Z);
                                }
                            }

                        }
                        break;
                    case FrameSide.Center:
                        {
                            if (i == 0)
                            {
                                headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y + (_B / 2), _currentCENTER.Z);
                            }
                            else if (i == 1)
                            {
                                headerPoint = new Point3D(_currentCENTER.X, _currentCENTER.Y - (_B / 2), _currentCENTER.Z);
                            }
                        }
                        break;
                }



                var bv = new HelixToolkit.Wpf.BoxVisual3D();
                bv.Width = _B;
                bv.Height = _H;
                bv.Length = _LENGTH;
                bv.Center = new Point3D(headerPoint.X, headerPoint.Y, headerPoint.Z);
                bv.Fill = GetBeamColorBrush();
                beam3D.Add(bv);
            }
            return _currentCENTER;
        }

        /// <summary>
        /// Sill preview, built downwards. For host type value 0 a glass pane and frame are drawn
        /// above the sill. The centre then starts at Z 115 + 5 = 120, and flat beams step down by
        /// 5.2 (first at 114.8). An upright row is drawn 8.7 below the last flat beam through
        /// DrawHeaderX with isSill.
        /// </summary>
        public List<Visual3D> GetBeamsByConfig(OpeningSillType sillType)
        {
            var beam3D = new List<Visual3D>();
            var LENGTH = 150.0;
            var B = 5.0;
            var H = 12.0;
            var OFFSET = 0.2;
            var packerStartCenter = new Point3D(0, 0, 115);
            var currentCENTER = packerStartCenter;
            // Compares the enum's underlying value with 0 rather than a named member.
            if ((int)GLOBAL_STATE.FRAME_HOST_TYPE == 0)
            {
                var bv1 = new HelixToolkit.Wpf.BoxVisual3D();
                bv1.Width = 0.5;
                bv1.Height = packerStartCenter.Z - B / 2;
                bv1.Length = LENGTH;
                bv1.Center = new Point3D(currentCENTER.X,
                                         currentCENTER.Y, currentCENTER.Z + currentCENTER.Z / 2 + B / 2);
                bv1.Fill = Brushes.LightSkyBlue;
                beam3D.Add(bv1);

                var bv2 = new HelixToolkit.Wpf.BoxVisual3D();
                bv2.Width = 2;
                bv2.Height = packerStartCenter.Z;
                bv2.Length = 2;
                bv2.Center = new Point3D(currentCENTER.X + LENGTH / 2,
                                         currentCENTER.Y, currentCENTER.Z + currentCENTER.Z / 2 + B / 2);
                bv2.Fill = Brushes.SaddleBrown;

                beam3D.Add(bv2);

                var bv3 = new HelixToolkit.Wpf.BoxVisual3D();
                bv3.Width = 2;
                bv3.Height = packerStartCenter.Z;
                bv3.Length = 2;
                bv3.Center = new Point3D(currentCENTER.X - LENGTH / 2,
                                         currentCENTER.Y, currentCENTER.Z + currentCENTER.Z / 2 + B / 2);
                bv3.Fill = Brushes.SaddleBrown;
                beam3D.Add(bv3);

                var bv4 = new HelixToolkit.Wpf.BoxVisual3D();
                bv4.Width = 2;
                bv4.Height = 2;
                bv4.Length = LENGTH;
                bv4.Center = new Point3D(currentCENTER.X,
                                         currentCENTER.Y, currentCENTER.Z + B / 2 + 1);
                bv4.Fill = Brushes.SaddleBrown;
                beam3D.Add(bv4);

                var bv5 = new HelixToolkit.Wpf.BoxVisual3D();
                bv5.Width = 2;
                bv5.Height = 2;
                bv5.Length = LENGTH;
                bv5.Center = new Point3D(currentCENTER.X,
                                         currentCENTER.Y, currentCENTER.Z + currentCENTER.Z + 1.5);
                bv5.Fill = Brushes.SaddleBrown;
                beam3D.Add(bv5);
            }

            currentCENTER = new Point3D(currentCENTER.X, currentCENTER.Y,
                                              currentCENTER.Z + B);

            try
            {

                var countInYDirection = OpeningSillTypeUtils.GetCountInYDirectionFirst(sillType);


                for (int i = 0; i < countInYDirection; i++)
                {
                    var bv3 = new HelixToolkit.Wpf.BoxVisual3D();
                    bv3.Width = H;
                    bv3.Height = B;
                    bv3.Length = LENGTH;
                    bv3.Center = new Point3D(currentCENTER.X, currentCENTER.Y,
                        currentCENTER.Z - (B + OFFSET));
                    currentCENTER = bv3.Center;
                    bv3.Fill = GetBeamColorBrush();
                    beam3D.Add(bv3);
                }


                FrameSide side = FrameSide.Undefined;

                int countInXDirection = OpeningSillTypeUtils.GetCountAndSindeInXDirectionFirst(sillType, out side);
                currentCENTER = DrawHeaderX(beam3D, LENGTH, B, H, OFFSET, currentCENTER, side, countInXDirection, true);



            }
            catch
            {

            }
            return beam3D;
        }

        private void ComboBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Updates the preview from the selected KeyValue's Key by trying it as a header type, then
        /// a sill type, then a trimmer type. Header keys rebuild the 3D scene, drawing the window
        /// unless Tag is "TopSupportHeaderStud"; sill keys rebuild the sill scene; trimmer keys
        /// show a resource picture. Enum.TryParse also accepts numeric strings, so a numeric key
        /// always takes the header branch.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (sender is ComboBox)
                {
                    var cb = sender as ComboBox;
                    if (cb.SelectionBoxItem != null && cb.SelectedItem as KeyValue != null)
                    {
                        var kv = cb.SelectedItem as KeyValue;

                        OpeningHeaderType openingHeaderType = OpeningHeaderType.L0Y1XL0Y0Z;
                        OpeningSillType openingSillType = OpeningSillType.S0Y0X;
                        TrimmerType trimmerType = TrimmerType.BottomFrameToHeader;
                        bool drawWindow = false;
                        if (Enum.TryParse(kv.Key, out openingHeaderType))
                        {
                            var isToTopStud = kv.Tag == "TopSupportHeaderStud";

                            var mv3 = new ModelVisual3D();
                            Configuration3D.Clear();
                            // A new collection is assigned, so the setter's notice rebinds the
                            // scene; DefaultLights is added afterwards so the boxes are lit.
                            Configuration3D = new ObservableCollection<Visual3D>(GetBeamsByConfig(openingHeaderType, !isToTopStud));
                            Configuration3D.Add(new HelixToolkit.Wpf.DefaultLights());

                        }
                        else if (Enum.TryParse(kv.Key, out openingSillType))
                        {
                            var mv3 = new ModelVisual3D();

                            Configuration3D.Clear();
                            Configuration3D = new ObservableCollection<Visual3D>(GetBeamsByConfig(openingSillType));
                            Configuration3D.Add(new HelixToolkit.Wpf.DefaultLights());
                        }
                        else if (Enum.TryParse(kv.Key, out trimmerType))
                        {
                            switch (trimmerType)
                            {
                                case TrimmerType.BottomFrameToHeader:
                                    {
                                        SetImage("BottomFrameToHeader");
                                    }
                                    break;
                                // The four sill-to-header variants share one picture.
                                case TrimmerType.SillToHeader:
                                case TrimmerType.SplittedSillToHeader:
                                case TrimmerType.SplittedSillToSplittedHeader:
                                case TrimmerType.SillToSplittedHeader:
                                    {
                                        SetImage("SillToHeader");
                                    }
                                    break;
                                case TrimmerType.SillToTopFrame:
                                    {
                                        SetImage("SillToTopFrame");
                                    }
                                    break;
                                case TrimmerType.BottomFrameToTopFrame:
                                case TrimmerType.BottomFrameToTopSupportHeader:
                                    {
                                        SetImage("SillToTopFrame");
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Reruns the selection preview with null event args, which that handler ignores, so
        /// focusing a combo restores its own preview after another combo replaced it.
        /// </summary>
        private void ComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox_SelectionChanged(sender, null);
        }

        /// <summary>
        /// Same choice as ComboBox_SelectionChanged, run once the combo has loaded, so the preview
        /// for the initial value appears without a user change.
        /// </summary>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is ComboBox)
                {
                    var cb = sender as ComboBox;
                    if (cb.SelectionBoxItem != null && cb.SelectedItem as KeyValue != null)
                    {
                        var kv = cb.SelectedItem as KeyValue;

                        OpeningHeaderType openingHeaderType = OpeningHeaderType.L0Y1XL0Y0Z;
                        OpeningSillType openingSillType = OpeningSillType.S0Y0X;
                        TrimmerType trimmerType = TrimmerType.BottomFrameToHeader;
                        bool drawWindow = false;
                        if (Enum.TryParse(kv.Key, out openingHeaderType))
                        {
                            var isToTopStud = kv.Tag == "TopSupportHeaderStud";

                            var mv3 = new ModelVisual3D();
                            Configuration3D.Clear();
                            Configuration3D = new ObservableCollection<Visual3D>(GetBeamsByConfig(openingHeaderType, !isToTopStud));
                            Configuration3D.Add(new HelixToolkit.Wpf.DefaultLights());

                        }
                        else if (Enum.TryParse(kv.Key, out openingSillType))
                        {
                            var mv3 = new ModelVisual3D();

                            Configuration3D.Clear();
                            Configuration3D = new ObservableCollection<Visual3D>(GetBeamsByConfig(openingSillType));
                            Configuration3D.Add(new HelixToolkit.Wpf.DefaultLights());
                        }
                        else if (Enum.TryParse(kv.Key, out trimmerType))
                        {
                            switch (trimmerType)
                            {
                                case TrimmerType.BottomFrameToHeader:
                                    {
                                        SetImage("BottomFrameToHeader");
                                    }
                                    break;
                                case TrimmerType.SillToHeader:
                                case TrimmerType.SplittedSillToHeader:
                                case TrimmerType.SplittedSillToSplittedHeader:
                                case TrimmerType.SillToSplittedHeader:
                                    {
                                        SetImage("SillToHeader");
                                    }
                                    break;
                                case TrimmerType.SillToTopFrame:
                                    {
                                        SetImage("SillToTopFrame");
                                    }
                                    break;
                                case TrimmerType.BottomFrameToTopFrame:
                                case TrimmerType.BottomFrameToTopSupportHeader:
                                    {
                                        SetImage("BottomFrameToTopFrame");
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Preview at initialization for header and sill keys only; trimmer keys are not handled
        /// here. Nothing happens when no KeyValue is selected yet.
        /// </summary>
        private void ComboBox_Initialized(object sender, EventArgs e)
        {
            try
            {
                if (sender is ComboBox)
                {
                    var cb = sender as ComboBox;
                    if (cb.SelectionBoxItem != null && cb.SelectedItem as KeyValue != null)
                    {
                        var kv = cb.SelectedItem as KeyValue;

                        OpeningHeaderType openingHeaderType = OpeningHeaderType.L0Y1XL0Y0Z;
                        OpeningSillType openingSillType = OpeningSillType.S0Y0X;
                        bool drawWindow = false;
                        if (Enum.TryParse(kv.Key, out openingHeaderType))
                        {
                            var isToTopStud = kv.Tag == "TopSupportHeaderStud";

                            var mv3 = new ModelVisual3D();
                            Configuration3D.Clear();
                            Configuration3D = new ObservableCollection<Visual3D>(GetBeamsByConfig(openingHeaderType, isToTopStud));
                            Configuration3D.Add(new HelixToolkit.Wpf.DefaultLights());

                        }
                        else if (Enum.TryParse(kv.Key, out openingSillType))
                        {
                            var mv3 = new ModelVisual3D();

                            Configuration3D.Clear();
                            Configuration3D = new ObservableCollection<Visual3D>(GetBeamsByConfig(openingSillType));
                            Configuration3D.Add(new HelixToolkit.Wpf.DefaultLights());
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Switches the framing configuration being edited. It sets the global lock flag from the
        /// predefined flag. It rebinds the view when the name differs from the current one or when
        /// e is null; the first selection builds WPF inline; reselecting the same name with real
        /// args rebuilds nothing. Then it stores the default name on the controller, updates the
        /// warning, refreshes the controller's buttons, raises ConfigurationChanged and saves
        /// marks.
        /// </summary>
        public void cbConfigs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // sender must be a ComboBox; the nogging handlers pass a new ComboBox with null
                // args to force a rebind.
                if (sender is ComboBox)
                {
                    var cb = cbConfigs.SelectedItem as FrameConfigurationInfo;
                    if (cb != null)
                    {
                        GLOBAL_STATE.IS_LOCKED_CONFIG = cb.IsPedefinedConfig;
                        if ((this._currentConfiguration != null && this._currentConfiguration.ConfigurationName != cb.ConfigurationName) || e == null)
                        {
                            BindConfigurationToView(cb);
                        }
                        else
                        {
                            if (_currentConfiguration == null)
                            {
                                // The first-selection path repeats BindConfigurationToView's
                                // steps, except that it does not restore the material index.
                                CurrentConfiguration = cb;
                                this.WPF = null;
                                WPF = new DefaultFrameInfoWPF(cb, _doc,
                               _globalBeams, _globalDetails,
                                         this, _ft,
                                              cb.DefaultCommonFramingSettings.ConfigType,
                                              _RefreshControls);
                                WPF.FormMultiConfigController = _ConfigController;
                                DataContext = null;
                                DataContext = WPF.TreeTabs;


                                cbConfigType.DataContext = null;
                                // First throws when the named parameter is missing; the outer
                                // catch then skips everything after it.
                                cbConfigType.DataContext = WPF.CommonSettingsVm.RuleParameters.First(x => x.Name == "ruleConfigurationType");
                                if (WPF.OpeningConfigOrJoinedOpeningConfigController == null)
                                {
                                    cbMaterialType.DataContext = null;
                                    cbMaterialType.DataContext = WPF.CommonSettingsVm.RuleParameters.First(
                                        x => x.Name == "CommonTypeInfoBaseruleMaterial");
                                }

                                listBox.SelectedIndex = 0;
                            }
                        }

                        if (_currentConfiguration != null && _ConfigController != null)
                        {
                            // The default name follows the current configuration, which is the one
                            // just bound.
                            _ConfigController.DefaultConfig = _currentConfiguration.ConfigurationName;
                        }
                        ShowWariningLabelIfConfigHasInvalidTypes(cb);

                    }

                    if (_ConfigController != null)
                    {
                        _ConfigController.SetConfigurationControls();

                    }

                    if (ConfigurationChanged != null)
                    {
                        ConfigurationChanged(_currentConfiguration);
                    }
                    this.PersistMark();
                }
            }
            catch { }
        }
        /// <summary>
        /// Raised after each configuration switch with the current configuration, which may still
        /// be null if nothing was bound.
        /// </summary>
        public Action<FrameConfigurationInfo> ConfigurationChanged;

        /// <summary>
        /// OK is disabled and the warning shown while the configuration has types that were not
        /// found; a valid configuration re-enables OK and collapses the warning.
        /// </summary>
        public void ShowWariningLabelIfConfigHasInvalidTypes(FrameConfigurationInfo config)
        {
            buttonOk.IsEnabled = config.IsValid;
            if (config.IsValid)
            {
                labelWarning.Visibility = Visibility.Collapsed;
            }
            else
            {
                labelWarning.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Rebuilds the view for config. It sets CurrentConfiguration, replaces WPF with a new
        /// DefaultFrameInfoWPF for the configuration's type and the cached beams and details, links
        /// the controller, and rebinds the DataContexts. Each DataContext is cleared first, because
        /// assigning the same object again would not refresh its bindings.
        /// </summary>
        public void BindConfigurationToView(FrameConfigurationInfo config)
        {

            CurrentConfiguration = config;

            this.WPF = null;
            WPF = new DefaultFrameInfoWPF(config, _doc,
               _globalBeams, _globalDetails,
                        this, _ft,
                        config.DefaultCommonFramingSettings.ConfigType,
                        _RefreshControls);

            WPF.FormMultiConfigController = _ConfigController;
            DataContext = null;
            DataContext = WPF.TreeTabs;


            cbConfigType.DataContext = null;
            cbConfigType.DataContext = WPF.CommonSettingsVm.RuleParameters.First(
                x => x.Name == "ruleConfigurationType");
            // The material index is saved before the combo's DataContext changes and put back
            // after it.
            var st = cbMaterialType.SelectedIndex;
            // With an opening or join controller (OpeningConfigOrJoinedOpeningConfigController set), the material combo is left to
            // BindCurrentConfig.
            if (WPF.OpeningConfigOrJoinedOpeningConfigController == null)
            {
                cbMaterialType.DataContext = null;
                cbMaterialType.DataContext = WPF.CommonSettingsVm.RuleParameters.First(
                    x => x.Name == "CommonTypeInfoBaseruleMaterial");
                try
                {
                    // An out-of-range index throws and is ignored, leaving the combo's own
                    // selection.
                    cbMaterialType.SelectedIndex = st;
                }
                catch { }
            }


            // Selecting the first tree node shows the tabs of the rebuilt tree.
            listBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Saves the current configuration under its own name. With SaveAllConfigs, it compares the
        /// find-types-by-id flag before and after refreshing the tool settings. If the flag
        /// flipped, TEMPORARY_FIND_TYPES_BY_ID is set to the old value, the types are looked up and
        /// the configurations re-saved, and then every saved configuration is written to the
        /// repository and its dimensioning and join settings are rebuilt and persisted.
        /// </summary>
        private void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._currentConfiguration != null)
                {
                    // The last argument is "X" here and in rename, while Save As passes a new GUID
                    // string.
                    WPF.PersistConfig(_doc, "", true, "X");
                    if (SaveAllConfigs)
                    {
                        var s = GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID;
                        WPF.instanceToolSettingsVM.UpdateFromRuleParameters(RDOC.ProjectDocument);
                        WPF.typeToolSettingsVM.UpdateFromRuleParameters(RDOC.ProjectDocument);
                        // Example: s true and a new value of false gives fromTrueToFalse, so the
                        // temporary flag is set back to true; the opposite flip sets it to false.
                        var fromTrueToFalse = s != WPF.typeToolSettingsVM.Base.FindTypesById &&
                                        !WPF.typeToolSettingsVM.Base.FindTypesById;

                        var fromFalseToTrue = s != WPF.typeToolSettingsVM.Base.FindTypesById &&
                                                WPF.typeToolSettingsVM.Base.FindTypesById;
                        if (fromFalseToTrue || fromTrueToFalse)
                        {

                            if (fromFalseToTrue)
                            {
                                GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = false;
                            }
                            if (fromTrueToFalse)
                            {
                                GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = true;
                            }
                            var frs = new ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.TemporalyFindTypesByIdCustomConnectionHelper();
                            frs.FindTypesAndResaveConfigurations();
                            var cfgs = MultiConfigController.GetSavedConfigurations("configs", RDOC.ProjectDocument,
                                _globalBeams, _globalDetails);
                            // The repository is fetched with true and each reloaded configuration
                            // is persisted into it before the per-configuration rebuild below.
                            var rep = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
                            cfgs.ForEach(x => rep.Persist(x));
                            foreach (var v in cfgs)
                            {
                                // Each configuration gets a bearing and a non-bearing data record.
                                // The join type is switched to DoorToWindow after the
                                // window-window pass, so the same records serve the door-window
                                // pass.
                                var confData = new FrameConfigurationData(v.GUID, v.ConfigurationName, ConfigurationType.NONE,
                                                            BearingType.Bearing,
                                                            WallOpeningType.Door, OpeningOpeningJoinType.WindowToWindow);
                                // The steel tool uses steel; every other tool uses wood.
                                var scs = StructuralMaterialType.Wood;
                                if (GLOBAL_STATE.IsSteelTool())
                                {
                                    scs = StructuralMaterialType.Steel;
                                }
                                var dimensioningConfigs = CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confData, scs, _globalBeams, v?.DefaultVerticalStudsInfo?.Block);
                                dimensioningConfigs.ForEach(x => x.Persist(confData));

                                var confDataNonBearing = new FrameConfigurationData(v.GUID, v.ConfigurationName, ConfigurationType.NONE,
                                                            BearingType.NonBearing,
                                                            WallOpeningType.Door, OpeningOpeningJoinType.WindowToWindow);
                                var dimensioningConfigsNonBearing = CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confDataNonBearing, scs, _globalBeams, v?.DefaultVerticalStudsInfo?.Block);
                                dimensioningConfigsNonBearing.ForEach(x => x.Persist(confDataNonBearing));


                                var windowToWindowJoinConfigs = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, scs, _globalBeams);
                                windowToWindowJoinConfigs.ForEach(x => x.Persist(confData));
                                var windowToWindowJoinConfigsNonBearing = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confDataNonBearing, scs, _globalBeams);
                                windowToWindowJoinConfigsNonBearing.ForEach(x => x.Persist(confDataNonBearing));


                                confData.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;

                                var doorToWindowJoinConfigs = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, scs, _globalBeams);
                                doorToWindowJoinConfigs.ForEach(x => x.Persist(confData));
                                confDataNonBearing.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;

                                var doorToWindowJoinConfigsNonBearing = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confDataNonBearing, scs, _globalBeams);
                                doorToWindowJoinConfigsNonBearing.ForEach(x => x.Persist(confDataNonBearing));
                            }
                        }
                    }
                }
                PersistMark();
            }
            catch { }
        }

        /// <summary>
        /// Copies the selected configuration's folder (XML files, including subfolders) to a new
        /// name and saves the current view under that name with a new GUID. With nothing selected
        /// and a MultiConfigController, the controller supplies a configuration and the suggested
        /// name ends with "_". The name must be a valid file name, differ from the current name and
        /// not be "Select Configuration". The new name then becomes the default and the controls
        /// refresh.
        /// </summary>
        private void btSaveAs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string result = null;
                var cb = cbConfigs.SelectedItem as FrameConfigurationInfo;

                var defaultSelf = false;
                if (cb == null)
                {
                    if (this._ConfigController is MultiConfigController)
                    {
                        defaultSelf = true;
                        cb = (this._ConfigController as MultiConfigController).SaveAsClickedOnNoConfiguration();
                    }
                }
                if (cb != null)
                {
                    var formGetValue = new FormGetValue((btSaveAs.Content).ToString(), typeof(string), Mui.Localization.GetString("messageEnterConfigurationName"));

                    if (result != "Select Configuration")
                    {
                        if (defaultSelf)
                        {
                            formGetValue.SetDefaultValueString(cb.ConfigurationName + "_");
                        }
                        else
                        {
                            formGetValue.SetDefaultValueString(cb.ConfigurationName);
                        }
                    }
                    else
                    {
                        formGetValue.SetDefaultValueString("Framing Configuration");
                    }
                    // The dialog and its text box are both widened by 200.
                    formGetValue.Width = formGetValue.Width + 200;
                    formGetValue.TexBoxValue.Width = formGetValue.TexBoxValue.Width + 200;
                    if (formGetValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        result = formGetValue.ReturnValue;
                        if (FileNameUtils.IsFileNameValid(result) && cb.ConfigurationName != result
                                    && result != "Select Configuration")
                        {
                            var configFolder = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                            // The copy comes before the save, so the new name starts with the old
                            // folder's XML files.
                            InputOutputUtilities.CopyDirectoryAndSubDirectories(Path.Combine(configFolder, cb.ConfigurationName), Path.Combine(configFolder, result), true, "*.xml");
                            if (!defaultSelf)
                            {

                                // With a selected configuration only the new name is passed; with
                                // a controller-supplied one, cb itself is saved under the new
                                // name.
                                WPF.PersistConfig(_doc, result, false, Guid.NewGuid().ToString());
                            }
                            else
                            {

                                WPF.PersistConfig(_doc, cb, result, false, Guid.NewGuid().ToString());
                            }
                            _ConfigController.DefaultConfig = result;
                            _ConfigController.RefreshControls(cb.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());


                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Renames the folder and saves under the new name, keeping the predefined flag; only when
        /// the new file can be read back is the old repository entry removed, else the folder and
        /// the configuration get their old name back. An invalid or unchanged name does nothing.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            string result = null;
            var cb = cbConfigs.SelectedItem as FrameConfigurationInfo;
            if (cb != null)
            {
                var formGetValue = new FormGetValue((btRename.Content).ToString(), typeof(string), Mui.Localization.GetString("messageEnterConfigurationName"));
                formGetValue.SetDefaultValueString(cb.ConfigurationName);
                formGetValue.Width = formGetValue.Width + 200;
                formGetValue.TexBoxValue.Width = formGetValue.TexBoxValue.Width + 200;
                if (formGetValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    result = formGetValue.ReturnValue;
                    if (FileNameUtils.IsFileNameValid(result) && cb.ConfigurationName != result)
                    {
                        var configFolder = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                        // A copy of the old name and file name is kept both to roll back and to
                        // delete the old repository entry.
                        var old = new FrameConfigurationInfo(cb.ConfigurationName) { ConfigurationFileName = cb.ConfigurationFileName };
                        InputOutputUtilities.RenameDirectory(Path.Combine(configFolder, old.ConfigurationName), Path.Combine(configFolder, result));
                        WPF.PersistConfig(_doc, result, cb.IsPedefinedConfig, "X");
                        // Reading the configuration back by its new name is the success test; on
                        // failure the folder and cb get their old names back.
                        if (WallPlusConfigRepository.GetConfigurationByName(result) == null)
                        {
                            InputOutputUtilities.RenameDirectory(Path.Combine(configFolder, result), Path.Combine(configFolder, old.ConfigurationName));
                            cb.ConfigurationName = old.ConfigurationName;
                            cb.ConfigurationFileName = old.ConfigurationFileName;
                            return;
                        }

                        // Names that differ only in letter case skip the delete. Example: "Wall"
                        // renamed to "WALL" keeps the entry, while "Wall" renamed to "Wall2"
                        // deletes "Wall".
                        if (!string.Equals(old.ConfigurationName, result, StringComparison.OrdinalIgnoreCase))
                        {
                            WallPlusConfigRepository.GetConfigurationsRepository().Delete(old);
                        }
                        _ConfigController.DefaultConfig = result;
                        _ConfigController.RefreshControls(cb.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());


                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with the configuration name in the message, then removes the
        /// repository entry, deletes the folder and refreshes the controls. There is no try here,
        /// so errors reach the caller.
        /// </summary>
        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            string result = null;
            var cb = cbConfigs.SelectedItem as FrameConfigurationInfo;
            if (cb != null)
            {
                if (System.Windows.MessageBox.Show(
                            string.Format(ZenveFen.CommonControls.Resources.TranslationUtils.GetString("messageAreYouSureYouWantToDeleteFile"), cb.ConfigurationName), Mui.Localization.GetString("buttonDelete"), MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                {
                    WallPlusConfigRepository.GetConfigurationsRepository().Delete(cb);
                    var configFolder = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                    InputOutputUtilities.DeleteDirectory(Path.Combine(configFolder, cb.ConfigurationName));

                    _ConfigController.RefreshControls(cb.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());

                }
            }
        }

        /// <summary>
        /// Removes the horizontal or vertical nogging at the current tab index, and never removes
        /// the last tab. With a frame (WPF.Frame set) it also deletes the nogging's Revit elements,
        /// drops its manager and view model, renumbers the rest and renames the tree tabs. Without
        /// one it removes the nogging from CurrentConfiguration and rebinds. The settings, manager
        /// and view-model lists are all indexed by the tab index, so they must stay in the same
        /// order.
        /// </summary>
        private void btDeleteTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollectionEx<NameIRuleParameterProviderExtended> collection = this.DataContext as ObservableCollectionEx<NameIRuleParameterProviderExtended>;
                var selectedItem = collection[listBox.SelectedIndex];
                var lastlistSelIndex = listBox.SelectedIndex;
                var lastTabSelIndex = tc.SelectedIndex;
                if (tc.Items.Count <= 1)
                {
                    return;
                }
                if (selectedItem.TAG == "Nogging")
                {
                    if (WPF?.Frame != null)
                    {
                        try
                        {
                            var index = 0;
                            WPF.Frame.DefaultFrameInfo.NoggingsConfiguration.Noggings.RemoveAt(lastTabSelIndex);
                            var nogManager = WPF.Frame.NoggingManagers.Managers[lastTabSelIndex];
                            var elems = nogManager.GetAllBeams(_doc);
                            // The beams are fetched through the manager and deleted before the
                            // manager is removed from the list.
                            DocumentUtils.DeleteElements(elems, _doc);
                            WPF.Frame.NoggingManagers.Managers.RemoveAt(lastTabSelIndex);
                            var ne = selectedItem.RuleParamProvider;
                            ne.RemoveAt(lastTabSelIndex);
                            // tc gets a new collection, so it shows the list without the removed
                            // tab.
                            tc.ItemsSource = new ObservableCollection<IRuleParameterExtendedProvider>(ne);
                            index = 0;
                            ne.ForEachExt((tab) =>
                                {

                                    var nogTab = tab as NoggingBlockVm;
                                    if (nogTab == null)
                                    {
                                        return;
                                    }
                                    // index++ inside the closure numbers the NoggingBlockVm items
                                    // 0, 1, 2 in list order; other view-model kinds are skipped
                                    // without using a number.
                                    nogTab.SetIndex(index++);
                                });
                            WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                            tc.SelectedIndex = 0;
                        }
                        catch { }
                    }
                    else
                    {
                        CurrentConfiguration.NoggingsConfiguration.Noggings.Remove(CurrentConfiguration.NoggingsConfiguration.Noggings[lastTabSelIndex]);
                        this.cbConfigs.SelectedItem = this.CurrentConfiguration;
                        // A new ComboBox with null args passes the sender check and, because e is
                        // null, forces BindConfigurationToView; the same tree node is then
                        // selected again.
                        cbConfigs_SelectionChanged(new ComboBox(), null);
                        listBox.SelectedIndex = lastlistSelIndex;
                        tc.SelectedIndex = 0;


                    }
                }
                else if (selectedItem.TAG == "VerticalNogging")
                {
                    if (WPF?.Frame != null)
                    {
                        try
                        {
                            var index = 0;
                            WPF.Frame.DefaultFrameInfo.VerticalNoggingsConfiguration.Noggings.RemoveAt(lastTabSelIndex);
                            var nogManager = WPF.Frame.VerticalNoggingManagers.Managers[lastTabSelIndex];
                            var elems = nogManager.GetAllBeams(_doc);
                            DocumentUtils.DeleteElements(elems, _doc);
                            WPF.Frame.VerticalNoggingManagers.Managers.RemoveAt(lastTabSelIndex);
                            var ne = selectedItem.RuleParamProvider;
                            ne.RemoveAt(lastTabSelIndex);
                            tc.ItemsSource = new ObservableCollection<IRuleParameterExtendedProvider>(ne);
                            index = 0;
                            ne.ForEachExt((tab) =>
                            {

                                var nogTab = tab as NoggingBlockVm;
                                if (nogTab == null)
                                {
                                    return;
                                }
                                nogTab.SetIndex(index++);
                            });
                            WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                            tc.SelectedIndex = 0;
                        }
                        catch { }
                    }
                    else
                    {
                        CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.Remove(CurrentConfiguration.VerticalNoggingsConfiguration.Noggings[lastTabSelIndex]);
                        this.cbConfigs.SelectedItem = this.CurrentConfiguration;
                        cbConfigs_SelectionChanged(new ComboBox(), null);
                        listBox.SelectedIndex = lastlistSelIndex;
                        tc.SelectedIndex = 0;
                    }
                }
            }
            catch { }


        }

        /// <summary>
        /// Adds a nogging by cloning the current tab's settings with CloneXML. If that fails, for
        /// example when no tab is selected and the index is −1, it builds default settings and
        /// copies the family, type name and UID of the first existing nogging's block type. With a
        /// frame it adds the settings and a new manager, refreshes the view models, rebinds tc and
        /// selects the new tab. Otherwise it adds the settings to CurrentConfiguration and rebinds.
        /// </summary>
        private void btAddTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollectionEx<NameIRuleParameterProviderExtended> collection = this.DataContext as ObservableCollectionEx<NameIRuleParameterProviderExtended>;
                var selectedItem = collection[listBox.SelectedIndex];
                var lastlistSelIndex = listBox.SelectedIndex;
                var lastTabSelIndex = tc.SelectedIndex;
                if (selectedItem.TAG == "Nogging")
                {
                    NoggingSettings newNoggingSettings = null;
                    try
                    {
                        if (CurrentConfiguration != null)
                        {
                            // When both CurrentConfiguration and a frame exist, the clone comes
                            // from the configuration but is added to the frame below.
                            newNoggingSettings = CurrentConfiguration.NoggingsConfiguration.Noggings[lastTabSelIndex].CloneXML<NoggingSettings>();
                        }
                        else
                        {
                            newNoggingSettings = WPF.Frame.NoggingManagers.Managers[lastTabSelIndex].Settings.CloneXML();
                        }
                    }
                    catch
                    {
                        newNoggingSettings = new NoggingSettings(NoggingInfo.GetConfig());
                        SerializedTypeByDepth firstBlockType = null;
                        if (CurrentConfiguration != null)
                        {
                            firstBlockType = CurrentConfiguration.NoggingsConfiguration.Noggings.FirstOrDefault()?.Block.Block.Definition.Items.FirstOrDefault()?.TypeDefinition;

                        }
                        else
                        {
                            firstBlockType = WPF.Frame.NoggingManagers?.Managers?.FirstOrDefault()?.Settings?.Block?.Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;
                        }
                        if (firstBlockType != null)
                        {
                            newNoggingSettings.Block.Block.Definition.Items[0].TypeDefinition.TypeFamilyName = firstBlockType.TypeFamilyName;
                            newNoggingSettings.Block.Block.Definition.Items[0].TypeDefinition.TypeName = firstBlockType.TypeName;
                            newNoggingSettings.Block.Block.Definition.Items[0].TypeDefinition.TypeUID = firstBlockType.TypeUID;
                        }
                    }
                    if (WPF.Frame != null)
                    {
                        WPF.Frame.DefaultFrameInfo.NoggingsConfiguration.Noggings.Add(newNoggingSettings);
                        var nogManager = new NoggingsManager(newNoggingSettings);
                        WPF.Frame.NoggingManagers.Managers.Add(nogManager);

                        // The manager is refreshed from the form first; then the refresh delegate
                        // runs and insertNoggings_Rule is re-raised so the view models include the
                        // new manager.
                        WPF.StandartNoggingsManager.UpdateFromRuleParameters(_doc);
                        WPF.RefreshStandardNoggingManagers.Invoke();
                        WPF.StandartNoggingsManager.RaisePropertyChanged(
                           "insertNoggings_Rule");



                        // The tree node's provider list is replaced by the refreshed view models,
                        // so the next tree selection shows the new tab.
                        var nea = new ObservableCollectionEx<IRuleParameterExtendedProvider>(WPF.StandartNoggingsManager.ViewModels);

                        selectedItem.RuleParamProvider = nea;
                        tc.ItemsSource = nea;
                        WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                        try
                        {
                            // The new horizontal nogging is the last tab.
                            this.tc.SelectedIndex = this.tc.Items.Count - 1;
                        }
                        catch
                        {
                            tc.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        CurrentConfiguration.NoggingsConfiguration.Noggings.Add(newNoggingSettings);
                        this.cbConfigs.SelectedItem = this.CurrentConfiguration;
                        cbConfigs_SelectionChanged(new ComboBox(), null);
                        listBox.SelectedIndex = lastlistSelIndex;
                        try
                        {
                            // The new entry is last in the configuration's list, and that index is
                            // selected.
                            this.tc.SelectedIndex = CurrentConfiguration.NoggingsConfiguration.Noggings.Count() - 1;
                        }
                        catch
                        {
                            this.tc.SelectedIndex = 0;
                        }
                    }
                }
                else if (selectedItem.TAG == "VerticalNogging")
                {
                    NoggingSettings newNoggingSettings = null;
                    try
                    {
                        if (CurrentConfiguration != null)
                        {
                            newNoggingSettings = CurrentConfiguration.VerticalNoggingsConfiguration.Noggings[lastTabSelIndex].CloneXML();
                        }
                        else
                        {
                            newNoggingSettings = WPF.Frame.VerticalNoggingManagers.Managers[lastTabSelIndex].Settings.CloneXML();
                        }
                    }
                    catch
                    {
                        newNoggingSettings = new NoggingSettings(NoggingInfo.GetConfig());
                        // Default vertical settings are switched to the vertical nogging stud
                        // type; cloned settings keep the type they had.
                        newNoggingSettings.Settings.StudsType = StudType.VerticalNoggingStud;
                        SerializedTypeByDepth firstBlockType = null;
                        if (CurrentConfiguration != null)
                        {
                            firstBlockType = CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.FirstOrDefault()?.Block.Block.Definition.Items.FirstOrDefault()?.TypeDefinition;

                        }
                        else
                        {
                            firstBlockType = WPF.Frame.VerticalNoggingManagers?.Managers?.FirstOrDefault()?.Settings?.Block?.Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;
                        }
                        if (firstBlockType != null)
                        {
                            newNoggingSettings.Block.Block.Definition.Items[0].TypeDefinition.TypeFamilyName = firstBlockType.TypeFamilyName;
                            newNoggingSettings.Block.Block.Definition.Items[0].TypeDefinition.TypeName = firstBlockType.TypeName;
                            newNoggingSettings.Block.Block.Definition.Items[0].TypeDefinition.TypeUID = firstBlockType.TypeUID;
                        }
                    }
                    if (WPF.Frame != null)
                    {
                        WPF.Frame.DefaultFrameInfo.VerticalNoggingsConfiguration.Noggings.Add(newNoggingSettings);
                        var nogManager = new NoggingsManager(newNoggingSettings);
                        WPF.Frame.VerticalNoggingManagers.Managers.Add(nogManager);



                        WPF.VerticalNoggingsManager.UpdateFromRuleParameters(_doc);
                        WPF.RefreshVerticalNoggingManagers.Invoke();
                        WPF.VerticalNoggingsManager.RaisePropertyChanged(
                           "insertNoggings_Rule");


                        var nea = new ObservableCollectionEx<IRuleParameterExtendedProvider>(WPF.VerticalNoggingsManager.ViewModels);
                        // Free-nogging view models follow the standard ones in tc's items.
                        nea.AddRange(WPF.VerticalFreeNoggingsManager.ViewModels);
                        selectedItem.RuleParamProvider = nea;
                        tc.ItemsSource = nea;
                        WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                        try
                        {
                            // Because free-nogging view models follow, Count − 2 lands on the new
                            // nogging only when exactly one free-nogging view model comes after
                            // it.
                            this.tc.SelectedIndex = this.tc.Items.Count - 2;
                        }
                        catch
                        {
                            tc.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.Add(newNoggingSettings);
                        this.cbConfigs.SelectedItem = this.CurrentConfiguration;
                        cbConfigs_SelectionChanged(new ComboBox(), null);
                        listBox.SelectedIndex = lastlistSelIndex;
                        try
                        {
                            this.tc.SelectedIndex = CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.Count() - 1;
                        }
                        catch
                        {
                            this.tc.SelectedIndex = 0;
                        }
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// F1 is only marked handled. F9 saves WPF, toggles the depth-by-core read-only setting and
        /// rebinds with null args, so the rebuilt view models use the new setting. F12 toggles both
        /// the type and the instance tool settings, and F8 toggles only the instance settings.
        /// </summary>
        private void XXYYZZ_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.F1)
                {
                    e.Handled = true;
                }
                else if (e.Key == Key.F9)
                {
                    WPF.Persist(_doc);
                    GLOBAL_SETTINGS.IS_DEPTH_BY_CORE_READONLY = !GLOBAL_SETTINGS.IS_DEPTH_BY_CORE_READONLY;
                    this.cbConfigs_SelectionChanged(cbConfigs, null);

                }
                else if (e.Key == Key.F12)
                {
                    this.WPF.typeToolSettingsVM?.ShowHideSettings();
                    this.WPF.instanceToolSettingsVM?.ShowHideSettings();

                }
                else if (e.Key == Key.F8)
                {
                    this.WPF.instanceToolSettingsVM?.ShowHideSettings();

                }
            }
            catch { }
        }

        /// <summary>
        /// Re-entry guard for the Framing broadcast in dataGrid1_CellEditEnding: while it is true,
        /// the nested commit does not repeat the broadcast.
        /// </summary>
        bool cellValueChanging = false;

        private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                this.cellValueChanging = true;
                this.cellValueChanging = false;
            }
            catch
            {
                this.cellValueChanging = false;
            }
        }

        /// <summary>
        /// Editing a text cell in the column headed "Framing" copies the typed text to every mark
        /// row, in MARKS and in the mark settings, then commits pending edits and refreshes the
        /// grid. Example: typing "WF" in one row sets Framing to "WF" on all rows.
        /// </summary>
        private void dataGrid1_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (!cellValueChanging && e.EditingElement is TextBox)
                {
                    var te = e.EditingElement as TextBox;
                    if (e.Column.Header.ToString() == "Framing")
                    {
                        cellValueChanging = true;
                        foreach (var item in this.MARKS)
                        {
                            item.Framing = te.Text;
                        }

                        foreach (var item in this._markConf.StudsMarkParameters)
                        {
                            item.Framing = te.Text;
                        }
                        this.CommitTables(tc);
                        ((DataGrid)sender).Items.Refresh();
                        cellValueChanging = false;
                    }
                }
            }
            catch
            {
                // The flag is reset on failure, so later edits are not blocked.
                cellValueChanging = false;
            }
        }

        /// <summary>
        /// Short form with an empty types filter and end extension enabled.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase,
                                      Autodesk.Revit.DB.Structure.StructuralMaterialType materialType, ConfigurationType ct)
        {
            var extendEndsEnabled = true;
            BindCurrentConfig(configBase, materialType,

                 DefaultFrameInfoWPF.GetEmptyTypesFilter(),
                 extendEndsEnabled, ct);
        }

        /// <summary>
        /// Rebinds the window to a joined-opening, opening or details configuration. WPF is rebuilt
        /// for that kind with both controllers attached, TreeTabs becomes the DataContext, and the
        /// first tree node is selected. Any other kind leaves WPF null, the DataContext step
        /// throws, and the catch skips it. OpenningConfigurationChanged is then raised with the
        /// config and OpeningConfData.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType,
                                      TypesFilter typesFilter, bool extendEndsEnabled, ConfigurationType ct)
        {
            try
            {
                try
                {
                    // The material handler is detached while the combo is refilled, so filling it
                    // does not trigger a controller refresh; removing a handler that is not
                    // attached has no effect.
                    cbMaterialType.SelectionChanged -= CbMaterialType_OnSelectionChanged;
                }
                catch { }
                this.SetWarningLabels(configBase);

                this.InitMaterialsCombobox(materialType);
                this.WPF = null;

                if (configBase is JoinedOpeningConfig)
                {
                    var joinedOpeningConfig = (configBase as JoinedOpeningConfig);

                    WPF = new DefaultFrameInfoWPF(
                        joinedOpeningConfig.JoinType,
                        new DefaultFrameInfo(),
                        extendEndsEnabled,
                        joinedOpeningConfig, this._doc,
                        this._globalBeams, this, _ft,
                        ct, materialType, typesFilter)
                    {
                        FormMultiConfigController = this._ConfigController,
                        OpeningConfigOrJoinedOpeningConfigController = this.OpeningConfigOrJoinedOpeningConfigController
                    };
                }
                else if (configBase is FrameInfoOpeningConfig)
                {
                    var joinedOpeningConfig = ((FrameInfoOpeningConfig)configBase);
                    // Opening configurations take the global material type rather than the
                    // materialType argument.
                    WPF = new DefaultFrameInfoWPF(
                        joinedOpeningConfig.OpeningType,
                        typesFilter,
                        extendEndsEnabled,
                        new DefaultFrameInfo(),
                        joinedOpeningConfig, this._doc,
                        this._globalBeams, this, _ft,
                        ct, GLOBAL_STATE.GetCurrentStructuralMaterialType())
                    {
                        FormMultiConfigController = this._ConfigController,
                        OpeningConfigOrJoinedOpeningConfigController = this.OpeningConfigOrJoinedOpeningConfigController
                    };
                }
                else if (configBase is FrameDetailsConfiguration)
                {
                    var conf = (configBase as FrameDetailsConfiguration);
                    WPF = new DefaultFrameInfoWPF(conf,
                         this._doc, this._globalDetails, this,
                        _ft, ct, this._RefreshControls, materialType)
                    {
                        FormMultiConfigController = this._ConfigController,
                        OpeningConfigOrJoinedOpeningConfigController = this.OpeningConfigOrJoinedOpeningConfigController
                    };
                }

                this.DataContext = null;
                this.DataContext = this.WPF.TreeTabs;
                this.listBox.SelectedIndex = 0;
            }
            catch { }
            try
            {
                // Reattached after the bind even when the bind failed, so later user changes reach
                // the controller again.
                cbMaterialType.SelectionChanged += CbMaterialType_OnSelectionChanged;
            }
            catch { }

            try
            {
                if (OpenningConfigurationChanged != null)
                {
                    OpenningConfigurationChanged(configBase, OpeningConfData);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills the material combo with exactly one entry: wood, precast concrete, or steel for
        /// every other value. Selection succeeds only when the entry's value equals materialType,
        /// so for a material other than these three First throws and the combo keeps no selection.
        /// </summary>
        private void InitMaterialsCombobox(StructuralMaterialType materialType)
        {
            try
            {
                var list = new List<EnumerationMember>();
                var wood = new EnumerationMember();
                wood.Description = "Wood1";
                wood.Value = Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood;

                var steel = new EnumerationMember();
                steel.Description = "Steel1";
                steel.Value = Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel;

                var prec = new EnumerationMember();
                prec.Description = "Precast Concrete1";
                prec.Value = Autodesk.Revit.DB.Structure.StructuralMaterialType.PrecastConcrete;

                if (materialType == Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood)
                {
                    list.Add(
                        wood
                        );
                }
                else if (materialType == Autodesk.Revit.DB.Structure.StructuralMaterialType.PrecastConcrete)
                {
                    list.Add(
                        prec
                        );
                }
                else
                {
                    list.Add(
                    steel);

                }


                var casted = list;
                // The DataContext is cleared so the combo no longer follows the rule parameter
                // that BindConfigurationToView binds it to; ItemsSource supplies the list instead.
                this.cbMaterialType.DataContext = null;
                this.cbMaterialType.ItemsSource = casted;
                this.cbMaterialType.DisplayMemberPath = "Description";
                this.cbMaterialType.SelectedItem = casted.First(x => (Autodesk.Revit.DB.Structure.StructuralMaterialType)x.Value == materialType);
            }
            catch { }
        }

        /// <summary>
        /// OK follows the configuration's validity, and the label text is set to the missing-types
        /// warning. A valid configuration collapses the label, for opening configurations through
        /// ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning; only an invalid one shows it. The
        /// red foreground is set only on the valid path.
        /// </summary>
        private void SetWarningLabels(IXmlConfigurationBase configBase)
        {
            try
            {
                this.buttonOk.IsEnabled = configBase.IsValid;
                this.labelWarning.Content = Mui.Localization.GetString("warningSomeTypesInConfNotFound", "Some types in configuration was not found in current project.");
                if (configBase.IsValid)
                {
                    this.labelWarning.Foreground = new SolidColorBrush(Colors.Red);
                    if (configBase is FrameInfoOpeningConfig)
                    {
                        ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning();
                    }
                    else
                    {
                        this.labelWarning.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    this.labelWarning.Visibility = Visibility.Visible;
                }
            }
            catch { }
        }

        /// <summary>
        /// Collapses the warning label and does nothing else.
        /// </summary>
        public void ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning()
        {
            this.labelWarning.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Passed by ref to the controller constructors, which can write it, and then passed on to
        /// each DefaultFrameInfoWPF built for configurations and details.
        /// </summary>
        Action<ConfigurationType, StructuralMaterialType> _RefreshControls;

        /// <summary>
        /// Refreshes the opening or join controller for the selected material. Nothing happens
        /// without a controller or when the item is not an EnumerationMember, as while the combo is
        /// bound to a rule parameter; a null WPF throws and is ignored.
        /// </summary>
        private void CbMaterialType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (WPF.OpeningConfigOrJoinedOpeningConfigController != null && cbMaterialType.SelectedItem is EnumerationMember)
                {

                    this.WPF.OpeningConfigOrJoinedOpeningConfigController.RefreshControls((Autodesk.Revit.DB.Structure.StructuralMaterialType)((EnumerationMember)(cbMaterialType.SelectedItem)).Value);
                }
            }
            catch { }
        }

        /// <summary>
        /// Raised by BindCurrentConfig with the bound configuration and OpeningConfData.
        /// </summary>
        public Action<IXmlConfigurationBase, FrameConfigurationData> OpenningConfigurationChanged;

        /// <summary>
        /// Shows the workshop drawing configuration dialog modally; any failure is ignored.
        /// </summary>
        public static void ShowShopDrawingsForm(Document doc)
        {
            try
            {
                var wind = new FramingWorkshopConfigShower(doc).InitWorkshopDrawingForm();

                wind.ShowDialog();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Shows the window modally for a horizontal additional element. The configuration area is
        /// hidden, and the window settings are bound to "HorizontalAdditionalWindowSettings.xml".
        /// The pick parameter's command hides the window, lets the user pick, runs afterPick, and
        /// shows the dialog again through this method. The dialog is shown even if the setup
        /// failed.
        /// </summary>
        public void ShowDialogModifyAdditional(Action afterPick)
        {
            try
            {
                this.Width = 1170;
                this.Height = 985;
                configGrid.Visibility = Visibility.Collapsed;
                configBorder.Visibility = Visibility.Collapsed;
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(this, "HorizontalAdditionalWindowSettings.xml");
                _afterPick = afterPick;
                var p1 = _WPF.HorAdditionalElementInfoVm.RuleParameters.FindParameter("pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                if (p1 != null)
                {
                    p1.Command = new ZenveFen.Revit.WPFStyles.Base.RelayCommandWithRS(param => this.CommandClickedPickElementAdditionalHorizontal(), param => true);
                }
            }
            catch { }

            this.ShowDialog();
        }

        /// <summary>
        /// Hides the window, writes the form values into the element info, lets the user pick the
        /// element to offset from and recomputes the offset, then runs afterPick and opens the
        /// dialog again with the same callback.
        /// </summary>
        private void CommandClickedPickElementAdditionalHorizontal()
        {
            try
            {
                this.Visibility = Visibility.Hidden;

                _WPF.HorAdditionalElementInfoVm.UpdateFromRuleParameters(_doc);
                var sec = new AdditionalHorizontalPickElementRecalculateOffset(_WPF.Frame.CommonWallFrameInfo.FrameV, _WPF.AdditionlElementInfo,
                  new Autodesk.Revit.UI.UIDocument(_doc), _WPF.Frame);
                sec.SelectElementRecalculateOffset();
                _afterPick();
                this.ShowDialogModifyAdditional(_afterPick);


            }
            catch { }
        }

        Action _afterPick;

        /// <summary>
        /// Vertical variant with a smaller size and its own settings file. The pick command is
        /// wired only when the view model's _base1 is an
        /// AdditionalVerticalAdditionalStudCreateData.
        /// </summary>
        public void ShowDialogModifySupportStud(Action afterPick)
        {
            try
            {
                configGrid.Visibility = Visibility.Collapsed;
                configBorder.Visibility = Visibility.Collapsed;
                this.Width = 780;
                this.Height = 640;
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(this, "VerticalAdditionalWindowSettings.xml");
                _afterPick = afterPick;

                if (_WPF.VerAdditionalElementInfoVm._base1 as AdditionalVerticalAdditionalStudCreateData != null)
                {

                    var p1 = _WPF.VerAdditionalElementInfoVm.RuleParameters.FindParameter("pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                    if (p1 != null)
                    {
                        p1.Command = new ZenveFen.Revit.WPFStyles.Base.RelayCommandWithRS(param => this.CommandClickedPickElementVerticalSupport(), param => true);
                    }
                }
            }
            catch { }

            this.ShowDialog();
        }

        /// <summary>
        /// Same wiring as the support-stud dialog, without resizing, hiding the configuration area
        /// or binding window settings. A pick made from here reopens through
        /// ShowDialogModifySupportStud, which does apply that layout.
        /// </summary>
        public void ShowDialogModifyAdditionalVerticalBlock(Action afterPick)
        {
            try
            {

                _afterPick = afterPick;

                if (_WPF.VerAdditionalElementInfoVm._base1 as AdditionalVerticalAdditionalStudCreateData != null)
                {

                    var p1 = _WPF.VerAdditionalElementInfoVm.RuleParameters.FindParameter("pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                    if (p1 != null)
                    {
                        p1.Command = new ZenveFen.Revit.WPFStyles.Base.RelayCommandWithRS(param => this.CommandClickedPickElementVerticalSupport(), param => true);
                    }
                }
            }
            catch { }

            this.ShowDialog();
        }

        /// <summary>
        /// The picker is built from the frame manager for the frame's host and the element data,
        /// after the form values are written back.
        /// </summary>
        private void CommandClickedPickElementVerticalSupport()
        {
            try
            {
                this.Visibility = Visibility.Hidden;
                _WPF.VerAdditionalElementInfoVm.UpdateFromRuleParameters(_doc, false);
                var sec = new VerticalSupportPickElementRecalculateOffset(WallFramingManager.GetFrameManager(_WPF.Frame.CommonWallFrameInfo.GetFrameHost(_doc), _WPF.Frame),
                    _WPF.VerAdditionalElementInfoVm._base1 as AdditionalVerticalAdditionalStudCreateData);

                double offs;
                if (sec.SelectElementRecalculateOffset(out offs))
                {
                    // Only a successful pick writes the offset, into both Offset and
                    // DistanceFromLock. afterPick and reopening run either way.
                    _WPF.AdditionlVertElementInfo.Settings.LockToElementSettings.Offset = _WPF.AdditionlVertElementInfo.Settings.LockToElementSettings.DistanceFromLock = offs;
                }
                _afterPick();
                this.ShowDialogModifySupportStud(_afterPick);


            }
            catch { }
        }
    }
}
