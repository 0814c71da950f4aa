/*
 * Builds the page's fourteen expandable filter sections and keeps an arrow beside each one in step
 * with its open or closed state. The constructor gives each section its expanded content, either
 * as a ready template or as a DataTemplate wrapping a builder method. OnAppearing attaches one
 * status handler per section, and OnDisappearing removes the same handlers. Each handler turns its
 * own arrow to 90 degrees when the section starts expanding and back to 0 when it starts
 * collapsing.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using TormeVia.Assets.Controls;
using TormeVia.Pages.Base;

namespace TormeVia.Pages
{
	public partial class ProductResearchPage : CustomPage
	{
		public ProductResearchPage ()
		{
			// This must run first: the named views used below are only assigned once the XAML has
			// loaded, so setting their templates any earlier would throw NullReferenceException.
			InitializeComponent ();
			// A DataTemplate built from a method calls that method whenever content is created, so
			// the shipping locations content is built lazily rather than here.
			expandableView.SecondaryViewTemplate = new DataTemplate(CreateShippingLocationsItem);
			// Unlike the line above, CreateSaleDateTemplate runs now and returns the finished
			// template.
			saledateexpandableView.SecondaryViewTemplate = CreateSaleDateTemplate();
			// A single ListingTypeSection is created here and its LoadDataTemplate becomes the
			// factory, so every piece of content created from this template comes from that one
			// instance, which is given this page as root and as its only parentValues entry.
			ListingTypeexpandableView.SecondaryViewTemplate = new DataTemplate(new ListingTypeSection { parentValues = new object[] { this }, root = this }.LoadDataTemplate);
			ConditionexpandableView.SecondaryViewTemplate = new DataTemplate(CreateConditionGroupItem);
			PriceexpandableView.SecondaryViewTemplate = new DataTemplate(LoadPriceRangeTemplate);
			FeedBackexpandableView.SecondaryViewTemplate = new DataTemplate(LoadFeedbackRangeTemplate);
			ExcludePhaseexpandableView.SecondaryViewTemplate = CreateExcludePhaseTemplate();
			ShippingTypeexpandableView.SecondaryViewTemplate = CreateShippingTypeTemplate();
			PriceExpressexpandableView.SecondaryViewTemplate = CreatePriceRangeTemplate();
			StoreFeedbackexpressexpandableView.SecondaryViewTemplate = CreateFeedbackRangeTemplate();
			RatingexpressexpandableView.SecondaryViewTemplate = CreateAliExpressRatingTemplate();
			VoteExpressexpandableView.SecondaryViewTemplate = CreateAliExpressVotesTemplate();
			NumberOfSalesExpressexpandableView.SecondaryViewTemplate = CreateAliExpressSalesRangeTemplate();
			SaleDateRangeAliExpressExpandableView.SecondaryViewTemplate = CreateSaleDateRangeAliExpressTemplate();
		}

		// The lists the filter rows find their commands through; each is set when its section is built.
		private StackLayout SaleDateData1, ListingType, ConditionsList;

		/// <summary>
		/// Handlers are attached on each appearance and removed on each disappearance, so a page
		/// that is shown again after navigating back still has exactly one handler per section.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			expandableView.StatusChanged += OnStatusChanged;
			saledateexpandableView.StatusChanged += SaledateOnStatusChanged;
			ListingTypeexpandableView.StatusChanged += ListingTypeOnStatusChanged;
			ConditionexpandableView.StatusChanged += ConditionOnStatusChanged;
			PriceexpandableView.StatusChanged += PriceOnStatusChanged;
			FeedBackexpandableView.StatusChanged += FeedBackOnStatusChanged;
			ExcludePhaseexpandableView.StatusChanged += ExcludePhaseOnStatusChanged;
			ShippingTypeexpandableView.StatusChanged += ShippingTypeOnStatusChanged;
			PriceExpressexpandableView.StatusChanged += PriceAliExpressOnStatusChanged;
			StoreFeedbackexpressexpandableView.StatusChanged += StoreFeedbackOnStatusChanged;
			RatingexpressexpandableView.StatusChanged += RatingsOnStatusChanged;
			VoteExpressexpandableView.StatusChanged += VotingOnStatusChanged;
			NumberOfSalesExpressexpandableView.StatusChanged += NumberOfSalesOnStatusChanged;
			SaleDateRangeAliExpressExpandableView.StatusChanged += SaleDateRangeAliExpressOnStatusChanged;
		}

		/// <summary>
		/// Every removal must name the same method as its matching subscription in OnAppearing. A
		/// mismatch would leave a handler attached, and its arrow would rotate more than once after
		/// the next appearance.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			expandableView.StatusChanged -= OnStatusChanged;
			saledateexpandableView.StatusChanged -= SaledateOnStatusChanged;
			ListingTypeexpandableView.StatusChanged -= ListingTypeOnStatusChanged;
			ConditionexpandableView.StatusChanged -= ConditionOnStatusChanged;
			PriceexpandableView.StatusChanged -= PriceOnStatusChanged;
			FeedBackexpandableView.StatusChanged -= FeedBackOnStatusChanged;
			ExcludePhaseexpandableView.StatusChanged -= ExcludePhaseOnStatusChanged;
			ShippingTypeexpandableView.StatusChanged -= ShippingTypeOnStatusChanged;
			PriceExpressexpandableView.StatusChanged -= PriceAliExpressOnStatusChanged;
			StoreFeedbackexpressexpandableView.StatusChanged -= StoreFeedbackOnStatusChanged;
			RatingexpressexpandableView.StatusChanged -= RatingsOnStatusChanged;
			VoteExpressexpandableView.StatusChanged -= VotingOnStatusChanged;
			NumberOfSalesExpressexpandableView.StatusChanged -= NumberOfSalesOnStatusChanged;
			SaleDateRangeAliExpressExpandableView.StatusChanged -= SaleDateRangeAliExpressOnStatusChanged;
		}

		/// <summary>
		/// The async void form is required by the event signature, so nothing awaits this handler
		/// and the rotation finishes after it returns. For Expanding, degree becomes 90 and goto
		/// case jumps into the Collapsing branch, so both states share one RotateTo call. For
		/// Collapsing, degree stays 0. Any other status matches no case and leaves the arrow where
		/// it is.
		/// </summary>
		private async void OnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;


				case ExpandStatus.Collapsing:
					// RotateTo takes an absolute angle, not a step: the arrow goes from 0 to 90 on
					// expand and from 90 to 0 on collapse, over 200 milliseconds with a cubic ease
					// at both ends.
					await Locationsarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}

		/// <summary>
		/// This uses the same pattern as OnStatusChanged, with saledateexpandableView driving
		/// saledatearrow.
		/// </summary>
		private async void SaledateOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;


				case ExpandStatus.Collapsing:
					await saledatearrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}

		/// <summary>
		/// ListingTypeexpandableView drives Listingarrow, with the same 90 and 0 angles.
		/// </summary>
		private async void ListingTypeOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await Listingarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// ConditionexpandableView drives Conditionarrow.
		/// </summary>
		private async void ConditionOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await Conditionarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// PriceexpandableView drives Pricearrow.
		/// </summary>
		private async void PriceOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await Pricearrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}


		/// <summary>
		/// FeedBackexpandableView drives Feedbackarrow.
		/// </summary>
		private async void FeedBackOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await Feedbackarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// ExcludePhaseexpandableView drives ExcludePhasearrow.
		/// </summary>
		private async void ExcludePhaseOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await ExcludePhasearrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// ShippingTypeexpandableView drives ShippingTypearrow.
		/// </summary>
		private async void ShippingTypeOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;

				case ExpandStatus.Collapsing:
					await ShippingTypearrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// PriceExpressexpandableView drives priceExpressarrow. The handler name differs from the
		/// view name, so check both when renaming.
		/// </summary>
		private async void PriceAliExpressOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await priceExpressarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// StoreFeedbackexpressexpandableView drives storefeedbackarrow.
		/// </summary>
		private async void StoreFeedbackOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await storefeedbackarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// RatingexpressexpandableView drives Ratingexpressarrow.
		/// </summary>
		private async void RatingsOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await Ratingexpressarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// VoteExpressexpandableView drives Voteexpressarrow.
		/// </summary>
		private async void VotingOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await Voteexpressarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// NumberOfSalesExpressexpandableView drives NumberOfSaleexpressarrow.
		/// </summary>
		private async void NumberOfSalesOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await NumberOfSaleexpressarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
		/// <summary>
		/// SaleDateRangeAliExpressExpandableView drives SaleDateRangeExpressarrow. This is the last
		/// of the fourteen section and arrow pairs, matching the final subscription in OnAppearing.
		/// </summary>
		private async void SaleDateRangeAliExpressOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			int degree = 0;

			switch (e.Status)
			{
				case ExpandStatus.Expanding:
					degree = 90;
					goto case ExpandStatus.Collapsing;
				case ExpandStatus.Collapsing:
					await SaleDateRangeExpressarrow.RotateTo(degree, 200, Easing.CubicInOut);
					break;
			}
		}
	}
}
