/*
 * Exercises the Product research page: its collapsible filter sections, the advanced filters, the
 * search that opens a seller dashboard, and the Store popup. Every test logs in as ann first. Text
 * is matched against screen lines, where a section header reads "name | image arrow" and each
 * option row reads "image checked | label" or "image unchecked | label".
 */
using Xunit;

namespace TormeVia.Tests
{
    public class ProductResearchTests
    {
        [Fact]
        public void SectionOpensAndClosesAndTurnsItsArrow()
        {
            var phone = TestPhone.LoggedIn();
            var screen = phone.Tap("Sale date range");
            // An open section turns its arrow by 90 and lists its options, with the first option
            // checked.
            Assert.Contains("Sale date range | image arrow (turned 90)", screen);
            Assert.Contains("image checked | 30 Days", screen);
            screen = phone.Tap("Sale date range");
            // The "\n" makes sure a closed header's arrow line has no "(turned 90)" suffix.
            Assert.Contains("Sale date range | image arrow\n", screen);
            Assert.DoesNotContain("30 Days", screen);
        }

        [Theory]
        [InlineData("Shipping location", "All Locations", "Canada")]
        [InlineData("Sale date range", "30 Days", "21 Days")]
        [InlineData("Listing type", "All Listing", "Auction")]
        [InlineData("Condition", "Brand New", "Used")]
        [InlineData("Shipping type", "All", "ePacket")]
        [InlineData("AliExpress sale date range", "6 Months", "7 Days")]
        public void RowTapChecksOnlyThatRow(string section, string first, string chosen)
        {
            var phone = TestPhone.LoggedIn();
            // The trailing "\n" pins the whole label, so that "All" in the Shipping type case
            // cannot match a line ending "All Locations".
            Assert.Contains("image checked | " + first + "\n", phone.Tap(section));
            // The "| " prefix taps the option row and not a header or entry with the same text.
            var screen = phone.Tap("| " + chosen);
            Assert.Contains("image checked | " + chosen + "\n", screen);
            Assert.Contains("image unchecked | " + first + "\n", screen);
        }

        [Fact]
        public void AdvancedFiltersToggleAndClear()
        {
            var phone = TestPhone.LoggedIn();
            Assert.DoesNotContain("Excluded phrase", phone.Screen);
            phone.Tap("Advanced filters");
            // "Price |" opens the Price section header inside the advanced filters.
            phone.Tap("Price |");
            var screen = phone.Type("Minimum Price", "10");
            Assert.Contains("entry \"Minimum Price\": 10", screen);
            Assert.DoesNotContain("Excluded phrase", phone.Tap("Advanced filters"));
            // Reopening the advanced filters shows Minimum Price empty again, so closing them
            // cleared the 10 typed before.
            Assert.Contains("entry \"Minimum Price\": \n", phone.Tap("Advanced filters"));
        }

        [Fact]
        public void SearchWithFiltersOpensTheDashboard()
        {
            var phone = TestPhone.LoggedIn();
            phone.Type("Search products", "bluetooth earbuds");
            var screen = phone.Tap("button \"Search\"");
            Assert.Contains("gadgetworld | Wireless bluetooth earbuds | Sales: 14", screen);
            Assert.Contains("britbargains | Wireless bluetooth earbuds sport | Sales: 9", screen);
            Assert.Contains("mapleparts | Wireless bluetooth earbuds pro | Sales: 3", screen);
            Assert.Contains("chart: ", screen);
            // The chart needs at least one point whose label has three two-digit parts and whose
            // value is 9.
            Assert.Matches(@"\d\d/\d\d/\d\d=9", screen);

            phone.Command("back");
            phone.Tap("Shipping location");
            // With United Kingdom as the shipping location only britbargains is left, yet the
            // result is not empty.
            phone.Tap("| United Kingdom");
            screen = phone.Tap("button \"Search\"");
            Assert.Contains("britbargains", screen);
            Assert.DoesNotContain("gadgetworld", screen);
            Assert.DoesNotContain("No sellers found", screen);

            phone.Command("back");
            // The expected result keeps "&" as one more word: "Earbuds & charging case" holds
            // earbuds, & and case, while "earbuds sport" lacks case and is dropped.
            phone.Type("Search products", "earbuds & case");
            screen = phone.Tap("button \"Search\"");
            Assert.Contains("britbargains | Earbuds & charging case", screen);
            Assert.DoesNotContain("earbuds sport", screen);
        }

        [Fact]
        public void AdvancedBoundsNarrowTheSearch()
        {
            var phone = TestPhone.LoggedIn();
            phone.Type("Search products", "bluetooth");
            phone.Tap("Advanced filters");
            phone.Tap("Price |");
            phone.Type("Minimum Price", "20");
            phone.Tap("Excluded phrase");
            phone.Type("e.g. iphone4", "sport");
            // A minimum of 20 drops the 19.99 earbuds, and the excluded phrase "sport" drops the
            // sport listing.
            var screen = phone.Tap("button \"Search\"");
            Assert.Contains("Bluetooth speaker waterproof", screen);
            Assert.Contains("Wireless bluetooth earbuds pro", screen);
            Assert.DoesNotContain("earbuds sport", screen);
            // The bars around the title keep this check from matching "Wireless bluetooth earbuds
            // pro".
            Assert.DoesNotContain("| Wireless bluetooth earbuds |", screen);

            phone.Command("back");
            // "back" keeps the filters, so only the minimum is raised, and 100 leaves no seller.
            phone.Type("Minimum Price", "100");
            Assert.Contains("No sellers found", phone.Tap("button \"Search\""));
        }

        [Fact]
        public void StorePopupKeepsTheEbayView()
        {
            var phone = TestPhone.LoggedIn();
            // The Store toolbar button opens a popup, and picking the eBay logo closes it and
            // stays on Product research.
            var screen = phone.Tap("toolbar \"Store\"");
            Assert.Contains("popup ToolbarPopup", screen);
            screen = phone.Tap("image ebaylogo");
            Assert.DoesNotContain("popup", screen);
            Assert.StartsWith("== Product research ==", screen);
        }

        [Fact]
        public void SellerTapOpensProductInformationAndScanSellerOpensCompetitorDashboard()
        {
            var phone = TestPhone.LoggedIn();
            phone.Type("Search products", "bluetooth");
            phone.Tap("button \"Search\"");
            var screen = phone.Tap("Bluetooth speaker waterproof");
            Assert.StartsWith("== Product Information ==", screen);
            Assert.Contains("34.50", screen);
            Assert.Contains("gadgetworld", screen);
            // Scan seller opens Competitor Research for the product's seller, gadgetworld, with
            // its listings already searched.
            screen = phone.Tap("Scan seller");
            Assert.StartsWith("== Competitor Research ==", screen);
            Assert.Contains("Wireless bluetooth earbuds | Price: 19.99 | Sales: 14", screen);
            Assert.Contains("Bluetooth speaker waterproof | Price: 34.50 | Sales: 6", screen);
        }
    }
}
