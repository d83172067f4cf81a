/*
 * Backs a navigation bar with a favorite toggle, back and close buttons and an updated-cases
 * subscription. SelectFavoriteCommand flips FavoritesButtonActive, edits the
 * SettingsController.FavoritesList string and broadcasts SaveFavorite or RemoveFavorite with
 * FavoriteIdentifier. NavBack and NavClose take a page id from the command parameter, compare it
 * case-insensitively, and choose between popping, removing pages under the current one, or
 * replacing MainPage with a fresh GetStarted root on a tab. OnAppearing and OnDisappearing
 * subscribe to and unsubscribe from "ShowUpdatedCasesNotification" as a pair, guarded by
 * DoNotUpdateCaseNotifications.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Views;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class NavbarControlVM : ViewModelBase
    {
        /// <summary>
        /// Each read builds a new dictionary, and every value is the enum member's own name, so the
        /// message sent for SaveFavorite is the string "SaveFavorite".
        /// </summary>
        public static Dictionary<MessageKeys, string> MessagesDictionary => new Dictionary<MessageKeys, string>
        {
            { MessageKeys.SaveFavorite, nameof(MessageKeys.SaveFavorite) },
            { MessageKeys.RemoveFavorite, nameof(MessageKeys.RemoveFavorite) },
            { MessageKeys.GoBackTroubleshooting, nameof(MessageKeys.GoBackTroubleshooting) },
            { MessageKeys.GoBackAdditionalDetails, nameof(MessageKeys.GoBackAdditionalDetails) },
            { MessageKeys.LoginGoBack, nameof(MessageKeys.LoginGoBack) }
        };
        private bool _favoritesButtonActive;
        public bool FavoritesButtonActive
        {
            get => _favoritesButtonActive;
            set => SetField(ref _favoritesButtonActive, value);
        }
        private bool _doNotUpdateCaseNotifications;
        public bool DoNotUpdateCaseNotifications
        {
            get => _doNotUpdateCaseNotifications;
            set => SetField(ref _doNotUpdateCaseNotifications, value);
        }

        /// <summary>
        /// Set this before SelectFavoriteCommand runs: it is both the text added to or removed from
        /// FavoritesList and the payload of the favorite messages.
        /// </summary>
        public string FavoriteIdentifier { get; set; }
        public ICommand SelectFavoriteCommand { get; }
        public ICommand NavBackCommand { get; }
        public ICommand NavCloseCommand { get; }

        public NavbarControlVM() : base(true)
        {
            FavoritesButtonActive = false;
            SelectFavoriteCommand = new Command(SelectFavorite);
            NavBackCommand = new Command<string>(NavBack);
            NavCloseCommand = new Command<string>(NavClose);
        }

        private string _updates;
        public string Updates
        {
            get => _updates;
            set => SetField(ref _updates, value);
        }

        private bool _updatesVisible;
        public bool UpdatesVisible
        {
            get => _updatesVisible;
            set => SetField(ref _updatesVisible, value);
        }

        /// <summary>
        /// Both this and OnDisappearing read the flag at call time, so its value when the page
        /// disappears decides whether the subscription made here is removed.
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

        private void SelectFavorite()
        {
            // The flag flips first, so its new value picks both the list edit and which message is
            // sent: false becomes true, the identifier is added and SaveFavorite goes out.
            FavoritesButtonActive = !FavoritesButtonActive;
            ToggleFavorite(FavoritesButtonActive);
            MessagingCenter.Send(this, FavoritesButtonActive ? MessagesDictionary[MessageKeys.SaveFavorite] : MessagesDictionary[MessageKeys.RemoveFavorite], FavoriteIdentifier);
        }

        /// <summary>
        /// A null pageId falls through to the generic stack check below; any other id is matched
        /// after ToUpperInvariant, so "settings" and "Settings" behave alike.
        /// </summary>
        private void NavBack(string pageId)
        {
            // Read before any navigation so a rebuilt GetStarted opens on the tab that was
            // selected when the button was pressed.
            var tab = SettingsController.SelectedTab;

            if (pageId != null)
            {
                switch (pageId.ToUpperInvariant())
                {
                    case "SUPPORTHISTORY":
                    {
                        Application.Current.MainPage = new NavigationPage(new GetStarted((int) SelectedTab.History));
                        break;
                    }
                    case "LOGIN":
                    {
                        // Login does no navigation here; it only broadcasts LoginGoBack for a
                        // subscriber to act on.
                        MessagingCenter.Send(this, MessagesDictionary[MessageKeys.LoginGoBack]);
                        break;
                    }
                    case "SETTINGS":
                    {
                        // Checks the page directly under the current one: with a stack of
                        // [GetStarted, Settings] the count is 2, index 0 is GetStarted, so the
                        // whole stack is replaced by a new GetStarted root instead of popping.
                        if (Application.Current.MainPage.Navigation.NavigationStack.Count > 1 &&
                            Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2].GetType() == typeof(GetStarted))
                        {
                            Application.Current.MainPage = new NavigationPage(new GetStarted((int) tab));
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PopAsync();
                        }
                        break;
                    }
                    default:
                    {
                        // PopAsync is not awaited here, so the two go-back messages are sent while
                        // the pop may still be running.
                        Application.Current.MainPage.Navigation.PopAsync();
                        MessagingCenter.Send(this, MessagesDictionary[MessageKeys.GoBackTroubleshooting]);
                        MessagingCenter.Send(this, MessagesDictionary[MessageKeys.GoBackAdditionalDetails]);
                        break;
                    }
                }

                return;
            }

            // Same check as the Settings case, but the pop branch also sends both go-back
            // messages.
            if (Application.Current.MainPage.Navigation.NavigationStack.Count > 1 &&
                Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2].GetType() == typeof(GetStarted))
            {
                Application.Current.MainPage = new NavigationPage(new GetStarted((int) tab));
            }
            else
            {
                Application.Current.MainPage.Navigation.PopAsync();
                MessagingCenter.Send(this, MessagesDictionary[MessageKeys.GoBackTroubleshooting]);
                MessagingCenter.Send(this, MessagesDictionary[MessageKeys.GoBackAdditionalDetails]);
            }
        }

        /// <summary>
        /// Static, so it touches no instance state; all work is queued on the main thread, and the
        /// async lambda lets the pops inside be awaited in order.
        /// </summary>
        private static void NavClose(string pageId)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var tab = SettingsController.SelectedTab;

                if (pageId != null)
                {
                    switch (pageId.ToUpperInvariant())
                    {
                        case "NOTIFICATIONPAGE":
                        case "SETTINGS":
                        {
                        if (Application.Current.MainPage.Navigation.NavigationStack.Count > 1 &&
                            Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2].GetType() == typeof(GetStarted))
                        {
                            Application.Current.MainPage = new NavigationPage(new GetStarted((int)tab));
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                        break;
                        }
                            case "SIGNUPLEGALINFO":
                            {
                            // Each pass removes the page just under the current one, so the pop
                            // then drops three pages in all: [A, B, C, D] becomes [A, B, D], then
                            // [A, D], then [A]. The stack needs at least four pages for the final
                            // pop to leave one behind.
                            for (int count = 0; count < 2; count++)
                            {
                                Application.Current.MainPage.Navigation.RemovePage(
                                    Application.Current.MainPage.Navigation.NavigationStack[
                                        Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                            }

                            await Application.Current.MainPage.Navigation.PopAsync();
                            break;
                        }
                            case "SIGNUPCONFIRMATION":
                            {
                            // Three removals plus the pop drop four pages: [A, B, C, D, E] ends as
                            // [A].
                            for (int count = 0; count < 3; count++)
                            {
                                Application.Current.MainPage.Navigation.RemovePage(
                                    Application.Current.MainPage.Navigation.NavigationStack[
                                        Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
                            }

                            await Application.Current.MainPage.Navigation.PopAsync();
                            break;
                        }
                        // These ids leave navigation unchanged.
                        case "CONTACTSUPPORTDETAILS":
                        case "REQUESTSUPPORTPRODSELECTION":
                        case "REQUESTSUPPORTPRODSELECTIONHIERARCHY":
                        case "REQUESTSUPPORTPRODSELECTIONTEXTSEARCH":
                        case "REQUESTSUPPORTPRODSELECTIONTYPESEARCH":
                        case "REQUESTSUPPORTPRODSELECTIONDISCONTINUED":
                        case "REQUESTSUPPORTADDITIONALDETAILS":
                        case "REQUESTSUPPORTDESCRIPTION":
                        case "REQUESTSUPPORTTROUBLESHOOTINGDETAILS":
                        case "REQUESTSUPPORTATTACHMENTS":
                            {
                                break;
                            }
                        case "SUPPORTHISTORY":
                        case "SUPPORTHISTORYCOMMENTS":
                        case "SUPPORTHISTORYSTATUS":
                        case "REQUESTSUPPORTCONFIRMATION":
                        {
                            // The stack is discarded and the app restarts on the History tab,
                            // whatever tab was selected before.
                            Application.Current.MainPage = new NavigationPage(new GetStarted((int)SelectedTab.History));
                            break;
                        }
                        case "LANGUAGE":
                            {
                                Application.Current.MainPage = new NavigationPage(new GetStarted((int)SelectedTab.Home));
                                break;
                            }
                        case "INITIALVIEW":
                        case "REFRESHDATA":
                        case "GIVEFEEDBACK":
                        case "TERMSOFUSE":
                        case "TRADEMARKS":
                        case "PRIVACY":
                        case "SIGNUPACCOUNTINFO":
                        case "PROFILE":
                        {
                            // Unlike the Settings check, this looks two pages below the current
                            // one: for [GetStarted, X, Profile] index 0 is GetStarted, so the root
                            // is rebuilt on the saved tab.
                            if (Application.Current.MainPage.Navigation.NavigationStack.Count >= 3 &&
                                Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 3].GetType() == typeof(GetStarted))
                            {
                                Application.Current.MainPage = new NavigationPage(new GetStarted((int)tab));
                            }
                            else
                            {
                                // With more than two pages, the page under the current one is
                                // removed before popping, so two pages go: [Home, A, B, Profile]
                                // becomes [Home, A]. With two or fewer, only the current page is
                                // popped.
                                if (Application.Current.MainPage.Navigation.NavigationStack.Count > 2)
                                {
                                    Application.Current.MainPage.Navigation.RemovePage(
                                        Application.Current.MainPage.Navigation.NavigationStack[
                                            Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);

                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                                else
                                {
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                            }
                            break;
                        }
                        default:
                        {
                            await Application.Current.MainPage.Navigation.PopAsync();
                            break;
                        }
                    }

                    return;
                }

                // Without a page id this matches NavBack's null path but sends no go-back
                // messages.
                if (Application.Current.MainPage.Navigation.NavigationStack.Count > 1 &&
                    Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2].GetType() == typeof(GetStarted))
                {
                    Application.Current.MainPage = new NavigationPage(new GetStarted((int)tab));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            });
        }

        private void ToggleFavorite(bool addFavorite)
        {
            if (addFavorite)
            {
                // Adding appends the identifier directly with no separator, and only when
                // HelperMethods.IsFavorite reports it absent: "AB" plus "C" gives "ABC".
                if (!HelperMethods.IsFavorite(FavoriteIdentifier))
                {
                    SettingsController.FavoritesList += FavoriteIdentifier;
                }
            }
            else
            {
                var favorites = SettingsController.FavoritesList;
                if (favorites.Contains(FavoriteIdentifier))
                {
                    // Replace removes every occurrence of the identifier as plain text, for
                    // example "ABC" without "B" gives "AC"; the list is written back even when
                    // nothing changed.
                    favorites = favorites.Replace(FavoriteIdentifier, "");
                }
                SettingsController.FavoritesList = favorites;
            }
        }

        private void ShowUpdates(int updates)
        {
        }

        private void ClearUpdates()
        {
            UpdatesVisible = false;
        }
    }
}
