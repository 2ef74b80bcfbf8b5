/*
 * Wraps an ICommand under a command name. The can-execute query and subscriptions to the change
 * event are forwarded to the wrapped command, and the name is kept in a field for the rest of the
 * partial class.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace Bentley.MstnPlatformNET.WPF
    {
    public partial class UndoableCommand : ICommand
        {
        /// <summary>
        /// Must be non-null: CanExecute and both event accessors dereference it without a check.
        /// </summary>
        private ICommand m_cmd;
        private string m_cmdname;

        // Construct an Undoable Command with the specified command name and command
        /** <summary> 
        Construct an <see cref="UndoableCommand"/> with the specified command name and command
        </summary>*/
        public UndoableCommand (string cmdname, ICommand cmd)
            {
            m_cmd = cmd;
            m_cmdname = cmdname;
            }

        [return : MarshalAs (UnmanagedType.U1)]
        public virtual bool CanExecute (object param)
            {
            // The answer comes entirely from the wrapped command, with the same parameter.
            bool ret = m_cmd.CanExecute (param);
            GC.KeepAlive (this);
            return ret;
            }

        // Occurs when the underlying command raises its change event.
        /** <summary> 
        Occurs when the underlying command raises its change event.
        </summary>*/
        public virtual event EventHandler CanExecuteChanged
            {
            add
                {
                // Handlers are attached to the wrapped command itself, so its notifications reach
                // subscribers directly. Removal must pass the same delegate for the detach to take
                // effect.
                m_cmd.CanExecuteChanged += value;
                GC.KeepAlive (this);
                }
            remove
                {
                m_cmd.CanExecuteChanged -= value;
                GC.KeepAlive (this);
                }
            }
        }
    }
