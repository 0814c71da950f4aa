/*
 * Builds the row template for the conditions list: each row is a horizontal stack of a 24x24 icon
 * and a styled label bound to the row's item, and tapping the row runs a command from
 * ConditionsList's binding context with that item as parameter.
 */
using Xamarin.Forms;
using TormeVia.Assets.Controls;
using Newtonsoft.Json;
using TormeVia.Pages.Base;
using TormeVia.Assets.Helpers;

namespace TormeVia.Pages
{
    public partial class ProductResearchPage : CustomPage
    {
        private DataTemplate CreateConditionTemplate()
        {
            // The factory runs once per created row, so each row gets its own controls and tap
            // recognizer.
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
                // The row's context is the item, so the source sends the lookup to ConditionsList
                // to reach the command.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ConditionCommand", source: ConditionsList));
                // "." passes the whole item.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                layout.GestureRecognizers.Add(tap);

                var icon = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 24,
                    WidthRequest = 24,
                    VerticalOptions = LayoutOptions.Center
                };
                icon.SetBinding(Image.SourceProperty, "Icon");
                layout.Children.Add(icon);

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                // The path must match the item's property name exactly.
                label.SetBinding(Label.TextProperty, "Condtion");
                // Dynamic resources track later changes to these resource keys.
                label.SetDynamicResource(Label.TextColorProperty, "DarkBlue");
                label.SetDynamicResource(Label.FontFamilyProperty, "MontserratSemiBold");
                label.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                layout.Children.Add(label);

                return layout;
            });
        }
    }
}
