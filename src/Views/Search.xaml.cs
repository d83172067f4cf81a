/*
 * Builds, in code, the row template for a product search list: each row shows the item's name and
 * optional sub-text, plus a compare checkbox image. Styles and the checkbox converter are fetched
 * by key through GetStaticResource while the template builds each row. Tapping the name runs a
 * command from the page's binding context, and tapping the checkbox runs a command on the row's
 * own item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    public partial class Search : SupportContentPage
    {
        /// <summary>
        /// Searches the page's own resources before the application's, so a page entry overrides an
        /// application entry with the same key; returns null when neither has the key.
        /// </summary>
        private object GetStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null &&
                Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private DataTemplate CreateProductItemTemplate()
        {
            // The factory lambda runs once per cell the list creates, so every row gets its own
            // layouts, labels and gesture recognizers.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();

                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Style = (Style)GetStaticResource("listItem")
                };

                var nameLayout = new StackLayout
                {
                    Style = (Style)GetStaticResource("listStackItemName")
                };

                var selectTap = new TapGestureRecognizer();
                // The source is the page, not the row item, so the select command comes from the
                // page's BindingContext while "." still passes the tapped row's item as the
                // parameter.
                selectTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectProductCommand", source: this));
                selectTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                nameLayout.GestureRecognizers.Add(selectTap);

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));
                nameLabel.Style = (Style)GetStaticResource("itemListCompareLabel");
                nameLayout.Children.Add(nameLabel);

                var subTextLabel = new Label();
                subTextLabel.SetBinding(Label.TextProperty, new Binding("SubText"));
                subTextLabel.Style = (Style)GetStaticResource("itemListCompareSubText");
                // The sub-text label shows only when the item's HasSubText is true.
                subTextLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasSubText"));
                nameLayout.Children.Add(subTextLabel);

                itemLayout.Children.Add(nameLayout);

                var compareLayout = new StackLayout
                {
                    Margin = new Thickness(2, 0, 0, 0),
                    WidthRequest = 72,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.White
                };
                // The whole compare box, with its tap target, is hidden when the item's
                // NotCodeName is false.
                compareLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("NotCodeName"));

                var compareTap = new TapGestureRecognizer();
                // Unlike the select tap, this command is bound on the row item itself.
                compareTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ToggleCompareCommand"));
                compareTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                compareLayout.GestureRecognizers.Add(compareTap);

                var compareImage = new Image();
                // The image source comes from the item's IsSelectedForCompare value passed through
                // the CheckboxConverter resource.
                compareImage.SetBinding(Image.SourceProperty, new Binding("IsSelectedForCompare",
                    converter: (IValueConverter)GetStaticResource("CheckboxConverter")));
                compareImage.Style = (Style)GetStaticResource("navbarButtonImage");
                compareLayout.Children.Add(compareImage);

                itemLayout.Children.Add(compareLayout);

                cell.View = itemLayout;
                return cell;
            });
        }
    }
}
