/*
 * Shows serial port settings in combo boxes and converts them to and from
 * SerialInstrument.SerialParameters. The getter joins port, baud rate, parity, data bits, stop
 * bits and handshake with commas and passes that string to SerialParameters.FromString. The setter
 * selects the items that match a parameters object. The port names offered come from
 * SerialPort.GetPortNames when the control is created.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    /// <summary>
    /// Settings user control for communications port properties.
    /// </summary>
    public partial class ucPortProps : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ucPortProps" /> class.
        /// </summary>
        public ucPortProps()
        {
            this.InitializeComponent();

            // The list is taken once; comPort keeps the editable drop-down style, so a port name
            // typed in later is still used.
            this.comPort.Items.AddRange(SerialPort.GetPortNames());
        }

        /// <summary>
        /// Gets or sets the parameters for the control.
        /// </summary>
        public SerialInstrument.SerialParameters Parameters
        {
            get
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                // Text is used rather than SelectedItem so a typed port name counts.
                builder.Append(this.comPort.Text);
                builder.Append(',');

                // An unselected list adds an empty field, which keeps the six comma-separated
                // positions in place.
                builder.Append(this.comBaudRate.SelectedItem == null ? string.Empty : this.comBaudRate.SelectedItem.ToString());
                builder.Append(',');

                builder.Append(this.comParity.SelectedItem == null ? string.Empty : this.comParity.SelectedItem.ToString());
                builder.Append(',');

                builder.Append(this.comData.SelectedItem == null ? string.Empty : this.comData.SelectedItem.ToString());
                builder.Append(',');

                // Stop bits and handshake are written by index with the same names as the list
                // items, and no selection (index -1) gives "None"; COM1, 9600, None, 8, index 1
                // and index 0 give "COM1,9600,None,8,One,None".
                switch (this.comStop.SelectedIndex)
                {
                    case 0:
                        builder.Append("None");
                        break;
                    case 1:
                        builder.Append("One");
                        break;
                    case 2:
                        builder.Append("OnePointFive");
                        break;
                    case 3:
                        builder.Append("Two");
                        break;
                    default:
                        builder.Append("None");
                        break;
                }

                builder.Append(',');

                switch (this.comFlow.SelectedIndex)
                {
                    case 0:
                        builder.Append("None");
                        break;
                    case 1:
                        builder.Append("RequestToSend");
                        break;
                    case 2:
                        builder.Append("RequestToSendXOnXOff");
                        break;
                    case 3:
                        builder.Append("XOnXOff");
                        break;
                    default:
                        builder.Append("None");
                        break;
                }

                return SerialInstrument.SerialParameters.FromString(builder.ToString());
            }
            set
            {
                this.comPort.Text = value.PortName;
                // Items are matched by the text of each value's ToString against the list strings,
                // so Parity.None selects "None".
                this.comBaudRate.SelectedItem = value.BaudRate.ToString();
                this.comParity.SelectedItem = value.Parity.ToString();
                this.comData.SelectedItem = value.DataBits.ToString();

                // The list order None, One, OnePointFive, Two fixes these indexes; any other value
                // leaves the current selection as it was.
                switch (value.StopBits)
                {
                    case System.IO.Ports.StopBits.None:
                        this.comStop.SelectedIndex = 0;
                        break;
                    case System.IO.Ports.StopBits.One:
                        this.comStop.SelectedIndex = 1;
                        break;
                    case System.IO.Ports.StopBits.OnePointFive:
                        this.comStop.SelectedIndex = 2;
                        break;
                    case System.IO.Ports.StopBits.Two:
                        this.comStop.SelectedIndex = 3;
                        break;
                    default:
                        break;
                }

                // Indexes follow the list order None, RequestToSend, RequestToSendXOnXOff,
                // XOnXOff; any other value leaves the selection unchanged.
                switch (value.Handshake)
                {
                    case System.IO.Ports.Handshake.None:
                        this.comFlow.SelectedIndex = 0;
                        break;
                    case System.IO.Ports.Handshake.RequestToSend:
                        this.comFlow.SelectedIndex = 1;
                        break;
                    case System.IO.Ports.Handshake.RequestToSendXOnXOff:
                        this.comFlow.SelectedIndex = 2;
                        break;
                    case System.IO.Ports.Handshake.XOnXOff:
                        this.comFlow.SelectedIndex = 3;
                        break;
                }
            }
        }
    }
}
