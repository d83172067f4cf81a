/*
 * Keeps an Editor's text at most MaxLength characters: any change that makes it longer is cut back
 * to the first MaxLength characters.
 */
using Xamarin.Forms;

namespace PrideRia.Core.Behaviors
{
    public class EditorLengthValidatorBehavior : Behavior<Editor>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Editor bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var editor = (Editor)sender;
            if (e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
            {
                editor.Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }
    }
}
