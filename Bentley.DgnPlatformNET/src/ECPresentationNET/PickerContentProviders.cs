using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects;
using Bentley.ECObjects.Standards;
using System.Windows.Media;

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    /// <summary>
    /// Content Provider for Element classes
    /// </summary>
    class ElementProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Local list of supportedBaseSchemas
        /// </summary>
        private List<string> m_supportedBaseSchemas = new List<string>();

        /// <summary>
        /// Constructor for ElementProvider
        /// </summary>
        public ElementProvider()
            : base(SystemContentProvider.Element)
            {
            // Elements list base classes from referenced schemas as well.
            this.m_includeRefBaseClasses        = true;
            m_hostType                          = DgnECHostType.Element;
            // A schema is owned by this provider if its name is in this list.
            m_supportedSchemas.Add("BaseElementSchema");
            m_supportedSchemas.Add("DgnElementSchema");
            m_supportedSchemas.Add("DgnRasterSchema");
            m_supportedSchemas.Add("MRMeshSchema");
            m_supportedSchemas.Add("DgnPointCloudSchema");
            m_supportedSchemas.Add("RfaElementSchema");
            m_supportedSchemas.Add("ScalableMeshSchema");
            m_supportedSchemas.Add("TerrainModel");
            m_supportedSchemas.Add("ExtendedElementSchema");
            m_supportedSchemas.Add("SmartFeaturesSchema");
            m_supportedSchemas.Add("DgnComponentSchema");
            m_supportedSchemas.Add("CifElementSchema");
            m_supportedSchemas.Add("CivilSchema");
            // A schema that references either of these base schemas is also treated as an element
            // schema.
            m_supportedBaseSchemas.Add("CivilSchema");
            m_supportedBaseSchemas.Add("CifElementSchema");

            // Element schemas also contain classes that belong to other categories or are not
            // meant for picking; these names are dropped from the element list.
            m_skipClasses.Add("MstnViewGroupProperties");
            m_skipClasses.Add("MstnIndexedView");
            m_skipClasses.Add("DisplayStyle");
            m_skipClasses.Add("MstnViewGroup");
            m_skipClasses.Add("MstnRasterFrame");
            m_skipClasses.Add("DgnRaster");
            m_skipClasses.Add("MstnMrMeshProperties");
            m_skipClasses.Add("DgnDisplayPointCloud");
            m_skipClasses.Add("RfaElementProperties");
            m_skipClasses.Add("RfaFamilyProperties");
            m_skipClasses.Add("MstnScMeshProperties");
            }

        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            // The label is read on every access; other providers and the manager compare these
            // strings to identify categories.
            get { return ResourceStrings.Instance.Lable_Elements; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                // The icon is requested at 16 pixels.
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("Elements", 16);
                }
            }

        /// <summary>
        /// Override for certain schemas are supported and scan referenced Element sub schemas
        /// </summary>
        /// <param name="supportedSchema">Schema that we need to check for support</param>
        /// <returns></returns>
        public override bool IsSchemaSuppported(IECSchema supportedSchema)
            {
            // Exact name matches are checked first; only then are referenced schemas scanned, one
            // level deep.
            if (m_supportedSchemas.Contains(supportedSchema.Name))
                return true;

            var baseSchemas = supportedSchema.GetReferencedSchemas();
            foreach (var baseSchema in baseSchemas)
                {
                if (m_supportedBaseSchemas.Contains(baseSchema.Name))
                    return true;
                }

            return false;
            }
        }

    /// <summary>
    /// Content Provider for ItemType classes
    /// </summary>
    class ItemTypeProvider : IClassPickerContentProvider
        {
        //! Drop the cached classes of the changed item type library
        private void OnItemTypeLibraryChanged(Object sender, ItemTypeLibraryChangedEventArgs args)
            {
            // After is used when present, so added and changed libraries use the new schema; a
            // deleted library falls back to Before.
            ItemTypeLibrary library = (args.After != null) ? args.After : args.Before;
            if ((library == null) || (library.ECSchema == null))
                {
                return;
                }

            // Removing the cached classes for the schema corresponding to the
            // item type library that had got changed.
            if (m_classMap.ContainsKey(library.ECSchema.Name))
                {
                // Dropping the entry makes the next GetClassList rebuild the list from the current
                // schema.
                m_classMap.Remove(library.ECSchema.Name);
                }
            }
        
        /// <summary>
        /// Constructor for ItemTypeProvider
        /// </summary>
        public ItemTypeProvider() :base(SystemContentProvider.ItemType)
            {
            // Subscribes to a static event, so this provider stays referenced for as long as the
            // event source lives.
            ItemTypeLibrary.ItemTypeLibraryChanged += OnItemTypeLibraryChanged;
            }

        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_ItemTypes; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("Library", 16); 
                }
            }

        /// <summary>
        /// Override for certain schemas are supported and scan custom attribute check for ItemType
        /// </summary>
        /// <param name="supportedSchema">Schema that we need to check for support</param>
        /// <returns></returns>
        public override bool IsSchemaSuppported(IECSchema supportedSchema)
            {
            // Item type schemas are recognised only by this full-name prefix, with an ordinal,
            // case-sensitive match; no schema list is needed.
            return supportedSchema.FullName.StartsWith("DgnCustomItemTypes_");
            }
        }

    /// <summary>
    /// Content Provider for DomainProperties classes
    /// </summary>
    class DomainPropertiesProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Constructor for DomainPropertiesProvider
        /// </summary>
        public DomainPropertiesProvider() :base(SystemContentProvider.DomainProperties)
            {
            // Domain property classes are offered even when they are not domain classes.
            this.m_includeAbstract               = true;
            this.m_includeRefBaseClasses         = true;
            }

        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_DomainProperties; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("Items", 16);
                }
            }

        /// <summary>
        /// Override for certain schemas are supported
        /// </summary>
        /// <param name="supportedSchema">Schema that we need to check for support</param>
        /// <returns></returns>
        public override bool IsSchemaSuppported(IECSchema supportedSchema)
            {
            // A schema owned by any other category, except this one and DgnGeneral, is not a
            // domain properties schema. Skipping those two avoids each asking the other and
            // recursing.
            foreach(var contentProvider in ClassPickerContentManager.Instance.ContentProviders)
                {
                // Providers are recognised by their localized label, so two providers with the
                // same label are both skipped.
                if ((contentProvider.DisplayLabel == ResourceStrings.Instance.Lable_DomainProperties) || (contentProvider.DisplayLabel == ResourceStrings.Instance.Lable_DgnGeneral))
                    continue;

                if (contentProvider.IsSchemaSuppported(supportedSchema))
                    return false;
                }

            // An explicit IsItemsSchema flag set to true takes a schema in even if it is a
            // delivered platform schema.
            var itemClassSchemaIdAttr = supportedSchema.GetCustomAttributes("Bentley_Standard_CustomAttributes", "ItemsSchemaIdentifier");
            if (null != itemClassSchemaIdAttr)
                {
                // The property may be missing, null, or false; only a stored true counts.
                if (null != itemClassSchemaIdAttr["IsItemsSchema"] && !itemClassSchemaIdAttr["IsItemsSchema"].IsNull && (bool)itemClassSchemaIdAttr["IsItemsSchema"].NativeValue == true)
                    return true;
                }

            // Otherwise only schemas not marked as delivered by the platform are domain properties
            // schemas.
            return (null == supportedSchema.GetCustomAttributes("DgnCustomAttributes", "IsDgnPlatformDeliveredSchema"));
            }
        }

    /// <summary>
    /// Content Provider for DgnFile classes
    /// </summary>
    class FileProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Constructor for FileProvider
        /// </summary>
        public FileProvider()
            : base(SystemContentProvider.File)
            {
            m_hostType = DgnECHostType.File;

            m_supportedSchemas.Add("DgnFileSchema");
            }

        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_File; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("V8File", 16);
                }
            }
        }

    /// <summary>
    /// Content Provider for DgnLevel classes
    /// </summary>
    class LevelProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Constructor for LevelProvider
        /// </summary>
        public LevelProvider()
            : base(SystemContentProvider.Level)
            {
            // Level classes are listed without display rules.
            m_skipDisplayRules = true;
            m_hostType = DgnECHostType.Level;
            
            m_supportedSchemas.Add("DgnLevelSchema");
            }

        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_Levels; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("Level", 16);
                }
            }
        }

    /// <summary>
    /// Content Provider for DgnModel classes
    /// </summary>
    class ModelProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Variable that provide class that should be remove at certain instant.
        /// </summary>
        IECClass m_refClass;

        /// <summary>
        /// Constructor for ModelProvider
        /// </summary>
        public ModelProvider()
            : base(SystemContentProvider.Model)
            {
            // Holds the AttachmentModelProperties class once found, so the removal search runs
            // only once per provider.
            this.m_refClass = null;

            m_hostType = DgnECHostType.Model;

            m_supportedSchemas.Add("DgnModelSchema");
            }
        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_Model; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("DesignModel", 16);
                }
            }

        //! Override for GetClassList to filter attachmentmodel classes. 
        public override List<IECClass> GetClassList(IECSchema supportedSchema)
            {
            // The base call fills m_classMap for this schema, so the indexer on the next line
            // cannot miss.
            if (null == base.GetClassList(supportedSchema))
                return null;
            List<IECClass> classes = m_classMap[supportedSchema.Name];

            // Once the class has been removed, the cached list is returned as it stands.
            if (null != m_refClass)
                return classes;

            foreach (var tClass in classes)
                {
                // AttachmentModelProperties belongs to the References category, so it is removed
                // from the model list.
                if (tClass.Name == "AttachmentModelProperties")
                    {
                    m_refClass = tClass;
                    break;
                    }
                }
            var removeClass = m_refClass;

            if (null != removeClass)
                {
                // Edits the cached list in place; the map already refers to this same list.
                classes.Remove(removeClass);
                m_classMap[supportedSchema.Name] = classes;
                }
            return classes;
            }
        }

    /// <summary>
    /// Content Provider for DesignModel Reference classes
    /// </summary>
    class ReferenceProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Constructor for ReferenceProvider
        /// </summary>
        public ReferenceProvider()
            : base(SystemContentProvider.Reference)
            {
            // Shares DgnModelSchema with ModelProvider but is hosted on model references.
            m_hostType = DgnECHostType.ModelReference;
            m_supportedSchemas.Add("DgnModelSchema");
            }

        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_References; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("Reference", 16);
                }
            }

        /// <summary>
        /// Override for GetClassList to find attachmentmodel classes. 
        /// </summary>
        public override List<IECClass> GetClassList(IECSchema supportedSchema)
            {
            if (!IsSchemaSuppported(supportedSchema))
                return null;

            if (m_classMap.ContainsKey(supportedSchema.Name))
                return m_classMap[supportedSchema.Name];

            List<IECClass> classes = new List<IECClass>();

            // The list holds exactly this one class. If the schema has no such class, what is
            // added is whatever GetClass returns for a missing name.
            classes.Add(supportedSchema.GetClass("AttachmentModelProperties"));

            m_classMap.Add(supportedSchema.Name, classes);
            return classes;
            }
        }

    /// <summary>
    /// Content Provider for ViewGroup classes
    /// </summary>
    class ViewProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Constructor for ViewProvider
        /// </summary>
        public ViewProvider()
            : base(SystemContentProvider.View)
            {
            // Views use only one class from BaseElementSchema, which ElementProvider skips.
            m_hostType = DgnECHostType.View;
            m_supportedSchemas.Add("BaseElementSchema");
            }

        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_View; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("View", 16);
                }
            }

        /// <summary>
        /// Override for GetClassList to find MstnIndexedView classes. 
        /// </summary>
        public override List<IECClass> GetClassList(IECSchema supportedSchema)
            {
            if (!IsSchemaSuppported(supportedSchema))
                return null;

            if (m_classMap.ContainsKey(supportedSchema.Name))
                return m_classMap[supportedSchema.Name];

            List<IECClass> classes = new List<IECClass>();

            // Exactly one class is offered, which ElementProvider's skip list keeps out of the
            // element category.
            classes.Add(supportedSchema.GetClass("MstnIndexedView"));

            m_classMap.Add(supportedSchema.Name, classes);
            return classes;
            }
        }

    /// <summary>
    /// Content Provider for DesignLink classes
    /// </summary>
    class DesignLinksProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Constructor for DesignLinksProvider
        /// </summary>
        public DesignLinksProvider()
            : base(SystemContentProvider.DesignLinks)
            {
            // Link classes are listed without display rules.
            m_skipDisplayRules = true;
            m_hostType = DgnECHostType.Link;
            
            m_supportedSchemas.Add("BentleyDesignLinksPresentation");
            }
        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_Links; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("Link", 16);
                }
            }
        }

    /// <summary>
    /// Content Provider for DgnGeneralProvider classes
    /// </summary>
    class DgnGeneralProvider : IClassPickerContentProvider
        {
        /// <summary>
        /// Constructor for DgnGeneralProvider
        /// </summary>
        public DgnGeneralProvider()
            : base(SystemContentProvider.DgnGeneral)
            {
            // Host type is Element, set by the base constructor for DgnGeneral.
            m_skipDisplayRules = true;
            }

        //! Check for DisplayLabel property in IClassPickerContentProvider
        public override string DisplayLabel {
            get { return ResourceStrings.Instance.Lable_DgnGeneral; }
        }

        //! Check for Icon property in IClassPickerContentProvider
        public override ImageSource Icon
            {
            get 
                {
                return NativeImageProviderAdapterExtension.GetInstance().GetDeliveredImage("ECTeee", 16);
                }
            }

        //! Set target supported Schema.
        public void SetSupportedSchema(IECSchema schema)
            {
            // Duplicate names are ignored. IsSchemaSuppported below does not consult this list.
            if (!m_supportedSchemas.Contains(schema.Name))
                m_supportedSchemas.Add(schema.Name);
            }

        /// <summary>
        /// Override for certain schemas are supported and scan for standard schemas as well as supplemental schemas
        /// </summary>
        /// <param name="supportedSchema">Schema that we need to check for support</param>
        /// <returns></returns>
        public override bool IsSchemaSuppported(IECSchema supportedSchema)
            {
            // Catch-all for schemas no other category owns: standard and supplemental schemas are
            // never offered here.
            if (StandardSchemas.IsStandardSchema(supportedSchema.Name) || SupplementalSchemaMetaData.IsSupplemental(supportedSchema))
                return false;

            // A schema marked hidden by DisplayOptions is left out.
            var displayOptions = DisplayOptions.Get(supportedSchema);
            if (displayOptions != null && displayOptions.Hidden == true)
                return false;

            // Every other registered provider, including DomainProperties, is asked first; any
            // claim keeps the schema out of this category. This one is skipped by label to avoid
            // recursing into itself.
            foreach (var contentProvider in ClassPickerContentManager.Instance.ContentProviders)
                {
                if (contentProvider.DisplayLabel == ResourceStrings.Instance.Lable_DgnGeneral)
                    continue;

                if (contentProvider.IsSchemaSuppported(supportedSchema))
                    return false;
                }

            return true;
            }
        }
    }
