/*
 * Popup page whose content comes entirely from XAML, compiled at build time because of the
 * XamlCompilation attribute.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace TormeVia.Pages.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolbarPopup : PopupPage
    {
        public ToolbarPopup()
        {
            // Builds the XAML-declared element tree; without this call the popup shows empty.
            InitializeComponent();
        }
    }
}
