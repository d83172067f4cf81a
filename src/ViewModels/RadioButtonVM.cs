/*
 * Holds one radio option's label, selection flag and the image name that shows that state;
 * ToggleSelected flips the flag and swaps the image together.
 */
namespace PrideRia.Core.ViewModels
{
    public class RadioButtonVM : ViewModelBase
    {
        #region Public Properties

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                SetField(ref _selected, value);
            }
        }

        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                SetField(ref _image, value);
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                SetField(ref _text, value);
            }
        }

        #endregion Public Properties

        #region Private Properties

        bool _selected;
        string _image;
        string _text;

        #endregion Private Properties

        #region Constructors

        public RadioButtonVM(string text)
        {
            // Starts unselected, with the matching unselected image.
            Selected = false;
            Image = "radio.png";
            Text = text;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Setting Selected directly leaves Image unchanged, so this is the path that keeps the two
        /// in step.
        /// </summary>
        public void ToggleSelected()
        {
            Selected = !Selected;
            Image = Selected ? "radio_selected.png" : "radio.png";
        }

        #endregion Public Methods
    }
}
