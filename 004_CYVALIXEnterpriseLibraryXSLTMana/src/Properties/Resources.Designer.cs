namespace XSLTManager.Configuration.Design.Properties {
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("XSLTManager.Configuration.Design.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string CategoryGeneral {
            get {
                return ResourceManager.GetString("CategoryGeneral", resourceCulture);
            }
        }
        
        internal static string Debug {
            get {
                return ResourceManager.GetString("Debug", resourceCulture);
            }
        }
        
        internal static string DefaultXSLTManagerDescription {
            get {
                return ResourceManager.GetString("DefaultXSLTManagerDescription", resourceCulture);
            }
        }
        
        internal static string DefaultXSLTManagerName {
            get {
                return ResourceManager.GetString("DefaultXSLTManagerName", resourceCulture);
            }
        }
        
        internal static string DefaultXSLTManagerNodeName {
            get {
                return ResourceManager.GetString("DefaultXSLTManagerNodeName", resourceCulture);
            }
        }
        
        internal static string DefaultXSLTManagerSettingsNodeName {
            get {
                return ResourceManager.GetString("DefaultXSLTManagerSettingsNodeName", resourceCulture);
            }
        }
        
        internal static string EnableDocumentFunction {
            get {
                return ResourceManager.GetString("EnableDocumentFunction", resourceCulture);
            }
        }
        
        internal static string EnableScript {
            get {
                return ResourceManager.GetString("EnableScript", resourceCulture);
            }
        }
        
        internal static string MimeType {
            get {
                return ResourceManager.GetString("MimeType", resourceCulture);
            }
        }
        
        internal static string URL {
            get {
                return ResourceManager.GetString("URL", resourceCulture);
            }
        }
        
        internal static string XSLTManagerUICommandLongText {
            get {
                return ResourceManager.GetString("XSLTManagerUICommandLongText", resourceCulture);
            }
        }
        
        internal static string XSLTManagerUICommandText {
            get {
                return ResourceManager.GetString("XSLTManagerUICommandText", resourceCulture);
            }
        }
        
        internal static string XSLTSettingsUICommandLongText {
            get {
                return ResourceManager.GetString("XSLTSettingsUICommandLongText", resourceCulture);
            }
        }
        
        internal static string XSLTSettingsUICommandText {
            get {
                return ResourceManager.GetString("XSLTSettingsUICommandText", resourceCulture);
            }
        }
    }
}
