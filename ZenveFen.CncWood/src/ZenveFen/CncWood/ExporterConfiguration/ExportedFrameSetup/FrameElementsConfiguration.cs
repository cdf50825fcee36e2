/*
 * Holds frame export settings as a bindable object that can be serialized to XML. Stored options
 * raise change notifications through SetProperty. The [XmlIgnore] members derive visibility,
 * read-only state and choice lists from Core.SawType each time they are read, so they are never
 * saved. FillAvailableParametersForElementsFileSeparation reads a Revit document to build the list
 * of parameters that can split elements into separate files. It then matches
 * SeparateFilesParameter against that list, so the list stays null until the method has run.
 * Position-marking settings live in a nested ElementPositionMarking object that is created with
 * the configuration.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.CncWood.ExporterConfiguration.ElementPosition;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Utilities;
using ZenveFen.Utilities.Comparers;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportedFrameSetup
{
    public class FrameElementsConfiguration : BindableBase
    {
        #region Nonserializable properties

        /// <summary>
        /// Kept out of XML, and nothing in this class reads it, because the file-separation method
        /// takes its document as a parameter.
        /// </summary>
        [XmlIgnore] public Document Doc { get; set; }

        #endregion

        #region Main properties

        /// <summary>
        /// MainFrame is the default because it is the one value that AvailableLayerTypes contains
        /// for every saw type.
        /// </summary>
        private ExporteLayersType _exportLayers = ExporteLayersType.MainFrame;

        public ExporteLayersType ExportLayers
        {
            get { return _exportLayers; }
            set { SetProperty(ref _exportLayers, value); }
        }

        #region Main Frame

        private OutlineDir _frameOutlineDirection = OutlineDir.Counterclockwise;

        public OutlineDir FrameOutlineDirection
        {
            get { return _frameOutlineDirection; }
            set { SetProperty(ref _frameOutlineDirection, value); }
        }

        private bool _trimPanelContour;

        public bool TrimPanelContour
        {
            get { return _trimPanelContour; }
            set { SetProperty(ref _trimPanelContour, value); }
        }

        private bool _analysePanelContourForCuts;

        public bool AnalysePanelContourForCuts
        {
            get { return _analysePanelContourForCuts; }
            set { SetProperty(ref _analysePanelContourForCuts, value); }
        }

        private bool _exportRotated90Clocwise;

        public bool ExportRotated90Clocwise
        {
            get { return _exportRotated90Clocwise; }
            set { SetProperty(ref _exportRotated90Clocwise, value); }
        }

        private bool _exportRotated180Clockwise;

        public bool ExportRotated180Clockwise
        {
            get { return _exportRotated180Clockwise; }
            set { SetProperty(ref _exportRotated180Clockwise, value); }
        }

        private FrameTranslationType _frameTranslation;

        public FrameTranslationType FrameTranslation
        {
            get { return _frameTranslation; }
            set { SetProperty(ref _frameTranslation, value); }
        }

        private bool _exportFlipped;

        public bool ExportFlipped
        {
            get { return _exportFlipped; }
            set { SetProperty(ref _exportFlipped, value); }
        }

        private bool _exportModules = true;

        public bool ExportModules
        {
            get { return _exportModules; }
            set { SetProperty(ref _exportModules, value); }
        }

        /// <summary>
        /// Visibility flags like this one are re-evaluated from Core.SawType on every read, and
        /// this class raises no change notification for them.
        /// </summary>
        [XmlIgnore] public bool ExportModulesVisible => Core.SawType == CncType.CncWb;

        [XmlIgnore] public bool TrimPanelContourVisible => Core.SawType == CncType.KcD2;

        [XmlIgnore] public bool AnalysePanelContourForCutsVisible => Core.SawType == CncType.KcD2;

        [XmlIgnore] public bool ExportFlippedVisible => Core.SawType == CncType.CncWb || Core.SawType == CncType.Kmt;

        /// <summary>
        /// Plain auto-properties such as this one do not raise change notifications, unlike the
        /// SetProperty-backed options.
        /// </summary>
        public DrillingOperationType DrillOperationWupCommand { get; set; }

        public double DrillOperationWupCommandMaxDiameter { get; set; } = 0.36089238845144356;

        public DrillingOperationType LargeDrillOperationWupCommand { get; set; } = DrillingOperationType.PAF;

        [XmlIgnore] public bool DrillOperationTypeWupVisible => Core.SawType == CncType.CncWb;

        private bool _processLongitudinalCuts = true;

        public bool ProcessLongitudinalCuts
        {
            get { return _processLongitudinalCuts; }
            set { SetProperty(ref _processLongitudinalCuts, value); }
        }

        [XmlIgnore]
        public bool ProcessLongitudinalCutsVisible =>
            Core.SawType == CncType.CncL || Core.SawType == CncType.CncV;

        private bool _onlyMarking;

        public bool OnlyMarking
        {
            get { return _onlyMarking; }
            set { SetProperty(ref _onlyMarking, value); }
        }

        [XmlIgnore] public bool OnlyMarkingVisible => Core.SawType == CncType.Bvx;

        public SeatCutOperationType SeatCutOperationWupCommand { get; set; }

        [XmlIgnore] public bool SeatCutOperationTypeWupVisible => Core.SawType == CncType.CncWb;

        [XmlIgnore] public bool TopPlateSupportTypeVisible => Core.SawType == CncType.CncWb;

        public TopPlateSupportComponentTypeEnum TopPlateSupportComponentType { get; set; }

        [XmlIgnore] public bool ExportAdditionalLayersAsVisible => Core.SawType == CncType.CncWb;

        public AdditionalLayersType ExportAdditionalLayersAs { get; set; }

        [XmlIgnore] public bool LayersStartingNumberVisible => Core.SawType == CncType.CncWb;

        private ParameterInfoBase _separateFilesParameter;

        public ParameterInfoBase SeparateFilesParameter
        {
            get { return _separateFilesParameter; }
            set { SetProperty(ref _separateFilesParameter, value); }
        }

        public double MinimalLayerThickness { get; set; }

        /// <summary>
        /// Ten saw types qualify here: the eight in ExportLayersVisible plus KcD2 and Kmt, which
        /// can see this setting but not the layer choice.
        /// </summary>
        [XmlIgnore] public bool HostExportLayersVisible =>
            Core.SawType == CncType.CncWb ||
            Core.SawType == CncType.Cnw ||
            Core.SawType == CncType.Cne ||
            Core.SawType == CncType.Cnp ||
            Core.SawType == CncType.Cnd ||
            Core.SawType == CncType.CncL ||
            Core.SawType == CncType.CncV ||
            Core.SawType == CncType.KcD2 ||
            Core.SawType == CncType.Kmt ||
            Core.SawType == CncType.Bvx;

        [XmlIgnore] public bool ExportLayersVisible =>
            Core.SawType == CncType.CncWb ||
            Core.SawType == CncType.Cnw ||
            Core.SawType == CncType.Cne ||
            Core.SawType == CncType.Cnp ||
            Core.SawType == CncType.Cnd ||
            Core.SawType == CncType.CncL ||
            Core.SawType == CncType.CncV ||
            Core.SawType == CncType.Bvx;

        /// <summary>
        /// True for every saw type outside the six listed. For example, Cnw gives false, while
        /// CncWb, Cne and KcD2 give true.
        /// </summary>
        [XmlIgnore] public bool ExportLayersReadOnly =>
            Core.SawType != CncType.Cnw &&
            Core.SawType != CncType.Cnp &&
            Core.SawType != CncType.Cnd &&
            Core.SawType != CncType.CncL &&
            Core.SawType != CncType.CncV &&
            Core.SawType != CncType.Bvx;

        [XmlIgnore] public bool FrameOutlineDirectionVisible => Core.SawType == CncType.KcD2;

        [XmlIgnore]
        public bool ExportRotated90ClocwiseVisible => Core.SawType == CncType.CncWb ||
                                                      Core.SawType == CncType.Cnw ||
                                                      Core.SawType == CncType.Cne;

        [XmlIgnore]
        public bool ExportRotated180ClockwiseVisible => Core.SawType == CncType.CncWb;

        [XmlIgnore] public bool FrameTranslationVisible => Core.SawType == CncType.CncWb;

        [XmlIgnore]
        public bool SeparateElementsToFilesByParamVisible =>
            Core.SawType == CncType.Cnp || Core.SawType == CncType.CncL || Core.SawType == CncType.CncV ||
            Core.SawType == CncType.CncWb;

        [XmlIgnore] public bool MinimalLayerThicknessVisible => Core.SawType == CncType.CncWb;

        /// <summary>
        /// Stays null until FillAvailableParametersForElementsFileSeparation assigns it, and its
        /// setter raises no change notification.
        /// </summary>
        [XmlIgnore] private List<ParameterInfoBase> _availableFileSeparationParameters;

        [XmlIgnore]
        public List<ParameterInfoBase> AvailableFileSeparationParameters
        {
            get { return _availableFileSeparationParameters; }
            set { _availableFileSeparationParameters = value; }
        }

        /// <summary>
        /// Builds a new list on each read. CncWb or Cne gives six entries in the order All,
        /// MainFrame, then the four MainFrameAnd... variants, and any other saw type gives only
        /// MainFrame.
        /// </summary>
        [XmlIgnore]
        public List<ExporteLayersType> AvailableLayerTypes
        {
            get
            {
                var toReturn = new List<ExporteLayersType>
                {
                    ExporteLayersType.MainFrame
                };
                if (Core.SawType == CncType.CncWb || Core.SawType == CncType.Cne)
                {
                    // Inserting at index 0 puts All ahead of MainFrame in the resulting list.
                    toReturn.Insert(0, ExporteLayersType.All);
                    toReturn.Add(ExporteLayersType.MainFrameAndExternalLayers);
                    toReturn.Add(ExporteLayersType.MainFrameAndExternalLayersWithoutSiding);
                    toReturn.Add(ExporteLayersType.MainFrameAndInternalLayers);
                    toReturn.Add(ExporteLayersType.MainFrameAndInternalLayersWithoutSiding);
                }

                return toReturn;
            }
        }

        /// <summary>
        /// A new two-entry list is built on each read, so callers cannot change the offered options
        /// by editing the returned list.
        /// </summary>
        [XmlIgnore]
        public List<FrameTranslationType> AvailableFrameTranslations => new List<FrameTranslationType>
        {
            FrameTranslationType.NoTranslation,
            FrameTranslationType.DownAndToLeft
        };

        [XmlIgnore]
        public List<OutlineDir> AvailableOutlineDirections => new List<OutlineDir>
        {
            OutlineDir.Clockwise,
            OutlineDir.Counterclockwise
        };

        [XmlIgnore] public bool MakeInfiniteCutsVisible => Core.SawType == CncType.Kmt;

        /// <summary>
        /// Defaults to true, so Kmt exports make infinite cuts unless the user turns the option
        /// off.
        /// </summary>
        private bool _makeInfiniteCuts = true;

        public bool MakeInfiniteCuts
        {
            get { return _makeInfiniteCuts; }
            set { SetProperty(ref _makeInfiniteCuts, value); }
        }

        [XmlIgnore] public bool DrillOperationTypeBvxCltVisible => Core.SawType == CncType.Kmt;

        public DrillingOperationTypeBvxClt DrillOperationBvxCltLargerCommand { get; set; }

        public double DrillOperationBvxCltCommandDiameter { get; set; } = 0.36089238845144356;

        public DrillingOperationTypeBvxClt DrillOperationBvxCltSmallerCommand { get; set; } =
            DrillingOperationTypeBvxClt.Command;

        [XmlIgnore] public bool MinimalDrillOperationDiameterVisible => Core.SawType == CncType.Kmt;

        public double MinimalDrillOperationDiameter { get; set; }

        /// <summary>
        /// Starts at the enum's default value because no initializer is given, and it is offered
        /// only for Cne.
        /// </summary>
        private LayersNumberingType _layersNumberingSequence;

        public LayersNumberingType LayersNumberingSequence
        {
            get { return _layersNumberingSequence; }
            set { SetProperty(ref _layersNumberingSequence, value); }
        }

        /// <summary>
        /// The two options are listed ByHost first, followed by Sequential.
        /// </summary>
        [XmlIgnore] public List<LayersNumberingType> AvailableLayersNumberingSequence => new List<LayersNumberingType>()
            {LayersNumberingType.ByHost, LayersNumberingType.Sequential};

        [XmlIgnore] public bool LayerNumberingSequenceVisible => Core.SawType == CncType.Cne;

        [XmlIgnore] public bool ContourCutDepthOffsetVisible => Core.SawType == CncType.Cnp;

        public double ContourCutDepthOffset { get; set; } = 0.016404199475065617;

        [XmlIgnore] public bool ContourCutSpeedVisible => Core.SawType == CncType.Cnp;

        public int ContourCutSpeed { get; set; } = 20;

        /// <summary>
        /// Both starting numbers default to 1 and are plain auto-properties without change
        /// notification.
        /// </summary>
        public int InteriorLayersStartinNr { get; set; } = 1;

        public int ExteriorLayersStartinNr { get; set; } = 1;

        private bool _exportByNominalSize;

        public bool ExportByNominalSize
        {
            get { return _exportByNominalSize; }
            set { SetProperty(ref _exportByNominalSize, value); }
        }

        [XmlIgnore]
        public bool ExportByNominalSizeVisible => Core.SawType == CncType.Cnp || Core.SawType == CncType.CncV ||
                                                  Core.SawType == CncType.CncL;

        private bool _exportFullLapsAsMilling = true;

        public bool ExportFullLapsAsMilling
        {
            get { return _exportFullLapsAsMilling; }
            set { SetProperty(ref _exportFullLapsAsMilling, value); }
        }

        [XmlIgnore] public bool ExportFullLapsAsMillingVisible => Core.SawType == CncType.CncL;

        private bool _exportOnlyOneBottomPlate;

        public bool ExportOnlyOneBottomPlate
        {
            get { return _exportOnlyOneBottomPlate; }
            set { SetProperty(ref _exportOnlyOneBottomPlate, value); }
        }

        [XmlIgnore] public bool ExportOnlyOneBottomPlateVisible => Core.SawType == CncType.Cne;

        private bool _exportOnlyOneTopPlate;

        public bool ExportOnlyOneTopPlate
        {
            get { return _exportOnlyOneTopPlate; }
            set { SetProperty(ref _exportOnlyOneTopPlate, value); }
        }

        [XmlIgnore] public bool ExportOnlyOneTopPlateVisible => Core.SawType == CncType.Cne;

        /// <summary>
        /// Starts as a fresh instance, so a new configuration already has marking settings without
        /// any extra setup.
        /// </summary>
        private ElementPositionMarking _elementPositionMarking = new ElementPositionMarking();

        public ElementPositionMarking ElementPositionMarking
        {
            get { return _elementPositionMarking; }
            set { SetProperty(ref _elementPositionMarking, value); }
        }

        #endregion

        /// <summary>
        /// Rebuilds the file-separation choices from the document, then reselects
        /// SeparateFilesParameter from the new list. The choices come from one sample framing
        /// element: its text parameters in a single numeric group, plus a parameter named Usage if
        /// it exists, sorted by name after the none entry.
        /// </summary>
        internal void FillAvailableParametersForElementsFileSeparation(Document doc)
        {
            // The outer try covers the reselection step, so SeparateFilesParameter stays as it was
            // if that step throws.
            try
            {
                // The none entry goes in first, so index 0 always exists as the fallback below,
                // even when the document lookup fails.
                AvailableFileSeparationParameters = new List<ParameterInfoBase>
                    {ParameterInfoBase.GetNoneParameterInfoBase()};
                // This inner try absorbs failures in the collector or the parameter reads. The
                // list then keeps only the none entry, and the reselection below still runs.
                try
                {
                    // Only the first non-type Structural Framing element is inspected, so
                    // parameters that exist only on other framing elements are not offered. A
                    // document with no framing leaves just the none entry.
                    var tempEl = new FilteredElementCollector(doc)
                        .WhereElementIsNotElementType()
                        .OfCategoryId(new ElementId(BuiltInCategory.OST_StructuralFraming))
                        .FirstOrDefault();

                    if (tempEl != null)
                    {
                        // Only text parameters whose group, cast to int, equals the fixed id are
                        // kept. Non-text parameters and parameters in other groups are dropped.
                        var tempParams = ParameterInfoBase.GetAllParametersFromElement(tempEl, false, ParameterType.Text)
                            .FindAll(x => (int)x.ParameterGroup == -5000100);
                        // The Usage parameter is appended whenever it is found, whatever its
                        // group, because it skips the group filter above.
                        var additionalTempParam = tempEl.GetParameter_InstanceOrType("Usage");
                        if (additionalTempParam != null)
                        {
                            tempParams.Add(ParameterInfoBase.CreateParameterInfoBase(additionalTempParam, false));
                        }

                        // Sorting and appending are skipped when nothing was found, which leaves
                        // the list as the none entry alone.
                        if (!tempParams.IsNullOrEmptyIList())
                        {
                            // Sorting by Name keeps the offered order independent of the order in
                            // which the element's parameters are enumerated.
                            tempParams = tempParams.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                                .ToList();
                            AvailableFileSeparationParameters.AddRange(tempParams);
                        }
                    }
                }
                catch
                {
                }

                // A null previous value resolves to the none entry. A previous value that AreEqual
                // matches is swapped for the list's own instance, so the property refers to an
                // object inside AvailableFileSeparationParameters. A value missing from the
                // document, for example one saved from another project, falls back to the none
                // entry.
                SeparateFilesParameter = _separateFilesParameter == null
                    ? AvailableFileSeparationParameters[0]
                    : AvailableFileSeparationParameters.Any(x => ParameterInfoBase.AreEqual(x, _separateFilesParameter))
                        ? AvailableFileSeparationParameters.Find(x =>
                            ParameterInfoBase.AreEqual(x, _separateFilesParameter))
                        : AvailableFileSeparationParameters[0];
            }
            catch
            {
            }
        }
        #endregion
    }
}
