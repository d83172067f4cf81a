/*
 * A WebView type of the app's own, so that a platform project can give it a renderer; it adds
 * nothing to WebView. Pages give it an HtmlWebViewSource (the app's own HTML).
 */
using Xamarin.Forms;

namespace PrideRia.Core.Controls
{
    public class CustomHtmlWebView : WebView
    {
    }
}
