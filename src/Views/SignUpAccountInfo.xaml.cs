/*
 * Binds the page to a view model built from the user and target, and on unfocus copies the
 * password text into the confirm field's match rule.
 */
using System;
using PrideRia.Core.Controls;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using PrideRia.Core.Validations;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SignUpAccountInfo : SupportContentPage
	{
	    private readonly SignUpAccountInfoVM _viewModel;

        public SignUpAccountInfo(User user, LoginTarget target) : base("sign-up-account-info", target.ToString(), true)
		{
		    _viewModel = new SignUpAccountInfoVM(user, target);
            BindingContext = _viewModel;
            NavigationPage.SetHasNavigationBar(this,false);
            
			InitializeComponent();
		}


	    private void PasswordEntry_OnUnfocused(object sender, FocusEventArgs e)
	    {
	        try
	        {
	            // Index 2 must hold the match rule: any other rule type gives null and is skipped,
	            // and a shorter list throws into the catch.
	            var rule = _viewModel.ConfirmPassword.Validations[2] as DoesStringMatchValueRule<string>;
                // The comparison value changes only on unfocus, so confirmation checks use the
                // text as last left.
                if(rule!=null)
	                rule.ComparisonString = PasswordEntry.Text;
	        }
	        catch (Exception ex)
	        {
                HelperMethods.ReportSilentError("SignUpAccountInfo:OnUnfocused failed", ex);
            }
	    }
	}
}
