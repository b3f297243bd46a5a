/*
 * Stand-in for a sign-in service's role store (an ASP.NET role provider), which doesn't run here.
 * Each user's roles are kept in the provider's own entry of the site's configuration;
 * GetRolesForUser, the member the runtime calls, and GetAllRoles and GetUsersInRole, which the site's Security pages call, work.
 *
 *   <roleManager defaultProvider="SampleRoles">
 *     <providers>
 *       <add name="SampleRoles" type="ConfigMembership.ConfigRoleProvider, ConfigMembership" roles="alice=Staff, Customer; bob=Customer" />
 *     </providers>
 *   </roleManager>
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Security;

namespace ConfigMembership
{
	public class ConfigRoleProvider : RoleProvider
	{
		private Dictionary<string, string> roles;

		public override void Initialize(string name, NameValueCollection config)
		{
			roles = ConfigMembershipProvider.ReadList(config["roles"]);
			config.Remove("roles");
			base.Initialize(name, config);
		}

		/// <summary>
		/// A user who is not listed has no roles.
		/// </summary>
		public override string[] GetRolesForUser(string username)
		{
			string list;
			if (username == null || !roles.TryGetValue(username, out list))
				return new string[0];
			return Array.ConvertAll(list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), role => role.Trim());
		}

		public override string ApplicationName { get; set; }
		public override void AddUsersToRoles(string[] usernames, string[] roleNames) => throw new NotSupportedException();
		public override void CreateRole(string roleName) => throw new NotSupportedException();
		public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) => throw new NotSupportedException();
		public override string[] FindUsersInRole(string roleName, string usernameToMatch) => throw new NotSupportedException();
		/// <summary>
		/// Every role some user has, sorted (the site's Security pages list them).
		/// </summary>
		public override string[] GetAllRoles()
		{
			var all = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (string user in roles.Keys)
				all.UnionWith(GetRolesForUser(user));
			return new List<string>(all).ToArray();
		}

		public override string[] GetUsersInRole(string roleName)
		{
			return new List<string>(roles.Keys).FindAll(user => Array.IndexOf(GetRolesForUser(user), roleName) >= 0).ToArray();
		}
		public override bool IsUserInRole(string username, string roleName) => throw new NotSupportedException();
		public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) => throw new NotSupportedException();
		public override bool RoleExists(string roleName) => throw new NotSupportedException();
	}
}
