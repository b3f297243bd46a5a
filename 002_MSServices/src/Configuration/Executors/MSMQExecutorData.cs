/*
 * Configuration element describing how an MSMQ executor sends messages. It covers the format name,
 * the administration and response queues, priority, timeout, recoverability, journaling and
 * acknowledgement types, and all of these are required attributes. Values live in the base
 * element's property bag under the constants below, so each attribute name and its key must stay
 * in step. The Assembler attribute sends object building to MSMQExecutorAssembler, and Clone
 * produces a new element carrying the same values.
 */
using System;
using System.Configuration;
using System.Messaging;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Executors; 

namespace MS.Services.Configuration.Executors
{
	[Assembler(typeof(MSMQExecutorAssembler))]
	public class MSMQExecutorData : ExecutorData, ICloneable
	{
		/// <summary>
		/// These names serve both as the ConfigurationProperty attribute names and as property-bag
		/// keys, so renaming one changes the configuration schema that existing files must match.
		/// </summary>
		private const string formatNameProperty = "formatName"; 
		private const string administrationQueueProperty = "administrationQueue"; 
		private const string responseQueueProperty = "responseQueue"; 
		private const string priorityProperty = "priority"; 
		private const string timeoutProperty = "timeout"; 
		private const string recoverableProperty = "recoverable"; 
		private const string useJournalingProperty = "useJournaling"; 
		private const string acknowledgeTypesProperty = "acknowledgeTypes"; 

		public MSMQExecutorData()
		{
		}

		public MSMQExecutorData(string name) 
			: base(name, typeof(MSMQExecutor)) 
		{
		}

		[ConfigurationProperty(formatNameProperty, IsRequired=true)]
		public string FormatName
		{
			get { return (string)this[formatNameProperty];}
			set { this[formatNameProperty] = value; }
		}

		[ConfigurationProperty(administrationQueueProperty, IsRequired=true)]
		public string AdministrationQueue
		{
			get { return (string)this[administrationQueueProperty]; }
			set { this[administrationQueueProperty] = value; }
		}

		[ConfigurationProperty(responseQueueProperty, IsRequired=true)]
		public string ResponseQueue
		{
			get { return (string)this[responseQueueProperty]; }
			set { this[responseQueueProperty] = value; }
		}

		[ConfigurationProperty(priorityProperty, IsRequired=true)]
		public MessagePriority Priority
		{
			get { return (MessagePriority)this[priorityProperty]; }
			set { this[priorityProperty] = value; }
		}

		[ConfigurationProperty(timeoutProperty, IsRequired=true)]
		public int Timeout
		{
			get { return (int)this[timeoutProperty]; }
			set { this[timeoutProperty] = value; }
		}

		[ConfigurationProperty(recoverableProperty, IsRequired=true)]
		public bool Recoverable
		{
			get { return (bool)this[recoverableProperty]; }
			set { this[recoverableProperty] = value; }
		}

		[ConfigurationProperty(useJournalingProperty, IsRequired=true)]
		public bool UseJournaling
		{
			get { return (bool)this[useJournalingProperty]; }
			set { this[useJournalingProperty] = value; }
		}

		/// <summary>
		/// AcknowledgeTypes is a flags enumeration from System.Messaging, so one value can combine
		/// several acknowledgement kinds.
		/// </summary>
		[ConfigurationProperty(acknowledgeTypesProperty, IsRequired=true)]
		public AcknowledgeTypes AcknowledgeTypes
		{
			get { return (AcknowledgeTypes)this[acknowledgeTypesProperty]; }
			set { this[acknowledgeTypesProperty] = value; }
		}

		#region IClonable Members	
		/// <summary>
		/// Builds the copy through the named constructor, which sets its type to MSMQExecutor, then
		/// copies the eight queue attributes in the object initializer. An attribute added to this
		/// class must also be added here, or the copy will not carry its value.
		/// </summary>
		public object Clone()
		{	
			MSMQExecutorData clone = 
				new MSMQExecutorData(this.Name)
				{
					FormatName = this.FormatName, 
					AcknowledgeTypes = this.AcknowledgeTypes, 
					Priority = this.Priority, 
					Recoverable = this.Recoverable, 
					Timeout = this.Timeout, 
					UseJournaling = this.UseJournaling, 
					ResponseQueue = this.ResponseQueue,
					AdministrationQueue = this.AdministrationQueue,
				};

			return clone;
		}
		#endregion
	}
}
