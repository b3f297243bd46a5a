/*
 * Maps one atom element of the configuration file onto typed properties. Scalar attributes are
 * read and written through the base indexer under the constant names below, and the executors,
 * generators, parameters, shields and caching children come back as collections or as an element.
 * Helper members split the role list, look up the named executor and scan the generators and
 * parameter directions. Compare matches this atom against another one by name and builds change
 * items. It pushes each name onto fields for one check and pops it afterwards, so the nested
 * ParameterData.Compare and ShieldLinkData.Compare calls see the full path.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration.Shields;

namespace MS.Services.Configuration
{
    /// <summary>
    /// One operation of a service: its parameters, executor, generators, shields and caching.
    /// </summary>
    /// <remarks>Element of <see cref="ServiceProviderData.Atoms"/>.</remarks>
    public class AtomData : NamedConfigurationElement, IMSComparable
    {
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public AtomData() { }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="name">Nome do atomo</param>
        public AtomData(string name)
            : base(name)
        { }

        /// <summary>
        /// These string constants must match the attribute names in the configuration file.
        /// </summary>
        private const string descriptionProperty = "description";
        /// <summary>
        /// Scalar attribute names; Compare also uses requiresAuthentication, allowedRoles and
        /// executorName as the field names of its change items.
        /// </summary>
        private const string allowedRolesProperty = "allowedRoles";
        private const string requiresAuthenticationProperty = "requiresAuthentication";
        private const string oneWayProperty = "oneWay";
        private const string returnDataSetProperty = "returnDataSet";
        private const string loggingCategoryNameProperty = "loggingCategoryName";
        private const string categoryProperty = "category";
        private const string executorNameProperty = "executorName";

        /// <summary>
        /// Child element names. Executors, Generators, Parameters and Shields have only getters, so
        /// callers change them through the returned collection, while CachingData can also be
        /// replaced.
        /// </summary>
        private const string executorsProperty = "executors";
        private const string generatorsProperty = "generators";
        private const string parametersProperty = "parameters";
        private const string shieldsProperty = "shields";
        private const string cachingProperty = "caching";

        #region Public Properties

        [ConfigurationPropertyAttribute(descriptionProperty, IsRequired = false)]
        public string Description
        {
            get { return (string)base[descriptionProperty]; }
            set { base[descriptionProperty] = value; }
        }

        /// <summary>
        /// Roles allowed to call the atom, written as "A, B".
        /// </summary>
        [ConfigurationPropertyAttribute(allowedRolesProperty, IsRequired = false)]
        public string AllowedRoles
        {
            get { return (string)base[allowedRolesProperty]; }
            set { base[allowedRolesProperty] = value; }
        }

        /// <summary>
        /// AllowedRoles split at the commas, each role trimmed; empty when no role is set.
        /// </summary>
        public string[] AllowedRolesArray
        {
            get
            {
                // Null and empty both give an empty array, not an array holding one empty role.
                if (string.IsNullOrEmpty(AllowedRoles))
                    return new string[0];
                // Empty entries are kept: "Admin, Users" gives ["Admin", "Users"], but
                // "Admin,,Users" gives three items with an empty string in the middle, and a
                // trailing comma adds an empty last item.
                string[] roles = AllowedRoles.Split(',');
                // Trimming in place removes the space that follows each comma.
                for (int i = 0; i < roles.Length; i++)
                    roles[i] = roles[i].Trim();
                return roles;
            }
        }

        [ConfigurationPropertyAttribute(requiresAuthenticationProperty, IsRequired = false)]
        public bool RequiresAuthentication
        {
            get { return (bool)base[requiresAuthenticationProperty]; }
            set { base[requiresAuthenticationProperty] = value; }
        }

        [ConfigurationPropertyAttribute(oneWayProperty, IsRequired = false)]
        public bool OneWay
        {
            get { return (bool)base[oneWayProperty]; }
            set { base[oneWayProperty] = value; }
        }

        [ConfigurationPropertyAttribute(returnDataSetProperty, IsRequired = false)]
        public bool ReturnDataSet
        {
            get { return (bool)base[returnDataSetProperty]; }
            set { base[returnDataSetProperty] = value; }
        }

        [ConfigurationPropertyAttribute(loggingCategoryNameProperty, IsRequired = false)]
        public string LoggingCategoryName
        {
            get { return (string)base[loggingCategoryNameProperty]; }
            set { base[loggingCategoryNameProperty] = value; }
        }

        [ConfigurationPropertyAttribute(categoryProperty, IsRequired = false)]
        public string Category
        {
            get { return (string)base[categoryProperty]; }
            set { base[categoryProperty] = value; }
        }

        [ConfigurationPropertyAttribute(executorNameProperty, IsRequired = false)]
        public string ExecutorName
        {
            get { return (string)base[executorNameProperty]; }
            set { base[executorNameProperty] = value; }
        }

        [ConfigurationPropertyAttribute(executorsProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<ExecutorData, ExecutorData> Executors
        {
            get { return (NameTypeConfigurationElementCollection<ExecutorData, ExecutorData>)base[executorsProperty]; }
        }

        /// <summary>
        /// The executor named by ExecutorName, or null when there is none.
        /// </summary>
        public ExecutorData ExecutorData
        {
            // A null or empty name returns null without searching Executors; a set name is looked
            // up in that collection.
            get { return string.IsNullOrEmpty(ExecutorName) ? null : Executors.Get(ExecutorName); }
        }

        [ConfigurationPropertyAttribute(generatorsProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<GeneratorData, CustomGeneratorData> Generators
        {
            get { return (NameTypeConfigurationElementCollection<GeneratorData, CustomGeneratorData>)base[generatorsProperty]; }
        }

        [ConfigurationPropertyAttribute(parametersProperty, IsRequired = false)]
        public NamedElementCollection<ParameterData> Parameters
        {
            get { return (NamedElementCollection<ParameterData>)base[parametersProperty]; }
        }

        [ConfigurationPropertyAttribute(shieldsProperty, IsRequired = false)]
        public NamedElementCollection<ShieldLinkData> Shields
        {
            get { return (NamedElementCollection<ShieldLinkData>)base[shieldsProperty]; }
        }

        /// <summary>
        /// Never null: an atom without a caching element gets an empty one.
        /// </summary>
        [ConfigurationPropertyAttribute(cachingProperty, IsRequired = false)]
        public AtomCachingData CachingData
        {
            get { return (AtomCachingData)base[cachingProperty]; }
            set { base[cachingProperty] = value; }
        }

        /// <summary>
        /// True when the atom answers with a web service (SOAP) generator.
        /// </summary>
        public bool IsWebService
        {
            get
            {
                // Stops at the first match. Because of the is test, a generator whose data class
                // derives from WebServiceGeneratorData counts as well, and an atom with no
                // generators gives false.
                foreach (GeneratorData generator in Generators)
                    if (generator is WebServiceGeneratorData)
                        return true;
                return false;
            }
        }

        #endregion Public Properties

        /// <summary>
        /// True when a parameter comes back to the caller (Output, InputOutput or Return).
        /// </summary>
        public bool HasOutputParameters()
        {
            // Every direction other than Input counts, so an atom with no parameters, or with only
            // Input ones, gives false. An InputOutput parameter makes both this method and
            // HasInputParameters true.
            foreach (ParameterData parameter in Parameters)
                if (parameter.Direction != ParameterDirection.Input)
                    return true;
            return false;
        }

        /// <summary>
        /// True when a parameter is read from the caller (Input or InputOutput).
        /// </summary>
        public bool HasInputParameters()
        {
            // Output and Return parameters are skipped, and an atom with no parameters gives
            // false.
            foreach (ParameterData parameter in Parameters)
                if (parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput)
                    return true;
            return false;
        }

        #region IMSComparable

        /// <summary>
        /// Parameters and shield links are compared by name, like ServiceProviderData compares
        /// atoms; the pushed names are popped again, so fields comes back unchanged.
        /// </summary>
        public List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            // Items from all the checks below are gathered here in order: parameters, then shield
            // links, then the three atom attributes.
            List<MSCompareItem> list = new List<MSCompareItem>();

            AtomData newData = data as AtomData;
            // Anything that is not an AtomData, null included, yields an empty list.
            if (newData == null)
                return list;

            // First pass: a parameter present in this atom but absent from data is reported with
            // CompareAction.New at Warning priority.
            foreach (ParameterData oldParameter in this.Parameters)
            {
                // Pushed before the lookup so the name is on top of fields while the item is
                // built, then popped so the next parameter starts from the same path.
                fields.Push(oldParameter.Name);
                if (newData.Parameters.Get(oldParameter.Name) == null)
                    list.Add(new MSCompareItem(CompareType.ParameterData, CompareAction.New, ComparePriority.Warning, fields));
                fields.Pop();
            }

            // Second pass over data's parameters. One missing from this atom is reported with
            // CompareAction.Remove at Blocking priority, and one found in both goes to
            // ParameterData.Compare, which checks its database name, type and direction.
            foreach (ParameterData newParameter in newData.Parameters)
            {
                fields.Push(newParameter.Name);
                ParameterData oldParameter = this.Parameters.Get(newParameter.Name);
                if (oldParameter == null)
                    list.Add(new MSCompareItem(CompareType.ParameterData, CompareAction.Remove, ComparePriority.Blocking, fields));
                else
                    list.AddRange(oldParameter.Compare(newParameter, fields));
                fields.Pop();
            }

            // Only data's shield links are walked, so a link that exists only in this atom adds no
            // item. A link missing here is Remove at Warning, and a link found in both goes to its
            // own Compare.
            foreach (ShieldLinkData newLink in newData.Shields)
            {
                fields.Push(newLink.Name);
                ShieldLinkData oldLink = this.Shields.Get(newLink.Name);
                if (oldLink == null)
                    list.Add(new MSCompareItem(CompareType.ShieldLinkData, CompareAction.Remove, ComparePriority.Warning, fields));
                else
                    list.AddRange(oldLink.Compare(newLink, fields));
                fields.Pop();
            }

            // A change in whether authentication is required is Blocking, while the role and
            // executor changes below are Warnings. The bool values are passed as their ToString
            // text, "True" or "False".
            if (RequiresAuthentication != newData.RequiresAuthentication)
            {
                fields.Push(requiresAuthenticationProperty);
                list.Add(new MSCompareItem(CompareType.AtomData, ComparePriority.Blocking, fields, newData.RequiresAuthentication.ToString(), RequiresAuthentication.ToString()));
                fields.Pop();
            }

            // This is a plain string comparison, so "A,B" and "A, B" count as a change even though
            // AllowedRolesArray gives the same roles for both.
            if (AllowedRoles != newData.AllowedRoles)
            {
                fields.Push(allowedRolesProperty);
                list.Add(new MSCompareItem(CompareType.AtomData, ComparePriority.Warning, fields, newData.AllowedRoles, AllowedRoles));
                fields.Pop();
            }

            if (ExecutorName != newData.ExecutorName)
            {
                // The pushed attribute name marks which property the item refers to.
                fields.Push(executorNameProperty);
                list.Add(new MSCompareItem(CompareType.AtomData, ComparePriority.Warning, fields, newData.ExecutorName, ExecutorName));
                fields.Pop();
            }

            return list;
        }

        #endregion IMSComparable
    }
}
