using System;
using System.Windows.Input;

namespace TormeVia.ViewModels.Base
{
    /// <summary>
    /// A command that refuses to run again while it runs. It leaves the view model's IsBusy alone.
    /// </summary>
    public abstract class BaseCommand : ICommand
    {
        protected bool isExecuting;
        protected bool successCommand;

        protected BaseCommand(ViewModel vm, string message)
        {
        }

        public event EventHandler CanExecuteChanged;

        public virtual bool CanExecute(object parameter) => !isExecuting;

        public virtual void Execute(object parameter)
        {
            isExecuting = true;
        }
    }
}
