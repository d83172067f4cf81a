/*
 * Attached BackgroundColor for setting a view's background from a trigger Setter: setting it sets
 * the view's BackgroundColor, and clearing it (the trigger no longer applies) puts back
 * Color.Default.
 */
using Xamarin.Forms;

namespace PrideRia.Core.Behaviors
{
    public static class BackgroundColorBehavior
    {
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(BackgroundColorBehavior), Color.Default,
                                            propertyChanged: OnBackgroundColorChanged);

        public static Color GetBackgroundColor(BindableObject view)
        {
            return (Color)view.GetValue(BackgroundColorProperty);
        }

        public static void SetBackgroundColor(BindableObject view, Color value)
        {
            view.SetValue(BackgroundColorProperty, value);
        }

        static void OnBackgroundColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                view.BackgroundColor = (Color)newValue;
            }
        }
    }
}
