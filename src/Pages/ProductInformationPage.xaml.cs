/*
 * Code-behind for a Xamarin.Forms page whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms.Xaml;
using TormeVia.Pages.Base;

namespace TormeVia.Pages {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ProductInformationPage : CustomPage {
        public ProductInformationPage () {
            // Builds the XAML-declared controls, so it must run before any code uses them.
            InitializeComponent ();
        }
    }
}
