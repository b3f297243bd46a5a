namespace MS.Services.Configuration.Design.Properties {
	
	
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MS.Services.Configuration.Design.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AgentAtomName {
            get {
                return ResourceManager.GetString("AgentAtomName", resourceCulture);
            }
        }
        
        internal static string AgentAuthenticationProviderDescription {
            get {
                return ResourceManager.GetString("AgentAuthenticationProviderDescription", resourceCulture);
            }
        }
        
        internal static string AgentCategoryProperties {
            get {
                return ResourceManager.GetString("AgentCategoryProperties", resourceCulture);
            }
        }
        
        internal static string AgentRolesProviderDescription {
            get {
                return ResourceManager.GetString("AgentRolesProviderDescription", resourceCulture);
            }
        }
        
        internal static string AgentSecurityCacheProviderDescription {
            get {
                return ResourceManager.GetString("AgentSecurityCacheProviderDescription", resourceCulture);
            }
        }
        
        internal static string ASDLDefinitionGeneratorNodeName {
            get {
                return ResourceManager.GetString("ASDLDefinitionGeneratorNodeName", resourceCulture);
            }
        }
        
        internal static string AssemblyExecutor {
            get {
                return ResourceManager.GetString("AssemblyExecutor", resourceCulture);
            }
        }
        
        internal static string AssemblyExecutorAssemblyNameDescription {
            get {
                return ResourceManager.GetString("AssemblyExecutorAssemblyNameDescription", resourceCulture);
            }
        }
        
        internal static string AssemblyExecutorClassNameDescription {
            get {
                return ResourceManager.GetString("AssemblyExecutorClassNameDescription", resourceCulture);
            }
        }
        
        internal static string AssemblyExecutorCommandLongText {
            get {
                return ResourceManager.GetString("AssemblyExecutorCommandLongText", resourceCulture);
            }
        }
        
        internal static string AssemblyExecutorCommandText {
            get {
                return ResourceManager.GetString("AssemblyExecutorCommandText", resourceCulture);
            }
        }
        
        internal static string AssemblyExecutorWizardCommandLongText {
            get {
                return ResourceManager.GetString("AssemblyExecutorWizardCommandLongText", resourceCulture);
            }
        }
        
        internal static string AssemblyExecutorWizardCommandText {
            get {
                return ResourceManager.GetString("AssemblyExecutorWizardCommandText", resourceCulture);
            }
        }
        
        internal static string AssemblyFileDialogFilter {
            get {
                return ResourceManager.GetString("AssemblyFileDialogFilter", resourceCulture);
            }
        }
        
        internal static string AtLeastOneExecutorException {
            get {
                return ResourceManager.GetString("AtLeastOneExecutorException", resourceCulture);
            }
        }
        
        internal static string AtLeastOneRSSItemException {
            get {
                return ResourceManager.GetString("AtLeastOneRSSItemException", resourceCulture);
            }
        }
        
        internal static string AtomAllowedRolesDescription {
            get {
                return ResourceManager.GetString("AtomAllowedRolesDescription", resourceCulture);
            }
        }
        
        internal static string AtomCachingNodeCannotHaveTwoExpirationsSettingsException {
            get {
                return ResourceManager.GetString("AtomCachingNodeCannotHaveTwoExpirationsSettingsException", resourceCulture);
            }
        }
        
        internal static string AtomCachingNodeClientExpirationDescription {
            get {
                return ResourceManager.GetString("AtomCachingNodeClientExpirationDescription", resourceCulture);
            }
        }
        
        internal static string AtomCachingNodeDisplayName {
            get {
                return ResourceManager.GetString("AtomCachingNodeDisplayName", resourceCulture);
            }
        }
        
        internal static string AtomCachingNodeExpirationDescription {
            get {
                return ResourceManager.GetString("AtomCachingNodeExpirationDescription", resourceCulture);
            }
        }
        
        internal static string AtomCachingNodeGeneratorsDescription {
            get {
                return ResourceManager.GetString("AtomCachingNodeGeneratorsDescription", resourceCulture);
            }
        }
        
        internal static string AtomCachingNodeNotEnoughDataException {
            get {
                return ResourceManager.GetString("AtomCachingNodeNotEnoughDataException", resourceCulture);
            }
        }
        
        internal static string AtomCachingNodeSlidingExpirationDescription {
            get {
                return ResourceManager.GetString("AtomCachingNodeSlidingExpirationDescription", resourceCulture);
            }
        }
        
        internal static string AtomCachingNodeVaryByParametersDescription {
            get {
                return ResourceManager.GetString("AtomCachingNodeVaryByParametersDescription", resourceCulture);
            }
        }
        
        internal static string AtomCommandLongText {
            get {
                return ResourceManager.GetString("AtomCommandLongText", resourceCulture);
            }
        }
        
        internal static string AtomCommandText {
            get {
                return ResourceManager.GetString("AtomCommandText", resourceCulture);
            }
        }
        
        internal static string AtomDescriptionDescription {
            get {
                return ResourceManager.GetString("AtomDescriptionDescription", resourceCulture);
            }
        }
        
        internal static string AtomNodeDisplayName {
            get {
                return ResourceManager.GetString("AtomNodeDisplayName", resourceCulture);
            }
        }
        
        internal static string AtomOneWayDescription {
            get {
                return ResourceManager.GetString("AtomOneWayDescription", resourceCulture);
            }
        }
        
        internal static string AtomRequiresAuthenticationDescription {
            get {
                return ResourceManager.GetString("AtomRequiresAuthenticationDescription", resourceCulture);
            }
        }
        
        internal static string AtomReturnDataSetDescription {
            get {
                return ResourceManager.GetString("AtomReturnDataSetDescription", resourceCulture);
            }
        }
        
        internal static string CacheManagerDescription {
            get {
                return ResourceManager.GetString("CacheManagerDescription", resourceCulture);
            }
        }
        
        internal static string CannotRemoveNullExecutorException {
            get {
                return ResourceManager.GetString("CannotRemoveNullExecutorException", resourceCulture);
            }
        }
        
        internal static string CannotSpecifyShieldParameterException {
            get {
                return ResourceManager.GetString("CannotSpecifyShieldParameterException", resourceCulture);
            }
        }
        
        internal static string CategoryCollections {
            get {
                return ResourceManager.GetString("CategoryCollections", resourceCulture);
            }
        }
        
        internal static string CategoryCommandText {
            get {
                return ResourceManager.GetString("CategoryCommandText", resourceCulture);
            }
        }
        
        internal static string CategoryEncryption {
            get {
                return ResourceManager.GetString("CategoryEncryption", resourceCulture);
            }
        }
        
        internal static string CategoryGeneral {
            get {
                return ResourceManager.GetString("CategoryGeneral", resourceCulture);
            }
        }
        
        internal static string CategoryProperties {
            get {
                return ResourceManager.GetString("CategoryProperties", resourceCulture);
            }
        }
        
        internal static string CollapseAtomCommandText {
            get {
                return ResourceManager.GetString("CollapseAtomCommandText", resourceCulture);
            }
        }
        
        internal static string CredentialDatabasePropertyDescription {
            get {
                return ResourceManager.GetString("CredentialDatabasePropertyDescription", resourceCulture);
            }
        }
        
        internal static string CredentialProviderDescription {
            get {
                return ResourceManager.GetString("CredentialProviderDescription", resourceCulture);
            }
        }
        
        internal static string CustomGenerator {
            get {
                return ResourceManager.GetString("CustomGenerator", resourceCulture);
            }
        }
        
        internal static string CustomGeneratorCommandText {
            get {
                return ResourceManager.GetString("CustomGeneratorCommandText", resourceCulture);
            }
        }
        
        internal static string CustomGeneratorExtensionDescription {
            get {
                return ResourceManager.GetString("CustomGeneratorExtensionDescription", resourceCulture);
            }
        }
        
        internal static string CustomGeneratorExtensionsDescription {
            get {
                return ResourceManager.GetString("CustomGeneratorExtensionsDescription", resourceCulture);
            }
        }
        
        internal static string CustomGeneratorMimeTypeDescription {
            get {
                return ResourceManager.GetString("CustomGeneratorMimeTypeDescription", resourceCulture);
            }
        }
        
        internal static string CustomGeneratorNodeTypeDescription {
            get {
                return ResourceManager.GetString("CustomGeneratorNodeTypeDescription", resourceCulture);
            }
        }
        
        internal static string DatabaseExecutorCommandLongText {
            get {
                return ResourceManager.GetString("DatabaseExecutorCommandLongText", resourceCulture);
            }
        }
        
        internal static string DatabaseExecutorCommandText {
            get {
                return ResourceManager.GetString("DatabaseExecutorCommandText", resourceCulture);
            }
        }
        
        internal static string DatabaseExecutorDatabaseNameDescription {
            get {
                return ResourceManager.GetString("DatabaseExecutorDatabaseNameDescription", resourceCulture);
            }
        }
        
        internal static string DatabaseExecutorStoredProcedureNameDescription {
            get {
                return ResourceManager.GetString("DatabaseExecutorStoredProcedureNameDescription", resourceCulture);
            }
        }
        
        internal static string DatabaseExecutorWizardCommandText {
            get {
                return ResourceManager.GetString("DatabaseExecutorWizardCommandText", resourceCulture);
            }
        }
        
        internal static string DatabaseShieldCommandText {
            get {
                return ResourceManager.GetString("DatabaseShieldCommandText", resourceCulture);
            }
        }
        
        internal static string DatabaseValidator {
            get {
                return ResourceManager.GetString("DatabaseValidator", resourceCulture);
            }
        }
        
        internal static string DatabaseValidatorCommandText {
            get {
                return ResourceManager.GetString("DatabaseValidatorCommandText", resourceCulture);
            }
        }
        
        internal static string DefaultAssemblyExecutorName {
            get {
                return ResourceManager.GetString("DefaultAssemblyExecutorName", resourceCulture);
            }
        }
        
        internal static string DefaultCategoryName {
            get {
                return ResourceManager.GetString("DefaultCategoryName", resourceCulture);
            }
        }
        
        internal static string DefaultDatabaseExecutorName {
            get {
                return ResourceManager.GetString("DefaultDatabaseExecutorName", resourceCulture);
            }
        }
        
        internal static string DefaultDatabaseShieldName {
            get {
                return ResourceManager.GetString("DefaultDatabaseShieldName", resourceCulture);
            }
        }
        
        internal static string DefaultDotNetScriptExecutorName {
            get {
                return ResourceManager.GetString("DefaultDotNetScriptExecutorName", resourceCulture);
            }
        }
        
        internal static string DefaultDotNetScriptShieldName {
            get {
                return ResourceManager.GetString("DefaultDotNetScriptShieldName", resourceCulture);
            }
        }
        
        internal static string DefaultFileExecutorName {
            get {
                return ResourceManager.GetString("DefaultFileExecutorName", resourceCulture);
            }
        }
        
        internal static string DefaultIronPythonExecutorName {
            get {
                return ResourceManager.GetString("DefaultIronPythonExecutorName", resourceCulture);
            }
        }
        
        internal static string DefaultMSMQExecutorName {
            get {
                return ResourceManager.GetString("DefaultMSMQExecutorName", resourceCulture);
            }
        }
        
        internal static string DefaultBriteZaSettingsNodeName {
            get {
                return ResourceManager.GetString("DefaultBriteZaSettingsNodeName", resourceCulture);
            }
        }
        
        internal static string DefaultNameValueNodeName {
            get {
                return ResourceManager.GetString("DefaultNameValueNodeName", resourceCulture);
            }
        }
        
        internal static string DefaultNullExecutorName {
            get {
                return ResourceManager.GetString("DefaultNullExecutorName", resourceCulture);
            }
        }
        
        internal static string DefaultParameterNodeName {
            get {
                return ResourceManager.GetString("DefaultParameterNodeName", resourceCulture);
            }
        }
        
        internal static string DefaultParameterValidationNodeName {
            get {
                return ResourceManager.GetString("DefaultParameterValidationNodeName", resourceCulture);
            }
        }
        
        internal static string DefaultServiceName {
            get {
                return ResourceManager.GetString("DefaultServiceName", resourceCulture);
            }
        }
        
        internal static string DefaultServiceProviderDescription {
            get {
                return ResourceManager.GetString("DefaultServiceProviderDescription", resourceCulture);
            }
        }
        
        internal static string DefaultSQLExecutorName {
            get {
                return ResourceManager.GetString("DefaultSQLExecutorName", resourceCulture);
            }
        }
        
        internal static string DefaultSQLShieldName {
            get {
                return ResourceManager.GetString("DefaultSQLShieldName", resourceCulture);
            }
        }
        
        internal static string DefaultSQLValidator {
            get {
                return ResourceManager.GetString("DefaultSQLValidator", resourceCulture);
            }
        }
        
        internal static string DefaultXMLExecutorName {
            get {
                return ResourceManager.GetString("DefaultXMLExecutorName", resourceCulture);
            }
        }
        
        internal static string DefinitionFileCacheExpires {
            get {
                return ResourceManager.GetString("DefinitionFileCacheExpires", resourceCulture);
            }
        }
        
        internal static string DefinitionGeneratorsCommandText {
            get {
                return ResourceManager.GetString("DefinitionGeneratorsCommandText", resourceCulture);
            }
        }
        
        internal static string DefinitionGeneratorsNodeName {
            get {
                return ResourceManager.GetString("DefinitionGeneratorsNodeName", resourceCulture);
            }
        }
        
        internal static string DotNetScriptExecutor {
            get {
                return ResourceManager.GetString("DotNetScriptExecutor", resourceCulture);
            }
        }
        
        internal static string DotNetScriptExecutorCodeDescription {
            get {
                return ResourceManager.GetString("DotNetScriptExecutorCodeDescription", resourceCulture);
            }
        }
        
        internal static string DotNetScriptExecutorCommandLongText {
            get {
                return ResourceManager.GetString("DotNetScriptExecutorCommandLongText", resourceCulture);
            }
        }
        
        internal static string DotNetScriptExecutorCommandText {
            get {
                return ResourceManager.GetString("DotNetScriptExecutorCommandText", resourceCulture);
            }
        }
        
        internal static string DotNetScriptExecutorLanguageDescription {
            get {
                return ResourceManager.GetString("DotNetScriptExecutorLanguageDescription", resourceCulture);
            }
        }
        
        internal static string DotNetScriptExecutorReferencesDescription {
            get {
                return ResourceManager.GetString("DotNetScriptExecutorReferencesDescription", resourceCulture);
            }
        }
        
        internal static string DotNetScriptExecutorSampleCode {
            get {
                return ResourceManager.GetString("DotNetScriptExecutorSampleCode", resourceCulture);
            }
        }
        
        internal static string DotNetScriptShieldCommandText {
            get {
                return ResourceManager.GetString("DotNetScriptShieldCommandText", resourceCulture);
            }
        }
        
        internal static string DotNetScriptShieldSampleCode {
            get {
                return ResourceManager.GetString("DotNetScriptShieldSampleCode", resourceCulture);
            }
        }
        
        internal static string DotNetScriptValidator {
            get {
                return ResourceManager.GetString("DotNetScriptValidator", resourceCulture);
            }
        }
        
        internal static string DotNetScriptValidatorCommandText {
            get {
                return ResourceManager.GetString("DotNetScriptValidatorCommandText", resourceCulture);
            }
        }
        
        internal static string DotNetScriptValidatorSampleCode {
            get {
                return ResourceManager.GetString("DotNetScriptValidatorSampleCode", resourceCulture);
            }
        }
        
        internal static string EnableCompressionDescription {
            get {
                return ResourceManager.GetString("EnableCompressionDescription", resourceCulture);
            }
        }
        
        internal static string EnableHelpDescription {
            get {
                return ResourceManager.GetString("EnableHelpDescription", resourceCulture);
            }
        }
        
        internal static string encHashAlgorithm {
            get {
                return ResourceManager.GetString("encHashAlgorithm", resourceCulture);
            }
        }
        
        internal static string encInitVector {
            get {
                return ResourceManager.GetString("encInitVector", resourceCulture);
            }
        }
        
        internal static string encKeySize {
            get {
                return ResourceManager.GetString("encKeySize", resourceCulture);
            }
        }
        
        internal static string encPassPhrase {
            get {
                return ResourceManager.GetString("encPassPhrase", resourceCulture);
            }
        }
        
        internal static string encPasswordIterations {
            get {
                return ResourceManager.GetString("encPasswordIterations", resourceCulture);
            }
        }
        
        internal static string encSaltValue {
            get {
                return ResourceManager.GetString("encSaltValue", resourceCulture);
            }
        }
        
        internal static string ExcelExtension {
            get {
                return ResourceManager.GetString("ExcelExtension", resourceCulture);
            }
        }
        
        internal static string ExcelGenerator {
            get {
                return ResourceManager.GetString("ExcelGenerator", resourceCulture);
            }
        }
        
        internal static string ExcelGeneratorCommandText {
            get {
                return ResourceManager.GetString("ExcelGeneratorCommandText", resourceCulture);
            }
        }
        
        internal static string ExcelGeneratorExtensionDescription {
            get {
                return ResourceManager.GetString("ExcelGeneratorExtensionDescription", resourceCulture);
            }
        }
        
        internal static string ExcelGeneratorMimeTypeDescription {
            get {
                return ResourceManager.GetString("ExcelGeneratorMimeTypeDescription", resourceCulture);
            }
        }
        
        internal static string ExceptionAtomName {
            get {
                return ResourceManager.GetString("ExceptionAtomName", resourceCulture);
            }
        }
        
        internal static string ExceptionNotValidConfigSectionAttribute {
            get {
                return ResourceManager.GetString("ExceptionNotValidConfigSectionAttribute", resourceCulture);
            }
        }
        
        internal static string FileExecutorCacheFileDescription {
            get {
                return ResourceManager.GetString("FileExecutorCacheFileDescription", resourceCulture);
            }
        }
        
        internal static string FileExecutorCommandText {
            get {
                return ResourceManager.GetString("FileExecutorCommandText", resourceCulture);
            }
        }
        
        internal static string FileExecutorFileNameDescription {
            get {
                return ResourceManager.GetString("FileExecutorFileNameDescription", resourceCulture);
            }
        }
        
        internal static string FileExecutorWriteRawDescription {
            get {
                return ResourceManager.GetString("FileExecutorWriteRawDescription", resourceCulture);
            }
        }
        
        internal static string GeneratorCollectionNodeName {
            get {
                return ResourceManager.GetString("GeneratorCollectionNodeName", resourceCulture);
            }
        }
        
        internal static string GenericCommandLongText {
            get {
                return ResourceManager.GetString("GenericCommandLongText", resourceCulture);
            }
        }
        
        internal static string HELPDefinitionGeneratorNodeName {
            get {
                return ResourceManager.GetString("HELPDefinitionGeneratorNodeName", resourceCulture);
            }
        }
        
        internal static string ICommandInterfaceName {
            get {
                return ResourceManager.GetString("ICommandInterfaceName", resourceCulture);
            }
        }
        
        internal static string InvalidLengthException {
            get {
                return ResourceManager.GetString("InvalidLengthException", resourceCulture);
            }
        }
        
        internal static string InvalidSecurityURL {
            get {
                return ResourceManager.GetString("InvalidSecurityURL", resourceCulture);
            }
        }
        
        internal static string IronPythonExecutor {
            get {
                return ResourceManager.GetString("IronPythonExecutor", resourceCulture);
            }
        }
        
        internal static string IronPythonExecutorCodeDescription {
            get {
                return ResourceManager.GetString("IronPythonExecutorCodeDescription", resourceCulture);
            }
        }
        
        internal static string IronPythonExecutorCommandLongText {
            get {
                return ResourceManager.GetString("IronPythonExecutorCommandLongText", resourceCulture);
            }
        }
        
        internal static string IronPythonExecutorCommandText {
            get {
                return ResourceManager.GetString("IronPythonExecutorCommandText", resourceCulture);
            }
        }
        
        internal static string JSDLDefinitionGeneratorNodeName {
            get {
                return ResourceManager.GetString("JSDLDefinitionGeneratorNodeName", resourceCulture);
            }
        }
        
        internal static string JSONExtension {
            get {
                return ResourceManager.GetString("JSONExtension", resourceCulture);
            }
        }
        
        internal static string JSONGenerator {
            get {
                return ResourceManager.GetString("JSONGenerator", resourceCulture);
            }
        }
        
        internal static string JSONGeneratorCommandText {
            get {
                return ResourceManager.GetString("JSONGeneratorCommandText", resourceCulture);
            }
        }
        
        internal static string JSONGeneratorExtensionDescription {
            get {
                return ResourceManager.GetString("JSONGeneratorExtensionDescription", resourceCulture);
            }
        }
        
        internal static string JSONGeneratorIndentation {
            get {
                return ResourceManager.GetString("JSONGeneratorIndentation", resourceCulture);
            }
        }
        
        internal static string JSONGeneratorMapFieldsToRecords {
            get {
                return ResourceManager.GetString("JSONGeneratorMapFieldsToRecords", resourceCulture);
            }
        }
        
        internal static string JSONGeneratorMimeTypeDescription {
            get {
                return ResourceManager.GetString("JSONGeneratorMimeTypeDescription", resourceCulture);
            }
        }
        
        internal static string JSONGeneratorRequestMethod {
            get {
                return ResourceManager.GetString("JSONGeneratorRequestMethod", resourceCulture);
            }
        }
        
        internal static string ListValidator {
            get {
                return ResourceManager.GetString("ListValidator", resourceCulture);
            }
        }
        
        internal static string ListValidatorCommandText {
            get {
                return ResourceManager.GetString("ListValidatorCommandText", resourceCulture);
            }
        }
        
        internal static string LoggingCategoryNameDescription {
            get {
                return ResourceManager.GetString("LoggingCategoryNameDescription", resourceCulture);
            }
        }
        
        internal static string ManageAgentAuthenticationCommandText {
            get {
                return ResourceManager.GetString("ManageAgentAuthenticationCommandText", resourceCulture);
            }
        }
        
        internal static string ManageAgentRolesCommandText {
            get {
                return ResourceManager.GetString("ManageAgentRolesCommandText", resourceCulture);
            }
        }
        
        internal static string ManageUserAuthenticationCommandText {
            get {
                return ResourceManager.GetString("ManageUserAuthenticationCommandText", resourceCulture);
            }
        }
        
        internal static string ManageUserRolesCommandText {
            get {
                return ResourceManager.GetString("ManageUserRolesCommandText", resourceCulture);
            }
        }
        
        internal static string MembershipSettings {
            get {
                return ResourceManager.GetString("MembershipSettings", resourceCulture);
            }
        }
        
        internal static string MinMaxValidator {
            get {
                return ResourceManager.GetString("MinMaxValidator", resourceCulture);
            }
        }
        
        internal static string MinMaxValidatorCommandText {
            get {
                return ResourceManager.GetString("MinMaxValidatorCommandText", resourceCulture);
            }
        }
        
        internal static string MoreThanOneExecutorException {
            get {
                return ResourceManager.GetString("MoreThanOneExecutorException", resourceCulture);
            }
        }
        
        internal static string MoreThanOneRSSItemException {
            get {
                return ResourceManager.GetString("MoreThanOneRSSItemException", resourceCulture);
            }
        }
        
        internal static string MoveToCategoryNodeCommandLongText {
            get {
                return ResourceManager.GetString("MoveToCategoryNodeCommandLongText", resourceCulture);
            }
        }
        
        internal static string MoveToCategoryNodeCommandText {
            get {
                return ResourceManager.GetString("MoveToCategoryNodeCommandText", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorAcknowledgementTypesDescription {
            get {
                return ResourceManager.GetString("MSMQExecutorAcknowledgementTypesDescription", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorAdministrationQueueNameDescription {
            get {
                return ResourceManager.GetString("MSMQExecutorAdministrationQueueNameDescription", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorCommandLongText {
            get {
                return ResourceManager.GetString("MSMQExecutorCommandLongText", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorCommandText {
            get {
                return ResourceManager.GetString("MSMQExecutorCommandText", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorFormatNameDescription {
            get {
                return ResourceManager.GetString("MSMQExecutorFormatNameDescription", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorPriorityDescription {
            get {
                return ResourceManager.GetString("MSMQExecutorPriorityDescription", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorRecoverableDescription {
            get {
                return ResourceManager.GetString("MSMQExecutorRecoverableDescription", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorResponseQueueNameDescription {
            get {
                return ResourceManager.GetString("MSMQExecutorResponseQueueNameDescription", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorTimeoutDescription {
            get {
                return ResourceManager.GetString("MSMQExecutorTimeoutDescription", resourceCulture);
            }
        }
        
        internal static string MSMQExecutorUseJournalingDescription {
            get {
                return ResourceManager.GetString("MSMQExecutorUseJournalingDescription", resourceCulture);
            }
        }
        
        internal static string BriteZaSettingsCommandLongText {
            get {
                return ResourceManager.GetString("BriteZaSettingsCommandLongText", resourceCulture);
            }
        }
        
        internal static string BriteZaSettingsCommandText {
            get {
                return ResourceManager.GetString("BriteZaSettingsCommandText", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string NameValueCommandLongText {
            get {
                return ResourceManager.GetString("NameValueCommandLongText", resourceCulture);
            }
        }
        
        internal static string NameValueCommandText {
            get {
                return ResourceManager.GetString("NameValueCommandText", resourceCulture);
            }
        }
        
        internal static string NameValueValueDescription {
            get {
                return ResourceManager.GetString("NameValueValueDescription", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string NoSQLServerInstance {
            get {
                return ResourceManager.GetString("NoSQLServerInstance", resourceCulture);
            }
        }
        
        internal static string OnlyOneValueRequiredException {
            get {
                return ResourceManager.GetString("OnlyOneValueRequiredException", resourceCulture);
            }
        }
        
        internal static string ParameterCollectionNodeName {
            get {
                return ResourceManager.GetString("ParameterCollectionNodeName", resourceCulture);
            }
        }
        
        internal static string ParameterCommandLongText {
            get {
                return ResourceManager.GetString("ParameterCommandLongText", resourceCulture);
            }
        }
        
        internal static string ParameterCommandText {
            get {
                return ResourceManager.GetString("ParameterCommandText", resourceCulture);
            }
        }
        
        internal static string ParameterDataTypeDescription {
            get {
                return ResourceManager.GetString("ParameterDataTypeDescription", resourceCulture);
            }
        }
        
        internal static string ParameterDefaultValueDescription {
            get {
                return ResourceManager.GetString("ParameterDefaultValueDescription", resourceCulture);
            }
        }
        
        internal static string ParameterDescription {
            get {
                return ResourceManager.GetString("ParameterDescription", resourceCulture);
            }
        }
        
        internal static string ParameterDirectionDescription {
            get {
                return ResourceManager.GetString("ParameterDirectionDescription", resourceCulture);
            }
        }
        
        internal static string ParameterIsNullableDescription {
            get {
                return ResourceManager.GetString("ParameterIsNullableDescription", resourceCulture);
            }
        }
        
        internal static string ParameterMapToNameDescription {
            get {
                return ResourceManager.GetString("ParameterMapToNameDescription", resourceCulture);
            }
        }
        
        internal static string ParameterMapToTypeDescription {
            get {
                return ResourceManager.GetString("ParameterMapToTypeDescription", resourceCulture);
            }
        }
        
        internal static string ParameterPrecisionDescription {
            get {
                return ResourceManager.GetString("ParameterPrecisionDescription", resourceCulture);
            }
        }
        
        internal static string ParametersCommandLongText {
            get {
                return ResourceManager.GetString("ParametersCommandLongText", resourceCulture);
            }
        }
        
        internal static string ParametersCommandText {
            get {
                return ResourceManager.GetString("ParametersCommandText", resourceCulture);
            }
        }
        
        internal static string ParameterSizeDescription {
            get {
                return ResourceManager.GetString("ParameterSizeDescription", resourceCulture);
            }
        }
        
        internal static string ParameterValidationCaseSensitiveDescription {
            get {
                return ResourceManager.GetString("ParameterValidationCaseSensitiveDescription", resourceCulture);
            }
        }
        
        internal static string ParameterValidationListDescription {
            get {
                return ResourceManager.GetString("ParameterValidationListDescription", resourceCulture);
            }
        }
        
        internal static string ParameterValidationMaxDescription {
            get {
                return ResourceManager.GetString("ParameterValidationMaxDescription", resourceCulture);
            }
        }
        
        internal static string ParameterValidationMinDescription {
            get {
                return ResourceManager.GetString("ParameterValidationMinDescription", resourceCulture);
            }
        }
        
        internal static string ParameterValidationRegExpDescription {
            get {
                return ResourceManager.GetString("ParameterValidationRegExpDescription", resourceCulture);
            }
        }
        
        internal static string ParameterValidationTrimDescription {
            get {
                return ResourceManager.GetString("ParameterValidationTrimDescription", resourceCulture);
            }
        }
        
        internal static string ParameterVirtualNameDescription {
            get {
                return ResourceManager.GetString("ParameterVirtualNameDescription", resourceCulture);
            }
        }
        
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        internal static string PathDescription {
            get {
                return ResourceManager.GetString("PathDescription", resourceCulture);
            }
        }
        
        internal static string PublishServiceCommandText {
            get {
                return ResourceManager.GetString("PublishServiceCommandText", resourceCulture);
            }
        }
        
        internal static string RefreshParametersCommandLongText {
            get {
                return ResourceManager.GetString("RefreshParametersCommandLongText", resourceCulture);
            }
        }
        
        internal static string RefreshParametersCommandText {
            get {
                return ResourceManager.GetString("RefreshParametersCommandText", resourceCulture);
            }
        }
        
        internal static string RegExpValidator {
            get {
                return ResourceManager.GetString("RegExpValidator", resourceCulture);
            }
        }
        
        internal static string RegExpValidatorCommandText {
            get {
                return ResourceManager.GetString("RegExpValidatorCommandText", resourceCulture);
            }
        }
        
        internal static string RequiredShieldParameterMissingException {
            get {
                return ResourceManager.GetString("RequiredShieldParameterMissingException", resourceCulture);
            }
        }
        
        internal static string RESTDescriptionUrl {
            get {
                return ResourceManager.GetString("RESTDescriptionUrl", resourceCulture);
            }
        }
        
        internal static string RESTExtension {
            get {
                return ResourceManager.GetString("RESTExtension", resourceCulture);
            }
        }
        
        internal static string RESTGenerator {
            get {
                return ResourceManager.GetString("RESTGenerator", resourceCulture);
            }
        }
        
        internal static string RESTGeneratorCommandText {
            get {
                return ResourceManager.GetString("RESTGeneratorCommandText", resourceCulture);
            }
        }
        
        internal static string RESTGeneratorExtensionDescription {
            get {
                return ResourceManager.GetString("RESTGeneratorExtensionDescription", resourceCulture);
            }
        }
        
        internal static string RESTGeneratorMimeTypeDescription {
            get {
                return ResourceManager.GetString("RESTGeneratorMimeTypeDescription", resourceCulture);
            }
        }
        
        internal static string RESTGeneratorXSLTManagerNameDescription {
            get {
                return ResourceManager.GetString("RESTGeneratorXSLTManagerNameDescription", resourceCulture);
            }
        }
        
        internal static string ReturnValue {
            get {
                return ResourceManager.GetString("ReturnValue", resourceCulture);
            }
        }
        
        internal static string RoleManagerSettings {
            get {
                return ResourceManager.GetString("RoleManagerSettings", resourceCulture);
            }
        }
        
        internal static string RSSAuthorCommandText {
            get {
                return ResourceManager.GetString("RSSAuthorCommandText", resourceCulture);
            }
        }
        
        internal static string RSSCategoryCommandText {
            get {
                return ResourceManager.GetString("RSSCategoryCommandText", resourceCulture);
            }
        }
        
        internal static string RSSDateCommandText {
            get {
                return ResourceManager.GetString("RSSDateCommandText", resourceCulture);
            }
        }
        
        internal static string RSSDescriptionCommandText {
            get {
                return ResourceManager.GetString("RSSDescriptionCommandText", resourceCulture);
            }
        }
        
        internal static string RSSExtension {
            get {
                return ResourceManager.GetString("RSSExtension", resourceCulture);
            }
        }
        
        internal static string RSSGenerator {
            get {
                return ResourceManager.GetString("RSSGenerator", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorCommandText {
            get {
                return ResourceManager.GetString("RSSGeneratorCommandText", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorExtensionDescription {
            get {
                return ResourceManager.GetString("RSSGeneratorExtensionDescription", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorFeedCopyrights {
            get {
                return ResourceManager.GetString("RSSGeneratorFeedCopyrights", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorFeedCreator {
            get {
                return ResourceManager.GetString("RSSGeneratorFeedCreator", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorFeedDescription {
            get {
                return ResourceManager.GetString("RSSGeneratorFeedDescription", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorFeedLanguage {
            get {
                return ResourceManager.GetString("RSSGeneratorFeedLanguage", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorFeedLink {
            get {
                return ResourceManager.GetString("RSSGeneratorFeedLink", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorFeedLinkAds {
            get {
                return ResourceManager.GetString("RSSGeneratorFeedLinkAds", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorFeedTitle {
            get {
                return ResourceManager.GetString("RSSGeneratorFeedTitle", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorFieldMappingsData {
            get {
                return ResourceManager.GetString("RSSGeneratorFieldMappingsData", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorImageLink {
            get {
                return ResourceManager.GetString("RSSGeneratorImageLink", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorImageTitle {
            get {
                return ResourceManager.GetString("RSSGeneratorImageTitle", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorImageURL {
            get {
                return ResourceManager.GetString("RSSGeneratorImageURL", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorMimeTypeDescription {
            get {
                return ResourceManager.GetString("RSSGeneratorMimeTypeDescription", resourceCulture);
            }
        }
        
        internal static string RSSGeneratorXslURL {
            get {
                return ResourceManager.GetString("RSSGeneratorXslURL", resourceCulture);
            }
        }
        
        internal static string RSSGuidCommandText {
            get {
                return ResourceManager.GetString("RSSGuidCommandText", resourceCulture);
            }
        }
        
        internal static string RSSItemDescription {
            get {
                return ResourceManager.GetString("RSSItemDescription", resourceCulture);
            }
        }
        
        internal static string RSSLinkCommandText {
            get {
                return ResourceManager.GetString("RSSLinkCommandText", resourceCulture);
            }
        }
        
        internal static string RSSTitleCommandText {
            get {
                return ResourceManager.GetString("RSSTitleCommandText", resourceCulture);
            }
        }
        
        internal static string SecurityURLDescription {
            get {
                return ResourceManager.GetString("SecurityURLDescription", resourceCulture);
            }
        }
        
        internal static string ServiceAllowedRolesDescription {
            get {
                return ResourceManager.GetString("ServiceAllowedRolesDescription", resourceCulture);
            }
        }
        
        internal static string ServiceCommandLongText {
            get {
                return ResourceManager.GetString("ServiceCommandLongText", resourceCulture);
            }
        }
        
        internal static string ServiceCommandText {
            get {
                return ResourceManager.GetString("ServiceCommandText", resourceCulture);
            }
        }
        
        internal static string ServiceComputerDescription {
            get {
                return ResourceManager.GetString("ServiceComputerDescription", resourceCulture);
            }
        }
        
        internal static string ServiceDescriptionDescription {
            get {
                return ResourceManager.GetString("ServiceDescriptionDescription", resourceCulture);
            }
        }
        
        internal static string ServiceDomainDescription {
            get {
                return ResourceManager.GetString("ServiceDomainDescription", resourceCulture);
            }
        }
        
        internal static string ServiceNameDescription {
            get {
                return ResourceManager.GetString("ServiceNameDescription", resourceCulture);
            }
        }
        
        internal static string ServicePortDescription {
            get {
                return ResourceManager.GetString("ServicePortDescription", resourceCulture);
            }
        }
        
        internal static string ServiceProtocolDescription {
            get {
                return ResourceManager.GetString("ServiceProtocolDescription", resourceCulture);
            }
        }
        
        internal static string ServiceRequiresAgentDescription {
            get {
                return ResourceManager.GetString("ServiceRequiresAgentDescription", resourceCulture);
            }
        }
        
        internal static string ShieldLinkCollectionNodeName {
            get {
                return ResourceManager.GetString("ShieldLinkCollectionNodeName", resourceCulture);
            }
        }
        
        internal static string ShieldLinkCommandText {
            get {
                return ResourceManager.GetString("ShieldLinkCommandText", resourceCulture);
            }
        }
        
        internal static string ShieldLinkNodeName {
            get {
                return ResourceManager.GetString("ShieldLinkNodeName", resourceCulture);
            }
        }
        
        internal static string ShieldLinkParameterCommandText {
            get {
                return ResourceManager.GetString("ShieldLinkParameterCommandText", resourceCulture);
            }
        }
        
        internal static string ShieldLinkParameterNodeName {
            get {
                return ResourceManager.GetString("ShieldLinkParameterNodeName", resourceCulture);
            }
        }
        
        internal static string ShieldLinksCommandText {
            get {
                return ResourceManager.GetString("ShieldLinksCommandText", resourceCulture);
            }
        }
        
        internal static string ShieldNotSpecifiedException {
            get {
                return ResourceManager.GetString("ShieldNotSpecifiedException", resourceCulture);
            }
        }
        
        internal static string ShieldsCommandText {
            get {
                return ResourceManager.GetString("ShieldsCommandText", resourceCulture);
            }
        }
        
        internal static string ShieldsNodeName {
            get {
                return ResourceManager.GetString("ShieldsNodeName", resourceCulture);
            }
        }
        
        internal static string SQLExecutor {
            get {
                return ResourceManager.GetString("SQLExecutor", resourceCulture);
            }
        }
        
        internal static string SQLExecutorCommandLongText {
            get {
                return ResourceManager.GetString("SQLExecutorCommandLongText", resourceCulture);
            }
        }
        
        internal static string SQLExecutorCommandText {
            get {
                return ResourceManager.GetString("SQLExecutorCommandText", resourceCulture);
            }
        }
        
        internal static string SQLExecutorSQLStatementDescription {
            get {
                return ResourceManager.GetString("SQLExecutorSQLStatementDescription", resourceCulture);
            }
        }
        
        internal static string SQLShieldCommandText {
            get {
                return ResourceManager.GetString("SQLShieldCommandText", resourceCulture);
            }
        }
        
        internal static string SQLValidatorCommandText {
            get {
                return ResourceManager.GetString("SQLValidatorCommandText", resourceCulture);
            }
        }
        
        internal static string SQLValidatorSQLStatementDescription {
            get {
                return ResourceManager.GetString("SQLValidatorSQLStatementDescription", resourceCulture);
            }
        }
        
        internal static string SymmetricAlgorithmProviderDescription {
            get {
                return ResourceManager.GetString("SymmetricAlgorithmProviderDescription", resourceCulture);
            }
        }
        
        internal static string TargetNamespaceDescription {
            get {
                return ResourceManager.GetString("TargetNamespaceDescription", resourceCulture);
            }
        }
        
        internal static string TextExtension {
            get {
                return ResourceManager.GetString("TextExtension", resourceCulture);
            }
        }
        
        internal static string TextGenerator {
            get {
                return ResourceManager.GetString("TextGenerator", resourceCulture);
            }
        }
        
        internal static string TextGeneratorCommandText {
            get {
                return ResourceManager.GetString("TextGeneratorCommandText", resourceCulture);
            }
        }
        
        internal static string TextGeneratorExtensionDescription {
            get {
                return ResourceManager.GetString("TextGeneratorExtensionDescription", resourceCulture);
            }
        }
        
        internal static string TextGeneratorFieldSeperator {
            get {
                return ResourceManager.GetString("TextGeneratorFieldSeperator", resourceCulture);
            }
        }
        
        internal static string TextGeneratorMimeTypeDescription {
            get {
                return ResourceManager.GetString("TextGeneratorMimeTypeDescription", resourceCulture);
            }
        }
        
        internal static string TextGeneratorRecordSeperator {
            get {
                return ResourceManager.GetString("TextGeneratorRecordSeperator", resourceCulture);
            }
        }
        
        internal static string TextGeneratorResultSeperator {
            get {
                return ResourceManager.GetString("TextGeneratorResultSeperator", resourceCulture);
            }
        }
        
        internal static string TextGeneratorTableSeperator {
            get {
                return ResourceManager.GetString("TextGeneratorTableSeperator", resourceCulture);
            }
        }
        
        internal static string Ticket {
            get {
                return ResourceManager.GetString("Ticket", resourceCulture);
            }
        }
        
        internal static string TitleMustExistInRSSItemException {
            get {
                return ResourceManager.GetString("TitleMustExistInRSSItemException", resourceCulture);
            }
        }
        
        internal static string UnknownGenerator {
            get {
                return ResourceManager.GetString("UnknownGenerator", resourceCulture);
            }
        }
        
        internal static string UnknownValidator {
            get {
                return ResourceManager.GetString("UnknownValidator", resourceCulture);
            }
        }
        
        internal static string UseBasicAuthentication {
            get {
                return ResourceManager.GetString("UseBasicAuthentication", resourceCulture);
            }
        }
        
        internal static string UserAtomName {
            get {
                return ResourceManager.GetString("UserAtomName", resourceCulture);
            }
        }
        
        internal static string UserAuthenticationProviderDescription {
            get {
                return ResourceManager.GetString("UserAuthenticationProviderDescription", resourceCulture);
            }
        }
        
        internal static string UserCategoryProperties {
            get {
                return ResourceManager.GetString("UserCategoryProperties", resourceCulture);
            }
        }
        
        internal static string UserRolesProviderDescription {
            get {
                return ResourceManager.GetString("UserRolesProviderDescription", resourceCulture);
            }
        }
        
        internal static string UserSecurityCacheProviderDescription {
            get {
                return ResourceManager.GetString("UserSecurityCacheProviderDescription", resourceCulture);
            }
        }
        
        internal static string ValidationCommandLongText {
            get {
                return ResourceManager.GetString("ValidationCommandLongText", resourceCulture);
            }
        }
        
        internal static string ValidationCommandText {
            get {
                return ResourceManager.GetString("ValidationCommandText", resourceCulture);
            }
        }
        
        internal static string ValueMustBeGreaterThanZeroException {
            get {
                return ResourceManager.GetString("ValueMustBeGreaterThanZeroException", resourceCulture);
            }
        }
        
        internal static string ValuesCannotBeEmptyException {
            get {
                return ResourceManager.GetString("ValuesCannotBeEmptyException", resourceCulture);
            }
        }
        
        internal static string WebServiceDataSetType {
            get {
                return ResourceManager.GetString("WebServiceDataSetType", resourceCulture);
            }
        }
        
        internal static string WebServiceExtension {
            get {
                return ResourceManager.GetString("WebServiceExtension", resourceCulture);
            }
        }
        
        internal static string WebServiceGenerator {
            get {
                return ResourceManager.GetString("WebServiceGenerator", resourceCulture);
            }
        }
        
        internal static string WebServiceGeneratorCommandText {
            get {
                return ResourceManager.GetString("WebServiceGeneratorCommandText", resourceCulture);
            }
        }
        
        internal static string WebServiceGeneratorExtensionDescription {
            get {
                return ResourceManager.GetString("WebServiceGeneratorExtensionDescription", resourceCulture);
            }
        }
        
        internal static string WebServiceGeneratorMimeTypeDescription {
            get {
                return ResourceManager.GetString("WebServiceGeneratorMimeTypeDescription", resourceCulture);
            }
        }
        
        internal static string WebServiceProperties {
            get {
                return ResourceManager.GetString("WebServiceProperties", resourceCulture);
            }
        }
        
        internal static string WSDLDefinitionGeneratorNodeName {
            get {
                return ResourceManager.GetString("WSDLDefinitionGeneratorNodeName", resourceCulture);
            }
        }
        
        internal static string XMLExecutorCommandText {
            get {
                return ResourceManager.GetString("XMLExecutorCommandText", resourceCulture);
            }
        }
        
        internal static string XMLExecutorWriteRawDescription {
            get {
                return ResourceManager.GetString("XMLExecutorWriteRawDescription", resourceCulture);
            }
        }
        
        internal static string XMLExecutorXMLNameDescription {
            get {
                return ResourceManager.GetString("XMLExecutorXMLNameDescription", resourceCulture);
            }
        }
        
        internal static string XMLExecutorXPathDescription {
            get {
                return ResourceManager.GetString("XMLExecutorXPathDescription", resourceCulture);
            }
        }
        
        internal static string XMLRPCExtension {
            get {
                return ResourceManager.GetString("XMLRPCExtension", resourceCulture);
            }
        }
        
        internal static string XMLRPCGenerator {
            get {
                return ResourceManager.GetString("XMLRPCGenerator", resourceCulture);
            }
        }
        
        internal static string XMLRPCGeneratorCommandText {
            get {
                return ResourceManager.GetString("XMLRPCGeneratorCommandText", resourceCulture);
            }
        }
        
        internal static string XMLRPCGeneratorExtensionDescription {
            get {
                return ResourceManager.GetString("XMLRPCGeneratorExtensionDescription", resourceCulture);
            }
        }
        
        internal static string XMLRPCGeneratorMimeTypeDescription {
            get {
                return ResourceManager.GetString("XMLRPCGeneratorMimeTypeDescription", resourceCulture);
            }
        }
        
        internal static string XMLValidator {
            get {
                return ResourceManager.GetString("XMLValidator", resourceCulture);
            }
        }
        
        internal static string XMLValidatorCommandText {
            get {
                return ResourceManager.GetString("XMLValidatorCommandText", resourceCulture);
            }
        }
        
        internal static string XMLValidatorNodeExpires {
            get {
                return ResourceManager.GetString("XMLValidatorNodeExpires", resourceCulture);
            }
        }
        
        internal static string XMLValidatorNodeXmlUrl {
            get {
                return ResourceManager.GetString("XMLValidatorNodeXmlUrl", resourceCulture);
            }
        }
        
        internal static string XMLValidatorNodeXPath {
            get {
                return ResourceManager.GetString("XMLValidatorNodeXPath", resourceCulture);
            }
        }
        
        internal static string XSLTDefinitionGeneratorNodeName {
            get {
                return ResourceManager.GetString("XSLTDefinitionGeneratorNodeName", resourceCulture);
            }
        }
        
        internal static string XSLTDefinitionGeneratorXsltNameDescription {
            get {
                return ResourceManager.GetString("XSLTDefinitionGeneratorXsltNameDescription", resourceCulture);
            }
        }
    }
}
