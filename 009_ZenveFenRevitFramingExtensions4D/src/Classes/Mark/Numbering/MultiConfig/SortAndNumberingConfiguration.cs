using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// The sorting and numbering steps a numbering setup runs: one item per step, the framing
    /// sorted by the host's mark at first.
    /// </summary>
    public class SortAndNumberingConfiguration
    {
        public List<MultiSelectSortNumberItemModel> Items { get; set; } = Enum.GetValues(typeof(SortAndNumberingType))
            .Cast<SortAndNumberingType>()
            .Select(t => new MultiSelectSortNumberItemModel(t, t == SortAndNumberingType.SortStrFramingByWallMark))
            .ToList();
    }
}
