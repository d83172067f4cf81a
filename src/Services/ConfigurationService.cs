/*
 * The app's build configuration by section: "Build" holds the "Version" that Settings shows, taken
 * from the assembly. An unknown section is empty.
 */
using System.Collections.Generic;

namespace PrideRia.Core.Services
{
    public static class ConfigurationService
    {
        public static Dictionary<string, string> GetConfig(string section)
        {
            var config = new Dictionary<string, string>();
            if (section == "Build")
            {
                config["Version"] = typeof(ConfigurationService).Assembly.GetName().Version.ToString(3);
            }
            return config;
        }
    }
}
