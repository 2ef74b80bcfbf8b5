/*
 * Creates a V8 script engine, exposes a Tracer to scripts as clrTracer, and runs the embedded
 * parser bundle in it. The ready engine goes back to the caller, who then owns it and must dispose
 * it.
 */
using Veldevik.Common.TypeScript.Properties;
using Microsoft.ClearScript.V8;

namespace Veldevik.Common.TypeScript.Compiler
{
    using System;
    using System.Diagnostics;


    internal static class ParserBundleLoader
    {
        public static V8ScriptEngine Load()
        {
            var engine = new V8ScriptEngine();
            engine.AddHostObject("clrTracer", new Tracer());
            // The host object is added before the bundle runs, so that bundle code run at load
            // time can already reach clrTracer.
            engine.Execute("ParserBundle.js", false, Resources.ParserBundle);

            return engine;
        }

        public class Tracer
        {
            public void Trace(string m)
            {
            }

            /// <summary>
            /// Pairs a running stopwatch with its message, so StopStopwatch can later stop the same
            /// stopwatch.
            /// </summary>
            public Tuple<Stopwatch, string> StartStopwatch(string message)
            {
                var watch = new Stopwatch();
                watch.Start();
                return Tuple.Create(watch, message);
            }

            public void StopStopwatch(Tuple<Stopwatch, string> obj)
            {
                obj.Item1.Stop();
            }
        }
    }
}
