/*
 * Covers the Competitor Research page, which is reached from the Product research page through the
 * drawer. It checks drawer navigation, the sale-window popup feeding the search, the empty result,
 * and listing taps. The seller names gadgetworld, britbargains and nobody select the server's
 * listings.
 */
using Xunit;

namespace TormeVia.Tests
{
    public class CompetitorResearchTests
    {
        /// <summary>
        /// Logs in, then opens the drawer and picks Competitor Research, asserting the new page
        /// before handing the phone over.
        /// </summary>
        private static Phone.PhoneHost CompetitorResearch()
        {
            var phone = TestPhone.LoggedIn();
            phone.Command("menu");
            Assert.StartsWith("== Competitor Research ==", phone.Tap("Competitor Research"));
            return phone;
        }

        [Fact]
        public void DrawerItemsNavigate()
        {
            var phone = CompetitorResearch();
            // Picking a drawer item closes the drawer.
            Assert.DoesNotContain("drawer", phone.Screen);
            phone.Command("menu");
            Assert.StartsWith("== Product research ==", phone.Tap("Product Research"));
            phone.Command("menu");
            Assert.StartsWith("== Login ==", phone.Tap("Logout"));
        }

        [Fact]
        public void SaleWindowChosenInThePopupReachesTheSearch()
        {
            var phone = CompetitorResearch();
            phone.Type("Seller name", "gadgetworld");
            // The toolbar button opens the sale-window popup with 30 Days checked.
            Assert.Contains("image checked | 30 Days", phone.Tap("toolbar \"Sale date\""));
            Assert.Contains("image checked | 7 Days", phone.Tap("| 7 Days"));
            var screen = phone.Command("outside");
            Assert.DoesNotContain("popup", screen);
            Assert.Contains("Sale date range: 7 Days", screen);
            screen = phone.Tap("button \"Search\"");
            // With the 7-day window these sales counts are 5 and 1, lower than the 14 and 6 shown
            // for the same listings after Scan seller.
            Assert.Contains("Wireless bluetooth earbuds | Price: 19.99 | Sales: 5", screen);
            Assert.Contains("Bluetooth speaker waterproof | Price: 34.50 | Sales: 1", screen);
        }

        [Fact]
        public void SearchWithNoListingsShowsTheEmptyMessage()
        {
            var phone = CompetitorResearch();
            phone.Type("Seller name", "nobody");
            Assert.Contains("No listings found", phone.Tap("button \"Search\""));
        }

        [Fact]
        public void ListingTapOpensProductInformationWithoutScan()
        {
            var phone = CompetitorResearch();
            phone.Type("Seller name", "britbargains");
            phone.Tap("button \"Search\"");
            var screen = phone.Tap("Used bluetooth earbuds case");
            Assert.StartsWith("== Product Information ==", screen);
            Assert.Contains("8.75", screen);
            // Opened from a competitor listing, the product page has no Scan seller link.
            Assert.DoesNotContain("Scan seller", screen);
        }
    }
}
