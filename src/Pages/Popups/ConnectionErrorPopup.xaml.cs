/*
 * Popup page, shown through Rg.Plugins.Popup, whose code-behind only loads its XAML-defined
 * content.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace TormeVia.Pages.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionErrorPopup : PopupPage
    {
        public ConnectionErrorPopup()
        {
            InitializeComponent();
        }
    }
}
