/*
 * Builds the row template for the sale-date section: a one-unit gray divider above a vertical list
 * filled from the bound item's SaleDateRange, with entries drawn by CreateSaleDateItem. Each time
 * the template creates a row, it also stores that row's list in SaleDateData1, so the field holds
 * the latest row's list.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TormeVia.Assets.Controls;
using TormeVia.Assets.Helpers;
using TormeVia.Models;
using TormeVia.Pages.Base;
using TormeVia.Services;

namespace TormeVia.Pages
{ 
    public partial class ProductResearchPage : CustomPage
    {
        private DataTemplate CreateSaleDateTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 0
                };
                // A fresh name scope for each row lets every row register the name SaleDateData1
                // without clashing with rows built before it.
                var nameScope = new NameScope();
                NameScope.SetNameScope(container, nameScope);

                var separator = new BoxView
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // A dynamic resource keeps the divider's color in step with the LightGray resource
                // if that resource changes.
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGray");
                container.Children.Add(separator);

                var saleDateData1 = new StackLayout
                {
                    Padding = new Thickness(10),
                    Spacing = 10,
                    Orientation = StackOrientation.Vertical,
                    StyleId = "SaleDateData1"
                };
                ((INameScope)nameScope).RegisterName("SaleDateData1", saleDateData1);
                SaleDateData1 = saleDateData1;
                // The list fills from the bound item's SaleDateRange collection; each entry is
                // rendered by CreateSaleDateItem.
                saleDateData1.SetBinding(BindableLayout.ItemsSourceProperty, "SaleDateRange");
                BindableLayout.SetItemTemplate(saleDateData1, new DataTemplate(CreateSaleDateItem));
                container.Children.Add(saleDateData1);

                return container;
            });
        }
    }    
}
