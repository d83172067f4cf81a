/*
 * A tab bar that highlights the tabs named in a string passed to its constructor and turns taps
 * into navigation. It also relays appearing and disappearing events to its view model. A tap on a
 * highlighted tab is ignored. Tapping Get Started or Favorites replaces the app's main page with a
 * GetStarted page opened on the matching tab.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using PrideRia.Core.ViewModels;
using System.Linq;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetStartedTabsControl : ContentView
    {
        public GetStartedTabsControlVM ViewModel;
        /// <summary>
        /// Set only in the constructor; true marks a tab as current, so tapping it does nothing.
        /// </summary>
        readonly bool _getStartedActive, _favoritesActive, _supportHistoryActive;
        /// <summary>
        /// Cast to int and passed to GetStarted to choose its starting tab: Communities is 0 and
        /// Favorites is 1.
        /// </summary>
        enum GetStartedTab { Communities, Favorites }
        public GetStartedTabsControl(string visibleButtons)
        {
            ViewModel = new GetStartedTabsControlVM();
            this.BindingContext = ViewModel;

            InitializeComponent();

            var activeColor = Color.FromHex("#0071c5");
            // The match is a case-insensitive substring test, so "GetStarted,Favorites" highlights
            // both tabs; a null string throws here.
            if (visibleButtons.ToLower().Contains("getstarted"))
            {
                this.btnGetStartedIndicator.BackgroundColor = activeColor;
                this.btnGetStartedLabel.TextColor = activeColor;
                _getStartedActive = true;
            }
            if (visibleButtons.ToLower().Contains("favorites"))
            {
                this.btnFavoritesIndicator.BackgroundColor = activeColor;
                this.btnFavoritesLabel.TextColor = activeColor;
                _favoritesActive = true;
            }
            if (visibleButtons.ToLower().Contains("supporthistory"))
            {
                this.btnSupportHistoryIndicator.BackgroundColor = activeColor;
                this.btnSupportHistoryLabel.TextColor = activeColor;
                _supportHistoryActive = true;

                // Turn off updating.
                ViewModel.DoNotUpdateCaseNotifications = true;
            }

            btnGetStarted.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => GotoGetStarted()),
            });
            btnFavorites.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => GotoFavorites()),
            });
            btnSupportHistory.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => GotoSupportHistory()),
            });
        }

        /// <summary>
        /// ContentView has no appearing events of its own, so the hosting page must call these two
        /// methods, which pass them on to the view model.
        /// </summary>
        public void OnAppearing()
        {
            ViewModel.OnAppearing();
        }
        public void OnDisappearing()
        {
            ViewModel.OnDisappearing();
        }

        void GotoGetStarted()
        {
            if (_getStartedActive) return;
            // Setting MainPage discards the current navigation stack instead of pushing onto it,
            // so Back does not return here.
            Application.Current.MainPage = new NavigationPage(new GetStarted((int)GetStartedTab.Communities));
        }

        void GotoFavorites()
        {
            if (_favoritesActive) return;
            Application.Current.MainPage = new NavigationPage(new GetStarted((int)GetStartedTab.Favorites));
        }

        void GotoSupportHistory()
        {
            if (_supportHistoryActive) return;
        }

    }
}
