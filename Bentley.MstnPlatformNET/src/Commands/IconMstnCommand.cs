/*
 * Adds UI presentation state to a key-in command: a sort order, a tooltip, a raw pointer to a
 * native pulldown menu item and an executable flag that raises PropertyChanged when it changes.
 * Disposal follows the standard pattern. Dispose() runs Dispose(true), which calls aih, and then
 * suppresses finalization. The finalizer runs Dispose(false), which does nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.MstnPlatformNET.Commands
{
    // An MstnCommand which can be presented in the UI with an icon
    public abstract unsafe partial class IconMstnCommand : KeyinMstnCommand, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// This class only stores and returns the pointer; it never dereferences or frees the item.
        /// </summary>
        private DItem_PulldownMenuItem* m_menuItem = null;
        private int _SortOrder;
        private bool m_canExecute;
        private string _Tooltip;

        public IconMstnCommand(string keyin) : base(keyin)
        {
        }

        public virtual int SortOrder
        {
            get
            {
                return this._SortOrder;
            }
            set
            {
                this._SortOrder = value;
            }
        }

        public virtual string Tooltip
        {
            get
            {
                return this._Tooltip;
            }
            set
            {
                this._Tooltip = value;
            }
        }

        public virtual DItem_PulldownMenuItem* MenuItemP
        {
            get
            {
                return this.m_menuItem;
            }

            set
            {
                this.m_menuItem = value;
            }
        }

        /// <summary>
        /// Replaces the base rule with this class's own flag and IsAllowed, so the enable
        /// expression from MstnCommand is not consulted for icon commands.
        /// </summary>
        public override bool CanExecute
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (this.m_canExecute && IsAllowed);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Notifies only on an actual change, so setting the current value again raises no
                // event.
                if (this.m_canExecute != value)
                {
                    this.m_canExecute = value;
                    this.raise_PropertyChanged(this, new PropertyChangedEventArgs("CanExecute"));
                }
            }
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnPropertyChanged(object o, PropertyChangedEventArgs e)
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.aih();
            }
        }

        ~IconMstnCommand()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
