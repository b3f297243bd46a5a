/*
 * Reads the ASP.NET roleManager and membership configuration sections to list provider names and
 * to create providers, either by name or by the configured default. Each call reads the section
 * again, and every Get provider call creates a new instance through
 * ProvidersHelper.InstantiateProvider, with nothing cached. A missing section or an unknown name
 * gives an empty array or null rather than an exception.
 */
#region Using directives

using System;
using System.Web;

using System.Configuration;
using System.Web.Configuration;
using System.Web.Security;

#endregion

namespace MS.Services
{
	public class SecurityHelper
	{
		private const string RoleManagerSettings = "system.web/roleManager";
		private const string MembershipSettings = "system.web/membership";

		#region RoleProviders

		/// <summary>
		/// The array is sized from Providers.Count and filled in configuration order.
		/// </summary>
		public static string[] GetRoleProviders()
		{
			string[] names = new string[0];
			RoleManagerSection roleManager = ConfigurationManager.GetSection(RoleManagerSettings) as RoleManagerSection;
			if (roleManager != null)
			{
                names = new string[roleManager.Providers.Count];
				int i = 0;
				foreach(ProviderSettings settings in roleManager.Providers)
				{
					names[i] = settings.Name;
					i++;
				}
			}
			return names;
		}

		public static RoleProvider GetRoleProvider(string name)
		{
			RoleProvider provider = null;
			RoleManagerSection roleManager = ConfigurationManager.GetSection(RoleManagerSettings) as RoleManagerSection;
			if(roleManager != null)
			{
				ProviderSettings settings = roleManager.Providers[name];
				if (settings != null)
				{
					try 
					{
						// Exceptions are rethrown unchanged, so callers see the same errors as in
						// GetMembershipProvider.
						provider = System.Web.Configuration.ProvidersHelper.InstantiateProvider(settings, typeof(RoleProvider)) as RoleProvider;
					} catch (Exception)
					{
						throw;
					}
				}
			}
			return provider;
		}

		public static RoleProvider GetDefaultRoleProvider()
		{
			RoleManagerSection roleManager = ConfigurationManager.GetSection(RoleManagerSettings) as RoleManagerSection;
			if(roleManager != null)
			{
				// An empty defaultProvider attribute returns null without any lookup.
				if (string.IsNullOrEmpty(roleManager.DefaultProvider)) return null;
				return GetRoleProvider(roleManager.DefaultProvider);
			}
			else return null;
		}
		
		#endregion

		#region MembershipProviders

		/// <summary>
		/// Works like GetRoleProviders, but for the membership section.
		/// </summary>
		public static	string[] GetMembershipProviders()
		{
			string[] names = new string[0];
			MembershipSection membership = ConfigurationManager.GetSection(MembershipSettings) as MembershipSection;
			if (membership != null)
			{
				names = new string[membership.Providers.Count];
				int i = 0;
				foreach(ProviderSettings settings in membership.Providers)
				{
					names[i] = settings.Name;
					i++;
				}
			}
			return names;
		}

		public static MembershipProvider GetMembershipProvider(string name)
		{
			MembershipProvider provider = null;
			MembershipSection membership = ConfigurationManager.GetSection(MembershipSettings) as MembershipSection;
			if(membership != null)
			{
				ProviderSettings settings = membership.Providers[name];
				if (settings != null)
				{
					// The as cast returns null when the configured type is not a
					// MembershipProvider.
					provider = System.Web.Configuration.ProvidersHelper.InstantiateProvider(settings, typeof(MembershipProvider)) as MembershipProvider;
				}
			}
			return provider;
		}

		public static MembershipProvider GetDefaultMembershipProvider()
		{
			MembershipSection membership = ConfigurationManager.GetSection(MembershipSettings) as MembershipSection;
			if(membership != null)
			{
				// An empty defaultProvider attribute returns null without any lookup.
				if (string.IsNullOrEmpty(membership.DefaultProvider)) return null;
				return GetMembershipProvider(membership.DefaultProvider);
			}
			else return null;
		}
		
		#endregion
	}
}
