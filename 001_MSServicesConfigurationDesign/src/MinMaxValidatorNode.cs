using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;


namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Represents a min max validator in the configuration tool.
    /// </summary>
    [Image(typeof(MinMaxValidatorNode))]
    public class MinMaxValidatorNode : ValidatorNode
    {
        private string min;
        private string max;
        /// <summary>
        /// Initializes a new instance of the <see cref="MinMaxValidatorNode"/> with the default source.
        /// </summary>
        public MinMaxValidatorNode() : this(new MinMaxValidatorData(Resources.MinMaxValidator)) {}
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MinMaxValidatorNode"/> with a specified source.
        /// </summary>
        /// <param name="data">A <see cref="ValidatorData"/> object.</param>
        public MinMaxValidatorNode(MinMaxValidatorData data)
            : base(data)
        {
			// Min and Max are kept as strings exactly as loaded; nothing here parses them or
			// checks that Min is not greater than Max.
			min = data.Min;
            max = data.Max;
        }

        /// <summary>
        /// Gets/sets the minimum value to validate against.
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("ParameterValidationMinDescription", typeof(Resources))]
        public string Min
        {
            get
            {
                return min;
            }
            set
            {
                min = value;
            }
        }
        /// <summary>
        /// Gets/sets the maximum value to validate against.
        /// </summary>
        [SRDescription("ParameterValidationMaxDescription", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string Max
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="ValidatorData"/> represented by this node.
        /// </summary>
        public override ValidatorData ValidatorData
        {
            get
            { 
                // A new data object per read, named after the node, so later edits to the node
                // show up only on the next read.
                return new MinMaxValidatorData(Name) { Max = Max, Min = Min };
            }
        }
    }
}
