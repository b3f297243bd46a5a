/*
 * Design-time node for a file executor that holds a file name and two flags and turns them into a
 * FileExecutorData named after the node.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design; 

using MS.Services.Configuration.Executors;

namespace MS.Services.Configuration.Design
{
  [ImageAttribute(typeof(FileExecutorNode))]
  [SelectedImageAttribute(typeof(FileExecutorNode))]
	internal class FileExecutorNode : ExecutorNode
	{
		private string fileName;
		private bool writeRaw;
		private bool cacheFile;

		/// <summary>
		/// These assignments run after the chained constructor, so a new node starts with no file
		/// name, raw writing on and caching off, whatever the default data held.
		/// </summary>
		public FileExecutorNode()
			: this(new FileExecutorData(Properties.Resources.DefaultFileExecutorName))
		{
			this.cacheFile = false;
			this.writeRaw = true;
			this.fileName = string.Empty;
		}

		public FileExecutorNode(FileExecutorData data)
			: base(data)
		{
			this.cacheFile = data.CacheFile;
			this.writeRaw = data.WriteRaw;
			this.fileName = data.FileName;
		}

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("FileExecutorFileNameDescription", typeof(Properties.Resources))]
		public string FileName
		{
			get { return this.fileName; }
			set	{ this.fileName = value; }
		}

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("FileExecutorWriteRawDescription", typeof(Properties.Resources))]
		public bool WriteRaw
		{
			get { return this.writeRaw; }
			set	{ this.writeRaw = value; }
		}

		[SRDescription("FileExecutorCacheFileDescription", typeof(Properties.Resources))]
		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		public bool CacheFile
		{
			get { return this.cacheFile; }
			set	{ this.cacheFile = value; }
		}

		/// <summary>
		/// Gets the <see cref="FileExecutorData"/> that represents this node.
		/// </summary>
		public override ExecutorData ExecutorData
		{
			get 
			{ 
				// Builds a new object from the current fields on each read, so edits to the
				// returned data do not reach the node.
				return new FileExecutorData(this.Name)
				{
					CacheFile = this.cacheFile,
					FileName = this.fileName, 
					WriteRaw = this.writeRaw
				}; 
			}
		}
	}
}
