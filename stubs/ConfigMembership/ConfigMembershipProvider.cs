/*
 * Stand-in for a sign-in service (an ASP.NET membership provider over a user store), which doesn't
 * run here. The users and their passwords are kept in the provider's own entry of the site's
 * configuration; ValidateUser, the member the runtime calls, and GetAllUsers, which the site's Security pages call, work.
 *
 *   <membership defaultProvider="SampleMembership">
 *     <providers>
 *       <add name="SampleMembership" type="ConfigMembership.ConfigMembershipProvider, ConfigMembership" users="alice=secret; bob=other" />
 *     </providers>
 *   </membership>
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Security;

namespace ConfigMembership
{
	public class ConfigMembershipProvider : MembershipProvider
	{
		private Dictionary<string, string> passwords;

		/// <summary>
		/// "name=value; name=value" to a table whose names compare without case.
		/// </summary>
		internal static Dictionary<string, string> ReadList(string text)
		{
			var list = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string entry in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int index = entry.IndexOf('=');
				if (index > 0)
					list[entry.Substring(0, index).Trim()] = entry.Substring(index + 1).Trim();
			}
			return list;
		}

		public override void Initialize(string name, NameValueCollection config)
		{
			passwords = ReadList(config["users"]);
			config.Remove("users");
			base.Initialize(name, config);
		}

		public override bool ValidateUser(string username, string password)
		{
			string known;
			return username != null && passwords.TryGetValue(username, out known) && known == password;
		}

		public override string ApplicationName { get; set; }
		public override bool EnablePasswordReset => false;
		public override bool EnablePasswordRetrieval => false;
		public override int MaxInvalidPasswordAttempts => 0;
		public override int MinRequiredNonAlphanumericCharacters => 0;
		public override int MinRequiredPasswordLength => 0;
		public override int PasswordAttemptWindow => 0;
		public override MembershipPasswordFormat PasswordFormat => MembershipPasswordFormat.Clear;
		public override string PasswordStrengthRegularExpression => "";
		public override bool RequiresQuestionAndAnswer => false;
		public override bool RequiresUniqueEmail => false;
		/// <summary>
		/// This member and the others below that throw NotSupportedException mean that changing
		/// passwords and creating, deleting, finding or fetching single users can't be done here,
		/// though a membership provider is meant to carry these out.
		/// </summary>
		public override bool ChangePassword(string username, string oldPassword, string newPassword) => throw new NotSupportedException();
		public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) => throw new NotSupportedException();
		public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) => throw new NotSupportedException();
		public override bool DeleteUser(string username, bool deleteAllRelatedData) => throw new NotSupportedException();
		public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
		public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
		/// <summary>
		/// The listed users, in one page (the site's Security/Members.aspx lists them).
		/// </summary>
		public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
		{
			// pageIndex and pageSize are ignored here. Every listed user comes back in one
			// collection, and totalRecords is its count, whereas the ASP.NET membership contract
			// returns only the requested page.
			var users = new MembershipUserCollection();
			foreach (string user in passwords.Keys)
				users.Add(new MembershipUser(Name, user, user, null, null, null, true, false, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue));
			totalRecords = users.Count;
			return users;
		}
		public override int GetNumberOfUsersOnline() => throw new NotSupportedException();
		public override string GetPassword(string username, string answer) => throw new NotSupportedException();
		public override MembershipUser GetUser(string username, bool userIsOnline) => throw new NotSupportedException();
		public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) => throw new NotSupportedException();
		public override string GetUserNameByEmail(string email) => throw new NotSupportedException();
		public override string ResetPassword(string username, string answer) => throw new NotSupportedException();
		public override bool UnlockUser(string userName) => throw new NotSupportedException();
		public override void UpdateUser(MembershipUser user) => throw new NotSupportedException();
	}
}
