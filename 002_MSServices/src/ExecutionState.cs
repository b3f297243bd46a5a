/*
 * Defines the XML-serializable record of one request's execution: title, time stamp, machine,
 * caller identity, and name/value lists for parameters, persistent values, credentials,
 * environment, execution details and exceptions. ToString turns the object into XML text, and
 * Create reads that text back with the same XmlSerializer mapping. Both directions therefore
 * depend on the element and attribute names declared on the fields. GetCredentialData looks up one
 * persistent entry and returns it decrypted with the service provider's symmetric algorithm.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using MS.Services.Properties;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography;

namespace MS.Services
{
    /// <summary>
    /// A single name/value pair, written as an element carrying Name and Value attributes.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(TypeName = "NameValueType", Namespace = "MS.Services")]
    [XmlRootAttribute()]
    public class NameValueType
    {

        /// <summary>
        /// Unqualified form writes the attribute without a namespace prefix.
        /// </summary>
        [XmlAttribute(Form = XmlSchemaForm.Unqualified, AttributeName = "Name")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Name;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlAttribute(Form = XmlSchemaForm.Unqualified, AttributeName = "Value")]
        public string Value;
    }

    [Serializable]
    [XmlTypeAttribute(TypeName = "Request", Namespace = "MS.Services")]
    [XmlRootAttribute()]
    public class ExecutionState
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Title")]
        public string Title;

        /// <summary>
        /// The time stamp is held as plain text, so no date format is enforced when it is read or
        /// written.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "TimeStamp")]
        public string m_timeStamp;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Machine")]
        public string Machine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "AuthenticationType")]
        public string AuthenticationType;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "IdentityName")]
        public string IdentityName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "IsAuthenticated")]
        public string IsAuthenticated;

        /// <summary>
        /// XmlElement on a list writes each item as its own repeated Parameter element directly
        /// under the root, with no wrapping element; the other lists below follow the same layout
        /// under their own names.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Parameter")]
        public List<NameValueType> ParameterCollection;


        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Persistent")]
        public List<NameValueType> PersistentCollection;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Credential")]
        public List<NameValueType> CredentialCollection;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Environment")]
        public List<NameValueType> EnvironmentCollection;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Execution")]
        public List<NameValueType> ExecutionCollection;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Service")]
        public string Service;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Atom")]
        public string Atom;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Extension")]
        public ExtensionType? Extension;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(Form = XmlSchemaForm.Unqualified, ElementName = "Exception")]
        public List<NameValueType> ExceptionCollection;

        public override string ToString()
        {
            XmlSerializer ser = new XmlSerializer(typeof(ExecutionState));
            StringBuilder builder = new StringBuilder();
            // The StringWriter appends straight into the builder, and because StringWriter reports
            // UTF-16, the XML declaration in the result names utf-16 as the encoding.
            ser.Serialize(new StringWriter(builder), this);
            return builder.ToString();
        }

        public string GetCredentialData()
        {
            // Returns on the first entry whose Name equals Resources.CookieName.
            // PersistentCollection must be non-null here, since the foreach dereferences it.
            foreach (NameValueType value in this.PersistentCollection)
            {
                if (value.Name == Resources.CookieName)
                {
                    // Decrypts with the symmetric provider named by the service provider's
                    // configuration, so the stored value must have been encrypted with that same
                    // provider.
                    return Cryptographer.DecryptSymmetric(BriteZaFactory.CreateServiceProvider().SymmetricEncryptionName, value.Value);
                }
            }
            // When no entry matches, the result is an empty string rather than null.
            return "";
        }

        public static ExecutionState Create(string xmlText) {            
            
            XmlSerializer ser = new XmlSerializer(typeof (ExecutionState));
            XmlReader reader = XmlReader.Create(new StringReader(xmlText));
            
            // Malformed XML, or content that does not fit the mapping, makes Deserialize throw
            // InvalidOperationException.
            return (ExecutionState)ser.Deserialize(reader);
        }
    }


}
