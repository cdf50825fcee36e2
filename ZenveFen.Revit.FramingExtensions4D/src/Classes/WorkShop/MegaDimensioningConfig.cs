/*
 * Holds four dimension configuration sets for framed assemblies: framing front, sheeting top,
 * sheeting front and nailer, each tied to an assembly view type. InitForDisplayingInForms prepares
 * them for editing. It initializes each set for its view type and layer, marks the three derived
 * sets read-only, and gives every item the project's linear dimension types. When saved with a
 * document, the framing front dimension-type choices are first copied onto matching items of the
 * other sets. GetDmensionsConfig picks which set governs a view, based on the view type, the layer
 * and GLOBAL_STATE.FRAME_HOST_TYPE. Persist(name) writes the whole object as one XML file into the
 * dimension configuration folder.
 */
using System.Collections.Generic;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Repository.Configuration;

using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using System.Linq;
using System;
using System.IO;
using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class MegaDimensioningConfig : XmlConfigutationSimpleBase, IXmlConfigurationWithPersistance<MegaDimensioningConfig>, INotifyPropertyChanged
    {
        #region FramingFrontConfig
        /// <summary>
        /// Each set is created with its view type up front, so a set exists even when
        /// deserialization supplies none. The public setters let the serializer replace it.
        /// </summary>
        private FrameDimensionConfig _framingFrontConfig = new FrameDimensionConfig(RevitAssemblyViewType.ElevationFront);
        public FrameDimensionConfig FramingFrontConfig
        {
            get { return _framingFrontConfig; }
            set { _framingFrontConfig = value; }
        }
        #endregion

        #region SheetingTopConfig
        FrameDimensionConfig _sheetingTopConfig = new FrameDimensionConfig(RevitAssemblyViewType.ElevationTop);
        public FrameDimensionConfig SheetingTopConfig
        {
            get { return _sheetingTopConfig; }
            set { _sheetingTopConfig = value; }
        }
        #endregion

        #region SheetingFrontConfig
        FrameDimensionConfig _sheetingFrontConfig = new FrameDimensionConfig(RevitAssemblyViewType.ElevationFront);
        public FrameDimensionConfig SheetingFrontConfig
        {
            get { return _sheetingFrontConfig; }
            set { _sheetingFrontConfig = value; }
        }
        #endregion

        #region NailerConfig
        FrameDimensionConfig _nailerConfig = new FrameDimensionConfig(RevitAssemblyViewType.ElevationFront);
        public FrameDimensionConfig NailerConfig
        {
            get { return _nailerConfig; }
            set { _nailerConfig = value; }
        }
        #endregion

        public MegaDimensioningConfig()
            : base()
        {
        }

        /// <summary>
        /// Call after deserialization and before showing the form. Everything runs inside one outer
        /// try, so an exception in an early InitAferDeserialized call skips all later steps,
        /// including the dimension type lists.
        /// </summary>
        public void InitForDisplayingInForms(Document doc)
        {
            try
            {

                _framingFrontConfig.InitAferDeserialized(doc, RevitAssemblyViewType.ElevationFront, FrameLayerType.Frame);
                _sheetingTopConfig.InitAferDeserialized(doc, RevitAssemblyViewType.ElevationTop, FrameLayerType.Sheeting);
                // Pack URIs pointing to images compiled into this assembly. The framing front set
                // gets no image assigned here.
                _sheetingTopConfig.IMAGE = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/WorkShop/FrameTopDrawing.png";
                _sheetingFrontConfig.InitAferDeserialized(doc, RevitAssemblyViewType.ElevationFront, FrameLayerType.Sheeting);
                _sheetingFrontConfig.IMAGE = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/WorkShop/SheetingDimensions.png";
                _nailerConfig.InitAferDeserialized(doc, RevitAssemblyViewType.ElevationFront, FrameLayerType.Nailer);
                _nailerConfig.IMAGE = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/WorkShop/NailerDimensions.png";



                // These three are read-only because Persist(doc) overwrites their dimension-type
                // fields from the framing front set. Edits made to them in the form would not
                // survive a save.
                _sheetingTopConfig.ReadOnly = true;
                _sheetingFrontConfig.ReadOnly = true;
                _nailerConfig.ReadOnly = true;

                if (doc != null)
                {
                    // The type list is only built with a document. Without one, items keep
                    // whatever dimension types they already had.
                    List<ElementIdAndName> allDimensionTypes = new List<ElementIdAndName>();

                    var res = DimensionUtils.GetLinearDimensionTypesInProject(doc);
                    if (res != null && res.Count > 0)
                    {
                        foreach (var v in res)
                        {
                            allDimensionTypes.Add(new ElementIdAndName(v));
                        }
                    }
                    // InvalidElementId with a readable name gives the user a "no specific type"
                    // choice. The list is then sorted by name, so this entry lands wherever its
                    // name sorts.
                    allDimensionTypes.Add(new ElementIdAndName(ElementId.InvalidElementId, "-- Default Dimension Type --"));
                    allDimensionTypes = allDimensionTypes.OrderBy(x => x.Name).ToList();

                    try
                    {
                        if (_framingFrontConfig != null && _framingFrontConfig.FrameDimensionsConfigItems != null)
                        {
                            // The same list instance is handed to every item in all four sets.
                            _framingFrontConfig.FrameDimensionsConfigItems.ForEach(x => x.SetDimensionTypes(allDimensionTypes));
                        }
                        if (_sheetingFrontConfig != null && _sheetingFrontConfig.FrameDimensionsConfigItems != null)
                        {
                            _sheetingFrontConfig.FrameDimensionsConfigItems.ForEach(x => x.SetDimensionTypes(allDimensionTypes));
                        }
                        if (_sheetingTopConfig != null && _sheetingTopConfig.FrameDimensionsConfigItems != null)
                        {
                            _sheetingTopConfig.FrameDimensionsConfigItems.ForEach(x => x.SetDimensionTypes(allDimensionTypes));
                        }
                        if (_nailerConfig != null && _nailerConfig.FrameDimensionsConfigItems != null)
                        {
                            _nailerConfig.FrameDimensionsConfigItems.ForEach(x => x.SetDimensionTypes(allDimensionTypes));
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copying happens first so each saved set carries the framing front choices. Null sets are
        /// skipped, and any exception stops the remaining saves silently.
        /// </summary>
        internal void Persist(Document doc)
        {
            try
            {
                CopyFramingFrontToOthers();

                if (_framingFrontConfig != null)
                {
                    _framingFrontConfig.Persist(doc);
                }
                if (_sheetingFrontConfig != null)
                {
                    _sheetingFrontConfig.Persist(doc);
                }
                if (_sheetingTopConfig != null)
                {
                    _sheetingTopConfig.Persist(doc);
                }
                if (_nailerConfig != null)
                {
                    _nailerConfig.Persist(doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For wall frames, front, back and section views map the Frame layer to
        /// FramingFrontConfig, sheathing layers to SheetingFrontConfig and Nailer to NailerConfig.
        /// ElevationTop maps Frame or sheathing to SheetingTopConfig, and every other view type
        /// gets FramingFrontConfig. For other host types, top, bottom and plan views map by layer
        /// with FramingFrontConfig as fallback, and every other view type gets SheetingTopConfig.
        /// Example: a non-wall host with ElevationFront and any layer returns SheetingTopConfig.
        /// </summary>
        public FrameDimensionConfig GetDmensionsConfig(RevitAssemblyViewType assViewType, FrameLayerType flt)
        {
            try
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                {
                    switch (assViewType)
                    {
                        case RevitAssemblyViewType.ElevationFront:
                        case RevitAssemblyViewType.ElevationBack:
                        case RevitAssemblyViewType.DetailSectionA:
                        case RevitAssemblyViewType.DetailSectionABack:
                            {
                                if (flt == FrameLayerType.Frame)
                                    return FramingFrontConfig;
                                if (flt.IsSheathing())
                                    return SheetingFrontConfig;
                                if (flt == FrameLayerType.Nailer)
                                    return NailerConfig;
                            }
                            // A layer not matched above leaves the switch and ends at the final
                            // return, which is FramingFrontConfig.
                            break;
                        case RevitAssemblyViewType.ElevationTop:
                            {
                                if (flt == FrameLayerType.Frame || flt.IsSheathing())
                                    return SheetingTopConfig;
                            }
                            break;
                        default:
                            return FramingFrontConfig;
                    }
                }
                else
                {
                    switch (assViewType)
                    {
                        case RevitAssemblyViewType.ElevationTop:
                        case RevitAssemblyViewType.ElevationBottom:
                        case RevitAssemblyViewType.PlanDetail:
                        case RevitAssemblyViewType.PlanDetailUp:
                            {
                                if (flt == FrameLayerType.Frame)
                                    return FramingFrontConfig;
                                if (flt.IsSheathing())
                                    return SheetingFrontConfig;
                                if (flt == FrameLayerType.Nailer)
                                    return NailerConfig;
                                // Any other layer in these plan-like views falls back to the
                                // framing front set.
                                return FramingFrontConfig;
                            }
                        case RevitAssemblyViewType.ElevationFront:
                        case RevitAssemblyViewType.ElevationBack:
                            return SheetingTopConfig;
                        default:
                            return SheetingTopConfig;
                    }
                }
            }
            catch
            {
            }
            return FramingFrontConfig;
        }

        /// <summary>
        /// Each framing front item is matched by FrameDimensioningType in the other three sets.
        /// Items with no match are left out. If the framing front set or its item list is null, the
        /// exception is caught and nothing is copied.
        /// </summary>
        public void CopyFramingFrontToOthers()
        {
            try
            {
                foreach (var fdc in FramingFrontConfig.FrameDimensionsConfigItems)
                {
                    Clone(fdc, SheetingFrontConfig);
                    Clone(fdc, SheetingTopConfig);
                    Clone(fdc, NailerConfig);
                }
            }
            catch
            {
            }
        }

        private void Clone(FrameDimensionConfigItem config, FrameDimensionConfig configToModify)
        {
            try
            {
                // Find returns only the first item of that type. A second item with the same type
                // in the target set is not updated.
                var found = configToModify.FrameDimensionsConfigItems.Find(x => x.FrameDimensioningType == config.FrameDimensioningType);
                if (found != null)
                {
                    CloneConfig(found, config);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only dimension-type fields are copied, from config into foundConfig; all other settings
        /// of the target item stay as they were. AllDimensionTypes is assigned by reference, so
        /// both items then share one list.
        /// </summary>
        private void CloneConfig(FrameDimensionConfigItem foundConfig, FrameDimensionConfigItem config)
        {
            try
            {
                foundConfig.AllDimensionTypes = config.AllDimensionTypes;
                foundConfig.DimensionTypeID = config.DimensionTypeID;
                foundConfig.DimensionTypeId = config.DimensionTypeId;
                foundConfig.DimensionTypeName = config.DimensionTypeName;
                foundConfig.DimensionTypeUID = config.DimensionTypeUID;
            }
            catch
            {
            }
        }

        #region implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// A blank or whitespace name falls back to ConfigurationName. Example: name "Walls" writes
        /// Walls.xml in the folder returned by GetPathToDimensionConfigurations. Errors are
        /// swallowed.
        /// </summary>
        public void Persist(string name = "")
        {
            try
            {
                if (string.IsNullOrWhiteSpace(name))
                {
                    name = ConfigurationName;
                }

                ZenveFen.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(FramingDimensionConfig.FrameDimensionConfigRepository.GetPathToDimensionConfigurations(), name + ".xml"));
            }
            catch
            {
            }
        }
    }
}
