using System;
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

        /// <summary>Raised when the user checks or unchecks the item; the sender is the new state (a bool).</summary>
        public event EventHandler CheckChanged;

        protected override void OnClick()
        {
            base.OnClick();
            CheckChanged?.Invoke(IsChecked, EventArgs.Empty);
        }
    }
}
