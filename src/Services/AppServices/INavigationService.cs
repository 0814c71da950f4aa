/*
 * The navigation contract that view models depend on, keyed by view model type rather than by
 * page; NavigationService maps each type to its page. IAppUtility and AppUtility are empty and are
 * registered as a singleton.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using TormeVia.ViewModels.Base;
using Xamarin.Forms;

namespace TormeVia.Services.AppServices
{
    public interface INavigationService
    {
        /// <summary>The shown page's navigation.</summary>
        INavigation Navigation { get; }

        Task NavigateToAsync<TViewModel>(object args = null, bool animated = true) where TViewModel : ViewModel;

        void SetMainViewModel<TViewModel>() where TViewModel : ViewModel;

        Task PopAsync(bool animated = true);

        Task PopToRootAsync();

        void CloseDrawerMenu();

        PopupPage ResolvepopupFor<TViewModel>(object args = null) where TViewModel : ViewModel;

        Task ClosePopup();
    }

    public interface IAppUtility
    {
    }

    public class AppUtility : IAppUtility
    {
    }
}
