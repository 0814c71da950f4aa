/*
 * Builds in code the view for one row of a sale-date-range list: a horizontal row with a 24x24
 * icon and a label bound to the row item's Icon and DateRange. Tapping the row runs a command read
 * from the binding context of a named element, which FindReference looks up through the name
 * scopes of parentValues. The row item itself is passed as the command parameter. parentValues
 * must be set before LoadDataTemplate runs, or the command binding gets no named source.
 */
using TormeVia.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TormeVia.Pages
{
	public partial class ProductResearchPage : CustomPage
	{
        private sealed partial class SaleDateRangeAliExpressRows
        {
            internal sealed partial class RowLoader
            {
                /// <summary>
                /// Objects searched in order for a name scope; when null, FindReference finds
                /// nothing.
                /// </summary>
                internal object[] parentValues;

                /// <summary>
                /// Creates new controls on each call, so every row gets its own layout and gesture
                /// recognizer.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    var layout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 10d,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Center
                    };

                    var tapGesture = new TapGestureRecognizer();
                    // The path goes through the found element's BindingContext, so the command
                    // comes from that element's context, not from the row item.
                    tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                        new Binding("BindingContext.SaleDateRangeAliExpressCommand", source: FindReference("SaleDateRangeAliExpressSt")));
                    // "." binds the parameter to the row's own binding context, so the command
                    // receives the tapped item.
                    tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    layout.GestureRecognizers.Add(tapGesture);

                    var icon = new Image
                    {
                        Aspect = Aspect.AspectFill,
                        HeightRequest = 24d,
                        WidthRequest = 24d,
                        VerticalOptions = LayoutOptions.Center
                    };
                    icon.SetBinding(Image.SourceProperty, new Binding("Icon"));
                    layout.Children.Add(icon);

                    var dateRangeLabel = new Label();
                    dateRangeLabel.SetBinding(Label.TextProperty, new Binding("DateRange"));
                    // Dynamic resources keep following the resource dictionaries when their values
                    // change at runtime.
                    dateRangeLabel.SetDynamicResource(Label.TextColorProperty, "DarkBlue");
                    dateRangeLabel.SetDynamicResource(Label.FontFamilyProperty, "MontserratSemiBold");
                    dateRangeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                    dateRangeLabel.VerticalOptions = LayoutOptions.Center;
                    layout.Children.Add(dateRangeLabel);

                    return layout;
                }

                /// <summary>
                /// Skips entries that are not bindable or have no name scope, and returns the first
                /// match, or null if none matches.
                /// </summary>
                private object FindReference(string name)
                {
                    if (parentValues == null)
                        return null;

                    foreach (var value in parentValues)
                    {
                        var bindable = value as BindableObject;
                        if (bindable == null)
                            continue;

                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }

                    return null;
                }
            }
        }
	}
}
