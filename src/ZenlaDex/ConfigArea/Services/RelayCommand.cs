/*
 * Wraps a delegate as an ICommand so that WPF controls and view models, such as the role context
 * menu, can bind to an action; an optional predicate decides whether the command is enabled.
 */
using System;
using System.Windows.Input;

namespace ZenlaDex.ConfigArea.Services
{
    /// <summary>
    /// A command that runs the given action; it can always run unless a condition is given.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null) { throw new ArgumentNullException("execute"); }
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to CommandManager.RequerySuggested, so WPF asks CanExecute
            // again whenever it requeries, without the command raising the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
