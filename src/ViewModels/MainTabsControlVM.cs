/*
 * Drives a tab control with market-segment tabs (view all, desktop, embedded, mobile) and
 * support-request section tabs (summary, details, activity). The constructor's visibleButtons
 * string chooses two things: which view model's CaseLoadedMessage to listen for, and which segment
 * tab starts selected. The case received from that message is kept in _supportRequest. The section
 * command later rebuilds MainPage around that case. Segment selection clears every flag, sets one,
 * and broadcasts the Filter message with the matching MarketSegments value.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Views;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class MainTabsControlVM : ViewModelBase
    {

        #region classProperties

        public static Dictionary<MessageKeys, string> MessagesDictionary
        {
            get
            {
                // A new dictionary is built on each read, and Filter is its only key, so looking
                // up any other MessageKeys value throws KeyNotFoundException.
                var newDictionary = new Dictionary<MessageKeys, string>();
                newDictionary.Add(MessageKeys.Filter, "Filter");
                return newDictionary;
            }
        }

        /// <summary>
        /// Message name sent with the upper-cased visibleButtons as its payload.
        /// </summary>
        public static string ViewModelLoaded = "ViewModelLoaded";

        private bool _viewAllSelected;
        public bool ViewAllSelected
        {
            get { return _viewAllSelected; }
            set { SetField(ref _viewAllSelected, value); }
        }

        private bool _desktopSelected;
        public bool DesktopSelected
        {
            get { return _desktopSelected; }
            set { SetField(ref _desktopSelected, value); }
        }

        private bool _embeddedSelected;
        public bool EmbeddedSelected
        {
            get { return _embeddedSelected; }
            set { SetField(ref _embeddedSelected, value); }
        }

        private bool _mobileSelected;
        public bool MobileSelected
        {
            get { return _mobileSelected; }
            set { SetField(ref _mobileSelected, value); }
        }

        /// <summary>
        /// Null until a case-loaded message arrives; it is passed as is to whichever section page
        /// is opened.
        /// </summary>
        private Models.Case _supportRequest;

        public ICommand MarketSegmentSelectedCommand { get; protected set; }
        public ICommand SupportRequestSectionSelectedCommand { get; protected set; }
        /// <summary>
        /// A plain auto-property that doesn't go through SetField, unlike the selection flags.
        /// </summary>
        public bool MarketSegmentTabsVisible { get; set; }
        #endregion

        #region classConstructor

        public MainTabsControlVM(string visibleButtons)
        {
            // The string is upper-cased, so any casing of the name matches, but it must equal it
            // exactly, unlike the Contains checks below. visibleButtons must not be null, since
            // ToUpperInvariant is called on it first.
            if (visibleButtons.ToUpperInvariant() == "SUPPORTREQUESTACTIVITY")
            {
                MessagingCenter.Subscribe<SupportRequestActivityVM, Models.Case>(this, SupportRequestActivityVM.CaseLoadedMessage, (sender, supportRequest) =>
                {
                    Device.BeginInvokeOnMainThread(() => 
                    {
                        // Remove subscription to avoid messages being sent to the wrong view model
                        MessagingCenter.Unsubscribe<SupportRequestActivityVM, Models.Case>(this, SupportRequestActivityVM.CaseLoadedMessage);
                        // Set on the main thread, after the handler has already removed itself, so
                        // only the first case message is kept.
                        _supportRequest = supportRequest;
                    });
                });    
                // Sent only after the subscription is in place, so a case message published in
                // response can already be received.
                MessagingCenter.Send<MainTabsControlVM, string>(this, ViewModelLoaded, visibleButtons.ToUpperInvariant());
            }
            else if (visibleButtons.ToUpperInvariant() == "SUPPORTREQUESTDETAILS")
            {
                MessagingCenter.Subscribe<SupportRequestDetailsVM, Models.Case>(this, SupportRequestDetailsVM.CaseLoadedMessage, (sender, supportRequest) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Remove subscription to avoid messages being sent to the wrong view model
                        MessagingCenter.Unsubscribe<SupportRequestDetailsVM, Models.Case>(this, SupportRequestDetailsVM.CaseLoadedMessage);
                        _supportRequest = supportRequest;
                    });
                });
                MessagingCenter.Send<MainTabsControlVM, string>(this, ViewModelLoaded, visibleButtons.ToUpperInvariant());
            }
            else if (visibleButtons.ToUpperInvariant() == "SUPPORTREQUESTSUMMARY")
            {
                // Unlike the activity and details branches, this branch subscribes but sends no
                // ViewModelLoaded message.
                MessagingCenter.Subscribe<SupportRequestSummaryVM, Models.Case>(this, SupportRequestSummaryVM.CaseLoadedMessage, (sender, supportRequest) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Remove subscription to avoid messages being sent to the wrong view model
                        MessagingCenter.Unsubscribe<SupportRequestSummaryVM, Models.Case>(this, SupportRequestSummaryVM.CaseLoadedMessage);
                        _supportRequest = supportRequest;
                    });
                });
            }

            // The command parameter is the segment or section word that the two handlers switch
            // on.
            MarketSegmentSelectedCommand = new Command<string>(OnTabSelected);
            SupportRequestSectionSelectedCommand = new Command<string>(OnSupportRequestSectionSelected);

            // Handle contextual market segment buttons
            if (visibleButtons.ToLower().Contains("viewall"))
            {
                // The checks run on the lower-cased string in this order, so a value naming
                // several segments selects only the first. For example, "Desktop,Mobile" matches
                // "desktop" and selects desktop. A string with none of the words leaves every flag
                // false and sends no Filter.
                OnTabSelected("viewall");
            }
            else if (visibleButtons.ToLower().Contains("desktop"))
            {
                OnTabSelected("desktop");
            }
            else if (visibleButtons.ToLower().Contains("embedded"))
            {
                OnTabSelected("embedded");
            }
            else if (visibleButtons.ToLower().Contains("mobile"))
            {
                OnTabSelected("mobile");
            }
        }
        #endregion

        #region Events

        void OnSupportRequestSectionSelected(string sectionSelected)
        {
            // Only the lower-case words match; any other value leaves the page as it is.
            switch (sectionSelected)
            {
                case "summary":
                    // Replacing MainPage with a new NavigationPage discards the current back stack
                    // instead of pushing onto it.
                    Application.Current.MainPage =new NavigationPage(new SupportRequestSummary(_supportRequest));
                    break;
                case "details":
                    Application.Current.MainPage = new NavigationPage(new SupportRequestDetails(_supportRequest));
                    break;
                case "activity":
                    Application.Current.MainPage = new NavigationPage(new SupportRequestActivity(_supportRequest));
                    break;
            }
        }

        void OnTabSelected(string segmentSelected)
        {
            // Every flag is cleared before one is set, so at most one segment shows as selected.
            // An unknown segment leaves all flags false, hides the tabs and sends nothing.
            MarketSegmentTabsVisible = false;
            ViewAllSelected = false;
            DesktopSelected = false;
            EmbeddedSelected = false;
            MobileSelected = false;

            switch (segmentSelected)
            {
                case "viewall":
                    MarketSegmentTabsVisible = true;
                    ViewAllSelected = true;
                    // The MarketSegments value is the message argument, and this view model is the
                    // sender that subscribers filter on.
                    MessagingCenter.Send(this, MessagesDictionary[MessageKeys.Filter], MarketSegments.All);
                    break;
                case "desktop":
                    MarketSegmentTabsVisible = true;
                    DesktopSelected = true;
                    MessagingCenter.Send(this, MessagesDictionary[MessageKeys.Filter], MarketSegments.Desktop);
                    break;
                case "embedded":
                    MarketSegmentTabsVisible = true;
                    EmbeddedSelected = true;
                    MessagingCenter.Send(this, MessagesDictionary[MessageKeys.Filter], MarketSegments.Embedded);
                    break;
                case "mobile":
                    MarketSegmentTabsVisible = true;
                    MobileSelected = true;
                    MessagingCenter.Send(this, MessagesDictionary[MessageKeys.Filter], MarketSegments.Mobile);
                    break;
            }
        }
        #endregion
    }
}
