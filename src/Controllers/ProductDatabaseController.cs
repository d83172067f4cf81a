/*
 * Declares an empty internal ProductDatabaseController class with no members.
 */
namespace PrideRia.Core.Controllers
{
    class ProductDatabaseController
    {
    }
}
