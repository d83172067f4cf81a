/*
 * A support-case comment as plain data (author fields, body, creation time, attachments), plus
 * read-only properties that turn those into display text for the author, a relative timestamp and
 * a "responded" sentence.
 */
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using System;
using System.Collections.Generic;

namespace PrideRia.Core.Models
{
    public class CaseComment
    {
        public CaseComment()
        {
            // Attachments has no setter, so this list is the only one; callers add to it rather
            // than replace it.
            Attachments = new List<CaseAttachment>();
        }

        public bool IsFeedComment { get; set; }

        public bool IsByAgent { get; set; }

        public DateTime CreatedDate { get; set; }

        public string CreatedByFirstName { get; set; }

        public string CreatedBy { get; set; }

        public string CreatedByEmail { get; set; }

        public string Body { get; set; }

        public List<CaseAttachment> Attachments { get; }

        public string CreatedByUi
        {
            get
            {
                if (IsByAgent)
                {
                    return CreatedByFirstName;
                }

                // For a non-agent comment, the signed-in user's email matching CreatedByEmail
                // yields the localized You string; any other author shows CreatedBy. UserResponded
                // inserts this same text for {user}.
                return SalesforceApiController.User.Email == CreatedByEmail ? Resources.Global.You : CreatedBy;
            }
        }

        public string RelativeCreatedDate
        {
            get
            {
                return HelperMethods.GetRelativeTimestamp(CreatedDate);
            }
        }


        public string UserResponded
        {
            get
            {
                return (IsByAgent ? Resources.Global.IntelSupportResponded : Resources.Global.UserResponded).Replace("{user}", CreatedByUi);
            }
        }

    }
}
