using System.ComponentModel;
using System.Windows.Input;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A row of the product search results: a code name, or a product found by name, code, graphics or
    /// socket. The compare check box of a shown row is bound to IsSelectedForCompare, so that property
    /// notifies its changes.
    /// </summary>
    public class SearchDataResult : INotifyPropertyChanged
    {
        private bool _isSelectedForCompare;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string SubText { get; set; }

        public bool HasSubText
        {
            get
            {
                return !string.IsNullOrEmpty(SubText);
            }
        }

        public bool IsCodeName { get; set; }

        public bool NotCodeName
        {
            get
            {
                return !IsCodeName;
            }
        }

        public SearchDataResultCodeName CodeName { get; set; }

        public SearchDataResultProduct Product { get; set; }

        public SearchDataResultGraphicsSocket GraphicsSocket { get; set; }

        public bool IsSelectedForCompare
        {
            get
            {
                return _isSelectedForCompare;
            }
            set
            {
                if (_isSelectedForCompare != value)
                {
                    _isSelectedForCompare = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelectedForCompare)));
                }
            }
        }

        public bool ToggleCompareAllowed { get; set; }

        public ICommand ToggleCompareCommand { get; set; }
    }
}
