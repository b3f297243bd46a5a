using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using MS.Services.Properties;
using System.Collections.Specialized;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Represents the configuration for a custom generator.
    /// </summary>
    [Assembler(typeof(CustomProviderAssembler<IGenerator, GeneratorData, CustomGeneratorData>))]
    public class CustomGeneratorData : GeneratorData, IHelperAssistedCustomConfigurationData<CustomGeneratorData>, ICustomProviderData
    {
        private const string mimeTypeProperty = "mimeType";
        private const string extensionProperty = "extension";
        private readonly CustomProviderDataHelper<CustomGeneratorData> helper;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomGeneratorData"/> class without
        /// any name or type information.
        /// </summary>
        public CustomGeneratorData()
        {
            // Every constructor must create the helper, because the property and merge overrides
            // forward to it.
            helper = new CustomProviderDataHelper<CustomGeneratorData>(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomGeneratorData"/> class by using
        /// a name and a <see cref="Type"/>.
        /// </summary>
        /// <param name="name">The name of the provider.</param>
        /// <param name="type">The type of the provider.</param>
        public CustomGeneratorData(string name, Type type)
        {
            this.helper = new CustomProviderDataHelper<CustomGeneratorData>(this);

            Name = name;
            // Type is set after the helper is built, because the helper supplies the property
            // collection this setter writes into.
            Type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomGeneratorData"/> class by using
        /// a name and a fully qualified type name.
        /// </summary>
        /// <param name="name">The name of the provider.</param>
        /// <param name="typeName">The name of the type of the provider.</param>
        public CustomGeneratorData(string name, string typeName)
        {
            this.helper = new CustomProviderDataHelper<CustomGeneratorData>(this);

            Name = name;
            TypeName = typeName;
        }

        /// <summary>
        /// The generator mime-Type 
        /// </summary>
        [ConfigurationProperty(mimeTypeProperty, IsRequired = true)]
        public override string MimeType
        {
            get { return (string)this[mimeTypeProperty]; }
            set { this[mimeTypeProperty] = value; }
        }

        /// <summary>
        /// The generator extension
        /// </summary>
        [ConfigurationProperty(extensionProperty, IsRequired = true)]
        public override string Extension
        {
            get { return (string)this[extensionProperty]; }
            set { this[extensionProperty] = value; }
        }

        /// <summary>
        /// Gets a dictionary of attributes for this configuration element.
        /// </summary>
        public NameValueCollection Attributes { get { return this.helper.Attributes; } }

        /// <summary>
        /// Gets the collection of properties.
        /// </summary>
        /// <value>The properties.</value>
        /// <remarks>
        /// Override this and a attribute to define configurations properties that aren't known at build time.
        /// </remarks>
        protected override ConfigurationPropertyCollection Properties { get { return this.helper.Properties; } }

        /// <summary>
        /// Reads the XML from the configuration file.
        /// </summary>
        /// <param name="sourceElement">The XML node describing the section.</param>
        /// <param name="parentElement">parentElement must be identical (by reference) to source at the time Reset(parentElement) was called.
        /// Typical use in a derived class: CMyType parent = (CMyType) parentElement;
        /// for each property inherited by this type from its parent element, we need to do one of the following:
        /// 1a) if (!loaded) and (parent==null): X is set implicitally to its default value by the .NET Framework (0, false, null)
        /// 1b) if (!loaded) and (parent!=null): X = parent.X
        /// 2a) if (loaded) and (elem.X is present): X = elem.X   (loaded value overrides parent's)
        /// 2b) if (loaded) and (elem.X not present) and (parent==null): no-op; keep X to its default value (0, false, null)
        /// 2c) if (loaded) and (elem.X not present) and (parent!=null): X = parent.X (just as if it wasn't loaded)
        /// Examples:
        /// RESET  derived: not called
        ///        is loaded?   X:     source:
        /// 1a.1    false       null    &lt;element /&gt;
        /// RESET  derived: parent==null; X=null;
        ///        is loaded?   X:     source:
        /// 1a.2    false       null    &lt;element /&gt;
        /// RESET  derived: parent=(X=0); X=0;
        ///        is loaded?   X:     source:
        /// 1b.1    false       0       &lt;element /&gt;
        /// RESET  derived: not called
        ///        is loaded?   X:     source:
        /// 2a.1    true        3       &lt;element X="3"/&gt;
        /// RESET  derived: parent=null; X=null;
        ///        is loaded?   X:     source:
        /// 2b.1    true        3       &lt;element X="3"/&gt;
        /// RESET  derived: parent==(X=10); X=10;
        ///        is loaded?   X:     source:
        /// 2c.1    true        3       &lt;element X="3"/&gt;
        /// </param>
        /// <param name="saveMode">The <see cref="ConfigurationSaveMode"/> that controls the settings values which should be saved.</param>
        /// <remarks>
        /// Override this method to control how the value of the configuration section is unmerged from its parent.
        /// </remarks>
        protected override void Unmerge(ConfigurationElement sourceElement, ConfigurationElement parentElement, ConfigurationSaveMode saveMode)
        {
            this.helper.HandleUnmerge(sourceElement, parentElement, saveMode);
        }

        /// <summary>
        /// Resets the 'view' of the section to that of the parent so that it resensitizes this
        /// instance to changes in any of the inheritedly linked properties.
        /// </summary>
        /// <param name="parentElement">The configuration element to use as a parent.</param>
        protected override void Reset(ConfigurationElement parentElement)
        {
            this.helper.HandleReset(parentElement);
        }

        /// <summary>
        /// Gets an unrecognized attribute.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override bool OnDeserializeUnrecognizedAttribute(string name, string value)
        {
            // Attributes that are not declared are stored through the helper and do not cause a
            // load error.
            return this.helper.HandleOnDeserializeUnrecognizedAttribute(name, value);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is modified.
        /// </summary>
        /// <returns>True if this instance is modified; otherwise, false.</returns>
        protected override bool IsModified()
        {
            return this.helper.HandleIsModified();
        }

        /// <summary>
        /// Sets an attribute.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void SetAttributeValue(string key, string value)
        {
            this.helper.HandleSetAttributeValue(key, value);
        }

        // For custom configuration support
        #region IHelperAssistedCustomConfigurationData<CustomGeneratorData> Members

        /// <summary>
        /// See <see cref="IHelperAssistedCustomConfigurationData.Helper"/> for more information.
        /// </summary>
        public CustomProviderDataHelper<CustomGeneratorData> Helper
        {
            get { return this.helper; }
        }

        /// <summary>
        /// See <see cref="IHelperAssistedCustomConfigurationData.BaseGetPropertyValue"/> for more information.
        /// </summary>
        public object BaseGetPropertyValue(ConfigurationProperty property)
        {
            // This reaches the base indexer directly, so the helper avoids calling back through
            // the overridden Properties.
            return base[property];
        }

        /// <summary>
        /// See <see cref="IHelperAssistedCustomConfigurationData.BaseSetPropertyValue"/> for more information.
        /// </summary>
        public void BaseSetPropertyValue(ConfigurationProperty property, object value)
        {
            base[property] = value;
        }

        /// <summary>
        /// See <see cref="IHelperAssistedCustomConfigurationData.BaseIsModified"/> for more information.
        /// </summary>
        public bool BaseIsModified()
        {
            return base.IsModified();
        }

        /// <summary>
        /// See <see cref="IHelperAssistedCustomConfigurationData.BaseReset"/> for more information.
        /// </summary>
        public void BaseReset(ConfigurationElement parentElement)
        {
            base.Reset(parentElement);
        }

        /// <summary>
        /// See <see cref="IHelperAssistedCustomConfigurationData.BaseUnmerge"/> for more information.
        /// </summary>
        public void BaseUnmerge(ConfigurationElement sourceElement, ConfigurationElement parentElement,
            ConfigurationSaveMode saveMode)
        {
            base.Unmerge(sourceElement, parentElement, saveMode);
        }

        #endregion
    }
}
