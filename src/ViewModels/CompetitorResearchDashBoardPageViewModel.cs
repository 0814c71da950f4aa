/*
 * Shows the results of a competitor search that arrive as navigation arguments, and opens the
 * details of a tapped result. Init takes the search model and text from a dictionary. OnAppearing
 * then calls BindData, which copies the model's data list into SellerData and sets
 * ShowEmptyMessage. Init has to run before the page appears, or the list stays empty and the empty
 * message shows. ItemTapCommand fetches full product details by ItemID, then navigates to the
 * product information page with them.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using TormeVia.Models;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;
using Xamarin.Forms;

namespace TormeVia.ViewModels
{
    public class CompetitorResearchDashBoardPageViewModel : ViewModel
    {
        #region Public Properties
        public Page CompetitorResearchDashBoardPage { get; set; }
        /// <summary>
        /// BindData replaces this collection instead of adding to it, so the setter's change
        /// notification is what refreshes the bound list.
        /// </summary>
        ObservableCollection<CompetitorData> _sellerdata = new ObservableCollection<CompetitorData>();
        public ObservableCollection<CompetitorData> SellerData
        {
            get { return _sellerdata; }
            set
            {
                _sellerdata = value;
                OnPropertyChanged("SellerData");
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

        private CompetitorSearchModel _productDetails;
        public CompetitorSearchModel ProductDetails
        {
            get { return _productDetails; }
            set
            {
                _productDetails = value;
                OnPropertyChanged("ProductDetails");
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

        private bool _showEmptyMessage;
        public bool ShowEmptyMessage
        {
            get { return _showEmptyMessage; }
            set
            {
                _showEmptyMessage = value;
                OnPropertyChanged("ShowEmptyMessage");
            }
        }

        public ICommand ItemTapCommand
        {
            get
            {
                // The getter builds a new command on every read. The loading dialog is disposed
                // only when the using block ends, so it stays up through both the detail fetch and
                // the navigation.
                return new RelayCommandWithArgsAsync<CompetitorData>(async (arg) =>
                {
                    using (UserDialogs.Instance.Loading("Loading....", null, null, true, null))
                    {
                        CompetitorData cd = await CustomProxy.GetProductDetails(arg.ItemID);
                        await Navigation.NavigateToAsync<ProductInformationPageViewModel>(cd);
                    }
                });
            }
        }
        #endregion

        #region Constructors
        public CompetitorResearchDashBoardPageViewModel(INavigationService navigationService,
                                        CustomProxy customProxy,
                                        IAppUtility appUtility) : base(navigationService, customProxy, appUtility)
        {

        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Both dictionary keys must be present. If either is missing, ProductDetails and
        /// SearchText keep their previous values. A value of the wrong type becomes null through
        /// the "as" casts.
        /// </summary>
        public override void Init(object args)
        {
            base.Init(args);
            Title = "Competitor Research";
            SetDefaultToolbar(true);
            if (args != null)
            {
                Dictionary<string, object> data = args as Dictionary<string, object>;
                if (data.ContainsKey("productDetails") && data.ContainsKey("searchtext"))
                {
                    ProductDetails = (data["productDetails"] as CompetitorSearchModel);
                    SearchText = data["searchtext"] as string;

                }
            }

        }

        /// <summary>
        /// Rebinding on every appearance rebuilds SellerData from ProductDetails, including when
        /// the user returns from the product information page.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            BindData();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        #endregion

        #region Methods
        /// <summary>
        /// If ProductDetails or its data list is null, SellerData keeps its current contents, which
        /// start as an empty collection. ShowProductsMsg sits outside the try, so the empty-message
        /// flag is updated even when the copy throws.
        /// </summary>
        public void BindData()
        {
            try
            {
                if (ProductDetails != null && ProductDetails.data != null)
                {
                    SellerData = new ObservableCollection<CompetitorData>(ProductDetails.data);
                }
            }
            catch (Exception ex)
            {

            }
            ShowProductsMsg();
        }

        public async void SearchProduct()
        {
            try
            {
                if (!string.IsNullOrEmpty(SearchText))
                {
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The message shows for a null or empty list and hides otherwise. For example, 0 items
        /// sets it true and 3 items sets it false.
        /// </summary>
        public void ShowProductsMsg()
        {
            if (SellerData != null && SellerData.Count > 0)
            {
                ShowEmptyMessage = false;
            }
            else
            {
                ShowEmptyMessage = true;
            }
        }
        #endregion
    }
}
