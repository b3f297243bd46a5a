/*
 * Produces the source text of an ActionScript client proxy for one configured service, written as
 * raw text through a JSONTextWriter rather than as JSON. GenerateASDL derives the service's base
 * URL, then writes usage notes, a package MS containing class Proxy_<service name> that extends
 * MSServiceBase, a constructor that passes the URL on, and one method per atom. Each ordinary atom
 * method takes a result callback, its typed input parameters and an optional state object, runs
 * generated client-side checks and calls GetUrl with the atom name and an object of argument
 * values. The parameter list, the checks and the argument object all filter parameters the same
 * way, which keeps them in step.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text;

using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Generators.JSONClasses;

namespace MS.Services.DefinitionGenerators {
	[ConfigurationElementType(typeof(ASDLDefinitionGeneratorData))]
	public class ASDLDefinitionGenerator : BaseDefinitionGenerator {

		public ASDLDefinitionGenerator(DefinitionGeneratorData data) : base(data) {
		}

		public override void Write( IBriteZaContext context, NameValueCollection parameters, string configFileName) {
			base.Write( context, parameters, configFileName);
			using (JSONTextWriter writer = new JSONTextWriter( StreamWriter)) {
				GenerateASDL( ServiceProviderData, writer);
			}
		}

		internal static void GenerateASDL( ServiceProviderData service, JSONTextWriter writer) {
			// The domain gets a leading dot only when it is non-empty, so an empty domain puts the
			// port straight after the computer name; the URL always ends with a slash.
			string baseURL = String.Format("{0}://{1}{2}:{3}{4}/", service.Protocol, service.Computer, service.Domain.Length==0 ? "" : ("." + service.Domain), service.Port, service.Path);
			writer.WriteRaw("//To use this file in your Flex application, also include the zip file below;\r\n");
			writer.WriteRaw(String.Format("//{0}MS.zip;\r\n\r\n", baseURL));
			writer.WriteRaw("//Then you can declare a variable like one below, in your code.\r\n");
			writer.WriteRaw("//import MS.*;\r\n");
			writer.WriteRaw(String.Format("//public var proxy{0} : MS.Proxy_{0} = new MS.Proxy_{0}(progressManager);\r\n\r\n", service.Name));

			// Doubled braces are literal braces to String.Format, so only {0} is replaced, by the
			// service name.
			writer.WriteRaw(String.Format("package MS\r\n{{\r\n\tpublic class Proxy_{0} extends MSServiceBase\r\n\t{{\r\n", service.Name));

			if (!String.IsNullOrEmpty(service.Description)) {
				writer.WriteRaw("\r\n\t\t/* Service: ");
				writer.WriteRaw(service.Description);
				writer.WriteRaw(" */\r\n\r\n");
			}
			writer.WriteRaw(String.Format("\t\tpublic function Proxy_{0}(progressManager : ProgressManager) {{\r\n\t\t\tvar url : String = '{1}';\r\n\t\t\tvar serviceName : String = '{0}';\r\n\t\t\tsuper(url, serviceName, progressManager);\r\n\t\t}}\r\n\r\n", service.Name, baseURL));

			foreach (AtomData data in service.Atoms) {
				if (!String.IsNullOrEmpty(data.Description)) {
					writer.WriteRaw("\t\t/* Method: ");
					writer.WriteRaw(data.Description);
					writer.WriteRaw(" */\r\n");
				}
				// An atom named User becomes a fixed Login method and one named Exception produces
				// no method, though its description comment has already been written.
				if (data.Name == "User")
					ASDLUserMethod( baseURL, data, writer);
				else if (data.Name == "Exception")
					; // Sem tratamento
				else
					ASDLMethod( baseURL, data, writer);
			}
			writer.WriteRaw("\r\n\t}\r\n}\r\n");
			writer.Flush();
			writer.Close();
		}

		/// <summary>
		/// baseURL and data are not used, so the Login signature is the same for every service.
		/// </summary>
		private static void ASDLUserMethod( string baseURL, AtomData data, JSONTextWriter writer) {
			writer.WriteRaw( "\t\tpublic function Login(Name : String, Password : String) : void {\r\n");
			writer.WriteRaw( "\t\t\tsuper._Login(Name, Password);\r\n\t\t}\r\n\r\n");
		}

		private static void ASDLMethod( string baseURL, AtomData data, JSONTextWriter writer) {
			string atomName = data.Name;
			writer.WriteRaw( String.Format("\t\tpublic function {0}(asyncResult : Function", atomName));

			GetASDLParameterList(data.Parameters).ForEach( delegate( string parameterText) {
				writer.WriteRaw( ", " + parameterText);
			});

			writer.WriteRaw( ", asyncState : Object = null) : void {\r\n");

			writer.WriteRaw( GetASDLValidationCode( data.Parameters));

			string parameters = GetASDLAsyncCallParameters( data);
			writer.WriteRaw( String.Format("\t\t\tsuper.GetUrl(asyncResult, '{0}', {1}, asyncState);\r\n\t\t}}\r\n\r\n", atomName, parameters));
		}

		/// <summary>
		/// Only input parameters with no MapTo source are sent, the same filter
		/// GetASDLParameterList and GetASDLValidationCode use. Inputs a and b give {'a' : a, 'b' :
		/// b} spread over indented lines, and with no inputs the result is the literal null.
		/// </summary>
		private static string GetASDLAsyncCallParameters( AtomData data) {
			StringBuilder parameterText = new StringBuilder();
			bool first = true;
			for (int i=0; i<data.Parameters.Count; i++) {
				ParameterData parameterData = data.Parameters.Get(i);
				if (parameterData.Direction == ParameterDirection.Input && parameterData.MapTo.Type==ParameterMapToType.Empty) {
					if (!first) {
						parameterText.Append(',');
					}
					if (first) first = false;
					parameterText.AppendFormat("\r\n\t\t\t\t'{0}' : {0}", parameterData.Name);
				}
			}
			string result = parameterText.ToString();
			if (String.IsNullOrEmpty(result))
				result = "null";
			else
				result = "{" + result + "\r\n\t\t\t}";
			return result;
		}

		/// <summary>
		/// For each parameter that is sent, emits an early-return check that reports an error code
		/// and the name through asyncResult: NUL when a non-nullable value is null, SIZ when a
		/// String or Char is longer than the configured Size. A String parameter name with size 50
		/// gives if(name!=null&amp;&amp;name.length&gt;50){asyncResult( {'Errors':['SIZ name']});return;}.
		/// </summary>
		private static string GetASDLValidationCode( NamedElementCollection<ParameterData> parameters) {
			StringBuilder result = new StringBuilder();
			int count = parameters.Count;
			if (count>0) {
				for (int i = 0; i < count; i++) {
					ParameterData parameter = parameters.Get(i);
					if (parameter.Direction == ParameterDirection.Input && parameter.MapTo.Type==ParameterMapToType.Empty) {
						string pname = parameter.Name;
						if (!parameter.IsNullable)
							// Valida nulidade
							result.Append( String.Format("\r\n\t\t\tif({0}==null){{asyncResult({{'Errors':['NUL {0}']}});return;}}", pname));
						if (parameter.Type == ParameterTypeType.String || parameter.Type == ParameterTypeType.Char) {
							// Valida tamanho
							result.Append( String.Format("\r\n\t\t\tif({0}!=null&&{0}.length>{1}){{asyncResult( {{'Errors':['SIZ {0}']}});return;}}", pname, parameter.Size));
						}
						// Each configured validator is built through ValidatorFactory and may add
						// client code of its own; an empty result adds nothing.
						foreach (ValidatorData validator in parameter.Validators) {
							IValidator validatorInstance = ValidatorFactory.CreateValidator(parameter, validator.Name);
							string clientCode = validatorInstance.GetClientAsyncCode(parameter);
							if (!String.IsNullOrEmpty(clientCode)) {
								result.Append("\r\n\t\t\t");
								result.Append(clientCode);
							}
						}
					}
				}
			}
			string validationCode = result.ToString();
			// A trailing blank line separates the checks from the GetUrl call; with no checks,
			// nothing is added.
			return validationCode.Length > 0 ? validationCode + "\r\n\r\n" : "";
		}

		private static List<string> GetASDLParameterList( NamedElementCollection<ParameterData> parameters) {
			List<string> result = new List<string>();
			int count = parameters.Count;
			if (count > 0) {
				for (int i = 0; i < count; i++) {
					ParameterData parameter = parameters.Get( i);
					if (parameter.Direction == ParameterDirection.Input && parameter.MapTo.Type == ParameterMapToType.Empty)
						result.Add(parameter.Name + " : " + ToASType(parameter.Type));
				}
			}
			return result;
		}

		/// <summary>
		/// Byte maps to uint, the 16- and 32-bit integers to int, Int64 and the floating and
		/// decimal types to Number, and Char, TimeStamp and Binary to String; any other type
		/// becomes Object.
		/// </summary>
		private static string ToASType( ParameterTypeType type) {
			switch (type) {
				case ParameterTypeType.String: return "String";
				case ParameterTypeType.Byte: return "uint";
				case ParameterTypeType.Int16:
				case ParameterTypeType.Int32: return "int";
				case ParameterTypeType.Int64:
				case ParameterTypeType.Float:
				case ParameterTypeType.Double:
				case ParameterTypeType.Decimal: return "Number";
				case ParameterTypeType.DateTime: return "Date";
				case ParameterTypeType.Boolean: return "Boolean";
				case ParameterTypeType.Char:
				case ParameterTypeType.TimeStamp:
				case ParameterTypeType.Binary: return "String";
				default: return "Object";
			}
		}
	}
}
