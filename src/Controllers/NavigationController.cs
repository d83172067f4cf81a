using PrideRia.Core.Modules;
using Xamarin.Forms;
using PrideRia.Core.Views;
using PrideRia.Core.Views.SettingsScreenViews;
using PrideRia.Core.Data.Models;
using PrideRia.Core.Data.Salesforce;

namespace PrideRia.Core.Controllers
{
    class NavigationController
    {
    }
}
