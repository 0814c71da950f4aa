/*
 * Adds nothing to Entry, so it behaves exactly as one.
 */
using Xamarin.Forms;

namespace TormeVia.Assets.Controls
{
    public class CustomEntry : Entry
    {
    }
}
