using System;
using System.Threading;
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
            server.Start();

            // A running InstrumentIQ holds the named mutex; here another thread stands for it.
            Mutex mutex = ExternalInterface.AppMutex;
            using (var held = new ManualResetEventSlim())
            using (var done = new ManualResetEventSlim())
            {
                var app = new Thread(() => { mutex.WaitOne(); held.Set(); done.Wait(); mutex.ReleaseMutex(); });
                app.Start();
                held.Wait();
                try
                {
                    // The server starts listening on its worker thread: retry until it accepts.
                    MeasurementSet got = null;
                    for (int i = 0; got == null && i < 50; i++)
                    {
                        try { got = ExternalInterface.Get(); }
                        catch (System.Net.Sockets.SocketException) when (i < 49) { Thread.Sleep(100); }
                    }
                    Assert.Null(server.GetError());
                    var m = Assert.Single(Assert.Single(got).MeasureMents);
                    Assert.Equal("STN1", got[0].StationName);
                    Assert.Equal("P01", m.PointName);
                    Assert.Equal(12.345, m.SD.Value, 6);
                }
                finally
                {
                    done.Set();
                    app.Join();
                    server.Stop();
                }
            }
            Assert.Null(ExternalInterface.Get());
        }
    }
}
