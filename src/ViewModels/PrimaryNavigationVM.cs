/*
 * Keeps the state of a four-tab navigation bar (MyIntel, Products, GetSupport, Warranty) as a
 * selected flag and an icon file name per tab, all raising change notification through the base
 * SetField so views can bind to them. Selected(PrimaryNavTab) sets all eight values together,
 * leaving exactly one tab flagged and showing its _active icon. OnAppearing and OnDisappearing
 * subscribe to and unsubscribe from the App's "ShowUpdatedCasesNotification" message, both gated
 * on DoNotUpdateCaseNotifications, so that flag has to hold the same value across both calls for
 * them to stay paired.
 */
using System;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PrideRia.Core.ViewModels
{
    public class PrimaryNavigationVM : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Selection flags, one per tab; after Selected runs only one of them is true.
        /// </summary>
        bool _myIntelSelected;
        bool _productsSelected;
        bool _getSupportSelected;
        bool _warrantySelected;

        /// <summary>
        /// Icon file names shown for each tab, switched between the plain and _active constants by
        /// Selected.
        /// </summary>
        string _myIntelImageSource;
        string _productsImageSource;
        string _getSupportImageSource;
        string _warrantyImageSource;

        string _updates;
        bool _updatesVisible;
        bool _isRootPage;
        /// <summary>
        /// When true, OnAppearing skips the subscription and OnDisappearing skips the matching
        /// unsubscription.
        /// </summary>
        bool _doNotUpdateCaseNotifications;

        /// <summary>
        /// Each tab has a plain icon and an _active icon; only the chosen tab gets the _active one.
        /// </summary>
        const string MY_INTEL_ICON = "icon_myintel.png";
        const string MY_INTEL_ICON_ACTIVE = "icon_myintel_active.png";
        const string PRODUCTS_ICON = "icon_products.png";
        const string PRODUCTS_ICON_ACTIVE = "icon_products_active.png";
        const string GET_SUPPORT_ICON = "icon_getsupport.png";
        const string GET_SUPPORT_ICON_ACTIVE = "icon_getsupport_active.png";
        const string WARRANTY_ICON = "icon_warranty.png";
        const string WARRANTY_ICON_ACTIVE = "icon_warranty_active.png";

        #endregion

        #region Properties
        public bool MyIntelSelected
        {
            get { return _myIntelSelected; }
            set { SetField(ref _myIntelSelected, value); }
        }

        public bool ProductsSelected
        {
            get { return _productsSelected; }
            set { SetField(ref _productsSelected, value); }
        }

        public bool GetSupportSelected
        {
            get { return _getSupportSelected; }
            set { SetField(ref _getSupportSelected, value); }
        }

        public bool WarrantySelected
        {
            get { return _warrantySelected; }
            set { SetField(ref _warrantySelected, value); }
        }

        public string MyIntelImageSource
        {
            get { return _myIntelImageSource; }
            set { SetField(ref _myIntelImageSource, value); }
        }

        public string ProductImageSource
        {
            get { return _productsImageSource; }
            set { SetField(ref _productsImageSource, value); }
        }

        public string GetSupportImageSource
        {
            get { return _getSupportImageSource; }
            set { SetField(ref _getSupportImageSource, value); }
        }

        public string WarrantyImageSource
        {
            get { return _warrantyImageSource; }
            set { SetField(ref _warrantyImageSource, value); }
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

        public bool IsRootPage
        {
            get { return _isRootPage; }
            set { SetField(ref _isRootPage, value); }
        }

        /// <summary>
        /// Read by both OnAppearing and OnDisappearing; setting it to true while the view is shown
        /// means the existing subscription is not removed on disappearing.
        /// </summary>
        public bool DoNotUpdateCaseNotifications
        {
            get { return _doNotUpdateCaseNotifications; }
            set { SetField(ref _doNotUpdateCaseNotifications, value); }
        }

        #endregion

        #region Commands
        public ICommand MyIntelCommand { get; }
        public ICommand ProductsCommand { get; }
        public ICommand GetSupportCommand { get; }
        public ICommand WarrantyCommand { get; }
        #endregion

        /// <summary>
        /// Wires MyIntelCommand and ProductsCommand to their handler methods.
        /// </summary>
        public PrimaryNavigationVM(): base(true)
        {
            MyIntelCommand = new Command(SelectMyIntel);
            ProductsCommand = new Command(SelectProducts);
        }

        /// <summary>
        /// The int payload from the App sender is passed to ShowUpdates; OnDisappearing must use
        /// the same sender type, argument type and message name to remove this subscription.
        /// </summary>
        public override void OnAppearing()
        {
            if (!DoNotUpdateCaseNotifications)
            {
                MessagingCenter.Subscribe<App, int>(this, "ShowUpdatedCasesNotification", (sender, updates) =>
                {
                    ShowUpdates(updates);
                });
            }
        }

        public override void OnDisappearing()
        {
            if (!DoNotUpdateCaseNotifications)
            {
                MessagingCenter.Unsubscribe<App, int>(this, "ShowUpdatedCasesNotification");
            }
        }

        /// <summary>
        /// Resets every tab to false and its plain icon before activating one, so a previously
        /// chosen tab never stays highlighted. Example: Selected(PrimaryNavTab.Warranty) ends with
        /// WarrantySelected true and WarrantyImageSource "icon_warranty_active.png", and the other
        /// three false with plain icons.
        /// </summary>
        public void Selected(PrimaryNavTab selected)
        {
            MyIntelImageSource = MY_INTEL_ICON;
            ProductImageSource = PRODUCTS_ICON;
            GetSupportImageSource        = GET_SUPPORT_ICON;
            WarrantyImageSource        = WARRANTY_ICON;
            MyIntelSelected = false;
            ProductsSelected = false;
            GetSupportSelected = false;
            WarrantySelected = false;

            // MyIntel shares its branch with default, so any value not listed also highlights
            // MyIntel.
            switch (selected)
            {
                case PrimaryNavTab.Products:
                    ProductsSelected = true;
                    ProductImageSource = PRODUCTS_ICON_ACTIVE;
                    break;
                case PrimaryNavTab.GetSupport:
                    GetSupportSelected = true;
                    GetSupportImageSource = GET_SUPPORT_ICON_ACTIVE;
                    break;
                case PrimaryNavTab.Warranty:
                    WarrantySelected = true;
                    WarrantyImageSource = WARRANTY_ICON_ACTIVE;
                    break;
                case PrimaryNavTab.MyIntel:
                default:
                    MyIntelSelected = true;
                    MyIntelImageSource = MY_INTEL_ICON_ACTIVE;
                    break;
            }
        }

        #region Command Methods
        void SelectMyIntel()
        {
            if (MyIntelSelected)
            {
                return;
            }
        }

        void SelectProducts()
        {
            if (ProductsSelected)
            {
                return;
            }
        }

        void ShowUpdates(int updates)
        {
        }

        /// <summary>
        /// Hides the updates indicator only; the Updates text keeps its value.
        /// </summary>
        void ClearUpdates()
        {
            UpdatesVisible = false;
        }
        #endregion
    }
}
