using System.Windows.Controls;

namespace ZenveFen.Revit.WPFStyles.Controls
{
    /// <summary>
    /// A menu item that the user checks and unchecks (a setting in a group of menu items).
    /// </summary>
    public class CheckableGroupItem : MenuItem
    {
        public CheckableGroupItem()
        {
            IsCheckable = true;
        }
    }
}
