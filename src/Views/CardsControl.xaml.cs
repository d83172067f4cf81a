/*
 * Exposes an icon path, title, description and tap command as bindable properties so a hosting
 * page can set or bind them; the control's markup binds its image, labels and tap recognizer back
 * to these properties on the control itself.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRia.Core.Views
{
    public partial class CardsControl: ContentView
    {
        public CardsControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Registered under the name ImgSource and named ImgSourceProperty, so that XAML bindings to
        /// ImgSource find this field.
        /// </summary>
        public static readonly BindableProperty ImgSourceProperty = BindableProperty.Create("ImgSource", typeof(string), typeof(CardsControl));

        public string ImgSource
        {
            get { return (string)GetValue(ImgSourceProperty); }
            set { SetValue(ImgSourceProperty, value); }
        }

        public static readonly BindableProperty SubheadTextProperty = BindableProperty.Create("SubheadText", typeof(string), typeof(CardsControl));

        public string SubheadText
        {
            get { return (string)GetValue(SubheadTextProperty); }
            set { SetValue(SubheadTextProperty, value); }
        }

        public static readonly BindableProperty DescriptionTextProperty = BindableProperty.Create("DescriptionText", typeof(string), typeof(CardsControl));

        public string DescriptionText
        {
            get { return (string)GetValue(DescriptionTextProperty); }
            set { SetValue(DescriptionTextProperty, value); }
        }

        /// <summary>
        /// No default value is given, so a tap does nothing until the hosting page supplies a
        /// command.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(CardsControl));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
    }
}
