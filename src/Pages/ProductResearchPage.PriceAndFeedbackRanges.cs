/*
 * Builds the input layouts for two numeric ranges, one for price and one for feedback. Each
 * template method stacks two framed entries made by CreateRangeFrame, a minimum above a maximum.
 * The entries bind by path, so they read and write the BindingContext of wherever the returned
 * layout is placed.
 */
using Xamarin.Forms;
using TormeVia.Assets.Controls;
using TormeVia.Pages.Base;

namespace TormeVia.Pages
{
    public partial class ProductResearchPage : CustomPage
    {
        /// <summary>
        /// Each call builds new views, so no two callers share an entry.
        /// </summary>
        private static object LoadPriceRangeTemplate()
        {
            var root = new StackLayout { Margin = new Thickness(15) };
            root.Children.Add(CreateRangeFrame("MinimumPrice", "Minimum Price"));
            root.Children.Add(CreateRangeFrame("MaximumPrice", "Maximum Price"));

            return root;
        }

        private static object LoadFeedbackRangeTemplate()
        {
            var root = new StackLayout { Margin = new Thickness(15) };
            root.Children.Add(CreateRangeFrame("MinimumFeedback", "Minimum Feedback"));
            root.Children.Add(CreateRangeFrame("MaximumFeedback", "Maximum Feedback"));

            return root;
        }

        private static Frame CreateRangeFrame(string bindingPath, string placeholder)
        {
            var entry = new CustomEntry
            {
                Placeholder = placeholder,
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The style is looked up by key in the resources in scope and is applied again if that
            // resource is replaced.
            entry.SetDynamicResource(VisualElement.StyleProperty, "CustomEntryStyle");
            // Entry.Text binds two-way by default, so typed text is written back to this property.
            entry.SetBinding(Entry.TextProperty, bindingPath);

            var row = new StackLayout
            {
                Spacing = 15,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    entry
                }
            };

            return new Frame
            {
                Content = row,
                HasShadow = false,
                Padding = new Thickness(15, 2, 15, 2),
                CornerRadius = 6,
                BackgroundColor = Color.White,
                BorderColor = Color.Silver
            };
        }
    }
}
