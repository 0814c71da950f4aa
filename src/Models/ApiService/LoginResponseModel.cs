/*
 * Holds a login answer: its status code, user id and message.
 */
namespace TormeVia.Models.ApiService
{
    public class LoginResponseModel
    {
        public int StatusCode { get; set; }
        public int Userid { get; set; }
        public string Message { get; set; }
    }
}
