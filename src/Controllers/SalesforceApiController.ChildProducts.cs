/*
 * Fetches the child products of one product node and maps each into a SalesforceProduct. An
 * unsuccessful reply or a missing ChildProducts list raises SalesforceException, and a reply
 * naming a different EPM id than the one requested raises a plain Exception.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {
        #region Get Child Products
        public async Task<List<SalesforceProduct>> GetChildProducts(string nodeId, string epmId)
        {
            var url = CreateUrl(string.Format("{0}{1}", CustomApiBaseUrl, GET_CHILD_PRODUCTS), nodeId, epmId);
            var result = await Get(url, ANALYTICS_GET_CHILD_PRODUCTS);

            if (!result.IsSuccess)
                throw new SalesforceException(result.Code, result.ErrorContent);

            if ((string)result.SuccessContent.ProductEPMId != epmId)
                throw new Exception(string.Format("Returned product EPM Id {0} doesn't match requested product {1} for {2}", (string)result.SuccessContent.ProductEPMId, epmId, url));

            var childProducts = new List<SalesforceProduct> ();

            // A missing list is treated as an error rather than an empty result, while an empty
            // list gives back an empty one.
            if (result.SuccessContent.ChildProducts == null)
                throw new SalesforceException (string.Format ("SalesforceApiController.GetChildProducts: Null ChildProducts returned for {0}", url));

            foreach (var p in result.SuccessContent.ChildProducts)
            {
                // The bool casts need both flags in every entry, so a missing or null flag makes
                // the cast throw.
                SalesforceProduct sProduct = new SalesforceProduct()
                {
                    NodeId = (string)p.ChildProductNodeId,
                    EpmId = (string)p.ChildProductEPMId,
                    Name = (string)p.ChildProductName,
                    IsEndLevel = (bool)p.isEndLevel,
                    IsNotSupported = (bool)p.isNotSupported,
                };
                childProducts.Add(sProduct);
            }

            return childProducts;
        }
        #endregion
    }
}
