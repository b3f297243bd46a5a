using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Caching of an atom's answers: server expiration (absolute or sliding, in minutes), client
    /// expiration, the generators whose output is cached and the parameters the key varies by.
    /// </summary>
    public class AtomCachingData : NamedConfigurationElement
    {
        private const string expirationProperty = "expiration";
        private const string slidingExpirationProperty = "slidingExpiration";
        private const string clientExpirationProperty = "clientExpiration";
        private const string generatorsProperty = "generators";
        private const string varyByParametersProperty = "varyByParameters";

        public AtomCachingData()
        {
        }

        public AtomCachingData(string name)
            : base(name)
        {
        }

        [ConfigurationProperty(expirationProperty, IsRequired = false)]
        public int Expiration
        {
            get { return (int)base[expirationProperty]; }
            set { base[expirationProperty] = value; }
        }

        [ConfigurationProperty(slidingExpirationProperty, IsRequired = false)]
        public int SlidingExpiration
        {
            get { return (int)base[slidingExpirationProperty]; }
            set { base[slidingExpirationProperty] = value; }
        }

        [ConfigurationProperty(clientExpirationProperty, IsRequired = false)]
        public int ClientExpiration
        {
            get { return (int)base[clientExpirationProperty]; }
            set { base[clientExpirationProperty] = value; }
        }

        /// <summary>
        /// Extensions of the cached generators, written "JSON, XLS"; empty caches them all.
        /// </summary>
        [ConfigurationProperty(generatorsProperty, IsRequired = false)]
        public string GeneratorsList
        {
            get { return (string)base[generatorsProperty]; }
            set { base[generatorsProperty] = value; }
        }

        /// <summary>
        /// Names of the parameters the cache key varies by, written "a, b".
        /// </summary>
        [ConfigurationProperty(varyByParametersProperty, IsRequired = false)]
        public string VaryByParametersList
        {
            get { return (string)base[varyByParametersProperty]; }
            set { base[varyByParametersProperty] = value; }
        }

        public string[] VaryByParameters
        {
            get { return Split(VaryByParametersList); }
        }

        /// <summary>
        /// True when no expiration of any kind is set, so nothing is cached.
        /// </summary>
        public bool IsEmpty()
        {
            return Expiration == 0 && SlidingExpiration == 0 && ClientExpiration <= 0;
        }

        /// <summary>
        /// True when the generator of this extension is cached; the comparison ignores case.
        /// </summary>
        public bool CanCacheGenerator(string extension)
        {
            string[] generators = Split(GeneratorsList);
            if (generators.Length == 0)
                return true;
            foreach (string generator in generators)
                if (string.Equals(generator, extension, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        private static string[] Split(string list)
        {
            if (string.IsNullOrEmpty(list))
                return new string[0];
            string[] items = list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < items.Length; i++)
                items[i] = items[i].Trim();
            return items;
        }
    }
}
