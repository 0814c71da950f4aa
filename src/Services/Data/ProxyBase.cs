using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TormeVia.Assets;

namespace TormeVia.Services.Data
{
    public static class ProxyBase<T>
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// GETs the url, relative to the API base address, and reads the JSON answer into T; a failed
        /// request throws. No caller sets either flag, and none is acted on.
        /// </summary>
        public static async Task<T> Get(string url, bool authorize, bool cache)
        {
            var response = await Client.GetAsync(new Uri(new Uri(AppConst.ApiBaseUrl), url));
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
    }
}
