/*
 * View model for a search screen with a products tab, searched locally, and a support tab,
 * searched through SalesforceApiController. Setting SearchText to text of at least the minimum
 * length queues SearchAsync on the main thread; shorter text empties the product results and shows
 * the example panel instead. The product search scans in-memory lists from SqliteController in a
 * fixed order (code names, products, order codes, spec codes, graphics, sockets) and stops at 26
 * results. ToggleCompare updates the compare list held by SettingsController and calls
 * MessagingHelper.RefreshCompare. The constructor subscribes to the RefreshCompare message so that
 * every shown result's compare flags are synced again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

using PrideRia.Core.Models;
using PrideRia.Core.Controllers;
using PrideRia.Core.Views;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.ViewModels
{
	public class SearchVM : ViewModelBase
	{
		/// <summary>
		/// Cap on the combined result list across all sources in one product search. Each source
		/// loop stops as soon as the list holds this many, so later sources may add nothing.
		/// </summary>
		private const int MAX_LIST_LENGTH = 26;

		private string _searchText;
		private int _searchToggleHeight;
		private ObservableCollection<SearchDataResult> _results;
		private ObservableCollection<SearchDataResult> _codeNameResults;
		private ObservableCollection<Case> _supportRequestResults;
		private bool _productTabSelected;
		private bool _supportTabSelected;
		private bool _resultsVisible;
		private bool _codeNamesVisible;
		private bool _exampleVisible;
		private bool _showTabs;
		private bool _isFocused;

		bool _showNoNetworkErrorMessage;
		bool _showErrorMessage;
		bool _showSearchErrorMessage;
		int _compareProductCount;
		bool _compareVisible;
		bool _showCompareQueueFull;

		public string SearchText
		{
			get { return _searchText; }
			set
			{
				// The search logic runs only when SetField returns true, so assigning the same
				// text again does not start a second search.
				if (SetField(ref _searchText, value))
				{					
					if (_searchText != null && _searchText.Length >= SalesforceApiController.MinimumProductSearchLength)
					{
						ExampleVisible = false;
						ResultsVisible = true;

						// A property setter cannot await, so the search is queued on the main
						// thread with this value. If more typing changes the text before it runs,
						// SearchAsync sees the mismatch and returns. For example, typing "ab" then
						// "abc" quickly drops the search for "ab".
						Device.BeginInvokeOnMainThread(async () => await SearchAsync(value));
					}
					else
					{
						// Only the product list is emptied here; SupportRequestResults keeps
						// whatever it last held.
						Results = new ObservableCollection<SearchDataResult>();
						ResultsVisible = false;
						ExampleVisible = true;
					}
				}
			}
		}

		public int SearchToggleHeight
		{
			get { return _searchToggleHeight; }
			set { SetField(ref _searchToggleHeight, value); }
		}

		public ObservableCollection<SearchDataResult> Results
		{
			get { return _results; }
			set { SetField(ref _results, value); }
		}

		public ObservableCollection<SearchDataResult> CodeNameResults
		{
			get { return _codeNameResults; }
			set { SetField(ref _codeNameResults, value); }
		}

		public ObservableCollection<Case> SupportRequestResults
		{
			get { return _supportRequestResults; }
			set { SetField(ref _supportRequestResults, value); }
		}

		public bool ProductTabSelected
		{
			get { return _productTabSelected; }
			set { SetField(ref _productTabSelected, value); }
		}
		public bool SupportTabSelected
		{
			get { return _supportTabSelected; }
			set { SetField(ref _supportTabSelected, value); }
		}

		public bool ResultsVisible
		{
			get { return _resultsVisible; }
			set { SetField(ref _resultsVisible, value); }
		}

		public bool CodeNamesVisible
		{
			get { return _codeNamesVisible; }
			set { SetField(ref _codeNamesVisible, value); }
		}

		public bool ExampleVisible
		{
			get { return _exampleVisible; }
			set { SetField(ref _exampleVisible, value); }
		}

		public bool ShowTabs
		{
			get { return _showTabs; }
			set { SetField(ref _showTabs, value); }
		}

		public bool IsFocused
		{
			get { return _isFocused; }
			set
			{
				// A focus change recomputes visibility from the current text length. The compare
				// banner and the queue-full notice are hidden whenever the results are hidden.
				if (SetField(ref _isFocused, value))
				{
					if (_searchText == null || _searchText.Length < SalesforceApiController.MinimumProductSearchLength)
					{
						ExampleVisible = true;
						ResultsVisible = false;
						CompareVisible = false;
						ShowCompareQueueFull = false;
					}
					else
					{
						ExampleVisible = false;
						ResultsVisible = true;

						// The compare banner appears only when at least one product is already
						// queued for comparison.
						CompareVisible = CompareProductCount > 0;
						ShowCompareQueueFull = HelperMethods.IsCompareQueueFull();
					}
				}
			}
		}

		public bool ShowNoNetworkErrorMessage
		{
			get { return _showNoNetworkErrorMessage; }
			set { SetField(ref _showNoNetworkErrorMessage, value); }
		}

		public bool ShowErrorMessage
		{
			get { return _showErrorMessage; }
			set { SetField(ref _showErrorMessage, value); }
		}

		public bool ShowSearchErrorMessage
		{
			get { return _showSearchErrorMessage; }
			set { SetField(ref _showSearchErrorMessage, value); }
		}

		public int CompareProductCount
		{
			get { return _compareProductCount; }
			set { SetField(ref _compareProductCount, value); }
		}

		public bool CompareVisible
		{
			get { return _compareVisible; }
			set { SetField(ref _compareVisible, value); }
		}

		public bool ShowCompareQueueFull
		{
			get { return _showCompareQueueFull; }
			set { SetField(ref _showCompareQueueFull, value); }
		}

		public ICommand SelectProductsTabCommand { get; protected set; }
		public ICommand SelectSupportTabCommand { get; protected set; }

		public ICommand RetrySearchCommand { get; protected set; }
		public ICommand SelectProductCommand { get; protected set; }
		public ICommand SelectRequestCommand { get; protected set; }

		public ICommand CloseAlertCommand { get; protected set; }

		public ICommand CompareQueueCommand { get; protected set; }

		public SearchVM()
		{
			Results = new ObservableCollection<SearchDataResult>();

			ProductTabSelected = true;
			SupportTabSelected = false;

			// Login state is read once, at construction; the tabs do not appear or disappear later
			// from anything in this class.
			ShowTabs = SalesforceApiController.LoggedIn();
			// The tab strip's height is 43 when tabs are shown and 0 when they are not, which
			// collapses it.
			SearchToggleHeight = ShowTabs ? 43 : 0;

			SelectProductCommand = new Command<SearchDataResult>(async (result) => await SelectProduct(result));
			SelectRequestCommand = new Command<Case>(async (result) => await SelectRequest(result));

			// Switching tabs reruns the search with the current text so the newly selected tab
			// fills. With null or empty text, SearchAsync returns at once.
			SelectProductsTabCommand = new Command(async () =>
				{
					ProductTabSelected = true;
					SupportTabSelected = false;

					await SearchAsync(_searchText);
				});
			SelectSupportTabCommand = new Command(async () =>
				{
					ProductTabSelected = false;
					SupportTabSelected = true;

					await SearchAsync(_searchText);
				});

			RetrySearchCommand = new Command(async () => await SearchAsync(_searchText));
			CloseAlertCommand = new Command(CloseAlert);

			CompareQueueCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsCompareProductsQueue()));

			// Initial badge count; RefreshCompare keeps it current afterwards.
			CompareProductCount = SettingsController.ProductCompareList.Count;

			// The handler hands RefreshCompare to the main thread because that method sets bound
			// properties and walks Results.
			MessagingCenter.Subscribe<MessagingHelper>(this, MessagingHelper.MessagesDictionary[MessageKeys.RefreshCompare], (sender) =>
			{
				Device.BeginInvokeOnMainThread(RefreshCompare);
			});
		}
			
		/// <summary>
		/// Code-name results open the series page. Other results look up their row in SQLite by the
		/// product id of either Product or GraphicsSocket, checked in that order. A result with
		/// neither set and not a code name does nothing.
		/// </summary>
		public async Task SelectProduct(SearchDataResult result)
		{
			if (result.IsCodeName)
			{
				await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsSeries(result.CodeName));
			}
			else
			{
				var products = new List<Product>();

				if (result.Product != null)
				{
					try
					{
						products = SqliteController.SharedInstance.GetProductsById(result.Product.ProductId.ToString(), true).ToList();
					}
					catch(Exception ex)
					{
						HelperMethods.ReportUserError($"Search:GetProductsById({result.Product.ProductId}) failed", ex);
						ShowErrorMessage = true;
						return;
					}

					// Navigation happens only for exactly one row. Any other count, including
					// zero, is reported and raises the error flag.
					if (products.Count == 1)
					{
						await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsDetailsHome(new SeriesProduct(products.First()), products.First().CategoryName));

						return;
					}

					HelperMethods.ReportUserError($"Search:Received multiple products for a single id: GetProductsById({result.Product.ProductId})");
					ShowErrorMessage = true;
				}
				else if (result.GraphicsSocket != null)
				{
					try
					{
						products = SqliteController.SharedInstance.GetProductsById(result.GraphicsSocket.ProductId.ToString(), true).ToList();
					}
					catch(Exception ex)
					{
						HelperMethods.ReportUserError($"Search:GetProductsById({result.GraphicsSocket.ProductId}) failed", ex);
						ShowErrorMessage = true;
						return;
					}

					if (products.Count == 1)
					{
						await Application.Current.MainPage.Navigation.PushAsync(new ProdSpecsDetailsHome(new SeriesProduct(products.First()), products.First().CategoryName));

						return;
					}

					HelperMethods.ReportUserError($"Search:Received multiple products for a single id: GetProductsById({result.GraphicsSocket.ProductId})");
					ShowErrorMessage = true;
				}
			}
		}

		public async Task SelectRequest(Case request)
		{
			await Application.Current.MainPage.Navigation.PushAsync(new SupportRequestSummary(request));
		}

		/// <summary>
		/// Product-tab work runs synchronously over in-memory lists. Only the support tab awaits a
		/// network call.
		/// </summary>
		public async Task SearchAsync(string searchString)
		{
			// A search for text that has changed since is dropped, so that only the latest shows.
			if (string.IsNullOrEmpty(searchString) || searchString != _searchText)
			{
				return;
			}

			// Product is checked first, so if both tab flags were true, only the product search
			// would run.
			if (ProductTabSelected)
			{
				ResultsVisible = true;
				CompareVisible = CompareProductCount > 0;
				ShowCompareQueueFull = HelperMethods.IsCompareQueueFull();

				// Escaping makes every character of the query literal. With IgnoreCase, the
				// pattern acts as a case-insensitive substring test on text without line breaks;
				// for example, "i7" matches "Core i7-8700".
				var regex = new Regex(string.Format("^.*{0}.*$", Regex.Escape(searchString)), RegexOptions.IgnoreCase);
				var results = new ObservableCollection<SearchDataResult>();
				// Set back to false and then raised by any matching code name, even one that falls
				// beyond the cap.
				CodeNamesVisible = false;

				if (SqliteController.CodeNames != null)
				{
					foreach (var codeName in SqliteController.CodeNames)
					{
						if (codeName.Name != null && regex.IsMatch(codeName.Name))
						{
							CodeNamesVisible = true;

							// Code names are added first, so they always lead the list.
							if (results.Count < MAX_LIST_LENGTH)
							{								
								var tempCodeName = new SearchDataResult
								{
									Name = codeName.Name,
									CodeName = codeName,
									IsCodeName = true,
									IsSelectedForCompare = false
								};

								var displayText = HelperMethods.GetDisplayText(codeName.Name);
								tempCodeName.DisplayName = displayText[0];
								tempCodeName.SubText = displayText[1];

								results.Add(tempCodeName);

								if (results.Count == MAX_LIST_LENGTH)
								{
									break;
								}
							}							
						}
					}
				}

				// Unlike the later sources, products are not checked against names already in the
				// list.
				if (results.Count < MAX_LIST_LENGTH && SqliteController.Products != null)
				{
					foreach (var product in SqliteController.Products)
					{
						if (product.SearchableText != null && regex.IsMatch(product.SearchableText))
						{
							if (results.Count < MAX_LIST_LENGTH)
							{
								var tempProduct = new SearchDataResult
								{
									Name = product.Name,
									IsSelectedForCompare = SettingsController.IsInCompareList(product),
									Product = product
								};

								var displayText = HelperMethods.GetDisplayText(tempProduct.Name);

								// Toggling stays allowed for an item already queued, so it can be
								// removed, or while the queue still has room.
								tempProduct.ToggleCompareAllowed = tempProduct.IsSelectedForCompare || !HelperMethods.IsCompareQueueFull();

								// CanExecute reads this item's own flag through the closure.
								// RefreshCompare updates that flag and calls ChangeCanExecute so
								// the button state follows.
								tempProduct.ToggleCompareCommand = new Command<SearchDataResult>(ToggleCompare, (sdr) => tempProduct.ToggleCompareAllowed);

								tempProduct.DisplayName = displayText[0];
								tempProduct.SubText = displayText[1];

								results.Add(tempProduct);

								if (results.Count == MAX_LIST_LENGTH)
								{
									break;
								}
							}							
						}
					}
				}

				if (results.Count < MAX_LIST_LENGTH && SqliteController.OrderCodes != null)
				{
					foreach (var orderCode in SqliteController.OrderCodes)
					{
						// Checked before matching, so no regex work is done once the list is full.
						if (results.Count == MAX_LIST_LENGTH)
						{
							break;
						}

						if (orderCode.SearchableText != null && regex.IsMatch(orderCode.SearchableText))
						{
							// Skips a candidate whose Name is already listed, such as an order
							// code with the same name as a product. Each check scans the whole
							// current list.
							if (results.Count < MAX_LIST_LENGTH && results.All(x => x.Name != orderCode.Name))
							{
								var tempOrderCode = new SearchDataResult
								{
									Name = orderCode.Name,
									IsSelectedForCompare = SettingsController.IsInCompareList(orderCode),
									Product = orderCode
								};

								var displayText = HelperMethods.GetDisplayText(tempOrderCode.Name);

								tempOrderCode.ToggleCompareAllowed = tempOrderCode.IsSelectedForCompare || !HelperMethods.IsCompareQueueFull();

								tempOrderCode.ToggleCompareCommand = new Command<SearchDataResult>(ToggleCompare, (sdr) => tempOrderCode.ToggleCompareAllowed);

								tempOrderCode.DisplayName = displayText[0];
								tempOrderCode.SubText = displayText[1];

								results.Add(tempOrderCode);

								if (results.Count == MAX_LIST_LENGTH)
								{
									break;
								}
							}							
						}
					}
				}

				// Spec codes are searched only when the query starts with S or s; for example,
				// "s1234" qualifies and "1234" does not.
				if (results.Count < MAX_LIST_LENGTH && searchString.ToUpperInvariant().StartsWith("S") && SqliteController.SpecCodes != null)
				{
					foreach (var specCode in SqliteController.SpecCodes)
					{
						if (results.Count == MAX_LIST_LENGTH)
						{
							break;
						}

						if (specCode.SearchableText != null && regex.IsMatch(specCode.SearchableText))
						{
							if (results.Count < MAX_LIST_LENGTH && results.All(x => x.Name != specCode.Name))
							{
								var tempProduct = new SearchDataResult
								{
									Name = specCode.Name,
									IsSelectedForCompare = SettingsController.IsInCompareList(specCode),
									Product = specCode
								};

								var displayText = HelperMethods.GetDisplayText(tempProduct.Name);

								tempProduct.ToggleCompareAllowed = tempProduct.IsSelectedForCompare || !HelperMethods.IsCompareQueueFull();

								tempProduct.ToggleCompareCommand = new Command<SearchDataResult>(ToggleCompare, (sdr) => tempProduct.ToggleCompareAllowed);

								tempProduct.DisplayName = displayText[0];
								tempProduct.SubText = displayText[1];

								results.Add(tempProduct);

								if (results.Count == MAX_LIST_LENGTH)
								{
									break;
								}
							}							
						}
					}
				}

				if (results.Count < MAX_LIST_LENGTH && SqliteController.Graphics != null)
				{
					foreach (var graphic in SqliteController.Graphics)
					{
						if (results.Count == MAX_LIST_LENGTH)
						{
							break;
						}

						if (graphic.GraphicsSearchText != null && regex.IsMatch(graphic.GraphicsSearchText))
						{
							if (results.Count < MAX_LIST_LENGTH && results.All(x => x.Name != graphic.Name))
							{
								// Graphics and sockets go into GraphicsSocket rather than Product;
								// SelectProduct picks its lookup branch by which of the two is
								// set.
								var tempGraphic = new SearchDataResult
								{
									Name = graphic.Name,
									IsSelectedForCompare = SettingsController.IsInCompareList(graphic),
									GraphicsSocket = graphic
								};

								var displayText = HelperMethods.GetDisplayText(tempGraphic.Name);

								tempGraphic.ToggleCompareAllowed = tempGraphic.IsSelectedForCompare || !HelperMethods.IsCompareQueueFull();

								tempGraphic.ToggleCompareCommand = new Command<SearchDataResult>(ToggleCompare, (sdr) => tempGraphic.ToggleCompareAllowed);

								tempGraphic.DisplayName = displayText[0];
								tempGraphic.SubText = displayText[1];

								results.Add(tempGraphic);

								if (results.Count == MAX_LIST_LENGTH)
								{
									break;
								}
							}							
						}
					}
				}

				if (results.Count < MAX_LIST_LENGTH && SqliteController.Sockets != null)
				{
					foreach (var socket in SqliteController.Sockets)
					{
						if (results.Count == MAX_LIST_LENGTH)
						{
							break;
						}

						if (socket.SocketSearchText != null && regex.IsMatch(socket.SocketSearchText))
						{
							if (results.Count < MAX_LIST_LENGTH && results.All(x => x.Name != socket.Name))
							{
								var tempSocket = new SearchDataResult()
								{
									Name = socket.Name,
									IsSelectedForCompare = SettingsController.IsInCompareList(socket),
									GraphicsSocket = socket
								};

								var displayText = HelperMethods.GetDisplayText(tempSocket.Name);

								tempSocket.ToggleCompareAllowed = tempSocket.IsSelectedForCompare || !HelperMethods.IsCompareQueueFull();

								tempSocket.ToggleCompareCommand = new Command<SearchDataResult>(ToggleCompare, (sdr) => tempSocket.ToggleCompareAllowed);

								tempSocket.DisplayName = displayText[0];
								tempSocket.SubText = displayText[1];

								results.Add(tempSocket);

								if (results.Count == MAX_LIST_LENGTH)
								{
									break;
								}
							}							
						}
					}
				}

				// The finished collection replaces Results in one assignment, so the binding sees
				// a single change. The no-network flag is left as it was.
				Results = results;
				ShowSearchErrorMessage = false;
			}
			else if (SupportTabSelected)
			{
				// Without a connection, the flag is raised and the previous support results stay
				// on screen.
				if (!(NetworkController.SharedInstance.NetworkConnected))
				{
					ShowNoNetworkErrorMessage = true;
					return;
				}

				List<Case> result;
				try
				{
					result = await new SalesforceApiController().GetSupportHistoryByText(searchString);
				}
				catch (Exception ex)
				{
					HelperMethods.ReportUserError("Search:GetSupportHistoryByText failed", ex);
					ShowSearchErrorMessage = true;
					return;
				}

				// The text is compared again after the await because typing may have continued
				// during the request, so a stale response is discarded. A null result also leaves
				// the previous list in place.
				if (result != null && searchString == _searchText)
				{
					SupportRequestResults = new ObservableCollection<Case>(result);
					ShowNoNetworkErrorMessage = false;
					ShowSearchErrorMessage = false;
				}
			}
		}

		/// <summary>
		/// The item's flag is flipped first; settings are then changed only where they disagree
		/// with it. The refresh message is sent only when the add or remove call returns true.
		/// </summary>
		public void ToggleCompare(SearchDataResult product)
		{
			if (product == null)
			{
				return;
			}

			product.IsSelectedForCompare = !product.IsSelectedForCompare;

			if (product.IsSelectedForCompare && !SettingsController.IsInCompareList(product))
			{
				if (SettingsController.AddProductToCompare(product))
				{
					new MessagingHelper().RefreshCompare();
				}

			}
			else if (!product.IsSelectedForCompare && SettingsController.IsInCompareList(product))
			{
				if (SettingsController.RemoveProductFromCompare(product))
				{
					new MessagingHelper().RefreshCompare();
				}
			}
		}

		/// <summary>
		/// Recomputes the badge count and the banners, which show only while results are visible.
		/// It then resyncs every listed item with the stored compare list.
		/// </summary>
		private void RefreshCompare()
		{
			CompareProductCount = SettingsController.ProductCompareList.Count;
			CompareVisible = ResultsVisible && CompareProductCount > 0;
			ShowCompareQueueFull = ResultsVisible && HelperMethods.IsCompareQueueFull();

			// Results is never null here, because the constructor sets an empty collection and
			// SearchAsync assigns only new collections.
			foreach (var result in Results)
			{
				// Code-name results have no toggle command; the cast of null gives null and ?.
				// skips the call.
				result.IsSelectedForCompare = SettingsController.IsInCompareList(result);
				result.ToggleCompareAllowed = result.IsSelectedForCompare || !HelperMethods.IsCompareQueueFull();
				((Command)result.ToggleCompareCommand)?.ChangeCanExecute();
			}
		}

		/// <summary>
		/// One dismissal clears all three error flags, whichever alert was showing.
		/// </summary>
		private void CloseAlert()
		{
			ShowNoNetworkErrorMessage = false;
			ShowErrorMessage = false;
			ShowSearchErrorMessage = false;
		}
	}
}
