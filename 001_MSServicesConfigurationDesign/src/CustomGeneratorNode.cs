/*
 * Design-time node for a custom generator whose type name, extension, MIME type and free-form
 * attributes are edited in the property grid. The constructor copies the data's attributes into a
 * list of EditableKeyValue pairs so the grid can edit them as a collection. The GeneratorData
 * getter builds a new CustomGeneratorData from the current fields. It copies the pairs back into
 * the data's attribute collection in list order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration.Design.Properties;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System.Security.Cryptography;
using MS.Services.Generators;


namespace MS.Services.Configuration.Design
{
    #region CustomGeneratorNode
    /// <summary>
	/// A <see cref="ConfigurationNode"/> that represents a <see cref="CustomGeneratorData"/> in the configuration hierarchy.
	/// </summary>
    [Image(typeof(CustomGeneratorNode))]
    public class CustomGeneratorNode : GeneratorNode
    {
		#region Constructors + initializer
        /// <summary>
        /// The default node takes the resource name and an empty type name, which the Required
        /// attribute on Type leaves for the user to fill.
        /// </summary>
        public CustomGeneratorNode()
			: this(new CustomGeneratorData(Resources.CustomGenerator, ""))
        {
        }

        /// <summary>
        /// Initialized before the constructor body runs; it holds one pair per attribute key, in
        /// AllKeys order.
        /// </summary>
        private List<EditableKeyValue> editableAttributes = new List<EditableKeyValue>();
        public CustomGeneratorNode(CustomGeneratorData data)
            : base(data)
        {
            this.mimeType = data.MimeType;
            this.extension = data.Extension;
            this.typeName = data.TypeName;
            editableAttributes.Clear();
            // Each key is looked up again for its value; keys "a" and "b" give two pairs, in that
            // order.
            foreach (string key in data.Attributes.AllKeys)
            {
                editableAttributes.Add(new EditableKeyValue(key, data.Attributes[key]));
            }
        }

        #endregion
		
		#region Properties
        string extension;
        [Required]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("CustomGeneratorExtensionDescription", typeof(Resources))]
        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        string mimeType;
        [Required]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("CustomGeneratorMimeTypeDescription", typeof(Resources))]
        public string MimeType
        {
            get { return mimeType; }
            set { mimeType = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("CustomGeneratorExtensionsDescription", typeof(Resources))]
        [CustomAttributesValidation]
        public List<EditableKeyValue> Attributes
        {
            // The live list is returned with no setter, so grid edits change it in place and show
            // up in the next GeneratorData read.
            get { return editableAttributes; }
        }

        string typeName;
        /// <summary>
        /// BaseType limits the TypeSelectorEditor's choices to IGenerator implementations, and the
        /// chosen type is stored as its name string.
        /// </summary>
        [Required]
        [BaseType(typeof(IGenerator), typeof(CustomGeneratorData))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("CustomGeneratorNodeTypeDescription", typeof(Resources))]
        [Editor(typeof(TypeSelectorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Type
        {
            get { return this.typeName; }
            set { this.typeName = value; }
        }
        #endregion
 
        public override GeneratorData GeneratorData
        {
            get
            {
                // The new data object takes the node's current Name and the stored type name.
                CustomGeneratorData generatorData = new CustomGeneratorData(Name, typeName);
                generatorData.Extension = Extension;
                generatorData.MimeType = MimeType;

                // The collection is cleared first, so the result holds only the pairs from the
                // list.
                generatorData.Attributes.Clear();
                foreach (EditableKeyValue editableAttribute in this.editableAttributes)
                {
                    generatorData.Attributes.Add(editableAttribute.Key, editableAttribute.Value);
                }

                return generatorData;
            }
        }
    }
    #endregion
}
