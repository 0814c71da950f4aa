using TormeVia.ViewModels.Base;
using Xamarin.Forms;

namespace TormeVia.Pages.Base
{
    /// <summary>
    /// A page that hands its appearing and disappearing to its view model.
    /// </summary>
    public class CustomPage : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ViewModel)?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as ViewModel)?.OnDisappearing();
        }
    }
}
