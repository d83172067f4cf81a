/*
 * Code-behind for a content view whose message container starts hidden. It normalizes the current
 * language code, and its event handler hides the container again.
 */
using System;
using Xamarin.Forms;
using PrideRia.Core.Helpers;
using PrideRia.Core.Controllers;
using System.Threading.Tasks;

namespace PrideRia.Core.Views
{
    public partial class DowntimeMessageControl : ContentView
    {
        public DowntimeMessageControl()
        {
            InitializeComponent();
            // Hidden from construction, so the container appears only if something later sets
            // IsVisible to true.
            DowntimeMessageContainer.IsVisible = false;
        }

        // Call from codebehind of views where you want to show the notifications
        public async Task GetDowntimeFlag()
        {
            string currentLanguageCode = SettingsController.CurrentLanguageCode;
            if (currentLanguageCode == "default")
            {
                // Use English as default
                currentLanguageCode = "en";
            }

            HelperMethods.LanguageToLanguageCode(currentLanguageCode);
        }

        /// <summary>
        /// Has the event-handler signature so it can be wired from markup. It ignores the sender
        /// and arguments.
        /// </summary>
        public void RemoveContainer(object sender, EventArgs e)
        {
            DowntimeMessageContainer.IsVisible = false;
        }
    }
}
