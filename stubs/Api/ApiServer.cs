// Stand-in for the app's web API (the real server can't be had here). It serves the six routes
// AppConst names and computes every answer from the request and data.json beside it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public class User
    {
        public int Userid { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public bool Active { get; set; }
    }

    public class Listing
    {
        public string ItemID { get; set; }
        public string SellerName { get; set; }
        public string Title { get; set; }
        public string Images { get; set; }
        public decimal Price { get; set; }
        public string Location { get; set; }
        public string ListingType { get; set; }
        public string Condition { get; set; }
        public int FeedBackScore { get; set; }
        /// <summary>Quantity sold, by how many days ago.</summary>
        public Dictionary<int, int> Sales { get; set; }

        public int SoldWithin(int days) => Sales.Where(s => s.Key <= days).Sum(s => s.Value);
    }

    public class Data
    {
        public bool PaymentMethods { get; set; }
        public List<User> Users { get; set; }
        public List<Listing> Listings { get; set; }
    }

    public static class ApiServer
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null };

        public static WebApplication Create(params string[] args)
        {
            var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            var app = WebApplication.CreateBuilder(args).Build();

            app.MapGet("/api/login", (string email, string password) =>
            {
                var user = data.Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase) && u.Password == password);
                if (user == null)
                    return Results.Json(new { StatusCode = 401, Userid = 0, Message = "Invalid email or password" }, Json, statusCode: 401);
                if (!user.Active)
                    return Results.Json(new { StatusCode = 701, Userid = 0, Message = "Your subscription is not active" }, Json);
                return Results.Json(new { StatusCode = 200, user.Userid, Message = "OK" }, Json);
            });

            app.MapGet("/api/register", (string firstname, string lastname, string email, string password) =>
            {
                if (new[] { firstname, lastname, email, password }.Any(string.IsNullOrWhiteSpace) ||
                    data.Users.Any(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                    return Results.BadRequest();
                lock (data)
                    data.Users.Add(new User { Userid = data.Users.Max(u => u.Userid) + 1, FirstName = firstname, LastName = lastname, Email = email, Password = password, Active = true });
                return Results.Json(Guid.NewGuid().ToString("N"), Json);
            });

            app.MapGet("/api/paymentmethods", () => Results.Json(data.PaymentMethods, Json));

            app.MapGet("/api/search", (string keywords, string location, string type, string condition, int userid,
                decimal? min, decimal? max, string negative, int? minFeedback, int? maxFeedback) =>
            {
                if (!data.Users.Any(u => u.Userid == userid))
                    return Results.StatusCode(403);
                var words = (keywords ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var found = data.Listings.Where(l =>
                    words.All(w => l.Title.Contains(w, StringComparison.OrdinalIgnoreCase)) &&
                    (location == "Worldwide" || l.Location == location) &&
                    (type == "all" || l.ListingType == type) &&
                    l.Condition == condition &&
                    (min == null || l.Price >= min) && (max == null || l.Price <= max) &&
                    (string.IsNullOrEmpty(negative) || !l.Title.Contains(negative, StringComparison.OrdinalIgnoreCase)) &&
                    (minFeedback == null || l.FeedBackScore >= minFeedback) && (maxFeedback == null || l.FeedBackScore <= maxFeedback)).ToList();
                var perDate = found.SelectMany(l => l.Sales).Where(s => s.Key <= 30).GroupBy(s => s.Key).OrderByDescending(g => g.Key)
                    .Select(g => new { Date = DateTime.Today.AddDays(-g.Key).ToString("yyyy-MM-dd"), QuantityPurchased = g.Sum(s => s.Value) });
                return Results.Json(new { SellerInfo = found.Select(l => Describe(l, 30)), LineGraph = perDate }, Json);
            });

            app.MapGet("/api/competitor", (string competitor, int userid, int? drange) =>
            {
                if (!data.Users.Any(u => u.Userid == userid))
                    return Results.StatusCode(403);
                var days = drange ?? 30;
                var listings = data.Listings.Where(l => string.Equals(l.SellerName, competitor, StringComparison.OrdinalIgnoreCase) && l.SoldWithin(days) > 0);
                return Results.Json(new { data = listings.Select(l => Describe(l, days)) }, Json);
            });

            app.MapGet("/api/product", (string itemid) =>
                Results.Json(data.Listings.Where(l => l.ItemID == itemid).Select(l => Describe(l, 30)), Json));

            return app;
        }

        private static object Describe(Listing l, int days) => new
        {
            l.ItemID,
            l.Title,
            l.Images,
            CurrentPrice = l.Price.ToString("0.00", CultureInfo.InvariantCulture),
            Sales = l.SoldWithin(days).ToString(CultureInfo.InvariantCulture),
            l.Location,
            l.SellerName,
            FeedBackScore = l.FeedBackScore.ToString(CultureInfo.InvariantCulture)
        };
    }
}
