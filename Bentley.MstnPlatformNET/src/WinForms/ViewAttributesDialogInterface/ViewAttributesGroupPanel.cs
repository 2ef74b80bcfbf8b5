namespace Bentley.MstnPlatformNET.WinForms.ViewAttributesDialogInterface
{
    using Bentley.MstnPlatform;
    using Bentley.UI.Controls.WinForms.GroupPanel;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.ExceptionServices;
    using System.Windows.Forms;

    /// <summary>
    /// This is the base class for adding your group panel into the View Attributes Dialog.
    /// </summary>
    public abstract partial class ViewAttributesGroupPanel : GroupPanel
    {
        /// <summary>
        /// A native pointer that is handed out as-is by GetEditingContext; this class never
        /// dereferences it.
        /// </summary>
        private unsafe VADEditingContext* m_editingContext;

        /// <summary>
        /// Event raised for MinimumSize changes.
        /// </summary>
        public event EventHandler MinimumSizeChanged;
    
        /// <summary>
        /// Raises the MinimumSizeChanged event.
        /// </summary>
        /// <param name="value0"> The object raising the event.</param>
        /// <param name="value1"> Arguments for the event.</param>
        protected void raise_MinimumSizeChanged(object value0, EventArgs value1)
        {
            // The event is raised with the caller-supplied sender, even when that differs from
            // this panel.
            if (MinimumSizeChanged != null)
            {
                MinimumSizeChanged(value0, value1);
            }
        }


        /// <summary>
        /// Gets the editing context.
        /// </summary>
        /// <returns> The editing context for the current View Attributes Dialog.</returns>
        public virtual unsafe VADEditingContext* GetEditingContext()
        {
            return m_editingContext;
        }

        /// <summary>
        /// Gets and sets the size the control should be allocated when laid out.
        /// </summary>
        /// <remarks>
        /// If the minimum size changes, the event MinimumSizeChanged is raised.
        /// </remarks>
        public override Size MinimumSize
        {
            get
            {
                return base.MinimumSize;
            }
            set
            {
                // The event fires on every set, even when the value is unchanged.
                base.MinimumSize = value;
                this.OnMinimumSizeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds the group panel to the View Attributes Dialog.
        /// </summary>
        /// <param name="groupPanelContainer"> The container that holds the group panels.</param>
        /// <param name="builtInGroupPanels"> The built-in group panels of the dialog.</param>
        /// <param name="editingContext"> Handle to information about the current View Attributes Dialog.</param>
        public virtual unsafe void AddToGroupPanelContainer(GroupPanelContainer groupPanelContainer, Dictionary<BuiltInViewAttributesGroupPanels, GroupPanel> builtInGroupPanels, VADEditingContext* editingContext)
        {
        }

        /// <summary>
        /// Called by the framework to ensure that the UI matches the application settings exactly.
        /// </summary>
        public virtual void SynchronizeWithSettings()
        {
        }

        /// <summary>
        /// Called by the framework to allow a you to mark the dirty rect corresponding to the UI controls that would need
        /// updiating when copying settings.
        /// </summary>
        /// <param name="sourceViewIndex"> The index that you should copy settings from.</param>
        /// <param name="destinationViewIndex"> The index that you should copy settings to.</param>
        public virtual void CopySettings(int sourceViewIndex, int destinationViewIndex)
        {
        }

        /// <summary>
        /// Derived classes can overide this method to get MinimumSizeChanged when it occurs.
        /// </summary>
        /// <param name="args"> Arguments for the event.</param>
        /// <remarks>
        /// Derived classes should either not override this method or call the method in the base class.
        /// </remarks>
        public virtual void OnMinimumSizeChanged(EventArgs args)
        {
            // Overrides must call this base method, otherwise MinimumSizeChanged subscribers
            // receive nothing.
            this.raise_MinimumSizeChanged(this, args);
        }

        /// <summary>
        /// Derived types can override this method to receive notification when the View Attributes Dialog is dismissed.
        /// </summary>
        /// <param name="modalResult"> The result of the dialog being dismissed.</param>
        public virtual void OnModalDialogDismissed(DialogResult modalResult)
        {
        }

        /// <summary>
        /// On both paths, base.Dispose runs in a finally block, so it executes even if the local
        /// cleanup throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeUnmanagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.DisposeManagedResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        private void DisposeUnmanagedResources()
        {
            // Explicit disposal runs the same cleanup as the finalizer path.
            this.DisposeManagedResources();
        }
    }

}
