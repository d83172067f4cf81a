/*
 * Lets the user search products by text and pick one. The view model is the binding context, and
 * the controls are built in code. Taps call the view model's commands, and the spinner, no-results
 * note and error dialogs follow its flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideRia.Core.Controls;
using PrideRia.Core.Converters;
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using Xamarin.Forms.PlatformConfiguration;
using Plugin.Permissions.Abstractions;
using PCLStorage;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequestSupportProdSelectionTextSearch: SupportContentPage
	{
		#region Fields

		private readonly RequestSupportProdSelectionTextSearchVM _viewModel;
		Grid grid;
		NavbarControl Navbar;
		AbsoluteLayout contentContainer;
		AbsoluteLayout spinnerContainer;
		ColorProgressBar statusBar;
		CustomEntry searchBarEntry;
		StackLayout searchBarButtonContainer;
		Image searchBarButton;
		ListView resultsList;
		AlertDialogControl alertContainer;
		AlertDialogControl questionsAlertContainer;
		AlertDialogControl noNetworkAlertContainer;
		AlertDialogControl noNetworkSearchAlertContainer;
		AlertDialogControl alertErrorContainer;

		#endregion

		public RequestSupportProdSelectionTextSearch() : base("get-support-request-text-search", null, true)
		{
			_viewModel = new RequestSupportProdSelectionTextSearchVM();
			BindingContext = _viewModel;
			NavigationPage.SetHasNavigationBar(this, false);
			// Must run before the template line below, since it creates resultsList.
			InitializeComponent();

			// The results show the products the view model found, with the template of CreateSearchListItemTemplate
			resultsList.ItemTemplate = CreateSearchListItemTemplate();
		}

		/// <summary>
		/// The search button: closes the keyboard and searches for the text typed.
		/// </summary>
		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			searchBarEntry.Unfocus();
			// The same container's other recognizer runs CloseSearchCommand on each tap; this one
			// searches only while ShowSearchIcon is true.
			if (_viewModel.ShowSearchIcon)
			{
				_viewModel.SearchCommand.Execute(null);
			}
		}

		/// <summary>
		/// A result row: goes on with the product of the row.
		/// </summary>
		void GridGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// The sender is the row label, whose BindingContext is the row's item; items that are
			// not products are ignored.
			var product = (sender as BindableObject)?.BindingContext as SalesforceProduct;
			if (product != null && _viewModel.NextPageCommand.CanExecute(product))
			{
				_viewModel.NextPageCommand.Execute(product);
			}
		}

		/// <summary>
		/// Dialogs are added to the content layout after the list, so they draw over it. The list
		/// header holds the questions and search bar, so they scroll with the results.
		/// </summary>
		private void InitializeComponent()
		{
			ShowSearchIconToImageConverter showIconConverter = new ShowSearchIconToImageConverter ();
			Resources = new ResourceDictionary ();
			Resources.Add ("ShowIconConverter", showIconConverter);

			// Page grid
			grid = new Grid ();
			grid.RowDefinitions.Add (new RowDefinition { Height = ((IMarkupExtension<GridLength>)new TopNavHeightExtension ()).ProvideValue (null) });
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			grid.RowDefinitions.Add (new RowDefinition { Height = ((IMarkupExtension<GridLength>)new BottomNavHeightExtension ()).ProvideValue (null) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			// Navigation bar
			Navbar = new NavbarControl ();
			Grid.SetRow (Navbar, 0);
			Grid.SetColumn (Navbar, 0);
			Navbar.PageName = "RequestSupportTitle".Translate ();
			Navbar.SetValue (NavbarControl.BackButtonVisibleProperty, true);
			Navbar.SetValue (NavbarControl.CloseButtonVisibleProperty, true);
			Navbar.SetValue (NavbarControl.PageIdProperty, "RequestSupportProdSelectionTextSearch");
			grid.Children.Add (Navbar);

			contentContainer = new AbsoluteLayout ();
			Grid.SetRow (contentContainer, 1);
			Grid.SetColumn (contentContainer, 0);

			// Spinner
			spinnerContainer = new AbsoluteLayout ();
			spinnerContainer.SetBinding (IsVisibleProperty, new Binding ("SpinnerVisible"));
			AbsoluteLayout.SetLayoutFlags (spinnerContainer, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (spinnerContainer, new Rectangle (0, 0, 1, 1));

			ContentView spinnerBackground = new ContentView ();
			spinnerBackground.Style = (Style)Application.Current.Resources["activityIndicatorBackground"];
			spinnerContainer.Children.Add (spinnerBackground);

			SpinnerControl activityIndicator = new SpinnerControl ();
			activityIndicator.VerticalOptions = LayoutOptions.CenterAndExpand;
			activityIndicator.Style = (Style)Application.Current.Resources["activityIndicator"];
			spinnerContainer.Children.Add (activityIndicator);
			contentContainer.Children.Add (spinnerContainer);

			StackLayout mainContainer = new StackLayout ();
			AbsoluteLayout.SetLayoutFlags (mainContainer, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (mainContainer, new Rectangle (0, 0, 1, 1));

			// Question header
			StackLayout questionHeader = new StackLayout ();
			questionHeader.Style = (Style)Application.Current.Resources ["questionHeader"];

			Label questionTitle = new Label ();
			questionTitle.Text = "Selection".Translate ();
			questionTitle.Style = (Style)Application.Current.Resources ["questionTitle"];
			questionHeader.Children.Add (questionTitle);

			// Progress Bar
			statusBar = new ColorProgressBar ();
			statusBar.Style = (Style)Application.Current.Resources["statusBar"];
			statusBar.SetBinding(ProgressBar.ProgressProperty, new Binding("Progress"));
			statusBar.BarColor = (Color)Application.Current.Resources ["accentblue"];
			questionHeader.Children.Add (statusBar);
			mainContainer.Children.Add (questionHeader);

			// Search Question List
			resultsList = new ListView ();
			resultsList.SetBinding (ListView.ItemsSourceProperty, new Binding ("Results"));

			StackLayout questionsContainer = new StackLayout ();

			Label mainQuestion = new Label ();
			mainQuestion.Style = (Style)Application.Current.Resources ["mainQuestion"];
			mainQuestion.SetBinding (Label.TextProperty, new Binding ("MainQuestionText"));
			questionsContainer.Children.Add (mainQuestion);

			Label questionHelpText = new Label ();
			questionHelpText.Style = (Style)Application.Current.Resources ["questionHelpText"];
			questionHelpText.SetBinding (Label.TextProperty, new Binding ("QuestionHelpText"));
			questionsContainer.Children.Add (questionHelpText);

			Label subQuestion = new Label ();
			subQuestion.Style = (Style)Application.Current.Resources ["subQuestion"];
			subQuestion.SetBinding (Label.TextProperty, new Binding ("SubQuestionText"));
			questionsContainer.Children.Add (subQuestion);

			// Text Search Fields
			Label inputPlaceholder = new Label ();
			inputPlaceholder.Text = "SearchPlaceHolder".Translate();
			inputPlaceholder.Style = (Style)Application.Current.Resources ["inputPlaceholder"];
			questionsContainer.Children.Add (inputPlaceholder);

			StackLayout searchBarContainer = new StackLayout ();
			searchBarContainer.BackgroundColor = Color.White;
			searchBarContainer.Orientation = StackOrientation.Horizontal;
			searchBarContainer.HeightRequest = 43.0;
			searchBarContainer.Margin = new Thickness (0, 10, 0, 10);
			searchBarContainer.Padding = new Thickness(15, 0, 15, 0);

			StackLayout searchBarEntryContainer = new StackLayout ();
			searchBarEntryContainer.Style = (Style)Application.Current.Resources["searchBarEntryContainer"];

			searchBarEntry = new CustomEntry ();
			searchBarEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
			searchBarEntry.HeightRequest = 38;
			searchBarEntry.Style = (Style)Application.Current.Resources ["borderlessEntry"];
			searchBarEntry.SetBinding(Entry.TextProperty, new Binding("SearchText"));
			searchBarEntryContainer.Children.Add (searchBarEntry);
			searchBarContainer.Children.Add (searchBarEntryContainer);

			searchBarButtonContainer = new StackLayout ();
			searchBarButtonContainer.Style = (Style)Application.Current.Resources ["searchBarImageContainer"];
			searchBarButtonContainer.Padding = new Thickness (5, 9, 5, 9);

			TapGestureRecognizer tapggestureClose = new TapGestureRecognizer();
			tapggestureClose.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseSearchCommand"));
			searchBarButtonContainer.GestureRecognizers.Add(tapggestureClose);

			TapGestureRecognizer tapggestureSearch = new TapGestureRecognizer();
			tapggestureSearch.Tapped += TapGestureRecognizer_Tapped;
			searchBarButtonContainer.GestureRecognizers.Add(tapggestureSearch);

			searchBarButton = new Image ();
			searchBarButton.SetBinding (Image.SourceProperty, new Binding ("ShowSearchIcon", converter: showIconConverter));
			searchBarButton.Style = (Style)Application.Current.Resources ["searchBarImage"];
			searchBarButtonContainer.Children.Add (searchBarButton);
			searchBarContainer.Children.Add (searchBarButtonContainer);
			questionsContainer.Children.Add (searchBarContainer);

			// No Search Results
			StackLayout searchesContainer = new StackLayout ();
			searchesContainer.SetBinding (IsVisibleProperty, new Binding ("NoSearchResultsVisible"));
			searchesContainer.Margin= new Thickness (0, 10, 0, 10);
			searchesContainer.Padding= new Thickness (15, 0, 15, 0);

			Label noResultsPlaceholder = new Label ();
			noResultsPlaceholder.Text="NoResults".Translate();
			searchesContainer.Children.Add (noResultsPlaceholder);
			questionsContainer.Children.Add (searchesContainer);

			// Search Question List Header
			resultsList.Header = questionsContainer;

			resultsList.ItemTemplate = new DataTemplate(() => 
			{
				Grid mainGridInQuestion = new Grid { Style = (Style)Application.Current.Resources["mainGridClass"] };
				switch(Device.RuntimePlatform)
				{
					case Device.iOS:
						mainGridInQuestion.Margin = new Thickness(8, 0, 8, 20);
						break;
					case Device.Android:
						mainGridInQuestion.Margin = new Thickness(5,0,8,20);
						break;
				}
				var selectionLabel = new Label { Style = (Style)Application.Current.Resources["resultContentLabelClass"] };
				selectionLabel.SetBinding(Label.TextProperty, new Binding("Text"));
				NavigationLabelGestureRecognizer gestureRecognizer = new NavigationLabelGestureRecognizer();
				gestureRecognizer.Tapped += GridGestureRecognizer_Tapped;
				selectionLabel.GestureRecognizers.Add(gestureRecognizer);
				mainGridInQuestion.Children.Add(selectionLabel, 0, 0);
				return new ViewCell { View = mainGridInQuestion };
			});
			mainContainer.Children.Add (resultsList);
			contentContainer.Children.Add (mainContainer);

			// Error messages
			alertContainer = new AlertDialogControl ();
			AbsoluteLayout.SetLayoutFlags (alertContainer, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (alertContainer, new Rectangle (0, 0, 1, 1));
			alertContainer.SetBinding (IsVisibleProperty, new Binding ("ShowErrorMessage"));
			alertContainer.ImgSource = "icon_error.png";
			alertContainer.TitleText = "Error".Translate ();

			alertContainer.DescriptionText = "SearchErrorMessage".Translate();

			alertContainer.ButtonText = "Retry".Translate();

			alertContainer.Button2Text = "Cancel".Translate();
			alertContainer.TwoButtonsVisible = true;

			alertContainer.SetBinding (AlertDialogControl.Button1CommandProperty, new Binding ("RetrySearchCommand"));
			alertContainer.SetBinding (AlertDialogControl.Button2CommandProperty, new Binding ("CloseAlertAndRedirectCommand"));
			contentContainer.Children.Add (alertContainer);

			questionsAlertContainer = new AlertDialogControl ();
			AbsoluteLayout.SetLayoutFlags (questionsAlertContainer, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (questionsAlertContainer, new Rectangle (0, 0, 1, 1));
			questionsAlertContainer.SetBinding (IsVisibleProperty, new Binding ("ShowQuestionsErrorMessage"));
			questionsAlertContainer.ImgSource = "icon_error.png";
			questionsAlertContainer.TitleText = "Error".Translate ();

			questionsAlertContainer.DescriptionText = "QuestionsErrorMessage".Translate ();

			questionsAlertContainer.ButtonText = "Retry".Translate ();

			questionsAlertContainer.Button2Text = "Close".Translate ();
			questionsAlertContainer.TwoButtonsVisible = true;

			questionsAlertContainer.SetBinding (AlertDialogControl.Button1CommandProperty, new Binding ("NextPageCommand"));
			questionsAlertContainer.SetBinding (AlertDialogControl.Button1CommandParameterProperty, new Binding ("GetCommandParameter"));
			questionsAlertContainer.SetBinding (AlertDialogControl.Button2CommandProperty, new Binding ("CloseAlertCommand"));
			contentContainer.Children.Add (questionsAlertContainer);

			// No network
			noNetworkAlertContainer = new AlertDialogControl ();
			AbsoluteLayout.SetLayoutFlags (noNetworkAlertContainer, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (noNetworkAlertContainer, new Rectangle (0, 0, 1, 1));
			noNetworkAlertContainer.SetBinding (IsVisibleProperty, new Binding ("ShowNoNetworkErrorMessage"));
			noNetworkAlertContainer.ImgSource = "icon_error.png";
			noNetworkAlertContainer.TitleText = "Error".Translate ();

			noNetworkAlertContainer.DescriptionText = "NoNetworkConnection".Translate ();

			noNetworkAlertContainer.ButtonText = "Retry".Translate ();

			noNetworkAlertContainer.Button2Text = "Close".Translate ();
			noNetworkAlertContainer.TwoButtonsVisible = true;

			noNetworkAlertContainer.SetBinding (AlertDialogControl.Button1CommandProperty, new Binding ("NextPageCommand"));
			noNetworkAlertContainer.SetBinding (AlertDialogControl.Button1CommandParameterProperty, new Binding ("GetCommandParameter"));
			noNetworkAlertContainer.SetBinding (AlertDialogControl.Button2CommandProperty, new Binding ("CloseAlertCommand"));
			contentContainer.Children.Add (noNetworkAlertContainer);

			noNetworkSearchAlertContainer = new AlertDialogControl ();
			AbsoluteLayout.SetLayoutFlags (noNetworkSearchAlertContainer, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (noNetworkSearchAlertContainer, new Rectangle (0, 0, 1, 1));
			noNetworkSearchAlertContainer.SetBinding (IsVisibleProperty, new Binding ("ShowNoNetworkSearchErrorMessage"));
			noNetworkSearchAlertContainer.ImgSource = "icon_error.png";
			noNetworkSearchAlertContainer.TitleText = "Error".Translate ();

			noNetworkSearchAlertContainer.DescriptionText = "NoNetworkConnection".Translate ();

			noNetworkSearchAlertContainer.ButtonText = "Retry".Translate ();

			noNetworkSearchAlertContainer.Button2Text = "Close".Translate ();
			noNetworkSearchAlertContainer.TwoButtonsVisible = true;

			noNetworkSearchAlertContainer.SetBinding (AlertDialogControl.Button1CommandProperty, new Binding ("RetrySearchCommand"));
			noNetworkSearchAlertContainer.SetBinding (AlertDialogControl.Button2CommandProperty, new Binding ("CloseAlertCommand"));
			contentContainer.Children.Add (noNetworkSearchAlertContainer);

			// Load error
			alertErrorContainer = new AlertDialogControl ();
			AbsoluteLayout.SetLayoutFlags (alertErrorContainer, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (alertErrorContainer, new Rectangle (0, 0, 1, 1));
			alertErrorContainer.SetBinding (IsVisibleProperty, new Binding ("ShowLoadErrorMessage"));
			alertErrorContainer.ImgSource = "icon_error.png";
			alertErrorContainer.TitleText = "Error".Translate ();

			alertErrorContainer.DescriptionText = "FailedToLoadData".Translate ();

			alertErrorContainer.ButtonText = "Retry".Translate ();

			alertErrorContainer.Button2Text = "Cancel".Translate ();
			alertErrorContainer.TwoButtonsVisible = true;

			alertErrorContainer.SetBinding (AlertDialogControl.Button1CommandProperty, new Binding ("RetryLoadCommand"));
			alertErrorContainer.SetBinding (AlertDialogControl.Button2CommandProperty, new Binding ("ErrorCancelCommand"));
			contentContainer.Children.Add (alertErrorContainer);
			grid.Children.Add (contentContainer);

			// Bottom navigation
			PrimaryNavigation primaryNavigation = new PrimaryNavigation ();
			Grid.SetRow (primaryNavigation, 2);
			Grid.SetColumn (primaryNavigation, 0);
			primaryNavigation.SetValue (PrimaryNavigation.SelectedTabProperty, "GetSupport");
			grid.Children.Add (primaryNavigation);

			Content = grid;
		}
	}
}
