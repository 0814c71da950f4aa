// Stand-in for the Xam.Plugin.Connectivity package (not served here): a device whose network is
// on unless the phone stand-in switches it off.
namespace Plugin.Connectivity
{
    public class Connectivity
    {
        public bool IsConnected { get; set; } = true;
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}
