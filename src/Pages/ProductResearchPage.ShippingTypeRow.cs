/*
 * Builds the item template for a list of shipping types, where each row is a horizontal stack
 * holding a 24x24 icon and a text label. Each row takes its icon and text from its own bound item.
 * A tap on the row runs a command from another element's binding context and passes that item
 * along.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DLToolkit.Forms.Controls;
using TormeVia.Assets.Helpers;
using TormeVia.Assets.Controls;
using TormeVia.Pages.Base;
using Rg.Plugins.Popup.Extensions;
using TormeVia.Pages.Popups;
using Microcharts;
using SkiaSharp;
using Autofac;

namespace TormeVia.Pages
{
    public partial class ProductResearchPage : CustomPage
    {
        private DataTemplate CreateShippingTypeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center
                };

                var tap = new TapGestureRecognizer();
                // The lookup of "ShippingTypest" runs inside the template lambda, so it happens
                // each time a row is created. The command comes from that element's
                // BindingContext, not the row item's.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ShippingTypeCommand", source: this.FindByName<Element>("ShippingTypest")));
                // Binding "." sends the whole row item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                layout.GestureRecognizers.Add(tap);

                var icon = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 24,
                    WidthRequest = 24,
                    VerticalOptions = LayoutOptions.Center
                };
                // Icon and ShippingType are read from each row item's BindingContext.
                icon.SetBinding(Image.SourceProperty, new Binding("Icon"));
                layout.Children.Add(icon);

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, new Binding("ShippingType"));
                // Dynamic resources let these style values change at runtime when the resource
                // entries change.
                label.SetDynamicResource(Label.TextColorProperty, "DarkBlue");
                label.SetDynamicResource(Label.FontFamilyProperty, "MontserratSemiBold");
                label.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                layout.Children.Add(label);

                return layout;
            });
        }
    }
}
