/*
 * Keeps an Entry's text at most MaxLength characters: any change that makes it longer is cut back
 * to the first MaxLength characters.
 */
using Xamarin.Forms;

namespace PrideRia.Core.Behaviors
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
            {
                entry.Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }
    }
}
