/*
 * Navigation the product lists share: ProductDetailsPage opens a product's details page (its
 * specifications, ordering and compatible products) on the current navigation stack.
 */
using System.Threading.Tasks;
using PrideRia.Core.Models;
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.Helpers
{
    public static class Commands
    {
        public static async Task ProductDetailsPage(SeriesProduct product)
        {
            if (product == null)
            {
                return;
            }

            await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsDetailsHome(product, product.TopLevelCategory));
        }
    }
}
