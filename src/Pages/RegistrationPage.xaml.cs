/*
 * Only loads its compiled XAML; its behaviour comes from its bound view model.
 */
using TormeVia.Pages.Base;
using Xamarin.Forms.Xaml;

namespace TormeVia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : CustomPage
    {
        public RegistrationPage()
        {
            InitializeComponent();
        }
    }
}
