/*
 * Builds two views in code for the product research page: a tappable horizontal row showing a
 * listing type's icon and name, and a group with a thin separator above a vertical list of
 * conditions. Both read their data from whatever binding context they receive. Tapping the row
 * passes that context to a command taken from ListingType's binding context. The group stores its
 * list in ConditionsList and registers it by name in its own name scope.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using TormeVia.Pages.Base;
using TormeVia.Assets.Controls;
using TormeVia.Assets.Helpers;

namespace TormeVia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductResearchPage : CustomPage
    {
        private View CreateListingTypeItem()
        {
            var listingTypeTap = new TapGestureRecognizer();
            // The command comes from ListingType's context rather than the row's own, while the
            // parameter below binds to the row's context, so the command learns which item was
            // tapped.
            listingTypeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ListingTypesCommand", source: ListingType));
            listingTypeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var icon = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 24d,
                WidthRequest = 24d,
                VerticalOptions = LayoutOptions.Center
            };
            icon.SetBinding(Image.SourceProperty, "Icon");

            var title = new Label();
            title.SetBinding(Label.TextProperty, "ListingType");
            // Dynamic resources keep these values in step if the named resources change at
            // runtime.
            title.SetDynamicResource(Label.TextColorProperty, "DarkBlue");
            title.SetDynamicResource(Label.FontFamilyProperty, "MontserratSemiBold");
            title.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            title.VerticalOptions = LayoutOptions.Center;

            var item = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            item.GestureRecognizers.Add(listingTypeTap);
            item.Children.Add(icon);
            item.Children.Add(title);
            return item;
        }

        private View CreateConditionGroupItem()
        {
            var separator = new BoxView
            {
                Margin = new Thickness(10d, 0d, 10d, 0d),
                HeightRequest = 1d
            };
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGray");
            separator.HorizontalOptions = LayoutOptions.FillAndExpand;

            var conditionsList = new StackLayout
            {
                StyleId = "ConditionsList",
                Padding = new Thickness(10d),
                Spacing = 10d,
                Orientation = StackOrientation.Vertical
            };
            // One child per Conditions element is built from the template; an empty or null source
            // leaves just the padding.
            conditionsList.SetBinding(BindableLayout.ItemsSourceProperty, "Conditions");
            BindableLayout.SetItemTemplate(conditionsList, CreateConditionTemplate());
            // Each call overwrites this reference, so it points to the most recently built list.
            ConditionsList = conditionsList;

            var group = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d)
            };
            // A separate scope per group lets repeated groups each register "ConditionsList"
            // without a name clash.
            var nameScope = new NameScope();
            NameScope.SetNameScope(group, nameScope);
            ((INameScope)nameScope).RegisterName("ConditionsList", conditionsList);

            group.Children.Add(separator);
            group.Children.Add(conditionsList);
            return group;
        }
    }
}
