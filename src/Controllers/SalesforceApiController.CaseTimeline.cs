/*
 * Replaces a case's timeline with the comments fetched for its case number, each with any
 * attachments. A null case, a failed call or a reply for another case number throws before the
 * timeline is touched.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrideRia.Core.Controllers
{
	public partial class SalesforceApiController
	{
		public async Task<Case> GetCaseTimeline (Case supportRequest)
		{
			if (supportRequest == null) {
				throw new Exception ("GetCaseTimeline: supportRequest cannot be null");
			}

			var uri = CreateUrl(string.Format("{0}{1}",CustomApiBaseUrl, CASE_TIMELINE), supportRequest.CaseNumber);
			var wrapper = await Get (uri, ANALYTICS_CASE_TIMELINE);

			if (!wrapper.IsSuccess) {
				throw new SalesforceException (wrapper.Code, wrapper.ErrorContent);
			}
				
			if (supportRequest.CaseNumber != (string)wrapper.SuccessContent.CaseNumber) {
				throw new Exception (string.Format ("Requested CaseNumber {0} doesn't match received CaseNumber {1} for {2}",
					supportRequest.CaseNumber, wrapper.SuccessContent.CaseNumber, uri));
			}

			// Empty timeline before parsing
			supportRequest.TimeLine.Clear();

			// With no TimeLine in the reply, the case comes back with an empty timeline because of
			// the clear above.
			if (wrapper.SuccessContent.TimeLine == null)
				return supportRequest;

			for (int i=0;i < wrapper.SuccessContent.TimeLine.Count; i++) {
				var content = wrapper.SuccessContent.TimeLine [i];

				// Body is URL-decoded, so "a%20b+c" becomes "a b c".
				var caseCommentItem = new CaseComment {
					IsFeedComment = content.isFeedComment,
					IsByAgent = content.isByAgent,
					CreatedByFirstName = content.CreatedByFirstName,
					CreatedBy = content.CreatedBy,
					CreatedByEmail = content.CreatedByEmail,
					CreatedDate = ParseSalesforceDate ((string)content.CreatedDate),
					Body = System.Net.WebUtility.UrlDecode((string)content.Body)
				};
					
				if (content.Attachments != null) {
					foreach (var attach in content.Attachments) {
						var caseAttach = new CaseAttachment {
							FileType = attach.FileType,
							FileName = attach.FileName,
							DownloadLink = new Uri ((string)attach.DownloadLink),
						};

						// Only keep the attachment id from the link

						var attachParts = ((string)attach.DownloadLink).Split (new char[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
						// The id is the second-to-last path segment, so a link ending in
						// "/123/download" gives "123". With fewer than two parts it falls back to
						// the entry's position counted from the end, for example "3" for i = 0 of
						// four entries.
						caseAttach.AttachmentId = attachParts.Length > 1
							? attachParts [attachParts.Length - 2]
							: (wrapper.SuccessContent.TimeLine.Count - 1 - i).ToString ();
						caseCommentItem.Attachments.Add (caseAttach);
					}
				}

				supportRequest.TimeLine.Add(caseCommentItem);
			}

			return supportRequest;
		}
	}
}
