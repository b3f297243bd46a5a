/*
 * Design-time node for a list validator with three settings: the list string, a
 * trim-leading-spaces flag and a case-sensitivity flag. The constructor copies them from
 * ListValidatorData. The ValidatorData getter returns a new ListValidatorData under the node's
 * Name with the current values.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System.Drawing;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using MS.Services.Configuration.Design.Properties;
using Microsoft.Practices.EnterpriseLibrary.Configuration;


namespace MS.Services.Configuration.Design
{
    [Image(typeof(ListValidatorNode))]
    public class ListValidatorNode : ValidatorNode
    {
        /// <summary>
        /// Backing fields for the three grid properties, filled only from the data passed to the
        /// constructor or by the setters.
        /// </summary>
        string list;
        bool trim;
        bool caseSensitive;

        /// <summary>
        /// Starts from validator data named by the resource default.
        /// </summary>
        public ListValidatorNode()
            : this(new ListValidatorData(Resources.ListValidator))
        {
        }

        public ListValidatorNode(ListValidatorData data)
            : base(data)
        {
            this.list = data.List;
            this.trim = data.TrimLeadingSpaces;
            this.caseSensitive = data.CaseSensitive;
        }

        /// <summary>
        /// Stored as one string with no parsing or checks here.
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("ParameterValidationListDescription", typeof(Resources))]
        public string List
        {
            get { return this.list; }
            set { this.list = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("ParameterValidationTrimDescription", typeof(Resources))]
        public bool TrimLeadingSpaces
        {
            get { return this.trim; }
            set { this.trim = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("ParameterValidationCaseSensitiveDescription", typeof(Resources))]
        public bool CaseSensitive
        {
            get { return this.caseSensitive; }
            set { this.caseSensitive = value; }
        }

        public override ValidatorData ValidatorData
        {
            // A new object is built on each read, so edits to the returned data never flow back
            // into the node.
            get { return new ListValidatorData(this.Name) { List=this.List,
                                                            TrimLeadingSpaces = this.TrimLeadingSpaces,
                                                            CaseSensitive = this.CaseSensitive, };
            }
        }
    }
}
