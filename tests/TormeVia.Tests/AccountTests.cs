using Phone;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Xunit;

namespace TormeVia.Tests
{
    public class AccountTests
    {
        [Fact]
        public void StartShowsTheLoginPage()
        {
            var screen = TestPhone.Start().Screen;
            Assert.StartsWith("== Login ==", screen);
            Assert.Contains("entry \"Email\"", screen);
            Assert.Contains("entry \"Password\"", screen);
            Assert.Contains("button \"Login\"", screen);
        }

        [Fact]
        public void LoginRulesStopEmptyAndMalformedFields()
        {
            var phone = TestPhone.Start();
            // Tapping Login with both fields empty shows the inline field messages and no alert,
            // so the empty form never reaches the server's refusal alert.
            var screen = phone.Tap("button \"Login\"");
            Assert.Contains("Email is required", screen);
            Assert.Contains("Invalid password", screen);
            Assert.DoesNotContain("alert", screen);

            // A malformed email paired with a filled password swaps the messages: the email rule
            // now fails and the password message is gone.
            phone.Type("Email", "ann@");
            phone.Type("Password", "ann-pass");
            screen = phone.Tap("button \"Login\"");
            Assert.Contains("Invalid Email", screen);
            Assert.DoesNotContain("Invalid password", screen);
            Assert.DoesNotContain("alert", screen);
        }

        [Fact]
        public void KnownUserLandsOnProductResearchInTheDrawer()
        {
            var phone = TestPhone.LoggedIn();
            Assert.StartsWith("== Product research ==", phone.Screen);
            Assert.Contains("Logout", phone.Command("menu"));
        }

        /// <summary>
        /// Both cases reach the server and come back as the same "Login Error" alert, differing
        /// only in the message text.
        /// </summary>
        [Theory]
        [InlineData("bob@example.com", "bob-pass", "Your subscription is not active")]
        [InlineData("ann@example.com", "wrong", "Invalid Username or Password")]
        public void RefusedLoginShowsAnAlert(string email, string password, string message)
        {
            var phone = TestPhone.Start();
            phone.Type("Email", email);
            phone.Type("Password", password);
            var screen = phone.Tap("button \"Login\"");
            Assert.Contains($"alert \"Login Error\": {message}", screen);
            // The loading text stays on screen while the alert is open and goes only after "ok"
            // dismisses it.
            Assert.Contains("Loading....", screen);
            screen = phone.Command("ok");
            Assert.DoesNotContain("alert", screen);
            Assert.DoesNotContain("Loading....", screen);
            Assert.StartsWith("== Login ==", screen);
        }

        [Fact]
        public void OfflineLoginShowsTheConnectionErrorPopup()
        {
            var phone = TestPhone.Start();
            phone.Type("Email", "ann@example.com");
            phone.Type("Password", "ann-pass");
            // "offline" switches the shared connectivity flag off, so the Login tap shows the
            // popup on top of the login page instead of a server answer.
            phone.Command("offline");
            var screen = phone.Tap("button \"Login\"");
            Assert.Contains("popup ConnectionErrorPopup", screen);
            Assert.StartsWith("== Login ==", screen);
            // A tap outside the popup closes it, since the popup answers the background click with
            // true.
            Assert.DoesNotContain("popup", phone.Command("outside"));
        }

        [Fact]
        public void SignUpLinkShowsOnIosOnlyAndOpensRegistration()
        {
            // The same start on Android has no Sign up link.
            Assert.DoesNotContain("Sign up", TestPhone.Start("Android").Screen);
            var phone = TestPhone.Start();
            Assert.StartsWith("== Registration ==", phone.Tap("Sign up"));
            Assert.StartsWith("== Login ==", phone.Tap("button \"Back\""));
        }

        /// <summary>
        /// Opens Registration from the Sign up link, checks that an empty Register tap is stopped
        /// by validation, then fills every field and leaves the phone on that page for the caller.
        /// </summary>
        private static PhoneHost Registration(string email)
        {
            var phone = TestPhone.Start();
            phone.Tap("Sign up");
            var screen = phone.Tap("button \"Register\"");
            Assert.Contains("Invalid Firstname", screen);
            phone.Type("First name", "Cat");
            phone.Type("Last name", "Dee");
            phone.Type("Email", email);
            phone.Type("Password", "cat-pass");
            return phone;
        }

        [Fact]
        public void UnpaidRegistrationRegistersNothing()
        {
            // No purchase is set, so this Register tap stays on Registration without a toast, and
            // the later login fails because no account was made.
            var phone = Registration("unpaid@example.com");
            var screen = phone.Tap("button \"Register\"");
            Assert.StartsWith("== Registration ==", screen);
            Assert.DoesNotContain("toast", screen);

            phone = TestPhone.Start();
            phone.Type("Email", "unpaid@example.com");
            phone.Type("Password", "cat-pass");
            Assert.Contains("Invalid Username or Password", phone.Tap("button \"Login\""));
        }

        [Fact]
        public void PaidRegistrationRegistersAndOpensProductResearch()
        {
            var phone = Registration("paid@example.com");
            // Supplies the purchase that lets this Register tap go on to create the account.
            CrossInAppBilling.Current.NextPurchase = new InAppBillingPurchase();
            var screen = phone.Tap("button \"Register\"");
            Assert.StartsWith("== Product research ==", screen);
            Assert.Contains("toast: You registered successfully!", screen);

            phone = TestPhone.Start();
            phone.Type("Email", "paid@example.com");
            phone.Type("Password", "cat-pass");
            Assert.StartsWith("== Product research ==", phone.Tap("button \"Login\""));
        }

        [Fact]
        public void PaidRegistrationOfAKnownEmailGoesWrong()
        {
            var phone = Registration("ann@example.com");
            CrossInAppBilling.Current.NextPurchase = new InAppBillingPurchase();
            var screen = phone.Tap("button \"Register\"");
            Assert.StartsWith("== Registration ==", screen);
            Assert.Contains("toast: Something went wrong", screen);
        }
    }
}
