/*
 * Builds in code two templates for the product research page: a horizontal row with a shipping
 * country's icon and name, and a section with a thin separator above a vertical bindable stack of
 * listing types. Each template loader holds an array of enclosing objects so it can resolve named
 * elements from outer name scopes. The listing-type section puts its own template and layouts in
 * front of that array before giving it to its item loader. Each section load also stores its inner
 * stack on the page's ListingType field, replacing any earlier reference.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TormeVia.Pages.Base;

namespace TormeVia.Pages
{
    public partial class ProductResearchPage : CustomPage
    {
        private sealed partial class ShippingLocationRows
        {
            internal sealed partial class RowLoader
            {
                /// <summary>
                /// Enclosing objects that FindReference searches in array order after the row's own
                /// scope; the first match wins.
                /// </summary>
                internal object[] parentValues;

                internal object LoadDataTemplate()
                {
                    var countryLayout = new StackLayout();
                    var nameScope = new NameScope();
                    // Each row gets a fresh, empty name scope, so names inside one row cannot
                    // clash with another row, and the lookup below falls through to the enclosing
                    // objects.
                    NameScope.SetNameScope(countryLayout, nameScope);
                    countryLayout.Orientation = StackOrientation.Horizontal;
                    countryLayout.Spacing = 10d;
                    countryLayout.HorizontalOptions = LayoutOptions.Fill;
                    countryLayout.VerticalOptions = LayoutOptions.Center;

                    var selectTap = new TapGestureRecognizer();
                    // The tap command lives on the page's view model, not on the country item, so
                    // the source is the element named "ShippingLocationsList", found by walking
                    // outward through the enclosing scopes.
                    var listSource = FindReference("ShippingLocationsList", countryLayout);
                    selectTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectLocationCommand", source: listSource));
                    // The "." path passes the whole country item bound to this row as the command
                    // parameter, so the command knows which location was tapped.
                    selectTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    countryLayout.GestureRecognizers.Add(selectTap);

                    var iconImage = new Image();
                    iconImage.SetBinding(Image.SourceProperty, new Binding("Icon"));
                    iconImage.Aspect = Aspect.AspectFill;
                    iconImage.HeightRequest = 24d;
                    iconImage.WidthRequest = 24d;
                    iconImage.VerticalOptions = LayoutOptions.Center;
                    countryLayout.Children.Add(iconImage);

                    var countryLabel = new Label();
                    countryLabel.SetBinding(Label.TextProperty, new Binding("CountryName"));
                    // Dynamic resources are looked up by key, so the colour, font and size follow
                    // later changes to the resource dictionaries.
                    countryLabel.SetDynamicResource(Label.TextColorProperty, "DarkBlue");
                    countryLabel.SetDynamicResource(Label.FontFamilyProperty, "MontserratSemiBold");
                    countryLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                    countryLabel.VerticalOptions = LayoutOptions.Center;
                    countryLayout.Children.Add(countryLabel);

                    return countryLayout;
                }

                /// <summary>
                /// Returns the first element registered under name: the owner's own scope first,
                /// then each enclosing object's scope in array order, or null when no scope has it.
                /// </summary>
                private object FindReference(string name, BindableObject owner)
                {
                    var found = NameScope.GetNameScope(owner)?.FindByName(name);
                    if (found != null)
                        return found;

                    foreach (var parent in parentValues)
                    {
                        // Entries that are not BindableObject instances cannot carry a name scope
                        // and are skipped.
                        if (parent is BindableObject bindable)
                        {
                            found = NameScope.GetNameScope(bindable)?.FindByName(name);
                            if (found != null)
                                return found;
                        }
                    }

                    return null;
                }
            }
        }

        private sealed partial class ListingTypeSection
        {
            internal object[] parentValues;
            internal ProductResearchPage root;

            internal object LoadDataTemplate()
            {
                var listingTypeLayout = new StackLayout();
                var layout = new StackLayout();
                var nameScope = new NameScope();
                NameScope.SetNameScope(layout, nameScope);
                ((INameScope)nameScope).RegisterName("ListingType", listingTypeLayout);
                // StyleId is set only if nothing has set it yet, so an existing value is kept.
                if (listingTypeLayout.StyleId == null)
                    listingTypeLayout.StyleId = "ListingType";
                root.ListingType = listingTypeLayout;
                layout.Spacing = 0d;
                layout.Padding = new Thickness(0d);

                var separator = new BoxView();
                separator.Margin = new Thickness(10d, 0d, 10d, 0d);
                separator.HeightRequest = 1d;
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "LightGray");
                separator.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.Children.Add(separator);

                listingTypeLayout.Padding = new Thickness(10d);
                listingTypeLayout.Spacing = 10d;
                listingTypeLayout.Orientation = StackOrientation.Vertical;
                // Each entry of the bound ListingTypes collection becomes one child of this stack,
                // built from the template set below.
                listingTypeLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListingTypes"));

                var itemTemplate = new DataTemplate();
                // The new entries go first, followed by the copied outer ones, keeping the
                // innermost object first. With 2 outer entries the array has 5: the template, the
                // inner stack, the outer layout, then the two copied entries at indexes 3 and 4.
                var parents = new object[parentValues.Length + 3];
                parents[0] = itemTemplate;
                parents[1] = listingTypeLayout;
                parents[2] = layout;
                Array.Copy(parentValues, 0, parents, 3, parentValues.Length);
                var item = new RowLoader();
                item.parentValues = parents;
                item.root = root;
                ((IDataTemplate)itemTemplate).LoadTemplate = item.LoadDataTemplate;
                listingTypeLayout.SetValue(BindableLayout.ItemTemplateProperty, itemTemplate);
                layout.Children.Add(listingTypeLayout);

                return layout;
            }

            internal sealed partial class RowLoader
            {
                internal object[] parentValues;
                internal ProductResearchPage root;

                internal object LoadDataTemplate() => root.CreateListingTypeItem();
            }
        }
    }
}
