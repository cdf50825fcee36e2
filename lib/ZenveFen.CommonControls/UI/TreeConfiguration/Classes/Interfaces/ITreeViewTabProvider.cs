using System.ComponentModel;

namespace ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces
{
    /// <summary>
    /// A tab of a tree configuration window: its key (TAG, which names the template that draws it),
    /// caption, side and inner pictures, the data it edits, and whether it shows.
    /// </summary>
    public interface ITreeViewTabProvider : INotifyPropertyChanged
    {
        string TAG { get; set; }

        string DisplayName { get; set; }

        string GroupBoxDisplayName { get; set; }

        string TabOutterImage { get; set; }

        string TabInnerImage { get; set; }

        object Data { get; set; }

        bool IsVisible { get; set; }
    }
}
