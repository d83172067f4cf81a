/*
 * Builds one selectable Setting per SettingInitialViewType value, labelled through
 * TranslateExtension, and marks the entry matching the stored SettingsController.InitialView.
 * Choosing an entry through SelectItemCommand moves the Selected flag to it, writes the parsed
 * value back to SettingsController and then pops the current page.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
	public class InitialViewVM : ViewModelBase
	{
		public ObservableCollection<Setting> SettingsList { get; }

		public Command SelectItemCommand { get; protected set; }
			
		public InitialViewVM()
		{
			SettingsList = new ObservableCollection<Setting>();

            // SettingsPage ignores a null parameter, so an empty selection leaves both the list
            // and the stored setting unchanged.
            SelectItemCommand = new Command<Setting>(async x => await SettingsPage(x));

            foreach (SettingInitialViewType initview in System.Enum.GetValues(typeof(SettingInitialViewType)))
            {
                TranslateExtension labelTranslateExt = new TranslateExtension() { Text = initview.ToString() };

                Setting setting = new Setting()
                {
                    Type = SettingType.InitialView,
                    TranslatedLabel = labelTranslateExt.ProvideValue(null).ToString(),
                    Value = initview.ToString(),
                    TranslatedValue = labelTranslateExt.ProvideValue(null).ToString()
                };

                SettingsList.Add(setting);

				// Compares enum names as strings, since Value holds initview.ToString(), so the
				// entry whose name equals the stored InitialView starts selected.
				if (setting.Value == SettingsController.InitialView.ToString())
                {
                    setting.Selected = true;
                }
            }
		}

		async Task SettingsPage(Setting setting)
        {
			if (setting != null)
            {
                foreach (var item in SettingsList)
                {
                    // Reference comparison: only the exact instance passed in is selected and
                    // every other entry is cleared, keeping one selection.
                    if (item == setting)
                    {
                        item.Selected = true;
                    }
                    else
                    {
                        item.Selected = false;
                    }
                }

                // MyIntel is passed as the second, default argument of the parse.
                SettingsController.InitialView = SettingsController.ParseSettingInitialViewType(setting.Value, SettingInitialViewType.MyIntel);
                // Needs this page to sit on MainPage's navigation stack, since it pops back once
                // the choice is stored.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
        }
    }
}
