/*
 * View model for one level of a design model. Name, id, filter result and color are set at
 * construction. Display state, lock state and usage are read from the native level list on first
 * access and cached in nullable fields. Setting DisplayState or IsLocked calls the native toggle
 * only when the native state differs, then updates the cache and raises change notifications. IsOn
 * maps the three-way display state onto a nullable bool. The Sync methods re-read native state and
 * assign it through the same setters, so a refresh both updates the cache and notifies bindings.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows;

using Wpf = System.Windows.Media;
using Windows = System.Windows;

using Bentley.MstnPlatformNET;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.WPF;
using Bentley.UI;
using Bentley.UI.Attributes;
using Bentley.UI.Configuration;
using Bentley.UI.Controls;
using Bentley.UI.Mvvm;
using Bentley.UI.StatusDialog;
using Bentley.UI.StatusIndicator;
using Bentley.UI.Threading;
using Bentley.UI.Controls.Designer;

namespace
Bentley.MstnPlatformNET.WPF
    {
    /// <summary>
    /// DgnLevel encapsulates a MicroStation Level.
    /// </summary>
    public partial class DgnLevel : ObservableObject
        {
        private string m_DisplayName;
        private UInt32 m_levelId;
        /// <summary>
        /// Fixed at construction with no setter, so a different filter result needs a new DgnLevel.
        /// </summary>
        private bool m_passesFilter;
        private Wpf.Color m_levelColor;
        private Bentley.DgnPlatformNET.DgnModelRef m_ModelRef;

        // keep this in sync because it will be needed all the time to access mdllevel_* functions
        unsafe private DgnPlatform.DgnModelRef* m_nativeModel;

        // State of getters/setters of the following properties will be delayed until they are needed.
        private LevelDisplayState? m_DisplayState = null;
        private bool? m_IsUsed = null;
        private bool? m_IsLocked = null;

        // Construct a DgnLevel and initialize its members
        public DgnLevel (string displayName, UInt32 levelId, [MarshalAs (UnmanagedType.U1)] bool passesFilter, Wpf.Color levelColor)
            {
            m_DisplayName = displayName;
            m_levelId = levelId;
            m_levelColor = levelColor;
            m_passesFilter = passesFilter;
            }

        // Gets or sets the name that is displayed in the MicroStationWPF
        public string DisplayName
            {
            get
                {
                return m_DisplayName;
                }
            set
                {
                // Notification is raised only on an actual change, so assigning the same name
                // raises nothing.
                if (m_DisplayName != value)
                    {
                    m_DisplayName = value;
                    RaisePropertyChanged ("DisplayName");
                    }
                }
            }

        // Get the Level ID of this level
        public UInt32 LevelId
            {
            get
                {
                return m_levelId;
                }
            }

        /// <summary>
        /// Get the Level DisplayState
        /// </summary>
        unsafe public LevelDisplayState DisplayState
            {
            get
                {
                //delayed initialization if attempting to get the value before the view model
                //is originally setup.
                if (null == m_DisplayState)
                    SyncLevelDisplayState ();

                // Off is the fallback whenever no display state is cached.
                LevelDisplayState ds = (m_DisplayState.HasValue) ? m_DisplayState.Value : LevelDisplayState.Off;
                GC.KeepAlive (this);
                return ds;
                }
            set
                {
                // With nothing cached yet, any assignment counts as a change, so the first set
                // always notifies.
                bool valueChanged = true;
                if (m_DisplayState.HasValue)
                    valueChanged = (m_DisplayState.Value != value);

                //Make sure DgnLevel and DgnFile LevelManager state consistent, and just update their display state property
                //instead of calling the native level list toggle display state method (i.e. LevelList_toggleDisplayed)
                //when the view-specific display state of viewport active level display mode is changed.
                if (LevelDisplayState.VariesByView != value)
                    {
                    UInt32 levId = m_levelId;
                    // The native state for the ViewOverrides mode is compared as an int with the
                    // requested value, and the toggle is called only on a mismatch, so a level
                    // that already matches is left alone. For VariesByView no native call is made
                    // and only the cache changes.
                    if (((int) NativeMethods.mdlLevelList_getDisplayStateByDisplayMode (ModelRefP, levId, global::LevelDisplayDialogMode.ViewOverrides)) != ((int) value))
                        {
                        UInt32 levId1 = m_levelId;
                        NativeMethods.mdlLevelList_toggleDisplayed (ModelRefP, levId1);
                        }
                    }

                // Assigned only after mdllevelList changed in case it fails.
                if (valueChanged)
                    {
                    // IsOn is raised too because it is computed from DisplayState.
                    m_DisplayState = value;
                    RaisePropertyChanged ("DisplayState");
                    RaisePropertyChanged ("IsOn");
                    }
                }
            }

        /// <summary>
        /// Assigns through the DisplayState setter, so a refresh runs the native comparison (which
        /// then finds no mismatch) and notifies when the cached value changes. ModelRef falls back
        /// to the session's active model, so Off is assigned only when that is null as well.
        /// </summary>
        unsafe public void SyncLevelDisplayState ()
            {
            if (null == ModelRef)
                {
                DisplayState = LevelDisplayState.Off;
                return;
                }

            DisplayState = (LevelDisplayState) NativeMethods.mdlLevelList_getDisplayStateByDisplayMode (ModelRefP, m_levelId, global::LevelDisplayDialogMode.ViewOverrides);
            }

        /// <summary>
        /// Same pattern as the display-state sync. The native lock flag goes through the IsLocked
        /// setter, and false is used when there is no model ref.
        /// </summary>
        unsafe public void SyncIsLockedState ()
            {
            if (null == ModelRef)
                {
                IsLocked = false;
                return;
                }

            IsLocked = NativeMethods.mdlLevel_isElementLocked (ModelRefP, m_levelId);
            GC.KeepAlive (this);
            }

        /// <summary>
        /// Sync the DgnLevel instance to the corresponding DgnFile LevelManager state
        /// </summary>
        public void SyncLevelDisplaySetting ()
            {
            // change the items need update; e.g. state of getter/setter.
            SyncLevelDisplayState ();
            // Each sync reads native state and assigns through a setter, so bindings are notified
            // for whatever changed.
            SyncIsLockedState ();
            SyncUsageSetting ();
            }

        // Gets the current on/off state of this level
        /** <summary> 
        Gets the current on/off state of this level.
        </summary>*/
        public bool? IsOn
            {
            get
                {
                // VariesByView has no single on/off value, so the nullable result is null for it.
                if (DisplayState == LevelDisplayState.VariesByView)
                    return null;
                else
                {
                    bool? ret = (LevelDisplayState.Off != DisplayState);
                    GC.KeepAlive (this);
                    return ret;
                    }
                }
            set
                {
                // A null value is ignored. Otherwise a level whose state varies by view is
                // switched to On whatever the value, and only a level with a single state takes On
                // or Off from the value. For example, assigning false to a VariesByView level
                // turns it On.
                if (!value.HasValue)
                    {
                    GC.KeepAlive (this);
                    return;
                    }
                // Set the level state to on, if it is VariesByView. Note: VV level must be on
                // for it to have different on state in reference attachment.
                if (DisplayState == LevelDisplayState.VariesByView)
                    DisplayState = LevelDisplayState.On;
                else
                    DisplayState = value.Value ? LevelDisplayState.On : LevelDisplayState.Off;
                GC.KeepAlive (this);
                }
            }

        /// <summary>
        /// Gets the current locked state of this level
        /// </summary>
        unsafe public bool IsLocked
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                if (null == m_IsLocked)
                    SyncIsLockedState ();

                // False is the fallback when nothing is cached.
                bool ret = (m_IsLocked.HasValue) ? m_IsLocked.Value : false;
                GC.KeepAlive (this);
                return ret;
                }
            [param: MarshalAs (UnmanagedType.U1)]
            set
                {
                bool valueChanged = true;
                if (m_IsLocked.HasValue)
                    valueChanged = (m_IsLocked.Value != value);
                // The native lock flag is read directly instead of from the cache, and the toggle
                // runs only on a mismatch, so the native level ends up matching value even if the
                // cache was stale.
                if (NativeMethods.mdlLevel_isElementLocked (ModelRefP, m_levelId) != value)
                    {
                    UInt32 levId1 = m_levelId;
                    NativeMethods.mdlLevelList_toggleLocked (ModelRefP, levId1);
                    }
                // Assigned only after mdllevelList changed in case it fails.
                if (valueChanged)
                    {
                    m_IsLocked = value;
                    RaisePropertyChanged ("IsLocked");
                    }
                }
            }

        /// <summary>
        /// Gets whether the level has any elements or not
        /// </summary>
        public bool IsUsed
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // The first read fills the cache through SyncUsageSetting.
                if (null == m_IsUsed)
                    SyncUsageSetting ();

                bool ret = m_IsUsed.Value;
                GC.KeepAlive (this);
                return ret;
                }
            [param: MarshalAs (UnmanagedType.U1)]
            set
                {
                // Unlike the other setters, no native call is made: usage is only cached and
                // announced, and an equal value is ignored.
                if (m_IsUsed.HasValue && m_IsUsed.Value == value)
                    {
                    GC.KeepAlive (this);
                    return;
                    }
                m_IsUsed = value;
                RaisePropertyChanged ("IsUsed");
                }
            }

        /// <summary>
        /// Gets whether this level passes the current level filter
        /// </summary>
        public bool PassesFilter
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return m_passesFilter;
                }
            }

        // Gets the default color of this level
        public Wpf.Color LevelColor
            {
            get
                {
                return m_levelColor;
                }
            }

        // Set the current DgnModel of this level
        unsafe public Bentley.DgnPlatformNET.DgnModelRef ModelRef
            {
            get
                {
                // On first read this falls back to the session's active model and caches it in the
                // field.
                if (null == m_ModelRef)
                    m_ModelRef = Session.Instance.GetActiveDgnModelRef ();
                GC.KeepAlive (this);
                return m_ModelRef;
                }
            set
                {
                m_ModelRef = value;
                // The native pointer comes from value.GetNative, so value must be non-null.
                m_nativeModel = (DgnPlatform.DgnModelRef*) (value.GetNative ()).ToPointer ();
                GC.KeepAlive (this);
                }
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public override bool Equals (object obj)
            {
            if (obj == null)
                return false;

            if (obj == this)
                return true;

            // Equality uses DisplayName only, so two levels with the same name are equal whatever
            // their id or usage. ReplaceDuplicateUnusedDgnLevel relies on this through
            // List.IndexOf.
            bool ret = (null == (obj as DgnLevel)) ? false : (m_DisplayName.Equals ((obj as DgnLevel).m_DisplayName));
            GC.KeepAlive (this);
            return ret;
            }

        public override Int32 GetHashCode ()
            {
            Int32 ret = (null == m_DisplayName) ? 0 : m_DisplayName.GetHashCode ();
            GC.KeepAlive (this);
            return ret;
            }
        }
    }
