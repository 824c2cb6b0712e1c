using System;
using System.Windows.Input;

namespace Ixdalin.Licensing.LicenseManager
{
    /// <summary>
    /// Command that hands its parameter to a delegate.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public DelegateCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        // The command can always run, so it never changes.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The cast throws when the parameter is not a T, and also for a null parameter when T
            // is a value type.
            execute((T)parameter);
        }
    }
}
