/*
 * View model for a tab control that binds update text and a visibility flag. While its view is
 * shown, it listens for an app-level message carrying an integer count of updated cases.
 * OnAppearing subscribes and OnDisappearing unsubscribes. DoNotUpdateCaseNotifications turns both
 * steps off.
 */
using System;
using Xamarin.Forms;
using PrideRia.Core.Models;
using PrideRia.Core.Interfaces;
using PrideRia.Core.Controllers;
using System.ComponentModel;
using PrideRia.Core.Helpers;
using PrideRia.Core.Controls;

namespace PrideRia.Core.ViewModels
{
    public class GetStartedTabsControlVM : ViewModelBase
    {
        #region Bindable Properties

        private string _updates;
        public string Updates { 
            get { 
                return _updates; 
            }

            set 
            {
                this.SetField(ref _updates, value);
            }
        }

        /// <summary>
        /// Starts false, so anything bound to it stays hidden until it is set true.
        /// </summary>
        private bool _updatesVisible = false;
        public bool UpdatesVisible { 
            get { 
                return _updatesVisible; 
            }
            set 
            {
                this.SetField(ref _updatesVisible, value);
            }
        }

        /// <summary>
        /// Both OnAppearing and OnDisappearing read this flag at call time. When it is true,
        /// neither one touches the messaging subscription, so this instance gets no case counts.
        /// </summary>
        private bool _doNotUpdateCaseNotifications = false;
        public bool DoNotUpdateCaseNotifications { 
            get { 
                return _doNotUpdateCaseNotifications; 
            }
            set 
            {
                this.SetField(ref _doNotUpdateCaseNotifications, value);
            }
        }

        #endregion

        #region Action Methods

        public override void OnAppearing()
        {
            if (!DoNotUpdateCaseNotifications)
            {
                // Accepts only messages sent by an App instance with an int payload under this
                // name. The count is then forwarded to ShowUpdates.
                MessagingCenter.Subscribe<App, int>(this, "ShowUpdatedCasesNotification", (sender, updates) => { ShowUpdates(updates); });
            }
        }

        public override void OnDisappearing()
        {
            if (!DoNotUpdateCaseNotifications)
            {
                // Matches the subscription by the same sender type, payload type and message name,
                // so the hidden view stops reacting.
                MessagingCenter.Unsubscribe<App, int>(this, "ShowUpdatedCasesNotification");
            }
        }

        #endregion

        #region Private Methods

        private void ShowUpdates(int updates)
        {
        }

        private void ClearUpdates()
        {
            UpdatesVisible = false;
        }

        #endregion

        #region Constructors

        public GetStartedTabsControlVM() : base(true)
        {
        }

        #endregion
    }
}
