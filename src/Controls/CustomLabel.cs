/*
 * A Label type of the app's own, so that a platform project can give it a renderer; it adds
 * nothing to Label.
 */
using Xamarin.Forms;

namespace PrideRia.Core.Controls
{
    public class CustomLabel : Label
    {
    }
}
