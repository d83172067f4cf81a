/*
 * A ProgressBar whose bar colour is set through BarColor; setting BarColor sets the ProgressBar's
 * own ProgressColor.
 */
using Xamarin.Forms;

namespace PrideRia.Core.Controls
{
    public class ColorProgressBar : ProgressBar
    {
        public static readonly BindableProperty BarColorProperty =
            BindableProperty.Create(nameof(BarColor), typeof(Color), typeof(ColorProgressBar), Color.Default,
                                    propertyChanged: OnBarColorChanged);

        public Color BarColor
        {
            get { return (Color)GetValue(BarColorProperty); }
            set { SetValue(BarColorProperty, value); }
        }

        static void OnBarColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ColorProgressBar)bindable).ProgressColor = (Color)newValue;
        }
    }
}
