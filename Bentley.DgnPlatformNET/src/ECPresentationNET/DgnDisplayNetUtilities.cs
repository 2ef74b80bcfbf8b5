/*
 * Looks up the EC instances behind a set of display items through NavNodeInstanceLocaterManager,
 * showing the wait cursor during the lookup and putting back the previous cursor afterwards.
 */
using System.Security.Permissions;
using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.DgnElement;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Session;
using Bentley.EC.Controls;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.Request.Navigation;
using Bentley.EC.Presentation.Utilities;

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    /// <summary>
    /// Dgn display utilities.
    /// </summary>
    internal class DgnDisplayNetUtilities
        {       
        /// <summary>
        /// Gets the instances.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Bentley.ECObjects.Instance.IECInstance>
            GetInstances (
            ECSession session,
            Bentley.EC.Presentation.Navigation.NavNode parent,
            System.Collections.Generic.IEnumerable<Bentley.EC.AbstractUI.AUIDisplayItem> displayItems, 
            Bentley.EC.Controls.InstanceLocaterPurpose purpose, 
            Bentley.Collections.IExtendedParameters parameters)
            {
            // A null item list returns null rather than an empty sequence, so callers must handle
            // null; the cursor is not touched in that case.
            if (null == displayItems)
                return null;
                
            System.Collections.Generic.IEnumerable<Bentley.ECObjects.Instance.IECInstance> instances;
                
            // The current cursor is saved first so that the finally block restores exactly what
            // was showing before, not a default cursor.
            System.Windows.Forms.Cursor savedCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
                {
                instances = NavNodeInstanceLocaterManager.LocateInstances (session, displayItems, purpose, parameters);
                }
            finally
                {
                // Restoring in finally puts the cursor back even when the lookup throws; the
                // exception then still propagates and nothing is returned.
                System.Windows.Forms.Cursor.Current = savedCursor;
                }
    
            return instances;
            }
            
            
        }
    }
