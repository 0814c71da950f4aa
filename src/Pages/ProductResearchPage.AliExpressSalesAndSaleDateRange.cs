/*
 * Builds the data templates for two filter sections of the product research page. The first is a
 * pair of numeric entries bound to minimum and maximum sales values. The second is a list of sale
 * date range rows under a thin separator. Each template builds new controls every time it is
 * instantiated, so each copy binds to the context it receives. The date range template also gives
 * its container a name scope and passes the container to the row loader before returning it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using TormeVia.Assets.Controls;
using TormeVia.Pages.Base;

namespace TormeVia.Pages
{
    public partial class ProductResearchPage : CustomPage
    {
        private DataTemplate CreateAliExpressSalesRangeTemplate()
        {
            return new DataTemplate(() => new StackLayout
            {
                Margin = new Thickness(15),
                Children =
                {
                    CreateSalesEntryFrame("Minimum Sales", "MinimumAliExpressNumberOfSales"),
                    CreateSalesEntryFrame("Maximum Sales", "MaximumAliExpressNumberOfSales")
                }
            });
        }

        /// <summary>
        /// Wraps one numeric entry in a white, rounded, silver-bordered frame. The binding has no
        /// explicit source, so bindingPath resolves against the binding context the frame inherits.
        /// </summary>
        private static Frame CreateSalesEntryFrame(string placeholder, string bindingPath)
        {
            var salesEntry = new CustomEntry();
            // The style is looked up by resource key at runtime rather than assigned as an object.
            salesEntry.SetDynamicResource(VisualElement.StyleProperty, "CustomEntryStyle");
            salesEntry.SetBinding(Entry.TextProperty, bindingPath);
            salesEntry.Placeholder = placeholder;
            // The numeric keyboard only shapes input; the text still reaches the bound property as
            // a string.
            salesEntry.Keyboard = Keyboard.Numeric;
            salesEntry.HorizontalOptions = LayoutOptions.FillAndExpand;

            var entryLayout = new StackLayout
            {
                Spacing = 15,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { salesEntry }
            };

            return new Frame
            {
                HasShadow = false,
                Padding = new Thickness(15, 2, 15, 2),
                CornerRadius = 6,
                BackgroundColor = Color.White,
                BorderColor = Color.Silver,
                Content = entryLayout
            };
        }

        private DataTemplate CreateSaleDateRangeAliExpressTemplate()
        {
            return new DataTemplate(() =>
            {
                var separator = new BoxView
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    HeightRequest = 1
                };
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGray");
                separator.HorizontalOptions = LayoutOptions.FillAndExpand;

                var saleDateRangeAliExpressSt = new StackLayout
                {
                    StyleId = "SaleDateRangeAliExpressSt",
                    Padding = new Thickness(10),
                    Spacing = 10,
                    Orientation = StackOrientation.Vertical
                };
                // Each item in SaleDateRangeAliExpress gets one row, built from the loader's
                // template set below.
                saleDateRangeAliExpressSt.SetBinding(BindableLayout.ItemsSourceProperty, "SaleDateRangeAliExpress");
                var itemLoader = new SaleDateRangeAliExpressRows.RowLoader();
                BindableLayout.SetItemTemplate(saleDateRangeAliExpressSt, new DataTemplate(itemLoader.LoadDataTemplate));

                var container = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 0,
                    Children = { separator, saleDateRangeAliExpressSt }
                };

                // A name scope is created per instantiation, so the registered name stays unique
                // to each copy of the template.
                var nameScope = new NameScope();
                NameScope.SetNameScope(container, nameScope);
                ((INameScope)nameScope).RegisterName("SaleDateRangeAliExpressSt", saleDateRangeAliExpressSt);
                // This is assigned after the container and its name scope are built, so the loader
                // receives the fully assembled container.
                itemLoader.parentValues = new object[] { container };

                return container;
            });
        }
    }
}
