<%@ Page Language="C#" %>
<%@ Import Namespace="System.Web.Security" %>
<%-- The users of the membership provider MEMBERSHIPPROVIDER names, with their roles in the role provider ROLEPROVIDER names (the console's Manage users). --%>
<% MembershipProvider members = MS.Services.SecurityHelper.GetMembershipProvider(Request["MEMBERSHIPPROVIDER"]);
   RoleProvider roles = MS.Services.SecurityHelper.GetRoleProvider(Request["ROLEPROVIDER"]);
   int count; %>
<html>
<head><title>Members</title></head>
<body>
<h1>Members of <%= HttpUtility.HtmlEncode(members.Name) %></h1>
<table border="1">
<tr><th>User</th><th>Roles</th></tr>
<% foreach (MembershipUser user in members.GetAllUsers(0, int.MaxValue, out count)) { %>
<tr><td><%= HttpUtility.HtmlEncode(user.UserName) %></td><td><%= roles == null ? "" : HttpUtility.HtmlEncode(string.Join(", ", roles.GetRolesForUser(user.UserName))) %></td></tr>
<% } %>
</table>
</body>
</html>
