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
			// This always returns new data with the default name, so a renamed node or the
			// passed-in data is not carried into the saved configuration.
			get
			{
				return new NullExecutorData( Properties.Resources.DefaultNullExecutorName );
			}
		}
	}
}
