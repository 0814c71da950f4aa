/*
 * Popup view model that offers four sale date ranges (30, 21, 14 and 7 days) with a single choice
 * among them. BindSaleDateRange fills SaleDateRange, and it must run before SaleDateCommand or
 * SelectDateRage does anything useful. Both of those check the item whose DateRange text matches
 * the argument and store that item in SelectedSaleDateRange. ToolbarActionCommand closes the popup
 * and then passes its argument to the externally set HandleClosePopupCommand. Each command getter
 * builds a new command object every time it is read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using TormeVia.Models;
using TormeVia.Models.Enum;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;

namespace TormeVia.ViewModels.Popups
{
    public class CompetitorResearchToolbarPopupViewModel : ViewModel
    {
        /// <summary>
        /// Commands here navigate through the inherited Navigation member, not through this field.
        /// </summary>
        private INavigationService _navigationService { get; }
        private CustomProxy _customProxy { get; }
        private bool _isLoaded;
        private ObservableCollection<SaleDateRangeModel> _saleDateRange = new ObservableCollection<SaleDateRangeModel>();
        private SaleDateRangeModel _selectedSaleDateRange;
        private ObservableCollection<CompetitorToolbarPopupModel> _toolbarList = new ObservableCollection<CompetitorToolbarPopupModel>();
        private string _selectedViewOption;

        private IAppUtility _utilityService { get; }
        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }

            set
            {
                _isLoaded = value;
                OnPropertyChanged("IsLoaded");
            }
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        public ObservableCollection<SaleDateRangeModel> SaleDateRange
        {
            get { return _saleDateRange; }
            set
            {
                _saleDateRange = value;
                OnPropertyChanged("SaleDateRange");
            }
        }
        /// <summary>
        /// Holds an item from the current SaleDateRange list. The selection code below assigns it
        /// only when some item matches.
        /// </summary>
        public SaleDateRangeModel SelectedSaleDateRange
        {
            get { return _selectedSaleDateRange; }
            set
            {
                _selectedSaleDateRange = value;
                OnPropertyChanged("SelectedSaleDateRange");
            }
        }
        /// <summary>
        /// Invoked with the chosen SaleDateRangeModel after the popup closes. If it is null, a
        /// selection only closes the popup.
        /// </summary>
        public ICommand HandleClosePopupCommand { get; set; }

        public ObservableCollection<CompetitorToolbarPopupModel> ToolbarList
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

        /// <summary>
        /// A fresh RelayCommandWithArgsAsync is returned on each read, so no execution state
        /// carries over between bindings that read it separately.
        /// </summary>
        public ICommand ToolbarActionCommand
        {
            get
            {
                return new RelayCommandWithArgsAsync<SaleDateRangeModel>(
                                                    async (arg) =>
                                                    {
                                                        if (arg != null)
                                                        {
                                                            // The popup close is awaited first, so
                                                            // HandleClosePopupCommand runs after the popup is
                                                            // gone.
                                                            await Navigation?.ClosePopup();
                                                            HandleClosePopupCommand?.Execute(arg);
                                                        }
                                                    }, this);
            }
        }
        public CompetitorResearchToolbarPopupViewModel(INavigationService navigationService, CustomProxy customProxy, IAppUtility appUtility) : base(navigationService)
        {
            _customProxy = customProxy;
            _navigationService = navigationService;
            _utilityService = appUtility;
        }

        /// <summary>
        /// Builds the fixed list of four ranges. DateRange is the text that the selection logic
        /// matches on, and DateRangeCode holds the day count as a string.
        /// </summary>
        public void BindSaleDateRange()
        {
            try
            {
                // Replacing the collection drops any earlier IsChecked state.
                // SelectedSaleDateRange keeps pointing at an item from the old list until a new
                // selection is made.
                SaleDateRange = new ObservableCollection<SaleDateRangeModel>();
                SaleDateRange.Add(new SaleDateRangeModel() { DateRange = "30 Days", DateRangeCode = "30" });
                SaleDateRange.Add(new SaleDateRangeModel() { DateRange = "21 Days", DateRangeCode = "21" });
                SaleDateRange.Add(new SaleDateRangeModel() { DateRange = "14 Days", DateRangeCode = "14" });
                SaleDateRange.Add(new SaleDateRangeModel() { DateRange = "7 Days", DateRangeCode = "7" });
            }
            catch (Exception)
            { }
        }
        public ICommand SaleDateCommand
        {
            get
            {
                return new RelayCommandWithArgsAsync<SaleDateRangeModel>(
                                                    async (arg) =>
                                                    {
                                                        if (arg != null)
                                                        {
                                                            // All is used only for its side effect. The lambda
                                                            // always returns true, so every item is visited:
                                                            // each one is unchecked, and the ones with matching
                                                            // text are checked. For example, an argument of "14
                                                            // Days" leaves only the third item checked.
                                                            SaleDateRange.All(dat =>
                                                            {
                                                                dat.IsChecked = false;
                                                                // Matching is by DateRange text, not by reference,
                                                                // so the argument may be a different instance with
                                                                // the same text. If several items shared the text,
                                                                // all would be checked and the first one would win
                                                                // below.
                                                                if (dat.DateRange == arg.DateRange)
                                                                {
                                                                    dat.IsChecked = true;
                                                                }
                                                                return true;
                                                            });

                                                            var selectedItem = SaleDateRange.Where(s => s.IsChecked).FirstOrDefault();
                                                            // If no text matches, every item ends up unchecked
                                                            // but SelectedSaleDateRange keeps its previous
                                                            // value.
                                                            if (selectedItem != null)
                                                            {
                                                                SelectedSaleDateRange = selectedItem;
                                                            }
                                                        }
                                                    }, this);
            }
        }
        /// <summary>
        /// Same selection logic as SaleDateCommand, for direct calls. A null model throws on the
        /// first item just after it is unchecked. The catch then swallows the exception, leaving
        /// the other items as they were.
        /// </summary>
        public void SelectDateRage(SaleDateRangeModel model)
        {
            try
            {
                SaleDateRange.All(dat =>
                {
                    dat.IsChecked = false;
                    if (dat.DateRange == model.DateRange)
                    {
                        dat.IsChecked = true;
                    }
                    return true;
                });

                var selectedItem = SaleDateRange.Where(s => s.IsChecked).FirstOrDefault();
                if (selectedItem != null)
                {
                    SelectedSaleDateRange = selectedItem;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
