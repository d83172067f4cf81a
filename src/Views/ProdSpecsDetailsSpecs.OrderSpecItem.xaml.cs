/*
 * Builds in code the list cell for an ordering specification: a white header strip with the item's
 * Name, then four white caption and value rows for SpecCode, OrderingCode, Step and Rcp.
 * LoadDataTemplate assembles the column and CreateSpecRow makes each row. Each caption is fixed
 * when the row is built, and each value is bound to the given property of the row's item. Styles
 * are set as dynamic resources, so they are looked up by key once the cell is in the tree and
 * follow later changes to those resources.
 */
namespace PrideRia.Core.Views {
    using Xamarin.Forms;
    using PrideRia.Core.Helpers;
    
    
    public partial class ProdSpecsDetailsSpecs : SupportContentPage {
        
        private sealed class OrderSpecItemTemplate {
            
            internal object LoadDataTemplate() {
                Label NameSpecsLabel = new Label();
                NameSpecsLabel.SetBinding(Label.TextProperty, "Name");
                NameSpecsLabel.SetDynamicResource(VisualElement.StyleProperty, "SpecOrderingSubHeader");

                StackLayout nameLayout = new StackLayout {
                    Margin = new Thickness(0, 1, 0, 0),
                    Padding = new Thickness(15, 10),
                    BackgroundColor = Color.White
                };
                nameLayout.Children.Add(NameSpecsLabel);

                StackLayout container = new StackLayout();
                container.Children.Add(nameLayout);
                container.Children.Add(CreateSpecRow(Translate("SpecCode"), "SpecCode"));
                container.Children.Add(CreateSpecRow(Translate("OrderingCode"), "OrderingCode"));
                container.Children.Add(CreateSpecRow(Translate("Step"), "Step"));
                // Unlike the other three captions, RCP is shown as written and is not translated.
                container.Children.Add(CreateSpecRow("RCP", "Rcp"));

                return new ViewCell { View = container };
            }

            private static StackLayout CreateSpecRow(string caption, string valuePath) {
                StackLayout row = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(15, 10),
                    Margin = new Thickness(0, 1, 0, 0),
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                Label captionLabel = new Label();
                captionLabel.Text = caption;
                captionLabel.SetDynamicResource(VisualElement.StyleProperty, "nameSpecsLabel");
                captionLabel.LineBreakMode = LineBreakMode.TailTruncation;
                // The caption asks for at least 85 units and both labels truncate at the tail, so
                // long codes are cut off rather than wrapping the row.
                captionLabel.MinimumWidthRequest = 85;
                row.Children.Add(captionLabel);

                Label valueLabel = new Label();
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                valueLabel.SetDynamicResource(VisualElement.StyleProperty, "valueSpecsLabel");
                valueLabel.LineBreakMode = LineBreakMode.TailTruncation;
                row.Children.Add(valueLabel);

                return row;
            }

            private static string Translate(string key) {
                TranslateExtension translate = new TranslateExtension();
                translate.Text = key;
                // Runs the translate markup extension by hand, passing null because there is no
                // service provider here.
                return (string)translate.ProvideValue(null);
            }
        }
    }
}
