/*
 * Code-behind for the queue page. It binds a fresh view model, hides the navigation bar, loads the
 * layout and raises the error dialog above the list. Every appearance after the first repeats this
 * setup, so the page is rebuilt each time it is shown again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Converters;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProdSpecsCompareProductsQueue : SupportContentPage
	{
		public ProdSpecsCompareProductsQueue() : base("specs-queue", null, true)
		{
            BindingContext = new ProdSpecsCompareProductsQueueVM();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            //Make sure alert is above all else
			contentContainer.RaiseChild(alertContainer);

		}

        /// <summary>
        /// Skips the rebuild on first appearance, because the constructor has just done it.
        /// </summary>
        bool _firstLoad = true;

		protected override void OnAppearing()
		{
            if (_firstLoad)
            {
                _firstLoad = false;
            }
            else
            {
                BindingContext = new ProdSpecsCompareProductsQueueVM();
                NavigationPage.SetHasNavigationBar(this, false);
                ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                InitializeComponent();

                //Make sure alert is above all else
                contentContainer.RaiseChild(alertContainer);
            }
            base.OnAppearing();
		}

		/// <summary>
		/// Clearing the selection keeps a tapped row from staying highlighted. The cells' gesture
		/// commands handle the taps.
		/// </summary>
		private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}
	}
}
