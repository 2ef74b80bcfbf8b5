using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    /// <summary>
    /// Display label based predicate for searching type
    /// </summary>
    struct DisplayLabelPredicate
        {
        /// <summary>
        /// Matches providers by display label, ignoring case under the current culture.
        /// </summary>
        private string m_displayLable;
        public DisplayLabelPredicate(string displayLable)
            {
            m_displayLable = displayLable;
            }

        public bool IsMatch(IClassPickerContentProvider contentProvider)
            {
            // Labels are localized, so a match depends on the current culture's strings.
            return String.Equals(contentProvider.DisplayLabel, m_displayLable, StringComparison.CurrentCultureIgnoreCase);
            }
        }
    /// <summary>
    /// This can be use to hold,access,serialize and deserialize all supported schema provider by our classpicker dialog.
    /// </summary>
    public partial class ClassPickerContentManager
        {
        //! List of providers
        private List<IClassPickerContentProvider> m_providers = new List<IClassPickerContentProvider>();
        //! Local static reference
        private static ClassPickerContentManager s_contentManager = null;
        //! Local reference that will hold default provider
        private static IClassPickerContentProvider s_defaultProvider = null;

        //! register new provider to the list
        public static void RegisterContentProvider(IClassPickerContentProvider contentProvider)
            {
            // Goes through AddContentProvider, so the provider is placed before the last two
            // entries.
            Instance.AddContentProvider(contentProvider);
            }
        //! remove provider from the list
        public static void UnRegisterContentProvider(IClassPickerContentProvider contentProvider)
            {
            // Removal is by display label, not identity: whichever provider first carries the same
            // label, ignoring case, is removed.
            IClassPickerContentProvider exists = Instance.GetByDisplayLable(contentProvider.DisplayLabel);
            if (exists != null)
                Instance.m_providers.Remove(exists);
            }

        //! default provider for classpicker
        public static IClassPickerContentProvider DefaultProvider
            {
            set
                {
                // The value must already be registered; it is matched by ID.
                IClassPickerContentProvider exists = Instance.GetByID(value.ID);
                if (exists == null)
                    throw new ArgumentException("Input provider doesn't exist");

                // The stored provider is the registered instance found by ID.
                s_defaultProvider = exists;
                }
            get
                {
                // Null until a default has been set.
                if (s_defaultProvider == null)
                    return null;

                // Looked up again by ID, so this returns null once the default provider has been
                // unregistered.
                return Instance.GetByID(s_defaultProvider.ID);
                }
            }

        /// <summary>
        /// Singleton Instance for manager, it will auto register default providers to the local list
        /// </summary>
        public static ClassPickerContentManager Instance
            {
            get
                {
                // The built-in providers are registered on first access, with no locking.
                // DomainProperties and DgnGeneral go last because they claim only schemas no
                // earlier provider owns, and AddContentProvider keeps them at the end.
                if (s_contentManager == null)
                    {
                    s_contentManager = new ClassPickerContentManager();
                    s_contentManager.m_providers.Add(new ItemTypeProvider());
                    s_contentManager.m_providers.Add(new ElementProvider());
                    s_contentManager.m_providers.Add(new FileProvider());
                    s_contentManager.m_providers.Add(new ModelProvider());
                    s_contentManager.m_providers.Add(new ReferenceProvider());
                    s_contentManager.m_providers.Add(new ViewProvider());
                    s_contentManager.m_providers.Add(new LevelProvider());
                    s_contentManager.m_providers.Add(new DesignLinksProvider());
                    s_contentManager.m_providers.Add(new DomainPropertiesProvider());
                    s_contentManager.m_providers.Add(new DgnGeneralProvider());
                    }
                return s_contentManager;
                }
            }

        /// <summary>
        /// This will make sure managers always contains all other provider in its last after adding any custom provider.
        /// This is needed since we need to scan whole classes and exclude all other supported schema classes. Custom provider is valid exception there.
        /// If anyone wants to add provider before them then use RegisterContentProvider
        /// </summary>
        /// <param name="provider">provider that we need to add in the list</param>
        public void AddContentProvider(IClassPickerContentProvider provider)
            {
            // Removing first means re-adding a provider moves it rather than listing it twice.
            m_providers.Remove(provider);

            // This is the live list, not a copy.
            List<IClassPickerContentProvider> localproviders = m_providers;
            int providers = localproviders.Count;
            // Inserts just before the last two entries, the DomainProperties and DgnGeneral
            // catch-alls. For example, with the ten built-in providers the new one goes to index 8
            // and the two catch-alls move to 9 and 10. The list needs at least two entries.
            localproviders.Insert(providers - 2, provider);
            }

        /// <summary>
        /// Fast getter property to get local providers list
        /// </summary>
        public List<IClassPickerContentProvider> ContentProviders
            {
            get
                {
                // Returns the live list, so changes by callers affect the registry directly.
                return m_providers;
                }
            }

        /// <summary>
        /// Check for label if it exists within supported provider list or not.
        /// </summary>
        /// <param name="displayLabel">String that we need to search through local providers list</param>
        /// <returns>exist or not </returns>
        public bool IsExists(string displayLabel)
            {
            // True when any provider's label matches, ignoring case.
            return null != GetByDisplayLable(displayLabel);
            }

        /// <summary>
        /// Get list of providers that support specific schema
        /// </summary>
        /// <param name="schema">Schema that we need to check for all supporting providers</param>
        /// <returns></returns>
        public List<IClassPickerContentProvider> GetSupportedContentProviders(IECSchema schema)
            {
            List<IClassPickerContentProvider> supportedProviders = new List<IClassPickerContentProvider>();
            // Results follow registration order; a schema can be claimed by more than one
            // provider.
            foreach (var provider in Instance.m_providers)
                {
                if (provider.IsSchemaSuppported(schema))
                    supportedProviders.Add(provider);
                }

            return supportedProviders;
            }

        /// <summary>
        /// Get specific system provider based on input enum
        /// </summary>
        /// <param name="providerType">Enum that we need to search through local providers list</param>
        /// <returns></returns>
        public IClassPickerContentProvider GetSystemProvider(SystemContentProvider providerType)
            {
            // Returns the first match, or null. Providers built with the public constructors are
            // NonSystem and match only that value.
            foreach (var provider in m_providers)
                {
                if (provider.ProviderType == providerType)
                    return provider;
                }
            return null;
            }
        }
    }
