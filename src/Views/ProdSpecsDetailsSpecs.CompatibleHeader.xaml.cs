/*
 * Builds the group header cell for the compatible-products list: a category label bound to the
 * group's Key above a row of two translated column headings. Styles are looked up by key, first in
 * the page's resources and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRia.Core.Helpers;
namespace PrideRia.Core.Views
{
	public partial class ProdSpecsDetailsSpecs : SupportContentPage
	{
		private DataTemplate CreateCompatibleProductsGroupHeaderTemplate()
		{
			// The factory runs each time the list needs a header, so every header gets its own set
			// of views.
			return new DataTemplate(() =>
			{
				var categoryLabel = new Label();
				// Resolves against the group object the list sets as the cell's BindingContext, so
				// each group must expose a Key property.
				categoryLabel.SetBinding(Label.TextProperty, new Binding("Key"));
				categoryLabel.Style = FindStyle("prodSpecsComptibleCatgeory");

				var productNameLabel = new Label
				{
					Text = Translate("ProductName"),
					Style = FindStyle("listHeaderText")
				};
				var productNameCell = new StackLayout
				{
					Style = FindStyle("listHeaderCell")
				};
				productNameCell.Children.Add(productNameLabel);

				var compareLabel = new Label
				{
					Text = Translate("Compare"),
					Style = FindStyle("listHeaderText"),
					HorizontalTextAlignment = TextAlignment.Center
				};
				var compareCell = new StackLayout
				{
					Style = FindStyle("listHeaderCell"),
					Margin = new Thickness(2, 0, 0, 0),
					WidthRequest = 72,
					HorizontalOptions = LayoutOptions.Center
				};
				compareCell.Children.Add(compareLabel);

				var header = new StackLayout
				{
					Style = FindStyle("listHeader"),
					Margin = new Thickness(0, 10, 0, 0)
				};
				header.Children.Add(productNameCell);
				header.Children.Add(compareCell);

				var content = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				content.Children.Add(categoryLabel);
				content.Children.Add(header);

				// The fixed height of 62 has to fit both the category label and the header row.
				return new ViewCell
				{
					Height = 62,
					View = content
				};
			});
		}

		/// <summary>
		/// Returns null when neither dictionary holds the key, which leaves the view unstyled; a
		/// key that holds something other than a Style fails at the cast.
		/// </summary>
		private Style FindStyle(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return (Style)value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return (Style)value;
			}
			return null;
		}

		private static string Translate(string text)
		{
			var translate = new TranslateExtension { Text = text };
			// Called outside XAML, so no service provider is passed to ProvideValue.
			return (string)translate.ProvideValue(null);
		}
	}
}
