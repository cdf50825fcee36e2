using System.Collections.Generic;

namespace ZenveFen.Common.UI
{
    /// <summary>
    /// The items of a multi-select window with the captions of its two columns.
    /// </summary>
    public class MultiSelectItemsWithColumnCaptions<T>
    {
        public string DisplayColumnCaption { get; set; }

        public string SelectColumnCaption { get; set; }

        public List<MultiSelectItemModel<T>> Items { get; set; } = new List<MultiSelectItemModel<T>>();
    }
}
