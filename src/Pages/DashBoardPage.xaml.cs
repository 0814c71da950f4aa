using TormeVia.Pages.Base;
using TormeVia.ViewModels;
using Xamarin.Forms.Xaml;

namespace TormeVia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashBoardPage : CustomPage
    {
        public DashBoardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the chart to the view model, which fills it on appearing.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is DashBoardPageViewModel viewModel)
                viewModel.DashBoardChart = QuantityChart;
        }
    }
}
