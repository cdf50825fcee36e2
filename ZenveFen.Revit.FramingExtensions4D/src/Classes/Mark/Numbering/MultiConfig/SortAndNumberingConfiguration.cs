using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// The sorting and numbering steps a numbering setup runs: one item per step, the framing
    /// sorted by the host's mark at first.
    /// </summary>
    public class SortAndNumberingConfiguration
    {
        [XmlIgnore]
        public List<MultiSelectSortNumberItemModel> Items { get; set; } = Enum.GetValues(typeof(SortAndNumberingType))
            .Cast<SortAndNumberingType>()
            .Select(t => new MultiSelectSortNumberItemModel(t, t == SortAndNumberingType.SortStrFramingByWallMark))
            .ToList();

        /// <summary>The steps as the file keeps them: read back in place of the defaults, not added to them.</summary>
        [XmlArray(nameof(Items))]
        public MultiSelectSortNumberItemModel[] ItemsInFile { get => Items?.ToArray(); set => Items = value?.ToList(); }
    }
}
