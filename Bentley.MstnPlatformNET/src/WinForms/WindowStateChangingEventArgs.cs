/*
 * Event data that pairs a form's current window state with the state it is about to take, both
 * fixed by the constructor.
 */
using System;

using System.Windows.Forms;

namespace Bentley.MstnPlatformNET.WinForms
    {
    public class WindowStateChangingEventArgs : EventArgs
        {
        private FormWindowState    m_currentState;
        private FormWindowState    m_newState;

        public WindowStateChangingEventArgs (FormWindowState currentState, FormWindowState newState)
            {
            m_currentState = currentState;
            m_newState = newState;
            }

        /// <summary>
        /// Neither state property has a setter, so handlers can read the states but cannot change
        /// them.
        /// </summary>
        public FormWindowState CurrentState
            {
            get { return m_currentState; }
            }

        public FormWindowState NewState
            {
            get { return m_newState; }
            }
        }
    }
