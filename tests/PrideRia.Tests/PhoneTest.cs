using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using StandIn;
using Xunit;

namespace PrideRia.Tests
{
    /// <summary>Forms' Device and DependencyService state is process-wide: phone tests run one at a time.</summary>
    [CollectionDefinition("phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }

    /// <summary>
    /// A fresh phone with its own data folder, and on request the stand-in servers on a free loopback port.
    /// </summary>
    [Collection("phone")]
    public abstract class PhoneTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "prideria-test-" + Guid.NewGuid().ToString("N"));
        protected Phone Phone;
        protected WebApplication Server;
        protected Store ServerStore => Server.Services.GetRequiredService<Store>();

        protected Phone StartPhone(bool withServer = false)
        {
            Phone = Phone.Start(DataDir, "");
            Phone.Output = TextWriter.Null;
            if (withServer)
            {
                Server = StandInServer.StartAsync(0).GetAwaiter().GetResult();
                PrideRia.Core.Controllers.SettingsController.ServerUrl = Server.Urls.First();
            }
            return Phone;
        }

        /// <summary>A saved session of the server's user, as a sign-in leaves it.</summary>
        protected (string Access, string Refresh) SignIn()
        {
            var tokens = ServerStore.SignIn(ServerStore.UserEmail);
            PrideRia.Core.Controllers.SettingsController.AccessToken = tokens.Access;
            PrideRia.Core.Controllers.SettingsController.RefreshToken = tokens.Refresh;
            PrideRia.Core.Controllers.SettingsController.AccessTokenExpiration = DateTime.UtcNow.AddMinutes(55);
            return tokens;
        }

        /// <summary>Waits for background work that the phone does not count (Task.Run jobs, timers).</summary>
        protected static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting");
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            Phone?.Dispose();
            Server?.StopAsync().GetAwaiter().GetResult();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
