/*
 * Base class for view models that host child view models keyed by string. SelectTab asks whoever
 * listens on SelectedPageChange to switch to the page for a given view model type.
 * OnSelectedTabChanged forwards a tab switch to the chosen child's HandleOnlyTabChange. OnStart
 * runs the base start and then starts every child. The generic subclasses add only IViewModel
 * constraints on their type arguments.
 */
using System;
using System.Collections.Generic;
using TormeVia.Services.AppServices;
namespace TormeVia.ViewModels.Base
{
    public abstract class TabbedViewModel : ViewModel, ITabbedViewModel
    {
        /// <summary>
        /// Publicly settable, so it may be replaced or set to null after construction, which is why
        /// OnStart checks for null.
        /// </summary>
        public IDictionary<string, ViewModel> ChildViewModels { get; set; }

        public TabbedViewModel(INavigationService navigationService) : base(navigationService)
        {
            ChildViewModels = new Dictionary<string, ViewModel>();
        }

        public virtual void SelectTab(Type viewModelType)
        {
            // With no subscriber the request is dropped and no tab changes.
            if (this.SelectedPageChange != null)
            {
                this.SelectedPageChange.Invoke(this, new ViewModelSelectionArgs() { SelectedViewModelType = viewModelType });
            }
        }

        public event EventHandler<ViewModelSelectionArgs> SelectedPageChange;

        public virtual void OnSelectedTabChanged(ViewModel selectedViewModel)
        {
            // A null selectedViewModel throws NullReferenceException here.
            selectedViewModel.HandleOnlyTabChange();
        }

        public override void OnStart()
        {
            base.OnStart();

            if (this.ChildViewModels == null) return;

            // Children start after the host's own OnStart, in the dictionary's enumeration order.
            foreach (ViewModel viewModel in this.ChildViewModels.Values)
            {
                viewModel.OnStart();
            }
        }
    }

    /// <summary>
    /// Declares nothing beyond a constructor; its type arguments are only constrained to
    /// IViewModel.
    /// </summary>
    public abstract class TabbedViewModel<TViewModel1, TViewModel2> : TabbedViewModel, ITabbedViewModel
        where TViewModel1 : IViewModel
        where TViewModel2 : IViewModel
    {
        public TabbedViewModel(INavigationService navigationService) : base(navigationService)
        { }
    }

    public abstract class TabbedViewModel<TViewModel1, TViewModel2, TViewModel3, TViewModel4, TViewModel5> : TabbedViewModel, ITabbedViewModel
        where TViewModel1 : IViewModel
        where TViewModel2 : IViewModel
        where TViewModel3 : IViewModel
        where TViewModel4 : IViewModel
        where TViewModel5 : IViewModel


    {
        public TabbedViewModel(INavigationService navigationService) : base(navigationService)
        { }
    }
}
