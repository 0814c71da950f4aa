/*
 * Popup view model with no state or commands of its own; it only passes the navigation service to
 * ViewModel.
 */
using TormeVia.Services.AppServices;
using TormeVia.ViewModels.Base;

namespace TormeVia.ViewModels.Popups
{
    public class ConnectionErrorPopupViewModel : ViewModel
    {
        public ConnectionErrorPopupViewModel(INavigationService navigationService) : base(navigationService)
        {

        }
    }
}
