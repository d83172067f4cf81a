/*
 * View model of the comparison: the specifications of the chosen products side by side. Each
 * section is a title row; each specification is a row that shows the common value, or, when the
 * products differ (Varies), opens on a tap into one row per product with that product's value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;

namespace PrideRia.Core.ViewModels
{
    public class ProdSpecsCompareProductsVM : ViewModelBase
    {
        /// <summary>
        /// The header of a row group: a section title, or a specification with its common value.
        /// </summary>
        public class CompareRow : INotifyPropertyChanged
        {
            /// <summary>
            /// The only property that notifies, because it is the only one changed after the row is
            /// built.
            /// </summary>
            private bool _expanded;

            public event PropertyChangedEventHandler PropertyChanged;

            public string Title { get; set; }
            public string Value { get; set; }
            public bool IsTitleCell { get; set; }
            public bool Varies { get; set; }
            /// <summary>
            /// Only a differing specification opens. Title rows never set Varies, so they never
            /// open.
            /// </summary>
            public bool ButtonVisible => Varies;

            public bool Expanded
            {
                get { return _expanded; }
                set
                {
                    _expanded = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Expanded)));
                }
            }
        }

        /// <summary>
        /// One product's value of a specification, shown while its row is open.
        /// </summary>
        public class CompareValue
        {
            public string ProductName { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// The group's own items are what the list shows under the row. It starts empty, so every
        /// row is closed. Values keeps all of the products' values, so ToggleRow can empty the
        /// group and fill it again.
        /// </summary>
        public class CompareGroup : ObservableCollection<CompareValue>
        {
            public CompareRow Key { get; set; }
            public List<CompareValue> Values { get; set; }
        }

        /// <summary>
        /// Its order sets the order of the values under each specification row.
        /// </summary>
        private readonly List<Product> _compareList;
        private ObservableCollection<CompareGroup> _compareSpecificationsList;
        private bool _showErrorMessage;

        public ObservableCollection<CompareGroup> CompareSpecificationsList
        {
            set { SetField(ref _compareSpecificationsList, value); }
            get { return _compareSpecificationsList; }
        }

        public bool ShowErrorMessage
        {
            set { SetField(ref _showErrorMessage, value); }
            get { return _showErrorMessage; }
        }

        public ICommand ItemSelectedCommand { protected set; get; }

        public ICommand RetryLoadCommand { protected set; get; }

        public ICommand ErrorCancelCommand { protected set; get; }

        public ProdSpecsCompareProductsVM(List<Product> compareList)
        {
            _compareList = compareList;
            ItemSelectedCommand = new Command<CompareRow>(ToggleRow);
            RetryLoadCommand = new Command(LoadSpecifications);
            ErrorCancelCommand = new Command(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            LoadSpecifications();
        }

        private void LoadSpecifications()
        {
            List<CompareSpecifications> specifications;
            try
            {
                // The product ids are passed as strings.
                specifications = SqliteController.SharedInstance.GetSpecifications(_compareList.Select(p => p.ProductId.ToString()).ToList()).ToList();
            }
            catch (Exception ex)
            {
                // On failure, the previously built list stays as it was.
                HelperMethods.ReportUserError($"LoadSpecifications:GetSpecifications({_compareList.Count} products) failed", ex);
                ShowErrorMessage = true;
                return;
            }

            var groups = new ObservableCollection<CompareGroup>();
            // Sections follow the order in which they first appear in the query result.
            // Specifications are grouped by Name within each section.
            foreach (var section in specifications.GroupBy(s => s.Section))
            {
                // A title group has no Values, and ToggleRow ignores it because ButtonVisible is
                // false.
                groups.Add(new CompareGroup { Key = new CompareRow { Title = section.Key, IsTitleCell = true } });
                foreach (var specification in section.GroupBy(s => s.Name))
                {
                    // Each specification gets one value per compared product. A product without
                    // that specification gets "", and when a product has more than one match, the
                    // first one is used.
                    var values = _compareList.Select(p => new CompareValue
                    {
                        ProductName = p.Name,
                        Value = specification.FirstOrDefault(s => s.ProductId == p.ProductId)?.Value ?? ""
                    }).ToList();
                    // The empty string counts as a value. For example, "12 in", "12 in", ""
                    // varies. Three "12 in" values do not vary, and the row shows "12 in" taken
                    // from values[0].
                    var varies = values.Select(v => v.Value).Distinct().Count() > 1;
                    groups.Add(new CompareGroup
                    {
                        Key = new CompareRow { Title = specification.Key, Value = varies ? "" : values[0].Value, Varies = varies },
                        Values = values
                    });
                }
            }

            CompareSpecificationsList = groups;
            ShowErrorMessage = false;
        }

        private void ToggleRow(CompareRow row)
        {
            // The group is found by the reference of its Key, so a row from a list that a retry
            // has replaced finds no group.
            var group = CompareSpecificationsList?.FirstOrDefault(g => g.Key == row);
            if (group == null || !row.ButtonVisible)
            {
                return;
            }

            row.Expanded = !row.Expanded;
            // Emptying the group first means closing needs no other step. Opening then adds every
            // stored value in product order.
            group.Clear();
            if (row.Expanded)
            {
                foreach (var value in group.Values)
                {
                    group.Add(value);
                }
            }
        }
    }
}
