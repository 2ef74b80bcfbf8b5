/*
 * Lets a subclass supply three helper providers to the publisher. The subclass must implement the
 * engine-info provider, while the icon-library and rights providers default to null. Each internal
 * getter calls its overridable factory on first use and caches the result in a field, so later
 * calls reuse the same object.
 */
namespace Bentley.DgnIModelNET
{
    using System;
    using System.Runtime.InteropServices;
    
    
    public abstract class IIModelPublishingProvider : IDisposable
    {
        private IDgnFileSupplyRightProvider m_RightsProvider;
        private IDgnIconLibsProvider m_IconLibsProvider;
        private IIModelEngineInfoProvider m_EngineInfoProvider;
        public IIModelPublishingProvider()
        {
            m_RightsProvider = null;
            m_IconLibsProvider = null;
            m_EngineInfoProvider = null;
        }

        protected abstract IIModelEngineInfoProvider _GetEngineInfoProvider();

        protected virtual IDgnIconLibsProvider _GetIconLibProvider()
        {
            return null;
        }

        protected virtual IDgnFileSupplyRightProvider _GetRightsProvider()
        {
            return null;
        }

        internal IIModelEngineInfoProvider GetEngineInfoProvider()
        {
            // A null cache triggers the factory. If the override returns null, the field stays
            // null and the factory is called again on the next request.
            if (m_EngineInfoProvider == null)
            {
                m_EngineInfoProvider = _GetEngineInfoProvider();
            }

            return m_EngineInfoProvider;
        }

        internal IDgnIconLibsProvider GetIconLibProvider()
        {
            if (m_IconLibsProvider == null)
            {
                m_IconLibsProvider = _GetIconLibProvider();
            }

            return m_IconLibsProvider;
        }

        internal IDgnFileSupplyRightProvider GetRightsProvider()
        {
            if (m_RightsProvider == null)
            {
                m_RightsProvider = _GetRightsProvider();
            }

            return m_RightsProvider;
        }
        
        /// <summary>
        /// Empty, so disposing releases nothing, including the cached providers.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
