/*
 * Adapts an execute delegate and an optional enabled predicate to WPF's ICommand.
 */
using System;
using System.Windows.Input;

namespace PhotoLib
{
  public class DelegateCommand : ICommand
  {
    private readonly Predicate<object> _canExecute;
    private readonly Action<object> _execute;

    public DelegateCommand(Action<object> execute)
    {
      _execute = execute;
    }

    public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
    {
      _canExecute = canExecute;
      _execute = execute;
    }

    #region ICommand Members

    public bool CanExecute(object parameter)
    {
      // With no predicate, the command is always executable.
      return _canExecute == null || _canExecute(parameter);
    }

    public event EventHandler CanExecuteChanged;

    public void Execute(object parameter)
    {
      _execute(parameter);
    }

    #endregion

    /// <summary>
    /// CanExecuteChanged is raised only when this is called, so callers must call it after whatever
    /// the predicate reads changes.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
      if (CanExecuteChanged != null)
        CanExecuteChanged(this, EventArgs.Empty);
    }
  }
}
