using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// A <see cref="ConfigurationNode"/> that represents the caching settings of a feed.
    /// </summary>   
    [Image(typeof(AtomCachingNode))]
    [SelectedImage(typeof(AtomCachingNode))]
    public class AtomCachingNode : ConfigurationNode
    {
        /// <summary>
        /// The three expiration fields are plain ints and no setter range-checks them; Validate
        /// only checks that Expiration and SlidingExpiration are not both nonzero, so 0 reads as
        /// "not set" for those two.
        /// </summary>
        int slidingExpiration;
        int expiration;
        int clientExpiration;
        string varyByParameters;
        string generators;

        /// <summary>
        /// Initializes a new instance of the <see cref="AtomCachingNode"/> class 
        /// with the default type.
        /// </summary>
        public AtomCachingNode()
            : this(new AtomCachingData(Properties.Resources.AtomCachingNodeDisplayName))
        {
            // Runs after the chained constructor has copied ClientExpiration from fresh data, so a
            // new node always starts at -1 whatever that data holds; a node loaded from existing
            // settings keeps the stored value instead.
            this.clientExpiration = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AtomCachingNode"/> class 
        /// with the given caching settings.
        /// </summary>
        /// <param name="data">The caching settings of the node.</param>
        public AtomCachingNode(AtomCachingData data)
            : base(data.Name)
        {
            // The node keeps its own copies of the settings; edits in the property grid do not
            // touch the data object passed in, and only the AtomCachingData property writes them
            // back.
            this.expiration = data.Expiration;
            this.clientExpiration = data.ClientExpiration;
            this.slidingExpiration = data.SlidingExpiration;
            this.generators = data.GeneratorsList;
            this.varyByParameters = data.VaryByParametersList;
        }

        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        /// <value>The name of the node.</value>
        [ReadOnly(true)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Gets or sets the SlidingExpiration
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("AtomCachingNodeSlidingExpirationDescription", typeof(Properties.Resources))]
        public int SlidingExpiration
        {
            get
            {
                return this.slidingExpiration;
            }
            set
            {
                this.slidingExpiration = value;
            }
        }

        /// <summary>
        /// Gets or sets the AbsoluteExpiration
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("AtomCachingNodeExpirationDescription", typeof(Properties.Resources))]
        public int AbsoluteExpiration
        {
            get
            {
                return this.expiration;
            }
            set
            {
                this.expiration = value;
            }
        }

        /// <summary>
        /// Gets or sets the ClientExpiration
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("AtomCachingNodeClientExpirationDescription", typeof(Properties.Resources))]
        public int ClientExpiration
        {
            get
            {
                return this.clientExpiration;
            }
            set
            {
                this.clientExpiration = value;
            }
        }

        /// <summary>
        /// Gets or sets the VaryByParameters
        /// </summary>
        [SRDescription("AtomCachingNodeVaryByParametersDescription", typeof(Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [Editor(typeof(MultipleSelectEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Text("VaryByParameters")]
        public string VaryByParameters
        {
            get
            {
                return this.varyByParameters;
            }
            set
            {
                this.varyByParameters = value;
            }
        }

        /// <summary>
        /// Gets or sets the Generators
        /// </summary>
        [SRDescription("AtomCachingNodeGeneratorsDescription", typeof(Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [Editor(typeof(MultipleSelectEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Text("Generators")]
        public string Generators
        {
            get
            {
                return this.generators;
            }
            set
            {
                this.generators = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="AtomCachingData"/> for the node.
        /// </summary>
        [Browsable(false)]
        public AtomCachingData AtomCachingData
        {
            get
            {
                // Builds a new data object on every read, so changing the returned instance does
                // not change the node; set the node properties instead.
                return new AtomCachingData(Name)
                {
                    Expiration = AbsoluteExpiration,
                    SlidingExpiration = SlidingExpiration,
                    GeneratorsList = this.Generators,
                    VaryByParametersList = this.VaryByParameters,
                    ClientExpiration = this.ClientExpiration
                };
            }
        }


        /// <summary>
        /// Inherits from the base, but makes sure that an absolute and a sliding expiration 
        /// are not both set.
        /// </summary>
        /// <param name="errors">The list of validation errors.</param>
        public override void Validate(IList<Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError> errors)
        {
            // Base errors are added first, so this node's expiration error always comes after them
            // in the list.
            base.Validate(errors);

            // Example: Expiration 60 with SlidingExpiration 0 passes, while 60 with 30 adds one
            // error; negative values count as set because only zero is excluded.
            if ((this.expiration != 0) && (this.slidingExpiration != 0))
            {
                errors.Add(new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError(this, "Nodes", Properties.Resources.AtomCachingNodeCannotHaveTwoExpirationsSettingsException));
            }
        }
    }
}
