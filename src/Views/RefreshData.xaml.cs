/*
 * Code-behind for the refresh-data page: it creates the view model, binds it as the page's context
 * and hides the native navigation bar. It then passes layout pieces to the base page and forwards
 * each appearance to the view model.
 */
using System.Collections.Generic;
using PrideRia.Core.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{   
    public partial class RefreshData : SupportContentPage
    {
        ViewModels.RefreshDataVM _viewModel;
        public RefreshData() : base("settings-refresh-data", null)
        {
            _viewModel = new ViewModels.RefreshDataVM();
            BindingContext = _viewModel;
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // The named elements grid and paddableContent are set only by InitializeComponent, so
            // these assignments must come after it.
            baseGrid = grid;
            basePaddableContent = new List<Xamarin.Forms.Layout>() { paddableContent };
            hasBottomNav = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnAppearing();
        }	
    }
}
