<%@ Page Language="C#" %>
<%@ Import Namespace="System.Web.Security" %>
<%-- The roles of the role provider ROLEPROVIDER names, with their users (the console's Manage roles). --%>
<% RoleProvider roles = MS.Services.SecurityHelper.GetRoleProvider(Request["ROLEPROVIDER"]); %>
<html>
<head><title>Roles</title></head>
<body>
<h1>Roles of <%= HttpUtility.HtmlEncode(roles.Name) %></h1>
<table border="1">
<tr><th>Role</th><th>Users</th></tr>
<% foreach (string role in roles.GetAllRoles()) { %>
<tr><td><%= HttpUtility.HtmlEncode(role) %></td><td><%= HttpUtility.HtmlEncode(string.Join(", ", roles.GetUsersInRole(role))) %></td></tr>
<% } %>
</table>
</body>
</html>
