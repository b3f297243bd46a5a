/*
 * Design-time node for a message-queue executor: it holds queue names, priority, timeout,
 * journaling, recoverability and acknowledgement flags, and copies them into an MSMQExecutorData
 * named after the node. The loading constructor fills the fields through the property setters,
 * which only store values, and the default constructor then overwrites several of them with fixed
 * defaults.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

using System.Messaging;

using MS.Services.Configuration.Executors;

namespace MS.Services.Configuration.Design
{
	[ImageAttribute(typeof(MSMQExecutorNode))]
  [SelectedImageAttribute(typeof(MSMQExecutorNode))]
	internal class MSMQExecutorNode : ExecutorNode
	{
		private string formatName;
		private string administrationQueue;
		private string responseQueue;
		private MessagePriority priority;
		/// <summary>
		/// Stored and copied as given; no range is enforced here, so any int, negative included,
		/// passes through to the data.
		/// </summary>
		private int timeout;
		private bool recoverable;
		private bool useJournaling;
		private AcknowledgeTypes acknowledgeTypes;

		/// <summary>
		/// Runs after the chained constructor, so a new node gets Normal priority, a timeout of 0,
		/// recoverable and journaling off and no acknowledgements, while the queue names keep
		/// whatever the fresh MSMQExecutorData held.
		/// </summary>
		public MSMQExecutorNode()
			: this(new MSMQExecutorData(Properties.Resources.DefaultMSMQExecutorName))
		{
			this.priority = MessagePriority.Normal;
			this.timeout = 0;
			this.recoverable = false;
			this.useJournaling = false;
			this.acknowledgeTypes = AcknowledgeTypes.None;
		}

		public MSMQExecutorNode(MSMQExecutorData data)
			: base(data)
		{
			// Assigns through the properties rather than the fields; since each setter only stores
			// its value, the effect equals direct field writes.
			this.AcknowledgeTypes = data.AcknowledgeTypes;
			this.AdministrationQueue = data.AdministrationQueue;
			this.FormatName = data.FormatName;
			this.Priority = data.Priority;
			this.Recoverable = data.Recoverable;
			this.ResponseQueue = data.ResponseQueue;
			this.Timeout = data.Timeout;
			this.UseJournaling = data.UseJournaling;
		}

		/// <summary>
		/// Gets or sets the value of the format name.
		/// </summary>
		[SRDescription("MSMQExecutorFormatNameDescription", typeof(Properties.Resources))]
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		public string FormatName
		{
			get { return this.formatName; }
			set { this.formatName = value; }
		} 

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("MSMQExecutorAdministrationQueueNameDescription", typeof(Properties.Resources))]
		public string AdministrationQueue
		{
			get { return this.administrationQueue; }
			set { this.administrationQueue = value; }
		}

		[SRDescription("MSMQExecutorResponseQueueNameDescription", typeof(Properties.Resources))]
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		public string ResponseQueue
		{
			get { return this.responseQueue; }
			set { this.responseQueue = value; }
		}

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("MSMQExecutorPriorityDescription", typeof(Properties.Resources))]
		public MessagePriority Priority
		{
			get { return this.priority; }
			set { this.priority = value; }
		}

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("MSMQExecutorTimeoutDescription", typeof(Properties.Resources))]
		public int Timeout
		{
			get { return this.timeout; }
			set { this.timeout = value; }
		}

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("MSMQExecutorRecoverableDescription", typeof(Properties.Resources))]
		public bool Recoverable
		{
			get { return this.recoverable; }
			set { this.recoverable = value; }
		}

		[SRDescription("MSMQExecutorUseJournalingDescription", typeof(Properties.Resources))]
		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		public bool UseJournaling
		{
			get { return this.useJournaling; }
			set { this.useJournaling = value; }
		}

		/// <summary>
		/// AcknowledgeTypes is a flags enumeration, so the multi-select editor lets several
		/// acknowledgement kinds combine in one value; new nodes start at None.
		/// </summary>
		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[System.ComponentModel.Editor(typeof(MultipleSelectEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ReferenceTypeAttribute(typeof(AcknowledgeTypes))]
		[SRDescription("MSMQExecutorAcknowledgementTypesDescription", typeof(Properties.Resources))]
		public AcknowledgeTypes AcknowledgeTypes
		{
			get { return this.acknowledgeTypes; }
			set	{	this.acknowledgeTypes = value; }
		}

		/// <summary>
		/// Gets the <see cref="MSMQExecutorData"/> that represents this node.
		/// </summary>
		public override ExecutorData ExecutorData
		{
			get 
			{
				// A new data object is built on each read, so changing it afterwards leaves the
				// node unchanged; the node's Name becomes the data's name.
				return new MSMQExecutorData(this.Name)
				{
					AcknowledgeTypes = this.AcknowledgeTypes,
					AdministrationQueue = this.AdministrationQueue,
					FormatName = this.FormatName,
					Priority = this.Priority,
					Recoverable = this.Recoverable,
					ResponseQueue = this.ResponseQueue,
					Timeout = this.Timeout,
					UseJournaling = this.UseJournaling
				}; 
			}
		}
	}
}
