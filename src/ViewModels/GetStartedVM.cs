/*
 * Holds the bindable state of a get-started screen: the selected view, whether a popup notice
 * shows, the text size, and whether content uses a fixed or a scrolling layout. HandleDeviceFont
 * and HandleLandscape set DeviceFontSize and the IsFixed/IsScrollable pair from the font scale,
 * font category and device type that the platform's IBaseUrl service reports. OnAppearing
 * subscribes to MessagingCenter messages sent by App, and OnDisappearing removes those
 * subscriptions. A popup message raises ShowPopup, and CloseAlert clears both this flag and the
 * shared App.showpopup before exiting the app.
 */
namespace PrideRia.Core.ViewModels
{
    using PrideRia.Core.Controllers;
    using PrideRia.Core.Interfaces;
    using System.Windows.Input;
    using Xamarin.Forms;
    using PrideRia.Core.Helpers;
    using System;

    public class GetStartedVM : ViewModelBase
    {
        private bool _showPopup;
        private bool _spinnerVisible = false;
        private double _deviceFontSize;
        private int _selectedViewIndex;
        private bool _isFixed;
        private bool _isScrollable;
        private string _updates;
        private bool _updatesVisible;
        /// <summary>
        /// Once OnAppearing sets this flag, nothing in this class clears it. OnDisappearing reads
        /// it to decide whether there is a case subscription to remove.
        /// </summary>
        private bool _doNotUpdateCaseNotifications;

        public ICommand ProdSpecsHomeCommand { get; }

        public ICommand GetSupportCommand { get; }

        public ICommand CheckWarrantyCommand { get; }
        public ICommand CloseAlertCommand { get; }

        public bool ShowPopup
        {
            get { return _showPopup; }
            set { SetField(ref _showPopup, value); }
        }

        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set
            {
                SetField(ref _spinnerVisible, value); 
            }
        }

        public double DeviceFontSize
        {
            get { return _deviceFontSize; }
            set { SetField(ref _deviceFontSize, value); }
        }

        public int SelectedViewIndex
        {
            get { return _selectedViewIndex; }
            set { SetField(ref _selectedViewIndex, value); }
        }

        public bool IsFixed
        {
            get { return _isFixed; }
            set { SetField(ref _isFixed, value); }
        }

        public bool IsScrollable {
            get { return _isScrollable; }
            set { SetField(ref _isScrollable, value); }
        }

        public string Updates
        {
            get { return _updates; }
            set { SetField(ref _updates, value); }
        }

        public bool UpdatesVisible
        {
            get { return _updatesVisible; }
            set { SetField(ref _updatesVisible, value); }
        }

        public bool DoNotUpdateCaseNotifications
        {
            get { return _doNotUpdateCaseNotifications; }
            set { SetField(ref _doNotUpdateCaseNotifications, value); }
        }

        /// <summary>
        /// Reads App.showpopup so that a popup still pending app-wide shows again on a new
        /// instance. On iOS the 13-point base size is scaled by the system font factor, so a factor
        /// of 1.2 gives 15.6. Other platforms use a flat 13.
        /// </summary>
        public GetStartedVM(int selectedIndex) : base(true)
        {
            SelectedViewIndex = selectedIndex;
            ShowPopup = App.showpopup;

            CloseAlertCommand = new Command(() => { CloseAlert(); });

            if (Device.RuntimePlatform == "iOS")
            {
                var deviceFont = DependencyService.Get<IBaseUrl>().GetDeviceFont();
                DeviceFontSize = 13 * deviceFont;
            }
            else
            {
                DeviceFontSize = 13;
            }
        }

        /// <summary>
        /// Chooses between a fixed and a scrolling layout, and always sets IsFixed and IsScrollable
        /// to opposite values. On iOS an iPad always stays fixed, whatever its font category.
        /// </summary>
        public void HandleDeviceFont()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                var deviceFont = DependencyService.Get<IBaseUrl>().GetDeviceFont();
                DeviceFontSize = 13 * deviceFont;

                // Font Categories
                // UICTContentSizeCategoryXS
                // UICTContentSizeCategoryS
                // UICTContentSizeCategoryM
                // UICTContentSizeCategoryL
                // UICTContentSizeCategoryXL
                // UICTContentSizeCategoryXXL
                // UICTContentSizeCategoryXXXL
                // UICTContentSizeCategoryAccessibilityM
                // UICTContentSizeCategoryAccessibilityL
                // UICTContentSizeCategoryAccessibilityXL
                // UICTContentSizeCategoryAccessibilityXXL
                // UICTContentSizeCategoryAccessibilityXXXL

                var deviceFontCategory = DependencyService.Get<IBaseUrl>().GetDeviceFontCategory();

                if (DependencyService.Get<IBaseUrl>().GetDeviceType() == "iPad")
                {
                    IsFixed = true;
                    IsScrollable = false;
                }
                else
                {
                    // XS through XXL fit the fixed layout, while XXXL and every Accessibility size
                    // switch to scrolling. A category outside these cases leaves both flags as
                    // they were.
                    switch (deviceFontCategory)
                    {
                        case "UICTContentSizeCategoryXS":
                        case "UICTContentSizeCategoryS":
                        case "UICTContentSizeCategoryM":
                        case "UICTContentSizeCategoryL":
                        case "UICTContentSizeCategoryXL":
                        case "UICTContentSizeCategoryXXL":
                            IsFixed = true;
                            IsScrollable = false;
                            break;
                        case "UICTContentSizeCategoryXXXL":
                        case "UICTContentSizeCategoryAccessibilityM":
                        case "UICTContentSizeCategoryAccessibilityL":
                        case "UICTContentSizeCategoryAccessibilityXL":
                        case "UICTContentSizeCategoryAccessibilityXXL":
                        case "UICTContentSizeCategoryAccessibilityXXXL":
                            IsFixed = false;
                            IsScrollable = true;
                            break;
                    }
                }
            }

            // In Android with specific density related to screen size and font size
            // we are not able to handle the screen appropriately so we use scroll view instead of fixed view.
            if (Device.RuntimePlatform == "Android")
            {
                var deviceFont = DependencyService.Get<IBaseUrl>().GetDeviceFont();
                // The Android service returns the category as text. int.Parse throws a
                // FormatException if that text is not an integer.
                var deviceFontCategory = int.Parse(DependencyService.Get<IBaseUrl>().GetDeviceFontCategory());

                // Android keeps the 13-point size here and uses the scale factor only to pick the
                // layout.
                DeviceFontSize = 13;

                // Scrolling needs both conditions. A scale of 1.15 with category 480 scrolls,
                // while 1.3 with 420, or 1.0 with 560, stays fixed.
                if (deviceFont >= 1.14 && deviceFontCategory >= 475)
                {
                    IsFixed = false;
                    IsScrollable = true;
                }
                else
                {
                    IsFixed = true;
                    IsScrollable = false;
                }
            }
        }

		public override void OnAppearing()
		{
            // OnDisappearing removes this handler, so each appearance adds it afresh.
            MessagingCenter.Subscribe<App, bool>(this, "ShowPopupNotice", (sender, updates) =>
            {
                ShowPopupNotice(updates);
            });

            // Once the support-history tab is selected, case-update messages are no longer
            // subscribed to, and the flag stays set for later appearances.
            if (SettingsController.SelectedTab==SelectedTab.SupportHistory)
            {
                DoNotUpdateCaseNotifications = true;
            }

            if (!DoNotUpdateCaseNotifications)
            {
                MessagingCenter.Subscribe<App, int>(this, "ShowUpdatedCasesNotification", (sender, updates) =>
                {
                    ShowUpdates(updates);
                });
            }
		}
        /// <summary>
        /// Any ShowPopupNotice message turns the popup on, whatever bool it carries.
        /// </summary>
        public void ShowPopupNotice(bool show)
        {
            ShowPopup = true;
        }

        /// <summary>
        /// Clears App.showpopup as well, so a new GetStartedVM does not show the popup again. It
        /// then asks the IRootUser service to exit the app.
        /// </summary>
        public void CloseAlert()
        {
            ShowPopup = false;
            App.showpopup = false;
            DependencyService.Get<IRootUser>().ExitApp();
        }

        /// <summary>
        /// Mirrors OnAppearing: the case subscription is removed only under the same flag that let
        /// it be added.
        /// </summary>
        public override void OnDisappearing()
		{
            MessagingCenter.Unsubscribe<App, bool>(this, "ShowPopupNotice");

			if (!DoNotUpdateCaseNotifications)
			{
				MessagingCenter.Unsubscribe<App, int>(this, "ShowUpdatedCasesNotification");
			}
		}

        private void ShowUpdates(int updates)
        {
        }

        private void ClearUpdates()
        {
            UpdatesVisible = false;
        }

        /// <summary>
        /// Unlike HandleDeviceFont, this always gives Android the fixed layout, regardless of font
        /// scale. On iOS it updates only the size and leaves the layout flags unchanged.
        /// </summary>
        public void HandleLandscape()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                var deviceFont = DependencyService.Get<IBaseUrl>().GetDeviceFont();
                DeviceFontSize = 13 * deviceFont;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                DeviceFontSize = 13;
                IsFixed = true;
                IsScrollable = false;
            }
        }
    }
}
