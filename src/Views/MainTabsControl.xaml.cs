/*
 * Shows either the three main tabs or the three support-request tabs, depending on keywords in a
 * string, and highlights the chosen tab in blue. The constructor creates the view model and sets
 * it as the binding context before the XAML loads, so the segment tabs and support-request
 * commands bound in XAML resolve against it. The three main tabs get their tap handlers here. Each
 * handler does nothing when its tab is already the current one, and otherwise replaces the app's
 * root page.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PrideRia.Core.ViewModels;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTabsControl : ContentView
    {
        public MainTabsControlVM ViewModel { get; set; }

        /// <summary>
        /// These are set once in the constructor, so a tap on the current tab returns without
        /// rebuilding the page.
        /// </summary>
        Boolean _getStartedActive;
		Boolean _favoritesActive;
		Boolean _supportHistoryActive;

		public MainTabsControl(string visibleButtons)
		{
            this.ViewModel = new MainTabsControlVM(visibleButtons);
            this.BindingContext = this.ViewModel;

		    InitializeComponent ();
            Color bgColor = Color.FromHex("#0071c5");

			// Matching is a case-insensitive substring test, and each matching keyword applies.
			// For example, "Favorites" lowers to "favorites", which shows all three main tabs,
			// highlights Favorites and sets _favoritesActive.
			if (visibleButtons.ToLower().Contains("getstarted"))
			{
				btnGetStarted.IsVisible = true;
				btnGetStarted.BackgroundColor = bgColor;
				btnGetStartedLabel.TextColor = bgColor;
				btnFavorites.IsVisible = true;
				btnSupportHistory.IsVisible = true;
				_getStartedActive = true;
			}
			if (visibleButtons.ToLower().Contains("favorites"))
			{
				btnGetStarted.IsVisible = true;
				btnFavorites.IsVisible = true;
				btnFavorites.BackgroundColor = bgColor;
				btnFavoritesLabel.TextColor = bgColor;
				btnSupportHistory.IsVisible = true;
				_favoritesActive = true;
			}
			if (visibleButtons.ToLower().Contains("supporthistory"))
			{
				btnGetStarted.IsVisible = true;
				btnFavorites.IsVisible = true;
				btnSupportHistory.IsVisible = true;
				btnSupportHistory.BackgroundColor = bgColor;
				btnSupportHistoryLabel.TextColor = bgColor;
				_supportHistoryActive = true;
			}
			if (visibleButtons.ToLower().Contains("supportrequestsummary"))
			{
				btnSummary.IsVisible = true;
				btnSummary.BackgroundColor = bgColor;
				btnSummaryLabel.TextColor = bgColor;
				btnDetails.IsVisible = true;
				btnActivity.IsVisible = true;
			}
			if (visibleButtons.ToLower().Contains("supportrequestdetails"))
			{
				btnSummary.IsVisible = true;
				btnDetails.IsVisible = true;
				btnDetails.BackgroundColor = bgColor;
				btnDetailsLabel.TextColor = bgColor;
				btnActivity.IsVisible = true;
			}
			if (visibleButtons.ToLower().Contains("supportrequestactivity"))
			{
				btnSummary.IsVisible = true;
				btnDetails.IsVisible = true;
				btnActivity.IsVisible = true;
				btnActivity.BackgroundColor = bgColor;
				btnActivityLabel.TextColor = bgColor;
			}
			btnGetStarted.GestureRecognizers.Add(
				new TapGestureRecognizer { Command = new Command(GotoGetStarted) });
			btnFavorites.GestureRecognizers.Add(
				new TapGestureRecognizer { Command = new Command(GotoFavorites) });
			btnSupportHistory.GestureRecognizers.Add(
				new TapGestureRecognizer { Command = new Command((GotoSupportHistory)) });
		}

		private void GotoGetStarted()
		{
			if (_getStartedActive) { return; }
			// Replacing MainPage with a new NavigationPage discards the current navigation stack.
			Application.Current.MainPage = new NavigationPage(new GetStarted());
		}

		private void GotoFavorites()
		{
			if (_favoritesActive) { return; }
			Application.Current.MainPage = new NavigationPage(new Favorites(false));
		}

		private void GotoSupportHistory()
		{
			if (_supportHistoryActive) { return; }
			// Navigation is left to LoginRouter, which receives this control.
			PrideRia.Core.Helpers.LoginRouter routeLogin = new Helpers.LoginRouter();
			  routeLogin.GotoSupportHistory(this);
		}
    }
}
