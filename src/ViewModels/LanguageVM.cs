/*
 * Lists the app's languages as Setting items and, when one is tapped, switches
 * SettingsController.Language, reloads translations and pops back to the previous page. The
 * constructor fills SettingsList and marks the current language, and SelectItemCommand passes the
 * tapped Setting to SettingsPage.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class LanguageVM : ViewModelBase
    {
        public ObservableCollection<Setting> SettingsList { get; }

        private bool _spinnerVisible;
        public bool SpinnerVisible
        {
            get => _spinnerVisible;
            set => SetField(ref _spinnerVisible, value);
        }

        public ICommand SelectItemCommand { get; protected set; }

        public LanguageVM() : base(true)
        {
            SettingsList = new ObservableCollection<Setting>();
            SelectItemCommand = new Command<Setting>(async x => await SettingsPage(x));

            foreach (var key in SettingsController.Languages.Keys)
            {
                // Value holds the dictionary key, which is what gets compared with and stored into
                // SettingsController.Language, while both labels show the dictionary's text.
                var setting = new Setting { Type = SettingType.Language, TranslatedLabel = SettingsController.Languages[key], Value = key, TranslatedValue = SettingsController.Languages[key] };
                SettingsList.Add(setting);

                // Dictionary keys are unique, so at most one item starts selected.
                if (setting.Value == SettingsController.Language)
                {
                    setting.Selected = true;
                }
            }
        }

        public async Task SettingsPage(Setting setting)
        {
            // A null parameter does nothing, not even navigate back.
            if (setting != null)
            {
                try
                {
                    // Choosing the language already in use skips the reload and only pops the
                    // page.
                    if (SettingsController.Language != setting.Value)
                    {
                        SpinnerVisible = true;
                        SettingsController.Language = setting.Value;
                        SettingsController.UpdateTranslations();
                        try
                        {
                            // A failure here is reported and swallowed, so the refresh message is
                            // still sent and the spinner hidden.
                            await LocalizationController.LoadTranslations(5);
                        }
                        catch (Exception e)
                        {
                            HelperMethods.ReportSilentError("LanguageVM:LoadTranslations failed", e);
                        }
                        // Open pages redraw themselves in the new language.
                        MessagingCenter.Send(this, MessageKeys.Refresh.ToString());
                        SpinnerVisible = false;
                    }

                    // Runs whether or not the language changed.
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                catch (Exception e)
                {
                    HelperMethods.ReportSilentError("LanguageVM:SettingsPage failed", e);
                }
            }
        }
    }
}
