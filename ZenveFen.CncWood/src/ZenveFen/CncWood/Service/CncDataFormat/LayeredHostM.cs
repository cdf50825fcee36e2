/*
 * Builds the list of LayerM wrappers for a parsed framed host and drives the per-layer CNC
 * calculations over them. AnalyzeFrameStructure must run first: it fills Layers with the chosen
 * main layer at position 0 plus the other qualifying parsed layers, then has each non-virtual
 * layer analyze its members. The internal Calculate and Extract methods then pick layers out of
 * that list by the designation of their first sub-layer. They hand those layers the nailing
 * config, provider, filter or marking config they need. Every LayerM shares this host as
 * ParentHost and the same document container.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Хост со слоями для карт CNC станка
    /// </summary>
    public class LayeredHostM
    {
        #region Props & Fields - Non-Public
        /// <summary>
        /// Document container handed to every LayerM created in ExtractLayersStructure as its DocH.
        /// </summary>
        private readonly DocumentContainer _docHolder;
        #endregion //Props & Fields - Non-Public

        #region Prop - Public
        /// <summary>
        /// Повернуть 90 градусов
        /// </summary>
        public bool Rotated90Clockwise { get; set; }

        /// <summary>
        /// Анализируемый фрам
        /// </summary>
        public IParsedHost FramedHost { get; set; }

        /// <summary>
        /// Список слоев
        /// </summary>
        public List<LayerM> Layers = new List<LayerM>();

        public List<Part> PartsAll { get; set; }
        #endregion //Prop - Public

        #region Methods - Constructor
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="docHolder">Документ</param>
        /// <param name="framedHost">Анализатор объекта</param>
        public LayeredHostM(DocumentContainer docHolder, IParsedHost framedHost)
        {
            // Both arguments are stored as given; no layers are built until AnalyzeFrameStructure
            // is called.
            _docHolder = docHolder;
            FramedHost = framedHost;
        }
        #endregion //Methods - Constructor

        #region Methods - Public
        /// <summary>
        /// Анализ компонентов CNC-хоста
        /// </summary>
        /// <returns>Признак успешного выполнения</returns>
        public bool AnalyzeFrameStructure()
        {
            // Layer analysis runs only after extraction, because it iterates the Layers list that
            // extraction fills. Calling this again appends a second set of layers, since Layers is
            // not cleared here.
            if (ExtractLayersStructure())
            {
                AnalyzeLayers();
                return true;
            }
            return false;
        }
        #endregion //Methods - Public

        #region Methods - Non-Public
        /// <summary>
        /// Извлечение структуры элементов хоста по слоям
        /// </summary>
        /// <returns>Признак успешного выполнения</returns>
        private bool ExtractLayersStructure()
        {
            // With no parsed layers nothing is added and the method still returns true, leaving
            // Layers empty.
            if (!FramedHost.ParsedLayers.IsNullOrEmptyIList())
            {
                //Выбор основного слоя
                var layerMain = FramedHost.ParsedLayers
                    .Find(x => x.Layers.Any(l => l.IsMain && !l.LayerMainElements.IsNullOrEmptyIList()));

                // The main layer is the first parsed layer with a main sub-layer that has main
                // elements. Failing that, it is the first with excluded elements, then the first
                // with parts including excluded ones. For example, if no main sub-layer has main
                // elements but the second parsed layer's main sub-layer has excluded elements, the
                // second parsed layer is chosen.
                if (layerMain == null)
                {
                    layerMain = FramedHost.ParsedLayers
                        .Find(x => x.Layers.Any(l => l.IsMain && !l.ExcludedLayerElements.IsNullOrEmptyIList()));

                    if (layerMain == null)
                        layerMain = FramedHost.ParsedLayers
                            .Find(x => x.Layers.Any(l => l.IsMain && !l.LayerPartsWithExcluded.IsNullOrEmptyIList()));
                }

                // Position 0 of Layers always holds this main entry, even when no candidate was
                // found; its ParsedHostLayer is then null and the later layer loops skip it. Its
                // LayerIndex is set to 0 whatever the parsed layer's own index is.
                Layers.Add(
                    new LayerM
                    {
                        ParsedHostLayer = layerMain,
                        ParentHost = this,
                        LayerIndex = 0,
                        DocH = _docHolder
                    });

                //Добавление малого слоя
                for (int index = 0; index < FramedHost.ParsedLayers.Count; index++)
                {
                    // The main parsed layer is skipped by comparing LayerIndex values; when no
                    // main layer was found, every parsed layer is considered.
                    if (layerMain == null || FramedHost.ParsedLayers[index] == null ||
                        layerMain.LayerIndex != FramedHost.ParsedLayers[index].LayerIndex)
                    {
                        // Layers whose main sub-layer holds LayerElements are left out. The rest
                        // are added with their own parsed LayerIndex, which the siding lookup of
                        // neighbouring virtual layers relies on.
                        if (!FramedHost.ParsedLayers[index].Layers.Any(x => x.IsMain && !x.LayerElements.IsNullOrEmptyIList()))
                        {
                            var l = new LayerM
                            {
                                ParsedHostLayer = FramedHost.ParsedLayers[index],
                                ParentHost = this,
                                LayerIndex = (FramedHost.ParsedLayers[index].LayerIndex)
                                ,
                                DocH = _docHolder
                            };

                            Layers.Add(l);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Анализ членов слоев
        /// </summary>
        private void AnalyzeLayers()
        {
            if (!Layers.IsNullOrEmptyIList())
            {
                int counter = 0;

                foreach (var item in Layers)
                {
                    // Entries without a parsed layer and layers marked virtual by the compound
                    // layer structure are not analyzed.
                    if (item != null && item.ParsedHostLayer != null &&
                        !item.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo)
                    {
                        item.AnalyzeMembers();

                        //Прогресс
                        counter++;
                    }
                }
            }
        }

        /// <summary>
        /// Постройка кривых для обшивки (зубцы и т.д.)
        /// </summary>
        /// <param name="nailerProvider">Провайдер, отвечающий за размещение гвоздей в зависимости от ширины лестов</param>
        internal void CalculateNailingCurvesForSheathings(INailerProvider nailerProvider)
        {
            // Sheathing and panel layers are chosen by the designation of their first sub-layer
            // only, and virtual layers are excluded.
            var sheathings = Layers.FindAll(x =>
                x?.ParsedHostLayer != null && !x.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo &&
                (x.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.Sheathing ||
                 x.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.Panel));

            if (!sheathings.IsNullOrEmptyIList())
            {
                for (int i = 0; i < sheathings.Count; i++)
                {
                    // The progress text receives a 1-based position and the total, so the second
                    // of three layers reports 2 and 3.
                    ProgressUtilities.SetComment(string.Format(Ac.Mui.Localization.GetString("labelCalculatingNailingLines"),i + 1,sheathings.Count), false);

                    // Layers lying on the exterior side of the core use the exterior nailing
                    // settings from the frame's advanced config; all others use the interior
                    // settings.
                    var sheatheringNailingConfig = sheathings[i].CompoundLayerInfo.IsExteriorFromCore
                        ? FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheatingExteriorNailingSettings
                        : FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheatingInteriorNailingSettings;

                    sheathings[i].CalculateNailCurves(sheatheringNailingConfig, nailerProvider);
                }
            }
        }

        /// <summary>
        /// Постройка креплений для сайдингов (гвозди и т.д.)
        /// </summary>
        /// <param name="nailingElementsFiltering">Фильтрация, используемая для определения/исключения элементов, для которых нужно размещать/не размещать гвозди</param>
        internal void CalculateNailsForSidings(IFilter<Element> nailingElementsFiltering, XAxisSettings layoutSettings)
        {
            // Vertical and horizontal siding layers are selected by their first sub-layer's
            // designation, with virtual layers excluded.
            var sidingLayers = Layers.FindAll(x =>
                x.ParsedHostLayer != null &&
                !x.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo &&
                (x.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.VerticalSiding ||
                x.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.HorizontalSiding));

            if (!sidingLayers.IsNullOrEmptyIList())
            {
                for (int i = 0; i < sidingLayers.Count; i++)
                {
                    ProgressUtilities.SetComment(string.Format(Ac.Mui.Localization.GetString("labelCalculatingSidingFasteners"), i + 1, sidingLayers.Count), false);

                    // An exception raised for one siding layer is discarded and the loop moves on,
                    // so the remaining siding layers are still processed.
                    try
                    {
                        var freeZone = new List<BoundingPlanes>();
                        // Nailing-free zones come from the virtual layer whose LayerIndex is one
                        // above the siding's. For example, a siding at LayerIndex 2 looks for a
                        // virtual layer at 3; if there is none, an empty list is passed.
                        var virtualLayer = Layers.Find(x => x.LayerIndex == sidingLayers[i].LayerIndex + 1 && x.IsVirtualLayer);

                        if (virtualLayer != null)
                            freeZone = GetNailingFreeZones(virtualLayer);

                        sidingLayers[i].CalculateNailsForSidings(nailingElementsFiltering, layoutSettings, freeZone);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Постройка меток позиций гвоздей для стоек
        /// </summary>
        /// <param name="markingConfig">Конфигурация разметки (ключи блоков, отступы до маркировок и т.д.)</param>
        internal void CalculateStudPositionMarkingsForTopAndBottomStuds(ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.MarkingConfigVM markingConfig)
        {
            // Only the first non-virtual MainFrame layer receives stud position markings; if there
            // is no such layer, nothing happens.
            var studLayer = Layers.Find(x =>
                x?.ParsedHostLayer != null && !x.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo &&
                x.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.MainFrame);

            studLayer?.CalculateStudPositionMarkingsForTopAndBottomStuds(markingConfig);
        }

        /// <summary>
        /// Построение объектов проемов для основного фрэйма
        /// </summary>
        internal void ExtractOpeningsFramesForMainFrame()
        {
            var studLayer = Layers.Find(x =>
                x?.ParsedHostLayer != null && !x.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo &&
                x.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.MainFrame);

            // Uses the same selection as the stud markings, so opening frames are extracted only
            // from the first non-virtual MainFrame layer.
            studLayer?.ExtractOpeningsFrames();
        }

        /// <summary>
        /// Computes the free zones against the virtual layer's ParentBP. A null layer, a null
        /// parsed layer, a null result or an exception all yield an empty list, so callers always
        /// receive a non-null list.
        /// </summary>
        internal static List<BoundingPlanes> GetNailingFreeZones(LayerM virtualLayer)
        {
            try
            {
                return virtualLayer?.ParsedHostLayer?.GetNailingFreeZones(virtualLayer.ParentBP) ??
                       new List<BoundingPlanes>();
            }
            catch { }

            return new List<BoundingPlanes>();
        }
        #endregion //Methods - Non-Public
    }
}
