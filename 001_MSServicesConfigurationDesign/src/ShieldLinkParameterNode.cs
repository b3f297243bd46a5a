/*
 * Edits one parameter of a shield link, where a mapping type decides where the parameter's value
 * comes from: a request parameter, a credential, a cookie, a header or a fixed value. The
 * ShieldLinkParameterData behind it holds the type plus a single Value string, while the node
 * keeps a separate string field per type so the property grid can show each under its own name.
 * The constructor unpacks Value into the field that matches the type, and the
 * ShieldLinkParameterData getter packs that same field back. Validate adds an error when that
 * field is null or empty. Fields belonging to the other types stay on the node but are not
 * exported.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Shields;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// A <see cref="ConfigurationNode"/> that represents a parameter of a shield link.
    /// </summary>   
    [SelectedImage(typeof(ParameterNode))]
    [Image(typeof(ParameterNode))]
    class ShieldLinkParameterNode : ConfigurationNode
    {
        /// <summary>
        /// Each of the five string fields below carries the Value only while ParameterMappingType
        /// selects it. The constructor fills at most one of them and leaves the rest null.
        /// </summary>
        private string credentialInformation;

        private string cookieName;

        private string headerValue;

        /// <summary>
        /// Drives every switch in the class: it picks which field the constructor fills, which
        /// field the getter exports and which field Validate checks.
        /// </summary>
        private ShieldParameterMapToType parameterMappingType;

        private string parameterName;

        private string staticValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShieldLinkParameterNode"/> class 
        /// with the default type.
        /// </summary>
        public ShieldLinkParameterNode()         
            : this(new ShieldLinkParameterData(Resources.ShieldLinkParameterNodeName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShieldLinkParameterNode"/> class 
        /// with the given parameter settings.
        /// </summary>
        /// <param name="data">The parameter settings of the node.</param>
        public ShieldLinkParameterNode(ShieldLinkParameterData data)
            : base(data.Name)
        {
            // The type is copied before the switch, so the node keeps it even when it matches none
            // of the five cases; in that case no value field is set.
            this.parameterMappingType = data.ParameterMappingType;

            // Example: data with type Cookie and Value "sid" leaves cookieName as "sid" and the
            // other four value fields null.
            switch (data.ParameterMappingType)
            {
                case ShieldParameterMapToType.AtomParameter:
                {
                    this.parameterName = data.Value;
                    break;
                }
                case ShieldParameterMapToType.Credential:
                {
                    this.credentialInformation = data.Value;
                    break;
                }
                case ShieldParameterMapToType.Cookie:
                {
                    this.cookieName = data.Value;
                    break;
                }
                case ShieldParameterMapToType.Header:
                {
                    this.headerValue = data.Value;
                    break;
                }
                case ShieldParameterMapToType.StaticValue:
                {
                    this.staticValue = data.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        /// <value>The name of the node: the name of the shield parameter it gives a value.</value>
        public override string Name
        {
            // Unlike the Name overrides of the other nodes in these files, this one carries no
            // ReadOnly attribute, so the name stays editable in the property grid. The
            // ShieldLinkParameterData getter passes this name to the new data object.
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Gets or sets the CredentialInformation.
        /// </summary>
        [SRDescription("credentialInformation", typeof(Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(Properties.Resources))]
        public string CredentialInformation
        {
            get
            {
                return this.credentialInformation;
            }
            set
            {
                this.credentialInformation = value;
            }
        }

        /// <summary>
        /// Gets or sets the CookieName
        /// </summary>
        [SRDescription("cookieName", typeof(Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(Properties.Resources))]
        public string CookieName
        {
            get
            {
                return this.cookieName;
            }
            set
            {
                this.cookieName = value;
            }
        }

        /// <summary>
        /// Gets or sets the HeaderValue.
        /// </summary>
        [SRDescription("headerValue", typeof(Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(Properties.Resources))]
        public string HeaderValue
        {
            get
            {
                return this.headerValue;
            }
            set
            {
                this.headerValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ShieldParameterMapToType"/>
        /// </summary>
        [SRDescription("ShieldLinkParameterParameterMappingType", typeof(Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(Properties.Resources))]
        public ShieldParameterMapToType ParameterMappingType
        {
            get
            {
                return this.parameterMappingType;
            }
            // Changing the type neither clears nor moves any value. After a switch from Cookie to
            // Header, the cookie name stays in cookieName but is no longer exported, and
            // HeaderValue is exported instead, which is null unless it has been set.
            set
            {
                this.parameterMappingType = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the request parameter.
        /// </summary>
        [SRDescription("ShieldLinkParameterParameterNameDescription", typeof(Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(Properties.Resources))]
        [Editor(typeof(ShieldLinkParameterSelectEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ParameterName
        {
            get
            {
                return this.parameterName;
            }
            set
            {
                this.parameterName = value;
            }
        }

        /// <summary>
        /// Gets or sets the static value.
        /// </summary>
        [SRDescription("ShieldLinkParameterStaticValue", typeof(Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(Properties.Resources))]
        public string StaticValue
        {
            get
            {
                return this.staticValue;
            }
            set
            {
                this.staticValue = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="ShieldLinkParameterData"/> for the node.
        /// </summary>
        [Browsable(false)]
        public ShieldLinkParameterData ShieldLinkParameterData
        {
            get
            {
                // A new data object is built on every read, so changes made to the returned object
                // do not reach the node. Edits have to go through the node's own properties.
                ShieldLinkParameterData data = new ShieldLinkParameterData(Name);
                data.ParameterMappingType = this.parameterMappingType;

                // Mirrors the constructor's switch: whichever field the constructor filled from
                // Value, this reads back. A round trip from data to node to data therefore keeps
                // both the type and the Value for the five handled types.
                switch (this.ParameterMappingType)
                {
                    case ShieldParameterMapToType.AtomParameter:
                        {
                            data.Value = this.ParameterName;
                            break;
                        }
                    case ShieldParameterMapToType.Credential:
                        {
                            // Reads the field directly where the other cases use the property.
                            // Both give the same string, because the accessors only wrap the
                            // fields.
                            data.Value = this.credentialInformation;
                            break;
                        }
                    case ShieldParameterMapToType.Cookie:
                        {
                            data.Value = this.CookieName;
                            break;
                        }
                    case ShieldParameterMapToType.Header:
                        {
                            data.Value = this.HeaderValue;
                            break;
                        }
                    case ShieldParameterMapToType.StaticValue:
                        {
                            data.Value = this.StaticValue;
                            break;
                        }
                }

                // For a type outside the five cases, Value is left as the ShieldLinkParameterData
                // constructor set it.
                return data;
            }
        }


        /// <summary>
        /// Inherits from the base, but makes sure that the value used by the 
        /// selected mapping type is not empty.
        /// </summary>
        /// <param name="errors">The list of validation errors.</param>
        public override void Validate(IList<Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError> errors)
        {
            // The base checks run first, so their errors come before the one added here. The
            // switch below adds at most one error, for the field the current type selects.
            base.Validate(errors);

            // A type outside the five cases adds no error here.
            switch (this.ParameterMappingType)
            {
                case ShieldParameterMapToType.AtomParameter:
                    {
                        // string.IsNullOrEmpty treats a null field, as the constructor leaves
                        // fields for other types, the same as an empty one. The message formats
                        // the property name into the ValuesCannotBeEmptyException resource text.
                        if (string.IsNullOrEmpty(parameterName))
                        {
                            errors.Add(new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError(this, "Nodes", string.Format(Resources.ValuesCannotBeEmptyException, "ParameterName")));
                        }
                        break;
                    }
                case ShieldParameterMapToType.Credential:
                    {
                        if (string.IsNullOrEmpty(credentialInformation))
                        {
                            errors.Add(new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError(this, "Nodes", string.Format(Resources.ValuesCannotBeEmptyException, "CredentialInformation")));
                        }
                        break;
                    }
                case ShieldParameterMapToType.Cookie:
                    {
                        if (string.IsNullOrEmpty(cookieName))
                        {
                            errors.Add(new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError(this, "Nodes", string.Format(Resources.ValuesCannotBeEmptyException, "CookieName")));
                        }
                        break;
                    }
                case ShieldParameterMapToType.Header:
                    {
                        if (string.IsNullOrEmpty(headerValue))
                        {
                            errors.Add(new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError(this, "Nodes", string.Format(Resources.ValuesCannotBeEmptyException, "HeaderValue")));
                        }
                        break;
                    }
                case ShieldParameterMapToType.StaticValue:
                    {
                        // Example: a StaticValue node whose staticValue is "" gets one error
                        // naming "StaticValue", even if CookieName or another unused field holds
                        // text.
                        if (string.IsNullOrEmpty(staticValue))
                        {
                            errors.Add(new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError(this, "Nodes", string.Format(Resources.ValuesCannotBeEmptyException, "StaticValue")));
                        }
                        break;
                    }
            }
        }
    }
}
