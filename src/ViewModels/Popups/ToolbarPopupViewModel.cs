/*
 * Popup view model that lists ToolbarItemModel entries. Choosing an entry closes the popup and
 * then forwards the entry to HandleClosePopupCommand. CloseCommand only closes the popup.
 * ToolbarList and SelectedViewOption raise change notifications on every set. The Init and
 * lifecycle overrides only call their base versions.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using TormeVia.Models;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;

namespace TormeVia.ViewModels.Popups
{
    public class ToolbarPopupViewModel : ViewModel
    {
        private INavigationService _navigationService { get; }
        private CustomProxy _customProxy { get; }

        private ObservableCollection<ToolbarItemModel> _toolbarList = new ObservableCollection<ToolbarItemModel>();
        private string _selectedViewOption;

        private IAppUtility _utilityService { get; }
        /// <summary>
        /// Set by whoever opens the popup. If it is null, choosing an entry just closes the popup.
        /// </summary>
        public ICommand HandleClosePopupCommand { get; set; }

        public ObservableCollection<ToolbarItemModel> ToolbarList
        {
            get { return _toolbarList; }
            set
            {
                _toolbarList = value;
                OnPropertyChanged("ToolbarList");
            }
        }
        public string SelectedViewOption
        {
            get { return _selectedViewOption; }
            set
            {
                _selectedViewOption = value;
                OnPropertyChanged("SelectedViewOption");
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                // The argument is ignored, and a new command instance is created on every read.
                return new RelayCommandWithArgsAsync<object>(
                                                     async (arg) =>
                                                     {
                                                         await Navigation.ClosePopup();

                                                     }, this);
            }
        }
        public ICommand ToolbarActionCommand
        {
            get
            {
                return new RelayCommandWithArgsAsync<ToolbarItemModel>(
                                                    async (arg) =>
                                                    {
                                                        // A null argument does nothing and leaves the popup
                                                        // open.
                                                        if (arg != null)
                                                        {
                                                            // The close is awaited before the handler runs, so
                                                            // the handler sees the popup already dismissed.
                                                            await Navigation?.ClosePopup();
                                                            HandleClosePopupCommand?.Execute(arg);
                                                        }
                                                    }, this);
            }
        }

        public ToolbarPopupViewModel(INavigationService navigationService, CustomProxy customProxy, IAppUtility appUtility) : base(navigationService)
        {
            _customProxy = customProxy;
            _navigationService = navigationService;
            _utilityService = appUtility;
        }
        public override void Init(object args)
        {
            base.Init(args);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
        }


        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public void BindData()
        {
        }
    }
}
