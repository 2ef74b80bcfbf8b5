/*
 * Supplies level-filter view models and helpers for level lists. LevelFilter and DgnLevelFilter
 * hold a filter's id and display data with change notification. DgnLevelFilter also forms a tree
 * through its child list and can be marked as the predefined All filter. The
 * DgnLevelsViewModelHelper overloads forward to a three-argument GetDgnLevelsCollection, and its
 * other helpers edit an existing level list in place: one swaps in a used level for an unused one
 * of the same name, the other drops levels that failed the current filter.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Bentley.UI.Mvvm;

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>
    /// LevelNameComparer provides a way to sort levels in a case-insensitive fashion
    /// </summary>
    public partial class LevelNameComparer : IComparer<DgnLevel>
        {
        }

    /// <summary>
    /// Represents a level filter.
    /// </summary>
    public class LevelFilter : ObservableObject
        {
        private string m_DisplayName;
        /// <summary>
        /// Unlike DisplayName, the id has no setter and stays as constructed.
        /// </summary>
        private uint m_FilterId;

        public LevelFilter (string displayName, uint filterId)
            {
            m_DisplayName = displayName;
            m_FilterId = filterId;
            }

        public string DisplayName
            {
            get
                {
                return m_DisplayName;
                }
            set
                {
                if (m_DisplayName != value)
                    {
                    m_DisplayName = value;
                    RaisePropertyChanged ("DisplayName");
                    }
                }
            }
        }

    public partial class DgnLevelsViewModelHelper
        {
        /// <summary>
        /// Gets the collection of levels from MicroStation that are appropriate for the specified model.
        /// This collection is only an initial state of the model and can change later on.
        /// </summary>
        /// <param name="activeModelRef">Model ref</param>
        /// <param name="useFilter">Whether to apply the search term to filter the results</param>
        /// <returns>List of DgnLevel objects for the specified model</returns>
        public static List<DgnLevel> GetDgnLevelsCollection (Bentley.DgnPlatformNET.DgnModelRef activeModelRef, [MarshalAs (UnmanagedType.U1)] bool useFilter)
            {
            // Passes false as the third argument and keeps the caller's useFilter choice.
            return GetDgnLevelsCollection (activeModelRef, useFilter, false);
            }

        /// <summary>
        /// Get the levels collection.
        /// </summary>
        /// <param name="activeModelRef"> Model ref</param>
        /// <returns>List of DgnLevel objects for the specified model</returns>
        public static List<DgnLevel> GetDgnLevelsCollection (Bentley.DgnPlatformNET.DgnModelRef activeModelRef)
            {
            // Defaults useFilter to true and passes false as the third argument, like the overload
            // above.
            return GetDgnLevelsCollection (activeModelRef, true, false);
            }

        /// <summary>
        /// Replaces a duplicate Unused level with a Used Level. Returns true if the dgnLevel is updated.
        /// We need to support this because if a file is opened that has both a used and unused level with the
        /// same name, both will appear as used. This fixes that problem.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool ReplaceDuplicateUnusedDgnLevel (List<DgnLevel> levelsCollection, DgnLevel dupLevel)
            {
            // IndexOf uses DgnLevel.Equals, which matches on DisplayName, so this finds the first
            // listed level with dupLevel's name. Reading IsUsed may fill that level's usage cache.
            int index = levelsCollection.IndexOf (dupLevel);
            // Nothing changes when no level has that name or the listed one is already used. For
            // example, if index 3 holds an unused level named Walls and dupLevel is a used level
            // named Walls, index 3 is replaced and true is returned.
            if (index < 0 || levelsCollection[index].IsUsed)
                return false;

            // If the new level is used, replace with the usused one. (Note that the comparison does not compare isUsed.)
            if (dupLevel.IsUsed)
                {
                levelsCollection[index] = dupLevel;
                return true;
                }
            return false;
            }

        /// <summary>
        /// Removes all levels in the dgnLevelsCollection that do not match the current level filter.
        /// </summary>
        public static void RemoveNonFilterLevels (ObservableCollection<DgnLevel> levelsCollection)
            {
            // The loop walks backwards so RemoveAt does not shift indexes still to be visited;
            // walking forwards would skip the element after each removal. For example, with four
            // levels where indexes 1 and 2 fail, index 2 is removed and then index 1, leaving the
            // levels from 0 and 3. Each removal raises a collection change.
            for (int i = levelsCollection.Count - 1; i >= 0; i--)
                if (!levelsCollection[i].PassesFilter)
                    levelsCollection.RemoveAt (i);
            }
        }

    /// <summary>
    /// Represents a Level Filter.
    /// </summary>
    public class DgnLevelFilter : ObservableObject
        {
        private uint m_filterId;
        private bool m_isAllLevelFilter;
        private string m_displayName;
        private string m_fullName;
        private ImageSource m_filterIcon;
        /// <summary>
        /// Child filters make the filters a tree. The list is stored by reference, so later edits
        /// made through the caller's list show up here without a notification.
        /// </summary>
        private List<DgnLevelFilter> m_childLevelFilters;

        public DgnLevelFilter (string displayName,
                               uint filterId, List<DgnLevelFilter> childFilters)
            {
            m_displayName = displayName;
            m_filterId = filterId;
            m_childLevelFilters = childFilters;
            // Every filter starts as a regular filter, and the All filter must be marked through
            // IsAllLevelFilter after construction.
            m_isAllLevelFilter = false;
            }

        public string DisplayName
            {
            get
                {
                return m_displayName;
                }
            set
                {
                if (m_displayName != value)
                    {
                    m_displayName = value;
                    RaisePropertyChanged ("DisplayName");
                    }
                }
            }

        public uint FilterId
            {
            get
                {
                return m_filterId;
                }
            set
                {
                if (m_filterId != value)
                    {
                    m_filterId = value;
                    RaisePropertyChanged ("FilterId");
                    }
                }
            }

        public List<DgnLevelFilter> ChildFilters
            {
            get
                {
                return m_childLevelFilters;
                }
            set
                {
                // Lists are compared by reference, so assigning the same instance raises nothing
                // and in-place edits are never announced.
                if (m_childLevelFilters != value)
                    {
                    m_childLevelFilters = value;
                    RaisePropertyChanged ("ChildFilters");
                    }
                }
            }

        public ImageSource FilterIcon
            {
            get
                {
                return m_filterIcon;
                }
            set
                {
                // ImageSource values are compared by reference, so a different instance raises a
                // notification even when it shows the same image.
                if (m_filterIcon != value)
                    {
                    m_filterIcon = value;
                    RaisePropertyChanged ("FilterIcon");
                    }
                }
            }

        public string FullName
            {
            get
                {
                return m_fullName;
                }
            set
                {
                if (m_fullName != value)
                    {
                    m_fullName = value;
                    RaisePropertyChanged ("FullName");
                    }
                }
            }

        /// <summary>
        /// Boolean to see if it is the predefined "All" filter
        /// </summary>
        public bool IsAllLevelFilter
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return m_isAllLevelFilter;
                }
            [param: MarshalAs (UnmanagedType.U1)]
            set
                {
                // Only a real change raises notification, so repeated marking costs nothing.
                if (m_isAllLevelFilter != value)
                    {
                    m_isAllLevelFilter = value;
                    RaisePropertyChanged ("IsAllLevelFilter");
                    }
                }
            }
        }
    }
