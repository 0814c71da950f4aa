/*
 * Wraps calls to a remote API. Most methods fill a URL template from AppConst with their
 * arguments, and every method sends a GET through ProxyBase<T>.Get with both flags false and
 * returns the deserialized reply. Every method catches all exceptions and returns null, or false
 * for the payment check, so callers cannot tell a network failure from an empty reply. The methods
 * share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using TormeVia.Assets;
using TormeVia.Models;
using TormeVia.Models.ApiService;

namespace TormeVia.Services.Data
{
    public class CustomProxy
    {
        public async Task<LoginResponseModel> UserLogin(string email, string password)
        {
            try
            {
                // Email and password are URL-encoded because they travel in the query string,
                // where characters like & or + would otherwise split or change the parameters.
                var response = await ProxyBase<LoginResponseModel>.Get(string.Format(AppConst.LoginApiUrl, HttpUtility.UrlEncode(email), HttpUtility.UrlEncode(password)), false, false);

                if (response != null)
                {
                    return response;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public async Task<ProductSearchModel> Searching(string keywords, string location, string type, string condition, string userid, string min = "", string max = "", string negative = "", string minFeedback = "", string maxFeedback = "")
        {
            try
            {
                // Only keywords is encoded here; location, type, condition and userid go in as
                // given, so they must already be query-safe. The optional filters are appended as
                // &name=value pairs, which relies on the template already holding a '?'.
                string url = string.Format(AppConst.GetPrductSearchIndexUrl, HttpUtility.UrlEncode(keywords), location, type, condition, userid);
                // Null or empty filters are skipped entirely; for example, min "10" with every
                // other filter empty adds just "&min=10".
                if (!string.IsNullOrEmpty(min))
                {
                    url += "&min=" + HttpUtility.UrlEncode(min);
                }
                if (!string.IsNullOrEmpty(max))
                {
                    url += "&max=" + HttpUtility.UrlEncode(max);
                }
                if (!string.IsNullOrEmpty(negative))
                {
                    url += "&negative=" + HttpUtility.UrlEncode(negative);
                }

                if (!string.IsNullOrEmpty(minFeedback))
                {
                    url += "&minFeedback=" + HttpUtility.UrlEncode(minFeedback);
                }
                if (!string.IsNullOrEmpty(maxFeedback))
                {
                    url += "&maxFeedback=" + HttpUtility.UrlEncode(maxFeedback);
                }
                var response = await ProxyBase<ProductSearchModel>.Get(url, false, false);

                if (response != null)
                {
                    return response;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public async Task<CompetitorSearchModel> CompetitorSearching(string competitor, string userid, string range = "")
        {
            try
            {
                string url = string.Format(AppConst.GetCompititorSearchIndexUrl, HttpUtility.UrlEncode(competitor), userid);

                if (!string.IsNullOrEmpty(range))
                {
                    // Unlike the competitor name, range is appended without encoding, so it must
                    // contain no reserved query characters.
                    url += "&drange=" + range;
                }
                var response = await ProxyBase<CompetitorSearchModel>.Get(url, false, false);

                if (response != null)
                {
                    return response;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public async Task<bool> GetPaymentMethods()
        {
            try
            {
                var response = await ProxyBase<object>.Get(AppConst.GetPaymentMethodAPIURL, false, false);
                // The reply is read as object and compared as lower-cased text, so a JSON true or
                // the string "True" both count; any other value, null or an exception gives false.
                if (response != null && response.ToString().ToLower() == "true")
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public async Task<string> RegisterUser(string firstname, string lastname, string email, string password)
        {
            try
            {
                var response = await ProxyBase<object>.Get(string.Format(AppConst.RegisterUserAPIURL, HttpUtility.UrlEncode(firstname), HttpUtility.UrlEncode(lastname), HttpUtility.UrlEncode(email), HttpUtility.UrlEncode(password)), false, false);
                if (response != null)
                {
                    // Returns the reply's text form rather than a typed model; null means the call
                    // failed or returned nothing.
                    return response.ToString();
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public async Task<CompetitorData> GetProductDetails(string itemId)
        {
            try
            {
                var response = await ProxyBase<IList<CompetitorData>>.Get(string.Format(AppConst.GetSingleProductAPIURL, itemId), false, false);
                // The endpoint answers with a list; only its first element is used, and an empty
                // or null list gives null.
                if (response != null && response.Count > 0)
                {
                    return response.FirstOrDefault();
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
