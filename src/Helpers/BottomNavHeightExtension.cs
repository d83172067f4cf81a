/*
 * {helpers:BottomNavHeight}: the height of the bottom navigation bar row, from
 * HelperMethods.GetBottomLevelNavHeight at the moment the page is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Helpers
{
    public class BottomNavHeightExtension : IMarkupExtension<GridLength>
    {
        public GridLength ProvideValue(IServiceProvider serviceProvider)
        {
            return HelperMethods.GetBottomLevelNavHeight();
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
