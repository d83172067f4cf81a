/*
 * Wraps a Button styled by the shared basicButton resource. Its caption is bound through an
 * x:Reference to this control's Text, so callers set Text instead of reaching the inner button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Button : ContentView
    {
        public Button()
        {
            InitializeComponent();
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }
        /// <summary>
        /// The null default leaves the caption blank until Text is set.
        /// </summary>
        public static readonly BindableProperty TextProperty =
BindableProperty.Create(propertyName: "Text",
                          returnType: typeof(string),
                          declaringType: typeof(Button),
                          defaultValue: null);
    }


}
