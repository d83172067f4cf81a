/*
 * Holds one support request as plain settable properties: its summary fields, status and type, its
 * products, its answered questions and its comment timeline. The two relative-date properties have
 * no stored value; HelperMethods.GetRelativeTimestamp works them out from CreatedDate and
 * LastModifiedDate each time they are read.
 */
using PrideRia.Core.Helpers;
using System;
using System.Collections.Generic;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// A support request (Salesforce case): its summary, product, question answers and timeline.
    /// </summary>
    public class Case
    {
        /// <summary>
        /// Creating the four lists here lets code that reads a new Case enumerate them or add to
        /// them without a null check.
        /// </summary>
        public Case()
        {
            Products = new List<SalesforceProduct>();
            TroubleshootingDetails = new List<CaseDetail>();
            EnvironmentVariableDetails = new List<CaseDetail>();
            TimeLine = new List<CaseComment>();
        }

        public string CaseNumber { get; set; }

        public string Subject { get; set; }

        public string Description { get; set; }

        public CaseStatus Status { get; set; }

        public CaseType Type { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModifiedDate { get; set; }

        public string CreatedBy { get; set; }

        public string ContactName { get; set; }

        public string ContactEmail { get; set; }

        public List<SalesforceProduct> Products { get; set; }

        public List<CaseDetail> TroubleshootingDetails { get; set; }

        public List<CaseDetail> EnvironmentVariableDetails { get; set; }

        public List<CaseComment> TimeLine { get; set; }

        public string RelativeCreatedDate
        {
            get
            {
                return HelperMethods.GetRelativeTimestamp(CreatedDate);
            }
        }

        public string RelativeLastModifiedDate
        {
            get
            {
                return HelperMethods.GetRelativeTimestamp(LastModifiedDate);
            }
        }
    }
}
