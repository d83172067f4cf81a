/*
 * Presents a navigation bar whose title and button visibility come from bindable properties on the
 * control itself, while its tap commands and favourite icon state come from a view model that the
 * control creates and owns. The XAML binds visibility, the title and the page identifier through a
 * reference to the control, and binds commands to the view model through the binding context. The
 * page identifier travels as the command parameter of the back and close taps. The host page
 * forwards its appearing and disappearing events through the two lifecycle methods, and the
 * case-notification flag is the only property pushed into the view model.
 */
using System;
using Xamarin.Forms;
using PrideRia.Core.ViewModels;

namespace PrideRia.Core.Views
{
    public partial class NavbarControl : ContentView
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced; the case-notification change
        /// handler writes into it, so it must exist before any property change can arrive.
        /// </summary>
        public NavbarControlVM ViewModel;

        public NavbarControl()
        {
            // The view model must exist and be the binding context before InitializeComponent, so
            // that the XAML command bindings and the favourite icon binding resolve against it as
            // the layout is built.
            ViewModel = new NavbarControlVM();
            BindingContext = ViewModel;
            InitializeComponent();
            // Runs the view model's appearing logic at construction, before any host page forwards
            // its own appearing event.
            ViewModel.OnAppearing();
        }

        /// <summary>
        /// ContentView has no appearing event of its own, so the host page must call this to reach
        /// the view model.
        /// </summary>
        public void OnAppearing()
        {
            ViewModel.OnAppearing();
        }

        public void OnDisappearing()
        {
            ViewModel.OnDisappearing();
        }

        /// <summary>
        /// The default is null, so the title label stays empty until the page sets a name.
        /// </summary>
        public static readonly BindableProperty PageNameProperty = BindableProperty.Create(
            propertyName: "PageName",
            returnType: typeof(string),
            declaringType: typeof(NavbarControl),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: PageNamePropertyChanged);

        public string PageName
        {
            get { return (string)GetValue(PageNameProperty); }
            set { SetValue(PageNameProperty, value); }
        }

        /// <summary>
        /// Runs only after the stored value has changed, so the value is already in place and this
        /// assignment writes back the same string.
        /// </summary>
        static void PageNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (NavbarControl)bindable;
            control.PageName = (string)newValue;
        }

        /// <summary>
        /// The identifier is not read in this class; the XAML passes it as the parameter of the
        /// back and close commands, so those commands receive null until the page sets it.
        /// </summary>
        public static readonly BindableProperty PageIdProperty = BindableProperty.Create(
            propertyName: "PageId",
            returnType: typeof(string),
            declaringType: typeof(NavbarControl),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: PageIdPropertyChanged);

        public string PageId
        {
            get { return (string)GetValue(PageIdProperty); }
            set { SetValue(PageIdProperty, value); }
        }

        static void PageIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (NavbarControl)bindable;
            control.PageId = (string)newValue;
        }

        public static readonly BindableProperty SettingsButtonVisibleProperty = BindableProperty.Create(
          propertyName: "SettingsButtonVisible",
          returnType: typeof(bool),
          declaringType: typeof(NavbarControl),
          defaultValue: default(bool),
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: SettingsButtonVisiblePropertyChanged);

        public bool SettingsButtonVisible
        {
            get { return (bool)GetValue(SettingsButtonVisibleProperty); }
            set { SetValue(SettingsButtonVisibleProperty, value); }
        }

        static void SettingsButtonVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (NavbarControl)bindable;
            control.SettingsButtonVisible = (bool)newValue;
        }

        /// <summary>
        /// Like the other visibility flags, this defaults to false, so the back button stays hidden
        /// unless the page opts in; the favourites and close flags work the same way.
        /// </summary>
        public static readonly BindableProperty BackButtonVisibleProperty = BindableProperty.Create(
          propertyName: "BackButtonVisible",
          returnType: typeof(bool),
          declaringType: typeof(NavbarControl),
          defaultValue: default(bool),
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: BackButtonVisiblePropertyChanged);

        public bool BackButtonVisible
        {
            get { return (bool)GetValue(BackButtonVisibleProperty); }
            set { SetValue(BackButtonVisibleProperty, value); }
        }

        static void BackButtonVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (NavbarControl)bindable;
            control.BackButtonVisible = (bool)newValue;
        }

        public static readonly BindableProperty SearchButtonVisibleProperty = BindableProperty.Create(
          propertyName: "SearchButtonVisible",
          returnType: typeof(bool),
          declaringType: typeof(NavbarControl),
          defaultValue: default(bool),
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: SearchButtonVisiblePropertyChanged);

        public bool SearchButtonVisible
        {
            get { return (bool)GetValue(SearchButtonVisibleProperty); }
            set { SetValue(SearchButtonVisibleProperty, value); }
        }

        static void SearchButtonVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (NavbarControl)bindable;
            control.SearchButtonVisible = (bool)newValue;
        }

        public static readonly BindableProperty FavoritesButtonVisibleProperty = BindableProperty.Create(
          propertyName: "FavoritesButtonVisible",
          returnType: typeof(bool),
          declaringType: typeof(NavbarControl),
          defaultValue: default(bool),
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: FavoritesButtonVisiblePropertyChanged);

        public bool FavoritesButtonVisible
        {
            get { return (bool)GetValue(FavoritesButtonVisibleProperty); }
            set { SetValue(FavoritesButtonVisibleProperty, value); }
        }

        static void FavoritesButtonVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (NavbarControl)bindable;
            control.FavoritesButtonVisible = (bool)newValue;
        }

        public static readonly BindableProperty CloseButtonVisibleProperty = BindableProperty.Create(
          propertyName: "CloseButtonVisible",
          returnType: typeof(bool),
          declaringType: typeof(NavbarControl),
          defaultValue: default(bool),
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: CloseButtonVisiblePropertyChanged);

        public bool CloseButtonVisible
        {
            get { return (bool)GetValue(CloseButtonVisibleProperty); }
            set { SetValue(CloseButtonVisibleProperty, value); }
        }

        static void CloseButtonVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (NavbarControl)bindable;
            control.CloseButtonVisible = (bool)newValue;
        }

        /// <summary>
        /// Unlike the other properties, this one is copied into the view model rather than bound
        /// from the XAML.
        /// </summary>
        public static readonly BindableProperty DoNotUpdateCaseNotificationsProperty =
            BindableProperty.Create(propertyName: nameof(DoNotUpdateCaseNotifications),
            returnType: typeof(bool),
            declaringType: typeof(bool),
            defaultValue: default(bool),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: DoNotUpdateCaseNotificationsChangedHandler);

        public bool DoNotUpdateCaseNotifications
        {
            get { return (bool)GetValue(DoNotUpdateCaseNotificationsProperty); }
            set { SetValue(DoNotUpdateCaseNotificationsProperty, value); }
        }

        /// <summary>
        /// Xamarin.Forms calls this only when the stored value actually changes, never for the
        /// default. The view model keeps its own initial setting until the flag first differs from
        /// false. For example, setting true and then false calls this twice, while setting false on
        /// a new control never calls it.
        /// </summary>
        static void DoNotUpdateCaseNotificationsChangedHandler(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (NavbarControl)bindable;
            control.ViewModel.DoNotUpdateCaseNotifications = (Boolean)newValue;
        }
    }
}
