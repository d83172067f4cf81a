/*
 * Sets up the compare page the same way as the product list, but the first of its four sample
 * entries is a specific named processor rather than a category.
 */
using PrideRia.Core.Controls;
using PrideRia.Core.Models;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    public partial class ProductListCompare : ContentPage
    {
        public ProductListCompare()
        {
            InitializeComponent();

            // Items from Samples
            ObservableCollection<Processor> itemsProcessorCategory = new ObservableCollection<Processor>();
            // Binding before filling works because the observable collection tells the view about
            // each Add that follows, so the same instance must stay bound.
            ProcessorView.ItemsSource = itemsProcessorCategory;

            itemsProcessorCategory.Add(new Processor { DisplayName = "Intel® Core™ i7-7700 Processor" });
            itemsProcessorCategory.Add(new Processor { DisplayName = "Mobile" });
            itemsProcessorCategory.Add(new Processor { DisplayName = "Server" });
            itemsProcessorCategory.Add(new Processor { DisplayName = "Embedded" });
        }
    }
}
