/*
 * Keeps one shared registry, reached through Instance, that maps provider names to pick-list
 * settings objects; callers register with RegisterUI and look them up with GetUIObject.
 */
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
    {
    public class PickListUIManager
        {
        Dictionary<string, IPickListDataSettings> m_pickListUIDictionary;
        static readonly PickListUIManager m_pickListUIManager = new PickListUIManager();

        private PickListUIManager()
            {
            m_pickListUIDictionary = new Dictionary<string, IPickListDataSettings>();
            }

        public static PickListUIManager Instance
            {
            get { return m_pickListUIManager; }
            }

        public void RegisterUI(string providerName, IPickListDataSettings ui)
            {
            // The first registration for a name wins; a later call with the same name is silently
            // ignored rather than replacing the entry or throwing.
            if (!m_pickListUIManager.m_pickListUIDictionary.ContainsKey(providerName))
                m_pickListUIManager.m_pickListUIDictionary.Add(providerName, ui);
            }

        public IPickListDataSettings GetUIObject(string key)
            {
            IPickListDataSettings pickListDataSettings = null;
            // An unregistered key leaves the out value null, so callers get null rather than an
            // exception.
            m_pickListUIManager.m_pickListUIDictionary.TryGetValue(key, out pickListDataSettings);
            return pickListDataSettings;
            }
        }
    }
