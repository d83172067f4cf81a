/*
 * Builds in code the list row for a compatible product on the specs page. The row is a horizontal
 * cell. Its left stack shows the item's DisplayName and SubText, and tapping it passes the item to
 * the page view model's ProductPageSelected command. Its right stack shows a checkbox image driven
 * by IsSelectedForCompare, and tapping it runs the item's own ToggleCompareCommand. Styles come
 * from FindStaticResource, which checks the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views {
	public partial class ProdSpecsDetailsSpecs : SupportContentPage {
		object LoadCompatibleProductItemTemplate () {
			var listItemLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Style = (Style) FindStaticResource ("listItem")
			};

			var listStackItemName = new StackLayout {
				Style = (Style) FindStaticResource ("listStackItemName")
			};

			var nameTap = new TapGestureRecognizer ();
			// The source is the page, so the command is looked up on the page's view model rather
			// than on the row's item, while the '.' parameter binding hands over the item itself.
			nameTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.ProductPageSelected", source: this));
			nameTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
			listStackItemName.GestureRecognizers.Add (nameTap);

			var displayNameLabel = new Label {
				Style = (Style) FindStaticResource ("itemListCompareLabel")
			};
			displayNameLabel.SetBinding (Label.TextProperty, new Binding ("DisplayName"));
			listStackItemName.Children.Add (displayNameLabel);

			var subTextLabel = new Label {
				Style = (Style) FindStaticResource ("itemListCompareSubText")
			};
			subTextLabel.SetBinding (Label.TextProperty, new Binding ("SubText"));
			listStackItemName.Children.Add (subTextLabel);

			listItemLayout.Children.Add (listStackItemName);

			var listStackItemCheck = new StackLayout {
				Style = (Style) FindStaticResource ("listStackItemCheck")
			};

			var checkTap = new TapGestureRecognizer ();
			// There is no source here, so unlike the name tap above, this command is resolved on
			// the row's item.
			checkTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("ToggleCompareCommand"));
			checkTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
			listStackItemCheck.GestureRecognizers.Add (checkTap);

			var checkImage = new Image {
				Style = (Style) FindStaticResource ("navbarButtonImage")
			};
			checkImage.SetBinding (Image.SourceProperty, new Binding ("IsSelectedForCompare", converter: (IValueConverter) FindStaticResource ("CheckboxConverter")));
			listStackItemCheck.Children.Add (checkImage);

			listItemLayout.Children.Add (listStackItemCheck);

			return new ViewCell {
				View = listItemLayout
			};
		}

		object FindStaticResource (string key) {
			object value;
			// Page resources win over application ones. A key found in neither gives null, so the
			// casts above yield a null style or converter rather than throwing.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}
	}
}
