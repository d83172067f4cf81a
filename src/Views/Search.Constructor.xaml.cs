/*
 * Sets up the specs search page. It binds a new SearchVM, hides the navigation bar, loads the
 * XAML, and then gives the two lists their item templates. The templates must come after
 * InitializeComponent, because productList and requestList are assigned there. Product rows come
 * from CreateProductItemTemplate, and request rows are built here. Each request row has a top line
 * with a translated request caption and the case number on the left, and a translated last-updated
 * caption with RelativeLastModifiedDate on the right. The Subject sits below, and tapping the row
 * passes its item to the page view model's SelectRequestCommand.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Search : SupportContentPage
    {
        public Search() : base("specs-search", null)
        {
            BindingContext = new SearchVM();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            productList.ItemTemplate = CreateProductItemTemplate();

            // The factory runs once for each row the list creates, so every row gets its own
            // recognizer and labels.
            requestList.ItemTemplate = new DataTemplate(() =>
            {
                var requestListItemTapGestureRecognizer = new TapGestureRecognizer();
                // Bound with the page as source so the command is found on the page's view model,
                // while the '.' parameter binding passes the row's item.
                requestListItemTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectRequestCommand", source: this));
                requestListItemTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var requestListItemStackLayout = new StackLayout
                {
                    Style = (Style)GetStaticResource("listItemRequest"),
                    GestureRecognizers =
                    {
                        requestListItemTapGestureRecognizer,
                    },
                };

                var requestListItemTopHorizontalStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent,
                };

                // StartAndExpand on this side and EndAndExpand on the date side push the two
                // blocks to opposite edges of the top line.
                var requestListItemSubjectStackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = Color.Transparent,
                };

                var requestListItemSubjectItemLabel = new Label
                {
                    Text = (string)new ApiTranslateExtension { Text = "ICS_CX_Request" }.ProvideValue(null),
                    Style = (Style)GetStaticResource("requestLabel"),
                };

                var requestListItemSubjectValueLabel = new Label
                {
                    Style = (Style)GetStaticResource("requestUpdateValue"),
                };
                requestListItemSubjectValueLabel.SetBinding(Label.TextProperty, "CaseNumber");

                requestListItemSubjectStackLayout.Children.Add(requestListItemSubjectItemLabel);
                requestListItemSubjectStackLayout.Children.Add(requestListItemSubjectValueLabel);

                var requestListItemModifiedDateStackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BackgroundColor = Color.Transparent,
                };

                var requestListItemModifiedItemLabel = new Label
                {
                    Text = (string)new TranslateExtension { Text = "LastUpdated" }.ProvideValue(null),
                    Style = (Style)GetStaticResource("requestUpdateLabel"),
                };

                var requestListItemModifiedValueLabel = new Label
                {
                    Style = (Style)GetStaticResource("requestUpdateDate"),
                };
                requestListItemModifiedValueLabel.SetBinding(Label.TextProperty, "RelativeLastModifiedDate");

                requestListItemModifiedDateStackLayout.Children.Add(requestListItemModifiedItemLabel);
                requestListItemModifiedDateStackLayout.Children.Add(requestListItemModifiedValueLabel);

                requestListItemTopHorizontalStackLayout.Children.Add(requestListItemSubjectStackLayout);
                requestListItemTopHorizontalStackLayout.Children.Add(requestListItemModifiedDateStackLayout);


                var requestListItemBottomLabel = new Label
                {
                    Style = (Style)GetStaticResource("requestText"),
                };
                requestListItemBottomLabel.SetBinding(Label.TextProperty, "Subject");

                requestListItemStackLayout.Children.Add(requestListItemTopHorizontalStackLayout);
                requestListItemStackLayout.Children.Add(requestListItemBottomLabel);

                return new ViewCell { View = requestListItemStackLayout };
            });
        }
    }
}
