using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How sheathing is nailed for CNC export: whether and how it is nailed, the nail lines'
    /// offsets, spacing and tools per sheathing layer (1 to 3, from the core out), how nails are
    /// laid out along a line, and which framing members and which parts the nailing skips.
    /// </summary>
    public class SheatingNailingConfig : UiGroupCaption
    {
        private SheatNailingType _sheatNailing = SheatNailingType.Complete;
        private SheatNailingLayoutType _sheatNailsLayout = SheatNailingLayoutType.Default;
        private RoundingType _nailsSpacingRoundingType = RoundingType.Default;
        private bool _drawNailingLines;

        public SheatNailingType SheatNailing
        {
            get { return _sheatNailing; }
            set { _sheatNailing = value; OnPropertyChanged(nameof(SheatNailing)); }
        }

        public SheatNailingLayoutType SheatNailsLayout
        {
            get { return _sheatNailsLayout; }
            set { _sheatNailsLayout = value; OnPropertyChanged(nameof(SheatNailsLayout)); }
        }

        public RoundingType NailsSpacingRoundingType
        {
            get { return _nailsSpacingRoundingType; }
            set { _nailsSpacingRoundingType = value; OnPropertyChanged(nameof(NailsSpacingRoundingType)); }
        }

        /// <summary>The nail lines are also drawn into the model when exported.</summary>
        public bool DrawNailingLines
        {
            get { return _drawNailingLines; }
            set { _drawNailingLines = value; OnPropertyChanged(nameof(DrawNailingLines)); }
        }

        /// <summary>The offsets, spacing and tools, each for sheathing layers 1, 2 and 3.</summary>
        public List<CncNailingConfigItem> ConfigItems { get; set; } = new List<CncNailingConfigItem>();

        /// <summary>The stored filter of the framing members that are not nailed to.</summary>
        public FilteringRules FilterRules { get; set; } = new FilteringRules();

        /// <summary>The stored filter of the parts that are not nailed.</summary>
        public FilteringRules PartsFilterRules { get; set; } = new FilteringRules();

        /// <summary>The filtering window's model of FilterRules; set by whoever opens the settings.</summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> NailersFilteringVM { get; set; }

        /// <summary>The filtering window's model of PartsFilterRules; set by whoever opens the settings.</summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> PartsFilteringVM { get; set; }

        /// <summary>The filter built from FilterRules for an export; every member passes until it is set.</summary>
        [XmlIgnore]
        public IFilter<Element> NailingElementsFiltering { get; set; } = new EmptyFilter<Element>();

        /// <summary>The filter built from PartsFilterRules for an export; every part passes until it is set.</summary>
        [XmlIgnore]
        public IFilter<Element> NailingPartsFiltering { get; set; } = new EmptyFilter<Element>();

        /// <summary>
        /// The part-nailing defaults for the offsets, spacing and device, the sheet edges' spacing,
        /// the lines nailed to the frame (offset from layer 1) on every layer, and nailing tool 1.
        /// </summary>
        public static SheatingNailingConfig InitNew()
        {
            var config = new SheatingNailingConfig();
            config.ConfigItems.AddRange(GetDefaultItems());
            return config;
        }

        /// <summary>Adds the default item of each offset that a file saved earlier lacks.</summary>
        public void AddMissing()
        {
            if (ConfigItems == null)
            {
                ConfigItems = new List<CncNailingConfigItem>();
            }
            foreach (var item in GetDefaultItems())
            {
                if (!ConfigItems.Exists(x => x.NailingOffsetType == item.NailingOffsetType))
                {
                    ConfigItems.Add(item);
                }
            }
        }

        /// <summary>The value of the offset for sheathing layer 1, 2 or 3; 0 when the offset has no item.</summary>
        public double GetLayerValue(NailingLineOffsetType offsetType, int layerNumber)
        {
            return ConfigItems?.Find(x => x.NailingOffsetType == offsetType)?.GetValueForLayer(layerNumber) ?? 0;
        }

        /// <summary>The nailing configuration that the nail lines are worked out by, over these items.</summary>
        public CncNailingConfiguration GetAsCncNailingConfig()
        {
            return new CncNailingConfiguration { ConfigItems = ConfigItems ?? new List<CncNailingConfigItem>() };
        }

        private static IEnumerable<CncNailingConfigItem> GetDefaultItems()
        {
            foreach (var item in CncNailingConfiguration.InitNew().ConfigItems)
            {
                yield return item;
            }
            // The sheet's outer and inner edges are spaced as the part nailing's lines are.
            double spacing = CncNailingConfiguration.InitNew().GetOffset(NailingLineOffsetType.NailingSpacing, 1);
            yield return new CncNailingConfigItem(NailingLineOffsetType.NailingSpacingExterior, spacing, spacing, spacing);
            yield return new CncNailingConfigItem(NailingLineOffsetType.NailingSpacingInterior, spacing, spacing, spacing);
            yield return new CncNailingConfigItem(NailingLineOffsetType.OffsetFromLayer, 1, 1, 1, StorageEnum.Integer);
        }
    }
}
