/*
 * Holds a caller's identity (user name, password, roles, credential key/value data and machine id)
 * and converts it to and from an encrypted ticket string. GetTicket stamps the current time, asks
 * a credential provider for extra data, joins the fields and encrypts them as hex through Helper.
 * The ticket constructor reverses this with decryption, ParseTicket and ParseCredentialData. The
 * provider is created by reflection from a "class, assembly" setting and kept in a shared cache.
 * Both GetTicket and a successful ticket parse set authorized to true.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Runtime.Remoting;
using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace MS.Services
{
    public class AuthorizationInfo : IAuthorizationInfo
    {
        /// <summary>
        /// Ticket layout: ticks, username, password, credential block, then one field per role, all
        /// joined by '\n'. Inside the credential block, pairs are joined by '\r', and each key is
        /// split from its value at the first '='.
        /// </summary>
        private const char seperator = '\n';
        private const char credentialSeperator = '\r';
        private const char credentialFieldSeperator = '=';

        private IBriteZaContext context;
        private string ticket;
        private string username;
        private string password;
        private string[] roles;
        private string machineId;
        private bool    authorized;//This flag is used to indicate whether credential operation is complete.
        private DateTime lastAccessed;

        /// <summary>
        /// Returns null when the setting is empty or has no comma. Text before the first comma is
        /// the class name and the trimmed rest is the assembly, so "A.B, Lib" gives class "A.B" and
        /// assembly "Lib". The instance is stored under "Credential:" plus the whole setting, so
        /// later calls reuse it instead of creating another.
        /// </summary>
        private IMSCredentialInfoProvider CredentialInfoProvider
        {
            get
            {
                if (string.IsNullOrEmpty(context.ServiceProvider.CredentialInfoProvider)) return null;
                IMSCredentialInfoProvider provider;
                ICacheManager cache = CacheFactory.GetCacheManager(context.CacheName);
                string cacheKey = string.Format("Credential:{0}", context.ServiceProvider.CredentialInfoProvider);

                if (!cache.Contains(cacheKey))
                {
                    int pos = context.ServiceProvider.CredentialInfoProvider.IndexOf(',');
                    if (pos < 0) return null;
                    string className = context.ServiceProvider.CredentialInfoProvider.Substring(0,pos);
                    string dllName = context.ServiceProvider.CredentialInfoProvider.Substring(pos + 1).Trim();
                    ObjectHandle handle = Activator.CreateInstance(dllName, className);
                    provider = handle.Unwrap() as IMSCredentialInfoProvider;
                    cache.Add(cacheKey,provider);
                    return provider;
                }
                else
                    return cache[cacheKey] as IMSCredentialInfoProvider;
            }
        }

        private StringDictionary credentialData = null;

        /// <summary>
        /// An empty ticket yields an empty, unauthorized identity with a zero timestamp. For a
        /// comma-separated ticket, only the first non-empty part is decrypted, so ",abc,def"
        /// decrypts "abc". Any failure inside the try, including Auth1 and Auth2, surfaces as
        /// InvalidTicketException "Auth3" with the cause as inner exception.
        /// </summary>
        public AuthorizationInfo(IBriteZaContext context,string ticket,string machineId)
        {
            this.ticket=ticket;
            this.context = context;
            this.machineId = machineId;

            
            authorized = false;
            if(ticket.Length>0 ) 
            {
                try
                {
                    string ticketText=null;
                    if (ticket.IndexOf(',') >= 0)
                    {
                        string[] tickets = ticket.Split(',');
                        for (int i = 0; i < tickets.Length; i++)
                        {
                            if (tickets[i].Length > 0)
                            {
                                ticketText = Helper.DecryptHex(context.ServiceProvider, tickets[i]);
                                break;
                            }
                        }
                        if (ticketText == null) throw new InvalidTicketException("Auth1", null);
                    }
                    else
                    {
                        ticketText = Helper.DecryptHex(context.ServiceProvider, ticket);
                    }
                    ParseTicket(ticketText);
                    authorized = true;
                }
                catch (Exception e)
                {
                    throw new InvalidTicketException("Auth3",e);
                }
            }
            else
            {
                lastAccessed = new DateTime(0);
                username = "";
                password = "";
                roles = new string[0];
                authorized = false;
                credentialData = null;
            }
        }

        /// <summary>
        /// Leaves authorized false and credentialData null, so CredentialData returns null until
        /// GetTicket or SetCredentialData fills it.
        /// </summary>
        public AuthorizationInfo(IBriteZaContext context, string username, string password,string machineId)
        {
            lastAccessed = new DateTime(1969,5,14);
            ticket = "";
            roles = new string[0];

            this.context  = context;
            this.username = username;
            this.password = password;
            this.machineId = machineId;

            authorized = false;
        }

        /// <summary>
        /// At least four fields are required, and field 0 must parse as DateTime ticks. Every field
        /// from index 4 on becomes a role, so a ticket of 6 fields gives 2 roles.
        /// </summary>
        private void ParseTicket(string ticketText)
        {
            string[] fields = ticketText.Split(seperator);
            if (fields.Length < 4) throw new InvalidTicketException("Auth2", null);
            lastAccessed = new DateTime(long.Parse(fields[0]));
            username = fields[1];
            password = fields[2];
            string credential = fields[3];
            ParseCredentialData(credential);

            if (fields.Length > 4)
            {
                roles = new string[fields.Length - 4];
                for (int i = 0; i < roles.Length; i++)
                    roles[i] = fields[i + 4];
            }
            else roles = new string[0];

        }

        /// <summary>
        /// Items without '=' are skipped, and a value may itself contain '=' because only the first
        /// one splits. A repeated key makes StringDictionary.Add throw, which the ticket
        /// constructor reports as Auth3.
        /// </summary>
        private void ParseCredentialData(string credentialText)
        {            
            credentialData = new StringDictionary();     
            string[] items = credentialText.Split(credentialSeperator);
            for(int i=0;i<items.Length;i++)
            {
                int pos = items[i].IndexOf(credentialFieldSeperator);
                if (pos >= 0)
                {
                    credentialData.Add(items[i].Substring(0, pos), items[i].Substring(pos + 1));
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison against each stored role.
        /// </summary>
        public bool HasRole(string role)
        {
            for(int i=0;i<roles.Length;i++)
                if (roles[i] == role) return true;            
            return false;
        }

        /// <summary>
        /// Each call moves lastAccessed to now and reloads credential data from the provider,
        /// replacing any data parsed from an incoming ticket. When the credential block is empty,
        /// field 3 is still emitted as an empty string, so ParseTicket keeps seeing at least four
        /// fields.
        /// </summary>
        public string GetTicket()
        {
            StringBuilder sb = new StringBuilder();
            
            lastAccessed = DateTime.Now;
            sb.Append(lastAccessed.Ticks.ToString());
            sb.Append(seperator);
            sb.Append(username);
            sb.Append(seperator);
            sb.Append(password);
            sb.Append(seperator);
            //credential
            sb.Append(GetCredentialData());
          
            for (int i = 0; i < roles.Length; i++)
            {
                sb.Append(seperator);
                sb.Append(roles[i]);
            }
            
            string text = sb.ToString();
            
            ticket = Helper.EncryptHex(context.ServiceProvider,text);
            authorized = true;
            return ticket;
        }

        /// <summary>
        /// Each pair is followed by '\r', and the final one is cut off by taking Length - 1. The
        /// early return on an empty dictionary keeps that cut from running on an empty builder.
        /// </summary>
        private string GetCredentialData()
        {
            SetCredentialData();

            if (credentialData.Count == 0) return "";
            //construct the text
            StringBuilder sb = new StringBuilder();
            foreach (System.Collections.DictionaryEntry de in credentialData)
            {
                sb.Append(de.Key);
                sb.Append(credentialFieldSeperator);
                sb.Append(de.Value);
                sb.Append(credentialSeperator);
            }
            return sb.ToString(0, sb.Length - 1);
        }

        /// <summary>
        /// A missing provider or a null result leaves an empty dictionary, so GetCredentialData can
        /// count it without a null check.
        /// </summary>
        public void SetCredentialData()
        {
            IMSCredentialInfoProvider credentialInfoProvider = CredentialInfoProvider;
            credentialData = credentialInfoProvider != null ? credentialInfoProvider.Data(username, password, context.ServiceName, context.ServiceProvider.CredentialInfoProviderDatabase) : null;
            if (credentialData == null) credentialData = new StringDictionary();
        }

        public string MachineId
        {
            get { return machineId; }
        }

        /// <summary>
        /// The setter lets callers change the flag directly, apart from ticket parsing and
        /// GetTicket.
        /// </summary>
        public bool Authorized
        {
            get { return authorized; }
            set { authorized=value; }
        }

        public string UserName
        {
            get{return username;}
        }

        public string Password
        {
            get { return password; }
        }

        public string[] Roles
        {
            get{return roles;}
            set 
            { 
                roles=value;
            }
        }

        public StringDictionary CredentialData
        {
            get
            {
                return credentialData;
            }
        }

        public DateTime LastAccessed
        {
            get { return lastAccessed; }
        }

    }
}
