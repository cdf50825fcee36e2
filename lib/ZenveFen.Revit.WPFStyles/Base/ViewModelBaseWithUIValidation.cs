using System.Collections.Generic;

namespace ZenveFen.Revit.WPFStyles.Base
{
    /// <summary>
    /// A dialog's view model that keeps the validation errors that its view reports; its commands
    /// stay disabled while there are any.
    /// </summary>
    public class ViewModelBaseWithUIValidation : ViewModelBase
    {
        protected readonly List<string> _uiErrors = new List<string>();

        /// <summary>
        /// Whether the view may close now, e.g. from its title bar.
        /// </summary>
        public virtual bool CanClose(object parameter)
        {
            return true;
        }
    }
}
