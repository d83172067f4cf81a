/*
 * Backs a header view whose markup binds its image to ImgSource and its label to Text, so pages
 * set both strings and the view redraws itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconHeader : ContentView
    {       
        public IconHeader()
        {
            InitializeComponent();
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string ImgSource
        {
            get { return (string)GetValue(ImgSourceProperty); }
            set { SetValue(ImgSourceProperty, value); }
        }

        /// <summary>
        /// TwoWay by default, so a page binding here also receives values set from the view; starts
        /// null.
        /// </summary>
        public static readonly BindableProperty TextProperty =
      BindableProperty.Create("Text", typeof(string), typeof(IconHeader), default(string), BindingMode.TwoWay);
        /// <summary>
        /// Registered as "ImgSource" to match the markup's binding path.
        /// </summary>
        public static readonly BindableProperty ImgSourceProperty =
     BindableProperty.Create("ImgSource", typeof(string), typeof(IconHeader), default(string), BindingMode.TwoWay);
    }
}
