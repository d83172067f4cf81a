/*
 * Sample question page whose single answer button switches between the selected and unselected
 * radio images on each click.
 */
using PrideRia.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views {
	public partial class Questions : ContentPage {

		/// <summary>
		/// Starts false, so the first click shows the selected image and the second click restores
		/// the plain one.
		/// </summary>
		bool selected;
        
		public Questions () {
			InitializeComponent ();
		}

		private void OnButtonClicked(object sender, EventArgs e) {
			if (!selected) {
				selected = true;
				questionAnswer1.Image = "radio_selected.png";
			}
			else {
				selected = false;
				questionAnswer1.Image = "radio.png";
			}
		}
}
}
