/*
 * Bundles the collections available to a request: parameter, environment and persistent name/value
 * collections, an execution hashtable and a credential dictionary. Custom serialization writes
 * only the three NameValueCollections, each as two parallel string arrays. Restoring them is
 * deferred: the serialization constructor only keeps the SerializationInfo, and OnDeserialization
 * rebuilds the collections later. The execution and credential collections are not written and are
 * not restored.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace MS.Services{

	[Serializable]
	public class ContextParameters: IParameters, ISerializable, IDeserializationCallback{

				
		private NameValueCollection parameterCollection;

		private NameValueCollection environmentCollection;

		private NameValueCollection persistentCollection;

		private Hashtable executionCollection;

		private StringDictionary credentialCollection;

		private SerializationInfo serializationInfo;



		/// <summary>
		/// Leaves every collection null.
		/// </summary>
		public ContextParameters()
		{}

		/// <summary>
		/// The three name/value collections are held by reference. The execution and credential
		/// collections always start empty.
		/// </summary>
		public ContextParameters(NameValueCollection parameterCollection, NameValueCollection environmentCollection, NameValueCollection persistentCollection)
		{
			this.parameterCollection = parameterCollection;
			this.environmentCollection = environmentCollection;
			this.persistentCollection = persistentCollection;
			this.executionCollection = new Hashtable();
			this.credentialCollection = new StringDictionary();
		}

		public NameValueCollection ParameterCollection
		{
			get {return parameterCollection;}
		}

		public NameValueCollection EnvironmentCollection
		{
			get {return environmentCollection;}
		}
		public NameValueCollection PersistentCollection
		{
			get {return persistentCollection;}
		}
		public StringDictionary CredentialCollection
		{
			get{ return credentialCollection;}
		}
		
		public Hashtable ExecutionCollection
		{
			get {return executionCollection;}
		}

		/// <summary>
		/// Only stores info. The rebuild waits for OnDeserialization, when the whole object graph
		/// has been deserialized.
		/// </summary>
		public ContextParameters(SerializationInfo info, StreamingContext context) { 

			serializationInfo = info; 
		} 


		public  void OnDeserialization(object sender) { 
			// Throws when no stored info is present. This happens if the object was not created by
			// the serialization constructor, or if this method is called a second time, because
			// the info is cleared below.
			if(serializationInfo == null) { 
				throw new SerializationException(); 
			} 
			SerializationInfo info = serializationInfo; 
			serializationInfo = null; 

			parameterCollection = GetInfo(info, "ParameterCollection"); 
			environmentCollection = GetInfo(info, "EnvironmentCollection"); 
			persistentCollection = GetInfo(info, "PersistentCollection"); 
 
		} 

		/// <summary>
		/// Reads "&lt;name&gt;Keys" and "&lt;name&gt;Values" and pairs keys[i] with values[i]. An
		/// empty pair of arrays yields an empty collection.
		/// </summary>
		private NameValueCollection GetInfo(SerializationInfo info, string collName) { 
			string[] keys   = (string[]) info.GetValue (collName + "Keys",   typeof(string[])); 
			string[] values = (string[]) info.GetValue (collName + "Values", typeof(string[])); 
			if(keys == null || values == null) 
				throw new SerializationException(); 
 
			int num = keys.Length; 
			NameValueCollection coll = new NameValueCollection(num); 
			for(int i=0; i < num; i++) 
				coll.Add(keys[i], values[i]); 
			return coll; 
		}

		// Serialize members 
		public void GetObjectData(SerializationInfo info, StreamingContext context) {

			AddInfo(info, parameterCollection, "ParameterCollection"); 
			AddInfo(info, environmentCollection, "EnvironmentCollection"); 
			AddInfo(info, persistentCollection, "PersistentCollection"); 

		} 
 


		/// <summary>
		/// A key with several values is written as the single comma-joined string that coll[i]
		/// returns. For example, key "a" with values "1" and "2" is saved as "1,2" and comes back
		/// as one value.
		/// </summary>
		private static void AddInfo(SerializationInfo info, NameValueCollection coll, string collName) { 
			string[] keys = coll.AllKeys; 
			int num = keys.Length; 
			string[] values = new String[num]; 
			for(int i=0; i < num; i++) 
				values[i] = coll[i]; 
			info.AddValue(collName + "Keys", keys, typeof(string[])); 
			info.AddValue(collName + "Values", values, typeof(string[])); 
		} 
	}
}
