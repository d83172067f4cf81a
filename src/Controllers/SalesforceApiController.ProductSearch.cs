/*
 * Looks up products through the custom API, either one product by EPM id or a list by free text or
 * by product type plus two inputs. Each method builds its URL with CreateUrl, sends it through
 * Get, and throws SalesforceException when the call fails. The two list searches hand the result
 * to GetProductsFromResult.
 */
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace PrideRia.Core.Controllers
{
    public partial class SalesforceApiController
    {
        public async Task<SalesforceProduct> GetProductByEpmId(string epmId)
        {
            // Passing null for the first placeholder leaves it empty in the URL, because CreateUrl
            // keeps null as null and string.Format renders it as nothing. The EPM id fills the
            // second placeholder.
            string url = CreateUrl($"{CustomApiBaseUrl}{GET_CHILD_PRODUCTS}", null, epmId);
            SalesforceWrapper result = await Get(url, ANALYTICS_GET_CHILD_PRODUCTS);
            if(!result.IsSuccess)
            {
                throw new SalesforceException(result.Code, result.ErrorContent);
            }

            dynamic json = result.SuccessContent;
            // The returned EPM id must match the requested one. The product built below takes
            // EpmId from the request and the other fields from the reply.
            if((string)json.ProductEPMId != epmId)
            {
                throw new Exception($"Returned product {(string)json.ProductEPMId} doesn't match requested product {epmId} for {url}");
            }

            return new SalesforceProduct()
            {
                EpmId = epmId,
                NodeId = json.ProductNodeId,
                Name = json.ProductName,
                IsEndLevel = json.isEndLevel,
                IsNotSupported = json.isNotSupported
            };
        }

        public async Task<List<SalesforceProduct>> SearchProductsByText(string searchText)
        {
            // Rejects null and short input before any request is made, so a search with fewer than
            // MinimumProductSearchLength characters never reaches the server.
            if (searchText == null || searchText.Length < MinimumProductSearchLength)
            {
                throw new ArgumentOutOfRangeException(nameof(searchText), $"Need at least {MinimumProductSearchLength} characters to search");
            }

            string url = CreateUrl($"{CustomApiBaseUrl}{SEARCH_PRODUCT}", searchText);
            SalesforceWrapper result = await Get(url, ANALYTICS_SEARCH_PRODUCT);
            if(!result.IsSuccess)
            {
                throw new SalesforceException(result.Code, result.ErrorContent);
            }

            return GetProductsFromResult(result);
        }

        public async Task<List<SalesforceProduct>> SearchProductsByType(ProductType type, string input1, string input2)
        {
            // CreateUrl formats the enum with ToString, so after this swap a MiniPc request goes
            // out as a Board search.
            if(type == ProductType.MiniPc)
            {
                type = ProductType.Board;
            }
            string url = CreateUrl($"{CustomApiBaseUrl}{SEARCH_TYPE_PRODUCT}", type, input1, input2);
            SalesforceWrapper result = await Get(url, ANALYTICS_SEARCH_TYPE_PRODUCT);
            if(!result.IsSuccess)
            {
                throw new SalesforceException(result.Code, result.ErrorContent);
            }

            return GetProductsFromResult(result);
        }
    }
}
