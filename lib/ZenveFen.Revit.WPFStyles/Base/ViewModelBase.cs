using System;

namespace ZenveFen.Revit.WPFStyles.Base
{
    /// <summary>
    /// Base of the dialogs' view models: the view calls ViewLoaded once it is shown, and closes when
    /// the view model raises Close through CloseView (true for a dialog result of OK). VmResult tells
    /// the caller how the dialog ended.
    /// </summary>
    public class ViewModelBase : BindableBase
    {
        public event Action<bool> Close;

        public ViewModelResult VmResult { get; set; } = ViewModelResult.None;

        public virtual void ViewLoaded()
        {
        }

        public void CloseView(bool result)
        {
            Close?.Invoke(result);
        }
    }
}
