using PrideRia.Core.Helpers;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {

        #region Error messages

        #endregion

        #region Constructors

        #endregion

        #region Event handlers
        #endregion

        #region Select API calls

        #endregion

        #region Login API calls
        #endregion

        #region Community API calls
        #endregion

        #region Case API calls
        #endregion

        #region Attachments API calls
        #endregion

        #region Details API calls

        #endregion

        #region Pricing API calls
        #endregion

        #region Inventory Requester API calls
        #endregion

        #region Request for Support API calls
        #endregion

        #region Knowledge Base API calls
        #endregion

        #region Knowledge Base Preferences API calls
        #endregion

        #region Product Notification Preferences API calls
        #endregion

        #region My Coverages and My Entitlements API calls
        #endregion
    }

}
