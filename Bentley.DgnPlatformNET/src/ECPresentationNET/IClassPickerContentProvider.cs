using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Specifications;
using Bentley.ECObjects;
using Bentley.ECObjects.Standards;

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    /// <summary>
    /// Abstract class for Classpicker content provider. You can have SchemaProvider or uncommon ClassPickerContentProvider.
    /// When you inherit from this and override sufficient methods to meet your needs, it will be able to be used with this utility.
    /// </summary>
    abstract public class IClassPickerContentProvider
        {
        //! Identifier for this provider
        private Guid                    m_id;
        //! System provider or Schema or uncommon
        private SystemContentProvider   m_sysProvider = SystemContentProvider.NonSystem;

        /// <summary>
        /// Mention set of supported Schema for content provider
        /// </summary>
        protected List<string>                              m_supportedSchemas = new List<string>();

        /// <summary>
        /// Check whether we need to include abstract classes from the provider list or not.
        /// </summary>
        protected bool                                      m_includeAbstract;

        /// <summary>
        /// Check whether we need to include referenced base classes from the provider list or not.
        /// </summary>
        protected bool                                      m_includeRefBaseClasses;

        /// <summary>
        /// If you need display rule then it should be false. Otherwise, it should be true.
        /// </summary>
        protected bool                                      m_skipDisplayRules;

        /// <summary>
        /// Support fast lookup of classes. It is mapping between schema and classes.
        /// </summary>
        protected Dictionary<string,List<IECClass>>         m_classMap = new Dictionary<string, List<IECClass>>();

        /// <summary>
        /// Add supported host type for this content provider
        /// </summary>
        protected DgnECHostType                             m_hostType = DgnECHostType.Element;

        /// <summary>
        /// Input list of classes that we need to skip in consideration of classPickerDialog
        /// </summary>
        protected List<string>                              m_skipClasses = new List<string>();
        

        /// <summary>
        /// Constructor will create unique ID
        /// </summary>
        public IClassPickerContentProvider()
            {
            // A provider built this way has no host type until a derived class assigns m_hostType;
            // each instance gets its own ID, so two providers never compare equal by ID.
            m_id            = Guid.NewGuid( );
            this.m_hostType = DgnECHostType.None;
            }

        /// <summary>
        /// ClassPicker content provider based on hostType
        /// </summary>
        public IClassPickerContentProvider(DgnECHostType hostType)
            {
            // Each instance gets a fresh ID, which is how the manager and the default-provider
            // setting tell providers apart.
            m_id                = Guid.NewGuid( );
            this.m_hostType     = hostType;
            }

        /// <summary>
        /// Constructor that convert SystemContentProvider to local enum and identify unique ID
        /// </summary>
        internal IClassPickerContentProvider(SystemContentProvider providerType)
            {
            // Only system providers come through here; m_sysProvider otherwise stays NonSystem,
            // which GetSystemProvider relies on.
            m_id             = Guid.NewGuid( );
            m_sysProvider    = providerType;

            // Maps the system category to the host whose EC instances the picker offers. ItemType,
            // Element, DomainProperties, DgnGeneral and any unlisted value all map to Element.
            switch (providerType)
                {
                case (SystemContentProvider.ItemType):                  // fall through
                case (SystemContentProvider.Element):                   // fall through
                case (SystemContentProvider.DomainProperties):          // fall through
                case (SystemContentProvider.DgnGeneral):
                    this.m_hostType = DgnECHostType.Element;
                    break;
                case (SystemContentProvider.Level):
                    this.m_hostType = DgnECHostType.Level;
                    break;
                case (SystemContentProvider.File):
                    this.m_hostType = DgnECHostType.File;
                    break;
                case (SystemContentProvider.Model):
                    this.m_hostType = DgnECHostType.Model;
                    break;
                // References are hosted on the model reference, not the model, even though both
                // categories read DgnModelSchema.
                case (SystemContentProvider.Reference):
                    this.m_hostType = DgnECHostType.ModelReference;
                    break;
                case (SystemContentProvider.View):
                    this.m_hostType = DgnECHostType.View;
                    break;
                case (SystemContentProvider.DesignLinks):
                    this.m_hostType = DgnECHostType.Link;
                    break;
                default:
                    this.m_hostType = DgnECHostType.Element;
                    break;
                }
            }

        /// <summary>
        /// Basically schemas have lots of classes. We neede some filteration logic to identify certain supported classes
        /// </summary>
        /// <param name="supportedClass">class that we need to consider for further filteration</param>
        /// <returns>return true for supported classes.</returns>
        private bool IsClassSuppported(IECClass supportedClass)
            {
            // The schema test comes first so classes from schemas this provider does not own are
            // rejected before any attribute lookups.
            if (!IsSchemaSuppported(supportedClass.Schema))
                return false;

            // Names are matched exactly and case-sensitively against m_skipClasses.
            if (m_skipClasses.Contains(supportedClass.Name))
                return false;

            // A class can opt out of every picker category by carrying this custom attribute.
            if (null != supportedClass.GetCustomAttributes("DgnCustomAttributes", "SkipIClassPickerContentProvider"))
                return false;

            // Structs and custom-attribute classes are never offered, whatever the other flags
            // say.
            if (!supportedClass.IsStruct && !supportedClass.IsCustomAttribute)
                {
                // Non-domain classes are offered only when m_includeAbstract is set.
                if (!m_includeAbstract && !supportedClass.IsDomainClass) 
                    return false;

                // A class whose DisplayOptions mark it hidden is left out; no DisplayOptions means
                // shown.
                var displayOptions = DisplayOptions.Get(supportedClass);
                if (displayOptions != null && displayOptions.Hidden == true)
                    return false;

                return true;
                }
            return false;
            }
        /// <summary>
        /// Get list of class that is satisfy all filteration logic
        /// </summary>
        /// <param name="supportedSchema">schema that we are currently iterating</param>
        /// <returns>List of classes that we need to show in class picker dialog box.</returns>
        public virtual List<IECClass> GetClassList(IECSchema supportedSchema)
            {
            // Returns null, not an empty list, for a schema this provider does not own; callers
            // must tell the two apart.
            if (!IsSchemaSuppported(supportedSchema))
                return null;

            // The result is cached per schema name for the life of the provider, so later changes
            // to the flags or m_skipClasses do not affect schemas already listed. The same list
            // instance is returned every time.
            if (m_classMap.ContainsKey(supportedSchema.Name))
                return m_classMap[supportedSchema.Name];

            List<IECClass> classes = new List<IECClass>();

            // An empty list is cached when no class passes the filter.
            foreach (var supportedClass in supportedSchema.GetClasses())
                {
                if (IsClassSuppported(supportedClass))
                    classes.Add(supportedClass);
                }

            m_classMap.Add(supportedSchema.Name,classes);
            return classes;
            }

        /// <summary>
        /// Check for certain schemas are supported or not. 
        /// If you are overriding the getclasses method then you need to override IsSchemaSuppported method as well.
        /// </summary>
        /// <param name="supportedSchema">Schema that we need to check for support</param>
        /// <returns></returns>
        public virtual bool IsSchemaSuppported(IECSchema supportedSchema)
            {
            // A provider that neither lists schemas nor overrides this method throws on first use
            // rather than supporting nothing.
            if (m_supportedSchemas != null && m_supportedSchemas.Count > 0)
                return m_supportedSchemas.Contains(supportedSchema.Name);

            throw new Exception("m_supportedSchemas is not initialize. Either supply list of supported schemas or override IClassPickerContentProvider::IsSchemaSuppported");
            }

        //! Identifier for use in classpicker dialog to identify uniquely. 
        public Guid ID {
            // Fixed at construction; used by the manager to find and compare providers.
            get { return m_id; }
        }

        //! It will provide known type of ClassPickerContentProvider. Basically few classes are handled via system provider. 
        public SystemContentProvider ProviderType {
            // NonSystem for providers built with the public constructors.
            get { return m_sysProvider; }
        }

        /// <summary>
        /// Check weather we need to include abstract classes from the provider list or not.
        /// </summary>
        public bool IncludeAbstractClasses {
            get { return m_includeAbstract; }
            set { m_includeAbstract = value; }
        }

        /// <summary>
        /// Check weather we need to include referenced base classes from the provider list or not.
        /// </summary>
        public bool IncludeReferencedBaseClasses {
            get { return m_includeRefBaseClasses; }
            set { m_includeRefBaseClasses = value; }
        }

        /// <summary>
        /// If you need display rule then need false. Otherwise, true.
        /// </summary>
        public bool SkipDisplayRules {
            // Read-only from outside; only derived classes set m_skipDisplayRules.
            get { return m_skipDisplayRules; }
        }

        //! It will provide corresponding host type of ECClasses that matters most for further consideration like classpickerdialog
        public virtual DgnECHostType HostType {
            get { return m_hostType; }
        }

        //! will be use for either to show in classpicker dialog or not
        public abstract string DisplayLabel { get; }

        //! will be use for tree like hierarchy to show in classpicker dialog
        public abstract System.Windows.Media.ImageSource Icon { get; }
        }
    }
