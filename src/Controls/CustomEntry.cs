/*
 * A Entry type of the app's own, so that a platform project can give it a renderer; it adds
 * nothing to Entry.
 */
using Xamarin.Forms;

namespace PrideRia.Core.Controls
{
    public class CustomEntry : Entry
    {
    }
}
