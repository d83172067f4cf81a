/*
 * Declares an empty internal navigation controller class with no members.
 */
using Xamarin.Forms;
using PrideRia.Core.Views;

namespace PrideRia.Core.Controllers
{
    class NavigationController
    {
    }
}
