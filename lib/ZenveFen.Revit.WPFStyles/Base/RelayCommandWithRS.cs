using System;
using System.Windows.Input;

namespace ZenveFen.Revit.WPFStyles.Base
{
    /// <summary>
    /// A command that runs the given action; WPF asks it again whether it can execute whenever
    /// the CommandManager's RequerySuggested fires.
    /// </summary>
    public class RelayCommandWithRS : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommandWithRS(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
