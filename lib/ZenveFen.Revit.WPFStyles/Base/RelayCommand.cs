using System;

namespace ZenveFen.Revit.WPFStyles.Base
{
    /// <summary>
    /// The name under which callers take RelayCommandWithRS: a command that runs the given action,
    /// always executable without a predicate.
    /// </summary>
    public class RelayCommand : RelayCommandWithRS
    {
        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
