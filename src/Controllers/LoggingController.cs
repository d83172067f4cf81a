/*
 * Declares an empty internal logging controller class with no members.
 */
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Controllers
{
    class LoggingController
    {
    }
}
