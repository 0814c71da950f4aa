/*
 * Builds, in code, two DataTemplates for the product research page. The first wraps a text entry
 * bound to "ExcludePhase" in a bordered frame. The second places a divider above a vertical stack
 * whose children come from the bound "ShippingType" collection. Each child is rendered by
 * CreateShippingTypeItemTemplate. That stack is also registered by name in the page's name scope.
 */
using Autofac;
using Microcharts;
using Plugin.InAppBilling;
using TormeVia.Assets.Controls;
using TormeVia.Assets.Helpers;
using TormeVia.Models;
using TormeVia.Pages.Base;
using TormeVia.Services;
using TormeVia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TormeVia.Pages
{
    public partial class ProductResearchPage : CustomPage
    {
        private DataTemplate CreateExcludePhaseTemplate()
        {
            // The lambda runs each time the template is materialized, so every use gets its own
            // entry, row, frame and container rather than sharing one view tree.
            return new DataTemplate(() =>
            {
                var excludePhaseEntry = new CustomEntry
                {
                    Placeholder = "e.g. iphone4",
                    Keyboard = Keyboard.Text,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // A dynamic resource means the entry picks up the "CustomEntryStyle" entry from
                // the resource dictionaries and follows it if it changes.
                excludePhaseEntry.SetDynamicResource(VisualElement.StyleProperty, "CustomEntryStyle");
                // The path resolves against the item's BindingContext, and Entry.Text binds
                // two-way by default, so typed text is written back to ExcludePhase.
                excludePhaseEntry.SetBinding(Entry.TextProperty, "ExcludePhase");

                var entryRow = new StackLayout
                {
                    Spacing = 15,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 50,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                entryRow.Children.Add(excludePhaseEntry);

                // The frame draws the white, rounded, silver-edged box around the row.
                var entryFrame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(15, 2, 15, 2),
                    CornerRadius = 6f,
                    BackgroundColor = Color.White,
                    BorderColor = Color.Silver,
                    Content = entryRow
                };

                var container = new StackLayout
                {
                    Margin = new Thickness(15)
                };
                container.Children.Add(entryFrame);

                return container;
            });
        }

        private DataTemplate CreateShippingTypeTemplate()
        {
            return new DataTemplate(() =>
            {
                var separator = new BoxView
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // With a height of 1, the LightGray resource colour draws a thin divider above the
                // shipping list.
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGray");

                var shippingTypest = new StackLayout
                {
                    StyleId = "ShippingTypest",
                    Padding = new Thickness(10),
                    Spacing = 10,
                    Orientation = StackOrientation.Vertical
                };
                // Each element of the bound ShippingType collection becomes one child of this
                // stack.
                shippingTypest.SetBinding(BindableLayout.ItemsSourceProperty, "ShippingType");
                // Registering in the page's name scope lets page code find this stack by the name
                // "ShippingTypest".
                NameScope.GetNameScope(this).RegisterName("ShippingTypest", shippingTypest);
                BindableLayout.SetItemTemplate(shippingTypest, CreateShippingTypeItemTemplate());

                var container = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 0
                };
                container.Children.Add(separator);
                container.Children.Add(shippingTypest);

                return container;
            });
        }
    }
}
