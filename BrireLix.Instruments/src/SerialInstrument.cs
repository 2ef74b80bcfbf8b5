/*
 * Base for instruments that talk over one serial port. It owns the SerialPort and keeps its
 * settings in a SerialParameters object, leaving Name, StartDownload and CancelDownload to
 * subclasses. Settings arrive as text through PortParameters or Parameters, or from a ucPortProps
 * control through SaveConfigUI. Each route ends in UpdateSerial, which closes the port if open and
 * copies the settings onto it. FireError logs and raises ErrorEvent, and FireDataArrived raises
 * DataArrivedEvent for results.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    public abstract class SerialInstrument : IInstrument
    {
        #region Properties

        /// <summary>
        /// Port settings held as plain fields; Parity has no initializer and so starts at
        /// Parity.None, the enum's zero value.
        /// </summary>
        public class SerialParameters
        {
            public string PortName = "COM1";
            public int BaudRate = 9600;
            public Parity Parity;
            public int DataBits = 8;
            public StopBits StopBits = StopBits.One;
            public Handshake Handshake = Handshake.RequestToSendXOnXOff ;

            /// <summary>
            /// Joins the six settings with commas in the order FromString reads them, giving
            /// "COM1,9600,None,8,One,RequestToSendXOnXOff" for the defaults.
            /// </summary>
            public override string ToString()
            {
                return PortName + "," + BaudRate.ToString()
                    + "," + Parity.ToString() + "," + DataBits.ToString()
                    + "," + StopBits.ToString() + "," + Handshake.ToString();
            }

            /// <summary>
            /// Fields beyond the end of the text keep their defaults, so "COM3" gives COM3 at 9600
            /// baud. Only the port name is trimmed. A baud rate or data bit count that fails to
            /// parse becomes 0, since TryParse writes 0 on failure. An unknown enum name makes
            /// Enum.Parse throw.
            /// </summary>
            public static SerialParameters FromString(string st)
            {
                SerialParameters sp = new SerialParameters();
                string[] args = st.Split(new char[] { ',' });
                if (args.Length >= 1)
                {
                    sp.PortName = args[0].Trim();
                }
                if (args.Length >= 2)
                {
                    Int32.TryParse(args[1], out sp.BaudRate);
                }
                if (args.Length >= 3)
                {
                    sp.Parity = (Parity)Enum.Parse(typeof(Parity), args[2]);
                }
                if (args.Length >= 4)
                {
                    Int32.TryParse(args[3], out sp.DataBits);
                }
                if (args.Length >= 5)
                {
                    sp.StopBits = (StopBits)Enum.Parse(typeof(StopBits), args[4]);
                }
                if (args.Length >= 6)
                {
                    sp.Handshake = (Handshake)Enum.Parse(typeof(Handshake), args[5]);
                }
                return sp;
            }
        }

        SerialPort port = new SerialPort();
        public abstract string Name { get; }
        /// <summary>
        /// The serial port used for the instrument
        /// </summary>
        protected SerialPort Port
        {
            get
            {
                return port;
            }
        }
        SerialParameters portProps = new SerialParameters();
        /// <summary>
        /// Setting it reconfigures the port at once, closing it if it was open.
        /// </summary>
        public string PortParameters
        {
            get
            {
                return  portProps.ToString();
            }
            set
            {
                portProps = SerialParameters.FromString(value);
                UpdateSerial();
            }
        }

        public event Delegates.DataArrivedDelegate DataArrivedEvent;
        public event Delegates.ErrorDelegate ErrorEvent;
        /// <summary>
        /// Logs first so the message is recorded even when no handler is attached.
        /// </summary>
        protected void FireError(string msg)
        {
            Logging.Log("Error communicating with instrument. " + msg);
            if (ErrorEvent != null)
            {
                ErrorEvent(msg);
            }
        }
        protected void FireDataArrived(MeasurementSet ms)
        {
            if (DataArrivedEvent != null)
            {
                DataArrivedEvent(ms);
            }
        }


        string miscParams;
        /// <summary>
        /// The text form is the port settings, a semicolon, then free text kept as is. Only the
        /// first semicolon splits, so "COM2,4800;a;b" gives COM2 at 4800 baud and misc "a;b". A
        /// trailing semicolon, or none at all, leaves misc empty.
        /// </summary>
        public string Parameters
        {
            get
            {
                return PortParameters + ";" +  miscParams;
            }
            set
            {
                int ix = value.IndexOf(';');
                if (ix == -1)
                {
                    portProps = SerialParameters.FromString(value);
                    miscParams = string.Empty;
                }
                else
                {
                    portProps = SerialParameters.FromString(value.Substring(0, ix));
                    if (ix + 1 < value.Length)
                    {
                        miscParams = value.Substring(ix + 1);
                    }
                    else
                    {
                        miscParams = string.Empty;
                    }
                }
                UpdateSerial();
            }
        }
        private void UpdateSerial()
        {
            // SerialPort does not allow PortName to change while open, so the port is closed first
            // and left closed.
            if (port.IsOpen)
            {
                port.Close();
            }
            port.PortName = portProps.PortName;
            port.BaudRate = portProps.BaudRate;
            port.Parity = portProps.Parity;
            port.DataBits = portProps.DataBits;
            port.StopBits = portProps.StopBits;
            // StartDownload sets a smaller read buffer before it opens the port.
            port.ReadBufferSize = 120000;
            port.WriteBufferSize = 120000;
            port.Handshake = portProps.Handshake;
            // Max we'll wait on a write to block...
            port.WriteTimeout = 3000;
        }

        #endregion

        #region UI
        /// <summary>
        /// Hands the current settings object to the control; SaveConfigUI takes the edited settings
        /// back.
        /// </summary>
        public Control GetConfigUI()
        {
            return new ucPortProps { Parameters = portProps };
        }
        /// <summary>
        /// Anything that is not a ucPortProps is ignored, and the settings stay as they were.
        /// </summary>
        public virtual void SaveConfigUI(object configUI)
        {
            ucPortProps ucpp = configUI as ucPortProps;
            if (ucpp != null)
            {
                portProps = ucpp.Parameters;
                UpdateSerial();
            }
        }

        public abstract Control StartDownload();

        public abstract void CancelDownload();
        #endregion
    }
}
