/*
 * Container stays null until Build runs, so nothing may resolve from it before then. Pages and
 * view models are registered under their concrete types only, so they are resolved by that type.
 * IsSubclassOf leaves out the ViewModel and Page base types themselves.
 */
using Autofac;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;
using Xamarin.Forms;

namespace TormeVia.Assets.Ioc
{
    public static class AppContainer
    {
        public static IContainer Container { get; private set; }

        /// <summary>
        /// Registers the services once each, and every view model and page anew for each use.
        /// </summary>
        public static void Build()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<CustomProxy>().SingleInstance();
            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            builder.RegisterType<AppUtility>().As<IAppUtility>().SingleInstance();
            builder.RegisterAssemblyTypes(typeof(AppContainer).Assembly)
                   .Where(type => type.IsSubclassOf(typeof(ViewModel)) || type.IsSubclassOf(typeof(Page)));
            Container = builder.Build();
        }
    }
}
