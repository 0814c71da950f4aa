/*
 * The base of every view model. The navigation service creates it and calls Init before binding,
 * and CustomPage relays appearing and disappearing to it. It carries the navigation service and,
 * only through the three-argument constructor, the data proxy; with the other constructors
 * CustomProxy stays null. SetProperty gives subclasses change notices that fire only on a real
 * change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Popups;

namespace TormeVia.ViewModels.Base
{
    public interface IViewModel
    {
        void Init(object args);
        void OnAppearing();
        void OnDisappearing();
    }

    public interface ITabbedViewModel : IViewModel
    {
    }

    public abstract class ViewModel : IViewModel, INotifyPropertyChanged
    {
        private string _title;
        private bool _isBusy;

        /// <summary>
        /// Every constructor chains here, so the navigation service is always set.
        /// </summary>
        public ViewModel(INavigationService navigationService)
        {
            Navigation = navigationService;
        }

        public ViewModel(INavigationService navigationService, IAppUtility appUtility) : this(navigationService)
        {
        }

        public ViewModel(INavigationService navigationService, CustomProxy customProxy, IAppUtility appUtility) : this(navigationService)
        {
            CustomProxy = customProxy;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public INavigationService Navigation { get; }

        public CustomProxy CustomProxy { get; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>True on the app's home pages, as set by SetDefaultToolbar.</summary>
        public bool IsHome { get; private set; }

        /// <summary>The view model of the drawer shown beside this page, or null for none.</summary>
        public virtual Type DrawerMenuViewModelType => null;

        /// <summary>
        /// Each read builds a new command. Logout closes the drawer, then replaces the whole root
        /// with the login page, so no back stack remains.
        /// </summary>
        public ICommand LogoutCommand => new RelayCommandWithArgsAsync<object>(async (arg) =>
        {
            Navigation.CloseDrawerMenu();
            Navigation.SetMainViewModel<LoginPageViewModel>();
        }, this);

        /// <summary>
        /// Receives the args given to NavigateToAsync or ResolvepopupFor, or null from
        /// SetMainViewModel, before the page is bound.
        /// </summary>
        public virtual void Init(object args)
        {
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void HandleOnlyTabChange()
        {
        }

        /// <summary>
        /// Only records the flag; IsHome raises no change notice, so it must be set before the page
        /// binds to it.
        /// </summary>
        public void SetDefaultToolbar(bool isHome)
        {
            IsHome = isHome;
        }

        /// <summary>
        /// Answers whether the device is online; offline, it shows the connection error popup.
        /// </summary>
        public async Task<bool> HandleInternetConnection()
        {
            // Reads the connectivity plugin on each call, so a device coming back online is seen
            // at once.
            if (CrossConnectivity.Current.IsConnected)
                return true;
            // The popup goes onto the shown page's navigation, and false comes back once it is
            // pushed, not once it is closed.
            await Navigation.Navigation.PushPopupAsync(Navigation.ResolvepopupFor<ConnectionErrorPopupViewModel>());
            return false;
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses default equality, by value for strings, so setting Title to the same text
            // raises nothing; the result tells callers whether it changed.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
