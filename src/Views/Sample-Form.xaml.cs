/*
 * Builds a page whose country picker gets a fixed list of sample options in code once the XAML
 * layout has loaded.
 */
using PrideRia.Core.Controls;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    public partial class Form : ContentPage
    {
        public Form()
        {
            InitializeComponent();

            // Items from Samples
            PickerCountry.ItemsSource = new List<string>
            {
                "Country",
                "Option 1",
                "Option 2",
                "Option 3",
                "Option 4"
            };
            // Index 0 selects the "Country" entry, so the picker does not start empty.
            PickerCountry.SelectedIndex = 0; // Default Value
        }
    }
}
