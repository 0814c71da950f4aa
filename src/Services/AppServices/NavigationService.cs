/*
 * Navigation acts on the root NavigationPage, or on the drawer's Detail when the root is a
 * FlyoutPage, so a push from any view model lands in the main stack. Popups go on the popup
 * plugin's separate stack. Replacing MainPage drops the whole old stack.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TormeVia.Assets.Ioc;
using TormeVia.ViewModels.Base;
using Xamarin.Forms;

namespace TormeVia.Services.AppServices
{
    /// <summary>
    /// Finds each view model's page by name (XPageViewModel shows XPage, Popups.XPopupViewModel
    /// shows Popups.XPopup), runs the view model's Init with the arguments, then binds it.
    /// </summary>
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Callers need a root set by SetMainViewModel first; before that this is null.
        /// </summary>
        public INavigation Navigation => ShownNavigationPage?.CurrentPage?.Navigation;

        private static NavigationPage ShownNavigationPage =>
            (Application.Current.MainPage as FlyoutPage)?.Detail as NavigationPage ?? Application.Current.MainPage as NavigationPage;

        public async Task NavigateToAsync<TViewModel>(object args = null, bool animated = true) where TViewModel : ViewModel
        {
            await Navigation.PushAsync(CreatePage(typeof(TViewModel), args), animated);
        }

        /// <summary>
        /// Makes the view model's page the app's root, inside the drawer its view model names, if any.
        /// </summary>
        public void SetMainViewModel<TViewModel>() where TViewModel : ViewModel
        {
            var page = CreatePage(typeof(TViewModel), null);
            // The view model is already initialised and bound here, so its DrawerMenuViewModelType
            // override decides the root's shape: null gives a plain NavigationPage, and any type
            // gives a FlyoutPage whose flyout is that view model's page.
            var drawerType = ((ViewModel)page.BindingContext).DrawerMenuViewModelType;
            Application.Current.MainPage = drawerType == null
                ? (Page)new NavigationPage(page)
                : new FlyoutPage { Flyout = CreatePage(drawerType, null), Detail = new NavigationPage(page) };
        }

        public Task PopAsync(bool animated = true) => Navigation.PopAsync(animated);

        public Task PopToRootAsync() => Navigation.PopToRootAsync();

        public void CloseDrawerMenu()
        {
            if (Application.Current.MainPage is FlyoutPage flyoutPage)
                flyoutPage.IsPresented = false;
        }

        /// <summary>
        /// The cast fails unless the page found is a PopupPage. The popup is only built here; the
        /// caller must push it.
        /// </summary>
        public PopupPage ResolvepopupFor<TViewModel>(object args = null) where TViewModel : ViewModel =>
            (PopupPage)CreatePage(typeof(TViewModel), args);

        /// <summary>
        /// Pops the topmost popup, whatever opened it.
        /// </summary>
        public Task ClosePopup() => PopupNavigation.Instance.PopAsync();

        private static Page CreatePage(Type viewModelType, object args)
        {
            // For example, TormeVia.ViewModels.LoginPageViewModel becomes
            // TormeVia.Pages.LoginPageViewModel, then TormeVia.Pages.LoginPage after the cut
            // below.
            var pageName = viewModelType.FullName.Replace(".ViewModels.", ".Pages.");
            // GetType returns null when no type has that name, and resolving null then throws.
            var pageType = viewModelType.Assembly.GetType(pageName.Substring(0, pageName.Length - "ViewModel".Length));
            var page = (Page)AppContainer.Container.Resolve(pageType);
            var viewModel = (ViewModel)AppContainer.Container.Resolve(viewModelType);
            // Init runs before binding, so a page hook on a binding change, such as DashBoardPage
            // handing its chart over, happens after Init.
            viewModel.Init(args);
            page.BindingContext = viewModel;
            return page;
        }
    }
}
