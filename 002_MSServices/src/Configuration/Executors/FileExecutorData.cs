/*
 * Configuration element for a file executor with three required attributes, which are read from
 * and written to the base element's property bag. Its Assembler attribute routes object building
 * to FileExecutorAssembler, which passes the whole element to the FileExecutor constructor.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Executors; 

namespace MS.Services.Configuration.Executors
{
	[Assembler(typeof(FileExecutorAssembler))]
	public class FileExecutorData : ExecutorData
	{
		private const string fileNameProperty = "fileName"; 
		private const string writeRawProperty = "writeRaw"; 
		private const string cacheFileProperty = "cacheFile"; 

		/// <summary>
		/// A parameterless constructor lets the configuration system create the element while it
		/// reads a file.
		/// </summary>
		public FileExecutorData()
		{
		}

		/// <summary>
		/// The named constructor records FileExecutor as the type to build.
		/// </summary>
		public FileExecutorData(string name) 
			: base(name, typeof(FileExecutor)) 
		{
		}

		[ConfigurationProperty(fileNameProperty, IsRequired=true)]
		public string FileName
		{
			get { return (string)this[fileNameProperty]; }
			set { this[fileNameProperty] = value; }
		}

		[ConfigurationProperty(writeRawProperty, IsRequired=true)]
		public bool WriteRaw
		{
			get { return (bool)this[writeRawProperty]; }
			set { this[writeRawProperty] = value; }
		}

		[ConfigurationProperty(cacheFileProperty, IsRequired=true)]
		public bool CacheFile
		{
			get { return (bool)this[cacheFileProperty]; }
			set { this[cacheFileProperty] = value; }
		}
	}
}
