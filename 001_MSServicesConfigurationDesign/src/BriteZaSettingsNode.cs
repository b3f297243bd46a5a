/*
 * Design-time node for the services settings, loaded from a BriteZaSettings object and turned back
 * into one through the BriteZaSettings property. The constructor copies only names and plain
 * values. The cache manager, symmetric provider and default service provider are node references
 * that are set later through LinkNodeHelper. The cache and symmetric reference setters keep a
 * matching name field in step: the reference is cleared when the linked node is removed, and the
 * name follows it when that node is renamed. Reading BriteZaSettings builds a new settings object
 * and walks the child nodes to collect services and shields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// A node representing the services settings.
    /// </summary>
    [SelectedImage(typeof(BriteZaSettingsNode))]
    [Image(typeof(BriteZaSettingsNode))]
    public class BriteZaSettingsNode : ConfigurationNode
    {
        /// <summary>
        /// Linked nodes chosen through the reference editors; they stay null until a setter assigns
        /// them, since the constructor fills only the name fields.
        /// </summary>
        private ServiceProviderNode defaultServiceProviderNode;
        private CacheManagerNode cacheManagerNode;
        private SymmetricAlgorithmProviderNode symmetricEncryptionProviderNode;

        /// <summary>
        /// Names read from the loaded data, kept next to the node references; the two reference
        /// setters below rewrite the cache and symmetric names.
        /// </summary>
        private string cacheManagerName;
        private string symmetricEncryptionName;
        private string securityURL;
        private bool enableCompression;

        #region Construcors
        /// <summary>
        /// Starts from a settings object named by the resource default.
        /// </summary>
        public BriteZaSettingsNode()
            : this(new BriteZaSettings(Resources.DefaultBriteZaSettingsNodeName))
        {
        }

        /// <summary>
        /// The base call runs before the null check, so the conditional avoids a
        /// NullReferenceException there and lets the ArgumentNullException below be thrown.
        /// </summary>
        public BriteZaSettingsNode(BriteZaSettings data)
            : base(data == null ? Resources.DefaultBriteZaSettingsNodeName : data.Name)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            this.cacheManagerName = data.CacheName;
            this.enableCompression = data.EnableCompression;
            this.symmetricEncryptionName = data.SymmetricEncryptionName;
            this.securityURL = data.SecurityURL;
        }
        #endregion

        /// <summary>
        /// Gets the cache name.
        /// </summary>
        [Browsable(false)]
        public string CacheManagerName
        {
            get { return this.cacheManagerName; }
        }

        [Browsable(false)]
        public string SymmetricEncryptionName
        {
            get { return this.symmetricEncryptionName; }
        }

        /// <summary>
        /// Shown read-only in the property grid while staying settable in code.
        /// </summary>
        [ReadOnly(true)]
        public override String Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("SecurityURLDescription", typeof(Resources))]
        public string SecurityURL
        {
            get { return securityURL; }
            set { securityURL = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("EnableCompressionDescription", typeof(Resources))]
        [Required]
        public bool EnableCompression
        {
            get { return this.enableCompression; }
            set { this.enableCompression = value; }
        }

        [Editor(typeof(ReferenceEditor), typeof(UITypeEditor))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [Required]
        [SRDescription("CacheManagerDescription", typeof(Resources))]
        [ReferenceType(typeof(CacheManagerNode))]
        public CacheManagerNode CacheManager
        {
            get { return this.cacheManagerNode; }

            // CreateReference swaps the old link for value. The first delegate clears the node
            // field when the linked node is removed, and the second copies a renamed node's name
            // into cacheManagerName. The name field is then set from value, or null when cleared.
            set
            {
                this.cacheManagerNode = LinkNodeHelper.CreateReference<CacheManagerNode>(
                    cacheManagerNode, value,
                    delegate(object sender, ConfigurationNodeChangedEventArgs e)
                    {
                        cacheManagerNode = null;
                    },
                    delegate(object sender, ConfigurationNodeChangedEventArgs e)
                    {
                        cacheManagerName = e.Node.Name;
                    });
                this.cacheManagerName = value == null ? null : value.Name;
            }
        }

        [ReferenceType(typeof(SymmetricAlgorithmProviderNode))]
        [Editor(typeof(ReferenceEditor), typeof(UITypeEditor))]
        [SRDescription("SymmetricAlgorithmProviderDescription", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public SymmetricAlgorithmProviderNode SymmetricAlgorithmProvider
        {
            get { return this.symmetricEncryptionProviderNode; }
            // Same linking pattern as CacheManager, keeping symmetricEncryptionName in step with
            // the linked provider.
            set
            {
                this.symmetricEncryptionProviderNode = LinkNodeHelper.CreateReference<SymmetricAlgorithmProviderNode>(
                    symmetricEncryptionProviderNode,
                    value,
                    delegate(object sender, ConfigurationNodeChangedEventArgs e)
                    {
                        symmetricEncryptionProviderNode = null;
                    },
                    delegate(object sender, ConfigurationNodeChangedEventArgs e)
                    {
                        symmetricEncryptionName = e.Node.Name;
                    }
                    );
                this.symmetricEncryptionName = value == null ? null : value.Name;
            }
        }

        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("DefaultServiceProviderDescription", typeof(Resources))]
        [Editor(typeof(ReferenceEditor), typeof(UITypeEditor))]
        [Required]
        [ReferenceType(typeof(ServiceProviderNode))]
        public ServiceProviderNode DefaultServiceProvider
        {
            get { return this.defaultServiceProviderNode; }
            set
            {
                // Unlike the other two references, this one has no rename handler and no name
                // field, because its name is read straight from the node when settings are built.
                this.defaultServiceProviderNode = LinkNodeHelper.CreateReference(
                    defaultServiceProviderNode, value,
                    delegate(object sender, ConfigurationNodeChangedEventArgs e)
                    {
                        defaultServiceProviderNode = null;
                    }, null
                );
            }
        }

        /// <summary>
        /// Gets the source configuration element.
        /// </summary>
        [Browsable(false)]
        public BriteZaSettings BriteZaSettings
        {
            get
            {
                // A new settings object is built on every read, so changes made to the returned
                // object never reach this node.
                BriteZaSettings settings = new BriteZaSettings();
                // This line has no null check, unlike the two lines below, so the getter expects a
                // default service provider to be set.
                settings.DefaultServiceName = DefaultServiceProvider.Name;
                // An unset cache manager or symmetric provider is written as an empty string, not
                // null.
                settings.CacheName = CacheManager != null ? CacheManager.Name : "";
                settings.SymmetricEncryptionName = SymmetricAlgorithmProvider != null ? SymmetricAlgorithmProvider.Name : "";
                settings.SecurityURL = this.SecurityURL;
                settings.EnableCompression = this.EnableCompression;

                // Both collections are cleared before filling, so they hold only what the child
                // nodes supply.
                settings.Services.Clear();
                settings.Shields.Clear();

                // Only direct ServiceProviderNode children and the children of a ShieldsNode
                // contribute. Each child of a ShieldsNode is cast to ShieldNode by the foreach,
                // and other node types are skipped.
                foreach (ConfigurationNode node in this.Nodes)
                {
                    if (node is ServiceProviderNode)
                        settings.Services.Add((node as ServiceProviderNode).Service);
                    else if (node is ShieldsNode)
                        foreach (ShieldNode shieldNode in node.Nodes)
                            settings.Shields.Add(shieldNode.ShieldData);
                }

                return settings;
            }
        }

        /// <summary>
        /// Adds no checks of its own beyond the base validation.
        /// </summary>
        public override void Validate(IList<ValidationError> errors)
        {
            base.Validate(errors);
        }
    }
}
