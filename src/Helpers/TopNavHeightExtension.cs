/*
 * {helpers:TopNavHeight}: the height of the top navigation bar row, from
 * HelperMethods.GetTopLevelNavHeight at the moment the page is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Helpers
{
    public class TopNavHeightExtension : IMarkupExtension<GridLength>
    {
        public GridLength ProvideValue(IServiceProvider serviceProvider)
        {
            return HelperMethods.GetTopLevelNavHeight();
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
