using System;
using System.Windows.Forms;
using System.Timers;
namespace BrireLix.Instruments
{
    /// <summary>
    /// Leica instrument.
    /// </summary>
    public class LeicaInstrument : StateMachineSerialInstrument
    {
        #region Members

        /// <summary>
        /// The response timeoutms.
        /// </summary>
        public int ResponseTimeoutms = 60000;

        /// <summary>
        /// The data timeoutms.
        /// </summary>
        public int DataTimeoutms = 30000;

        /// <summary>
        /// The progress UI.
        /// </summary>
        LeicaProgressUI progressUI = new LeicaProgressUI();

        /// <summary>
        /// The response timer.
        /// </summary>
        System.Timers.Timer responseTimer = new System.Timers.Timer();

        /// <summary>
        /// The response timed out.
        /// </summary>
        bool responseTimedOut = false;

        /// <summary>
        /// The data string builder.
        /// </summary>
        System.Text.StringBuilder data = new System.Text.StringBuilder();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BrireLix.Instruments.LeicaInstrument"/> class.
        /// </summary>
        public LeicaInstrument()
        {
            // create the timeout
            responseTimer.Elapsed += new ElapsedEventHandler(OnTimeOut);
        }



        #region LeicaInstrument Members

        /// <summary>
        /// Name of instrument
        /// </summary>
        public override string Name
        {
            get
            {
                return "Leica";
            }
        }

        /// <summary>
        /// Start the instrument download
        /// </summary>
        public override Control StartDownload()
        {
            this.ResetResponseTimer();


            base.StartDownload();

            return progressUI;
        }

        void StartResponseTimer(int ms)
        {
            Logging.Log("Starting response timer");

            responseTimer.Interval = ms;
            responseTimedOut = false;
            responseTimer.Start();
        }

        void ResetResponseTimer()
        {
            Logging.Log("Resetting response timer");

            responseTimer.Stop();
        }

        void OnTimeOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            Logging.Log("Response has timed out");

            responseTimedOut = true;
            responseTimer.Stop();
            HandleState();
        }

        bool CheckForTimeout()
        {
            ResetResponseTimer();

            if (responseTimedOut)
            {
                FireError("Communication response timed out.");
                Port.Close();
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Cancel download of data.
        /// </summary>
        public override void CancelDownload()
        {
            Logging.Log("Cancelling Leica flexline download");

            ResetResponseTimer();

            base.CancelDownload();
        }

        public override StateDelegate GetStartHandler()
        {
            return new StateDelegate(GetStarted);
        }

        StateDelegate GetStarted()
        {
            Logging.Log("IdleHandler: GetStarted");

            progressUI.Status("Contacting instrument");

            //Set host mode
            this.Port.DiscardInBuffer();
            this.Port.Write("SET /Par/LOC_SERVICE HOST\r\n");

            // wait a fixed time for response
            StartResponseTimer(ResponseTimeoutms);

            return new StateDelegate(WaitResponseOne);
        }

        StateDelegate WaitResponseOne()
        {
            Logging.Log("WaitResponseOne");

            if (!CheckForTimeout()) return null;

            progressUI.Status("Geting Job Count");

            //Get job count
            this.Port.DiscardInBuffer();
            this.Port.Write("GET_JOB_COUNT\r\n");

            // wait a fixed time for response
            StartResponseTimer(ResponseTimeoutms);

            return new StateDelegate(WaitResponseTwo);
        }

        StateDelegate WaitResponseTwo()
        {
            Logging.Log("WaitResponseTwo");

            if (!CheckForTimeout()) return null;

            progressUI.Status("Setting Format");

            //Set Format
            this.Port.DiscardInBuffer();
            // GSI8 is set first and the IDEX layout afterwards; each reply is awaited only through
            // the timeout timer, not checked for content.
            this.Port.Write("SET_FORMAT_GSI8\r\n");

            // check response
            StartResponseTimer(ResponseTimeoutms);
            return new StateDelegate(WaitResponseThree);
        }

        StateDelegate WaitResponseThree()
        {
            Logging.Log("WaitResponseThree");

            if (!CheckForTimeout()) return null;

            progressUI.Status("Setting IDEX Format");

            //Set Format
            this.Port.DiscardInBuffer();
            this.Port.Write("SET_FORMAT_IDEX 0 0-0-2-1-1\r\n");

            // check response
            StartResponseTimer(ResponseTimeoutms);
            return new StateDelegate(StartReceiveData);
        }

        StateDelegate StartReceiveData()
        {
            Logging.Log("StartSelectedUnitJobDownload");

            if (!CheckForTimeout()) return null;

            // Start download
            data.Length = 0;
            progressUI.Status("Requesting data");

            this.Port.DiscardInBuffer();
            this.Port.Write("GET_RAWDT_SER\r\n");
            // CTWORD is written right after the request with no wait between the two commands.
            this.Port.Write("CTWORD 0,1\r\n");

            // check response
            StartResponseTimer(DataTimeoutms);
            return new StateDelegate(ReceivedDataResponse);
        }

        /// <summary>
        /// Is there a CRLF at the end of the stream?
        /// </summary>
        /// <returns></returns>
        bool EndOfStream()
        {
            int dlen = data.Length;
            if (dlen < 2) return false; // no data
            var ch2 = data[dlen - 2];
            var ch1 = data[dlen - 1];
            if (ch2 == '\r' && ch1 == '\n') return true;
            if (ch1 == '\r') return true;
            // Unlike the Flexline version, Ctrl-Z here counts as a full end of stream.
            if (ch1 == (char)26) return true; // buggy Leica handheld sends EOT/CTRL-Z instead of CR?
            return false;
        }

        StateDelegate ReceivedDataResponse()
        {
            Logging.Log("CheckReceivedPacket");

            ResetResponseTimer();

            if (responseTimedOut)
            {

                // When the timeout fires after a properly terminated chunk, the download is
                // treated as complete and parsed as GSI; otherwise it is an error.
                if (!EndOfStream())
                {
                    Port.Close();
                    FireError("Instrument timeout");
                    return null;
                }

                // finished normally
                Port.Close();
                StubDataArrived();
                return null;
            }


            // save the data
            data.Append(Port.ReadExisting());
            progressUI.Status("Receiving data: " + data.Length);

            if (EndOfStream())
            {
                // "B" asks for the next chunk; the loop stops only when the data timeout elapses.
                Port.Write("B"); // don't care if ack returned - if it isn't this is all for nothing anyway...

            }
            // look for finish packet
            StartResponseTimer(DataTimeoutms);
            return new StateDelegate(ReceivedDataResponse);
        }

        /// <summary>
        /// Fires unit file downloaded.
        /// </summary>
        void StubDataArrived()
        {
            try
            {
                GSIParser parser = new GSIParser();

                MeasurementSet ms = parser.Parse(data.ToString(), true);

                FireDataArrived(ms);
            }
            catch (Exception ex)
            {
                Logging.Log("Error in StubDataArrived: " + ex.Message);

                Logging.Log("Raw data was:" + data.ToString());

                Logging.Log("rethrowing...");
                FireError("Error in StubDataArrived: " + ex.Message);
            }
        }


        #endregion
    }
}
