using System;

namespace BackEnd.Tests
{
    /// <summary>
    /// A separate AppDomain whose application configuration is a test's .config file, as a host gives
    /// the runtime its web.config or app.config.
    /// </summary>
    static class ConfiguredDomain
    {
        public static T Create<T>(string configurationFile, out AppDomain domain, string applicationBase = null) where T : MarshalByRefObject
        {
            var setup = new AppDomainSetup { ApplicationBase = applicationBase ?? AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configurationFile };
            domain = AppDomain.CreateDomain(configurationFile, null, setup);
            return (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }
    }
}
