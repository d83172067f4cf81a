/*
 * A Xamarin.Forms page lists favorites in one of two modes: choosing a favorite, with a back
 * button, or browsing, with settings and search buttons. The constructor builds a view model and
 * the XAML layout. The same rebuild runs when a LanguageVM sends the Refresh message and on every
 * appearance after the first. Each rebuild swaps in a fresh FavoritesVM, resets the name scope,
 * reloads the XAML, raises the overlay containers and resets the navbar buttons.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System;
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;

namespace PrideRia.Core.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Favorites : SupportContentPage
    {
        /// <summary>
        /// Fixed at construction and passed to every new FavoritesVM, so rebuilds keep the page in
        /// the same mode.
        /// </summary>
        readonly bool _chooseFavorite;
        /// <summary>
        /// Lets the first OnAppearing skip the rebuild, because the constructor has just built the
        /// page.
        /// </summary>
        bool _firstLoad = true;
        public Favorites(bool chooseFavorite = false) : base(chooseFavorite ? "get-support-favorites" : "my-intel-favorites", null, true)
        {
            _chooseFavorite = chooseFavorite;
            BindingContext = new FavoritesVM(_chooseFavorite);

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Each RaiseChild moves a child to the top, so these overlays sit above the list and
            // the last one raised, noNetworkAlertContainer, ends up topmost.
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(questionsAlertContainer);
            contentContainer.RaiseChild(noNetworkNavigateAlertContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);

            if (_chooseFavorite)
            {
                Navbar.BackButtonVisible = true;
            }
            else
            {
                Navbar.SettingsButtonVisible = true;
                Navbar.SearchButtonVisible = true;
            }

            // Subscribe a message
            MessagingCenter.Subscribe<LanguageVM>(this, MessageKeys.Refresh.ToString(), (sender) =>
            {
                BindingContext = new FavoritesVM(_chooseFavorite);
                // Clearing the name scope lets InitializeComponent register the same x:Name
                // elements again without clashing with the old ones.
                ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                InitializeComponent();

                contentContainer.RaiseChild(spinnerContainer);
                contentContainer.RaiseChild(alertContainer);
                contentContainer.RaiseChild(questionsAlertContainer);
                contentContainer.RaiseChild(noNetworkNavigateAlertContainer);
                contentContainer.RaiseChild(noNetworkAlertContainer);

                if (_chooseFavorite)
                {
                    Navbar.BackButtonVisible = true;
                }
                else
                {
                    Navbar.SettingsButtonVisible = true;
                    Navbar.SearchButtonVisible = true;
                }
            });
        }

      

        protected override void OnAppearing()
        {
            // Runs on the first appearance only; later appearances rebuild the page to pick up
            // changed favorites.
            if (_firstLoad)
            {
                _firstLoad = false;
                base.OnAppearing();
                return;
            }

            // Force the list to refresh favorites.
            BindingContext = new FavoritesVM(_chooseFavorite);
            ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
            InitializeComponent();

            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(questionsAlertContainer);
            contentContainer.RaiseChild(noNetworkNavigateAlertContainer);
            contentContainer.RaiseChild(noNetworkAlertContainer);

            if (_chooseFavorite)
            {
                Navbar.BackButtonVisible = true;
            }
            else
            {
                Navbar.SettingsButtonVisible = true;
                Navbar.SearchButtonVisible = true;
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Clearing the selection removes the highlight so the same row can be tapped again; this
        /// raises the event once more with a null item.
        /// </summary>
        void ProductSelectFavoriteListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        void ProductListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
