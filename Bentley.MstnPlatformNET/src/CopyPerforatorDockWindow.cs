/*
 * Hosts the add-in entry point and its dockable window. The host builds CopyPerforatorAddin
 * through its IntPtr constructor, which stores itself in a static field. Key-ins reach it through
 * Instance, and StartTool checks a feature aspect before installing a new CopyPerforatorTool. The
 * window is a lazily created singleton attached to the add-in's lifetime.
 */
using System;
using System.Drawing;
using System.Windows;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.WPF;
using Bentley.UI.Attributes;
using System.Windows.Interop;
using Bentley.DgnPlatformNET;
using Bentley.PowerPlatform;

namespace Bentley.MstnPlatformNET
{
    [DialogInformation (OpenKeyin = "COPY PERFORATOR", CloseKeyin = "", EnglishTitle = "COPY Perforator Tool", FeatureTrackingId = "00000000-0000-0000-0000-000000000000", SourceFile="$Source: PPModules/SmartConnectors/Apps/CopyPerforatorTool/Tools/CopyPerforatorTool.cs $" )]
    class CopyPerforatorDockWindow : DockableWindow
    {
        /// <summary>
        /// Cached window, null until first requested and again after the window closes.
        /// </summary>
        static CopyPerforatorDockWindow s_instance;

        public static CopyPerforatorDockWindow Instance
            {
            get
                {
                if (null == s_instance)
                    s_instance = new CopyPerforatorDockWindow();

                return s_instance;
                }
            }

        public CopyPerforatorDockWindow ()
            {
            Title = MstnPlatformNET.Properties.Resources.ToolName_CopyPerforator;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = false;
            // Attaches the window to the add-in's lifetime under the key CopyPerforator, with a
            // starting size of 100 by 100.
            Attach ((Bentley.ResourceManagement.IMatchLifetime) CopyPerforatorAddin.Instance, "CopyPerforator", new System.Drawing.Size (100, 100));
            SetHelpInfo (ConfigurationManager.GetVariable ("_USTN_HELPNAMESPACE"), "CopyPerforator");
            AutoOpen = true;
            AutoOpenKeyin = "COPY PERFORATOR";
            }

        protected override void OnClosed(EventArgs e)
            {
            base.OnClosed (e);
            // Clearing the cache makes Instance build a new window instead of returning the closed
            // one.
            s_instance = null;
            }
        }

    [AddInAttribute (MdlTaskID = "Bentley.MstnPlatformNET.CopyPerforator")]
    public sealed class CopyPerforatorAddin : Bentley.MstnPlatformNET.AddIn
        {
        private const int CopyPerforatorAspectId = 267701975;

        static CopyPerforatorAddin addIn;

        /// <summary>
        /// displays a beta feature message box.
        /// </summary>
        /// <param name="featureId"> feature id as defined in MS_FEATUREIDS.</param>
        /// <returns> 0 if successful, else error code</returns>
        [System.Runtime.InteropServices.DllImport ("ustation.dll", EntryPoint = "mdlSystem_displayFeatureBetaMessage", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public extern static int mdlSystem_displayFeatureBetaMessage (int featureId);

        public CopyPerforatorAddin (IntPtr mdlDesc)
            : base (mdlDesc)
            {
            // Stores the host-created instance so static callers such as key-in handlers can reach
            // it; Instance is null until this constructor has run.
            addIn = this;
            }

        protected override int Run(String[] commandLine)
            {
            return 0;
            }

        public static CopyPerforatorAddin Instance => addIn;

        internal void StartTool (int toolId)
            {
            // The tool starts only when the feature aspect is allowed; otherwise the key-in does
            // nothing and shows no message.
            if (!FeatureAspects.IsAllowed ((AspectID) CopyPerforatorAspectId))
                return;
            // Each start installs a new tool, so no agenda or cached cell carries over from an
            // earlier run.
            CopyPerforatorTool.InstallNewInstance (toolId);
            }

        }
    }
