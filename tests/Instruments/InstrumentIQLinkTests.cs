using System;
using System.Threading;
using System.Threading.Tasks;
using BrireLix.Instruments;
using BrireLix.Instruments.InstrumentIQLink;
using Xunit;

namespace BrireLix.Tests.Instruments
{
    public class InstrumentIQLinkTests
    {
        [Fact]
        public void GetFetchesTheMeasurementSetFromInstrumentIQsServer()
        {
            var set = new MeasurementSet();
            var station = new StationMeasurements { StationName = "STN1", InstrumentHeight = 1.55 };
            station.MeasureMents.Add(new Measurement { PointName = "P01", HA = 45.5, VA = 90, SD = 12.345 });
            set.Add(station);

            // InstrumentIQ serves its set on the loopback port of its settings while it runs.
            var server = new MeasurementServer();
            server.SetMeasurements(set);
            WhileInstrumentIQRuns(server, got =>
            {
                Assert.Null(server.GetError());
                var m = Assert.Single(Assert.Single(got).MeasureMents);
                Assert.Equal("STN1", got[0].StationName);
                Assert.Equal("P01", m.PointName);
                Assert.Equal(12.345, m.SD.Value, 6);
            });
            Assert.Null(ExternalInterface.Get());
        }

        /// <summary>
        /// Runs a job while InstrumentIQ's server runs and its mutex is held (another thread stands for the program), handing it
        /// the first set got once the server accepts; then stops the server and waits until its port is free.
        /// </summary>
        internal static void WhileInstrumentIQRuns(MeasurementServer server, Action<MeasurementSet> job)
        {
            server.Start();
            Mutex mutex = ExternalInterface.AppMutex;
            using (var held = new ManualResetEventSlim())
            using (var done = new ManualResetEventSlim())
            {
                var app = new Thread(() => { mutex.WaitOne(); held.Set(); done.Wait(); mutex.ReleaseMutex(); });
                app.Start();
                held.Wait();
                try
                {
                    MeasurementSet first = null;
                    for (int i = 0; first == null && i < 50; i++)
                    {
                        try { first = ExternalInterface.Get(); }
                        catch (System.Net.Sockets.SocketException) when (i < 49) { Thread.Sleep(100); }
                    }
                    job(first);
                }
                finally
                {
                    done.Set();
                    app.Join();
                    server.Stop();
                    // The server's end is posted to the thread that started it, which may be a screen's: let it through.
                    while (server.IsRunning()) { System.Windows.Forms.Application.DoEvents(); Thread.Sleep(100); }
                }
            }
        }

        [Fact]
        public void ARequestBeforeADownloadGetsAnEmptySetAndTheSetDownloadedAfterIt()
        {
            var server = new MeasurementServer();
            WhileInstrumentIQRuns(server, before =>
            {
                Assert.Empty(before);
                // Then a download of station A with one sighting to B.
                var set = new MeasurementSet();
                var station = new StationMeasurements { StationName = "A" };
                station.MeasureMents.Add(new Measurement { PointName = "B", HA = 10, VA = 90, SD = 25 });
                set.Add(station);
                server.SetMeasurements(set);

                var after = Task.Run(() => ExternalInterface.Get());
                Assert.True(after.Wait(10000), "no answer to the request after the download");
                Assert.Null(server.GetError());
                Assert.Equal("A", Assert.Single(after.Result).StationName);
                Assert.Equal("B", Assert.Single(after.Result[0].MeasureMents).PointName);
            });
        }
    }
}
