/*
 * Backs a support home screen with two actions: requesting support, which hands the host page to a
 * LoginRouter, and contacting support, which fetches page data from ContactSupportController and
 * pushes a ContactSupport page built from it. ContactIntel shows the spinner first and clears it
 * on every path. It shows one of the two alerts when the network is down or when the data comes
 * back null or empty. CloseAlert clears both alerts, so one command can close either popup.
 */
using System;
using PrideRia.Core.Views;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using PrideRia.Core.Helpers;
using PrideRia.Core.Controllers;

namespace PrideRia.Core.ViewModels
{
    public class GetSupportHomeVM : ViewModelBase
    {
        public ICommand RequestSupportCommand { get; set; }
        public ICommand ContactIntelCommand { get; set; }
        public ICommand CloseAlertCommand { get; set; }

        private bool _spinnerVisible;
        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        private bool _alertVisible;
        public bool AlertVisible
        {
            get { return _alertVisible; }
            set { SetField(ref _alertVisible, value); }
        }

        private bool _noNetworkAlertVisible;
        public bool NoNetworkAlertVisible
        {
            get { return _noNetworkAlertVisible; }
            set { SetField(ref _noNetworkAlertVisible, value); }
        }

        public GetSupportHomeVM(ContentPage hostPage)
        {
            // The host page is captured in the closure, so RequestSupport later receives the page
            // that built this view model.
            RequestSupportCommand = new Command(async () => { await RequestSupport(hostPage); });
            ContactIntelCommand = new Command(async () => { await ContactIntel(); });
            CloseAlertCommand = new Command(CloseAlert);
        }

        public async Task RequestSupport(ContentPage hostPage)
        {
            var loginRouter = new LoginRouter();
            await loginRouter.GotoRequestSupport(hostPage);
        }

        public async Task ContactIntel()
        {
            SpinnerVisible = true;
            if (NetworkController.SharedInstance.NetworkConnected)
            {
                ContactSupportController contactSupportController = new ContactSupportController();
                string data = await contactSupportController.GetContactSupportPageData();

                // Null or empty data counts as a failed load, so the generic alert is shown
                // instead of navigating.
                if (string.IsNullOrEmpty(data))
                {
                    SpinnerVisible = false;
                    AlertVisible = true;
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new ContactSupport(data));
                    // The spinner is cleared only after the push completes, so it stays up while
                    // the page is navigated to.
                    SpinnerVisible = false;
                }
            }
            else
            {
                NoNetworkAlertVisible = true;
                SpinnerVisible = false;
            }
        }
        public void CloseAlert()
        {
            AlertVisible = false;
            NoNetworkAlertVisible = false;
        }
    }
}
