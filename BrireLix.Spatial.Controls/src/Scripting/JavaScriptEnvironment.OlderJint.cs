using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Layer;
using Jint;
using System.Windows.Forms;
using BrireLix.Spatial.Scripting;
using Jint.Runtime.Debugger;
using Jint.Native;
using Jint.Runtime.CallStack;

namespace BrireLix.Spatial.Controls.Scripting
{
  /// <summary>
  /// Enables exection of JavaScript within the context of a spatial view.
  /// </summary>
  public partial class JavaScriptEnvironment : IScriptEnvironment, IDisposable
  {
    #region Initialization
    SceneManager manager;
    Engine eg;

    Dictionary<string, HandlerInfo> handlers = new Dictionary<string, HandlerInfo>();
    
    /// <summary>
    /// Create a new script environment for the supplied scene manager
    /// </summary>
    /// <param name="manager"></param>
    public JavaScriptEnvironment(SceneManager manager)
    {
      this.manager = manager;
      // The handlers dictionary is keyed by event name, so adding the same event twice would
      // throw. These nine names are the only events that AddHandler and RemoveHandler accept.
      AddHandlerInfo(new HandlerInfo(scriptHandlers.MOUSECLICK));
      AddHandlerInfo(new HandlerInfo(scriptHandlers.MOUSEDOUBLECLICK));
      AddHandlerInfo(new HandlerInfo(scriptHandlers.MOUSEMOVE));
      AddHandlerInfo(new HandlerInfo(scriptHandlers.MOUSEDOWN));
      AddHandlerInfo(new HandlerInfo(scriptHandlers.MOUSEUP));
      AddHandlerInfo(new HandlerInfo(scriptHandlers.MOUSEWHEEL));
      AddHandlerInfo(new HandlerInfo(scriptHandlers.KEYPRESS));

      AddHandlerInfo(new HandlerInfo(scriptHandlers.CLICK));
      AddHandlerInfo(new HandlerInfo(scriptHandlers.DOUBLECLICK));
    }

    void AddHandlerInfo(HandlerInfo hi)
    {
      handlers.Add(hi.Event, hi);
    }
    #endregion

    #region Script Tracking
    ScriptExecutionException lastException;

    /// <summary>
    /// Exception thrown from last execute, or null if it succeeded
    /// </summary>
    public ScriptExecutionException LastException
    {
      get { return lastException; }
    }
    #endregion


    #region Handler Registration

    /// <summary>
    /// Returns all handler informations objects
    /// </summary>
    public HandlerInfo[] Handlers
    {
      get { return handlers.Values.ToArray(); }
    }

    /// <summary>
    /// Create a new script engine
    /// </summary>
    public static Jint.Engine CreateScriptEngine()
    {
      // Strict mode applies to every script run by an engine created here.
      return new Jint.Engine((engine, opts) =>
      {
         opts.Strict = true;
      });
    }


    /// <summary>
    /// Recreate the scripting engine
    /// </summary>
    public void RefreshEngine()
    {
      // clear all handlers
      ClearHandlers();

      // recreate engine and set up context
      eg = CreateScriptEngine();
      try
      {
        // The scene manager and this environment are exposed to scripts under fixed global names.
        // Each new engine must have them set again, because engine state does not carry over.
        eg.SetValue(scriptObjects.SCENEMANAGER, manager);
        eg.SetValue(scriptObjects.SCRIPTENVIRONMENT, this);
      }
      catch (Jint.Runtime.JavaScriptException jexc)
      {
        throw new Exception(jexc.ToString());
      }
    }

    /// <summary>
    /// Remove the handlers for all supported events
    /// </summary>
    public void ClearHandlers()
    {
      // Every known event is unsubscribed. Removing a delegate that was never added does nothing,
      // so this is safe to call before any handler exists.
      foreach (string type in handlers.Keys)
      {
        RemoveHandler(type);
      }
    }


    /// <summary>
    /// Add a new handler for the specified event, replacing an existing one if it exists
    /// </summary>
    /// <param name="type"></param>
    /// <param name="name"></param>
    public void AddHandler(string type, string name)
    {
      HandlerInfo h;
      // Event names that are not supported are rejected before the engine is touched.
      if (!handlers.TryGetValue(type, out h))
      {
        throw new Exception("Event " + type + " is not supported");
      }
      else
      {
        h.Active = true;
        // The handler function is looked up by name in the current engine, so the script defining
        // it must already have run. After RefreshEngine, handlers must be added again.
        h.Handler = eg.GetValue(name);
        h.HandlerName = name;
      }
      switch (type)
      {
        case scriptHandlers.MOUSECLICK:
          // Unsubscribing before subscribing keeps exactly one subscription when a handler is
          // replaced or added again, so one event never invokes the script twice.
          manager.MouseClick -= MouseClick;
          manager.MouseClick += MouseClick;
          break;
        case scriptHandlers.MOUSEDOUBLECLICK:
          manager.MouseDoubleClick -= MouseDoubleClick;
          manager.MouseDoubleClick += MouseDoubleClick;
          break;
        case scriptHandlers.MOUSEMOVE:
          manager.MouseMove -= MouseMove;
          manager.MouseMove += MouseMove;
          break;
        case scriptHandlers.MOUSEDOWN:
          manager.MouseDown -= MouseDown;
          manager.MouseDown += MouseDown;
          break;
        case scriptHandlers.MOUSEUP:
          manager.MouseUp -= MouseUp;
          manager.MouseUp += MouseUp;
          break;
        case scriptHandlers.MOUSEWHEEL:
          manager.MouseWheel -= MouseWheel;
          manager.MouseWheel += MouseWheel;
          break;
        case scriptHandlers.KEYPRESS:
          manager.KeyPress -= KeyPress;
          manager.KeyPress += KeyPress;
          break;
        case scriptHandlers.CLICK:
          manager.Click -= Click;
          manager.Click += Click;
          break;
        case scriptHandlers.DOUBLECLICK:
          manager.DoubleClick -= DoubleClick;
          manager.DoubleClick += DoubleClick;
          break;
        default:
          throw new SpatialVUException("Unknown event " + type);
      }
    }

    /// <summary>
    /// Remove the handler for the sepcified event
    /// </summary>
    /// <param name="type"></param>
    public void RemoveHandler(string type)
    {
      HandlerInfo h;
      if (!handlers.TryGetValue(type, out h))
      {
        throw new Exception("Event " + type + " is not supported");
      }
      // The handler is marked inactive, but its stored function and name are kept.
      h.Active = false;
      switch (type)
      {
        case scriptHandlers.MOUSECLICK:
          manager.MouseClick -= MouseClick;
          break;
        case scriptHandlers.MOUSEDOUBLECLICK:
          manager.MouseDoubleClick -= MouseDoubleClick;
          break;
        case scriptHandlers.MOUSEMOVE:
          manager.MouseMove -= MouseMove;
          break;
        case scriptHandlers.MOUSEDOWN:
          manager.MouseDown -= MouseDown;
          break;
        case scriptHandlers.MOUSEUP:
          manager.MouseUp -= MouseUp;
          break;
        case scriptHandlers.MOUSEWHEEL:
          manager.MouseWheel -= MouseWheel;
          break;
        case scriptHandlers.KEYPRESS:
          manager.KeyPress -= KeyPress;
          break;
        case scriptHandlers.CLICK:
          manager.Click -= Click;
          break;
        case scriptHandlers.DOUBLECLICK:
          manager.DoubleClick -= DoubleClick;
          break;
        default:
          throw new SpatialVUException("Unknown event " + type);
      }
    }

    /// <summary>
    /// Class that represents a handler and whether it is active
    /// </summary>
    public class HandlerInfo
    {
      /// <summary>
      /// Create a new handler info
      /// </summary>
      /// <param name="evt"></param>
      public HandlerInfo(string evt)
      {
        this.Event = evt;
      }
      string evt;
      /// <summary>
      /// The name of the event for the handler
      /// </summary>
      public string Event
      {
        get { return evt; }
        set { evt = value; }
      }

      string name;
      /// <summary>
      /// The name of the handler function
      /// </summary>
      public string HandlerName
      {
        get { return name; }
        set { name = value; }
      }

      JsValue h;
      /// <summary>
      /// The function to invoke when the event is triggered
      /// </summary>
      public JsValue Handler
      {
        get { return h; }
        set { h = value; }
      }

      bool active;
      /// <summary>
      /// Gets or sets a value indicating of the handler is active
      /// </summary>
      public bool Active
      {
        get { return active; }
        set { active = value; }
      }
    }
    #endregion


    private static string ConVertToString(Exception e)
    {
      var sb = new StringBuilder();
      for (; e != null; e = e.InnerException)
      {
        sb.Append(e.Message);
        sb.Append(Environment.NewLine);
        // The inner exceptions of an AggregateException are expanded recursively, instead of
        // following its InnerException chain, which only leads to the first of them.
        if (e is AggregateException ag)
        {
          foreach (var inner in ag.InnerExceptions)
          {
            sb.Append(ConVertToString(inner));
          }
          break;
        }
      }
      return sb.ToString();
    }


    #region IDisposable Support
    private bool disposedValue = false; // To detect redundant calls

    /// <summary>
    /// Override for derived classes to implement the dispose pattern and clean up
    /// unmanaged resources
    /// </summary>
    /// <param name="disposing">Indicates whether being disposed due to a call to Dispose,
    /// or from a finalizer</param>
    protected virtual void Dispose(bool disposing)
    {
      // The disposal logic runs only once. Both a Dispose call and the disposing=false path
      // unsubscribe from the scene manager's events.
      if (!disposedValue)
      {
        ClearHandlers();
        disposedValue = true;
      }
    }

    /// <summary>
    ///  Dispose of the object and clean up unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
  }
}
