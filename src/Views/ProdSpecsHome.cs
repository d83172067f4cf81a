/*
 * Builds the product-specs home page with a fresh ProdSpecsHomeVM, no navigation bar and overlay
 * containers stacked above the content. A LanguageVM refresh message rebuilds the view model and
 * XAML, then restacks the overlays.
 */
using System;

using PrideRia.Core.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProdSpecsHome : SupportContentPage
	{
		public ProdSpecsHome() : base("specs-home", null)
		{
						BindingContext = new ProdSpecsHomeVM();
			
			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();

			MessagingCenter.Subscribe<LanguageVM>(this, Helpers.MessageKeys.Refresh.ToString(), (sender) =>
			{
				BindingContext = new ProdSpecsHomeVM();
				// Clearing the name scope lets the second InitializeComponent register the same
				// x:Name elements again.
				ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
				InitializeComponent();
				contentContainer.RaiseChild(spinnerContainer);
				contentContainer.RaiseChild(alertContainer);
				contentContainer.RaiseChild(noNetworkAlertContainer);
				contentContainer.RaiseChild(databaseErrorContainer);
			});

			// Each RaiseChild moves its container to the top, so databaseErrorContainer ends up
			// frontmost.
			contentContainer.RaiseChild(spinnerContainer);
			contentContainer.RaiseChild(alertContainer);
			contentContainer.RaiseChild(noNetworkAlertContainer);
			contentContainer.RaiseChild(databaseErrorContainer);
		}

		/// <summary>
		/// Resetting SelectedItem removes the highlight a tap leaves on the row.
		/// </summary>
		void ProductSpecification_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}
	}
}
