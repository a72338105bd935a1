/*
 * Adapts a pair of delegates to WPF's ICommand. Execute forwards the parameter to the action, and
 * CanExecute forwards it to the optional predicate, treating a missing predicate as always
 * enabled. CanExecuteChanged subscribers are attached to CommandManager.RequerySuggested, so WPF
 * re-queries enablement when it suggests a requery, not when this class raises anything.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace LASManager.Utilities
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute): this(execute, null)
        {
        }
       
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
            {
                // Only the action is mandatory; a null predicate is accepted.
                throw new ArgumentNullException("execute");    
            }

            _execute = execute;
            _canExecute = canExecute;
        }
        
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }

}
