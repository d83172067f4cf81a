/*
 * Builds the flat list of question and answer rows for one support case, and broadcasts the case
 * once the matching screen reports it has loaded. Troubleshooting rows come first, then
 * environment rows. Only the first row of each group carries its header flag.
 */
using System.Collections.Generic;
using PrideRia.Core.Models;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class SupportRequestDetailsVM : ViewModelBase
    {
        /// <summary>
        /// Message name under which the case is sent to subscribers once its screen has loaded.
        /// </summary>
        public static string CaseLoadedMessage = "CaseLoaded";
        private List<CaseDetailListViewItem> _details;
        public Models.Case SupportRequest { get; }
        public List<CaseDetailListViewItem> Details { get { return _details; } set { SetField(ref _details, value); } }
        public SupportRequestDetailsVM(Models.Case supportRequest)
        {
            // Listens for ViewModelLoaded from any MainTabsControlVM, because the source filter is
            // null. It acts only for the matching screen name, and it unsubscribes before sending,
            // so the case is broadcast at most once per instance.
            MessagingCenter.Subscribe<MainTabsControlVM, string>(this, MainTabsControlVM.ViewModelLoaded, (sender, screen) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (screen == "SUPPORTREQUESTDETAILS")
                    {
                        MessagingCenter.Unsubscribe<MainTabsControlVM, string>(this, MainTabsControlVM.ViewModelLoaded);
                        MessagingCenter.Send(this, CaseLoadedMessage, supportRequest);
                    }
                });
            }, null);
            SupportRequest = supportRequest;
            Details = new List<CaseDetailListViewItem>();
            // These flags mark the first row of each group. An empty group gets no header row. For
            // example, two troubleshooting details and one environment detail give the rows T with
            // a header, then T, then E with a header.
            var firstTroubleshooting = true;
            var firstEnvironment = true;
            foreach (var detail in supportRequest.TroubleshootingDetails)
            {
                var item = new CaseDetailListViewItem()
                {
                    Question = detail.Question,
                    Answer = detail.Answer,
                    DisplayTroubleshootingHeader = firstTroubleshooting,
                    DisplayEnvironmentHeader = false
                };
                Details.Add(item);
                firstTroubleshooting = false;
            }
            foreach (var detail in supportRequest.EnvironmentVariableDetails)
            {
                var item = new CaseDetailListViewItem()
                {
                    Question = detail.Question,
                    Answer = detail.Answer,
                    DisplayTroubleshootingHeader = false,
                    DisplayEnvironmentHeader = firstEnvironment
                };
                Details.Add(item);
                firstEnvironment = false;
            }
        }

    }
}
