/*
 * Wraps a navigation bar whose state lives in a PrimaryNavigationVM that the control creates and
 * makes its binding context. Three bindable properties, set from a page's XAML or code, pass each
 * new value into that view model through static change handlers. The tab name is turned into a
 * PrimaryNavTab first. The hosting page must call OnAppearing and OnDisappearing itself so the
 * view model can start and stop its work.
 */
using System;
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrimaryNavigation : ContentView
    {
        public PrimaryNavigationVM ViewModel;
        /// <summary>
        /// The view model is created first because every change handler dereferences it. It becomes
        /// the binding context before InitializeComponent, so XAML bindings resolve against it.
        /// </summary>
        public PrimaryNavigation()
        {
            ViewModel = new PrimaryNavigationVM();
            BindingContext = ViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// ContentView raises no appearing events of its own, so the page's OnAppearing has to call
        /// this.
        /// </summary>
        public void OnAppearing()
        {
            ViewModel.OnAppearing();
        }

        public void OnDisappearing()
        {
            ViewModel.OnDisappearing();
        }

        public string SelectedTab
        {
            get
            {
                return (string)GetValue(SelectedTabProperty);
            }
            set
            {
                SetValue(SelectedTabProperty, value);
            }
        }
        public static readonly BindableProperty SelectedTabProperty =
        BindableProperty.Create(propertyName: nameof(SelectedTab),
                        returnType: typeof(string),
                        declaringType: typeof(string),
                        defaultValue: string.Empty,
                        propertyChanged: SelectedTabChangedHandler);
        /// <summary>
        /// The string must match a PrimaryNavTab member name exactly, because this Enum.Parse
        /// overload is case-sensitive. Any other string, including an empty one assigned after a
        /// tab name, makes it throw. The default empty string is never parsed, since the handler
        /// runs only when the value actually changes.
        /// </summary>
        private static void SelectedTabChangedHandler(BindableObject bindable, object oldValue, object newValue)
        {
            var tab = (PrimaryNavTab)Enum.Parse(typeof(PrimaryNavTab), (string)newValue);
            ((PrimaryNavigation)bindable).ViewModel.Selected(tab);
        }

        public bool IsRootPage
        {
            get
            {
                return (bool)GetValue(IsRootPageProperty);
            }
            set
            {
                SetValue(IsRootPageProperty, value);
            }
        }
        public static readonly BindableProperty IsRootPageProperty =
        BindableProperty.Create(propertyName: nameof(IsRootPage),
                        returnType: typeof(bool),
                        declaringType: typeof(bool),
                        defaultValue: false,
                        propertyChanged: IsRootPageChangedHandler);
        /// <summary>
        /// The handler runs only on a real change, so the false default is never pushed. The view
        /// model keeps its own value until true is assigned.
        /// </summary>
        private static void IsRootPageChangedHandler(BindableObject bindable, object oldValue, object newValue)
        {
            ((PrimaryNavigation)bindable).ViewModel.IsRootPage = (bool)newValue;
        }


        public bool DoNotUpdateCaseNotifications
        {
            get
            {
                return (bool)GetValue(DoNotUpdateCaseNotificationsProperty);
            }
            set
            {
                SetValue(DoNotUpdateCaseNotificationsProperty, value);
            }
        }
        public static readonly BindableProperty DoNotUpdateCaseNotificationsProperty =
        BindableProperty.Create(propertyName: nameof(DoNotUpdateCaseNotifications),
                        returnType: typeof(bool),
                        declaringType: typeof(bool),
                        defaultValue: false,
                        propertyChanged: DoNotUpdateCaseNotificationsChangedHandler);
        private static void DoNotUpdateCaseNotificationsChangedHandler(BindableObject bindable, object oldValue, object newValue)
        {
            ((PrimaryNavigation)bindable).ViewModel.DoNotUpdateCaseNotifications = (bool)newValue;
        }

    }
}
