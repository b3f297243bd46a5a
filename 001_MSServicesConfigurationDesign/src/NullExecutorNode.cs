using MS.Services.Configuration.Executors;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Represents a NullExecutor
	/// </summary>
	[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SelectedImageAttribute( typeof( NullExecutorNode ) )]
	[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ImageAttribute( typeof( NullExecutorNode ) )]
	class NullExecutorNode : ExecutorNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NullExecutorNode"/> class.
		/// </summary>
		public NullExecutorNode() : this( new NullExecutorData( Properties.Resources.DefaultNullExecutorName ) )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NullExecutorNode"/> class.
		/// </summary>
		public NullExecutorNode( NullExecutorData executorData )
			: base( executorData )
		{
		}

		/// <summary>
		/// Executor Data
		/// </summary>
		public override ExecutorData ExecutorData
		{
			// A new data object is built on each read from the node's current Name.
			get
			{
				return new NullExecutorData( Name );
			}
		}
	}
}
