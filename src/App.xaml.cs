/*
 * Builds the dependency container first, because the navigation service is resolved from it, then
 * opens the login page as root.
 */
using Autofac;
using TormeVia.Assets.Ioc;
using TormeVia.Services.AppServices;
using TormeVia.ViewModels;
using Xamarin.Forms;

namespace TormeVia
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            AppContainer.Build();
            AppContainer.Container.Resolve<INavigationService>().SetMainViewModel<LoginPageViewModel>();
        }
    }
}
