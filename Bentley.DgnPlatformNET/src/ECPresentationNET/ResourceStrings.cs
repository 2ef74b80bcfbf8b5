/*
 * Lazily builds one shared instance that wraps a ResourceManager over the
 * DisplayCommandsUserSettings resource set, and each property fetches one label string by key.
 * Content providers return these strings as their display labels, and the manager and some
 * providers compare labels to tell providers apart.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    class ResourceStrings
        {
        ResourceManager m_rMgr;

        private ResourceStrings()
            {
            // The assembly is found through a type it contains, so resources come from whichever
            // assembly holds that type.
            var assm = System.Reflection.Assembly.GetAssembly(typeof(DisplayCommandsUserSettingsProvider));
            // The base name must equal the embedded resource's full name. Lookups then use the
            // current UI culture.
            m_rMgr = new System.Resources.ResourceManager("Bentley.DgnPlatformNET.ECPresentationNET.DisplayCommandsUserSettings", assm);
            }

        private static ResourceStrings s_resourceStrings;

        public static ResourceStrings Instance
            {
            get
                {
                // Created on first access. Later calls reuse the same instance and its
                // ResourceManager.
                if (null == s_resourceStrings)
                    {
                    s_resourceStrings = new ResourceStrings();
                    }

                return s_resourceStrings;
                }
            }

        // list of resource accessors go here
        public string Lable_Elements
            {
            get
                {
                // Each key matches its property name, spelling "Lable" included. Renaming either
                // side breaks the lookup, because GetString returns null for an absent key.
                return m_rMgr.GetString("Lable_Elements");
                }
            }
        public string Lable_ItemTypes
            {
            get
                {
                return m_rMgr.GetString("Lable_ItemTypes");
                }
            }
        public string Lable_File
            {
            get
                {
                return m_rMgr.GetString("Lable_File");
                }
            }
        public string Lable_Levels
            {
            get
                {
                return m_rMgr.GetString("Lable_Levels");
                }
            }
        public string Lable_Model
            {
            get
                {
                return m_rMgr.GetString("Lable_Model");
                }
            }
        public string Lable_Links
            {
            get
                {
                return m_rMgr.GetString("Lable_Links");
                }
            }
        public string Lable_DomainProperties
            {
            get
                {
                return m_rMgr.GetString("Lable_DomainProperties");
                }
            }
        /// <summary>
        /// DomainPropertiesProvider and DgnGeneralProvider compare DisplayLabel against this string
        /// to skip providers while scanning, so it should stay distinct from the other labels.
        /// </summary>
        public string Lable_DgnGeneral
            {
            get
                {
                return m_rMgr.GetString("Lable_DgnGeneral");
                }
            }
        public string Lable_View
            {
            get
                {
                return m_rMgr.GetString("Lable_View");
                }
            }
        public string Lable_References
            {
            get
                {
                return m_rMgr.GetString("Lable_References");
                }
            }
        }
    }
