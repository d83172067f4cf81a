/*
 * Builds the result row template for the text search of a support request. Each row shows the
 * item's Name with the listItemSearchLabel style plus a fixed color and size. A tap anywhere on
 * the row passes the item to the page view model's NextPageCommand. LookupStaticResource looks in
 * the page's resources first, then the application's, and gives null when neither has the key.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PrideRia.Core.Controls;
using PrideRia.Core.Models;

using PrideRia.Core.ViewModels;


using PrideRia.Core.Helpers;

namespace PrideRia.Core.Views
{
	public partial class RequestSupportProdSelectionTextSearch : SupportContentPage
	{
		DataTemplate CreateSearchListItemTemplate ()
		{
			return new DataTemplate (() => {
				var listStackItem = new StackLayout ();
				listStackItem.Style = (Style)LookupStaticResource ("listItemSearch");
				// Every row's visibility follows the page view model's ListViewVisible, not a
				// property of its item.
				listStackItem.SetBinding (VisualElement.IsVisibleProperty, new Binding ("BindingContext.ListViewVisible", source: this));

				var tapGesture = new TapGestureRecognizer ();
				tapGesture.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.NextPageCommand", source: this));
				tapGesture.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
				listStackItem.GestureRecognizers.Add (tapGesture);

				var nameLabel = new Label ();
				nameLabel.SetBinding (Label.TextProperty, new Binding ("Name"));
				nameLabel.Style = (Style)LookupStaticResource ("listItemSearchLabel");
				// Unlike the style casts, a missing intelblue key gives null, and unboxing null to
				// Color throws.
				nameLabel.TextColor = (Color)LookupStaticResource ("intelblue");
				nameLabel.FontSize = 14;
				listStackItem.Children.Add (nameLabel);

				return new ViewCell { View = listStackItem };
			});
		}

		object LookupStaticResource (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}
	}
}
