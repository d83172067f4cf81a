/*
 * A WebView type of the app's own, so that a platform project can give it a renderer; it adds
 * nothing to WebView. Pages give it a web address (the sign-in page).
 */
using Xamarin.Forms;

namespace PrideRia.Core.Controls
{
    public class CustomWebView : WebView
    {
    }
}
