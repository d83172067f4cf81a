using PrideRia.Core.Helpers;
using System.Collections.ObjectModel;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A group of the support history list: the cases of one status and the group header.
    /// </summary>
    public class CaseListViewGroup : ObservableCollection<Case>
    {
        public CaseStatus Status { get; set; }

        public string HeaderText { get; set; }

        public string RequestsIcon { get; set; }

        public bool OpenRequestsToggleVisible { get; set; }

        public bool DraftRequestsToggleVisible { get; set; }

        public bool ClosedRequestsToggleVisible { get; set; }
    }
}
