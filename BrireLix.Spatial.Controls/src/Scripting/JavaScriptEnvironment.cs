/*
 * Exposes the scene manager and a set of scene mouse, keyboard and click events to JavaScript run
 * in a Jint engine. Each event name has one HandlerInfo entry, made in the constructor and reused
 * afterwards. A script registers a function by its global name through the object exposed as
 * Events. That subscribes one of this class's same-named handlers on the scene manager.
 * RefreshEngine must run before AddHandler, because AddHandler reads the function from the current
 * engine. Replacing the engine, clearing handlers and disposing all detach every subscription.
 */
using Acornima.Ast;
using Jint;
using Jint.Native;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Scripting
{
    public partial class JavaScriptEnvironment : IScriptEnvironment, IDisposable
    {
        /// <summary>
        /// One entry per supported event: the script function bound to it, the global name it was
        /// read under, and whether the scene event is currently subscribed.
        /// </summary>
        public class HandlerInfo
        {
            public HandlerInfo(string evt)
            {
                this.Event = evt;
            }
            public string Event { get; set; }
            public string HandlerName { get; set; }
            public JsValue Handler { get; set; }

            public bool Active { get; set; }

        }
        private SceneManager sceneManager;
        private Engine je;
        /// <summary>
        /// Keyed by exact, case-sensitive event name, so "mouseclick" is not found and throws; the
        /// keys must match the case labels in AddHandler and RemoveHandler.
        /// </summary>
        Dictionary<string, HandlerInfo> eventMaps = new Dictionary<string, HandlerInfo>();
        private bool disposedValue;

        /// <summary>
        /// Returns a copy, so callers can enumerate it while handlers are added or removed.
        /// </summary>
        public HandlerInfo[] Handlers => eventMaps.Values.ToArray();
        public ScriptExecutionException LastException => lastException;
        private ScriptExecutionException lastException;
        public static Engine CreateScriptEngine()
        {
            return new Engine((eng, cfg) =>
            {
                // Interop lets scripts create and call .NET types from the assembly added on the
                // next line, reach type information and use overloaded operators such as + on
                // those types.
                cfg.Interop.Enabled = true;      // ENABLES reflection + new
                cfg.Interop.AllowedAssemblies.Add(typeof(Geometry).Assembly);
                cfg.Interop.AllowGetType = true;
                cfg.Interop.AllowOperatorOverloading = true; // get the +-×÷ operators
            });
        }

        public void RefreshEngine()
        {
            // Detaches the old subscriptions first, because their stored function values belong to
            // the engine being replaced.
            ClearHandlers();
            je = JavaScriptEnvironment.CreateScriptEngine();
            try
            {
                // These two globals are the script's only entry points: Manager for the scene and
                // Events for AddHandler and RemoveHandler calls.
                je.SetValue("Manager", sceneManager);
                je.SetValue("Events", this);
            }
            catch (Jint.Runtime.JavaScriptException je)
            {
                throw new Exception(je.ToString());
            }
        }
        private void AddHandler(HandlerInfo hi)
        {
            eventMaps.Add(hi.Event, hi);
        }
        public JavaScriptEnvironment(SceneManager manager)
        {
            sceneManager = manager;
            AddHandler(new HandlerInfo("MouseClick"));
            AddHandler(new HandlerInfo("MouseDoubleClick"));
            AddHandler(new HandlerInfo("MouseMove"));
            AddHandler(new HandlerInfo("MouseDown"));
            AddHandler(new HandlerInfo("MouseUp"));
            AddHandler(new HandlerInfo("MouseWheel"));
            AddHandler(new HandlerInfo("KeyPress"));
            AddHandler(new HandlerInfo("Click"));
            AddHandler(new HandlerInfo("DoubleClick"));
        }

        public void ClearHandlers()
        {
            foreach (string s in eventMaps.Keys)
            {
                this.RemoveHandler(s);
            }
        }
        /// <summary>
        /// Requires an engine from RefreshEngine, since the function is looked up by name in it.
        /// Calling this again for the same type rebinds it to the new function; the
        /// unsubscribe-then-subscribe pair keeps exactly one subscription. For example, two calls
        /// for "Click" still fire the handler once per click.
        /// </summary>
        public void AddHandler(string type, string name)
        {
            HandlerInfo hi;
            if (eventMaps.TryGetValue(type, out hi))
            {
                hi.Active = true;
                hi.Handler = je.GetValue(name);
                hi.HandlerName = name;
            }
            else
            {
                // An unknown type is rejected here, before any subscription changes, so the
                // default case below is reached only if the constructor and this switch fall out
                // of step.
                throw new Exception("Handler type " + type + " is not recognized");
            }
            switch (type)
            {
                case "MouseClick":
                    sceneManager.MouseClick -= MouseClick;
                    sceneManager.MouseClick += MouseClick;
                    break;
                case "MouseDoubleClick":
                    sceneManager.MouseDoubleClick -= MouseDoubleClick;
                    sceneManager.MouseDoubleClick += MouseDoubleClick;
                    break;
                case "MouseMove":
                    sceneManager.MouseMove -= MouseMove;
                    sceneManager.MouseMove += MouseMove;
                    break;
                case "MouseDown":
                    sceneManager.MouseDown -= MouseDown;
                    sceneManager.MouseDown += MouseDown;
                    break;
                case "MouseUp":
                    sceneManager.MouseUp -= MouseUp;
                    sceneManager.MouseUp += MouseUp;
                    break;
                case "MouseWheel":
                    sceneManager.MouseWheel -= MouseWheel;
                    sceneManager.MouseWheel += MouseWheel;
                    break;
                case "KeyPress":
                    sceneManager.KeyPress -= KeyPress;
                    sceneManager.KeyPress += KeyPress;
                    break;
                case "Click":
                    sceneManager.Click -= Click;
                    sceneManager.Click += Click;
                    break;
                case "DoubleClick":
                    sceneManager.DoubleClick -= DoubleClick;
                    sceneManager.DoubleClick += DoubleClick;
                    break;
                default:
                    throw new SpatialVUException("Unknown event " + type);
            }
        }

        /// <summary>
        /// Only marks the entry inactive and unsubscribes; the stored function and its name stay
        /// until the next AddHandler call for that type.
        /// </summary>
        public void RemoveHandler(string type)
        {
            HandlerInfo hi;
            if (eventMaps.TryGetValue(type, out hi))
            {
                hi.Active = false;
            }
            else
            {
                throw new Exception("Handler type " + type + " is not recognized");
            }
            switch (type)
            {
                case "MouseClick":
                    sceneManager.MouseClick -= MouseClick;
                    break;
                case "MouseDoubleClick":
                    sceneManager.MouseDoubleClick -= MouseDoubleClick;
                    break;
                case "MouseMove":
                    sceneManager.MouseMove -= MouseMove;
                    break;
                case "MouseDown":
                    sceneManager.MouseDown -= MouseDown;
                    break;
                case "MouseUp":
                    sceneManager.MouseUp -= MouseUp;
                    break;
                case "MouseWheel":
                    sceneManager.MouseWheel -= MouseWheel;
                    break;
                case "KeyPress":
                    sceneManager.KeyPress -= KeyPress;
                    break;
                case "Click":
                    sceneManager.Click -= Click;
                    break;
                case "DoubleClick":
                    sceneManager.DoubleClick -= DoubleClick;
                    break;
                default:
                    throw new SpatialVUException("Unknown event " + type);
            }
        }
        /// <summary>
        /// Joins the messages of the InnerException chain, one per line, and recurses into each
        /// inner exception of an AggregateException. For example, A wrapping B gives "A", newline,
        /// "B", newline.
        /// </summary>
        static string FullMessage(Exception ex)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (; ex != null; ex = ex.InnerException)
            {
                sb.Append(ex.Message);
                sb.Append(Environment.NewLine);
                if (ex is AggregateException ae)
                {
                    foreach (var e in ae.InnerExceptions)
                    {
                        sb.Append(FullMessage(e));
                    }
                    break;
                }
            }
            return sb.ToString();
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!disposedValue)
            {
                ClearHandlers();
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
