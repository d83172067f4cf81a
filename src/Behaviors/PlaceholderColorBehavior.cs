/*
 * Attached PlaceholderColor for setting an Entry's placeholder colour from a trigger Setter:
 * setting it sets the Entry's PlaceholderColor, and clearing it (the trigger no longer applies) puts
 * back Color.Default.
 */
using Xamarin.Forms;

namespace PrideRia.Core.Behaviors
{
    public static class PlaceholderColorBehavior
    {
        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.CreateAttached("PlaceholderColor", typeof(Color), typeof(PlaceholderColorBehavior), Color.Default,
                                            propertyChanged: OnPlaceholderColorChanged);

        public static Color GetPlaceholderColor(BindableObject view)
        {
            return (Color)view.GetValue(PlaceholderColorProperty);
        }

        public static void SetPlaceholderColor(BindableObject view, Color value)
        {
            view.SetValue(PlaceholderColorProperty, value);
        }

        static void OnPlaceholderColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is Entry entry)
            {
                entry.PlaceholderColor = (Color)newValue;
            }
        }
    }
}
