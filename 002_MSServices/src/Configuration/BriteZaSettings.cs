/*
 * Defines the BriteZaConfiguration section: service-wide attributes such as the default service
 * name, the compression flag and the cache and encryption names, plus named collections of service
 * providers and shields. Every value lives in the ConfigurationSection indexer under the
 * attribute-name constants, so each property is a typed view over that store. Compare diffs the
 * collections against another section and returns difference items, using a shared stack of names
 * as the path to each entry.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Configuration;
using System.ComponentModel;
using System.Xml.Serialization;
using MS.Services.Configuration.Shields;
using System.Collections.Generic;

namespace MS.Services.Configuration
{
    /// <summary>
    /// This class represents a configuration section. 
    /// 
    /// Properties need to be annotated with ConfigurationProperty 
    /// attributes.
    /// 
    /// Deserialization is given for free, no need to implement your own
    /// constructor and methods.
    /// </summary>
    public class BriteZaSettings : SerializableConfigurationSection, IMSComparable
    {
        /// <summary>
        /// Name under which a configuration source stores this section; BriteZaConfigurationView
        /// passes it to GetSection.
        /// </summary>
        public const String SectionName = "BriteZaConfiguration";

        #region Constructors

        /// <summary>
        /// Parameterless constructor for the configuration system; it starts Name as an empty
        /// string.
        /// </summary>
        public BriteZaSettings()
            : this(String.Empty)
        {
        }

        public BriteZaSettings(String name)
        {
            Name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each constant is both the attribute name in ConfigurationProperty and the indexer key in
        /// its accessors, so changing one renames that attribute in every configuration file.
        /// </summary>
        const String nameProperty = "name";
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ConfigurationProperty(nameProperty)]
        public String Name
        {
            get { return (String)this[nameProperty]; }
            set { this[nameProperty] = value; }
        }

        const String securityURLProperty = "securityURL";
        [ConfigurationProperty(securityURLProperty, IsRequired = false)]
        public String SecurityURL
        {
            get { return (String)this[securityURLProperty]; }
            set { this[securityURLProperty] = value; }
        }

        const String defaultServiceNameProperty = "defaultServiceName";
        /// <summary>
        /// Required attributes make loading fail with a configuration error when they are absent.
        /// securityURL, encryptionName and the two collections may be left out.
        /// </summary>
        [ConfigurationProperty(defaultServiceNameProperty, IsRequired = true)]
        public String DefaultServiceName
        {
            get { return (String)this[defaultServiceNameProperty]; }
            set { this[defaultServiceNameProperty] = value; }
        }

        const String enableCompressionProperty = "enableCompression";
        [ConfigurationProperty(enableCompressionProperty, IsRequired = true)]
        public Boolean EnableCompression
        {
            // The cast unboxes whatever the indexer holds, which the configuration system parsed
            // as Boolean when the section was loaded.
            get { return (Boolean)this[enableCompressionProperty]; }
            set { this[enableCompressionProperty] = value; }
        }

        const String CacheNameProperty = "cacheName";
        [ConfigurationProperty(CacheNameProperty, IsRequired = true)]
        public String CacheName
        {
            get { return (String)this[CacheNameProperty]; }
            set { this[CacheNameProperty] = value; }
        }

        const String symmetricEncryptionProperty = "encryptionName";
        [ConfigurationProperty(symmetricEncryptionProperty, IsRequired = false)]
        public String SymmetricEncryptionName
        {
            get { return (String)this[symmetricEncryptionProperty]; }
            set { this[symmetricEncryptionProperty] = value; }
        }

        const String serviceProvidersProperty = "serviceProviders";
        /// <summary>
        /// There is no setter, so entries are added or removed on the collection the indexer
        /// returns.
        /// </summary>
        [ConfigurationProperty(serviceProvidersProperty, IsRequired = false)]
        public NamedElementCollection<ServiceProviderData> Services
        {
            get { return (NamedElementCollection<ServiceProviderData>)this[serviceProvidersProperty]; }
        }

        const String shieldsProperty = "shields";
        [ConfigurationProperty(shieldsProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<ShieldData, ShieldData> Shields
        {
            get { return (NameTypeConfigurationElementCollection<ShieldData, ShieldData>)this[shieldsProperty]; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Compares this section with another one, using the given path in fields. A shield or
        /// service found only here is reported as New, and one found only in the target is reported
        /// as Remove. Entries present in both are compared recursively, and that happens only in
        /// the second loop of each pair so no entry is compared twice. A target that is not a
        /// BriteZaSettings gives an empty list.
        /// </summary>
        public List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            // Remains empty when data is not a BriteZaSettings, so a caller cannot tell that case
            // from two identical sections.
            List<MSCompareItem> list = new List<MSCompareItem>();

            if (data is BriteZaSettings)
            {
                BriteZaSettings targetSettings = data as BriteZaSettings;

                // The first shield pass records shields missing from the target as New and leaves
                // shared ones to the next pass.
                Shields.ForEach(
                    delegate(ShieldData sourceShieldData)
                    {
                        string name = sourceShieldData.Name;
                        // The pushed name becomes the last path element of any item added for this
                        // shield. The Pop afterwards restores the stack for the next entry, so the
                        // caller gets the stack back as it was.
                        fields.Push(name);

                        ShieldData targetShieldData = targetSettings.Shields.Get(name);
                        if (targetShieldData == null)
                            list.Add(new MSCompareItem(CompareType.ShieldData, CompareAction.New, ComparePriority.Warning, fields));

                        fields.Pop();
                    }
                );

                // Second pass: shields found only in the target become Remove items. Shields found
                // in both are compared by ShieldData.Compare with the name still on the stack, so
                // nested items carry it in their path.
                targetSettings.Shields.ForEach(
                    delegate(ShieldData targetShieldData)
                    {
                        string name = targetShieldData.Name;
                        fields.Push(name);

                        ShieldData sourceShieldData = Shields.Get(name);
                        if (sourceShieldData == null)
                            list.Add(new MSCompareItem(CompareType.ShieldData, CompareAction.Remove, ComparePriority.Warning, fields));
                        else
                            list.AddRange(sourceShieldData.Compare(targetShieldData, fields));

                        fields.Pop();
                    }
                );

                // Services follow the same two-pass scheme, keyed by Name.
                foreach (ServiceProviderData sourceData in Services)
                {
                    String key = sourceData.Name;

                    fields.Push(key);

                    ServiceProviderData targetData = targetSettings.Services.Get(key);

                    if (targetData == null)
                        list.Add(new MSCompareItem(CompareType.ServiceProviderData, CompareAction.New, ComparePriority.Warning, fields));

                    fields.Pop();
                }

                foreach (ServiceProviderData targetData in targetSettings.Services)
                {
                    String key = targetData.Name;

                    fields.Push(key);

                    ServiceProviderData sourceData = Services.Get(key);

                    // A service that only the target has is reported as Blocking, while every
                    // other missing entry in this method is a Warning. Example: the target lists
                    // service Orders and this section does not, so the item has Orders as its last
                    // path element, action Remove and priority Blocking.
                    if (sourceData == null)
                        list.Add(new MSCompareItem(CompareType.ServiceProviderData, CompareAction.Remove, ComparePriority.Blocking, fields));
                    else
                        list.AddRange(sourceData.Compare(targetData, fields));

                    fields.Pop();
                }
            }

            return list;
        }
        #endregion
    }
}
