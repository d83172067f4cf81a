/*
 * Builds the support home page, binds a new view model, hides the navigation bar and raises the
 * spinner and both alerts above the card list. A language-change message repeats this build so the
 * translated texts reload.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.ViewModels;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetSupportHome : SupportContentPage
    {
        public GetSupportHomeVM ViewModel;

        public GetSupportHome() : base("get-support-home", null, true)
		{
			ViewModel = new GetSupportHomeVM(this);
            BindingContext = ViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Rebuild the page when the language changes
            MessagingCenter.Subscribe<LanguageVM>(this, MessageKeys.Refresh.ToString(), (sender) => {  
                ViewModel = new GetSupportHomeVM(this);
                BindingContext = ViewModel;
                ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty);
                InitializeComponent();
                contentContainer.RaiseChild(spinnerContainer);
                contentContainer.RaiseChild(alertContainer);
                contentContainer.RaiseChild(alertNoNetworkContainer);
            });

            // The overlays come before the cards in the markup, so without raising them the cards
            // would be drawn on top and hide them.
            contentContainer.RaiseChild(spinnerContainer);
            contentContainer.RaiseChild(alertContainer);
            contentContainer.RaiseChild(alertNoNetworkContainer);
        }
    }
}
