/*
 * Downloads a survey job from a Topcon instrument over a serial port as a two-state machine, then
 * turns the received text into a MeasurementSet. State1 flushes the port, sends the opening "0,0"
 * line, arms the response timer and clears the buffer. State2 handles each later call to
 * HandleState. When Timedout is set it resends and counts retries. Otherwise it appends what the
 * port holds, sends a 0x06 line after each block, and on the final marker closes the port and
 * hands the buffer to ProcessData. The timer's Elapsed handler sets Timedout before calling
 * HandleState, and progress text goes to the TopconProgressUI that StartDownload returns.
 */
namespace BrireLix.Instruments;

using System;
using System.Text;
using System.Timers;
using System.Windows.Forms;

using Timer = System.Timers.Timer;

public class TopconInstrument : StateMachineSerialInstrument
{
    bool Timedout = false;
    int RetryCount;

    /// <summary>
    /// Time in milliseconds that State2 waits for more data before it counts a retry; it is
    /// reapplied every time the timer is armed.
    /// </summary>
    public int ResponseTimeoutms = 4000;

    TopconProgressUI progress = new();


    /// <summary>
    /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so HandleState can run off the
    /// UI thread, which is why TopconProgressUI.Status marshals its update.
    /// </summary>
    Timer RetryTimer = new Timer();

    /// <summary>
    /// Collects every read across calls to State2; FoundETX and FoundEOT inspect its tail and
    /// ProcessData parses the whole of it.
    /// </summary>
    StringBuilder ReceivedData = new StringBuilder();

    public TopconInstrument()
    {
        // Routes Elapsed to the overload that flags the timeout and advances the state machine.
        RetryTimer.Elapsed += StartTimer;
    }

    public override string Name => "Topcon";

    public override Control StartDownload()
    {
        base.StartDownload();
        return this.progress;
    }

    private void StartTimer(int ms)
    {
        // Timedout is cleared each time the timer is armed, so a later HandleState call sees true
        // only if this interval has elapsed.
        this.RetryTimer.Interval = ms;
        this.Timedout = false;
        this.RetryTimer.Start();
    }
    private void StopTimer() => this.RetryTimer.Stop();

    private void StartTimer(object? sender, ElapsedEventArgs e)
    {
        // The timer is stopped on its first tick, so each arming yields at most one timeout, and
        // then the current state runs with Timedout set.
        this.Timedout = true;
        this.RetryTimer.Stop();
        this.HandleState();
    }

    // checks to see if we have timed out, and sets the instrument in error if we have
    // if not timed out returns true

    private bool TimeoutCheck()
    {
        this.StopTimer();
        if (this.Timedout)
        {
            this.FireError("Timed out waiting for response from instrument.\rCheck serial port is correct and the instrument is in PCCOM mode.");
            this.Port.Close();
            return false;
        }
        return true;
    }

    public override void CancelDownload()
    {
        // The timer is stopped first so it no longer raises Elapsed into HandleState once the
        // download is cancelled.
        this.StopTimer();
        base.CancelDownload();
    }

    public override StateDelegate GetStartHandler() => this.State1;

    StateDelegate State1()
    {
        // Start routine
        // flush any pending data
        this.Port.ReadExisting();

        // all parameters to 0
        // no prompts ever
        this.Port.Write("0,0\r\n");

        this.StartTimer(this.ResponseTimeoutms);

        // Clears data from any earlier download so that ProcessData parses only this session.
        this.ReceivedData.Length = 0;
        this.RetryCount = 0;
        this.progress.Status("Connecting to instrument");

        return this.State2;
    }


    /// <summary>
    /// Returns true only when the buffer ends with 0x03 followed by CR LF. Only the last three
    /// characters are compared, so a marker with further characters after it in the same read is
    /// not matched.
    /// </summary>
    bool FoundETX()
    {
        // we are working based on the length of the string rather than the 
        // position of a character as we process new data. To allow for efficient 
        // processing 
        // ETX is <CR><LF><ETX><CR><LF>

        int length = this.ReceivedData.Length;
        // A buffer shorter than three characters cannot hold the tail, and the index length - 3
        // would be negative.
        if (length < 3) { return false; }
        char a = this.ReceivedData[length - 3];
        char b = this.ReceivedData[length - 2];
        char c = this.ReceivedData[length - 1];
        if (a == 0x03 && b == '\r' && c == '\n')
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The same tail test as FoundETX, but for 0x04 followed by CR LF, which State2 treats as the
    /// end of the transfer.
    /// </summary>
    bool FoundEOT()
    {
        int length = this.ReceivedData.Length;
        if (length < 3) { return false; }
        char a = this.ReceivedData[length - 3];
        char b = this.ReceivedData[length - 2];
        char c = this.ReceivedData[length - 1];
        if (a == 0x04 && b == '\r' && c == '\n')
        {
            return true;
        }
        return false;
    }

    StateDelegate State2()
    {
        // the receive timer has expired and we are waiting for the first packet of data from the instrument
        this.StopTimer();

        if (this.Timedout)
        {
            this.RetryCount++;

            // RetryCount counts consecutive timeouts. Timeouts 1 to 4 each resend the 0x06 line
            // and rearm, the fifth closes the port and reports failure, and returning null leaves
            // no next state.
            if (this.RetryCount < 5)
            {
                this.Port.Write((char)0x06 + "\r\n");
                this.StartTimer(this.ResponseTimeoutms);
                return this.State2;
            }
            else
            {
                this.Port.Close();
                this.FireError("Instrument failed to respond.");
                return null;
            }
        }
        else
        {
            // Any call without a timeout resets the count, so the limit applies only to
            // consecutive silent intervals.
            this.RetryCount = 0;
            this.ReceivedData.Append(this.Port.ReadExisting());
            this.progress.Status("Receiving data - Length = " + this.ReceivedData.Length.ToString());

            if (this.FoundETX())
            {
                // After a 0x03 block the 0x06 line is sent and the timer is rearmed at the end of
                // the method to wait for the next block.
                this.Port.Write("\x06\r\n");
            }
            else
            {
                if (this.FoundEOT())
                {
                    this.Port.Write("\x06\r\n");
                    // The final block is acknowledged and the port closed before parsing, so a
                    // parse error is reported after the serial link is released.
                    this.Port.Close();
                    this.ProcessData();
                    return null;
                }
            }

            this.StartTimer(this.ResponseTimeoutms);
            return this.State2;
        }
    }

    void ProcessData()
    {
        TopconParser parser = new TopconParser();
        try
        {
            // The true flag makes the parser keep only the payload of each fixed-size serial block
            // before it splits the text into records.
            MeasurementSet set = parser.Parse(this.ReceivedData.ToString(), true);
            this.FireDataArrived(set);
        }
        catch (Exception e)
        {
            // Any exception from parsing, including a malformed number, is logged with the full
            // raw buffer and reported through FireError instead of propagating to the caller.
            Logging.Log("Data parsing failed for Topcon parser : " + e.Message);
            Logging.Log("data = " + this.ReceivedData.ToString());
            Logging.Log("Checksum incorrect");
            this.FireError("Data parsing failed : " + e.Message);
        }
    }
}
