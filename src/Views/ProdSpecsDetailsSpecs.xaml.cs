using PrideRia.Core.Converters;
using PrideRia.Core.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdSpecsDetailsSpecs : SupportContentPage
    {
        //App specific
        private SpecsDetailsResultsViewModel viewModel;

        #region Life Cycle Methods.
        /// <summary>
        /// Constructs /Initializes any components.
        /// </summary>
        public ProdSpecsDetailsSpecs()
        {
            InitializeComponent();
            InitPage();
        }

        /// <summary>
        /// Initializes this page and its components. Also fires request to the view model to begin the data request to the custom service.
        /// </summary>
        void InitPage()
        {
            br.registerBackPress(this);
            #region UI elements
            //UI Elements
            Navbar = this.FindByName<NavbarControl>("Navbar");
            contentContainer = this.FindByName<AbsoluteLayout>("contentContainer");
            this.Indicator("Loading");
            spinnerContainer = this.FindByName<AbsoluteLayout>("spinnerContainer");
            SpecsListView = this.FindByName<ListView>("SpecsListView");
            CompatibleProductListView = this.FindByName<ListView>("CompatibleProductListView");
            OrderSpecsListView = this.FindByName<ListView>("OrderSpecsListView");
            questionsAlertContainer = this.FindByName<AlertDialogControl>("questionsAlertContainer");
            #endregion
            //Call to the view model to do any initializing it needs.
            viewModel = new SpecsDetailsResultsViewModel();
            this.BindingContext = viewModel;
            
            //Set page defaults.
            SetDefaults();
            
            viewModel.GetSpecsDetails();    //Call to the view model to request the data.
            CheckAirTableEnabled();

        }

        /// <summary>
        /// Override of the back button press.  Here we tell the navbar control to generate a 'click' so it acts as if the user actually physically clicked the back button.
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Navbar.Click();

            });
            return true;
        }
        #endregion

        #region UI Methods
        #endregion

        #region Data Methods
   
        /// <summary>
        /// Method that updates the view model with our updated page state and page changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModel_PersistUIChanges(object sender, PrideRia.Core.Helpers.PersistUIEventArgs e)
        {
          
        }
        
        #endregion

        #region Complex UI Method
        /// <summary>
        /// Method to set the page defaults.
        /// </summary>
        void SetDefaults()
        {
            if (viewModel.ViewModel.PageViewModel.DefaultsSet == null || (bool)viewModel.ViewModel.PageViewModel.DefaultsSet == true)
            {
                return;
            }
        }
        #endregion
    }
}
