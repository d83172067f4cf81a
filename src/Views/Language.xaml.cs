/*
 * Builds the language picker: binds a new LanguageVM, hides the native navigation bar, hands the
 * XAML grid and padded list container to the base page, and lifts the spinner above the list.
 */
using System.Collections.Generic;
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePage : SupportContentPage
    {
        LanguageVM _viewModel;
        public LanguagePage() : base("settings-language", null)
        {
            _viewModel = new LanguageVM();

            BindingContext = _viewModel;

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // These named elements exist only after InitializeComponent has run.
            baseGrid = grid;
            basePaddableContent = new List<Layout>() { paddableContent };
            hasBottomNav = false;
            // The list is declared after the spinner, so without this it would draw over it.
            contentContainer.RaiseChild(spinnerContainer);
        }

        /// <summary>
        /// Clears the row highlight, since each row's tap command makes the actual choice.
        /// </summary>
        private void LanguageListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        protected override void OnAppearing()

        {
            base.OnAppearing();
            _viewModel.OnAppearing();
            
            
        }
    }
}
