/*
 * Offers one selectable Setting per SettingsRefreshDataType value and saves the one chosen. The
 * constructor fills SettingsList in enum order and marks the entry matching
 * SettingsController.RefreshData. SelectItemCommand passes the tapped Setting to SettingsPage,
 * which stores it, may start a background data update, and closes the page.
 */
namespace PrideRia.Core.ViewModels
{
    using PrideRia.Core.Controllers;
    using PrideRia.Core.Helpers;
    using PrideRia.Core.Models;
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    public class RefreshDataVM : ViewModelBase
    {
        public ObservableCollection<Setting> SettingsList
        {
            get;
        }

        public Command SelectItemCommand
        {
            get;
            protected set;
        }

        public RefreshDataVM() : base(true)
        {
            this.SettingsList = new ObservableCollection<Setting>();
            this.SelectItemCommand = new Command<Setting>(async setting =>
            {
                await this.SettingsPage(setting);
            });
            foreach (var t in Enum.GetValues(typeof(SettingsRefreshDataType)))
            {
                // The enum name serves as both the translation key and Value, so the label and the
                // translated value are the same text.
                var translateExtension = new TranslateExtension { Text = t.ToString() };
                var setting = new Setting
                {
                    Type = SettingType.RefreshData,
                    TranslatedLabel = translateExtension.ProvideValue(null).ToString(),
                    Value = t.ToString(),
                    TranslatedValue = translateExtension.ProvideValue(null).ToString()
                };
                this.SettingsList.Add(setting);

                // Names are compared as strings, so at most one entry is marked selected.
                if (setting.Value == SettingsController.RefreshData.ToString())
                {
                    // Set chosen refresh data value
                    setting.Selected = true;
                }
            }
        }

        public async Task SettingsPage(Setting setting)
        {
            if (setting != null)
            {
                // Value holds an enum name, so it parses back to that member. Automatically is
                // passed as the second argument.
                SettingsController.RefreshData = SettingsController.ParseSettingsRefreshDataType(setting.Value, SettingsRefreshDataType.Automatically);

                if (SettingsController.NeedToCheckForNewData())
                {
                    // The new setting asks for fresh product data now, as App does at start.
                    Task.Run(() => ODataController.UpdateDatabaseIfOutOfDate());
                }
                // Only a non-null setting pops the page; a null parameter leaves the user on this
                // page.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
        }
    }
}
