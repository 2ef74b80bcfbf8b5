/*
 * Serves the current MeasurementSet as text over TCP on the loopback port from settings. Start
 * creates the listener and runs Listen on a BackgroundWorker. Listen polls for clients, reads one
 * request, answers it and closes each connection. Stop only requests cancellation, and any
 * exception ends the loop and is kept for GetError. SetEndPoint takes effect only at the next
 * Start, because the listener is built there.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrireLix.Instruments;

internal sealed class MeasurementServer
{
    private MeasurementSet measurementSet;
    private TcpListener listener;
    private Exception error;
    private IPEndPoint endPoint = new IPEndPoint(IPAddress.Loopback, BrireLix.Instruments.InstrumentIQ.Properties.Settings.Default.ListenerPort);
    private BackgroundWorker worker = new BackgroundWorker();

    public MeasurementSet GetMeasurements() => measurementSet;

    public void SetMeasurements(MeasurementSet value) => measurementSet = value;

    public IPEndPoint GetEndPoint() => endPoint;

    public void SetEndPoint(IPEndPoint value) => endPoint = value;

    public void Start()
    {
        listener = new TcpListener(endPoint);
        worker.WorkerSupportsCancellation = true;
        // Detaching before attaching keeps Listen subscribed once, so repeated Start calls do not
        // run it twice.
        worker.DoWork -= Listen;
        worker.DoWork += Listen;
        // The worker throws if it is still busy, so a second Start needs the first run to have
        // ended.
        worker.RunWorkerAsync();
    }

    public void Stop() => worker.CancelAsync();

    public bool IsRunning() => worker.IsBusy;

    public Exception GetError() => error;

    private void Listen(object sender, DoWorkEventArgs e)
    {
        try
        {
            listener.Start();
            var readBuffer = new byte[1024];
            while (true)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    listener.Stop();
                    return;
                }

                if (!listener.Pending())
                {
                    // Polling Pending instead of blocking in AcceptTcpClient lets the cancellation
                    // check run, so Stop takes effect within about a second.
                    Thread.Sleep(1000);
                    continue;
                }

                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream networkStream = client.GetStream();
                    // The request must arrive in a single Read; if only part of the text arrives
                    // first, the client gets "Unknown request".
                    var numberOfBytesRead = networkStream.Read(readBuffer, 0, readBuffer.Length);
                    if (Encoding.ASCII.GetString(readBuffer, 0, numberOfBytesRead) == "GetInstrumentData")
                    {
                        // Before a set is held, an empty set is sent.
                        var responseData = Encoding.ASCII.GetBytes((GetMeasurements() ?? new MeasurementSet()).ToString());
                        networkStream.Write(responseData, 0, responseData.Length);
                    }
                    else
                    {
                        var errorData = Encoding.ASCII.GetBytes("Unknown request");
                        networkStream.Write(errorData, 0, errorData.Length);
                    }
                    // Closing marks the end of the reply; the client keeps reading until a read
                    // returns zero bytes.
                    client.Close();
                }
            }
        }
        catch (Exception ex)
        {
            // After any failure the worker finishes, so IsRunning returns false and the server
            // stays stopped until Start is called again.
            error = ex;
            listener.Stop();
        }
    }
}
