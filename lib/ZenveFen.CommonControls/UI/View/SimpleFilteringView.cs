using System.Windows.Controls;

namespace ZenveFen.CommonControls.UI.View
{
    /// <summary>
    /// The view of a filter. The framing window makes one at start so that the controls library is
    /// loaded before its templates are looked up; nothing else of it is used.
    /// </summary>
    public class SimpleFilteringView : UserControl
    {
    }
}
