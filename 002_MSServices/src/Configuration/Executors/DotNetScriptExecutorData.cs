/*
 * Configuration element holding the code, language and references for a script executor, each
 * required in configuration. The named constructor ties the element to DotNetScriptExecutor, and
 * the Assembler attribute names the class that builds the executor from it.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace MS.Services.Configuration.Executors {

	[Assembler(typeof(DotNetScriptExecutorAssembler))]
	public class DotNetScriptExecutorData : ExecutorData, IDotNetCodeData {

		/// <summary>
		/// These names are the keys for both the ConfigurationProperty attributes and the base
		/// indexer, so each pair must stay identical.
		/// </summary>
		private const string codeProperty = "code";
		private const string languageProperty = "language";
		private const string referencesProperty = "references";

		/// <summary>
		/// The parameterless constructor lets the configuration system create the element while
		/// reading configuration.
		/// </summary>
		public DotNetScriptExecutorData() {
		}

		public DotNetScriptExecutorData( string name)
			: base( name, typeof(MS.Services.Executors.DotNetScriptExecutor)) {
		}

		[ConfigurationProperty( codeProperty, IsRequired=true)]
		public string Code {
			get { return (string)base[codeProperty]; }
			set { base[codeProperty] = value; }
		}

		[ConfigurationProperty( languageProperty, IsRequired = true)]
		public LanguageEnum Language {
			get { return (LanguageEnum)base[languageProperty]; }
			set { base[languageProperty] = value; }
		}

		[ConfigurationProperty( referencesProperty, IsRequired = true)]
		public string References {
			get { return (string)base[referencesProperty]; }
			set { base[referencesProperty] = value; }
		}
	}
}
