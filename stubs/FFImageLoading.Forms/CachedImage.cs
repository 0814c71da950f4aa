// Stand-in for the Xamarin.FFImageLoading.Forms package (not served here): an Image that keeps
// the placeholders it is given and loads nothing itself.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public ImageSource ErrorPlaceholder { get; set; }
        public ImageSource LoadingPlaceholder { get; set; }
    }
}
