/*
 * Drives sign-up. Init attaches validation rules to the four fields. OnAppearing loads
 * subscription products through the in-app billing plugin into Subproducts. RegisterCommand runs
 * RegisterUser, which validates, buys the first loaded subscription, and only after a successful
 * purchase registers the user and makes ProductResearchPageViewModel the main view model. The
 * order matters: Validate only enforces rules once Init has run, and registration needs
 * GetSubscriptionPlans to have filled Subproducts. Failures are caught and leave the page as it
 * was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Xamarin.Forms;
using TormeVia.Assets.Validations;
using TormeVia.Services.AppServices;
using TormeVia.Services.Data;
using TormeVia.ViewModels.Base;

namespace TormeVia.ViewModels
{
    public class RegistrationPageViewModel : ViewModel
    {
        private ValidatableObject<string> _email = new ValidatableObject<string>();
        private ValidatableObject<string> _password = new ValidatableObject<string>();
        private ValidatableObject<string> _firstName = new ValidatableObject<string>();
        private ValidatableObject<string> _lastName = new ValidatableObject<string>();

        /// <summary>
        /// Starts empty and is replaced by each successful product query. RegisterUser buys its
        /// first element.
        /// </summary>
        IList<InAppBillingProduct> Subproducts = new List<InAppBillingProduct>();

        public ValidatableObject<string> Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }
        public ValidatableObject<string> Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }
        public ValidatableObject<string> FirstName
        {
            get => _firstName;
            set
            {
                _firstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }
        public ValidatableObject<string> LastName
        {
            get => _lastName;
            set
            {
                _lastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }
        public ICommand BackCommand
        {
            get
            {
                return new RelayCommandWithArgsAsync<object>(
                                                       async (arg) =>
                                                       {
                                                           // Pops this page with animation.
                                                           await Navigation.PopAsync(true);
                                                       }, this);
            }
        }

        public ICommand RegisterCommand
        {
            get
            {
                return new RelayCommandWithArgsAsync<object>(
                                                       async (arg) =>
                                                       {
                                                          // RegisterUser is async void and is not awaited, so
                                                          // this command finishes, and records success, before
                                                          // registration completes.
                                                          RegisterUser();


                                                       }, this);
            }
        }

        public RegistrationPageViewModel(INavigationService navigationService, CustomProxy customProxy, IAppUtility appUtility) : base(navigationService, customProxy, appUtility)
        {

        }


        public override void Init(object args)
        {
            base.Init(args);
            // The rules are added each time Init runs, so a second Init call would attach
            // duplicate rules.
            AddValidation();
        }


        public override void OnAppearing()
        {
            base.OnAppearing();
            GetSubscriptionPlans();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #region Inapp billing Method

        internal bool Validate()
        {
            // All four Validate calls run before the results are combined, so every field gets its
            // error state, not just the first invalid one.
            var isFirstNameNameValid = FirstName.Validate();
            var isLastNameValid = LastName.Validate();
            var isEmailValid = Email.Validate();
            var isPasswordValid = Password.Validate();
            return isFirstNameNameValid && isLastNameValid && isEmailValid && isPasswordValid;
        }

        internal void AddValidation()
        {
            try
            {
                // Rules go on the backing fields. Assigning a new ValidatableObject through a
                // property setter would drop them.
                _firstName.Validations.Add(new IsNotNullOrEmptyValidationRule<string>() { ValidationMessage = "Invalid Firstname" });
                _lastName.Validations.Add(new IsNotNullOrEmptyValidationRule<string>() { ValidationMessage = "Invalid Lastname" });
                _email.Validations.Add(new IsNotNullOrEmptyValidationRule<string>() { ValidationMessage = "Invalid Email" });
                // The email field carries two rules, a non-empty check and an email-format check,
                // and both use the same message.
                _email.Validations.Add(new EmailValidationRule<string>() { ValidationMessage = "Invalid Email" });
                _password.Validations.Add(new IsNotNullOrEmptyValidationRule<string>() { ValidationMessage = "Invalid password" });
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns true only when the billing service connects and PurchaseAsync returns a non-null
        /// purchase. Any exception yields false. The finally block disconnects on every path,
        /// including the early offline return.
        /// </summary>
        public async static Task<bool> PurchaseItem(string productId, string payload)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(ItemType.Subscription);
                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return false;
                }

                // The payload is passed through unchanged; RegisterUser passes an empty string.
                var purchase = await billing.PurchaseAsync(productId, ItemType.Subscription, payload);

                //possibility that a null came through.
                if (purchase == null)
                {
                    //did not purchase
                    return false;

                }
                else
                {
                    //purchased!
                    return true;
                }
            }
            catch (InAppBillingPurchaseException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                // This runs after the return value has been chosen, so even a successful purchase
                // disconnects before the caller resumes.
                await billing.DisconnectAsync();
            }
            return false;
        }

        #endregion

        internal async void RegisterUser()
        {
            try
            {
                // Invalid input returns without a dialog; the fields' own validation state reports
                // the errors.
                if (!Validate())
                {
                    return;
                }
                // The loading dialog is disposed when the using block exits, whether normally or
                // through an exception.
                using (UserDialogs.Instance.Loading("Loading...."))
                {
                    // With an empty Subproducts, FirstOrDefault yields null and reading ProductId
                    // throws. The outer catch then ends registration with no message.
                    var response = await PurchaseItem(Subproducts.FirstOrDefault().ProductId, "");
                    // When the purchase fails, no message is shown and the user stays on this
                    // page.
                    if (response)
                    {
                        var token = await CustomProxy.RegisterUser(FirstName.Value, LastName.Value, Email.Value, Password.Value);
                        // A non-empty token is treated as successful registration.
                        if (!string.IsNullOrEmpty(token))
                        {
                            UserDialogs.Instance.Toast("You registered successfully!");
                            Navigation.SetMainViewModel<ProductResearchPageViewModel>();
                        }
                        else
                        {
                            UserDialogs.Instance.Toast("Something went wrong");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public async void GetSubscriptionPlans()
        {
            // Subscription product identifiers to query. The iOS branch assigns the same values,
            // so both platforms ask for the same products.
            var items = new string[] { "GarrarixTrialPlan", "Garrarix Basic plan" };
            if (Device.RuntimePlatform == "iOS")
            {
                items = new string[] { "GarrarixTrialPlan", "Garrarix Basic plan" };
            }
            var billing = CrossInAppBilling.Current;
            // On an unsupported platform the method returns before the try block, so no disconnect
            // is attempted.
            if (!CrossInAppBilling.IsSupported)
                return;
            try
            {
                var connected = await billing.ConnectAsync(ItemType.Subscription);
                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return;
                }
                // The loading dialog is shown only after a successful connect and covers just the
                // product query.
                using (UserDialogs.Instance.Loading("Loading...."))
                {
                    var result = await billing.GetProductInfoAsync(ItemType.Subscription, items);
                    if (result != null)
                    {
                        // If the result is empty, First throws before Subproducts is assigned. The
                        // general catch swallows it, so Subproducts keeps its previous contents.
                        var firstProduct = result.ToList().First();
                        Subproducts = result.ToList();
                    }
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // Every listed case only breaks, so a billing error is absorbed with no message
                // and Subproducts unchanged.
                var error = string.Empty;
                switch (purchaseEx.PurchaseError)
                {
                    case PurchaseError.AppStoreUnavailable:
                        {
                            break;
                        }
                    case PurchaseError.BillingUnavailable:
                        {
                            break;
                        }
                    case PurchaseError.DeveloperError:
                        {
                            break;
                        }
                    case PurchaseError.ServiceUnavailable:
                        {
                            break;
                        }
                    case PurchaseError.ItemUnavailable:
                        {
                            break;
                        }
                    case PurchaseError.InvalidProduct:
                        {
                            break;
                        }
                    case PurchaseError.ProductRequestFailed:
                        {
                            break;
                        }
                    case PurchaseError.UserCancelled:
                        {
                            break;
                        }
                    case PurchaseError.RestoreFailed:
                        {
                            break;
                        }
                    case PurchaseError.GeneralError:
                        {
                            break;
                        }
                    case PurchaseError.PaymentInvalid:
                        {
                            break;
                        }
                    case PurchaseError.PaymentNotAllowed:
                        {
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whenever the try block was entered, including after a failed connect or any
                // caught exception.
                await billing.DisconnectAsync();
            }
        }

    }
}
