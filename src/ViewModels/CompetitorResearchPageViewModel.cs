/*
 * Collects a search term and a sale-period window, runs a competitor search and passes the result
 * to the competitor dashboard. Init fills four fixed windows and selects the first.
 * ShowToolbarCommand opens a popup that shares the same window collection and current selection.
 * The popup reports the user's pick back through HandleFiltersCommand, which updates
 * SelectedSaleDateRange. SearchProductCommand calls SearchCompetitor. It sends the text, the user
 * id and the selected window's code, then navigates with a dictionary whose keys match what
 * CompetitorResearchDashBoardPageViewModel.Init reads.
 */
using Acr.UserDialogs;
using Autofac;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using TormeVia.Assets.Helpers;
using TormeVia.Models;
using TormeVia.Models.Enum;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;
using TormeVia.ViewModels.Popups;
using Xamarin.Forms;

namespace TormeVia.ViewModels
{
    public class CompetitorResearchPageViewModel : ViewModel
    {
        #region Public Properties
        public SideNavigationEnums SideNavigationType;
        /// <summary>
        /// This is null until the toolbar popup has been opened once, and it is replaced each time
        /// the popup opens.
        /// </summary>
        public CompetitorResearchToolbarPopupViewModel ToolbarPopupContext { get { return _toolbarPopupContext; } }
        ObservableCollection<SaleDateRangeModel> _saleDateRange = new ObservableCollection<SaleDateRangeModel>();
        public ObservableCollection<SaleDateRangeModel> SaleDateRange
        {
            get { return _saleDateRange; }
            set
            {
                _saleDateRange = value;
                OnPropertyChanged("SaleDateRange");
            }
        }
        private bool _isLoaded;
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                _isLoaded = value;
                OnPropertyChanged("IsLoaded");
            }
        }
        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// The DateRangeCode of this selection is sent with the search. A null selection sends a
        /// null code through the "?." operator.
        /// </summary>
        private SaleDateRangeModel _selectedSaleDateRange;
        public SaleDateRangeModel SelectedSaleDateRange
        {
            get { return _selectedSaleDateRange; }
            set
            {
                _selectedSaleDateRange = value;
                OnPropertyChanged("SelectedSaleDateRange");
            }
        }

        public ICommand ShowToolbarCommand
        {
            get
            {
                // Taps are ignored while IsBusy is set or when there is no navigation stack. The
                // popup is built and pushed on the main thread because it is UI work.
                return new RelayCommandWithArgsAsync<object>(async (arg) =>
                {
                    if (Navigation.Navigation != null)
                    {
                        if (IsBusy)
                            return;
                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            try
                            {
                                // Each opening resolves a fresh popup and context. It is handed
                                // the same SaleDateRange collection instance, so IsChecked flags
                                // set on its items carry over between openings.
                                _toolbarPopup = Navigation.ResolvepopupFor<CompetitorResearchToolbarPopupViewModel>(null);
                                _toolbarPopupContext = (CompetitorResearchToolbarPopupViewModel)_toolbarPopup.BindingContext;
                                _toolbarPopupContext.SaleDateRange = SaleDateRange;
                                // This wiring is how the user's choice in the popup gets back to
                                // SelectedSaleDateRange here.
                                _toolbarPopupContext.HandleClosePopupCommand = HandleFiltersCommand;
                                // An existing selection is re-marked in the popup. Otherwise the
                                // first window, "30 Days" once Init has run, is checked, selected
                                // in the popup and copied back here so both sides agree.
                                if (SelectedSaleDateRange != null)
                                    _toolbarPopupContext.SelectDateRage(SelectedSaleDateRange);
                                else
                                {
                                    _toolbarPopupContext.SaleDateRange.FirstOrDefault().IsChecked = true;
                                    _toolbarPopupContext.SelectedSaleDateRange = _toolbarPopupContext.SaleDateRange.FirstOrDefault();
                                    SelectedSaleDateRange = _toolbarPopupContext.SelectedSaleDateRange;
                                }

                                await Navigation.Navigation.PushPopupAsync(_toolbarPopup);


                            }
                            catch (Exception ex)
                            {

                            }
                        });
                    }
                });
            }
        }
        public ICommand HandleFiltersCommand
        {
            get
            {
                // A null argument leaves the selection unchanged. A non-null argument that is not
                // a SaleDateRangeModel becomes null through "as" and clears the selection.
                return new RelayCommandWithArgsAsync<object>(async (args) =>
                {
                    if (args != null)
                    {
                        SaleDateRangeModel DateRange = args as SaleDateRangeModel;

                        SelectedSaleDateRange = DateRange;
                    }
                });
            }
        }

        public ICommand SearchProductCommand
        {
            get
            {
                // SearchCompetitor is async void and handles its own errors, so the command does
                // not wait for the search to finish.
                return new RelayCommandWithArgsAsync<object>(async (arg) =>
                {
                    SearchCompetitor();
                });
            }
        }
        #endregion

        #region Private Properties
        private INavigationService _navigationService { get; }
        private CustomProxy _customProxy { get; }
        private IAppUtility _utilityService { get; }
        #endregion

        /// <summary>
        /// Holds the most recently resolved popup page. ShowToolbarCommand overwrites it on every
        /// opening.
        /// </summary>
        private PopupPage _toolbarPopup { get; set; }
        private CompetitorResearchToolbarPopupViewModel _toolbarPopupContext { get; set; }
        #region Constructors
        public CompetitorResearchPageViewModel(INavigationService navigationService,
                                             CustomProxy customProxy,
                                             IAppUtility appUtility) : base(navigationService, customProxy, appUtility)
        {
            _customProxy = customProxy;
            _navigationService = navigationService;
            Title = "Competitor Research";
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// BindData runs here rather than in OnAppearing, so the window list and default selection
        /// are built once, before the toolbar can be opened.
        /// </summary>
        public override void Init(object args)
        {
            base.Init(args);
            SetDefaultToolbar(true);
            BindData();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The default selection is the first entry, "30 Days" with code "30".
        /// </summary>
        public void BindData()
        {
            try
            {

                BindSaleDateRange();
                SelectedSaleDateRange = SaleDateRange.FirstOrDefault();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The order of the Add calls sets the display order and the default (30, 21, 14, 7). Each
        /// code is the day count as a string and is passed straight to the search call.
        /// </summary>
        public void BindSaleDateRange()
        {
            try
            {
                SaleDateRange = new ObservableCollection<SaleDateRangeModel>();
                SaleDateRange.Add(new SaleDateRangeModel { DateRange = "30 Days", DateRangeCode = "30" });
                SaleDateRange.Add(new SaleDateRangeModel { DateRange = "21 Days", DateRangeCode = "21" });
                SaleDateRange.Add(new SaleDateRangeModel { DateRange = "14 Days", DateRangeCode = "14" });
                SaleDateRange.Add(new SaleDateRangeModel { DateRange = "7 Days", DateRangeCode = "7" });
               
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Null or empty text does nothing and shows no dialog. For example, text "lamp" with the
        /// 14-day window calls CompetitorSearching("lamp", the user id as a string, "14"). Any
        /// exception from the search or the navigation ends in the toast.
        /// </summary>
        public async void SearchCompetitor()
        {
            try
            {
                if (!string.IsNullOrEmpty(SearchText))
                {
                    // The loading dialog stays up until navigation to the dashboard completes,
                    // because disposal happens when the using block exits.
                    using (UserDialogs.Instance.Loading("Loading....", null, null, true, null))
                    {
                        CompetitorSearchModel compProductModel = null;
                        compProductModel = await CustomProxy.CompetitorSearching(SearchText, Settings.UserId.ToString(),SelectedSaleDateRange?.DateRangeCode);
                        // These key strings must match exactly. The dashboard's Init ignores both
                        // values unless both keys are present.
                        Dictionary<string, object> args = new Dictionary<string, object>();
                        args.Add("productDetails", compProductModel);
                        args.Add("searchtext", SearchText);
                        await Navigation.NavigateToAsync<CompetitorResearchDashBoardPageViewModel>(args);
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Something went wrong");
            }
        }
        #endregion
    }
}
