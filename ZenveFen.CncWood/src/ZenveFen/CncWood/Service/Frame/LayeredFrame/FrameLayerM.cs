/*
 * Models one layer of a CncFrame: it classifies the layer, holds its elements, parts and pads, and
 * derives its interior and exterior planes. One CreateLayer overload builds it from a
 * compound-structure layer, its config entry and its total frames; the other sets it up directly
 * as a wood main frame from given elements. LayerDesignation, PI and PE are computed lazily and
 * read ParentFrame, so ParentFrame must be set before they are first read, which both CreateLayer
 * overloads do first. Pad checks compare by UniqueId, and excluded elements are deduplicated by
 * UniqueId.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.Comparers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Geometry;
using ConfigurationType = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;
// ReSharper disable EmptyGeneralCatchClause

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame
{
    public class FrameLayerM
    {
        #region Fields

        private Plane _pI;
        private Plane _pE;
        private LayerDesignationType _layerDesignation;
        private FrameLayerType _layerTypeFromConfig;
        /// <summary>
        /// Stays NONE unless the compound overload finds total frames, or the element overload sets
        /// Wood.
        /// </summary>
        private ConfigurationType _framesConfigType = ConfigurationType.NONE;
        private bool _isVirtual;
        #endregion

        #region Properties

        public DocumentContainer DocH { get; set; }

        public int LayerIndex = -1;

        /// <summary>
        /// Also true when the designation is still Invalid but the frames config type is
        /// NailerHorizontalWithDoubleStud; reading LayerDesignation here may run DefineLayerType.
        /// </summary>
        public bool IsMain
        {
            get { return LayerDesignation == LayerDesignationType.MainFrame 
                || (LayerDesignation == LayerDesignationType.Invalid 
                    && FramesConfigType == ConfigurationType.NailerHorizontalWithDoubleStud); }
        }

        /// <summary>
        /// Площина розміщення всього шару
        /// </summary>
        public Plane PI
        {
            get
            {
                // Worked out on the first read; a null result, from a missing curve or a thrown
                // error, is worked out again on the next read.
                _pI = _pI ?? CalculatePlane(LayerType.Interior);
                return _pI;
            }
            set { _pI = value; }
        }

        /// <summary>
        /// Площина розміщення всього шару
        /// </summary>
        public Plane PE
        {
            get
            {
                _pE = _pE ?? CalculatePlane(LayerType.Exterior);
                return _pE;
            }
            set { _pE = value; }
        }

        public CncFrame ParentFrame { get; set; }

        public CompoundStructureLayerInfo CompoundLayerStructureInfo { get; set; }

        /// <summary>
        /// Тип слою в коштах проектування
        /// </summary>
        public LayerDesignationType LayerDesignation
        {
            get
            {
                // Invalid serves as the not-yet-computed marker, so an Invalid result, or Invalid
                // set through the setter, is not kept and DefineLayerType runs again on each read.
                if (_layerDesignation == LayerDesignationType.Invalid)
                {
                    _layerDesignation = DefineLayerType();
                }
                return _layerDesignation;
            }
            set { _layerDesignation = value; }
        }

        /// <summary>
        /// Тип слою встановлений в конфігурації біблі під назвою самого шару
        /// </summary>
        public FrameLayerType LayerTypeFromConfig
        {
            get { return _layerTypeFromConfig; }
            set { _layerTypeFromConfig = value; }
        }

        /// <summary>
        /// *Тип конфігурації фреймів у шарі
        /// </summary>
        public ConfigurationType FramesConfigType
        {
            get { return _framesConfigType; }
            set { _framesConfigType = value; }
        }

        /// <summary>
        /// Checks in priority order: material function Membrane or Insulation, then a View or
        /// FamilyInstance host, then FramesConfigType unless onlyByConfig is set, then
        /// LayerTypeFromConfig, and otherwise Invalid. For example, frames config Siding with
        /// config layer type Sheathing gives HorizontalSiding, or Sheathing when onlyByConfig is
        /// true.
        /// </summary>
        public LayerDesignationType DefineLayerType(bool onlyByConfig = false)
        {
            // Any exception while reading the material function is ignored, and classification
            // goes on with the host and config checks.
            try
            {
                if (CompoundLayerStructureInfo != null && CompoundLayerStructureInfo.Layer != null)
                {
                    if(CompoundLayerStructureInfo.Layer.Function == MaterialFunctionAssignment.Membrane)
                    {
                        return LayerDesignationType.Membrane;
                    }
                    if (CompoundLayerStructureInfo.Layer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        return LayerDesignationType.Insulation;
                    }
                }
            }
            catch
            {
            }

            //for frames
            if (ParentFrame.HostElement is View || ParentFrame.HostElement is FamilyInstance)
            {
                // View and FamilyInstance hosts are main frame whatever their config says.
                return LayerDesignationType.MainFrame;
            }


            if (onlyByConfig == false)
            {
                // Config types not listed here fall through to the LayerTypeFromConfig mapping
                // below.
                switch (FramesConfigType)
                {
                    case ConfigurationType.SecondaryFrame:
                        return LayerDesignationType.SecondaryFrame;

                    case ConfigurationType.Wood:
                    case ConfigurationType.NailerHorizontalWithDoubleStud:
                        return LayerDesignationType.MainFrame;

                    case ConfigurationType.WoodNailer:
                        return LayerDesignationType.HorizontalNailer;

                    case ConfigurationType.HorizontalNailer:
                        return LayerDesignationType.VerticalNailer;

                    case ConfigurationType.Siding:
                        return LayerDesignationType.HorizontalSiding;

                    case ConfigurationType.VerticalSiding:
                        return LayerDesignationType.VerticalSiding;
                }
            }
            
            // IsolationAndMembrane and Sheathing both map to Sheathing; Undefined, set when the
            // host config has no entry, ends at Invalid.
            switch (LayerTypeFromConfig)
            {
                case FrameLayerType.IsolationAndMembrane:
                case FrameLayerType.Sheathing:
                    return LayerDesignationType.Sheathing;

                case FrameLayerType.SecondaryFrame:
                    return LayerDesignationType.SecondaryFrame;

                case FrameLayerType.Frame:
                case FrameLayerType.MainFrame:
                    return LayerDesignationType.MainFrame;

                case FrameLayerType.HorizontalNailer:
                    return LayerDesignationType.HorizontalNailer;

                case FrameLayerType.Nailer:
                    return LayerDesignationType.VerticalNailer;

                case FrameLayerType.Siding:
                    return LayerDesignationType.HorizontalSiding;

                case FrameLayerType.VerticalSiding:
                    return LayerDesignationType.VerticalSiding;

                case FrameLayerType.Paneling:
                    return LayerDesignationType.Panel;

                default:
                    return LayerDesignationType.Invalid;
            }
        }

        /// <summary>
        /// Set only by the compound-structure overload; the element-based overload leaves it null.
        /// </summary>
        public List<TotalFrame> LayerTotalFrames { get; set; }

        private List<Element> _excludedLayerElements = new List<Element>();

        public List<Element> ExcludedLayerElements
        {
            get
            {
                // Each non-empty read swaps the backing list for a new deduplicated one, so a list
                // a caller got earlier no longer tracks the stored one.
                if (CollectionUtils.IsNullOrEmptyIList(_excludedLayerElements) == false)
                {
                    _excludedLayerElements = _excludedLayerElements.Distinct(new ElementEqualityComparerByUniqueId()).ToList();
                }
                return _excludedLayerElements;
            }
            set
            {
                _excludedLayerElements = value;
            }
        }


        /// <summary>
        /// Returns the excluded elements that are not Part instances, as a new list; it is empty
        /// when nothing is excluded or the read throws.
        /// </summary>
        public List<Element> ExcludedLayerBeams
        {
            get
            {
                try
                {
                    if (CollectionUtils.IsNullOrEmptyIList(ExcludedLayerElements) == false)
                    {
                        return ExcludedLayerElements.FindAll(x => (x is Part) == false);
                    }
                }
                catch
                {
                }
                return new List<Element>();
            }
        }

        /// <summary>
        /// Основні балки і сили фрєму уцiлого шару
        /// </summary>
        public List<Part> LayerParts { get; set; } = new List<Part>();

        /// <summary>
        /// Основні балки і сили фрєму уцiлого шару
        /// </summary>
        public List<Part> LayerPartsWithExcluded { get; set; } = new List<Part>();

        /// <summary>
        /// Основні балки уцiлого шару
        /// </summary>
        public List<Element> LayerElements { get; set; } = new List<Element>();

        /// <summary>
        /// Всі головні бруси шару
        /// </summary>
        public List<Element> LayerMainElements
        {
            // New list on every read: LayerElements first, then LayerParts, with null or empty
            // lists skipped.
            get
            {
                var result = new List<Element>();

                if (CollectionUtils.IsNullOrEmptyIList(LayerElements) == false)
                {
                    result.AddRange(LayerElements);
                }
                if (CollectionUtils.IsNullOrEmptyIList(LayerParts) == false)
                {
                    result.AddRange(LayerParts);
                }
                return result;
            }
        }
        public List<Element> LayerStrucutralConnectionElements { get; set; }


        /// <summary>
        ///     Top pad parts
        /// </summary>
        public List<Element> LayerTopPads { get; set; }



        public List<Element> LayerBottomPads { get; set; }

        public bool IsVirtualByCompoundLayerStructureInfo
        {
            get
            {
                try
                {
                    // If the call throws, for example with no compound info, the layer counts as
                    // not virtual.
                    return CompoundLayerStructureInfo.IsVirtualLayer();
                }
                catch
                {
                    // ignored
                }
                return false;
            }
        }

        public bool IsVirtual
        {
            get
            {
                // A layer with no main elements but with excluded elements or excluded parts
                // counts as virtual whatever was set; in every other case the stored flag is
                // returned.
                if (CollectionUtils.IsNullOrEmptyIList(LayerMainElements))
                {
                    if (CollectionUtils.IsNullOrEmptyIList(ExcludedLayerElements) == false
                        || CollectionUtils.IsNullOrEmptyIList(LayerPartsWithExcluded) == false)
                    {
                        return true;
                    }
                }
                return _isVirtual;
            }
            set { _isVirtual = value; }
        }
        #endregion

        /// <summary>
        /// Returns the XY plane through the origin for View and FamilyInstance hosts; otherwise it
        /// returns a plane normal to the frame normal through the midpoint of the layer's interior
        /// or exterior curve. It returns null when that curve is null or any step throws.
        /// </summary>
        private Plane CalculatePlane(LayerType layerPosition)
        {
            try
            {
                if (ParentFrame.HostElement is View || ParentFrame.HostElement is FamilyInstance)
                {
                    return PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero);
                }

                Curve c = null;
                switch (layerPosition)
                {
                    case LayerType.Interior:
                        c = CompoundLayerStructureInfo.GetInteriorCurve(ParentFrame.FrameVectors.Normal);
                        break;
                    case LayerType.Exterior:
                        c = CompoundLayerStructureInfo.GetExteriorCurve(ParentFrame.FrameVectors.Normal);
                        break;
                }

                if (c != null)
                {
                    return PlaneUtils.NewPlane(ParentFrame.FrameVectors.Normal, CurveUtils.GetMiddlePointOfCurve(c));
                }
            }
            catch
            {
            }
            return null;
        }

        public override string ToString()
        {
            // Reading LayerDesignation here can run DefineLayerType.
            return LayerDesignation.ToString();
        }

        /// <summary>
        /// The config layer type falls back to Undefined when FindInConfig finds no entry; together
        /// with the frames config type set below, it feeds DefineLayerType when LayerDesignation is
        /// first read.
        /// </summary>
        public static FrameLayerM CreateLayer(CncFrame frame, FramingHost framingsHost, CompoundStructureLayerInfo compoundStructureLayerInfo, HostObjectAttrbutesAndLayerInfo frameHostConfig)
        {
            var layer = new FrameLayerM();
            layer.DocH = frame.DocH;
            layer.ParentFrame = frame;
            layer.CompoundLayerStructureInfo = compoundStructureLayerInfo;
            
            layer.LayerTypeFromConfig = 
                frameHostConfig.FindInConfig(
                    frame.DocH.Doc, 
                    compoundStructureLayerInfo)?.FramingLayerType 
                    ?? FrameLayerType.Undefined;

            layer.LayerTotalFrames = TotalFrameUtils.GetTotalFramesFromElement(framingsHost, compoundStructureLayerInfo);

            if (CollectionUtils.IsNullOrEmptyIList(layer.LayerTotalFrames) == false)
            {
                // Only the first total frame's configuration type is used for the whole layer.
                layer.FramesConfigType = layer.LayerTotalFrames[0].GetConfigurationType();
            }

            return layer;
        }

        /// <summary>
        /// Fixes the designation as MainFrame, the config layer type as Frame and the frames config
        /// type as Wood; the given lists are stored as references, not copies, and no compound info
        /// is set.
        /// </summary>
        public static FrameLayerM CreateLayer(CncFrame frame, List<Element> frameElements, List<Part> frameParts)
        {
            var layer = new FrameLayerM();
            layer.DocH = frame.DocH;
            layer.ParentFrame = frame;
            layer.LayerDesignation = LayerDesignationType.MainFrame;
            layer.LayerTypeFromConfig = FrameLayerType.Frame;
            layer.FramesConfigType = ConfigurationType.Wood;

            layer.LayerElements = frameElements;
            layer.LayerParts = frameParts;

            return layer;
        }

        public bool MemberIsPad(Element e)
        {
            // Checks the top and bottom pad lists by UniqueId; a null pad list counts as no match.
            return LayerTopPads?.Any(x => x.UniqueId == e.UniqueId) == true
                   || LayerBottomPads?.Any(x => x.UniqueId == e.UniqueId) == true;
        }

        public bool MemberIsBottomPad(Element e)
        {
            return LayerBottomPads?.Any(x => x.UniqueId == e.UniqueId) == true;
        }

        public bool MemberIsTopPad(Element e)
        {
            return LayerTopPads?.Any(x => x.UniqueId == e.UniqueId) == true;
        }

        /// <summary>
        /// Concatenates what each total frame returns from GetAllSeparatelyPlacedElementsForCnc. If
        /// LayerTotalFrames is null, or any call throws, it returns whatever was gathered up to
        /// that point.
        /// </summary>
        public List<Element> GetAllSeparatelyPlacedTopStuds(Document doc)
        {
            var results = new List<Element>();
            try
            {
                foreach (var totalFrame in LayerTotalFrames)
                {
                    var res = totalFrame.GetAllSeparatelyPlacedElementsForCnc(doc);
                    if (CollectionUtils.IsNullOrEmptyIList(res) == false)
                    {
                        results.AddRange(res);
                    }
                }
            }
            catch
            {
            }
            return results;
        }
    }
}
