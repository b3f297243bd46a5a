/*
 * Tests login tickets in two ways: over HTTP against the shared site of the "Site" collection, and
 * in-process through ExecutionContext in a separate application domain. That domain's
 * configuration file is a copy of the site's web.config with {WebFolder} filled in. Installed
 * builds the domain once for the class, and Application lives inside it, so calls to it cross the
 * domain boundary as MarshalByRefObject calls. Login calls the User atom over HTTP and cuts the
 * ticket out of the answer text; other tests send that ticket as a header, cookie, query
 * parameter, persistent value or credential data and check what each atom answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using MS.Services;
using MS.Services.Configuration;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Login through the sample site's "User" atom, tickets and role-restricted atoms over HTTP, and
    /// the same tickets used without HTTP by ExecutionContext over the installed site's web.config.
    /// The users and roles are those of the sign-in stand-in in web.config: alice (Staff, Customer)
    /// and bob (Customer).
    /// </summary>
    [Collection("Site")]
    public class LoginTests : IClassFixture<LoginTests.Installed>
    {
        // Runs requests inside an application whose .config file is the site's web.config.
        public class Application : MarshalByRefObject
        {
            static ExecutionState State(string atom, string ticket)
            {
                // A Sample request in TXT with Id=2; all three collections are created empty so
                // that later steps can add to them or clear them.
                var state = new ExecutionState
                {
                    Service = "Sample", Atom = atom, Extension = ExtensionType.TXT,
                    ParameterCollection = new List<NameValueType> { new NameValueType { Name = "Id", Value = "2" } },
                    EnvironmentCollection = new List<NameValueType>(),
                    PersistentCollection = new List<NameValueType>()
                };
                // The ticket travels as the MSTICKET persistent value, the form a ticket cookie
                // takes in the state; a null ticket gives an anonymous request.
                if (ticket != null)
                    state.PersistentCollection.Add(new NameValueType { Name = "MSTICKET", Value = ticket });
                return state;
            }

            /// <summary>
            /// The request's ticket cookie is either left in the request or read back as credential
            /// data and handed to ExecutionContext with the request's XML.
            /// </summary>
            public string Run(string atom, string ticket, bool asCredentialData)
            {
                ExecutionState state = State(atom, ticket);
                ExecutionContext context;
                if (asCredentialData)
                {
                    // Read while the ticket is still in the persistent collection, since the
                    // credential data is derived from it.
                    string credentialData = state.GetCredentialData();
                    // Clearing removes the ticket from the request XML, so only the credential
                    // data can authenticate this call.
                    state.PersistentCollection.Clear();
                    context = new ExecutionContext(state.ToString(), credentialData);
                }
                else
                    context = new ExecutionContext(state, null);
                context.Process();
                // Strips a leading byte-order mark so that callers can match on plain text.
                return context.Output.TrimStart('\uFEFF');
            }

            public string CredentialData(string ticket)
            {
                // The Stock atom only supplies a state that can carry the ticket; what matters is
                // the credential data the ticket yields, whose fields the login test splits on
                // '\n'.
                return State("Stock", ticket).GetCredentialData();
            }

            /// <summary>
            /// A service that names FormsAuthorizationInfo, for two requests of the given forms user
            /// (none: anonymous) in one session; between them the roles are set as the service's
            /// Login sets them.
            /// </summary>
            public string FormsUser(string user)
            {
                // One in-process session shared by both requests below, with a 20-minute timeout,
                // a new session, cookie mode and write access; roles stored during the first
                // request are visible in the second.
                var session = new HttpSessionStateContainer("session", new SessionStateItemCollection(),
                    new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
                var service = new ServiceProviderData("Sample") { AuthorizationInfoProviderName = "MS.Services.FormsAuthorizationInfo,MS.Services" };
                HttpContext http = null;
                // Each call builds a fresh HttpContext on the same session. A null user gets an
                // empty GenericIdentity; otherwise the user gets a FormsIdentity from a 30-minute
                // non-persistent ticket with no roles on the principal.
                Func<IAuthorizationInfo> request = () =>
                {
                    http = new HttpContext(new HttpRequest("", "http://localhost/Sample.Stock.json", ""), new HttpResponse(TextWriter.Null));
                    http.User = new GenericPrincipal(user == null ? (IIdentity)new GenericIdentity("") : new FormsIdentity(new FormsAuthenticationTicket(user, false, 30)), null);
                    SessionStateUtility.AddHttpSessionStateToContext(http, session);
                    // MSCONTEXT and HTTPCONTEXT hand the factory the execution context and the
                    // HTTP context from which it reads the user and session.
                    return AuthorizationInfoFactory.Create(service,
                        new Hashtable { { "MSCONTEXT", new ExecutionContext(State("Stock", null), null) }, { "HTTPCONTEXT", http } });
                };
                IAuthorizationInfo info = request();
                // Read before any roles are set, so a forms user without session roles reports
                // False here.
                bool staff = info.HasRole("Staff");
                info.Roles = new[] { "Staff" };
                // Operands are evaluated left to right, so the session is read before the second
                // request() replaces http. For example, alice gives "True alice False [Staff] True
                // []": the roles set on the first info appear under MSS_ROLES and make the second
                // request staff, and the ticket is empty.
                return info.Authorized + " " + info.UserName + " " + staff + " [" + string.Join(",", (string[])http.Session["MSS_ROLES"]) + "] " + request().HasRole("Staff") + " [" + info.GetTicket() + "]";
            }
        }

        // The site as the installer leaves it: {WebFolder} filled with the site's folder.
        public class Installed : IDisposable
        {
            /// <summary>
            /// A per-fixture file name, so parallel or repeated runs never share a configuration
            /// file.
            /// </summary>
            readonly string file = Path.Combine(Path.GetTempPath(), "login-" + Guid.NewGuid().ToString("N") + ".config");
            readonly AppDomain domain;
            public readonly Application Application;

            public Installed()
            {
                string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
                // Five levels above the build folder is the repository root; GetFullPath resolves
                // the ".." parts into a real path that ends with a separator.
                string site = Path.GetFullPath(Path.Combine(bin, "../../../../../002_MSServices/site/"));
                // Only {WebFolder} is filled, as the installer would fill it for this site's
                // folder.
                File.WriteAllText(file, File.ReadAllText(site + "web.config").Replace("{WebFolder}", site));
                // The domain handle comes back through the out parameter and is kept so Dispose
                // can unload it.
                Application = ConfiguredDomain.Create<Application>(file, out domain, bin);
            }

            public void Dispose()
            {
                // The domain is unloaded before its configuration file is deleted.
                AppDomain.Unload(domain);
                File.Delete(file);
            }
        }

        readonly SiteFixture site;
        readonly Application application;

        public LoginTests(SiteFixture site, Installed installed)
        {
            this.site = site;
            application = installed.Application;
        }

        (int Status, string StatusText, string Text) Call(string path, string header = null, string value = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(site.Url + path);
            if (header != null)
                request.Headers[header] = value;
            // Status code, status description and the UTF-8 body come back together, so tests can
            // check a refusal by any of the three.
            using (HttpWebResponse response = SiteFixture.Answer(request))
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return ((int)response.StatusCode, response.StatusDescription, reader.ReadToEnd());
        }

        static string Ticket(string text)
        {
            // Takes the first run of at least 40 base64 characters with up to two '=' pads, which
            // does not depend on the answer format; if there is none, the result is an empty
            // string.
            return Regex.Match(text, "[A-Za-z0-9+/]{40,}={0,2}").Value;
        }

        string Login(string user, string password, string extension = "json")
        {
            // Name and password go into the query unescaped, which holds only for the plain values
            // these tests use.
            return Ticket(Call("Sample.User." + extension + "?Name=" + user + "&Password=" + password).Text);
        }

        [Fact]
        public void LoginAnswersTheEncryptedTicketWithTheUsersRolesInTheCallersFormat()
        {
            // The same login through every answer format must yield a ticket with the same
            // contents.
            foreach (string extension in new[] { "json", "rest", "txt", "ws", "xmlrpc" })
            {
                string[] fields = application.CredentialData(Login("alice", "alice-secret", extension)).Split('\n');
                // ticks (the time of the login), user, password, credential data, roles.
                Assert.InRange(new DateTime(long.Parse(fields[0])), DateTime.Now.AddMinutes(-10), DateTime.Now);
                // Compared as a sequence, so exactly five fields must follow the ticks, and the
                // credential data field is empty.
                Assert.Equal(new[] { "alice", "alice-secret", "", "Staff", "Customer" }, new ArraySegment<string>(fields, 1, fields.Length - 1));
            }
        }

        [Fact]
        public void AWrongPasswordOrAnUnknownUserIsRefusedWith401()
        {
            var answer = Call("Sample.User.json?Name=alice&Password=bob-secret");
            Assert.Equal(401, answer.Status);
            Assert.Contains("The user name or password is not valid.", answer.Text);
            // An unknown user is refused the same way as a wrong password.
            Assert.Equal(401, Call("Sample.User.json?Name=carol&Password=x").Status);
            // Without a password nothing is asked of the membership provider.
            Assert.Equal("Invalid login parameters", Call("Sample.User.json?Name=alice").StatusText);
        }

        [Fact]
        public void ARestrictedAtomAnswersOnlyATicketWithAnAllowedRole()
        {
            var anonymous = Call("Sample.Stock.json");
            // Without a ticket the restricted atom answers 401 and asks for authorization.
            Assert.Equal(401, anonymous.Status);
            Assert.Contains("Authorization is required.", anonymous.Text);
            var customer = Call("Sample.Stock.json", "MSTICKET", Login("bob", "bob-secret"));
            // A valid ticket whose roles lack the allowed one is refused through the status
            // description, with no stock in the body.
            Assert.Equal("Not enough privileges", customer.StatusText);
            Assert.DoesNotContain("Tea", customer.Text);
            var staff = Call("Sample.Stock.json", "MSTICKET", Login("alice", "alice-secret"));
            Assert.Equal(200, staff.Status);
            Assert.Contains("Tea", staff.Text);
            Assert.Contains("Cocoa", staff.Text);
        }

        [Fact]
        public void TheTicketIsReadFromARequestParameterACookieOrAHeader()
        {
            string ticket = Login("alice", "alice-secret");
            // The ticket is escaped because base64 text holds '+', '/' and '=', which a query
            // string would alter.
            Assert.Contains("Tea", Call("Sample.Stock.txt?MSTICKET=" + Uri.EscapeDataString(ticket)).Text);
            // A second cookie in the header shows the ticket is found among several.
            Assert.Contains("Tea", Call("Sample.Stock.txt", "Cookie", "MSTICKET=" + ticket + "; MSMACHINEID=m1").Text);
            Assert.Contains("Tea", Call("Sample.Stock.txt", "MSTICKET", ticket).Text);
            // A ticket that does not decrypt is refused, even for an atom open to all.
            Assert.Equal("Invalid ticket", Call("Sample.GetProduct.json?Id=1", "MSTICKET", "bm90IGEgdGlja2V0").StatusText);
        }

        [Fact]
        public void WithBasicAuthenticationEveryCallLogsIn()
        {
            // Builds the Basic header: "Basic " plus the base64 UTF-8 text "user:password".
            Func<string, string> basic = pair => "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(pair));
            Assert.Contains("Tea", Call("Staff.Stock.json", "Authorization", basic("alice:alice-secret")).Text);
            // A correct password whose user lacks the role is refused by privilege, not by status
            // 401.
            Assert.Equal("Not enough privileges", Call("Staff.Stock.json", "Authorization", basic("bob:bob-secret")).StatusText);
            Assert.Equal(401, Call("Staff.Stock.json", "Authorization", basic("alice:wrong")).Status);
            // The Staff service answers 401 with no Authorization header at all.
            Assert.Equal(401, Call("Staff.Stock.json").Status);
        }

        [Fact]
        public void ExecutionContextRunsAnAnonymousAtomAndARestrictedOneWithCredentialData()
        {
            Assert.Contains("Coffee", application.Run("GetProduct", null, false));
            // The anonymous run of the restricted atom reports its 401 inside the output text, not
            // as an exception.
            Assert.Contains("Status: 401", application.Run("Stock", null, false));
            string staff = Login("alice", "alice-secret");
            Assert.Contains("Cocoa", application.Run("Stock", staff, true));
            // The ticket may also stay in the request's cookie.
            Assert.Contains("Cocoa", application.Run("Stock", staff, false));
            // Bob's ticket authenticates through the credential data but lacks the needed role.
            Assert.Contains("Not enough privileges", application.Run("Stock", Login("bob", "bob-secret"), true));
        }

        [Fact]
        public void FormsAuthorizationTakesTheFormsUserAndKeepsTheRolesInTheSession()
        {
            // The session keeps the roles that the login sets for its next request; forms users have
            // no ticket.
            Assert.Equal("True alice False [Staff] True []", application.FormsUser("alice"));
            // For an anonymous user Authorized is False and the user name is empty, hence the
            // double space, yet the session still records the roles set in the first request.
            Assert.Equal("False  False [Staff] True []", application.FormsUser(null));
        }
    }
}
