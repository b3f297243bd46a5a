/*
 * Tells the Enterprise Library configuration design tool which node class stands for which
 * configuration data class in the service configuration, and under what display name. Register is
 * the only member with logic. It makes 33 AddSingleNodeMap calls, each pairing a name from the
 * generated Resources class with a node class and the data class that node edits. The calls come
 * in groups: one service provider entry, then executors, generators, validators, shields and
 * definition generators.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Provides the relationships between the nodes and the configuration source elements.
    /// </summary>
    public class BriteZaNodeMapRegistrar : NodeMapRegistrar
    {
        /// <summary>
        /// Initializes an instance of the <see cref="BriteZaNodeMapRegistrar"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider to be used.</param>
        public BriteZaNodeMapRegistrar(IServiceProvider serviceProvider) : base (serviceProvider){} 

        /// <summary>
        /// Adds the mapping between the nodes and the configuration source elements.
        /// </summary>
        public override void Register()
        {
            // Each call takes its arguments in the order display name, node type, data type.
            // Swapping the two types, or pairing a node with another node's data class, breaks the
            // link between that node and its data. The service provider entry takes its name from
            // ServiceCommandText, while the executor entries below use their own Default...Name
            // resources.
            AddSingleNodeMap(Resources.ServiceCommandText, typeof(ServiceProviderNode), typeof(ServiceProviderData));
            // The nine executor entries, down to NullExecutorNode, qualify their data classes in
            // full with MS.Services.Configuration.Executors, because this file has no using
            // directive for that namespace. An executor node left out of this list gets no mapping
            // from this registrar.
            AddSingleNodeMap(Resources.DefaultDatabaseExecutorName, typeof(DatabaseExecutorNode), typeof(MS.Services.Configuration.Executors.DatabaseExecutorData));
            AddSingleNodeMap(Resources.DefaultSQLExecutorName, typeof(SQLExecutorNode), typeof(MS.Services.Configuration.Executors.SQLExecutorData));
            AddSingleNodeMap(Resources.DefaultMSMQExecutorName, typeof(MSMQExecutorNode), typeof(MS.Services.Configuration.Executors.MSMQExecutorData));
            AddSingleNodeMap(Resources.DefaultIronPythonExecutorName, typeof(IronPythonExecutorNode), typeof(MS.Services.Configuration.Executors.IronPythonExecutorData));
            AddSingleNodeMap(Resources.DefaultDotNetScriptExecutorName, typeof(DotNetScriptExecutorNode), typeof(MS.Services.Configuration.Executors.DotNetScriptExecutorData));
            AddSingleNodeMap(Resources.DefaultAssemblyExecutorName, typeof(AssemblyExecutorNode), typeof(MS.Services.Configuration.Executors.AssemblyExecutorData));
            AddSingleNodeMap(Resources.DefaultFileExecutorName, typeof(FileExecutorNode), typeof(MS.Services.Configuration.Executors.FileExecutorData));
            AddSingleNodeMap(Resources.DefaultXMLExecutorName, typeof(XMLExecutorNode), typeof(MS.Services.Configuration.Executors.XMLExecutorData));
            AddSingleNodeMap(Resources.DefaultNullExecutorName, typeof(NullExecutorNode), typeof(MS.Services.Configuration.Executors.NullExecutorData));
            // The eight generator entries, from JSONGenerator to CustomGenerator, name their data
            // classes by simple name, with no namespace prefix.
            AddSingleNodeMap(Resources.JSONGenerator, typeof(JSONGeneratorNode), typeof(JSONGeneratorData));
            AddSingleNodeMap(Resources.WebServiceGenerator, typeof(WebServiceGeneratorNode), typeof(WebServiceGeneratorData));
            AddSingleNodeMap(Resources.RESTGenerator, typeof(RESTGeneratorNode), typeof(RESTGeneratorData));
            AddSingleNodeMap(Resources.XMLRPCGenerator, typeof(XMLRPCGeneratorNode), typeof(XMLRPCGeneratorData));
            AddSingleNodeMap(Resources.ExcelGenerator, typeof(ExcelGeneratorNode), typeof(ExcelGeneratorData));
            AddSingleNodeMap(Resources.RSSGenerator, typeof(RSSGeneratorNode), typeof(RSSGeneratorData));
            AddSingleNodeMap(Resources.TextGenerator, typeof(TextGeneratorNode), typeof(TextGeneratorData));
            AddSingleNodeMap(Resources.CustomGenerator, typeof(CustomGeneratorNode), typeof(CustomGeneratorData));
            // Seven validator entries follow. MinMaxValidatorNode's parameterless constructor
            // names its new data with the same Resources.MinMaxValidator string used here, so the
            // default node name matches the registered display name.
            AddSingleNodeMap(Resources.MinMaxValidator, typeof(MinMaxValidatorNode), typeof(MinMaxValidatorData));
            AddSingleNodeMap(Resources.ListValidator, typeof(ListValidatorNode), typeof(ListValidatorData));
            AddSingleNodeMap(Resources.RegExpValidator, typeof(RegExpValidatorNode), typeof(RegExpValidatorData));
            AddSingleNodeMap(Resources.DatabaseValidator, typeof(DatabaseValidatorNode), typeof(DatabaseValidatorData));
            AddSingleNodeMap(Resources.DefaultSQLValidator, typeof(SQLValidatorNode), typeof(SQLValidatorData));
            AddSingleNodeMap(Resources.DotNetScriptValidator, typeof(DotNetScriptValidatorNode), typeof(DotNetScriptValidatorData));
            AddSingleNodeMap(Resources.XMLValidator, typeof(XMLValidatorNode), typeof(XMLValidatorData));
            // The three shield entries qualify their data classes with
            // MS.Services.Configuration.Shields, which this file does not import.
            AddSingleNodeMap(Resources.DefaultDatabaseShieldName, typeof(DatabaseShieldNode), typeof(MS.Services.Configuration.Shields.DatabaseShieldData));
            AddSingleNodeMap(Resources.DefaultSQLShieldName, typeof(SQLShieldNode), typeof(MS.Services.Configuration.Shields.SQLShieldData));
            AddSingleNodeMap(Resources.DefaultDotNetScriptShieldName, typeof(DotNetScriptShieldNode), typeof(MS.Services.Configuration.Shields.DotNetScriptShieldData));
            // The last five entries map definition generator nodes to their
            // ...DefinitionGeneratorData classes. The nodes are qualified in full from the
            // DefinitionGenerators sub-namespace, because that namespace is not imported here.
            AddSingleNodeMap(Resources.ASDLDefinitionGeneratorNodeName, typeof(MS.Services.Configuration.Design.DefinitionGenerators.ASDLDefinitionGeneratorNode), typeof(ASDLDefinitionGeneratorData));
            AddSingleNodeMap(Resources.JSDLDefinitionGeneratorNodeName, typeof(MS.Services.Configuration.Design.DefinitionGenerators.JSDLDefinitionGeneratorNode), typeof(JSDLDefinitionGeneratorData));
            AddSingleNodeMap(Resources.WSDLDefinitionGeneratorNodeName, typeof(MS.Services.Configuration.Design.DefinitionGenerators.WSDLDefinitionGeneratorNode), typeof(WSDLDefinitionGeneratorData));
            AddSingleNodeMap(Resources.HELPDefinitionGeneratorNodeName, typeof(MS.Services.Configuration.Design.DefinitionGenerators.HELPDefinitionGeneratorNode), typeof(HELPDefinitionGeneratorData));
            AddSingleNodeMap(Resources.XSLTDefinitionGeneratorNodeName, typeof(MS.Services.Configuration.Design.DefinitionGenerators.XSLTDefinitionGeneratorNode), typeof(XSLTDefinitionGeneratorData));
        }
    }
}
