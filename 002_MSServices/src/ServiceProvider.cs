/*
 * Runs one request against a configured service and atom: positional XML-RPC values are mapped to
 * named parameters, the caller is authorized, execution parameters are gathered, validated and
 * checked by shields, and then a generator and executor produce the output. The Service and Atom
 * setters must be called before Execute, WriteTicket or WriteException, because the private steps
 * all read the selected service and atom and the current context and generator from shared fields.
 * Atoms with caching configured have their output captured in a memory stream and stored in the
 * Enterprise Library cache, keyed by service, atom, extension and chosen parameter values. One-way
 * atoms, and all logging, are handed to AsyncHelper, which runs a delegate on a thread-pool thread
 * and drops any exception it raises.
 */
using System;
using System.IO;
using System.Text;
using System.Web.Security;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Timers;

using MS.Services;
using MS.Services.Configuration;
using MS.Services.Configuration.Shields;
using Microsoft.JScript;


using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.ExtraInformation;


namespace MS.Services
{
	/// <summary>
	/// Queues a delegate call on the thread pool without waiting for it or reporting its result or
	/// failure.
	/// </summary>
	internal class AsyncHelper
	{
		/// <summary>
		/// WaitCallback takes a single state object, so the delegate and its arguments travel
		/// together in this holder.
		/// </summary>
		private class TargetInfo
		{
			internal readonly Delegate Target;
			internal readonly object[] Args;
			internal TargetInfo(Delegate d, object[] args)
			{
				Target = d;
				Args = args;
			}
		}

		public static void FireAndForget(Delegate d, params object[] args)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(dynamicInvokeShim, new TargetInfo(d, args));
		}

		/// <summary>
		/// One WaitCallback instance is built once and reused for every queued call.
		/// </summary>
		private static System.Threading.WaitCallback dynamicInvokeShim = new System.Threading.WaitCallback(DynamicInvokeShim);
		private static void DynamicInvokeShim(object o)
		{
			try
			{
				TargetInfo targetInfo = (TargetInfo)o;
				// DynamicInvoke wraps any exception from the target in a
				// TargetInvocationException, and the catch below discards it either way.
				targetInfo.Target.DynamicInvoke(targetInfo.Args);
			}
			catch
			{
				// Ignore exceptions on background thread.
			}
		}
	}

	/// <summary>
	/// Tells the Enterprise Library object builder to create this provider through
	/// BriteZaCustomFactory.
	/// </summary>
	[CustomFactory(typeof(BriteZaCustomFactory))]
	public class ServiceProvider : IMSServiceProvider
	{
		/// <summary>
		/// The service and atom stay null until the Service and Atom setters run; context and
		/// generator are replaced by each public operation.
		/// </summary>
		BriteZaSettings settings;
		ServiceProviderData service;
		AtomData atom;
		IBriteZaContext context;
		IExecutor executor;
		IGenerator generator;
		ICacheManager cacheManager;

		/// <summary>
		/// If the named cache cannot be obtained, the exception is discarded and cacheManager stays
		/// null.
		/// </summary>
		public ServiceProvider(BriteZaSettings settings)
		{
			this.settings = settings;
			try
			{
				this.cacheManager = CacheFactory.GetCacheManager(settings.CacheName);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// These service-level getters throw ServiceNotFoundException with an empty name when no
		/// service has been selected yet.
		/// </summary>
		public string CredentialInfoProvider
		{
			get
			{
				if (service == null)
					throw new ServiceNotFoundException("", null);

				return service.CredentialInfoProvider;
			}
		}
		public string CredentialInfoProviderDatabase
		{
			get
			{
				if (service == null)
					throw new ServiceNotFoundException("", null);

				return service.CredentialInfoProviderDatabase;
			}
		}
		public string DefaultServiceName
		{
			get
			{
				return settings.DefaultServiceName;
			}
		}
        public string CacheManagerName
        {
            get
            {
                return settings.CacheName;
            }
        }
        public string SymmetricEncryptionName
        {
            get
            {
                return settings.SymmetricEncryptionName;
            }
        }
        public bool EnableCompression
        {
            get
            {
                return settings.EnableCompression;
            }
        }
		public string TargetNamespace
		{
			get
			{
				if (service == null)
					throw new ServiceNotFoundException("", null);

				return service.TargetNamespace;
			}
		}
		public bool UseBasicAuthentication
		{
			get
			{
				if (service == null)
					throw new ServiceNotFoundException("", null);

				return service.UseBasicAuthentication;
			}
		}
		/// <summary>
		/// Write-only selection of an atom within the current service, so Service must be set
		/// first; an unknown name raises AtomNotFoundException with the service name.
		/// </summary>
		public string Atom
		{
			set
			{
				if (service != null)
				{
					if (!service.Atoms.Contains(value))
						throw new AtomNotFoundException(value, service.Name, null);
					atom = service.Atoms.Get(value);
				}
				else
					throw new ServiceNotFoundException("", null);
			}
		}
		/// <summary>
		/// Looks the name up in the settings and throws for an unknown name; it does not reset any
		/// atom chosen earlier.
		/// </summary>
		public string Service
		{
			set
			{
				if (!settings.Services.Contains(value))
					throw new ServiceNotFoundException(value, null);
				service = settings.Services.Get(value);
			}
		}

		/// <summary>
		/// The order matters: positional values are renamed before authorization and parameter
		/// preparation read them, and the authorization check runs before any validator or shield
		/// sees the parameters.
		/// </summary>
		public void Execute(IBriteZaContext context)
		{
			if (service == null)
				throw new ServiceNotFoundException("", null);
			if (atom == null)
				throw new AtomNotFoundException("", service.Name, null);
			this.context = context;

			PrepareXMLRPCParameters();
			Authorize();
			PrepareExecutionParameters();
			// The client expiration is sent only when the atom's caching allows this extension;
			// otherwise 0 is passed.
			context.ClientExpires(atom.CachingData.CanCacheGenerator(context.Extension) ? atom.CachingData.ClientExpiration : 0);

			// Only a one-way atom with no output parameters runs in the background; any other atom
			// runs synchronously, through the cache when GetCachingKey returns a key.
			if (atom.OneWay && !atom.HasOutputParameters())
				ExecuteAsync();
			else
			{
				String key = GetCachingKey(context.Extension);
				if (key != null)
					ExecuteCachedSync(key);
				else
					ExecuteSync();
			}		
		}

		/// <summary>
		/// On a hit the cached bytes are written straight to the client stream and the executor is
		/// skipped. On a miss the output is captured in a memory stream, stored and then copied
		/// out, and the real stream is restored on both success and failure.
		/// </summary>
		private void ExecuteCachedSync(string key)
		{
			byte[] cached = (byte[])cacheManager[key];
			if (cached != null)
			{
				if (atom.CachingData.ClientExpiration > 0)
					context.ClientExpires(atom.CachingData.ClientExpiration);
				SetGenerator();
				context.ContentType = generator.MimeType;
				Log(context, true);

				context.BaseStream.Write(cached, 0, cached.Length);
				context.BaseStream.Flush();
			}
			else
			{
				Stream os = context.BaseStream;
				try
				{
					using (MemoryStream ms = new MemoryStream(1024))
					{
						context.BaseStream = ms;
						
						ExecuteSync();

						byte[] data = ms.ToArray();
						ICacheItemExpiration exp;
						// Sliding expiration takes precedence over absolute, and both are in
						// minutes; for example, a SlidingExpiration of 5 keeps the entry while it
						// is read at least every five minutes, and 0 for both means it never
						// expires.
						if (atom.CachingData.SlidingExpiration != 0)
							exp = new SlidingTime(TimeSpan.FromMinutes(atom.CachingData.SlidingExpiration));
						else if (atom.CachingData.Expiration != 0)
							exp = new AbsoluteTime(TimeSpan.FromMinutes(atom.CachingData.Expiration));
						else
							exp = new NeverExpired();							
						cacheManager.Add(key, data, CacheItemPriority.Normal, null, exp);

						// The client receives the output only after it has been added to the
						// cache, and the original stream is put back afterwards.
						os.Write(data, 0, data.Length);
						os.Flush();

						context.BaseStream = os;
					}
				}
				catch (Exception ex)
				{
					// The key is removed so a partial result cannot be served later, and the
					// stream is restored before the exception propagates.
					cacheManager.Remove(key);
					context.BaseStream = os;
					throw ex;
				}
			}
		}

		/// <summary>
		/// Starts and ends the generator on the calling thread and logs the call, while the
		/// executor runs on a pool thread with the same atom, context and generator; the method
		/// does not wait for it.
		/// </summary>
		private void ExecuteAsync()
		{
			SetGenerator();
			try
			{
				generator.Start(context);

				Log(context);

				AsyncHelper.FireAndForget(
					new ExecutorThreadDelegate(ExecutorThreadProc),
					atom, context, generator
				);
			}
			finally
			{
				generator.End();
			}
		}

		/// <summary>
		/// Generator start, executor run, logging, then copying of output values to cookies or
		/// headers, in that order; the generator is ended even if the run throws.
		/// </summary>
		private void ExecuteSync()
		{
			SetGenerator();
			try
			{
				generator.Start(context);

				Run();

				Log(context);

				PrepareOutputPersistentParameters();
			}
			finally
			{
				generator.End();
			}
		}

		/// <summary>
		/// Applies only to the XML-RPC extension when a P0 value is present. Values are taken by
		/// position and assigned in order to the atom's parameters, skipping Return, Output and
		/// mapped ones; for example, values a and b against parameters (ret Return, id, token
		/// mapped to Cookie, name) yield id=a and name=b.
		/// </summary>
		private void PrepareXMLRPCParameters()
		{
			if (context.Extension == Properties.Resources.XMLRPCExtension)
			{
				if (context.Parameters.ParameterCollection["P0"] == null)
					return;

				NameValueCollection coll = new NameValueCollection();

				int atomParamPos = 0;
				bool breakOut = false;
				for (int i = 0; i < context.Parameters.ParameterCollection.Count; ++i)
				{
					// Values beyond the number of assignable atom parameters are dropped.
					if (atomParamPos >= atom.Parameters.Count)
						break;

					string value = context.Parameters.ParameterCollection.Get(i);
					ParameterData atomParam = atom.Parameters.Get(atomParamPos);
					// Skips parameters that are filled elsewhere; if none remain, the outer loop
					// stops and the remaining values are dropped.
					while (atomParam.Direction == ParameterDirection.Return || atomParam.MapTo.Type != ParameterMapToType.Empty || atomParam.Direction == ParameterDirection.Output)
					{
						atomParamPos++;
						if (atomParamPos < atom.Parameters.Count)
							atomParam = atom.Parameters.Get(atomParamPos);
						else
						{ breakOut = true; break; }
					}

					if (breakOut)
						break;

					coll.Add(atomParam.Name, value);
					atomParamPos++;
				}

				// The request collection is cleared and refilled, so afterwards it holds only the
				// renamed entries.
				context.Parameters.ParameterCollection.Clear();

				for (int i = 0; i < coll.Count; ++i)
					context.Parameters.ParameterCollection.Add(coll.GetKey(i), coll.Get(i));
			}


		}

		/// <summary>
		/// Passes the currently selected service, which is null if Service has not been set.
		/// </summary>
		public IDefinitionGenerator GetDefinitionGenerator(string definitionGeneratorName)
		{
			return DefinitionGeneratorFactory.CreateDefinitionGenerator(service, definitionGeneratorName);
		}

		/// <summary>
		/// Needs an atom already selected, because SetGenerator picks the generator from the atom's
		/// list.
		/// </summary>
		public void WriteTicket(IBriteZaContext context, string ticket)
		{
			this.context = context;
			SetGenerator();
			try
			{
				generator.Start(context);
				generator.WriteTicket(ticket);
			}
			finally
			{
				generator.End();
			}
		}

		public void WriteException(IBriteZaContext context, Exception ex)
		{
			// Switches to the current service's atom named Exception, which must exist or
			// AtomNotFoundException is thrown here; logging happens only after the generator has
			// ended.
			Atom = "Exception";
			this.context = context;
			SetGenerator();
			try
			{
				generator.Start(context);
				generator.WriteException(ex);
			}
			finally
			{
				generator.End();
			}
			LogException(context, ex);
		}

		public void Log(IBriteZaContext context)
		{
			Log(context, false);
		}

		public IAuthorizationInfo GetAuthorizationInfo(Hashtable parameters)
		{
			return AuthorizationInfoFactory.Create(this.service, parameters);
		}

		/// <summary>
		/// Logs only when the atom names a logging category; the work is queued, and isCached is
		/// recorded as the Caching property.
		/// </summary>
		public void Log(IBriteZaContext context, bool isCached)
		{
			if (atom.LoggingCategoryName != null && atom.LoggingCategoryName.Length > 0)
			{
				AsyncHelper.FireAndForget(
					new LoggingThreadDelegate(LoggingThreadProc),
					context,atom.LoggingCategoryName,isCached
				);
			}
		}

		public void LogException(IBriteZaContext context, Exception ex)
		{ 
			if (atom.LoggingCategoryName != null && atom.LoggingCategoryName.Length > 0)
			{
				AsyncHelper.FireAndForget(
					new LoggingExceptionThreadDelegate(LoggingExceptionThreadProc),
					context, atom.LoggingCategoryName, ex
				);
			}
		}

		/// <summary>
		/// Validates the caller's user name and password with the membership provider named by the
		/// service. On success it loads the roles from the role provider and marks the caller
		/// authorized; a missing or failing provider name becomes a NotDefinedException, and a
		/// rejected login becomes a NotAuthenticatedException.
		/// </summary>
		public void Login(IBriteZaContext context)
		{
			this.context = context;
			String userAuthenticationProviderName = service.UserAuthenticationProviderName;
			if (userAuthenticationProviderName == null || userAuthenticationProviderName.Length == 0)
				throw new NotDefinedException(Properties.Resources.AuthenticationProvider, null);
			MembershipProvider membershipProvider;
			try
			{
				membershipProvider = Helper.GetMembershipProvider(userAuthenticationProviderName);
			}
			catch (Exception ex)
			{
				throw new NotDefinedException(Properties.Resources.AuthenticationProvider, ex);
			}

			if (membershipProvider.ValidateUser(context.AuthorizationInfo.UserName, context.AuthorizationInfo.Password))
			{
				String userRolesProviderName = service.UserRolesProviderName;
				if (userRolesProviderName == null || userRolesProviderName.Length == 0)
					throw new NotDefinedException(Properties.Resources.RoleProvider, null);
				System.Web.Security.RoleProvider roleProvider;
				try
				{
					roleProvider = Helper.GetRoleProvider(userRolesProviderName);
				}
				catch (Exception ex)
				{
					throw new NotDefinedException(Properties.Resources.RoleProvider, ex);
				}
				context.AuthorizationInfo.Roles = roleProvider.GetRolesForUser(context.AuthorizationInfo.UserName);
				context.AuthorizationInfo.Authorized = true;
			}
			else
				throw new NotAuthenticatedException(null);

		}

		/// <summary>
		/// Applies only to atoms requiring authentication. An empty AllowedRoles admits any
		/// authorized caller; otherwise one matching role is enough, so allowed roles admin and
		/// editor admit a user holding only editor.
		/// </summary>
		private void Authorize()
		{
			if (atom.RequiresAuthentication)
			{
				IAuthorizationInfo authorizationInfo = context.AuthorizationInfo;			
				if (authorizationInfo == null || !authorizationInfo.Authorized)
					throw new AuthorizationRequiredException(401,null);

				bool authorized = false;
				if (atom.AllowedRoles.Length > 0)
				{
					foreach (string role in atom.AllowedRolesArray)
					{
						if (authorizationInfo.HasRole(role))
						{
							authorized = true;
							break;
						}
					}
				}
				else
					authorized = true;
				if (!authorized)
					throw new NotEnoughPrivilegesException(null);			
			}			
		}

		/// <summary>
		/// Rebuilds the execution collection from scratch for each call. Output and Return
		/// parameters enter with a null value and still pass through ValidateParameter, and shields
		/// run last because they may read the finished collection.
		/// </summary>
		private void PrepareExecutionParameters()
		{
			Hashtable coll = context.Parameters.ExecutionCollection;
			coll.Clear();

			foreach (ParameterData param in atom.Parameters)
			{
				string val = null;
				if (param.Direction != ParameterDirection.Output && param.Direction != ParameterDirection.Return)
				{
					if (param.MapTo != null && param.MapTo.Type != ParameterMapToType.Empty)
					{
						switch (param.MapTo.Type)
						{
							// Cookie mappings read the persistent collection and Header mappings
							// read the environment collection, each under the mapped name.
							case ParameterMapToType.Cookie:
								val = context.Parameters.PersistentCollection[param.MapTo.Name];
								break;
							case ParameterMapToType.Header:
								val = context.Parameters.EnvironmentCollection[param.MapTo.Name];
								break;
							case ParameterMapToType.Credential:
								val = context.Parameters.CredentialCollection[param.MapTo.Name];
								break;
							case ParameterMapToType.StaticValue:
								// For a static value, the mapped name itself is the value.
								val = param.MapTo.Name;
								break;

							default:
								val = null;
								break;
						}

					}
					else
						val = context.Parameters.ParameterCollection[param.Name];
				}
				val = ValidateParameter(param, val);
				// Hashtable.Add throws if two atom parameters share a name.
				coll.Add(param.Name, val);
			}
			CheckShields();
		}

		/// <summary>
		/// Each linked shield gets its parameters as name/value pairs; if any value resolves to
		/// null, that shield is skipped for this request instead of raising an error.
		/// </summary>
		private void CheckShields()
		{
			// Protect this atom if some shields have been defined
			foreach (ShieldLinkData shieldLink in this.atom.Shields)
			{
				IShield shield = ShieldFactory.CreateShield(this.settings.Shields.Get(shieldLink.Shield));			
			
				string[][] shieldParameters = new string[shield.Parameters.Count][];
				bool shieldOk;
				int counter = 0;
				
				// Prepare the parameters collection to send to the Shield
				shieldOk = true;
				for(counter = 0; counter < shield.Parameters.Count; counter++)
				{
					ShieldParameterData shieldParameter;
					ShieldLinkParameterData linkParameter;
					string val;

					shieldParameter = shield.Parameters.Get(counter);
					linkParameter = shieldLink.Parameters.Get(shieldParameter.Name);
					// For StaticValue the configured value is used as it stands; for every other
					// mapping type it is a key into the matching collection.
					val = linkParameter.Value;
					switch (linkParameter.ParameterMappingType)
					{
						case ShieldParameterMapToType.AtomParameter:
							val = (string)context.Parameters.ExecutionCollection[val];
							break;
						case ShieldParameterMapToType.Credential:
							val = context.Parameters.CredentialCollection[val];
							break;
						case ShieldParameterMapToType.Cookie:
							val = context.Parameters.PersistentCollection[val];
							break;
						case ShieldParameterMapToType.Header:
							val = context.Parameters.EnvironmentCollection[val];
							break;
						case ShieldParameterMapToType.StaticValue:
							break;
						default:
							val = null;
							break;
					}

					// If one of the required parameters is not found, skip this Shield
					if (val == null)
					{
						shieldOk = false;
						break;
					}
					
					// Each pair holds the shield's ParameterName and the resolved value, while the
					// link was looked up by the parameter's Name.
					shieldParameters[counter] = new string[2];
					shieldParameters[counter][0] = shieldParameter.ParameterName;
					shieldParameters[counter][1] = val;
				}

				if (shieldOk)
					shield.Protect(
						shieldParameters, 
						this.service.Name, this.atom.Name, shieldLink.Name,
						this.settings.CacheName,
						this.context);
			}
		}

		/// <summary>
		/// A null value is rejected for non-nullable parameters, and otherwise replaced by a
		/// non-empty default. Char and String values longer than Size fail, so with Size 10 the
		/// 11-character value hello world throws. Every configured validator, created through
		/// ValidatorFactory on each call, must then accept the value.
		/// </summary>
		private string ValidateParameter(ParameterData parameter, string val)
		{
			string result = val;
			if (result == null)
			{
				if (!parameter.IsNullable)
					throw new ParameterException(parameter.Name, Properties.Resources.ParameterCanNotBeNull, null);
				if (parameter.Default != null && parameter.Default.Length > 0)
					result = parameter.Default;
			}

			// The default is substituted first, so it is length-checked as well.
			if (result != null &&
				(parameter.Type == ParameterTypeType.Char || parameter.Type == ParameterTypeType.String))
			{
				if (result.Length > parameter.Size)
					throw new ParameterException(parameter.Name, string.Format(Properties.Resources.ParameterIsTooLong, result, parameter.Size), null);
			}

			foreach (ValidatorData valData in parameter.Validators)
			{
				IValidator validator = ValidatorFactory.CreateValidator(parameter, valData.Name);
				if (!validator.Validate(parameter, result, service.Name, atom.Name, settings.CacheName))
					throw new ParameterException(parameter.Name, string.Format(Properties.Resources.ParameterValidationException, result), null);
			}
			return result;
		}

		/// <summary>
		/// Keeps a validator in the cache under V:service.atom.parameter.validator and reuses it on
		/// later calls; a factory that returns null raises ValidatorNotCreatedException.
		/// </summary>
		private IValidator GetValidator(ParameterData parameter, string validatorName)
		{
			string cachingKey = String.Format("V:{0}.{1}.{2}.{3}",service.Name,atom.Name,parameter.Name,validatorName);
			IValidator validator;

			if (!cacheManager.Contains(cachingKey))
			{
				validator = ValidatorFactory.CreateValidator(parameter, validatorName);
				if (validator == null)
					throw new ValidatorNotCreatedException(atom.Name, parameter.Name, validatorName, null);

				cacheManager.Add(cachingKey, validator);
			}
			else
				validator = cacheManager[cachingKey] as IValidator;

			return validator;
		}

		/// <summary>
		/// Runs after the executor so the output values exist; only Output or Return parameters
		/// mapped to Cookie or Header are copied onto the context.
		/// </summary>
		private void PrepareOutputPersistentParameters()
		{
			foreach (ParameterData param in atom.Parameters)
			{
				if (param.Direction == ParameterDirection.Output || param.Direction == ParameterDirection.Return)
				{
					if (param.MapTo != null && (param.MapTo.Type == ParameterMapToType.Cookie || param.MapTo.Type == ParameterMapToType.Header))
					{
						string val = (string)context.Parameters.ExecutionCollection[param.Name];
						if (param.MapTo.Type == ParameterMapToType.Cookie)
							context.AddPersistentValue(param.MapTo.Name, val);
						else
							context.AddEnvironmentValue(param.MapTo.Name, val);
					}
				}
			}
		}

		/// <summary>
		/// The first generator whose extension equals the request's is used, and a new instance is
		/// created on each call; if none matches, GeneratorNotCreatedException is thrown.
		/// </summary>
		private void SetGenerator()
		{
			GeneratorData generatorData = null;
			foreach (GeneratorData candidate in atom.Generators)
			{
				if (candidate.Extension == context.Extension)
				{
					generatorData = candidate;
					generator = GeneratorFactory.CreateGenerator(service, atom, generatorData);
					break;
				}
			}
			if (generatorData == null)
				throw new GeneratorNotCreatedException(atom.Name, context.Extension, null);
		}

		/// <summary>
		/// Creates a new executor for each synchronous run and gives it the current atom, service
		/// and cache names.
		/// </summary>
		private void SetExecutor()
		{
			executor = ExecutorFactory.CreateExecutor(atom);
			if (executor != null)
			{
				executor.CurrentAtom = atom.Name;
				executor.CurrentService = service.Name;
				executor.CurrentCache = CacheManagerName;
			}
			else
				throw new ExecutorNotCreatedException(service.Name, atom.Name, null);
		}

		private void Run()
		{
			SetExecutor();
			executor.Execute(this.atom, this.context, this.generator);
		}
   
		/// <summary>
		/// Returns null when the atom has no caching or the extension is excluded. Otherwise the
		/// key is AC:service.atom.extension followed by one pair per vary-by parameter, e.g.
		/// AC:S.A.xml&amp;id=7; a null value becomes an empty string, so null and empty share a
		/// key.
		/// </summary>
		private string GetCachingKey(String extension)
		{
			AtomCachingData cachingData = atom.CachingData;
			if (!cachingData.IsEmpty() && cachingData.CanCacheGenerator(extension))
			{
				StringBuilder sb = new StringBuilder(String.Format(
					"AC:{0}.{1}.{2}", service.Name, atom.Name, extension));
				string[] varyByParameters = cachingData.VaryByParameters;
				if (varyByParameters.Length > 0)
				{
					for (int i = 0; i < varyByParameters.Length; ++i)
					{
						sb.Append("&");
						sb.Append(varyByParameters[i]);
						sb.Append("=");
						// The value is URL-encoded, so no value can end early and look like another.
						sb.Append(System.Web.HttpUtility.UrlEncode(Convert.ToString(context.Parameters.ExecutionCollection[varyByParameters[i]])));
					}
				}
				return sb.ToString();
			}
			else return null;
		}

		/// <summary>
		/// Runs on a pool thread and only when logging is enabled; the security details, the four
		/// collections under prefixed keys, and the service, atom and extension become extended
		/// properties of one entry.
		/// </summary>
		static void LoggingThreadProc(IBriteZaContext context, string categoryName, bool isCached)
		{
			if (Logger.IsLoggingEnabled())
			{
				IDictionary<string, object> properties = new Dictionary<string, object>();
				ManagedSecurityContextInformationProvider securityInformation = new ManagedSecurityContextInformationProvider();
				securityInformation.PopulateDictionary(properties);
				
				FillDictionary("Parameter", context.Parameters.ParameterCollection, properties);
				FillDictionary("Persistent", context.Parameters.PersistentCollection, properties);
				FillDictionary("Environment", context.Parameters.EnvironmentCollection, properties);
				FillDictionary("Execution", context.Parameters.ExecutionCollection, properties);
				properties.Add("Service", context.ServiceName);
				properties.Add("Atom", context.AtomName);
				properties.Add("Extension", context.Extension);
				properties.Add("Executed", "true");
				
				LogEntry logEntry = new LogEntry();
				logEntry.Categories.Add(categoryName);
				logEntry.ExtendedProperties = properties;
				// ExtendedProperties is the same dictionary as properties, so Caching is added to
				// it.
				logEntry.ExtendedProperties.Add("Caching", isCached);
				logEntry.Title = context.AtomName + "." + context.ServiceName + "." + context.Extension;
				logEntry.Message = "Executed";
				Logger.Write(logEntry);
			}
		}

		/// <summary>
		/// The message lists the top exception and each inner one; the properties get
		/// Exception.Message, then Exception.InnerMessage1, InnerMessage2 and so on along the
		/// chain.
		/// </summary>
		static void LoggingExceptionThreadProc(IBriteZaContext context, string categoryName, Exception ex)
		{
			if (Logger.IsLoggingEnabled())
			{
				IDictionary<string, object> properties = new Dictionary<string, object>();
				ManagedSecurityContextInformationProvider securityInformation = new ManagedSecurityContextInformationProvider();
				securityInformation.PopulateDictionary(properties);

				FillDictionary("Parameter", context.Parameters.ParameterCollection, properties);
				FillDictionary("Persistent", context.Parameters.PersistentCollection, properties);
				FillDictionary("Environment", context.Parameters.EnvironmentCollection, properties);
				FillDictionary("Execution", context.Parameters.ExecutionCollection, properties);
				properties.Add("Service", context.ServiceName);
				properties.Add("Atom", context.AtomName);
				properties.Add("Extension", context.Extension);

				LogEntry logEntry = new LogEntry();
				logEntry.Categories.Add(categoryName);
				logEntry.Title = context.AtomName + "." + context.ServiceName + "." + context.Extension;
				try
				{
					StringBuilder sb = new StringBuilder();
					Exception e = ex;
					sb.AppendFormat("Exception: {0}\n\n\r", e.Message);
					properties.Add("Exception.Message", e.Message);
					int i = 1;
					while (e.InnerException != null)
					{
						e = e.InnerException;
						sb.AppendFormat("InnerException: {0}\n\r", e.Message);
						properties.Add("Exception.InnerMessage" + i.ToString(), e.Message);
						i++;
					}
					logEntry.Message = sb.ToString();
				}
				catch (Exception lex)
				{
					logEntry.Message = String.Format(
						"Something happened during Logging (This should't happen):\r\nError: {0}\r\nOriginal Error: {1}", 
						lex.Message,ex.Message);
				}
				
				// Assigned after the try block so that the message properties added there are
				// included.
				logEntry.ExtendedProperties = properties;
				Logger.Write(logEntry);
			}
		}

		delegate void LoggingThreadDelegate(IBriteZaContext context, string categoryName, bool isCached);
		delegate void LoggingExceptionThreadDelegate(IBriteZaContext context, string categoryName, Exception ex);

		delegate void ExecutorThreadDelegate(AtomData atom, IBriteZaContext context, IGenerator generator);
		/// <summary>
		/// Static, so the background run uses only its arguments and never the provider's fields.
		/// </summary>
		static void ExecutorThreadProc(AtomData atom, IBriteZaContext context, IGenerator generator)
		{
			IExecutor executor = SetStaticExecutor(atom, context, generator);
			executor.Execute(atom, context, generator);
		}

		/// <summary>
		/// Caches one executor per service and atom under E:service.atom in the cache named by the
		/// context, so later one-way calls reuse that same instance.
		/// </summary>
		private static IExecutor SetStaticExecutor(AtomData atom, IBriteZaContext context, IGenerator generator)
		{
			IExecutor executor;
			string cachingKey = string.Format("E:{0}.{1}",
				context.ServiceName, context.AtomName);
			ICacheManager cacheManager = CacheFactory.GetCacheManager(context.CacheName);
			if (!cacheManager.Contains(cachingKey))
			{
				executor = ExecutorFactory.CreateExecutor(atom);
				if (executor != null)
				{
					executor.CurrentAtom = context.AtomName;
					executor.CurrentService = context.ServiceName;
					executor.CurrentCache = context.CacheName;
				}
				else
					throw new ExecutorNotCreatedException(context.ServiceName, context.AtomName, null);

				cacheManager.Add(cachingKey, executor);
			}
			else
				executor = cacheManager[cachingKey] as IExecutor;
			return executor;
		}

		/// <summary>
		/// Keys become prefix.key; a null value from the NameValueCollection stays null, and a key
		/// with several values yields them comma-joined.
		/// </summary>
		private static void FillDictionary(String name, NameValueCollection coll, IDictionary<string, object> dictionary)
		{
			for (int i = 0; i < coll.Count; ++i)
			{
				string value = coll[i];
				string key = coll.GetKey(i);
				dictionary.Add(name + "." + key, value);
			}
		}

		private static void FillDictionary(String name, Hashtable coll, IDictionary<string, object> dictionary)
		{
			foreach (DictionaryEntry de in coll)
			{
				// Null values become empty strings, unlike in the NameValueCollection overload.
				string value = de.Value == null ? "" : de.Value.ToString();
				string key = de.Key.ToString();
				dictionary.Add(name + "." + key, value);
			}
		}

		private static void FillDictionary(String name, StringDictionary coll, IDictionary<string, object> dictionary)
		{
			foreach (DictionaryEntry de in coll)
			{
				string value = de.Value == null ? "" : de.Value.ToString();
				string key = de.Key.ToString();
				dictionary.Add(name + "." + key, value);
			}
		}

    }
}
