using System;
using System.Windows.Input;

namespace Galrono.WPF.MVVM
{
    public interface IRelayCommand : ICommand
    {
    }

    /// <summary>A command that runs a delegate; 066 uses it in place of its own copy (LASManager.Utilities.RelayCommand).</summary>
    public class RelayCommand : IRelayCommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Execute is required. A null canExecute means the command can always run.
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Handlers go to CommandManager.RequerySuggested, so WPF decides when CanExecute is
        /// queried again, and this class has no way to raise the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
