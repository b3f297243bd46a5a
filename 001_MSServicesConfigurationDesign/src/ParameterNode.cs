/*
 * Design-time node for one parameter: its name, default value, description, data type, size,
 * precision, nullability, direction and an optional mapping given as a type and a name. The
 * constructor unpacks a ParameterData and splits the mapping into mapToType and mapToName.
 * ParameterData packs the current values into a new object on each read and joins the mapping back
 * into one string. Every property is a plain field with no checks.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using MS.Services.Configuration.Design.Properties;
using System.ComponentModel;
using System.Configuration;

namespace MS.Services.Configuration.Design
{
    [Image(typeof(ParameterNode))]
    [SelectedImage(typeof(ParameterNode))]
    internal class ParameterNode :
        ConfigurationNode
    {
        /// <summary>
        /// ParameterName is separate from the node's Name: the node Name goes to the ParameterData
        /// constructor, and ParameterName is copied as its own value.
        /// </summary>
        private string parameterName;
        /// <summary>
        /// Prefixed with @ because default is a C# keyword.
        /// </summary>
        private string @default;
        private string description;
        private MS.Services.ParameterTypeType type;
        private int size;
        private int precision;
        private bool isNullable;
        private MS.Services.ParameterDirection direction;
        private MS.Services.ParameterMapToType mapToType;
        /// <summary>
        /// Meaningful only while mapToType is not Empty; otherwise it is dropped on save.
        /// </summary>
        private string mapToName;

        public ParameterNode() : 
            this(new ParameterData(Resources.DefaultParameterNodeName)) 
        {}

        public ParameterNode(ParameterData data) : base(data.Name)
        {
            this.@default = data.Default;
            this.direction = data.Direction;
            this.isNullable = data.IsNullable;
            // An empty or null map string means no mapping: type Empty with an empty name.
            // Otherwise the parsed MapTo supplies both.
            if (string.IsNullOrEmpty(data.MapToString))
            {
                this.mapToType = MS.Services.ParameterMapToType.Empty;
                this.mapToName = string.Empty;
            }
            else
            {
                // MapTo is read only when the string is present, so an unmapped parameter never
                // touches it.
                this.mapToName = data.MapTo.Name;
                this.mapToType = data.MapTo.Type;
            }
            this.parameterName = data.ParameterName;
            this.description = data.Description;
            this.precision = data.Precision;
            this.size = data.Size;
            // Size, precision and type are copied as they stand, and nothing checks them against
            // each other.
            this.type = data.Type;
        }

        [SRDescription("ParameterVirtualNameDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        [SRDescription("ParameterDefaultValueDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string Default
        {
            get { return @default; }
            set { @default = value; }
        }

        [SRDescription("ParameterDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor),typeof(System.Drawing.Design.UITypeEditor))]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Required marks Type, Size, Precision, IsNullable and Direction for the designer's
        /// validation; ParameterName, Default, Description and the mapping can be left empty.
        /// </summary>
        [SRDescription("ParameterDataTypeDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        public ParameterTypeType Type
        {
            get { return type; }
            set { type = value; }
        }

        [SRDescription("ParameterSizeDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        [SRDescription("ParameterPrecisionDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        public int Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        [SRDescription("ParameterIsNullableDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        public bool IsNullable
        {
            get { return isNullable; }
            set { isNullable = value; }
        }

        [SRDescription("ParameterDirectionDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        public ParameterDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>
        /// Setting this to Empty keeps mapToName in the node, but the name is not saved; setting
        /// another type with an empty name saves the type name followed by a bare colon.
        /// </summary>
        [SRDescription("ParameterMapToTypeDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public ParameterMapToType MapToType
        {
            get { return mapToType; }
            set { mapToType = value; }
        }

        [SRDescription("ParameterMapToNameDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryProperties", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string MapToName
        {
            get { return mapToName; }
            set { mapToName = value; }
        }
        
        /// <summary>
        /// Hidden from the grid, so it is only read from code.
        /// </summary>
        [Browsable(false)]
        public ParameterData ParameterData
        {
            get
            {
                // A new object is built on each read, so changing the returned object does not
                // change the node.
                ParameterData parameterData = new ParameterData(Name);
                parameterData.Default = this.Default;
                parameterData.Direction = this.Direction;
                parameterData.IsNullable = this.IsNullable;
                // An Empty type saves a null MapToString and discards any mapToName; for example,
                // type Empty with name Total saves null, so Total is gone after reload.
                if (this.mapToType == ParameterMapToType.Empty)
                {
                    parameterData.MapToString = null;
                }
                else
                {
                    // Any other type saves the enum member's name, a colon and the name, so a name
                    // of CustomerId gives the member name followed by :CustomerId; the constructor
                    // later reads this mapping back through data.MapTo.
                    parameterData.MapToString = mapToType.ToString() + ":" + mapToName;
                }
                parameterData.ParameterName = this.ParameterName;
                parameterData.Description = this.Description;
                parameterData.Precision = this.Precision;
                parameterData.Size = this.Size;
                parameterData.Type = this.Type;
                return parameterData;
            }
        }
    }
}
