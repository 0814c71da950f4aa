/*
 * Shows one seller's listing details and lets the user search for competitors of that seller. Init
 * accepts either a SellerInfo, which is used as is, or a CompetitorData, which is copied into a
 * new SellerInfo and hides the scan button. Any other argument type leaves SellerDetails unset.
 * The scan command sends the seller name and the stored user id to the competitor search, then
 * navigates to the competitor dashboard with the result and the search text.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows.Input;
using Plugin.Connectivity;
using TormeVia.ViewModels.Base;
using TormeVia.Services.Data;
using TormeVia.Models;
using TormeVia.Assets.Helpers;
using Acr.UserDialogs;
using TormeVia.Services.AppServices;

namespace TormeVia.ViewModels
{
    public class ProductInformationPageViewModel : ViewModel
    {
        #region Private Members

        private INavigationService _navigationService { get; }

        private CustomProxy _customProxy { get; }

        private IAppUtility _utilityService { get; }
        #endregion

        #region Public Properties

        private SellerInfo _sellerDetails;
        public SellerInfo SellerDetails
        {
            get => _sellerDetails;
            set
            {
                _sellerDetails = value;
                OnPropertyChanged(nameof(SellerDetails));
            }
        }

        /// <summary>
        /// Visible by default; only the CompetitorData path in Init hides it.
        /// </summary>
        private bool _showScanBtn=true;
        public bool ShowScanButton
        {
            get => _showScanBtn;
            set
            {
                _showScanBtn = value;
                OnPropertyChanged(nameof(ShowScanButton));
            }
        }
        /// <summary>
        /// The lambda starts SearchCompetitor without awaiting it; that method catches its own
        /// errors.
        /// </summary>
        public ICommand ScanSellerCommand => new RelayCommandWithArgsAsync<object>(async (arg) => { SearchCompetitor(); }, this);

        #endregion

        #region Constructors

        public ProductInformationPageViewModel(INavigationService navigationService, CustomProxy customProxy, IAppUtility appUtility) : base(navigationService, customProxy, appUtility)
        {
            Title = "Select Profiles";
            _customProxy = customProxy;
            _navigationService = navigationService;
        }

        #endregion

        #region Methods  

        /// <summary>
        /// Inits the specified view model arguments.
        /// </summary>
        /// <param name="args">The view model arguments.</param>
        public override void Init(object args)
        {
            base.Init(args);

            if (args != null)
            {
                // Uses an exact type match, so a subclass of SellerInfo or CompetitorData matches
                // neither branch.
                if (args.GetType() == typeof(SellerInfo))
                {
                    SellerDetails = (args as SellerInfo);
                }
                else if (args.GetType() == typeof(CompetitorData))
                {
                    var data = args as CompetitorData;
                    ShowScanButton = false;
                    // Only these seven fields are copied; any other SellerInfo members keep their
                    // defaults.
                    SellerDetails = new SellerInfo()
                    {
                        Title = data.Title,
                        Images = data.Images,
                        CurrentPrice = data.CurrentPrice,
                        Sales = data.Sales,
                        Location = data.Location,
                        SellerName = data.SellerName,
                        FeedBackScore = data.FeedBackScore
                    };
                }
            }

        }

        /// <summary>
        /// Viewmodel load logic here
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            // BindData has an empty body, so appearing runs only the base logic.
            BindData();
        }

        /// <summary>
        /// View model Disappearing logic here
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public void BindData()
        { }
        public async void SearchCompetitor()
        {
            try
            {
                // A null or empty seller name skips the search with no message; a null
                // SellerDetails throws here and ends in the toast.
                if (!string.IsNullOrEmpty(SellerDetails.SellerName))
                {
                    using (UserDialogs.Instance.Loading("Loading...."))
                    {
                        CompetitorSearchModel productDetails = null;
                        // The user id comes from Settings, where login stores it; the third
                        // argument is passed as an empty string.
                        productDetails = await CustomProxy.CompetitorSearching(SellerDetails.SellerName, Settings.UserId.ToString(), "");
                        // Keys "productDetails" and "searchtext" carry the search result and the
                        // seller name to the dashboard's Init.
                        var pageData = new Dictionary<string, object>
                        {
                            { "productDetails", productDetails },
                            {"searchtext",SellerDetails.SellerName }
                        };
                        // Navigation runs inside the using block, so the loading dialog stays up
                        // until it completes.
                        await Navigation.NavigateToAsync<CompetitorResearchDashBoardPageViewModel>(pageData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, in the search or in the navigation, shows only this toast.
                UserDialogs.Instance.Toast("Something went wrong");
            }
        }
        #endregion
    }
}
