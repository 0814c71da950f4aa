/*
 * Displays product research results as a seller list and a line chart of quantity purchased by
 * date. Init reads the search model and text from a navigation dictionary. Each OnAppearing calls
 * BindData, which fills SellerData, stores the graph points and assigns a newly built chart to
 * DashBoardChart. The page must set the public DashBoardChart field before it appears; otherwise
 * the chart assignment throws and BindData shows its toast. Tapping a seller navigates to the
 * product information page with that SellerInfo.
 */
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;
using System.Windows.Input;
using TormeVia.Models;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using TormeVia.Models.Enum;
using SkiaSharp;
using Microcharts;
using Microcharts.Forms;
using Xamarin.Forms;


namespace TormeVia.ViewModels
{
    public class DashBoardPageViewModel : ViewModel
    {
        #region Public Properties
        /// <summary>
        /// This field is not assigned in this class. BindData writes a new Chart into it, so it
        /// must already point to a ChartView.
        /// </summary>
        public ChartView DashBoardChart;
        public Xamarin.Forms.Page DashBoardPage { get; set; }
        ObservableCollection<SellerInfo> _sellerdata = new ObservableCollection<SellerInfo>();
        public ObservableCollection<SellerInfo> SellerData
        {
            get { return _sellerdata; }
            set
            {
                _sellerdata = value;
                OnPropertyChanged("SellerData");
            }
        }
        /// <summary>
        /// LineGraphChart reads this collection, so it must be set before the chart is built.
        /// </summary>
        private IEnumerable<LineGraph> _lineGraphData;
        public IEnumerable<LineGraph> LineGraphData
        {
            get { return _lineGraphData; }
            set
            {
                _lineGraphData = value;
                OnPropertyChanged("LineGraphData");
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

        private ProductSearchModel _productDetails;
        public ProductSearchModel ProductDetails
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
                // The tapped SellerInfo is passed as the navigation argument without fetching
                // extra details first.
                return new RelayCommandWithArgsAsync<SellerInfo>(async (arg) =>
                {
                    await Navigation.NavigateToAsync<ProductInformationPageViewModel>(arg);
                });
            }
        }
        #endregion

        #region Constructors
        public DashBoardPageViewModel(INavigationService navigationService,
                                        CustomProxy customProxy,
                                        IAppUtility appUtility) : base(navigationService, appUtility)
        {

        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Both keys must be present, or ProductDetails and SearchText keep their previous values.
        /// A value of the wrong type becomes null through the "as" casts.
        /// </summary>
        public override void Init(object args)
        {
            base.Init(args);
            Title = "Product research";
            SetDefaultToolbar(true);
            if (args != null)
            {
                Dictionary<string, object> data = args as Dictionary<string, object>;
                if (data.ContainsKey("productDetails") && data.ContainsKey("searchtext"))
                {
                    ProductDetails = (data["productDetails"] as ProductSearchModel);
                    SearchText = data["searchtext"] as string;

                }
            }

        }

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
        /// Rebuilds the seller list and chart on each appearance. An exception stops the work
        /// partway, skips ShowProductsMsg and shows "Something went wrong".
        /// </summary>
        public void BindData()
        {
            try
            {
                if (ProductDetails != null)
                {
                    // This throws if SellerInfo is null. The catch then skips ShowProductsMsg, so
                    // the empty message keeps its previous state.
                    SellerData = new ObservableCollection<SellerInfo>(ProductDetails.SellerInfo);
                    var monthlyGroups = ProductDetails.LineGraph.GroupBy(x => new { Month = Convert.ToDateTime(x.Date).Month, Year = Convert.ToDateTime(x.Date).Year }).Select(g => g.ToList()).ToList();
                    LineGraphData = ProductDetails.LineGraph;
                    // Each call to the LineGraphChart getter builds a new chart object, so every
                    // appearance replaces the chart.
                    DashBoardChart.Chart = LineGraphChart;
                }
                ShowProductsMsg();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Something went wrong");
            }
        }
        /// <summary>
        /// Maps one graph point to a chart entry. Its value and value label are both
        /// QuantityPurchased. Date is parsed with Convert.ToDateTime, which uses the current
        /// culture, and is relabelled as MM/dd/yy. The point colour and the text colour come from
        /// the same hex value, and the point uses alpha 225 out of 255.
        /// </summary>
        private ChartEntry CreateEntry(LineGraph data)
        {
            DateTime dt = Convert.ToDateTime(data.Date);
            string dtStr = dt.ToString("MM/dd/yy");
            SKColor color = SKColor.Parse("012C41");
            SKColor txtColor = SKColor.Parse("012C41");
            return new ChartEntry(data.QuantityPurchased)
            {
                ValueLabel = data.QuantityPurchased.ToString(),
                TextColor = txtColor,
                Label = dtStr,
                Color = color.WithAlpha(225)
            };
        }
      

        public Chart LineGraphChart
        {
            get
            {
               
                // Select is lazy, so CreateEntry runs, and date parse errors surface, only when
                // the chart enumerates its entries, not at this line.
                var lineEntries = LineGraphData.Select(CreateEntry);
                // Points are joined by straight segments and drawn as circles of size 15. Labels
                // run vertically and the background is transparent.
                var chart = new LineChart
                {
                    Entries = lineEntries,
                    LineMode = LineMode.Straight,
                    PointMode = PointMode.Circle,
                    PointSize = 15,
                    BackgroundColor = SKColors.Transparent,
                    LabelOrientation = Orientation.Vertical,
                    ValueLabelOrientation = Orientation.Vertical,
                    IsAnimated = true
                };
                
                return chart;
            }
           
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
        /// The message shows for a null or empty seller list. For example, 0 sellers sets it true
        /// and 2 sellers sets it false.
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
