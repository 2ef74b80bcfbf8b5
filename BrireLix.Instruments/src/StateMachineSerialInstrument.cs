/*
 * Runs a download as a chain of state handlers: each handler does one step and returns the handler
 * for the next, and HandleState stores that return under a lock. StartDownload opens the port,
 * installs the start handler and runs it at once. After that, each DataReceived event from the
 * port runs the current handler again. A null handler ends the chain, and CancelDownload detaches
 * the events and closes the port.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;


namespace BrireLix.Instruments
{
    public abstract class StateMachineSerialInstrument : SerialInstrument
    {
        /// <summary>
        /// A handler returns the next handler, or null when nothing more should run.
        /// </summary>
        public delegate StateDelegate StateDelegate();
        StateDelegate curHandler;
        readonly object stateLock = new object();

        public abstract StateDelegate GetStartHandler();

        public void HandleState()
        {
            // The lock keeps the serial event thread and StartDownload from running or replacing
            // handlers at the same time. If a handler throws, the error is reported and curHandler
            // keeps its old value, so the same step runs on the next call.
            lock (stateLock)
            try
            {
                if (curHandler != null)
                {
                    curHandler = curHandler();
                }
            }
            catch (Exception ex)
            {
                FireError(ex.Message);
            }
        }
        public override Control StartDownload()
        {
            try
            {
                Logging.Log("Start download");
                if (Port.IsOpen)
                {
                    Port.Close();
                }
                // Removing before adding keeps a repeated StartDownload from attaching the handler
                // twice.
                Port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
                Port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
                // If we don't install an error handler we won't get data events! Also have to close/reopen port.
                Port.ErrorReceived -= new SerialErrorReceivedEventHandler(port_ErrorReceived);
                Port.ErrorReceived += new SerialErrorReceivedEventHandler(port_ErrorReceived);
                Port.ReadBufferSize = 16 * 1024;
                Port.Open();
                lock (stateLock) curHandler = GetStartHandler();
            }
            catch (Exception ex)
            {
                FireError(ex.Message);
            }
            // Runs the start handler right away, so it can send a request without waiting for
            // incoming data.
            HandleState();
            return null;
        }

        /// <summary>
        /// Closes the port, ignoring any failure to close, so no further data events arrive, then
        /// reports the error type.
        /// </summary>
        void port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // Make things happen:
            try
            {
                Port.Close();
            }   
            catch
            {
            }
            FireError("Serial port failure: " + e.EventType.ToString());
        }

        void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            HandleState();
        }

        public override void CancelDownload()
        {
            // The handlers come off before the port closes, so no late event advances the state.
            Port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
            Port.ErrorReceived -= new SerialErrorReceivedEventHandler(port_ErrorReceived);
            try
            {
                Port.Close();
            }
            catch
            {
            }
        }

    }
}
