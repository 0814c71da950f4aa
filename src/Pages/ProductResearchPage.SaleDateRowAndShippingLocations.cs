/*
 * Builds two parts of the product research page in code. The first is a tappable row that shows an
 * icon and a date range. The second is a thin separator above a vertical list of shipping
 * locations. The row's tap command is taken from SaleDateData1's binding context, while the rest
 * of its bindings use whatever context the row inherits. The shipping list is registered in the
 * page's name scope before its item template is created, because that template's loader looks the
 * list up by name.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using TormeVia.Assets.Helpers;
using TormeVia.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TormeVia.Pages
{
    public partial class ProductResearchPage : CustomPage
    {
        private View CreateSaleDateItem()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };

            var tap = new TapGestureRecognizer();
            // The command is read from SaleDateData1's BindingContext rather than the row's own,
            // so it still resolves when the row's context is a single data item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SaleDateCommand", source: SaleDateData1));
            // The path "." sends the row's own binding context, meaning the tapped item, as the
            // command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            layout.GestureRecognizers.Add(tap);

            var icon = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 24d,
                WidthRequest = 24d,
                VerticalOptions = LayoutOptions.Center
            };
            // Icon and DateRange resolve against the binding context the row inherits from its
            // parent.
            icon.SetBinding(Image.SourceProperty, "Icon");
            layout.Children.Add(icon);

            var dateRange = new Label();
            dateRange.SetBinding(Label.TextProperty, "DateRange");
            dateRange.SetDynamicResource(Label.TextColorProperty, "DarkBlue");
            dateRange.SetDynamicResource(Label.FontFamilyProperty, "MontserratSemiBold");
            dateRange.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            dateRange.VerticalOptions = LayoutOptions.Center;
            layout.Children.Add(dateRange);

            return layout;
        }

        private View CreateShippingLocationsItem()
        {
            var container = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d)
            };

            // The separator is a line one unit high, inset by 10 on the left and right.
            var separator = new BoxView
            {
                Margin = new Thickness(10d, 0d, 10d, 0d),
                HeightRequest = 1d
            };
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGray");
            separator.HorizontalOptions = LayoutOptions.FillAndExpand;
            container.Children.Add(separator);

            var shippingLocationsList = new StackLayout
            {
                StyleId = "ShippingLocationsList",
                Padding = new Thickness(10d),
                Spacing = 10d,
                Orientation = StackOrientation.Vertical
            };
            shippingLocationsList.SetBinding(BindableLayout.ItemsSourceProperty, "ShippingLocations");
            // Each entry of ShippingLocations gets its own view from ShippingLocationRows.RowLoader
            // (which finds ShippingLocationsList in the page's scope), rebuilt whenever the bound
            // collection changes.
            NameScope.GetNameScope(this).RegisterName("ShippingLocationsList", shippingLocationsList);
            // The loader receives the page as its parent value and looks up the name registered
            // just above, so the registration has to come first.
            BindableLayout.SetItemTemplate(shippingLocationsList, new DataTemplate(new ShippingLocationRows.RowLoader { parentValues = new object[] { this } }.LoadDataTemplate));
            container.Children.Add(shippingLocationsList);

            return container;
        }
    }
}
