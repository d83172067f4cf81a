/*
 * Binds a view model built from the chosen products, hides the navigation bar and lifts the error
 * overlay above the specifications list.
 */
using PrideRia.Core.Models;
using PrideRia.Core.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdSpecsCompareProducts : SupportContentPage
    {
        public ProdSpecsCompareProducts (List<Product> compareList) : base("specs-compare", string.Format("compare count: {0}", compareList.Count), true)
        {
            BindingContext = new ProdSpecsCompareProductsVM(compareList);

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

			// Both children fill the same layout, so raising the alert draws it over the list.
			contentContainer.RaiseChild(alertContainer);
		}

		/// <summary>
		/// Clearing the selection stops tapped rows from staying highlighted.
		/// </summary>
		private void CompareSpecificationsListView_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}
	}
}
