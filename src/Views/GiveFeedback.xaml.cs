/*
 * Code-behind for the feedback page. The constructor binds a new view model, builds the markup,
 * then passes the named grid and stack to the base page. A refresh message from LanguageVM repeats
 * those steps, replacing the view model that OnAppearing later uses.
 */
using PrideRia.Core.Controls;
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;

namespace PrideRia.Core.Views
{
    public partial class GiveFeedbackPage : SupportContentPage
    {
        GiveFeedbackVM _viewModel;

        public GiveFeedbackPage() : base("settings-give-feedback",
            null, true, true, true)
        {
            _viewModel = new GiveFeedbackVM();
            BindingContext = _viewModel;

            // Must run before the next lines: it assigns the grid and paddableContent fields,
            // which are null until then.
            InitializeComponent();

            basePaddableContent = new System.Collections.Generic.List<Layout>(1) { paddableContent };
            baseGrid = grid;
            hasBottomNav = false;

            NavigationPage.SetHasNavigationBar(this, false);

            // Failures are reported silently, so a failed rebuild leaves the previous content and
            // view model showing.
            MessagingCenter.Subscribe<LanguageVM>(this, Helpers.MessageKeys.Refresh.ToString(),
                (sender) =>
                {
                    try
                    {
                        _viewModel = new GiveFeedbackVM();
                        BindingContext = _viewModel;

                        // The names of the first build stay registered on the page and would clash.
                        ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                        InitializeComponent();
                        baseGrid = grid;
                        basePaddableContent = new System.Collections.Generic.List<Layout>(1) { paddableContent };
                        hasBottomNav = false;
                    }
                    catch (System.Exception exc)
                    {
                        HelperMethods.ReportSilentError("GiveFeedback:RefreshSubscribe failed", exc);
                    }
                });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Calls whichever view model the latest refresh created.
            _viewModel.OnAppearing();
        }
    }
}
