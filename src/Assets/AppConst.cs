namespace TormeVia.Assets
{
    public static class AppConst
    {
        /// <summary>
        /// The API's base address, a setting the host sets at start; the URLs below are relative to it.
        /// </summary>
        public static string ApiBaseUrl { get; set; }

        public const string LoginApiUrl = "api/login?email={0}&password={1}";
        public const string RegisterUserAPIURL = "api/register?firstname={0}&lastname={1}&email={2}&password={3}";
        public const string GetPaymentMethodAPIURL = "api/paymentmethods";
        public const string GetPrductSearchIndexUrl = "api/search?keywords={0}&location={1}&type={2}&condition={3}&userid={4}";
        public const string GetCompititorSearchIndexUrl = "api/competitor?competitor={0}&userid={1}";
        public const string GetSingleProductAPIURL = "api/product?itemid={0}";
    }
}
