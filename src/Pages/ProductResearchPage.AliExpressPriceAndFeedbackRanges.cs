/*
 * Builds reusable templates for the price and feedback range inputs; each template produces a
 * padded vertical stack holding two framed numeric entries, the minimum above the maximum, each
 * bound to one property of the inherited binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TormeVia.Pages.Base;
using TormeVia.Assets.Controls;
using TormeVia.Assets.Helpers;

namespace TormeVia.Pages
{
	public partial class ProductResearchPage : CustomPage
	{
		private static DataTemplate CreatePriceRangeTemplate()
		{
			// The factory lambda runs on every instantiation of the template, so each use gets its
			// own views instead of sharing one instance.
			return new DataTemplate(() => CreateRangeView(
				"MinimumAliExpressPrice", "Minimum Price",
				"MaximumAliExpressPrice", "Maximum Price"));
		}

		private static DataTemplate CreateFeedbackRangeTemplate()
		{
			return new DataTemplate(() => CreateRangeView(
				"MinimumAliExpressFeedback", "Minimum Feedback",
				"MaximumAliExpressFeedback", "Maximum Feedback"));
		}

		/// <summary>
		/// Paths are relative, so they resolve against whatever BindingContext the returned layout
		/// inherits.
		/// </summary>
		private static View CreateRangeView(string minimumPath, string minimumPlaceholder, string maximumPath, string maximumPlaceholder)
		{
			var layout = new StackLayout
			{
				Margin = new Thickness(15)
			};
			layout.Children.Add(CreateEntryFrame(minimumPath, minimumPlaceholder));
			layout.Children.Add(CreateEntryFrame(maximumPath, maximumPlaceholder));
			return layout;
		}

		private static Frame CreateEntryFrame(string path, string placeholder)
		{
			var entry = new CustomEntry
			{
				Placeholder = placeholder,
				Keyboard = Keyboard.Numeric,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// A dynamic resource is looked up by key at runtime and follows later changes to that
			// resource.
			entry.SetDynamicResource(VisualElement.StyleProperty, "CustomEntryStyle");
			// Entry.Text binds two-way by default, so typed text is written back to the bound
			// property.
			entry.SetBinding(Entry.TextProperty, new Binding(path));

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
