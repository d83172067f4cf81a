/*
 * A full-page alert overlay: a dimmed background with a white box holding an icon (ImgSource), a
 * title, a description and one or two buttons. The first button shows ButtonText and runs
 * Button1Command with Button1CommandParameter; the second shows Button2Text and runs
 * Button2Command. TwoButtonsVisible shows both buttons, SingleButtonVisible only the first. Pages
 * show and hide the whole overlay through IsVisible.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRia.Core.Views
{
    public class AlertDialogControl : ContentView
    {
        #region Bindable properties
        public static readonly BindableProperty ImgSourceProperty =
            BindableProperty.Create(nameof(ImgSource), typeof(string), typeof(AlertDialogControl), default(string));

        public static readonly BindableProperty TitleTextProperty =
            BindableProperty.Create(nameof(TitleText), typeof(string), typeof(AlertDialogControl), default(string));

        public static readonly BindableProperty DescriptionTextProperty =
            BindableProperty.Create(nameof(DescriptionText), typeof(string), typeof(AlertDialogControl), default(string));

        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(AlertDialogControl), default(string));

        public static readonly BindableProperty Button2TextProperty =
            BindableProperty.Create(nameof(Button2Text), typeof(string), typeof(AlertDialogControl), default(string));

        /// <summary>
        /// Both visibility properties share one callback, so a change to either recomputes the
        /// visibility of both buttons.
        /// </summary>
        public static readonly BindableProperty SingleButtonVisibleProperty =
            BindableProperty.Create(nameof(SingleButtonVisible), typeof(bool), typeof(AlertDialogControl), false,
                                    propertyChanged: OnButtonsVisibleChanged);

        public static readonly BindableProperty TwoButtonsVisibleProperty =
            BindableProperty.Create(nameof(TwoButtonsVisible), typeof(bool), typeof(AlertDialogControl), false,
                                    propertyChanged: OnButtonsVisibleChanged);

        public static readonly BindableProperty Button1CommandProperty =
            BindableProperty.Create(nameof(Button1Command), typeof(ICommand), typeof(AlertDialogControl), default(ICommand));

        /// <summary>
        /// Only the first button is given a parameter; the second button's CommandParameter is
        /// never bound, so it stays at its default.
        /// </summary>
        public static readonly BindableProperty Button1CommandParameterProperty =
            BindableProperty.Create(nameof(Button1CommandParameter), typeof(object), typeof(AlertDialogControl), default(object));

        public static readonly BindableProperty Button2CommandProperty =
            BindableProperty.Create(nameof(Button2Command), typeof(ICommand), typeof(AlertDialogControl), default(ICommand));
        #endregion

        #region Properties
        public string ImgSource
        {
            get { return (string)GetValue(ImgSourceProperty); }
            set { SetValue(ImgSourceProperty, value); }
        }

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

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public string Button2Text
        {
            get { return (string)GetValue(Button2TextProperty); }
            set { SetValue(Button2TextProperty, value); }
        }

        public bool SingleButtonVisible
        {
            get { return (bool)GetValue(SingleButtonVisibleProperty); }
            set { SetValue(SingleButtonVisibleProperty, value); }
        }

        public bool TwoButtonsVisible
        {
            get { return (bool)GetValue(TwoButtonsVisibleProperty); }
            set { SetValue(TwoButtonsVisibleProperty, value); }
        }

        public ICommand Button1Command
        {
            get { return (ICommand)GetValue(Button1CommandProperty); }
            set { SetValue(Button1CommandProperty, value); }
        }

        public object Button1CommandParameter
        {
            get { return GetValue(Button1CommandParameterProperty); }
            set { SetValue(Button1CommandParameterProperty, value); }
        }

        public ICommand Button2Command
        {
            get { return (ICommand)GetValue(Button2CommandProperty); }
            set { SetValue(Button2CommandProperty, value); }
        }
        #endregion

        /// <summary>
        /// The buttons are kept as fields so that the static OnButtonsVisibleChanged callback can
        /// reach them through the bindable instance.
        /// </summary>
        readonly Xamarin.Forms.Button _button1;
        readonly Xamarin.Forms.Button _button2;

        /// <summary>
        /// Each binding here uses source: this, so the inner views read the control's own
        /// properties instead of the BindingContext the control inherits from its page. Pages can
        /// then bind the control's properties to their view model, while the inner views stay tied
        /// to the control.
        /// </summary>
        public AlertDialogControl()
        {
            var image = new Image { HeightRequest = 40, HorizontalOptions = LayoutOptions.Center };
            image.SetBinding(Image.SourceProperty, new Binding(nameof(ImgSource), source: this));

            var title = new Label { FontSize = 18, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));

            var description = new Label { FontSize = 14, HorizontalTextAlignment = TextAlignment.Center };
            description.SetBinding(Label.TextProperty, new Binding(nameof(DescriptionText), source: this));

            // Both buttons start hidden to match the false defaults of the two visibility
            // properties. A property-changed callback runs only when a value changes, so without
            // this the buttons would show while both flags are still false.
            _button1 = new Xamarin.Forms.Button { IsVisible = false, HorizontalOptions = LayoutOptions.FillAndExpand };
            _button1.SetBinding(Xamarin.Forms.Button.TextProperty, new Binding(nameof(ButtonText), source: this));
            _button1.SetBinding(Xamarin.Forms.Button.CommandProperty, new Binding(nameof(Button1Command), source: this));
            _button1.SetBinding(Xamarin.Forms.Button.CommandParameterProperty, new Binding(nameof(Button1CommandParameter), source: this));

            _button2 = new Xamarin.Forms.Button { IsVisible = false, HorizontalOptions = LayoutOptions.FillAndExpand };
            _button2.SetBinding(Xamarin.Forms.Button.TextProperty, new Binding(nameof(Button2Text), source: this));
            _button2.SetBinding(Xamarin.Forms.Button.CommandProperty, new Binding(nameof(Button2Command), source: this));

            // The colour is ARGB with alpha 0x80: a half-transparent black that dims the page
            // behind the box.
            Content = new Grid
            {
                BackgroundColor = Color.FromHex("#80000000"),
                Children =
                {
                    new StackLayout
                    {
                        // The box is centred vertically inside the margin. In its button row,
                        // _button2 is added before _button1, so in the two-button layout the
                        // second button sits on the left.
                        BackgroundColor = Color.White,
                        Padding = 20,
                        Margin = 30,
                        Spacing = 10,
                        VerticalOptions = LayoutOptions.Center,
                        Children =
                        {
                            image,
                            title,
                            description,
                            new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _button2, _button1 } }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Worked cases: SingleButtonVisible true and TwoButtonsVisible false shows only button 1;
        /// TwoButtonsVisible true shows both, whatever SingleButtonVisible holds; both false hides
        /// both.
        /// </summary>
        static void OnButtonsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var alert = (AlertDialogControl)bindable;
            alert._button1.IsVisible = alert.SingleButtonVisible || alert.TwoButtonsVisible;
            alert._button2.IsVisible = alert.TwoButtonsVisible;
        }
    }
}
