// Stand-in for Sharpnado.Presentation.Forms' UnderlinedTabItem: a ContentView with the bindable properties that
// the TabStyle in src/Views/GetStarted.xaml sets (Padding comes from the base).
using Xamarin.Forms;

namespace Sharpnado.Presentation.Forms.CustomViews.Tabs
{
    /// <summary>
    /// The stub only stores these values and draws nothing from them, unlike the library's tab
    /// item, which shows its label and an underline in the selected color.
    /// </summary>
    public class UnderlinedTabItem : ContentView
    {
        public static readonly BindableProperty SelectedTabColorProperty =
            BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(UnderlinedTabItem), Color.Default);

        public static readonly BindableProperty UnselectedLabelColorProperty =
            BindableProperty.Create(nameof(UnselectedLabelColor), typeof(Color), typeof(UnderlinedTabItem), Color.Default);

        public static readonly BindableProperty UnderlineAllTabProperty =
            BindableProperty.Create(nameof(UnderlineAllTab), typeof(bool), typeof(UnderlinedTabItem), false);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(UnderlinedTabItem), null);

        public Color SelectedTabColor
        {
            get { return (Color)GetValue(SelectedTabColorProperty); }
            set { SetValue(SelectedTabColorProperty, value); }
        }

        public Color UnselectedLabelColor
        {
            get { return (Color)GetValue(UnselectedLabelColorProperty); }
            set { SetValue(UnselectedLabelColorProperty, value); }
        }

        public bool UnderlineAllTab
        {
            get { return (bool)GetValue(UnderlineAllTabProperty); }
            set { SetValue(UnderlineAllTabProperty, value); }
        }

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }
    }
}
