/*
 * A loading overlay: a pale background over the page with the app's SpinnerControl in the middle.
 * Pages show and hide it through IsVisible.
 */
using Xamarin.Forms;

namespace PrideRia.Core.Views
{
    public class AnimationSpinnerControl : ContentView
    {
        public AnimationSpinnerControl()
        {
            var background = new BoxView { Color = Color.FromHex("#B3FFFFFF") };
            AbsoluteLayout.SetLayoutFlags(background, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(background, new Rectangle(0, 0, 1, 1));

            var spinner = new SpinnerControl();
            AbsoluteLayout.SetLayoutFlags(spinner, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(spinner, new Rectangle(0.5, 0.5, 48, 49));

            Content = new AbsoluteLayout { Children = { background, spinner } };
        }
    }
}
