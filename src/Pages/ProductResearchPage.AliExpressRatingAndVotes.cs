/*
 * Builds two data templates for filtering by AliExpress rating and by vote count, each a padded
 * vertical stack with a minimum and a maximum numeric entry. Both share one helper that wraps a
 * styled entry in a horizontal row inside a white bordered frame, binding the entry text to a
 * named property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TormeVia.Assets.Controls;

namespace TormeVia.Pages
{
    public partial class ProductResearchPage : Base.CustomPage
    {
        private static DataTemplate CreateAliExpressRatingTemplate()
        {
            // The factory lambda runs on every instantiation, so each use receives new views,
            // since one view instance cannot sit under two parents.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Margin = new Thickness(15) };
                layout.Children.Add(CreateNumericEntryFrame("MinimumAliExpressRating", "Minimum Rating"));
                layout.Children.Add(CreateNumericEntryFrame("MaximumAliExpressRating", "Maximum Rating"));
                return layout;
            });
        }

        private static DataTemplate CreateAliExpressVotesTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Margin = new Thickness(15) };
                layout.Children.Add(CreateNumericEntryFrame("MinimumAliExpressVotes", "Minimum Votes"));
                layout.Children.Add(CreateNumericEntryFrame("MaximumAliExpressVotes", "Maximum Votes"));
                return layout;
            });
        }

        private static Frame CreateNumericEntryFrame(string bindingPath, string placeholder)
        {
            var entry = new CustomEntry
            {
                Placeholder = placeholder,
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The style is set as a dynamic resource, so it is looked up in the resource
            // dictionaries at runtime and follows later changes to that key.
            entry.SetDynamicResource(VisualElement.StyleProperty, "CustomEntryStyle");
            // The path is resolved against whatever binding context the frame inherits, not
            // against a fixed source.
            entry.SetBinding(Entry.TextProperty, bindingPath);

            var row = new StackLayout
            {
                Spacing = 15,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            row.Children.Add(entry);

            return new Frame
            {
                HasShadow = false,
                Padding = new Thickness(15, 2, 15, 2),
                CornerRadius = 6,
                BackgroundColor = Color.White,
                BorderColor = Color.Silver,
                Content = row
            };
        }
    }
}
