using System;
using System.Windows.Input;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI {
  /// <summary>
  /// An ICommand that hands Execute and CanExecute to the supplied delegates.
  /// </summary>
  public class RelayCommand : ICommand {
    readonly Predicate<object> _canExecute;
    readonly Action<object> _execute;

    /// <summary>
    /// Without a predicate, the command is always executable.
    /// </summary>
    public RelayCommand(Action<object> execute) : this(execute, o => true) {
    }

    public RelayCommand(Action<object> execute, Predicate<object> canExecute) {
      _execute = execute;
      _canExecute = canExecute;
    }

    public bool CanExecute(object parameter) {
      return _canExecute(parameter);
    }

    public event EventHandler CanExecuteChanged;

    public void Execute(object parameter) {
      _execute(parameter);
    }

    /// <summary>
    /// Nothing raises CanExecuteChanged automatically; callers invoke this whenever the predicate's
    /// result may have changed, so bound controls query CanExecute again.
    /// </summary>
    public void OnCanExecuteChanged() {
      if (CanExecuteChanged != null) {
        CanExecuteChanged(this, new EventArgs());
      }
    }
  }
}
