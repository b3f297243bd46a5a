/*
 * Configuration element for the ASDL definition generator. It binds to its assembler through the
 * Assembler attribute and reports a fixed MIME type and a fixed description, whatever the
 * configuration file says.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using MS.Services.DefinitionGenerators;

namespace MS.Services.Configuration{
    [Assembler(typeof(ASDLDefinitionGeneratorAssembler))]
    public class ASDLDefinitionGeneratorData:DefinitionGeneratorData
    {
        #region Constructors
        public ASDLDefinitionGeneratorData()
        { }
        /// <summary>
        /// Passing the generator type to the base class records which IDefinitionGenerator this
        /// element stands for.
        /// </summary>
        public ASDLDefinitionGeneratorData(string name)
            : base(name, typeof(ASDLDefinitionGenerator))
        { }
        #endregion

        #region Properties
        /// <summary>
        /// The setter discards every value, so the getter always returns "text/plain" even if a
        /// value is assigned.
        /// </summary>
        public override string MimeType { get
        {
            return "text/plain";
        }
        set
        {
        } }
        /// <summary>
        /// As with MimeType, assignments are ignored and the value stays constant.
        /// </summary>
        public override string Description { get
        {
            return "ActionScript 3.0";
        }
        set
        {
        } }
        #endregion

    }
}
