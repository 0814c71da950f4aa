namespace TormeVia.Assets.Helpers
{
    /// <summary>
    /// The signed-in user, kept for the app's run.
    /// </summary>
    public static class Settings
    {
        public static string Email { get; set; }
        public static string Password { get; set; }
        public static int UserId { get; set; }
    }
}
