using PrideRia.Core.Data.Models;
using PrideRia.Core.Data.Salesforce;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Controllers
{
    class LoggingController
    {
    }
}
