using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ManagedDgnPlatform;

namespace Bentley.MarkupNET
    {
    /// <summary>
    /// Provides properties and methods that are related to Markup functionality. This class cannot be inherited.
    /// </summary>
    /// <ingroup Markup</ingroup>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    public sealed class MarkupLib
        {
        /// <summary>
        /// ECSchema object for instance Markup class
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static Bentley.ECObjects.Schema.IECSchema s_markupSchema = null;

        /// <summary>
        /// ECSchema object for instance MarkupExtension class
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static Bentley.ECObjects.Schema.IECSchema s_markupExtensionSchema = null;

        /// <summary>
        /// Gets the class name of Markup that is used in ECInstances
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static string MarkupClassName
            {
            // These names must match the ECClass and property names in the markup schemas exactly,
            // because they are used as lookup keys.
            get
                {
                return "Markup";
                }
            }

        /// <summary>
        /// Gets the class name of Markup extension that is used in ECInstances
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static string MarkupExtensionClassName
            {
            get
                {
                return "MarkupExtension";
                }
            }

        /// <summary>
        /// Gets the class name of Consolidated Markup that is used in ECInstances
        /// </summary>
        /// <ingroup Consolodated Markup</ingroup>
        public static string ConsolidatedMarkupClassName
            {
            get
                {
                return "MarkupConsolidated";
                }
            }

        /// <summary>
        /// Gets the property name of FileName that is used in Markup Instance
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static string MarkupPropertyFileName
            {
            get
                {
                return "FileName";
                }
            }

        /// <summary>
        /// Clear Markup state of the current active DgnModelRef as saved, not dirty from user's point of view.
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static unsafe void ClearMarkupDirty()
            {
            // Every native markup call in this class first goes through MarkupDialog.GetMarkup(),
            // so it always works on that shared markup object.
            ManagedMarkupUtilities.ClearMarkupDirty((MarkupP) MarkupDialog.GetMarkup().GetNativeMarkupP(false));
            }

        /// <summary>
        /// Disables automatically updating saved views when changing levels or model.
        /// </summary>
        /// <param name="value"> (input) If true, don't auto-update saved view when changing levels/model.</param>
        /// <ingroup Markup</ingroup>
        public static unsafe void DisableAutoViewSetup([MarshalAs(UnmanagedType.U1)] bool value)
            {
            ManagedMarkupUtilities.DisableAutoViewSetup((MarkupP) MarkupDialog.GetMarkup().GetNativeMarkupP(false), value);
            }

        /// <summary>
        /// Displays markup electronically based on the iModel specified.
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static unsafe BentleyStatus DisplayMarkup()
            {
            // Every native status other than Success is collapsed into BentleyStatus.Error, so the
            // specific failure reason is lost.
            if (MarkupStatus.Success == ManagedMarkupUtilities.DisplayMarkup((MarkupP) MarkupDialog.GetMarkup().GetNativeMarkupP(false)))
                return BentleyStatus.Success;
            else
                return BentleyStatus.Error;
            }

        /// <summary>
        /// Checks to see if the current active DgnModelRef has unsaved changes.
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static unsafe bool IsMarkupDirty()
            {
            return ManagedMarkupUtilities.IsMarkupDirty((MarkupP) MarkupDialog.GetMarkup().GetNativeMarkupP(false));
            }

        /// <summary>
        /// Checks to see if the current active DgnModelRef is a markup session file.
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static unsafe bool IsActiveModelMarkup()
            {
            // Called only for its effect; the returned markup is discarded before the native query
            // runs.
            MarkupDialog.GetMarkup();
            return ManagedMarkupUtilities.IsActiveModelMarkup();
            }

        /// <summary>
        /// Get the current Markup Redline level.
        /// </summary>
        /// <param name="activeModel"> (input) DgnModel for retrieving Markup Redline level or NULL.</param>
        /// <ingroup Markup</ingroup>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static unsafe Bentley.DgnPlatformNET.LevelId RedlineLevel(Bentley.DgnPlatformNET.DgnModel activeModel)
            {
            DgnModelP activeModelP;
          	
          	// A null activeModel is passed on to the native call as a null pointer.
          	IntPtr refP = (null == activeModel) ? IntPtr.Zero : activeModel.GetNative();	
          	    
          	activeModelP = (DgnModelP) refP;
          		
            // The native level value is cast to LevelId without any check.
            return (Bentley.DgnPlatformNET.LevelId)ManagedMarkupUtilities.RedlineLevel((MarkupP) MarkupDialog.GetMarkup().GetNativeMarkupP(false), activeModelP);
            }

        /// <summary>
        /// Function to render Markup Raster Markups and save to DGN.
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static unsafe void RenderMarkupRasterAndSaveToDgn()
            {
            ManagedMarkupUtilities.RenderMarkupRasterAndSaveToDgn((MarkupP) MarkupDialog.GetMarkup().GetNativeMarkupP(false));
            }

        /// <summary>
        /// Set Markup state of the current active DgnModelRef to modified.
        /// </summary>
        /// <ingroup Markup</ingroup>
        public static unsafe void SetMarkupDirty()
            {
            ManagedMarkupUtilities.SetMarkupDirty((MarkupP) MarkupDialog.GetMarkup().GetNativeMarkupP(false));
            }

        /// <summary>
        /// Defines a Markup enabled property.
        /// </summary>
        /// <ingroup Markup</ingroup>
        public sealed class MarkupConfigProperty
            {
            /// <summary>
            /// All fields are set once in the constructor and exposed read-only.
            /// </summary>
            private string                                      m_displayLabel;
            private bool                                        m_isConstrainedToValueList;
            private bool                                        m_isRequired;
            private System.Collections.Generic.List<string>     m_values;
            private string                                      m_defaultValue;

            #region Constructor

            /// <summary>
            /// Instantiates a MarkupProperty class.
            /// </summary>
            /// <param name="displayLabel">A description of the property.  This will be displayed in the Markup dialog.</param>
            /// <param name="isConstrainedToValueList">A flag to indicate whether the values are constrained to a predefined list</param>
            /// <param name="isRequired">A flag to indicate whether the saving of a file is dependent on this property being set</param>
            /// <param name="values">The list of values used for the Markup property.  For Cascading properties this should be colon seperated list with parent children</param>
            /// <param name="defaultValue">The default value for the Markup property.</param>
            /// <ingroup Markup</ingroup>
            internal MarkupConfigProperty (String displayLabel, [MarshalAs (UnmanagedType.U1)] bool isConstrainedToValueList, [MarshalAs (UnmanagedType.U1)] bool isRequired, System.Collections.Generic.List<string> values, String defaultValue)
                {
                m_displayLabel              = displayLabel;
                m_isConstrainedToValueList  = isConstrainedToValueList;
                m_isRequired                = isRequired;
                // The list is stored by reference, not copied. Changes the creator makes later
                // show through Values, and the reverse is also true.
                m_values                    = values;
                m_defaultValue              = defaultValue;
                }
            #endregion

            #region Accessors

            /// <summary>
            /// Gets A description of the property.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string DisplayLabel
                {
                get
                    {
                    return m_displayLabel;
                    }
                }

            /// <summary>
            /// Gets a value indicating whether the values are constrained to a predefined list.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public bool IsConstrainedToValueList
                {
                [return: MarshalAs (UnmanagedType.U1)] get
                    {
                    return m_isConstrainedToValueList;
                    }
                }

            /// <summary>
            /// Gets a value indicating whether the saving of a file is dependent on this property being set.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public bool IsRequired
                {
                [return: MarshalAs (UnmanagedType.U1)] get
                    {
                    return m_isRequired;
                    }
                }

            /// <summary>
            /// Gets The list of (optional) values used for the Markup property.  For cascading properties this should be colon seperated list with child id values.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public System.Collections.Generic.IList<string> Values
                {
                get
                    {
                    // Returns the stored list itself, typed as IList, so callers can still change
                    // its contents.
                    return m_values;
                    }
                }

            /// <summary>
            /// Gets The default value for the Markup property.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string DefaultValue
                {
                get
                    {
                    return m_defaultValue;
                    }
                }

            #endregion
            }

        /// <summary>
        /// Defines the Markup user interface configuration.
        /// </summary>
        /// <ingroup Markup</ingroup>
        public sealed class MarkupConfig
            {
            private System.Collections.Generic.Dictionary<string, MarkupConfigProperty> m_propertyMap;
            #region Accessors

            /// <summary>
            /// Gets the ID used to load the review status Markup (MarkupDialog) property.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public static unsafe string PropertyStatus
                {
                get
                    {
                    // GetMarkup is called for its effect before each ID is read; its result is not
                    // used.
                    MarkupDialog.GetMarkup();
                    // A new managed string is built from the native character pointer on every
                    // read.
                    return new string (ManagedMarkupConfigUtilities.GetDIALOGIDStatus ());
                    }
                }


            /// <summary>
            /// Gets the ID used to set priority Markup (MarkupDialog) property.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public static unsafe string PropertyPriority
                {
                get
                    {
                    MarkupDialog.GetMarkup();
                    return new string (ManagedMarkupConfigUtilities.GetDIALOGIDPriority ());
                    }
                }


            /// <summary>
            /// Gets the ID used to set the Markup (MarkupDialog) first custom property.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public static unsafe string PropertyUser1
                {
                get
                    {
                    MarkupDialog.GetMarkup();
                    return new string (ManagedMarkupConfigUtilities.GetDIALOGIDUser1 ());
                    }
                }


            /// <summary>
            /// Gets the ID used to set the Markup (MarkupDialog) second custom property.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public static unsafe string PropertyUser2
                {
                get
                    {
                    MarkupDialog.GetMarkup();
                    return new string (ManagedMarkupConfigUtilities.GetDIALOGIDUser2 ());
                    }
                }


            /// <summary>
            /// Gets the ID used to set the Markup (MarkupDialog) third custom property.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public static unsafe string PropertyUser3
                {
                get
                    {
                    MarkupDialog.GetMarkup();
                    return new string (ManagedMarkupConfigUtilities.GetDIALOGIDUser3 ());
                    }
                }


            /// <summary>
            /// Gets the ID used to set the Markup (MarkupDialog) fourth custom property.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public static unsafe string PropertyUser4
                {
                get
                    {
                    MarkupDialog.GetMarkup();
                    return new string (ManagedMarkupConfigUtilities.GetDIALOGIDUser4 ());
                    }
                }

            /// <summary>
            /// Gets the MarkupConfigProperty object specific to the propertyName
            /// </summary>
            /// <param name="propertyName"> (input) The MarkupProperty to retrieve.</param>
            /// ///       <ingroup Markup</ingroup>
            [System.Runtime.CompilerServices.IndexerName("Property")]
            public MarkupConfigProperty this[string propertyName]
                {
                // An unknown name gives null rather than an exception. A null name still throws,
                // because Dictionary rejects null keys.
                get
                    {
                    MarkupConfigProperty mConfigProperty;
                    // Checks the key first so a missing entry returns null instead of throwing
                    // KeyNotFoundException.
                    if (m_propertyMap.ContainsKey(propertyName))
                        mConfigProperty = m_propertyMap[propertyName];
                    else
                        mConfigProperty = null;
                    return mConfigProperty;
                    }
                }

            #endregion
            }

        /// <summary>
        /// Define a Markup XAttribute.
        /// </summary>
        /// ///       <ingroup Markup</ingroup>
        public sealed class MarkupProperties
            {
            //Data (descriptive)
            private string      m_id;
            /// <summary>
            /// Plain data holder: every setter only stores its value, with no validation or change
            /// notification.
            /// </summary>
            private string      m_fileName;
            private string      m_name;
            private string      m_description;

            //Markup (MarkupDialog) options
            private string      m_status;
            private string      m_priority;
            private string      m_assignedTo;
            private string      m_createdBy;
            /// <summary>
            /// Date and point values are kept as ValueType, so they are boxed and stay null until
            /// set. Callers must cast them back to the right type.
            /// </summary>
            private ValueType   m_createdOn;
            private ValueType   m_dueDate;
            private string      m_reviewedModelName;
            private string      m_reviewedBy;
            private string      m_approvedBy;

            //Placemarks
            private string      m_template;
            private ValueType   m_placemarkLocation;
            private string      m_placemarkLocationString;

            //additional
            private string      m_user1;
            private string      m_user2;
            private string      m_user3;
            private string      m_user4;

            /// <summary>
            /// Instantiates a MarkupProperty class.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public MarkupProperties()
                {
                }

            #region Accessors

            /// <summary>
            /// Gets or sets the Id of the Markup session
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string Id
                {
                get
                    {
                    return m_id;
                    }
                set
                    {
                    m_id = value;
                    }
                }

            /// <summary>
            /// Gets or sets the FileName of the Markup session
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string FileName
                {
                get
                    {
                    return m_fileName;
                    }
                set
                    {
                    m_fileName = value;
                    }
                }

            /// <summary>
            /// Gets or sets the name of the Markup session
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string Name
                {
                get
                    {
                    return m_name;
                    }
                set
                    {
                    m_name = value;
                    }
                }

            /// <summary>
            /// Gets or sets the description of the Markup session for displaying in applications.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string Description
                {
                get
                    {
                    return m_description;
                    }
                set
                    {
                    m_description = value;
                    }
                }
                
            /// <summary>
            /// Gets or sets the Model's Name where the Markup session was raised.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string ReviewedModelName
                {
                get
                    {
                    return m_reviewedModelName;
                    }
                // The setter is internal, so only this assembly can record which model a session
                // came from.
                internal set
                    {
                    m_reviewedModelName = value;
                    }
                }
            /// <summary>
            /// Gets or sets the template name.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string TemplateName
                {
                get
                    {
                    return m_template;
                    }
                set
                    {
                    m_template = value;
                    }
                }
            /// <summary>
            /// Gets or sets the priority.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string Priority
                {
                get
                    {
                    return m_priority;
                    }
                set
                    {
                    m_priority = value;
                    }
                }

            /// <summary>
            /// Gets or sets the status.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string Status
                {
                get
                    {
                    return m_status;
                    }
                set
                    {
                    m_status = value;
                    }
                }

            /// <summary>
            /// Gets or sets the who this is assigned to.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string AssignedTo
                {
                get
                    {
                    return m_assignedTo;
                    }
                set
                    {
                    m_assignedTo = value;
                    }
                }

            /// <summary>
            /// Gets or sets the who reviewed this.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string ReviewedBy
                {
                get
                    {
                    return m_reviewedBy;
                    }
                set
                    {
                    m_reviewedBy = value;
                    }
                }

            /// <summary>
            /// Gets or sets the who approved this.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string ApprovedBy
                {
                get
                    {
                    return m_approvedBy;
                    }
                set
                    {
                    m_approvedBy = value;
                    }
                }

            /// <summary>
            /// Gets or sets the who originaly created this.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string CreatedBy
                {
                get
                    {
                    return m_createdBy;
                    }
                set
                    {
                    m_createdBy = value;
                    }
                }
            
            /// <summary>
            /// Gets or sets the point in time this was created by the Markup service.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public ValueType CreatedOn
                {
                get
                    {
                    return m_createdOn;
                    }
                set
                    {
                    m_createdOn = value;
                    }
                }
            
            /// <summary>
            /// Gets or sets the location a placemark was defined, as a Point3d.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public ValueType PlacemarkLocation
                {
                get
                    {
                    return m_placemarkLocation;
                    }
                // Nothing ties this to PlacemarkLocationString; the two are set separately and can
                // disagree.
                set
                    {
                    m_placemarkLocation = value;
                    }
                }

            /// <summary>
            /// Gets or sets the location a placemark was defined, as a string.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string PlacemarkLocationString
                {
                get
                    {
                    return m_placemarkLocationString;
                    }
                set
                    {
                    m_placemarkLocationString = value;
                    }
                }
            
            /// <summary>
            /// Gets or sets the due date for this Markup session.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public ValueType DueDate
                {
                get
                    {
                    return m_dueDate;
                    }
                set
                    {
                    m_dueDate = value;
                    }
                }
                                            
            /// <summary>
            /// Gets or sets the user dialog box item 1.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string User1
                {
                get
                    {
                    return m_user1;
                    }
                set
                    {
                    m_user1 = value;
                    }
                }

            /// <summary>
            /// Gets or sets the user dialog box item 2.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string User2
                {
                get
                    {
                    return m_user2;
                    }
                set
                    {
                    m_user2 = value;
                    }
                }

            /// <summary>
            /// Gets or sets the user dialog box item 3.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string User3
                {
                get
                    {
                    return m_user3;
                    }
                set
                    {
                    m_user3 = value;
                    }
                }

            /// <summary>
            /// Gets or sets the user dialog box item 4.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public string User4
                {
                get
                    {
                    return m_user4;
                    }
                set
                    {
                    m_user4 = value;
                    }
                }
                
            /// <summary>
            /// Gets a value indicating the basic DateTime (minimum value) that represents a null value.
            /// </summary>
            /// <ingroup Markup</ingroup>
            public static DateTime NullDateTimeValue
               {
               get
                   {
                   // DateTime.MinValue stands for "no date", so a real date equal to MinValue
                   // cannot be told apart from an unset one.
                   return DateTime.MinValue;
                   }
               }

            #endregion            
            }
        }
    }
