/*
 * Shows a page of language choices, held as Processor items in an observable collection bound to a
 * list view, and clears each selection as soon as it is made so no row stays highlighted.
 */
using PrideRia.Core.Models;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    public partial class Select : ContentPage
    {
        public Select()
        {
            InitializeComponent();

            // Items from Samples
            ObservableCollection<Processor> itemsLanguage = new ObservableCollection<Processor>();
            ProcessorView.ItemsSource = itemsLanguage;

            // Entries appear in the order they are added, with the device-default choice first.
            itemsLanguage.Add(new Processor { DisplayName = "Device Default" });
            itemsLanguage.Add(new Processor { DisplayName = "English" });
            itemsLanguage.Add(new Processor { DisplayName = "中文(简体)" });
            itemsLanguage.Add(new Processor { DisplayName = "中文(繁體)" });
            itemsLanguage.Add(new Processor { DisplayName = "日本語" });
            itemsLanguage.Add(new Processor { DisplayName = "Русский" });
            itemsLanguage.Add(new Processor { DisplayName = "Español" });
            itemsLanguage.Add(new Processor { DisplayName = "Deutsch" });
            itemsLanguage.Add(new Processor { DisplayName = "Français" });
            itemsLanguage.Add(new Processor { DisplayName = "Italiano" });
            itemsLanguage.Add(new Processor { DisplayName = "Polski" });
            itemsLanguage.Add(new Processor { DisplayName = "Português" });
        }

        /// <summary>
        /// Setting SelectedItem to null below raises a second selection change whose SelectedItem
        /// is null.
        /// </summary>
        private void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            // That null event returns here, so clearing the selection does not loop back into
            // itself.
            if (e.SelectedItem == null)
                return;

            ((ListView)sender).SelectedItem = null;
        }
    }
}
