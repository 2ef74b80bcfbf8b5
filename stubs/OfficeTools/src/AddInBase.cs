// Stand-in for the VSTO runtime (Microsoft.Office.Tools.Common), not served: the base of an Office add-in. The host
// (here the example, as VSTO's loader does) constructs the add-in with a factory and a service provider that holds the
// host's objects, then calls IEntryPoint's Initialize, InitializeDataBindings and FinishInitialization; ribbons are
// created and loaded during Initialize, as Office asks for them before the add-in's Startup.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
    /// <summary>Data cache of a document-level host; an application add-in has none (DataHost is null).</summary>
    public interface ICachedDataHost
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    public abstract class AddInBase : IEntryPoint, ISupportInitialize
    {
        private readonly Factory _factory;
        private readonly IServiceProvider _services;
        private readonly List<IRibbonExtension> _ribbons = new List<IRibbonExtension>();

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            _factory = factory;
            _services = serviceProvider;
            Identifier = identifier;
        }

        public string Identifier { get; }
        public ICachedDataHost DataHost => null;
        /// <summary>The ribbons Office loaded for this add-in (the host presses their buttons).</summary>
        public IReadOnlyList<IRibbonExtension> RibbonObjects => _ribbons;

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected virtual void Initialize() { }
        protected virtual void InitializeDataBindings() { }
        protected virtual void FinishInitialization() { }
        protected virtual void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);
        protected virtual void OnShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);
        /// <summary>The object other code gets from this add-in's COM entry (none unless overridden).</summary>
        protected virtual object RequestComAddInAutomationService() => null;

        /// <summary>Every ribbon class of the add-in's assembly with a parameterless constructor.</summary>
        protected virtual IRibbonExtension[] CreateRibbonObjects() =>
            GetType().Assembly.GetTypes()
                .Where(t => typeof(RibbonBase).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (IRibbonExtension)Activator.CreateInstance(t)).ToArray();

        protected T GetHostItem<T>(Type type, string name) => (T)_services.GetService(type);

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>What Office gets when it reads the add-in's Object property.</summary>
        public object ComAddInObject => RequestComAddInAutomationService();

        void IEntryPoint.Initialize()
        {
            Initialize();
            foreach (var ribbon in CreateRibbonObjects())
            {
                _ribbons.Add(ribbon);
                (ribbon as RibbonBase)?.OnLoad();
            }
        }
        void IEntryPoint.InitializeDataBindings() => InitializeDataBindings();
        void IEntryPoint.FinishInitialization() => FinishInitialization();
        void IEntryPoint.OnShutdown() => OnShutdown();
    }

    /// <summary>What VSTO hands to an add-in to create its host controls.</summary>
    public class Factory
    {
        private readonly RibbonFactory _ribbonFactory = new RibbonFactory();
        public RibbonFactory GetRibbonFactory() => _ribbonFactory;
        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItem, string primaryCookie, string identifier, object containerComponent)
            => new CustomTaskPaneCollection();
    }
}
