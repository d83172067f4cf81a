/*
 * Code-behind for a page whose entire layout comes from its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewUpdate : ContentPage {
        public NewUpdate() {
            InitializeComponent();
        }
    }
}
