/*
 * Represents a product on the specifications pages, built from a database Product row, from a
 * Favorite, or empty. The Favorite constructor copies ids, name, display name and top-level
 * category. The Product constructor copies ids, name, category and filter names and market
 * segment, so each leaves the other's fields at their defaults. Neither constructor sets SubText.
 * IsSelectedForCompare raises PropertyChanged only on a real change. The code that builds the item
 * must set ToggleCompareAllowed and ToggleCompareCommand, because this class never reads them.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A product as listed and opened from the specifications pages. The compare check box of a shown
    /// item is bound to IsSelectedForCompare, so that property notifies its changes.
    /// </summary>
    public class SeriesProduct : INotifyPropertyChanged
    {
        /// <summary>
        /// This field is changed only through the setter, so every change raises the event.
        /// </summary>
        private bool _isSelectedForCompare;

        public event PropertyChangedEventHandler PropertyChanged;

        public SeriesProduct()
        {
        }

        /// <summary>
        /// Reverses Favorite(SeriesProduct) by copying back the same fields. CategoryName,
        /// FilterName and MarketSegment stay at their defaults.
        /// </summary>
        public SeriesProduct(Favorite favorite)
        {
            ArkId = favorite.ArkId;
            ProductId = favorite.ProductId;
            Name = favorite.Name;
            DisplayName = favorite.DisplayName;
            TopLevelCategory = favorite.TopLevelCategory;
        }

        /// <summary>
        /// DisplayName and TopLevelCategory stay null here. A Favorite made from this object later
        /// gets a null TopLevelCategory.
        /// </summary>
        public SeriesProduct(Product product)
        {
            ArkId = product.ArkId;
            ProductId = product.ProductId;
            Name = product.Name;
            CategoryName = product.CategoryName;
            FilterName = product.FilterName;
            MarketSegment = product.MarketSegment;
        }

        public int ArkId { get; set; }

        public int ProductId { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string SubText { get; set; }

        public string CategoryName { get; set; }

        public string FilterName { get; set; }

        public string TopLevelCategory { get; set; }

        public int MarketSegment { get; set; }

        public bool IsSelectedForCompare
        {
            get
            {
                return _isSelectedForCompare;
            }
            set
            {
                // Setting the same value again raises no event, so binding echoes do not fire
                // PropertyChanged a second time.
                if (_isSelectedForCompare != value)
                {
                    _isSelectedForCompare = value;
                    // If nothing has subscribed, the null-conditional call skips the event.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelectedForCompare)));
                }
            }
        }

        /// <summary>
        /// This class never reads this flag or the command below; the creator of the item sets
        /// both.
        /// </summary>
        public bool ToggleCompareAllowed { get; set; }

        public ICommand ToggleCompareCommand { get; set; }
    }
}
