/*
 * Tells the pages that the compare list changed: RefreshCompare sends the RefreshCompare message
 * with this helper as sender, and the product specification view models subscribe to it to
 * refresh their compare counters and check boxes.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace PrideRia.Core.Helpers
{
    public class MessagingHelper
    {
        public static Dictionary<MessageKeys, string> MessagesDictionary => new Dictionary<MessageKeys, string>
        {
            { MessageKeys.RefreshCompare, nameof(MessageKeys.RefreshCompare) }
        };

        public void RefreshCompare()
        {
            MessagingCenter.Send(this, MessagesDictionary[MessageKeys.RefreshCompare]);
        }
    }
}
