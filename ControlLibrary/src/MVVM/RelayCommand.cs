/*
 * A command that runs the delegates it is given: Execute calls the action with the command
 * parameter and CanExecute asks the predicate (none given: always true). CanExecuteChanged rides on
 * CommandManager.RequerySuggested, so a bound button asks CanExecute again whenever WPF requeries.
 */
using System;
using System.Windows.Input;

namespace ControlLibrary.MVVM
{
  public class RelayCommand : ICommand
  {
    private readonly Action<object> _execute;
    private readonly Predicate<object> _canExecute;

    public RelayCommand(Action<object> execute, Predicate<object> canExecute)
    {
      _execute = execute;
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
