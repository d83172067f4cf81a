/*
 * Declares an empty controller that has only a parameterless constructor.
 */
namespace PrideRia.Core.Controllers
{
    class StorageController
    {
        public StorageController()
        {
        }
    }
}
