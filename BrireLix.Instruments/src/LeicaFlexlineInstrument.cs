using System;
using System.Windows.Forms;
using System.Timers;
using System.Text;
using System.Collections.Generic;
namespace BrireLix.Instruments
{
    /// <summary>
    /// Leica instrument.
    /// </summary>
    public abstract class LeicaFlexlineInstrument : StateMachineSerialInstrument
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
        LeicaFlexlineProgressUI progressUI = new LeicaFlexlineProgressUI();

        /// <summary>
        /// The response timer.
        /// </summary>
        System.Timers.Timer responseTimer = new System.Timers.Timer();

        /// <summary>
        /// The response timed out.
        /// </summary>
        bool responseTimedOut = false;

        /// <summary>
        /// The format number.
        /// </summary>
        int formatNumber = 2;

        /// <summary>
        /// The job index.
        /// </summary>
        string jobIndex = string.Empty;

        /// <summary>
        /// The job names.
        /// </summary>
        List<string> jobNames = new List<string>();

        /// <summary>
        /// The data string builder.
        /// </summary>
        StringBuilder data = new StringBuilder();

        /// <summary>
        /// The start job response done.
        /// </summary>
        bool startJobResponseDone = false;

        /// <summary>
        /// The parser.
        /// </summary>
        System.Type parserType = typeof(LandXMLParser);
        #endregion

        public LeicaFlexlineInstrument()
        {
            // create the timeout
            responseTimer.Elapsed += new ElapsedEventHandler(OnTimeOut);
        }



        #region LeicaFlexlineInstrumentInstrument Members

        /// <summary>
        /// Name of instrument
        /// </summary>
        public override string Name
        {
            get
            {
                return "Leica Flexline";
            }
        }

        /// <summary>
        /// Start the instrument download
        /// </summary>
        public override Control StartDownload()
        {
            this.ResetResponseTimer();

            // Removing the handler before adding it stops repeated StartDownload calls from firing
            // the download more than once per click.
            progressUI.OnDownloadClicked -= OnDownloadClicked;
            progressUI.OnDownloadClicked += OnDownloadClicked;

            base.StartDownload();

            return progressUI;
        }

        /// <summary>
        /// The selection is converted to a 1-based job number, so list row 0 is sent as "1". The
        /// flag is raised only for the duration of HandleState, which lets WaitEnd move on to the
        /// job request.
        /// </summary>
        void OnDownloadClicked(object sender, EventArgs e)
        {
            startJobResponseDone = true;
            jobIndex = (progressUI.SelectedJobIndex + 1).ToString();
            this.HandleState();

            startJobResponseDone = false;
        }

        /// <summary>
        /// Every sent command arms the timer. The state machine then advances when HandleState
        /// runs, either from incoming data or from OnTimeOut.
        /// </summary>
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

        /// <summary>
        /// This runs on a System.Timers thread pool thread, so HandleState and the port calls that
        /// follow run off the UI thread.
        /// </summary>
        void OnTimeOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            Logging.Log("Response has timed out");

            responseTimedOut = true;
            responseTimer.Stop();
            HandleState();
        }

        /// <summary>
        /// Stopping the timer here keeps it from firing again while the next state is being set up.
        /// A timeout ends the session with an error and closes the port.
        /// </summary>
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

        /// <summary>
        /// Gets the format number when downloading job units
        /// </summary>
        /// <value>
        /// The format number.
        /// </value>
        public int FormatNumber
        {
            get
            {
                return formatNumber;
            }
            set
            {
                formatNumber = value;
            }
        }

        StateDelegate WaitResponseTwo()
        {
            Logging.Log("WaitResponseTwo");

            if (!CheckForTimeout()) return null;

            progressUI.Status("Setting Format");

            //Set Format
            this.Port.DiscardInBuffer();
            // The format number sent here selects the layout of the downloaded job data;
            // ParserType has to agree with it.
            this.Port.Write("SET /Par/UNITS_FORMAT " + formatNumber.ToString() + "\r\n");

            // check response
            StartResponseTimer(ResponseTimeoutms);
            // After the format reply, the unit list is requested before any job can be chosen.
            return new StateDelegate(StartReceiveData);
        }

        StateDelegate StartSelectedUnitJobDownload()
        {
            Logging.Log("StartSelectedUnitJobDownload");

            if (!CheckForTimeout()) return null;

            // Start download
            data.Length = 0;
            progressUI.Status("Requesting data");

            this.Port.DiscardInBuffer();
            this.Port.Write("GET /par/UNITS_RAWD " + jobIndex + "\r\n");

            // check response
            StartResponseTimer(DataTimeoutms);
            return new StateDelegate(CheckReceivedPacket);
        }

        StateDelegate StartReceiveData()
        {
            Logging.Log("StartReceiveData");

            if (!CheckForTimeout()) return null;

            // Start download
            data.Length = 0;
            jobNames.Clear();
            progressUI.JobList = jobNames;
            progressUI.Status("Searching for units");

            this.Port.DiscardInBuffer();
            this.Port.Write("GET /116109 UNITS_LIST\r\n");

            // check response
            StartResponseTimer(DataTimeoutms);
            return new StateDelegate(ReceivedDataResponse);
        }

        /// <summary>
        /// Is there a CRLF at the end of the stream?
        /// </summary>
        /// <returns></returns>
        bool? EndOfStream()
        {
            // Returns true when the data ends in CRLF or a lone CR, null when it ends in Ctrl-Z
            // (26), and false otherwise or when fewer than 2 characters have arrived.
            int dlen = data.Length;
            if (dlen < 2) return false; // no data
            var ch2 = data[dlen - 2];
            var ch1 = data[dlen - 1];
            if (ch2 == '\r' && ch1 == '\n') return true;
            if (ch1 == '\r') return true;
            if (ch1 == (char)26) return null; // return null here means check next char...?
            return false;
        }

        /// <summary>
        /// search buffer for end of block marker, return block and remove from buffer if complete
        /// </summary>
        /// <returns>The block.</returns>
        string EndOfBlock()
        {
            string sdata = data.ToString();

            if (data.Length < 2) return null;

            // A block ends at the first 0x1C, 0x1D or 0x1E. The separator is consumed, and the
            // text after it stays buffered for the next call.
            int pos = sdata.IndexOfAny("\x1C\x1D\x1E".ToCharArray());
            if (pos == -1) return null;

            string retdata = sdata.Substring(0, pos);
            data.Length = 0;
            data.Append(sdata, pos + 1, sdata.Length - (pos + 1));
            // This removes "UN1N" from the block.
            var nn = retdata.Replace("UN1N", string.Empty);
            return nn;
        }

        StateDelegate CheckReceivedPacket()
        {
            Logging.Log("CheckReceivedPacket");

            // Once the timer has fired, a buffer that does not end in a line terminator is
            // reported as a timeout. A CRLF, a CR or Ctrl-Z counts as a finished transfer, which
            // is then parsed.
            ResetResponseTimer();

            string newData = Port.ReadExisting();
            data.Append(newData);

            // show progress so the user knows we are still working
            if (data.Length % 50 == 1) progressUI.Status("Rec: " + data.Length);

            Logging.Log("Rec: " + data.Length + " " + LogFormat(newData));


            var endOfStream = EndOfStream();

            if (responseTimedOut)
            {
                Logging.Log("responseTimedOut");
                if (endOfStream == false)
                {
                    Logging.Log("endofstream: true");
                    Port.Close();
                    FireError("Instrument timeout");
                    return null;
                }

                // finished normally
                Port.Close();
                StubDataArrived();
                return null;
            }

            if (endOfStream != false)
            {
                // "B" is sent after each terminated chunk to ask for more. The end of the transfer
                // is detected only when the data timeout expires with no further data.
                Port.Write("B");
            }

            StartResponseTimer(DataTimeoutms);
            return new StateDelegate(CheckReceivedPacket);
        }

        StateDelegate WaitEnd()
        {
            // The state loops on itself until the download click sets startJobResponseDone.
            if (startJobResponseDone)
                return StartSelectedUnitJobDownload();

            progressUI.Status("Waiting for user...");
            return new StateDelegate(WaitEnd);
        }

        string LogFormat(string data)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char ch in data)
            {
                // Control characters are logged as a backslash followed by hex, so CR appears as
                // \D.
                if (ch < 32) { sb.Append('\\'); sb.Append(((int)ch).ToString("X")); }
                else sb.Append(ch);

            }
            return sb.ToString();
        }

        StateDelegate ReceivedDataResponse()
        {
            Logging.Log("ReceivedDataResponse");

            ResetResponseTimer();

            if (responseTimedOut)
            {
                Port.Close();
                FireError("Instrument timeout");
                return null;
            }

            // save the data
            string newData = Port.ReadExisting();
            Logging.Log("NewData: " + newData.Length);
            data.Append(newData);
            progressUI.Status("Receiving data: " + data.Length);

            // A reply of 4 characters or fewer is treated as having no units, and the state moves
            // straight to waiting for the user.
            if (data.Length <= 4)
            {
                Logging.Log("len4");
                progressUI.JobList = jobNames;
                return new StateDelegate(WaitEnd);
            }
            Logging.Log("NewData: " + LogFormat(data.ToString()));
            while (true)
            {
                var ndata = EndOfBlock();
                if (ndata == null)
                {
                    // look for finish packet
                    Port.Write("B");
                    StartResponseTimer(DataTimeoutms);
                    return new StateDelegate(ReceivedDataResponse);
                }

                // Empty blocks and "ETX" markers are skipped. The first empty token ends the list.
                if (ndata == string.Empty || ndata == "ETX") continue;

                var toks = ndata.Split(',');

                if (toks.Length > 0)
                {
                    if (toks[0] == string.Empty) break;

                    Logging.Log("Adding Job" + toks[0]);
                    jobNames.Add(toks[0]);
                }
            }

            Logging.Log("len4");
            progressUI.JobList = jobNames;
            return new StateDelegate(WaitEnd);
        }

        /// <summary>
        /// Gets or sets the format of the parser
        /// </summary>
        /// <value>
        /// The xml format.
        /// </value>
        public System.Type ParserType
        {
            get
            {
                return parserType;
            }
            set
            {
                parserType = value;
            }
        }

        /// <summary>
        /// Fires unit file downloaded.
        /// </summary>
        void StubDataArrived()
        {
            try
            {
                Logging.Log("Processing stub");

                // A new parser is built from ParserType on each download, so the type needs a
                // public parameterless constructor and must implement IInstrumentDataParser.
                var parser = System.Activator.CreateInstance(parserType) as IInstrumentDataParser;

                // some leica formats have a few control bytes before the xml doc...	strip those first?

                // search through the data and remove junk at the start of the doc, it's separated by CR
                // strip off the junk at the beginning
                LineOff(1);

                // parse it
                MeasurementSet ms = parser.Parse(data.ToString(), true);

                FireDataArrived(ms);
            }
            catch (Exception ex)
            {
                Logging.Log("Error in StubDataArrived: " + ex.Message);

                Logging.Log("Raw data was:" + data.ToString());

                Logging.Log("rethrowing...");
                // Parse failures are reported through FireError and are not rethrown, despite the
                // log text.
                FireError("Error in StubDataArrived: " + ex.Message);
            }
        }


        /// <summary>
        /// Removes the given number of leading lines from the data.
        /// </summary>
        void LineOff(int c)
        {
            int i = 0;

            for (i = 0; i < data.Length - 1; i++)
            {
                if (data[i] == '\r')
                {
                    c--;
                    if (c <= 0)
                    {
                        if (data[i + 1] == '\n')
                        {
                            i++;
                        }

                        break;
                    }
                }
            }

            // When no terminator is found before the last character, nothing is removed.
            if (i < data.Length - 1)
            {
                data.Remove(0, i + 1);
            }
        }
        #endregion
    }
}
