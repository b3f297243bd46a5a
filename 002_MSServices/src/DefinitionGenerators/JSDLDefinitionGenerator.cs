using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.ObjectBuilder2;
using MS.Services.Configuration;
using MS.Services.Generators.JSONClasses;
using System.IO;
using MS.Services.Properties;
using System.Configuration;

namespace MS.Services.DefinitionGenerators
{

    /// <summary>
    /// Define a JSON Documento generator.
    /// </summary>
    [ConfigurationElementType(typeof(JSDLDefinitionGeneratorData))]
    public class JSDLDefinitionGenerator : BaseDefinitionGenerator
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="JSDLDefinitionGenerator"/> class with a <see cref="DefinitionGeneratorData"/> object.
        /// </summary>
        /// <param name="data">A <see cref="DefinitionGeneratorData"/> object.</param>
        public JSDLDefinitionGenerator(DefinitionGeneratorData data)
            : base(data)
        {
        }

        /// <summary>
        /// Generate client side wrappers for MS services
        /// </summary>
        /// <param name="context"><see cref="IBriteZaContext"/> to be used.</param>
        /// <param name="parameters">Parameters to generate the JSDL definition.</param>
        /// <param name="configFileName">Configuration file to be used.</param>
        public override void Write(IBriteZaContext context, NameValueCollection parameters, string configFileName)
        {
            // Each flag is read as raw presence in the request, so any value, even an empty one,
            // counts as present.
            string asyncValue = parameters[Resources.RequestParameterJsdlAsync];
            string syncValue = parameters[Resources.RequestParameterJsdlSync];
            string restValue = parameters[Resources.RequestParameterREST];

            // Async and sync are opt-out: a missing parameter turns the flavor on, and supplying
            // it switches that flavor off.
            bool doAsync = (asyncValue == null);
            bool doSync = (syncValue == null);
            // REST is opt-in: only a present parameter switches the generated URLs to the ".rest"
            // suffix.
            bool doRest = (restValue != null);

            // The base Write runs first because it prepares StreamWriter and ServiceProviderData,
            // which are used just below.
            base.Write(context, parameters, configFileName);
            using (JSONTextWriter writer = new JSONTextWriter(StreamWriter))
            {
                JSDLDefinitionGenerator.GenerateJSDL(ServiceProviderData, writer, doAsync, doSync, doRest);
            }
        }

        /// <summary>
        /// Generate JSDL code given data (usualy a ServiceproviderData object)
        /// </summary>
        /// <param name="data">Main data object</param>
        /// <param name="writer">Root of the tree for JSDL generation</param>
        /// <param name="async">If true the jsdl generated will have asynchronous requests</param>
        /// <param name="sync">If true the jsdl generated will have synchronous requests</param>
        /// <param name="rest">If true the jsdl generated will be based on REST call</param>
        public static void GenerateJSDL(ServiceProviderData data, JSONTextWriter writer, bool async, bool sync, bool rest)
        {
            // The trailing dot lets each atom name and suffix be appended directly, e.g. "/svc"
            // and "Orders" give "/svc/Orders." and then "/svc/Orders.GetAll.json".
            string baseURL = string.Format("{0}/{1}.", data.Path, data.ServiceName);

            writer.WriteStartDocument("JSDL", false);
            // These three members are shared by every generated function, which reads them through
            // "this" to pick the cache and the async notifier.
            writer.WriteRaw("NotifyFunc:null,UseCache:true,Cache:null,");
            foreach (AtomData atomData in data.Atoms)
            {
                // An atom named "Exception" never gets a client function.
                if (atomData.Name == "Exception") continue;
                // Only atoms that list the JSON generator are described; all others are left out
                // of the document.
                if (atomData.Generators.Contains(Helper.ExtensionHelper.Extensions["JSON"]))
                {
                    JSDLMethod(baseURL, atomData, writer, async, sync, rest);
                }
            }
            writer.WriteEndDocument();
            writer.Flush();
            // Closing here ends the writer inside GenerateJSDL, so the using block in Write only
            // disposes an already closed writer.
            writer.Close();
        }

        private static void JSDLMethod(string baseURL, AtomData data, JSONTextWriter writer, bool async, bool sync, bool rest)
        {
            // The URL suffix decides which endpoint the client calls, e.g. "GetAll" gives
            // "...GetAll.rest" or "...GetAll.json".
            string atomURL = baseURL + data.Name + (rest ? ".rest" : ".json");

            //Generate the JSDL for get all the parameters (in a function)
            List<string> inParams = GetJSDLParameterList(data.Parameters);
            string funcParameterList = GetJSDLFunctionParameterList(inParams);
            // The trailing comma and space are added only when there are parameters, so an atom
            // without inputs gives "function(asyncResult)".
            string funcParameter = (funcParameterList.Length > 0 ? funcParameterList + ", " : "");
            string requestParameters = GetJSDLRequestParameters(inParams,data.Parameters);

            // This cast assumes the atom carries a JSONGeneratorData, which GenerateJSDL checks
            // before it calls this method.
            JSONGeneratorData jsonData = data.Generators.Get(Helper.ExtensionHelper.Extensions["JSON"]) as JSONGeneratorData;
            string requestMethod = jsonData.RequestMethod.ToString().ToUpper();

            // When requestParameters is empty it is replaced with a quoted empty string, so the
            // function body still gets a harmless statement.
            if (requestParameters.Length == 0) requestParameters = "''";
            
            if (sync)
            {
                #region write the client sync function
                // Validation code goes in front of the request, so a failing check returns an
                // Errors object and the call is never made.
                string syncParameters = GetJSDLSyncParameters(data.Parameters);
                //The Sync call result is checked: if it is not an object an error object is returned.
                writer.WriteFunction(data.Name, string.Format("function({0}){{{3}{2}var o=(new X((this.UseCache)?this.Cache:null)).c(\"{1}\",\"{4}\",pJr,null,null); if('object'==typeof o)return o; else return {{'Errors':['FAIL']}};}}", funcParameterList, atomURL, requestParameters, syncParameters, requestMethod));
                writer.WriteRaw("\r\n");
                #endregion
            }
            if (async)
            {
                #region write the client async function
                // In async checks the error goes to asyncResult and the function returns, instead
                // of returning a value.
                string asyncParameters = GetJSDLAsyncParameters(data.Parameters);
                writer.WriteFunction(data.Name + "Async", string.Format("function({0}asyncResult){{{3}{2}(new X((this.UseCache)?this.Cache:null)).c(\"{1}\",\"{4}\",pJr,asyncResult,this.NotifyFunc);}}", funcParameter, atomURL, requestParameters, asyncParameters, requestMethod));
                writer.WriteRaw("\r\n");
                #endregion
            }
        }

        private static List<string> GetJSDLParameterList(NamedElementCollection<ParameterData> parameters)
        {
            // Only direct inputs are listed; mapped parameters are filled from another source, so
            // the client never passes them.
            List<string> aux = new List<string>();
            // Build the javascript function text from the parameters list
            int c = parameters.Count;
            if (c > 0)
            {
                //Add the parameters
                for (int i = 0; i < c; i++)
                {
                    ParameterData data = parameters.Get(i);

                    // Add it only if it's an input parameter
                    // and it wont get mapped with other source, in those cases the parameter is "invisible"
                    if (data.Direction == ParameterDirection.Input && data.MapTo.Type == ParameterMapToType.Empty)
                    {
                        aux.Add(data.Name);
                    }
                }
            }
            return aux;
        }

        private static string GetJSDLAsyncParameters(NamedElementCollection<ParameterData> parameters)
        {
            StringBuilder aux = new StringBuilder();

            // Build the javascript function text from the parameters list
            int c = parameters.Count;
            if (c > 0)
            {
                //Add the parameters
                for (int i = 0; i < c; i++)
                {
                    ParameterData data = parameters.Get(i);

                    // Add it only if it's an input parameter
                    // and it wont get mapped with other source, in those cases the parameter is "invisible"
                    if (data.Direction == ParameterDirection.Input && data.MapTo.Type == ParameterMapToType.Empty)
                    {
                        string param = data.Name;
                        //Check for null, if not allowed
                        if (!data.IsNullable)
                            aux.Append(String.Format("if({0}==null){{asyncResult({{'Errors':['NUL {0}']}});return;}}", param));
                        //Check for string size
                        if (data.Type == ParameterTypeType.String || data.Type == ParameterTypeType.Char)
                            aux.Append(String.Format("if({0}!=null&&{0}.length>{1}){{asyncResult( {{'Errors':['SIZ {0}']}});return;}}", param, data.Size));

                        //Check for validators
                        foreach (ValidatorData validatorData in data.Validators)
                        {
                            //Create a new Validator
                            IValidator validator = ValidatorFactory.CreateValidator(data, validatorData.Name);

                            //Produce the validation JSDL
                            string validatorJSDLText = validator.GetClientAsyncCode(data);
                            if (!String.IsNullOrEmpty(validatorJSDLText)) aux.Append(validatorJSDLText);
                        }
                    }
                }
            }
            return aux.ToString();
        }

        private static string GetJSDLSyncParameters(NamedElementCollection<ParameterData> parameters)
        {
            StringBuilder aux = new StringBuilder();

            // Build the javascript function text from the parameters list
            int c = parameters.Count;
            if (c > 0)
            {
                //Add the parameters
                for (int i = 0; i < c; i++)
                {
                    ParameterData data = parameters.Get(i);

                    // Add it only if it's an input parameter
                    // and it wont get mapped with other source, in those cases the parameter is "invisible"
                    if (data.Direction == ParameterDirection.Input && data.MapTo.Type == ParameterMapToType.Empty)
                    {
                        string param = data.Name;
                        //Check for null, if not allowed
                        if (!data.IsNullable)
                            aux.Append(String.Format("if({0}==null) return {{'Errors':['NUL {0}']}};", param));
                        //Check for string size
                        if (data.Type == ParameterTypeType.String || data.Type == ParameterTypeType.Char)
                            aux.Append(String.Format("if({0}!=null&&{0}.length>{1}) return {{'Errors':['SIZ {0}']}};", param, data.Size));

                        //Check for validators
                        foreach (ValidatorData validatorData in data.Validators)
                        {
                            //Create a new Validator
                            IValidator validator = ValidatorFactory.CreateValidator(data, validatorData.Name);

                            //Produce the validation JSDL
                            string validatorJSDLText = validator.GetClientSyncCode(data);
                            if (!String.IsNullOrEmpty(validatorJSDLText)) aux.Append(validatorJSDLText);
                        }
                    }
                }
            }
            return aux.ToString();
        }

        private static string GetJSDLFunctionParameterList(List<string> list)
        {
            int c = list.Count;
            if (c < 1) return "";
            else
            {
                // The capacity is only a hint; the builder grows as the names are appended.
                StringBuilder aux = new StringBuilder(c - 1);
                aux.Append(list[0]);
                if (c > 1)
                {
                    for (int i = 1; i < c; i++)
                    {
                        aux.Append(",");
                        aux.Append(list[i]);
                    }
                }
                return aux.ToString();
            }
        }

        private static string GetJSDLResponseParameters(List<string> list)
        {
            int c = list.Count;
            if (c < 1) return "";
            else
            {
                StringBuilder aux = new StringBuilder(c - 1);
                aux.AppendFormat("{0}=Parameters[\"{0}\"];", list[0]);
                if (c > 1)
                {
                    for (int i = 1; i < c; i++)
                        aux.AppendFormat("{0}=Parameters[\"{0}\"];", list[i]);
                }
                return aux.ToString();
            }
        }

        private static string GetJSDLRequestParameters(List<string> list, NamedElementCollection<ParameterData> parameters)
        {
            int c = list.Count;
            StringBuilder aux = new StringBuilder();
            if (c > 0)
            {
                aux.Append("var aJr=[];");
                // A nullable parameter is pushed only when it is non-null, so it is left out of
                // the query string altogether.
                if (parameters.Get(list[0]).IsNullable)
                    aux.AppendFormat("if({0}!=null)", list[0]);
                // Each value goes through encodeURI and then escape, so the server must decode
                // twice, e.g. a space becomes "%2520".
                aux.AppendFormat("aJr.push(\"{0}=\"+escape(encodeURI({0})));", list[0]);
                if (c > 1)
                {
                    for (int i = 1; i < c; i++)
                    {
                        if (parameters.Get(list[i]).IsNullable)
                            aux.AppendFormat("if({0}!=null)", list[i]);
                        aux.AppendFormat("aJr.push(\"{0}=\"+escape(encodeURI({0})));", list[i]);
                    }
                }
                aux.Append("var pJr=aJr.join(\"&\");");
            }
            else
            {
                // With no inputs pJr is still declared, because the call string always passes pJr.
                aux.Append("var pJr=\"\";");
            }
            return aux.ToString();
        }

        private static List<string> GetJSDLOutputParameters(NamedElementCollection<ParameterData> parameters)
        {
            List<string> aux = new List<string>();
            int c = parameters.Count;
            if (c > 0)
            {
                foreach (ParameterData data in parameters)
                {
                    // Every direction other than Input counts as output.
                    if (data.Direction != ParameterDirection.Input)
                        aux.Add(data.Name);
                }
            }
            return aux;
        }
    }
}
