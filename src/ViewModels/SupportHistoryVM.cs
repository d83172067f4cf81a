/*
 * Loads the user's support cases, sorts them by status into open, draft and closed lists, and
 * exposes them as three header groups for a grouped list view whose groups expand and collapse.
 * The constructor wires the commands, reloads whenever a refresh message arrives from ProfileVM,
 * and queues the first load on the main thread. GetSupportHistory checks the network, loads
 * translations, fetches the cases and rebuilds every collection. Tapping a case opens its summary
 * page, except drafts that already have a product, which are looked up again and routed to
 * troubleshooting questions. Error flags, messages and the spinner are bound properties shared by
 * both paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using PrideRia.Core.Views;
using Xamarin.Forms;


namespace PrideRia.Core.ViewModels
{
    public class SupportHistoryVM : ViewModelBase
    {
        // CONSTANTS

        private const string OPEN_IMAGE = "icon_collapse_requests.png";
        /// <summary>
        /// OPEN_IMAGE is the collapse icon shown while a group is expanded, and CLOSED_IMAGE is the
        /// expand icon shown while it is collapsed; the toggle command and the initial load swap
        /// between them.
        /// </summary>
        private const string CLOSED_IMAGE = "icon_expand_requests.png";



        // PUBLIC COMMANDS

        public ICommand ToggleRequestsListCommand { get; }
		public ICommand NextSupportRequestPageCommand { get; protected set; }
		public ICommand CloseAlertCommand { get; set; }
        public ICommand CloseAlertAndGoToRootPageCommand { get; set; }
        public ICommand RetryGetSupportHistoryCommand { get; set; }
        /// <summary>
        /// RetryGoToDraftCommand runs the same routing as NextSupportRequestPageCommand; every
        /// draft failure path stores the failing case in GetSupportHistoryCommandParameter so it is
        /// at hand as the retry's argument.
        /// </summary>
        public ICommand RetryGoToDraftCommand { get; set; }


        // PRIVATE PROPERTY BACKINGS

        private ObservableCollection<CaseListViewGroup> _requests;
        /// <summary>
        /// These hold every case of each status, apart from the groups, so that a collapsed group,
        /// which is emptied, can be refilled from them.
        /// </summary>
        private ObservableCollection<Case> _openRequestsList;
        private ObservableCollection<Case> _draftRequestsList;
        private ObservableCollection<Case> _closedRequestsList;

        private string _openRequestsToggleSource;
        private string _draftRequestsToggleSource;
        private string _closedRequestsToggleSource;

        /// <summary>
        /// One spinner flag is shared by list loading and draft navigation, so each exit path of
        /// both must turn it off.
        /// </summary>
        private bool _spinnerVisible;

        /// <summary>
        /// ShowErrorMessage and ErrorMessage report list-loading failures; the draft fields report
        /// failures while opening a draft.
        /// </summary>
        private bool _showErrorMessage;
        private bool _showDraftErrorMessage;
        private string _errorMessage;
        private string _draftErrorMessage;

        /// <summary>
        /// Set only by draft navigation when offline; an offline list load reports through
        /// ErrorMessage instead.
        /// </summary>
        private bool _showNoNetworkErrorMessage;

        Case _getSupportHistoryCommandParameter;


        // PUBLIC PROPERTIES

        public ObservableCollection<CaseListViewGroup> Requests
		{
			get { return _requests; }
			// Replaced with a new collection on each successful load rather than cleared and
			// refilled.
			private set { SetField(ref _requests, value); }
		}

		public ObservableCollection<Case> OpenRequestsList
		{
			get { return _openRequestsList; }
			private set { SetField(ref _openRequestsList, value); }
		}

		public ObservableCollection<Case> DraftRequestsList
		{
			get { return _draftRequestsList; }
			private set { SetField(ref _draftRequestsList, value); }
		}

		public ObservableCollection<Case> ClosedRequestsList
		{
			get { return _closedRequestsList; }
			private set { SetField(ref _closedRequestsList, value); }
		}

        public string OpenRequestsToggleSource
		{
			get { return _openRequestsToggleSource; }
            set { SetField(ref _openRequestsToggleSource, value); }
		}

        public string DraftRequestsToggleSource
		{
			get { return _draftRequestsToggleSource; }
            set { SetField(ref _draftRequestsToggleSource, value); }
		}

        public string ClosedRequestsToggleSource
		{
			get { return _closedRequestsToggleSource; }
            set { SetField(ref _closedRequestsToggleSource, value); }
		}

        public bool SpinnerVisible
        {
            get { return _spinnerVisible; }
            set { SetField(ref _spinnerVisible, value); }
        }

        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set { SetField(ref _showErrorMessage, value); }
        }

        public bool ShowDraftErrorMessage
        {
            get { return _showDraftErrorMessage; }
            set { SetField(ref _showDraftErrorMessage, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetField(ref _errorMessage, value); }
        }

        public string DraftErrorMessage
        {
            get { return _draftErrorMessage; }
            set { SetField(ref _draftErrorMessage, value); }
        }

        public bool ShowNoNetworkErrorMessage
        {
            get { return _showNoNetworkErrorMessage; }
            set { SetField(ref _showNoNetworkErrorMessage, value); }
        }

        public Case GetSupportHistoryCommandParameter
        {
            get { return _getSupportHistoryCommandParameter; }
            set { SetField(ref _getSupportHistoryCommandParameter, value); }
        }



        // CONSTRUCTOR

        public SupportHistoryVM()
        {
            // A group with no items is treated as collapsed: expanding copies every case of that
            // status from the matching full list and sets the collapse icon, while collapsing sets
            // the expand icon and empties the group. For example, an open group holding 3 cases is
            // cleared to 0 by one tap and gets all 3 back on the next. A status without a case
            // here leaves both the icon and the group unchanged.
            ToggleRequestsListCommand = new Command<CaseListViewGroup>(x =>
				{
                    if (x.Count == 0)
					{
	                    switch (x.Status)
						{
							case CaseStatus.Open:
                                OpenRequestsToggleSource = OPEN_IMAGE;
								foreach (var supportRequest in OpenRequestsList)
								{
									x.Add(supportRequest); // Add the cases
								}
                                break;
							case CaseStatus.Draft:
	                            DraftRequestsToggleSource = OPEN_IMAGE;
								foreach (var supportRequest in DraftRequestsList)
								{
									x.Add(supportRequest); // Add the cases
								}
                                break;
							case CaseStatus.Closed:
	                            ClosedRequestsToggleSource = OPEN_IMAGE;
								foreach (var supportRequest in ClosedRequestsList)
								{
									x.Add(supportRequest); // Add the cases
								}
                                break;
						}
					}
                    else
					{
                        switch (x.Status)
						{
							case CaseStatus.Open:
								OpenRequestsToggleSource = CLOSED_IMAGE;
                                break;
							case CaseStatus.Draft:
	                            DraftRequestsToggleSource = CLOSED_IMAGE;
                                break;
							case CaseStatus.Closed:
	                            ClosedRequestsToggleSource = CLOSED_IMAGE;
                                break;
						}
                        // Only the group is emptied; the full per-status list keeps its cases for
                        // the next expand.
                        x.Clear(); // Remove the cases
					}
				});

		    NextSupportRequestPageCommand = new Command<Case>(async (x) => await GotoSupportRequestLocationAsync(x));

            CloseAlertCommand = new Command(CloseAlert);

            CloseAlertAndGoToRootPageCommand = new Command(CloseAlertAndGoToRootPage);

			RetryGetSupportHistoryCommand = new Command(async() => await GetSupportHistory());

            RetryGoToDraftCommand = new Command<Case>(async (x) => await GotoSupportRequestLocationAsync(x));


        	// Any ProfileVM that sends the Refresh key makes this view model run a full reload.
        	MessagingCenter.Subscribe<ProfileVM>(this, MessageKeys.Refresh.ToString(), async (sender) =>
				{
					// Need to refresh the history after login & voting
					await GetSupportHistory();
				});

			// DO THE INITIAL LOAD OF HISTORY
			// Need a delay on Android since we don't control when the page is loaded by the push
			Device.BeginInvokeOnMainThread(async () => await GetSupportHistory());
        }

        // HELPER TO GET THE CASE LIST

        private async Task GetSupportHistory()
		{
            // Set only by the outer catch, so the generic failure message is shown only when the
            // fetch or the grouping throws.
            bool gotError = false;
			// Hides any earlier error first, so that a retry starts with no banner showing.
			ShowErrorMessage = false;
			SpinnerVisible = true;

			// When offline, no API call is made and the existing lists and groups stay as they
			// were.
			if (!NetworkController.SharedInstance.NetworkConnected)
            {
                ErrorMessage = Global.NoNetworkConnection;
                ShowErrorMessage = true;
                SpinnerVisible = false;
                return;
            }

            // PREPARE FOR API CALLS
            SalesforceApiController salesforceApiContoller = new SalesforceApiController();

            try // GET SUPPORT HISTORY
            {
                try // LOAD TRANSLATIONS
                {
                    // A failure here ends the load with the translation error message and skips
                    // the case fetch; the timeout and general handlers differ only in the text
                    // they report.
                    await LocalizationController.LoadTranslations(5);
                }
                catch (TimeoutException te)
                {
                    HelperMethods.ReportUserError("SupportHistory:Timeout while loading translations", te);
					ErrorMessage = Global.LoadTranslationsErrorMessage;
					ShowErrorMessage = true;
		            SpinnerVisible = false;
                    return;
                }
                catch (Exception ex)
                {
                    HelperMethods.ReportUserError("SupportHistory: Exception while loading translations", ex);
					ErrorMessage = Global.LoadTranslationsErrorMessage;
					ShowErrorMessage = true;
		            SpinnerVisible = false;
		            return;
                }


                // An exception from the fetch falls through to the outer catch, which shows
                // FailedToLoadData.
                List<Case> caseList = await salesforceApiContoller.GetSupportHistory();

                // This is ref'd by the XAML data binding, so must be recreated here to get new data
                Requests = new ObservableCollection<CaseListViewGroup>();
				// New lists mean that a failure later in this block leaves the view with partly
				// built collections.
				OpenRequestsList = new ObservableCollection<Case>();
		        DraftRequestsList = new ObservableCollection<Case>();
		        ClosedRequestsList = new ObservableCollection<Case>();


				// CLASSIFY THE CASES
				foreach (var supportRequest in caseList)
                {
					// New cases and cases of any unlisted status are counted as open. For example,
					// statuses New, Open, Draft, Closed, Closed give 2 open, 1 draft and 2 closed.
					switch (supportRequest.Status)
                    {
						case CaseStatus.New:	// Map New & Open to Open for now
	                        OpenRequestsList.Add(supportRequest);
                            break;
                        case CaseStatus.Open:
                            OpenRequestsList.Add(supportRequest);
                            break;
                        case CaseStatus.Draft:
                            DraftRequestsList.Add(supportRequest);
                            break;
                        case CaseStatus.Closed:
                            ClosedRequestsList.Add(supportRequest);
                            break;
                        default:
							// An unknown status is reported without telling the user, and the case
							// is still shown under open.
							HelperMethods.ReportSilentError($"Found case ({supportRequest.CaseNumber}) with unknown status", null);
							OpenRequestsList.Add(supportRequest);
                            break;
                    }
                }


                // SET UP THE LIST VIEW: NOTE THAT THESE DEFAULT TO STARTING OUT EXPANDED,
                // AND ARE COLLAPSED IF ANY ARE 0
				CaseListViewGroup openHeader = new CaseListViewGroup { OpenRequestsToggleVisible = true, Status = CaseStatus.Open, RequestsIcon = "icon_openrequests.png", HeaderText = OpenRequestsList.Count == 1 ? Global.OneOpenRequest : Global.OpenRequests.Replace("{count}", OpenRequestsList.Count.ToString()) };
		        // Each header uses its singular text when its list holds exactly 1 case; otherwise
		        // "{count}" in the plural text is replaced by the count, so 3 cases put "3" in its
		        // place. A count of 0 is overwritten below by the "no requests" text.
		        CaseListViewGroup draftHeader = new CaseListViewGroup { DraftRequestsToggleVisible = true, Status = CaseStatus.Draft, RequestsIcon = "icon_drafts.png", HeaderText = DraftRequestsList.Count == 1 ? Global.OneDraftRequest : Global.DraftRequests.Replace("{count}", DraftRequestsList.Count.ToString()) };
		        CaseListViewGroup closedHeader = new CaseListViewGroup { ClosedRequestsToggleVisible = true, Status = CaseStatus.Closed, RequestsIcon = "icon_closedrequests.png", HeaderText = ClosedRequestsList.Count == 1 ? Global.OneClosedRequest : Global.ClosedRequests.Replace("{count}", ClosedRequestsList.Count.ToString()) };

                // Only the open group is filled here, so it starts expanded while the draft and
                // closed groups start empty, which the toggle command treats as collapsed; the
                // icons set below match this.
                foreach (var supportRequest in OpenRequestsList)
                {
                    openHeader.Add(supportRequest);
                }

                // An empty status hides its toggle and shows the "none" text; its icon property
                // keeps whatever value it had before.
                if (OpenRequestsList.Count == 0)
				{
                    openHeader.OpenRequestsToggleVisible = false;
                    openHeader.HeaderText = Global.NoOpenRequests;
                }
                else
				{
                    OpenRequestsToggleSource = OPEN_IMAGE;
                }

                if (DraftRequestsList.Count == 0)
				{
                    draftHeader.DraftRequestsToggleVisible = false;
                    draftHeader.HeaderText = Global.NoDrafts;
                }
                else
				{
                    DraftRequestsToggleSource = CLOSED_IMAGE;
                }

                if (ClosedRequestsList.Count == 0)
	                {
	                    closedHeader.ClosedRequestsToggleVisible = false;
	                    closedHeader.HeaderText = Global.NoClosedRequests;
	                }
                else
				{
                    ClosedRequestsToggleSource = CLOSED_IMAGE;
                }

            // The order of these adds sets the display order: open, then draft, then closed.
            Requests.Add(openHeader);
            Requests.Add(draftHeader);
            Requests.Add(closedHeader);

            }
			catch (Exception ex)
			{
                // LOAD DATA FAILED
                HelperMethods.ReportSilentError("SupportHistory:GetSupportHistory failed", ex);
                gotError = true;
			}

            if (gotError)
			{
				ErrorMessage = Global.FailedToLoadData;
				ShowErrorMessage = true;
			}

			// Reached after success and after a fetch failure; the early returns above turn the
			// spinner off themselves.
			SpinnerVisible = false;
		}


        // HELPER TO GOTO THE PAGE APPROPRIATE FOR THE CASE STATUS
        private async Task GotoSupportRequestLocationAsync(Case supportRequest)
        {
            // A null selection is ignored.
            if (supportRequest == null)
                return;

            // Only drafts need the lookup below; every other status goes straight to the summary
            // page.
            if (supportRequest.Status == CaseStatus.Draft)
            {
                try
                {
                    ShowDraftErrorMessage = false;
                    SpinnerVisible = true;
                    
                    // Offline draft navigation shows its own alert, which CloseAlert dismisses.
                    if (!NetworkController.SharedInstance.NetworkConnected)
                    {
                        ShowNoNetworkErrorMessage = true;
                        SpinnerVisible = false;
                        return;
                    }

                    // Draft didn't get far enough for a product name to be saved
                    if (supportRequest.Products.Count == 0)
                    {
                        // A draft without products is shown as a summary, because it has no
                        // product to search for.
                        await Application.Current.MainPage.Navigation.PushAsync(new SupportRequestSummary(supportRequest));
                        SpinnerVisible = false;
                        return;
                    }

                    SalesforceApiController salesforceApiContoller = new SalesforceApiController();

                    // Draft needs completing - goto TSQ (tell them they need a question answered) 
                    supportRequest = await salesforceApiContoller.GetCaseSummary(supportRequest.CaseNumber, supportRequest); //  TSQ



                    // The case is replaced by the summary the API returns, so the product comes
                    // from that result; if it has no products, First throws and the outer catch
                    // shows FailedToLoadData.
                    SalesforceProduct supportRequestProduct = supportRequest.Products.First();

                    // Found a product: Fetch Ids via search
                    List<SalesforceProduct> SearchByTextResult = await salesforceApiContoller.SearchProductsByText(supportRequestProduct.Name); // TSQ

                    // The first search result whose name matches exactly gives its EpmId and
                    // NodeId to the case's product; a search with results but no exact match ends
                    // with the can't-find-product alert.
                    bool found = false;
                    // We searched for a product specific name, so only expect 1 result, but can't get at it directly,
                    // so loop as normal in case it's more
                    if (SearchByTextResult.Count > 0)
                    {
                        foreach (var product in SearchByTextResult)
                        {
                            if (product.Name == supportRequestProduct.Name)
                            {
                                supportRequestProduct.EpmId = product.EpmId;
                                supportRequestProduct.NodeId = product.NodeId;
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            HelperMethods.ReportUserError($"SupportHistory:Can't find product {supportRequestProduct.Name}", null);
                            SpinnerVisible = false;
                            DraftErrorMessage = Global.CantFindProduct;
                            GetSupportHistoryCommandParameter = supportRequest;
                            ShowDraftErrorMessage = true;
                            return;
                        }

                        // Goto Troubleshooting Questions INITIALLY (Not deep linking to second question although this is possible)
                        Device.BeginInvokeOnMainThread(async () => // HOLD OFF TO SHOW ALERT - LETS SPINNER SPIN
                        {
                            // This block is queued on the main thread, so the method returns with
                            // the spinner still on. Exceptions here are not seen by the outer
                            // catch, so this try handles them and turns the spinner off after
                            // navigation succeeds or fails.
                            try
                            {
                                RequestSupportRouter SupportRouter = new RequestSupportRouter();
                                await SupportRouter.GotoTroubleshootingQuestions(supportRequest);
                                SpinnerVisible = false;
                            }
                            catch (Exception ex)
                            {
                                HelperMethods.ReportUserError($"SupportHistory:GotoTroubleshootingQuestions failed for {supportRequest.CaseNumber}", ex);
                                DraftErrorMessage = Global.QuestionsErrorMessage;
                                GetSupportHistoryCommandParameter = supportRequest;
                                ShowDraftErrorMessage = true;
                                SpinnerVisible = false;
                            }
                        });
                    }
                    else
                    {
                        // An empty search result gives the same alert as a failed match, but no
                        // error is reported.
                        SpinnerVisible = false;
                        DraftErrorMessage = Global.CantFindProduct;
                        GetSupportHistoryCommandParameter = supportRequest;
                        ShowDraftErrorMessage = true;
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures from the summary fetch, the search or an empty product
                    // list, and offers the same retry with the stored case.
                    HelperMethods.ReportUserError("SupportHistory:Draft case exception", ex);
                    DraftErrorMessage = Global.FailedToLoadData;
                    GetSupportHistoryCommandParameter = supportRequest;
                    ShowDraftErrorMessage = true;
                    SpinnerVisible = false;
                }
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new SupportRequestSummary(supportRequest));
            }
        }


        /// <summary>
        /// Dismisses only the draft and no-network alerts; the list-loading error banner is left as
        /// it is.
        /// </summary>
        public void CloseAlert()
		{
			ShowDraftErrorMessage = false;
            ShowNoNetworkErrorMessage = false;
		}

        /// <summary>
        /// Hides the list error and replaces the whole main page, dropping the navigation stack,
        /// with a new NavigationPage rooted at the page chosen in settings; any other setting value
        /// falls back to GetStarted.
        /// </summary>
        public void CloseAlertAndGoToRootPage()
		{
			ShowErrorMessage = false;

			switch (SettingsController.InitialView)
			{
	            case SettingInitialViewType.ProductSpecifications:
	                Application.Current.MainPage = new NavigationPage(new ProdSpecsHome());
	                break;

	            case SettingInitialViewType.GetSupport:
	                Application.Current.MainPage = new NavigationPage(new GetSupportHome());
	                break;

	            default:
	                Application.Current.MainPage = new NavigationPage(new GetStarted());
	                break;
			}
		}
    }
}
