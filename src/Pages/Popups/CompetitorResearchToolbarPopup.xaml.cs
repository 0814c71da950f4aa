/*
 * Popup page that, when the user taps outside it, passes the view model's selected sale date range
 * to its toolbar action command before the base background-click handling runs.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using TormeVia.ViewModels.Popups;

namespace TormeVia.Pages.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompetitorResearchToolbarPopup : PopupPage
    {
        private CompetitorResearchToolbarPopupViewModel Context;
        public CompetitorResearchToolbarPopup()
        {
            InitializeComponent();
        }

        protected override bool OnBackgroundClicked()
        {
            // Context is only set once the page has appeared, so taps before then skip the
            // command.
            if (Context != null)
            {
                Context.ToolbarActionCommand.Execute(Context.SelectedSaleDateRange);
            }

            return base.OnBackgroundClicked();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A BindingContext of another type makes this cast throw; a null BindingContext leaves
            // Context null.
            Context = (CompetitorResearchToolbarPopupViewModel)BindingContext;
        }
    }
}
