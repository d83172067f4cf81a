using System;

namespace PrideRia.Core.Models
{
    /// <summary>
    /// The API version reply of the Mulesoft proxy: the oldest app API it still serves, the newest,
    /// and the Salesforce domain to use.
    /// </summary>
    public class ApiDetail
    {
        public ApiDetail(dynamic response)
        {
            IsSuccess = new MulesoftBaseResult((string)response.result).IsSuccess;
            if (!IsSuccess) return;
            MininumSupportedVersion = Version.Parse((string)response.least_version);
            CurrentVersion = Version.Parse((string)response.latest_version);
            Domain = (string)response.url_domain;
        }

        public bool IsSuccess { get; }
        public Version MininumSupportedVersion { get; }
        public Version CurrentVersion { get; }
        public string Domain { get; }
    }
}
