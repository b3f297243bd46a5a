/*
 * Writes an HTML help page for a service provider, or for one of its atoms when the request names
 * one. Write builds a URL template whose {0} slot takes a definition-language name. GenerateHelp
 * adds the page frame and fills the body from either the atom help or the service help. Both kinds
 * of help use GetAtomDefinition to render a method-like signature from the atom's parameters.
 * Links on the page point back through the same template, using "HELP" to reach further help pages
 * or a generator name to reach that definition.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Principal;
using System.Collections.Specialized;
using MS.Services;
using MS.Services.Properties;
using MS.Services.Configuration;
using MS.Services.Configuration.Executors;

namespace MS.Services.DefinitionGenerators
{
	[Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ConfigurationElementType(typeof(HELPDefinitionGeneratorData))]
	public class HELPDefinitionGenerator : BaseDefinitionGenerator
	{
		public HELPDefinitionGenerator(DefinitionGeneratorData data): base(data)
		{
		}

		public override  void Write(IBriteZaContext context, NameValueCollection parameters, string configFileName)
		{
			base.Write(context, parameters, configFileName);
			string atomName = parameters[Resources.RequestParameterHelpAtom];
			// A missing or empty atom name leaves atom null, which selects the service-level page.
			AtomData atom = string.IsNullOrEmpty(atomName) ? null : ServiceProviderData.Atoms.Get(atomName);
			// GenerateHelp already closes the writer, so the using block only disposes an
			// already-closed writer.
			using(StreamWriter sw = StreamWriter)
			{
				// With no page name and a service named Svc, the template is
				// "Svc.<ext>?<lang>={0}". With a page name P, it is
				// "P?<request>=Svc.<ext>&<lang>={0}". Here <ext>, <request> and <lang> stand for
				// the resource strings.
				string helpUrl = (string.IsNullOrEmpty(context.PageName) 
					? ServiceProviderData.Name + "." + Resources.DefinitionLanguageExtension + "?" 
					: context.PageName + "?" + Resources.RequestParameterRequest + "=" + ServiceProviderData.Name + "." + Resources.DefinitionLanguageExtension + "&") 
					+ Resources.RequestParameterDefinitionLanguage +"={0}";
				GenerateHelp(ServiceProviderData, atom, sw, helpUrl);
			}
		}

		public static void GenerateHelp(ServiceProviderData service, AtomData atom, TextWriter writer, string helpUrl) 
		{
			
			StringBuilder sb = new StringBuilder();
			string title = "Help for: " + service.Name + (atom!= null ? "." + atom.Name : string.Empty); 
			sb.Append("<html><head><title>");
			sb.Append(title);
			sb.Append(
				"</title><style> \r\n" +
				"a:link {color : #008000; text-decoration : none} \r\n" +
				"a:active {color : #008000; text-decoration : none}\r\n" +
				"a:visited {color : #008000; text-decoration : none}\r\n" +
				"a:hover {text-decoration : underline}\r\nblockquote {margin-top:0px;margin-left:0px;margin-right:0px;margin-bottom:0px;padding-top:0px;padding-left:20px;padding-right:0px;padding-bottom:0px;}\r\n</style>" +
				"</head><body style='FONT-FAMILY:tahoma,sans-serif;MARGIN:0px'>\r\n" +
				"<h1 style='background:#336699;color:white;font-face:bold;padding:10px;margin:0;border-bottom: 10 solid #4791C5'>"
			);
			sb.Append(title);
			sb.Append("</h1>" + 
				"<div style='border-left:40 solid #A0C6E5;color:red;padding:10px;height: 75%'>");
			sb.Append(
				atom != null 
					? GetHelp4Atom(service, atom, helpUrl) 
					: GetHelp4Service(service, helpUrl));
			
			sb.Append("</div></body></html>");
			writer.Write(sb.ToString());
			writer.Flush();
			// The writer passed in is closed here, so callers cannot write to it after this call.
			writer.Close();
		}

		private static string GetHelp4Atom(ServiceProviderData service, AtomData atom, string helpUrl)
		{
			StringBuilder sb = new StringBuilder();
			// Filling {0} with "HELP" links back to the service-level help page.
			string serviceLink =  "<a href=\"" + string.Format(helpUrl, "HELP") + "\">Go To <b>" + service.Name + "</b> help</a>";
			sb.Append(serviceLink);
			sb.Append("<br><br><big><big>" );
			sb.Append(service.Name);
			sb.Append(".<b>");
			sb.Append(atom.Name);
			sb.Append("</b></big></big><br><br>" +
				"<font color=\"black\" size=\"2\"><hr>" 
			);
			sb.Append(GetAtomDefinition(atom));
			sb.Append("<hr></font><br><br>" + 
				"<Blockquote>");
			if(!string.IsNullOrEmpty(atom.Description))
			{
				sb.Append("<b>Description:</b> <font color=\"black\">");
				sb.Append(atom.Description);
				sb.Append("</font><br><br>");
			}
			sb.Append("<small><font color=\"black\"><b>Oneway:</b> ");
			sb.Append(atom.OneWay.ToString());
			sb.Append("<br>");
			sb.Append("<b>RequiresAuthentication:</b> ");
			sb.Append(atom.RequiresAuthentication.ToString());
			sb.Append("<br>");
			sb.Append("<b>Supported file formats:</b> ");
			// Despite its name, first becomes true after the first name is written. This puts a
			// comma before every name except the first, so generators A and B produce "A, B".
			bool first = false;
			foreach(GeneratorData generatorData in atom.Generators)
			{
				if(first)
					sb.Append(", ");
				sb.Append(generatorData.Name);
				first = true;
			}
			sb.Append("<br></font></small>");

			sb.Append("<small><font color=\"black\"><b>Caching options:</b><br> ");
			if(atom.CachingData.IsEmpty())
				sb.Append("<blockquote>NONE. Every request to the atom is executed again and again.</blockquote><br>");
			else
			{
				sb.Append("<blockquote>");
				if(atom.CachingData.GeneratorsList.Length > 0)sb.AppendFormat("Content cached for is {0} extensions.<br>", atom.CachingData.GeneratorsList);
				else sb.Append("Content cached for every extensions.<br>");
				// This check and the ones below treat zero or negative values as not defined.
				if(atom.CachingData.Expiration > 0)sb.AppendFormat("Absolute expiration in every {0} minutes.<br>", atom.CachingData.Expiration);
				else sb.Append("No absolute expiration is defined.<br>");
				if(atom.CachingData.SlidingExpiration> 0)sb.AppendFormat("Sliding Expiration in every {0} minutes.<br>", atom.CachingData.SlidingExpiration);
				else sb.Append("No sliding expiration is defined.<br>");
				if(atom.CachingData.VaryByParametersList.Length > 0)sb.AppendFormat("Varied parameters: {0}<br>", atom.CachingData.VaryByParametersList);
				else sb.Append("No varying parameters defined.<br>");
				if(atom.CachingData.ClientExpiration > 0)sb.AppendFormat("Absolute expiration on client (Client caching) is {0} minutes.<br>", atom.CachingData.ClientExpiration);
				else sb.Append("No Client Caching is defined.<br>");
				sb.Append("</blockquote>");
			}
			sb.Append("<br></font></small>");
			sb.Append("<br><b>Parameters:</b><br><small><font color=\"black\">");
			foreach(ParameterData p in atom.Parameters)
			{
				// Parameters mapped to a static value are left out of the listing completely.
				// Unmapped parameters and those with other mappings are listed.
				if(p.MapTo == null || p.MapTo.Type != ParameterMapToType.StaticValue)
				{
					sb.Append("<hr><b>Name: ");
					sb.Append(p.Name);
					sb.Append("</b><br>");
					if(!string.IsNullOrEmpty(p.Description))
					{
						sb.Append("<b>Description: ");
						sb.Append(p.Description);
						sb.Append("</b><br>");
					}
					sb.Append("<b>Type:</b> ");
					sb.Append(p.Type.ToString());
					sb.Append("<br>");
					sb.Append("<b>Default value:</b> ");
					sb.Append(p.Default);
					sb.Append("<br>");
					sb.Append("<b>Direction:</b> ");
					sb.Append(p.Direction.ToString());
					sb.Append("<br>");
					sb.Append("<b>Nullable:</b> ");
					sb.Append(p.IsNullable.ToString());
					sb.Append("<br>");
					sb.Append("<b>Size:</b> ");
					sb.Append(p.Size.ToString());
					sb.Append("<br>");
					sb.Append("<b>Precision:</b> ");
					sb.Append(p.Precision.ToString());
					sb.Append("<br>");
					// The mapping note appears only for real sources: mappings that are neither
					// Empty nor StaticValue.
					if(p.MapTo != null && p.MapTo.Type != ParameterMapToType.Empty && p.MapTo.Type != ParameterMapToType.StaticValue)
					{
						sb.Append("<b>This parameter Maps to:</b> ");
						sb.Append(p.MapToString);
						sb.Append("<br><small>This means you don't have to pass this parameter. It is consumed from its source.</small><br>");
					}

					sb.Append("<Blockquote>");
					if(p.Validators.Count > 0)
					{
						// The black font is closed before the heading and reopened after it, so
						// the heading keeps the outer red color.
						sb.Append("</font><big><b>Validations</b></big><font color=\"black\"><br>");
						foreach(ValidatorData v in p.Validators)
						{
							// A validator is created for each configured entry, and only non-empty
							// help HTML is added.
							IValidator  validator = ValidatorFactory.CreateValidator(p, v.Name);
							string html = validator.GetHelpHTML();
							if(!string.IsNullOrEmpty(html))
								sb.Append(html);
						}
					}
					else 
					{
						sb.Append("<b>This parameter does not have any validation.</b> Although it is validated against its type, size, nullability etc.<br>");
					}
					sb.Append("</Blockquote>");
				}
			}
			sb.Append("</font></small></Blockquote>");

			sb.Append("<Blockquote><br>");
			sb.Append(serviceLink);
			sb.Append("</Blockquote>");

			return sb.ToString();
		}
		
		/// <summary>
		/// Splits the parameters into three kinds. Unmapped parameters (MapTo null or Empty) form
		/// the signature, grouped by direction. Parameters with other non-static mappings are
		/// listed separately as source -&gt; type name. Static-value parameters are skipped.
		/// </summary>
		private static string GetAtomDefinition(AtomData atom)
		{
			string outString = "";
			string inString = "";
			string returnString = "";
			string mapString = "";
			foreach(ParameterData p in atom.Parameters)
			{
				if(p.MapTo == null || p.MapTo.Type == ParameterMapToType.Empty)
				{
					string itemDef = "<i>" + p.Type + "</i> <b>" + p.Name + "</b>";
					// Square brackets mark a parameter as nullable.
					if(p.IsNullable)
						itemDef = "[" + itemDef + "]";

					switch (p.Direction)
					{
						case ParameterDirection.Input :
							// Every entry gets a leading ", ", which Substring(2) removes later.
							// For example, Int a and nullable String b become "<i>Int</i>
							// <b>a</b>, [<i>String</i> <b>b</b>]".
							inString = inString + ", " + itemDef;
							
							break;

						case ParameterDirection.InputOutput :
							inString = inString + ", <u>ref</u> " + itemDef;
							
							break;

						case ParameterDirection.Output :
							inString = inString + ", <u>out</u> " + itemDef;
							
							break;

						case ParameterDirection.Return :
							// Return types are appended with no separator, so two Return
							// parameters run together.
							outString +=  p.Type.ToString();
							
							break;
					}
				}
				else if(p.MapTo.Type != ParameterMapToType.StaticValue)
				{
					mapString += ", " + p.MapToString + " -&gt; <i>" + p.Type + "</i> <b>" + p.Name + "</b>";
				}
			}
			
			string definition;
			// With no Return parameter, the return part reads "void/Dataset? ".
			if (outString.Length  > 0)
				definition = outString + "/Dataset? ";
			else
				definition = "void/Dataset? ";
			// With no input entries, inString is empty and the signature ends in "();".
			definition += "<b><big>" + atom.Name + "</big></b>(" + (inString.Length > 2 ?   inString.Substring(2) : "")+ ");";
			if(mapString.Length > 0)
				definition += "<br><b>&nbsp;&nbsp;&nbsp;Mapped parameters:</b> " + mapString.Substring(2);
			return definition;
		}

		/// <summary>
		/// Lists each definition generator, linked through the template filled with its name. It
		/// then lists each atom's signature, linked to the "HELP" URL with the atom parameter
		/// added.
		/// </summary>
		private static string GetHelp4Service(ServiceProviderData service, string helpUrl){
			StringBuilder sb = new StringBuilder();
			sb.Append(
				"<Blockquote><b>Description:</b> ");
			sb.Append(service.Description);
			sb.Append("<br/><br/><b>Supported Software Language or Definition Languages:</b><br><Blockquote><small>");
			foreach(DefinitionGeneratorData d in service.DefinitionGenerators)
			{
				sb.Append("<b><a href=\"");
				sb.Append(string.Format(helpUrl, d.Name));
				sb.Append("\">");
				sb.Append(d.Name);
				sb.Append("</a></b><font color=\"#000000\">: ");
				sb.Append(d.Description);
				sb.Append(" (");
				sb.Append(d.MimeType);
				sb.Append(")");
				sb.Append("</font><br>");
			}
			sb.Append("</small></Blockquote>");
			sb.Append(
				"<br/><b>Atoms (Methods):</b><br><Blockquote><small>");
			foreach(AtomData a in service.Atoms)
			{
				sb.Append("<a href=\"");
				sb.Append(string.Format(helpUrl, "HELP"));
				// The filled template already ends in "<lang>=HELP", so the atom parameter is
				// joined with "&".
				sb.Append("&" + Resources.RequestParameterHelpAtom + "=");
				sb.Append(a.Name);
				sb.Append("\">");
				
				sb.Append(GetAtomDefinition(a));
				
				sb.Append("</a><br>");
			}
			sb.Append("</small></Blockquote>");
			sb.Append("</Blockquote>");

			
			return sb.ToString();
		}
	}
}
