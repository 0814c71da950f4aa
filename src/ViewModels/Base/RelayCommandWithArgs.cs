/*
 * Wraps a typed delegate, synchronous or asynchronous, as a BaseCommand. Execute checks
 * CanExecute, calls base.Execute, casts the parameter to T and runs the delegate, then records the
 * outcome in successCommand. Any exception, including a failed cast, sets successCommand to false.
 * The finally block clears isExecuting on every path, even when CanExecute refuses.
 */
using System;
using System.Threading.Tasks;

namespace TormeVia.ViewModels.Base
{
    /// <summary>
    /// Carries the view model type that a tab host is asked to show through
    /// TabbedViewModel.SelectedPageChange.
    /// </summary>
    public class ViewModelSelectionArgs
    {
        public System.Type SelectedViewModelType { get; set; }
    }
    public class RelayCommandWithArgs<T> : BaseCommand
    {
        private Action<T> actionExecute;
        public override void Execute(object parameter)
        {
            try
            {
                if (!this.CanExecute(parameter)) return;
                base.Execute(parameter);

                // A parameter that is not a T makes this cast throw, and the catch below records
                // the run as failed.
                this.actionExecute((T)parameter);

                successCommand = true;
            }
            catch (Exception)
            {
                successCommand = false;
            }
            finally
            {
                isExecuting = false;
            }
        }

        public RelayCommandWithArgs(Action<T> action, ViewModel vm, string message = null) : base(vm, message)
        {
            this.actionExecute = action;
        }
    }

    public class RelayCommandWithArgsAsync<T> : BaseCommand
    {
        /// <summary>
        /// Returns a task so that Execute can await it before setting successCommand.
        /// </summary>
        private Func<T, Task> actionExecute;

        public RelayCommandWithArgsAsync(Func<T, Task> action, ViewModel vm = null, string message = null) : base(vm, message)
        {
            this.actionExecute = action;
        }

        /// <summary>
        /// Because this is async void, the caller gets control back at the first await.
        /// successCommand and isExecuting change only after the delegate's task finishes.
        /// </summary>
        public override async void Execute(object parameter)
        {
            try
            {
                if (!this.CanExecute(parameter)) return;
                base.Execute(parameter);

                await this.actionExecute((T)parameter);

                successCommand = true;
            }
            catch (Exception)
            {
                successCommand = false;
            }
            finally
            {
                isExecuting = false;
            }
        }
    }
}
