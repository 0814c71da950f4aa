/*
 * Drives the login screen: email and password are validatable fields whose rules are attached in
 * Init, and a login attempt goes ahead only after the connectivity check and both validations
 * pass. A successful reply stores the credentials and the returned user id in Settings and makes
 * the product research page the main view model. Otherwise an alert shows the server's message for
 * status 701, or a generic message. On appearing, sign-up stays hidden on Android, and elsewhere
 * it is shown only when the payment-methods call returns true.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;
using TormeVia.Assets.Helpers;
using TormeVia.Assets.Validations;
using TormeVia.Models;
using TormeVia.Models.ApiService;
using TormeVia.Services.Data;
using TormeVia.Services.AppServices;
using TormeVia.ViewModels.Base;

namespace TormeVia.ViewModels
{
    public class LoginPageViewModel : ViewModel
    {
        #region Private Members

        private INavigationService _navigationService { get; }

        private CustomProxy _customProxy { get; }

        private IAppUtility _utilityService { get; }

        #endregion

        #region Public Properties

        /// <summary>
        /// Validate checks this value against the rules that AddLoginValidation attaches to this
        /// instance during Init.
        /// </summary>
        private ValidatableObject<string> _email = new ValidatableObject<string>();

        public ValidatableObject<string> Email
        {
            get => _email;
            set
            {
                // Rules are attached to the instance held at Init time, so an instance assigned
                // later carries only the rules it already has.
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        private ValidatableObject<string> _password = new ValidatableObject<string>();

        public ValidatableObject<string> Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        private bool _loginFailed;

        public bool LoginFailed
        {
            get => _loginFailed;
            // Reset to false at the start of each login attempt that passes validation.
            set => SetProperty(ref _loginFailed, value);
        }

        private bool _showRegistration;

        public bool ShowRegistration
        {
            get => _showRegistration;
            // Starts false, so registration stays hidden until BindData decides otherwise.
            set => SetProperty(ref _showRegistration, value);
        }

        /// <summary>
        /// The lambda starts Login without awaiting it; Login does its own awaiting, shows its own
        /// dialogs and shows its own alerts.
        /// </summary>
        public ICommand LoginCommand => new RelayCommandWithArgsAsync<object>(async (arg) => { Login(); }, this);

        /// <summary>
        /// Pushes the registration page through the base class's Navigation.
        /// </summary>
        public ICommand SignupCommand => new RelayCommandWithArgsAsync<object>(async (arg) => { await Navigation.NavigateToAsync<RegistrationPageViewModel>(); }, this);

        #endregion

        #region Constructors

        public LoginPageViewModel(INavigationService navigationService, CustomProxy customProxy, IAppUtility appUtility) : base(navigationService, customProxy, appUtility)
        {
            // Kept locally so that Login can call SetMainViewModel; the base constructor also
            // receives both.
            _customProxy = customProxy;
            _navigationService = navigationService;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inits the specified view model arguments.
        /// </summary>
        /// <param name="args">The view model arguments.</param>
        public override void Init(object args)
        {
            base.Init(args);
            // Each Init call appends another copy of the three rules to the same field objects.
            AddLoginValidation();
        }

        /// <summary>
        /// Viewmodel load logic here
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            BindData();
        }

        /// <summary>
        /// View model Disappearing logic here
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        internal void AddLoginValidation()
        {
            try
            {
                _email.Validations.Add(new IsNotNullOrEmptyValidationRule<string>
                {
                    ValidationMessage = "Email is required"
                });
                // The not-empty rule comes first, so an empty email gets "Email is required"
                // before the format check runs.
                _email.Validations.Add(new EmailValidationRule<string>
                {
                    ValidationMessage = "Invalid Email"
                });
                _password.Validations.Add(new IsNotNullOrEmptyValidationRule<string>
                {
                    ValidationMessage = "Invalid password"
                });
            }
            catch (Exception)
            {
            }
        }

        public async void BindData()
        {
            try
            {
                // Android returns before any network call, so registration stays hidden there.
                if (Device.RuntimePlatform == "Android")
                {
                    ShowRegistration = false;
                    return;
                }

                // The loading dialog is disposed when the using block ends, including when the
                // call throws.
                using (UserDialogs.Instance.Loading("Loading...."))
                {
                    var paymentMethodsResult = await CustomProxy.GetPaymentMethods();
                    // A false result, or an exception, leaves ShowRegistration at its earlier
                    // value.
                    if (paymentMethodsResult)
                    {
                        ShowRegistration = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        internal async void Login()
        {
            // With no connection the attempt ends here, before validation or any dialog.
            bool isConnection = await HandleInternetConnection();
            if (isConnection == false)
            {
                return;
            }
            if (!Validate())
            {
                return;
            }
            LoginFailed = false;

            using (UserDialogs.Instance.Loading("Loading...."))
            {
                LoginResponseModel result = await CustomProxy.UserLogin(Email.Value, Password.Value);

                // All three conditions are required; for example status 200 with Userid 0 falls
                // through to the generic alert.
                if (result != null && result.StatusCode == 200 && result.Userid > 0)
                {
                    Settings.Email = Email.Value;
                    Settings.Password = Password.Value;
                    Settings.UserId = result.Userid;
                    // Replaces the main view model rather than pushing a page.
                    _navigationService.SetMainViewModel<ProductResearchPageViewModel>();
                }
                else if (result != null && result.StatusCode == 701)
                {
                    // Status 701 is the only case that shows the server's own message text.
                    await Application.Current.MainPage.DisplayAlert("Login Error", result.Message, "ok");
                }
                else
                    await Application.Current.MainPage.DisplayAlert("Login Error", "Invalid Username or Password", "ok");

            }

        }
        internal bool Validate()
        {
            // Both fields are validated in separate statements, not with a short-circuiting &&, so
            // the password's errors refresh even when the email fails.
            bool isValidEmail = Email.Validate();
            bool isValidPassword = Password.Validate();

            return (isValidEmail && isValidPassword);
        }

        #endregion
    }
}
