/*
 * Shows a full-screen page without a navigation bar, bound to a fresh InitialViewVM, and rebuilds
 * both its view model and its XAML whenever a LanguageVM sends the refresh message.
 */
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialView : SupportContentPage
    {
        public InitialView() : base("settings-initial-view", null, true)
        {
            BindingContext = new InitialViewVM();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // The view model is replaced before the XAML reloads, so the new bindings attach to
            // the fresh instance.
            MessagingCenter.Subscribe<LanguageVM>(this, MessageKeys.Refresh.ToString(), (sender) =>
            {
                BindingContext = new InitialViewVM();
                // The names of the first build stay registered on the page and would clash.
                ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                InitializeComponent();
            });
        }

        /// <summary>
        /// Clearing the selection lets the same row be tapped again; the null assignment raises
        /// this event once more, which just sets null again.
        /// </summary>
        void InitialViewListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
