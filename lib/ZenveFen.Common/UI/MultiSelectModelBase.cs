using System.Windows.Input;

namespace ZenveFen.Common.UI
{
    /// <summary>
    /// What a multi-select window shows (MultiSelectOkCancelWindow's data context): the items and
    /// the commands of its OK and Cancel buttons.
    /// </summary>
    public class MultiSelectModelBase<T>
    {
        public MultiSelectItemsWithColumnCaptions<T> Items { get; set; } = new MultiSelectItemsWithColumnCaptions<T>();

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }
    }
}
