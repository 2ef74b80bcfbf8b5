/*
 * Event data carrying a raw native pointer and the new boolean state of a button. The constructor
 * stores both values through the public setters, and both properties stay writable afterward, so a
 * handler can change them. The bool accessors marshal as one byte for native callers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bentley.MicroStation;

namespace Bentley.MstnPlatformNET.Commands
{
    public class ButtonStateChangedEventArgs : EventArgs
    {
        private IntPtr _RawHdrP;
        private bool _NewValue;

        public ButtonStateChangedEventArgs(IntPtr riP, bool newValue)
        {
            this.RawHdrP = riP;
            this.NewValue = newValue;
        }

        public IntPtr RawHdrP
        {
            get
            {
                return this._RawHdrP;
            }

            set
            {
                this._RawHdrP = value;
            }
        }

        public bool NewValue
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._NewValue;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._NewValue = value;
            }
        }
    }
}
