using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// This class is required for design-time configuration
    /// </summary>
    [ImageAttribute(typeof(ParameterNode))]
    [SelectedImageAttribute(typeof(ParameterNode))]
    internal class ShieldParameterNode : ConfigurationNode
    {

        private string parameterName;
        private string @default;
        private ParameterTypeType type;
        private int size;
        private int precision;
        private bool isNullable;
        /// <summary>
        /// A new node starts from default data that carries only the resource default name.
        /// </summary>
        public ShieldParameterNode()
            : this(new ShieldParameterData(Properties.Resources.DefaultParameterNodeName))
        {
        }

        public ShieldParameterNode(ShieldParameterData data)
            : base(data.Name)
        {
            this.@default = data.Default;
            this.isNullable = data.IsNullable;
            this.parameterName = data.ParameterName;
            this.precision = data.Precision;
            this.size = data.Size;
            this.type = data.Type;
        }

        /// <summary>
        /// Builds a shield parameter node from plain ParameterData, copying the same six fields as
        /// the ShieldParameterData constructor.
        /// </summary>
        public ShieldParameterNode(ParameterData data)
            : base(data.Name)
        {
            this.@default = data.Default;
            this.isNullable = data.IsNullable;
            this.parameterName = data.ParameterName;
            this.precision = data.Precision;
            this.size = data.Size;
            this.type = data.Type;
        }

        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute("CategoryProperties", typeof(Properties.Resources))]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute("ParameterVirtualNameDescription", typeof(Properties.Resources))]
        public string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute("CategoryProperties", typeof(Properties.Resources))]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute("ParameterDefaultValueDescription", typeof(Properties.Resources))]
        public string Default
        {
            get { return @default; }
            set { @default = value; }
        }

        /// <summary>
        /// Required is marked on Type, Size, Precision and IsNullable but not on ParameterName or
        /// Default.
        /// </summary>
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.RequiredAttribute()]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute("CategoryProperties", typeof(Properties.Resources))]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute("ParameterDataTypeDescription", typeof(Properties.Resources))]
        public ParameterTypeType Type
        {
            get { return type; }
            set { type = value; }
        }

        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.RequiredAttribute()]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute("CategoryProperties", typeof(Properties.Resources))]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute("ParameterSizeDescription", typeof(Properties.Resources))]
        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.RequiredAttribute()]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute("CategoryProperties", typeof(Properties.Resources))]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute("ParameterPrecisionDescription", typeof(Properties.Resources))]
        public int Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.RequiredAttribute()]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute("CategoryProperties", typeof(Properties.Resources))]
        [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute("ParameterIsNullableDescription", typeof(Properties.Resources))]
        public bool IsNullable
        {
            get { return isNullable; }
            set { isNullable = value; }
        }

        /// <summary>
        /// Hidden from the property grid. Each get builds a new data object from the current
        /// values, so changing that object does not change the node.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ShieldParameterData ShieldParameterData
        {
            get
            {
                return new ShieldParameterData(this.Name)
                {
                    Default = this.Default,
                    IsNullable = this.IsNullable,
                    ParameterName = this.ParameterName,
                    Precision = this.Precision,
                    Size = this.Size,
                    Type = this.Type
                };
            }
        }
    }
}
