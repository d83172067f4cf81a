/*
 * Holds a DropDownCategory together with a Selected flag for one entry of a drop-down list.
 */
using PrideRia.Core.Models;

namespace PrideRia.Core.ViewModels
{
    public class SelectDropDownVM
    {
        public DropDownCategory DropDownCategory;
        public bool Selected { get; set; }

        public SelectDropDownVM()
        {
        }
    }
}
