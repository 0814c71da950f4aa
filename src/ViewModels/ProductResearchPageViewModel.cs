/*
 * Backs a product research screen that gathers search text, a set of single-choice filter lists
 * and free-text range fields, sends them to a search call and opens the dashboard page with the
 * result. On its first appearance the page fills each option list, checks the first entry and
 * copies it into the matching Selected* property; SearchProduct later reads those values. Each
 * selection command unchecks every item in its list, re-checks the items whose display text equals
 * the argument's, and stores the first checked one as the selection. The advanced-filter toggle
 * flips ShowAdvancedFilters and Filters together and blanks the range fields; ShowAdvancedFilters
 * then decides which search call runs. A toolbar popup offers a view switch, and only the eBay
 * view changes any state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Autofac;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using XF.Material.Forms.Models;
using TormeVia.Assets.Helpers;
using TormeVia.Assets.Ioc;
using TormeVia.Models;
using TormeVia.Models.Enum;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;
using TormeVia.ViewModels.Popups;

namespace TormeVia.ViewModels
{
    /// <summary>
    /// The navigation service, proxy and utility service come through the constructor and are also
    /// handed to the base ViewModel. Navigation, CustomProxy, Title, IsBusy and SetProperty used
    /// below come from that base.
    /// </summary>
    public class ProductResearchPageViewModel : ViewModel
    {
        #region Properties

        /// <summary>
        /// Assigned in the constructor from the injected navigation service. Navigation elsewhere
        /// in this class goes through the base Navigation member.
        /// </summary>
        private INavigationService _navigationService { get; }

        /// <summary>
        /// Assigned in the constructor. SearchProduct calls the CustomProxy member, not this field.
        /// </summary>
        private CustomProxy _customProxy { get; }
        private IAppUtility _utilityService { get; }

        /// <summary>
        /// The getter builds a new array on every read, so each caller gets its own two-item array
        /// and changing it has no effect on later reads.
        /// </summary>
        public string[] ListActions
        {
            get
            {
                return new string[]
                {
                "Add job",
                "Sort"
                };
            }
        }

        /// <summary>
        /// BindData replaces this collection, and the setter's notification makes bound views pick
        /// up the new instance instead of the initial empty one.
        /// </summary>
        private ObservableCollection<MaterialMenuItem> _shippingFilters = new ObservableCollection<MaterialMenuItem>();

        public ObservableCollection<MaterialMenuItem> ShippingFilters
        {
            get
            {
                return _shippingFilters;
            }
            set
            {
                _shippingFilters = value;

                OnPropertyChanged("ShippingFilters");
            }
        }

        /// <summary>
        /// Starts false. It flips together with Filters in AdvancedFiltersCommand, and
        /// SearchProduct sends the range fields only while it is true.
        /// </summary>
        private bool _showAdvancedFilters;

        public bool ShowAdvancedFilters
        {
            get
            {
                return _showAdvancedFilters;
            }
            set
            {

                _showAdvancedFilters = value;

                OnPropertyChanged("ShowAdvancedFilters");
            }
        }

        /// <summary>
        /// Starts true, the opposite of ShowAdvancedFilters. Both flip in the same command, so they
        /// stay opposite unless one is set on its own.
        /// </summary>
        private bool _filters = true;

        public bool Filters
        {
            get
            {
                return _filters;
            }
            set
            {

                _filters = value;

                OnPropertyChanged("Filters");
            }
        }

        /// <summary>
        /// The price and feedback ranges are plain strings passed unparsed to the advanced search.
        /// "abc", or a minimum above the maximum, reaches the proxy as is. They start as null, and
        /// ClearData sets them to empty strings.
        /// </summary>
        private string _minimumPrice;

        public string MinimumPrice
        {
            get
            {
                return _minimumPrice;
            }
            set
            {
                _minimumPrice = value;

                OnPropertyChanged("MinimumPrice");
            }
        }

        private string _maximumPrice;

        public string MaximumPrice
        {
            get
            {
                return _maximumPrice;
            }
            set
            {
                _maximumPrice = value;

                OnPropertyChanged("MaximumPrice");
            }
        }



        private string _minimumFeedback;

        public string MinimumFeedback
        {
            get
            {
                return _minimumFeedback;
            }
            set
            {
                _minimumFeedback = value;

                OnPropertyChanged("MinimumFeedback");
            }
        }

        private string _maximumFeedback;

        public string MaximumFeedback
        {
            get
            {
                return _maximumFeedback;
            }
            set
            {
                _maximumFeedback = value;

                OnPropertyChanged("MaximumFeedback");
            }
        }

        /// <summary>
        /// Passed to the advanced search right after MaximumPrice. ClearData blanks it along with
        /// the four eBay range fields.
        /// </summary>
        private string _excludePhase;
        public string ExcludePhase
        {
            get
            {
                return _excludePhase;
            }
            set
            {
                _excludePhase = value;

                OnPropertyChanged("ExcludePhase");
            }
        }

        /// <summary>
        /// The AliExpress range fields below only hold what the view binds. SearchProduct does not
        /// send them and ClearData does not reset them, so they keep their values across filter
        /// toggles.
        /// </summary>
        private string _minimumAliExpressPrice;

        public string MinimumAliExpressPrice
        {
            get
            {
                return _minimumAliExpressPrice;
            }
            set
            {
                _minimumAliExpressPrice = value;

                OnPropertyChanged("MinimumAliExpressPrice");
            }
        }

        private string _maximumAliExpressPrice;

        public string MaximumAliExpressPrice
        {
            get
            {
                return _maximumAliExpressPrice;
            }
            set
            {
                _maximumAliExpressPrice = value;

                OnPropertyChanged("MaximumAliExpressPrice");
            }
        }



        private string _minimumAliExpressFeedback;

        public string MinimumAliExpressFeedback
        {
            get
            {
                return _minimumAliExpressFeedback;
            }
            set
            {
                _minimumAliExpressFeedback = value;

                OnPropertyChanged("MinimumAliExpressFeedback");
            }
        }

        private string _maximumAliExpressFeedback;

        public string MaximumAliExpressFeedback
        {
            get
            {
                return _maximumAliExpressFeedback;
            }
            set
            {
                _maximumAliExpressFeedback = value;

                OnPropertyChanged("MaximumAliExpressFeedback");
            }
        }



        private string _minimumAliExpressRating;

        public string MinimumAliExpressRating
        {
            get
            {
                return _minimumAliExpressRating;
            }
            set
            {
                _minimumAliExpressRating = value;

                OnPropertyChanged("MinimumAliExpressRating");
            }
        }

        private string _maximumAliExpressRating;

        public string MaximumAliExpressRating
        {
            get
            {
                return _maximumAliExpressRating;
            }
            set
            {
                _maximumAliExpressRating = value;

                OnPropertyChanged("MaximumAliExpressRating");
            }
        }



        private string _minimumAliExpressVotes;

        public string MinimumAliExpressVotes
        {
            get
            {
                return _minimumAliExpressVotes;
            }
            set
            {
                _minimumAliExpressVotes = value;

                OnPropertyChanged("MinimumAliExpressVotes");
            }
        }

        private string _maximumAliExpressVotes;

        public string MaximumAliExpressVotes
        {
            get
            {
                return _maximumAliExpressVotes;
            }
            set
            {
                _maximumAliExpressVotes = value;

                OnPropertyChanged("MaximumAliExpressVotes");
            }
        }



        private string _minimumAliExpressNumberOfSales;

        public string MinimumAliExpressNumberOfSales
        {
            get
            {
                return _minimumAliExpressNumberOfSales;
            }
            set
            {
                _minimumAliExpressNumberOfSales = value;

                OnPropertyChanged("MinimumAliExpressNumberOfSales");
            }
        }

        private string _maximumAliExpressNumberOfSales;

        public string MaximumAliExpressNumberOfSales
        {
            get
            {
                return _maximumAliExpressNumberOfSales;
            }
            set
            {
                _maximumAliExpressNumberOfSales = value;

                OnPropertyChanged("MaximumAliExpressNumberOfSales");
            }
        }




        /// <summary>
        /// Goes through the base SetProperty helper rather than assigning the field and raising the
        /// notification by hand as the other properties do.
        /// </summary>
        private bool _loginFailed;

        public bool LoginFailed
        {
            get
            {
                return _loginFailed;
            }
            set
            {
                SetProperty(ref _loginFailed, value);
            }
        }

        /// <summary>
        /// Resolved again on each ShowToolbarCommand run. Its BindingContext is cast to
        /// ToolbarPopupViewModel, and a context of any other type throws inside the command's try
        /// block.
        /// </summary>
        private PopupPage _toolbarPopup { get; set; }

        private ToolbarPopupViewModel _toolbarPopupContext { get; set; }

        /// <summary>
        /// Null until ShowToolbarCommand has run once. After that it returns the context of the
        /// most recently resolved popup.
        /// </summary>
        public ToolbarPopupViewModel ToolbarPopupContext
        {
            get
            {
                return _toolbarPopupContext;
            }
        }

        /// <summary>
        /// Guards OnAppearing so the option lists are built only the first time. Returning to the
        /// page keeps the user's checked choices. Nothing here sets it back to false.
        /// </summary>
        private bool _isLoaded;

        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            set
            {
                _isLoaded = value;

                OnPropertyChanged("IsLoaded");
            }
        }


        /// <summary>
        /// ShowToolbarCommand sets this to the popup's first item, and HandleChangeView sets it to
        /// the item the popup sends back.
        /// </summary>
        private ToolbarItemModel _selectedView;

        public ToolbarItemModel SelectedView
        {
            get
            {
                return _selectedView;
            }
            set
            {
                _selectedView = value;

                OnPropertyChanged("SelectedView");
            }
        }

        /// <summary>
        /// Starts false. HandleChangeView sets it to false when the eBay view is chosen; no branch
        /// here sets it to true.
        /// </summary>
        private bool _isAliExpress;

        public bool IsAliExpress
        {
            get
            {
                return _isAliExpress;
            }
            set
            {
                _isAliExpress = value;

                OnPropertyChanged("IsAliExpress");
            }
        }


        /// <summary>
        /// Starts true, so the eBay filters are the visible set before any view change.
        /// </summary>
        private bool _isEbay = true;

        public bool IsEbay
        {
            get
            {
                return _isEbay;
            }
            set
            {
                _isEbay = value;

                OnPropertyChanged("IsEbay");
            }
        }

        /// <summary>
        /// Replaced by BindSaleDateRange. SaleDateCommand keeps each item's IsChecked in step with
        /// SelectedSaleDateRange.
        /// </summary>
        private ObservableCollection<SaleDateRangeModel> _saleDateRange = new ObservableCollection<SaleDateRangeModel>();

        public ObservableCollection<SaleDateRangeModel> SaleDateRange
        {
            get
            {
                return _saleDateRange;
            }
            set
            {
                _saleDateRange = value;

                OnPropertyChanged("SaleDateRange");
            }
        }

        /// <summary>
        /// Set by BindSaleDateRange and SaleDateCommand. SearchProduct does not send it.
        /// </summary>
        private SaleDateRangeModel _selectedSaleDateRange;

        public SaleDateRangeModel SelectedSaleDateRange
        {
            get
            {
                return _selectedSaleDateRange;
            }
            set
            {
                _selectedSaleDateRange = value;

                OnPropertyChanged("SelectedSaleDateRange");
            }
        }

        /// <summary>
        /// Filled by BindData with eleven locations, the first being "All Locations".
        /// </summary>
        private ObservableCollection<ShippingLocationList> _shippingLocations = new ObservableCollection<ShippingLocationList>();

        public ObservableCollection<ShippingLocationList> ShippingLocations
        {
            get
            {
                return _shippingLocations;
            }
            set
            {
                _shippingLocations = value;

                OnPropertyChanged("ShippingLocations");
            }
        }

        /// <summary>
        /// SearchProduct sends its CountryCode on both search paths. The default entry's code is
        /// "Worldwide", not an ISO country code like the others.
        /// </summary>
        private ShippingLocationList _selectedShippingLocation;

        public ShippingLocationList SelectedShippingLocation
        {
            get
            {
                return _selectedShippingLocation;
            }
            set
            {
                _selectedShippingLocation = value;

                OnPropertyChanged("SelectedShippingLocation");
            }
        }

        private ObservableCollection<ListingTypeModel> _listingTypes = new ObservableCollection<ListingTypeModel>();

        public ObservableCollection<ListingTypeModel> ListingTypes
        {
            get
            {
                return _listingTypes;
            }
            set
            {
                _listingTypes = value;

                OnPropertyChanged("ListingTypes");
            }
        }


        /// <summary>
        /// The default is "All Listing", whose code "all" is what the search receives until the
        /// user picks another type.
        /// </summary>
        private ListingTypeModel _selectedListingType;

        public ListingTypeModel SelectedListingType
        {
            get
            {
                return _selectedListingType;
            }
            set
            {
                _selectedListingType = value;

                OnPropertyChanged("SelectedListingType");
            }
        }

        /// <summary>
        /// Two conditions with no "all" entry, so every search filters by either "New" or "Used";
        /// the default is "New".
        /// </summary>
        private ObservableCollection<CondtionModel> _conditions = new ObservableCollection<CondtionModel>();

        public ObservableCollection<CondtionModel> Conditions
        {
            get
            {
                return _conditions;
            }
            set
            {
                _conditions = value;

                OnPropertyChanged("Conditions");
            }
        }

        private CondtionModel _selectedCondition;

        public CondtionModel SelectedCondition
        {
            get
            {
                return _selectedCondition;
            }
            set
            {
                _selectedCondition = value;

                OnPropertyChanged("SelectedCondition");
            }
        }

        private ObservableCollection<ShippingTypeModel> _shippingType = new ObservableCollection<ShippingTypeModel>();

        public ObservableCollection<ShippingTypeModel> ShippingType
        {
            get
            {
                return _shippingType;
            }
            set
            {
                _shippingType = value;

                OnPropertyChanged("ShippingType");
            }
        }

        /// <summary>
        /// The default "All" entry has a null ShippingTypeCode, so a reader of this selection must
        /// allow a null code.
        /// </summary>
        private ShippingTypeModel _selectedShippingType;

        public ShippingTypeModel SelectedShippingType
        {
            get
            {
                return _selectedShippingType;
            }
            set
            {
                _selectedShippingType = value;

                OnPropertyChanged("SelectedShippingType");
            }
        }

        private ObservableCollection<SaleDateRangeAliExpressModel> _saleDateRangeAliExpress = new ObservableCollection<SaleDateRangeAliExpressModel>();

        public ObservableCollection<SaleDateRangeAliExpressModel> SaleDateRangeAliExpress
        {
            get
            {
                return _saleDateRangeAliExpress;
            }
            set
            {
                _saleDateRangeAliExpress = value;

                OnPropertyChanged("SaleDateRangeAliExpress");
            }
        }

        /// <summary>
        /// Defaults to the "6 Months" entry. SearchProduct does not read it.
        /// </summary>
        private SaleDateRangeAliExpressModel _selectedSaleDateRangeAliExpress;

        public SaleDateRangeAliExpressModel SelectedSaleDateRangeAliExpress
        {
            get
            {
                return _selectedSaleDateRangeAliExpress;
            }
            set
            {
                _selectedSaleDateRangeAliExpress = value;

                OnPropertyChanged("SelectedSaleDateRangeAliExpress");
            }
        }


        /// <summary>
        /// Null or empty text makes SearchProduct return without searching or showing any message.
        /// </summary>
        private string _searchText;

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;

                OnPropertyChanged("SearchText");
            }
        }


        /// <summary>
        /// SearchProduct is async void, so this call cannot be awaited. The command's task ends
        /// when SearchProduct reaches its first await, not when the search or the navigation
        /// finishes. Each read of the property builds a new command object.
        /// </summary>
        public ICommand SearchProductCommand => new RelayCommandWithArgsAsync<object>(async (arg) =>
        {
            SearchProduct();
        }, this);

        /// <summary>
        /// Opens the dashboard with null data, unlike SearchProduct, which passes the result and
        /// the query text.
        /// </summary>
        public ICommand Command => new RelayCommandWithArgsAsync<object>(async (arg) =>
        {
            await Navigation.NavigateToAsync<DashBoardPageViewModel>(null, true);
        }, this);

        public ICommand ExpandableCommand => new RelayCommandWithArgsAsync<object>(async (arg) =>
        {
            if (this.Navigation.Navigation != null)
            {
                if (IsBusy)
                {
                    return;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {

                });
            }
        }, this);

        /// <summary>
        /// Needs a navigation stack and a non-busy page. The popup work is queued on the main
        /// thread, so the command returns before the popup opens.
        /// </summary>
        public ICommand ShowToolbarCommand => new RelayCommandWithArgsAsync<object>(async (arg) =>
        {
            if (this.Navigation.Navigation != null)
            {
                if (IsBusy)
                {
                    return;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The list holds one entry, so SelectedView always becomes the eBay item
                        // and the loop below marks only that item selected.
                        var toolbarList = new ObservableCollection<ToolbarItemModel>()
                    {
                        new ToolbarItemModel {ItemIcon = "ebaylogo", ToolItem = ToolbarItemEnum.EBAY_VIEW}
                    };

                        SelectedView = toolbarList.FirstOrDefault();

                        // All is used as a for-each: the predicate always returns true, so All
                        // visits every element. If it returned false, All would stop at that
                        // element.
                        toolbarList.All(tool =>
                        {
                            if (tool.ToolItem == SelectedView.ToolItem)
                            {
                                tool.IsSelected = true;
                            }
                            else
                            {
                                tool.IsSelected = false;
                            }
                            return true;
                        });

                        this._toolbarPopup = Navigation.ResolvepopupFor<ToolbarPopupViewModel>();
                        _toolbarPopupContext = (ToolbarPopupViewModel)_toolbarPopup.BindingContext;

                        _toolbarPopupContext.ToolbarList = toolbarList;
                        // Gives the popup this view model's view-change handler, so the item
                        // chosen in the popup comes back through HandleChangeView.
                        _toolbarPopupContext.HandleClosePopupCommand = HandleChangeView;

                        // Pushes onto the popup stack of the underlying navigation object checked
                        // for null at the start of the command.
                        await this.Navigation.Navigation.PushPopupAsync(this._toolbarPopup);
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }, this);

        /// <summary>
        /// A null argument leaves everything unchanged. Otherwise the argument is cast with as to
        /// ToolbarItemModel and becomes SelectedView before the switch reads its ToolItem.
        /// </summary>
        public ICommand HandleChangeView => new RelayCommandWithArgsAsync<object>(async (args) =>
        {
            if (args != null)
            {
                SelectedView = args as ToolbarItemModel;

                switch (SelectedView.ToolItem)
                {
                    // Only the eBay view switches the visible filter set, setting IsEbay and
                    // clearing IsAliExpress.
                    case ToolbarItemEnum.EBAY_VIEW:
                        IsEbay = true;
                        IsAliExpress = false;
                        break;
                    default:
                        // Any other view only shows a toast. IsEbay and IsAliExpress stay as they
                        // were, although SelectedView already points at the new item.
                        UserDialogs.Instance.Toast("Comming soon");
                        break;
                }
            }
        }, this);

        /// <summary>
        /// Uses a plain Xamarin.Forms Command typed for the Material menu result and forwards that
        /// result to MenuSelected.
        /// </summary>
        public ICommand MenuCommand => new Command<MaterialMenuResult>(async (s) => await MenuSelected(s));

        /// <summary>
        /// ClearData runs on both opening and closing. A minimum price of "10" typed and then
        /// hidden becomes "", and the next search takes the short path without it.
        /// </summary>
        public ICommand AdvancedFiltersCommand => new RelayCommandWithArgsAsync<object>(async (arg) =>
        {
            ShowAdvancedFilters = !ShowAdvancedFilters;

            Filters = !Filters;

            ClearData();
        }, this);

        /// <summary>
        /// Matches by CountryName, not by reference, so an argument that is a different instance
        /// with the same name still selects the list entry. If no name matches, every item ends
        /// unchecked and SelectedShippingLocation keeps its previous value.
        /// </summary>
        public ICommand SelectLocationCommand => new RelayCommandWithArgsAsync<ShippingLocationList>(async (arg) =>
        {
            if (arg != null)
            {
                ShippingLocations.All(loc =>
                {
                    loc.IsChecked = false;
                    if (loc.CountryName == arg.CountryName)
                    {
                        loc.IsChecked = true;
                    }
                    return true;
                });

                // With duplicate names, several items end up checked and the first of them in list
                // order becomes the selection.
                var selected = ShippingLocations.Where(p => p.IsChecked == true).FirstOrDefault();

                if (selected != null)
                {
                    SelectedShippingLocation = selected;
                }
            }
        }, this);

        /// <summary>
        /// Same pattern as SelectLocationCommand, keyed on the DateRange text, for example "14
        /// Days".
        /// </summary>
        public ICommand SaleDateCommand => new RelayCommandWithArgsAsync<SaleDateRangeModel>(async (arg) =>
        {
            if (arg != null)
            {
                SaleDateRange.All(dat =>
                {
                    dat.IsChecked = false;
                    if (dat.DateRange == arg.DateRange)
                    {
                        dat.IsChecked = true;
                    }
                    return true;
                });

                var selected = SaleDateRange.Where(s => s.IsChecked == true).FirstOrDefault();

                if (selected != null)
                {
                    SelectedSaleDateRange = selected;
                }
            }
        }, this);

        /// <summary>
        /// Same pattern, keyed on the ListingType display text rather than its code.
        /// </summary>
        public ICommand ListingTypesCommand => new RelayCommandWithArgsAsync<ListingTypeModel>(async (arg) =>
        {
            if (arg != null)
            {
                ListingTypes.All(dat =>
                {
                    dat.IsChecked = false;
                    if (dat.ListingType == arg.ListingType)
                    {
                        dat.IsChecked = true;
                    }
                    return true;
                });

                var selected = ListingTypes.Where(s => s.IsChecked == true).FirstOrDefault();

                if (selected != null)
                {
                    SelectedListingType = selected;
                }
            }
        }, this);

        /// <summary>
        /// Same pattern, keyed on the Condtion display text, so "Used" matches only the entry whose
        /// text is "Used".
        /// </summary>
        public ICommand ConditionCommand => new RelayCommandWithArgsAsync<CondtionModel>(async (arg) =>
        {
            if (arg != null)
            {
                Conditions.All(dat =>
                {
                    dat.IsChecked = false;
                    if (dat.Condtion == arg.Condtion)
                    {
                        dat.IsChecked = true;
                    }
                    return true;
                });

                var selected = Conditions.Where(s => s.IsChecked == true).FirstOrDefault();

                if (selected != null)
                {
                    SelectedCondition = selected;
                }
            }
        }, this);

        /// <summary>
        /// Same pattern, keyed on the ShippingType text. The "All" entry, whose code is null, is
        /// matched by its text.
        /// </summary>
        public ICommand ShippingTypeCommand => new RelayCommandWithArgsAsync<ShippingTypeModel>(async (arg) =>
        {
            if (arg != null)
            {
                ShippingType.All(shi =>
                {
                    shi.IsChecked = false;
                    if (shi.ShippingType == arg.ShippingType)
                    {
                        shi.IsChecked = true;
                    }
                    return true;
                });

                var selected = ShippingType.Where(s => s.IsChecked == true).FirstOrDefault();

                if (selected != null)
                {
                    SelectedShippingType = selected;
                }
            }
        }, this);

        /// <summary>
        /// Same pattern for the AliExpress date ranges. "30 Days" appears here and in
        /// SaleDateRange, but each command checks only its own list.
        /// </summary>
        public ICommand SaleDateRangeAliExpressCommand => new RelayCommandWithArgsAsync<SaleDateRangeAliExpressModel>(async (arg) =>
        {
            if (arg != null)
            {
                SaleDateRangeAliExpress.All(dat =>
                {
                    dat.IsChecked = false;
                    if (dat.DateRange == arg.DateRange)
                    {
                        dat.IsChecked = true;
                    }
                    return true;
                });

                var selected = SaleDateRangeAliExpress.Where(s => s.IsChecked == true).FirstOrDefault();

                if (selected != null)
                {
                    SelectedSaleDateRangeAliExpress = selected;
                }
            }
        }, this);

        #endregion

        #region Constructor    

        /// <summary>
        /// Only stores the services and sets the title. The option lists stay empty until
        /// OnAppearing, so the Selected* values are null before the page first appears.
        /// </summary>
        public ProductResearchPageViewModel(INavigationService navigationService, CustomProxy customProxy, IAppUtility appUtility) :
            base(navigationService, customProxy, appUtility)
        {
            _customProxy = customProxy;
            _navigationService = navigationService;

            Title = "Product research";

        }

        #endregion

        #region Overrides    

        /// <summary>
        /// Runs the base Init before setting the default toolbar with isHome set to true.
        /// </summary>
        public override void Init(object args)
        {
            base.Init(args);

            SetDefaultToolbar(isHome: true);

        }

        /// <summary>
        /// IsLoaded is set before the Bind calls, so a second appearance skips them even if one of
        /// them failed. Each Bind call catches its own exceptions, so one failure does not stop the
        /// rest.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            if (IsLoaded)
                return;
            IsLoaded = true;

            BindData();

            BindSaleDateRange();

            BindListingTypes();

            BindConditions();

            BindShippingType();

            BindSaleDateRangeAliExpress();

        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        #endregion

        #region Method

        /// <summary>
        /// Assigns a new collection and then adds to it, so bound views get the replacement
        /// notification first and then one collection change per added location.
        /// </summary>
        public void BindData()
        {
            try
            {
                ShippingLocations = new ObservableCollection<ShippingLocationList>();

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "All Locations",
                    CountryCode = "Worldwide",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "United States",
                    CountryCode = "US",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "United Kingdom",
                    CountryCode = "GB",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "Canada",
                    CountryCode = "CA",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "Australia",
                    CountryCode = "AU",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "China",
                    CountryCode = "CN",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "France",
                    CountryCode = "FR",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "Germany",
                    CountryCode = "DE",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "Italy",
                    CountryCode = "IT",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "Spain",
                    CountryCode = "ES",
                });

                ShippingLocations.Add(new ShippingLocationList
                {
                    CountryName = "Malaysia",
                    CountryCode = "MY",
                });

                // The list was filled just above, so FirstOrDefault is not null here. Checking the
                // first item keeps the UI's tick in step with the selection set on the next line.
                ShippingLocations.FirstOrDefault().IsChecked = true;

                SelectedShippingLocation = ShippingLocations.FirstOrDefault();

                // Rebuilt with two menu items that share the same "ebay" image.
                ShippingFilters = new ObservableCollection<MaterialMenuItem>();

                ShippingFilters.Add(new MaterialMenuItem { Image = "ebay" });

                ShippingFilters.Add(new MaterialMenuItem { Image = "ebay" });

            }
            catch (Exception)
            {
            }
        }

        private async Task MenuSelected(MaterialMenuResult i)
        {
        }

        /// <summary>
        /// Four ranges, newest-longest first. Each code is the day count as a string, for example
        /// "21" for "21 Days". The 30-day entry is the default.
        /// </summary>
        public void BindSaleDateRange()
        {
            try
            {
                SaleDateRange = new ObservableCollection<SaleDateRangeModel>();

                SaleDateRange.Add(new SaleDateRangeModel
                {
                    DateRange = "30 Days",
                    DateRangeCode = "30",
                });

                SaleDateRange.Add(new SaleDateRangeModel
                {
                    DateRange = "21 Days",
                    DateRangeCode = "21",
                });

                SaleDateRange.Add(new SaleDateRangeModel
                {
                    DateRange = "14 Days",
                    DateRangeCode = "14",
                });

                SaleDateRange.Add(new SaleDateRangeModel
                {
                    DateRange = "7 Days",
                    DateRangeCode = "7",
                });

                SaleDateRange.FirstOrDefault().IsChecked = true;

                SelectedSaleDateRange = SaleDateRange.FirstOrDefault();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Three types. The codes differ from the display text only in "All Listing", which maps to
        /// "all" and is the default.
        /// </summary>
        public void BindListingTypes()
        {
            try
            {
                ListingTypes = new ObservableCollection<ListingTypeModel>();

                ListingTypes.Add(new ListingTypeModel
                {
                    ListingType = "All Listing",
                    ListingTypeCode = "all",
                });

                ListingTypes.Add(new ListingTypeModel
                {
                    ListingType = "Fixed Price",
                    ListingTypeCode = "FixedPrice",
                });

                ListingTypes.Add(new ListingTypeModel
                {
                    ListingType = "Auction",
                    ListingTypeCode = "Auction",
                });

                ListingTypes.FirstOrDefault().IsChecked = true;

                SelectedListingType = ListingTypes.FirstOrDefault();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each display text maps to a shorter code: "Brand New" maps to "New" and "Used" maps to
        /// "Used".
        /// </summary>
        public void BindConditions()
        {
            try
            {
                Conditions = new ObservableCollection<CondtionModel>();

                Conditions.Add(new CondtionModel
                {
                    Condtion = "Brand New",
                    CondtionCode = "New",
                });

                Conditions.Add(new CondtionModel
                {
                    Condtion = "Used",
                    CondtionCode = "Used",
                });

                Conditions.FirstOrDefault().IsChecked = true;

                SelectedCondition = Conditions.FirstOrDefault();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// "All" uses a null code while the others use "1" for ePacket and "0" for Standard. The
        /// null-coded "All" entry is the default.
        /// </summary>
        public void BindShippingType()
        {
            try
            {
                ShippingType = new ObservableCollection<ShippingTypeModel>();

                ShippingType.Add(new ShippingTypeModel
                {
                    ShippingType = "All",
                    ShippingTypeCode = null,
                });

                ShippingType.Add(new ShippingTypeModel
                {
                    ShippingType = "ePacket",
                    ShippingTypeCode = "1",
                });

                ShippingType.Add(new ShippingTypeModel
                {
                    ShippingType = "Standard",
                    ShippingTypeCode = "0",
                });

                ShippingType.FirstOrDefault().IsChecked = true;

                SelectedShippingType = ShippingType.FirstOrDefault();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The codes mix units: "6" means six months and "30" means thirty days, so a code alone
        /// does not carry its unit; the DateRange text does.
        /// </summary>
        public void BindSaleDateRangeAliExpress()
        {
            try
            {
                SaleDateRangeAliExpress = new ObservableCollection<SaleDateRangeAliExpressModel>();

                SaleDateRangeAliExpress.Add(new SaleDateRangeAliExpressModel
                {
                    DateRange = "6 Months",
                    DateRangeCode = "6",
                });

                SaleDateRangeAliExpress.Add(new SaleDateRangeAliExpressModel
                {
                    DateRange = "3 Months",
                    DateRangeCode = "3",
                });

                SaleDateRangeAliExpress.Add(new SaleDateRangeAliExpressModel
                {
                    DateRange = "30 Days",
                    DateRangeCode = "30",
                });

                SaleDateRangeAliExpress.Add(new SaleDateRangeAliExpressModel
                {
                    DateRange = "14 Days",
                    DateRangeCode = "14",
                });

                SaleDateRangeAliExpress.Add(new SaleDateRangeAliExpressModel
                {
                    DateRange = "7 Days",
                    DateRangeCode = "7",
                });

                SaleDateRangeAliExpress.FirstOrDefault().IsChecked = true;

                SelectedSaleDateRangeAliExpress = SaleDateRangeAliExpress.FirstOrDefault();
            }
            catch (Exception)
            {
            }
        }

        public void ShowHideAdvancedFilters()
        {
        }

        /// <summary>
        /// Fire-and-forget async void: nothing returned for the caller to await. A failed proxy
        /// call comes back as null and reaches the dashboard; any exception, such as a null
        /// selection, is caught below, shown as "Something went wrong", and stays on this page.
        /// </summary>
        public async void SearchProduct()
        {
            try
            {
                // Empty or null text ends the method here with no dialog, no call and no
                // navigation.
                if (!string.IsNullOrEmpty(SearchText))
                {
                    // The loading dialog is disposed when the using block exits, whether the
                    // search and navigation finish or throw, so it is gone before the error toast
                    // appears.
                    using (UserDialogs.Instance.Loading("Loading...."))
                    {
                        ProductSearchModel productDetail = null;

                        // The short call sends the query, location code, listing type code,
                        // condition code and user id. The range fields are left out.
                        if (!ShowAdvancedFilters)
                        {
                            // Each Selected* value dereferenced here is set by the Bind methods in
                            // OnAppearing; running a search before the page has appeared would
                            // throw a NullReferenceException that the catch shows as an error.
                            productDetail = await CustomProxy.Searching(
                                            SearchText,
                                            SelectedShippingLocation.CountryCode,
                                            SelectedListingType.ListingTypeCode,
                                            SelectedCondition.CondtionCode,
                                            Settings.UserId.ToString());
                        }
                        else
                        {
                            // Opening the advanced filters runs ClearData, so on this path each
                            // range string is at least "", never the initial null. Untouched
                            // ranges go to the proxy as empty strings.
                            productDetail = await CustomProxy.Searching(
                                                                        SearchText,
                                                                        SelectedShippingLocation.CountryCode,
                                                                        SelectedListingType.ListingTypeCode,
                                                                        SelectedCondition.CondtionCode,
                                                                        Settings.UserId.ToString(),
                                                                        MinimumPrice,
                                                                        MaximumPrice,
                                                                        ExcludePhase,
                                                                        MinimumFeedback,
                                                                        MaximumFeedback
                                                                        );
                        }


                        // The search result and the query text go to the dashboard under the
                        // case-sensitive keys "productDetails" and "searchtext".
                        Dictionary<string, object> data = new Dictionary<string, object>();

                        data.Add("productDetails", productDetail);
                        data.Add("searchtext", SearchText);

                        // Navigation runs inside the using block, so the loading dialog stays up
                        // until it completes.
                        await Navigation.NavigateToAsync<DashBoardPageViewModel>(data, true);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception thrown on the way, including one from the navigation, ends here.
                // The user stays on this page.
                UserDialogs.Instance.Toast("Something went wrong");
            }
        }

        /// <summary>
        /// Each assignment raises its own change notification, so bound entries clear. The
        /// AliExpress range fields keep their values.
        /// </summary>
        public void ClearData()
        {
            MinimumPrice = string.Empty;
            MaximumPrice = string.Empty;
            MinimumFeedback = string.Empty;
            MaximumFeedback = string.Empty;
            ExcludePhase = string.Empty;
        }

        #endregion

        /// <summary>
        /// Reports DrawerPageViewModel as the view model type for this page's drawer menu.
        /// </summary>
        public override Type DrawerMenuViewModelType => typeof(DrawerPageViewModel);
    }
}
