/*
 * Holds the signed-in user's profile from the userinfo reply. Most members are simple settable
 * values. Photos and Urls are get-only dictionaries that the constructor creates, so they are
 * never null, and callers add entries instead of replacing them. Address stays an untyped object
 * holding the raw JSON. UtcOffest is in milliseconds, so a value of -18000000 means five hours
 * behind UTC (5 × 3600 × 1000).
 */
using System;
using System.Collections.Generic;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// The signed-in user, as returned by the Salesforce userinfo call.
    /// </summary>
    public class SalesforceUser
    {
        public SalesforceUser()
        {
            // Photos and Urls have no setter, so they are created empty here, and readers can
            // enumerate them without a null check.
            Photos = new Dictionary<string, string>();
            Urls = new Dictionary<string, string>();
        }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Sub { get; set; }

        public string UserId { get; set; }

        public string OrganizationId { get; set; }

        public string PreferredUsername { get; set; }

        public string Nickname { get; set; }

        public bool EmailVerified { get; set; }

        public string GivenName { get; set; }

        public string FamilyName { get; set; }

        public string Timezone { get; set; }

        public IDictionary<string, string> Photos { get; }

        public string Profile { get; set; }

        public string Picture { get; set; }

        /// <summary>
        /// The address as sent (a JSON object), or null.
        /// </summary>
        public object Address { get; set; }

        public IDictionary<string, string> Urls { get; }

        public bool Active { get; set; }

        public string UserType { get; set; }

        public string Language { get; set; }

        public string Locale { get; set; }

        /// <summary>
        /// Offset from UTC in milliseconds.
        /// </summary>
        public int UtcOffest { get; set; }

        public DateTime UpdatedAt { get; set; }

        public bool IsAppInstalled { get; set; }
    }
}
