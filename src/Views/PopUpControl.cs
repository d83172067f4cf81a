/*
 * A full-page notice overlay: a dimmed background with a white box holding a title, a description
 * and two links, each under its own line of text: WarrantyText over Osclink and ProductSpecsText
 * over Arklink. The links are host names shown in Linkcolor; tapping one opens https://<host>.
 * The button shows ButtonText, runs Button1Command and is shown by SingleButtonVisible. Pages
 * show and hide the whole overlay through IsVisible.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRia.Core.Views
{
    public class PopUpControl : ContentView
    {
        #region Bindable properties
        public static readonly BindableProperty TitleTextProperty =
            BindableProperty.Create(nameof(TitleText), typeof(string), typeof(PopUpControl), default(string));

        public static readonly BindableProperty DescriptionTextProperty =
            BindableProperty.Create(nameof(DescriptionText), typeof(string), typeof(PopUpControl), default(string));

        public static readonly BindableProperty WarrantyTextProperty =
            BindableProperty.Create(nameof(WarrantyText), typeof(string), typeof(PopUpControl), default(string));

        public static readonly BindableProperty ProductSpecsTextProperty =
            BindableProperty.Create(nameof(ProductSpecsText), typeof(string), typeof(PopUpControl), default(string));

        public static readonly BindableProperty OsclinkProperty =
            BindableProperty.Create(nameof(Osclink), typeof(string), typeof(PopUpControl), default(string));

        public static readonly BindableProperty ArklinkProperty =
            BindableProperty.Create(nameof(Arklink), typeof(string), typeof(PopUpControl), default(string));

        /// <summary>
        /// Defaults to Color.Default, so the links use the platform's default text colour until a
        /// page sets this.
        /// </summary>
        public static readonly BindableProperty LinkcolorProperty =
            BindableProperty.Create(nameof(Linkcolor), typeof(Color), typeof(PopUpControl), Color.Default);

        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(PopUpControl), default(string));

        /// <summary>
        /// Bound directly to the button's IsVisible, so the button stays hidden until a page sets
        /// this to true.
        /// </summary>
        public static readonly BindableProperty SingleButtonVisibleProperty =
            BindableProperty.Create(nameof(SingleButtonVisible), typeof(bool), typeof(PopUpControl), false);

        public static readonly BindableProperty Button1CommandProperty =
            BindableProperty.Create(nameof(Button1Command), typeof(ICommand), typeof(PopUpControl), default(ICommand));
        #endregion

        #region Properties
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public string DescriptionText
        {
            get { return (string)GetValue(DescriptionTextProperty); }
            set { SetValue(DescriptionTextProperty, value); }
        }

        public string WarrantyText
        {
            get { return (string)GetValue(WarrantyTextProperty); }
            set { SetValue(WarrantyTextProperty, value); }
        }

        public string ProductSpecsText
        {
            get { return (string)GetValue(ProductSpecsTextProperty); }
            set { SetValue(ProductSpecsTextProperty, value); }
        }

        public string Osclink
        {
            get { return (string)GetValue(OsclinkProperty); }
            set { SetValue(OsclinkProperty, value); }
        }

        public string Arklink
        {
            get { return (string)GetValue(ArklinkProperty); }
            set { SetValue(ArklinkProperty, value); }
        }

        public Color Linkcolor
        {
            get { return (Color)GetValue(LinkcolorProperty); }
            set { SetValue(LinkcolorProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public bool SingleButtonVisible
        {
            get { return (bool)GetValue(SingleButtonVisibleProperty); }
            set { SetValue(SingleButtonVisibleProperty, value); }
        }

        public ICommand Button1Command
        {
            get { return (ICommand)GetValue(Button1CommandProperty); }
            set { SetValue(Button1CommandProperty, value); }
        }
        #endregion

        /// <summary>
        /// The bindings use source: this, so the inner labels and button follow this control's
        /// properties and not the BindingContext inherited from the page.
        /// </summary>
        public PopUpControl()
        {
            var title = new Label { FontSize = 18, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));

            var description = new Label { FontSize = 14 };
            description.SetBinding(Label.TextProperty, new Binding(nameof(DescriptionText), source: this));

            var button = new Xamarin.Forms.Button();
            button.SetBinding(Xamarin.Forms.Button.TextProperty, new Binding(nameof(ButtonText), source: this));
            button.SetBinding(Xamarin.Forms.Button.CommandProperty, new Binding(nameof(Button1Command), source: this));
            // IsVisibleProperty here resolves to the inherited VisualElement property, so it is
            // bound on the button, not on this control.
            button.SetBinding(IsVisibleProperty, new Binding(nameof(SingleButtonVisible), source: this));

            Content = new Grid
            {
                BackgroundColor = Color.FromHex("#80000000"),
                Children =
                {
                    new StackLayout
                    {
                        // Each text label comes right before the link it introduces, so the order
                        // of these children is what puts every description above its link.
                        BackgroundColor = Color.White,
                        Padding = 20,
                        Margin = 30,
                        Spacing = 10,
                        VerticalOptions = LayoutOptions.Center,
                        Children =
                        {
                            title,
                            description,
                            CreateTextLabel(nameof(WarrantyText)),
                            CreateLinkLabel(nameof(Osclink), () => Osclink),
                            CreateTextLabel(nameof(ProductSpecsText)),
                            CreateLinkLabel(nameof(Arklink), () => Arklink),
                            button
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Used for the two plain text lines; the property name given must be one of this control's
        /// bindable properties, or the binding finds nothing.
        /// </summary>
        Label CreateTextLabel(string textProperty)
        {
            var label = new Label { FontSize = 14 };
            label.SetBinding(Label.TextProperty, new Binding(textProperty, source: this));
            return label;
        }

        /// <summary>
        /// The displayed text and the tapped address come from the same property: the label shows
        /// the bare host, and the tap builds the Uri from the link delegate's value at tap time.
        /// </summary>
        Label CreateLinkLabel(string linkProperty, Func<string> link)
        {
            var label = new Label { FontSize = 14, TextDecorations = TextDecorations.Underline };
            label.SetBinding(Label.TextProperty, new Binding(linkProperty, source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(Linkcolor), source: this));
            label.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Device.OpenUri(new Uri("https://" + link())))
            });
            return label;
        }
    }
}
