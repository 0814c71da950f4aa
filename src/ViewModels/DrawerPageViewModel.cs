/*
 * Builds the side-drawer menu and routes taps on its items. Init calls bindData, which fills
 * Drawerdatalist with three items. The Product Research and Competitor Research items carry
 * ListItemTapCommand, and the Logout item carries LogoutCommand. ListItemTapCommand closes the
 * drawer first, then acts on the item's NavigationType.
 */
using Autofac;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Pages;
using System;
using System.Windows.Input;
using TormeVia.Assets.Helpers;
using TormeVia.Models;
using TormeVia.Models.Enum;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;
using TormeVia.ViewModels.Popups;
using Xamarin.Forms;

namespace TormeVia.ViewModels
{
    public class DrawerPageViewModel : ViewModel
    {
        #region Public Properties
        FlowObservableCollection<DrawerPageItem> _drawerdatalist;
        public FlowObservableCollection<DrawerPageItem> Drawerdatalist
        {
            get { return _drawerdatalist; }
            set
            {
                _drawerdatalist = value;
                OnPropertyChanged("Drawerdatalist");
            }
        }
        #endregion

        #region Constructors
        public DrawerPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Title = "menu";
        }
        #endregion

        #region Override Methods
        public override void Init(object args)
        {
            base.Init(args);
            bindData();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
        }
        #endregion

        #region Methods          
        public ICommand ListItemTapCommand
        {
            get
            {
                // The getter returns a new command on every read, so each menu item holds its own
                // instance. A null tapped item is ignored before the drawer is closed.
                return new RelayCommandWithArgsAsync<DrawerPageItem>(async (arg) =>
                {
                    if (arg == null)
                        return;
                    Navigation.CloseDrawerMenu();
                    if (arg.NavigationType == SideNavigationEnums.Dashboard || arg.NavigationType == SideNavigationEnums.Product_Research)
                    {
                        // Dashboard and Product_Research go back to the root page, the product
                        // research page, rather than pushing a new one.
                        await Navigation.PopToRootAsync();
                    }
                    else if (arg.NavigationType == SideNavigationEnums.Competitor_Research)
                    {
                        // A new competitor research page is pushed on each tap, unlike the
                        // pop-to-root used for product research.
                        await Navigation.NavigateToAsync<CompetitorResearchPageViewModel>();
                    }
                    else if (arg.NavigationType == SideNavigationEnums.Logout)
                    {
                        // The login view model replaces the main view model instead of being
                        // pushed onto the current stack.
                        Navigation.SetMainViewModel<LoginPageViewModel>();
                    }
                });
            }
        }

        /// <summary>
        /// The order of the Add calls sets the menu order. ListItemTapCommand also handles
        /// Dashboard, which has no item in this list.
        /// </summary>
        void bindData()
        {
            var datalist = new FlowObservableCollection<DrawerPageItem>();
            datalist.Add(new DrawerPageItem
            {
                drawerpage_gridlabel = "Product Research",
                drawerpage_gridimage = "searchengin",
                NavigationType = SideNavigationEnums.Product_Research,
                Grid_ItemTapCommand = ListItemTapCommand
            });
            datalist.Add(new DrawerPageItem
            {
                drawerpage_gridlabel = "Competitor Research",
                drawerpage_gridimage = "usersecret",
                NavigationType = SideNavigationEnums.Competitor_Research,
                Grid_ItemTapCommand = ListItemTapCommand
            });
            datalist.Add(new DrawerPageItem
            {
                drawerpage_gridlabel = "Logout",
                drawerpage_gridimage = "powerbutton",
                NavigationType = SideNavigationEnums.Logout,
                Grid_ItemTapCommand = LogoutCommand
            });



            // The list is built first and then assigned through the setter, so the bound view gets
            // a single change notification for the whole menu.
            Drawerdatalist = new FlowObservableCollection<DrawerPageItem>(datalist);
        }
        #endregion
    }
}
