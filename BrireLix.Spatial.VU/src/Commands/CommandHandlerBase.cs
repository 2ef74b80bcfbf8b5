/*
 * Base for interactive commands. Setting Manager attaches the command to the scene manager's
 * mouse, click and reset events, announces the start and calls OnStartup. Assigning a different
 * manager or null first detaches those handlers, runs OnCleanup and ends the command, so Cancel
 * works simply by clearing Manager. FireOnEnded signals at most once per attachment, raising
 * OnEnded and then the manager's command-ended notice.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands {

  public class CommandHandlerBase : ICommandHandler {

    SceneManager manager;
    /// <summary>
    /// Guards FireOnEnded so the end is signalled only once; it is reset to false on each new
    /// attachment.
    /// </summary>
    bool ended = false;
    EventHandler _onEnded;

    public CommandHandlerBase() { }

    public SceneManager Manager {
      get {
        return manager;
      }
      set {
        if (manager != null) {
          manager.MouseDown -= OnMouseDown;
          manager.MouseUp -= OnMouseUp;
          manager.MouseMove -= OnMouseMove;
          manager.MouseWheel -= OnMouseWheel;
          manager.ResetUIRequested -= OnResetUIRequested;
          manager.Click -= OnClick;
          manager.MouseDoubleClick -= OnMouseDoubleClick;
          // If we don't check the manager here then the command
          // can stop itself
          if (manager != value) {
            OnCleanup();
            FireOnEnded();
          }
        }
        manager = value;
        if (manager != null) {
          manager.MouseDown += OnMouseDown;
          manager.MouseUp += OnMouseUp;
          manager.MouseMove += OnMouseMove;
          manager.MouseWheel += OnMouseWheel;
          manager.ResetUIRequested += OnResetUIRequested;
          manager.Click += OnClick;
          manager.MouseDoubleClick += OnMouseDoubleClick;
          // Reset before OnStartup so that a command which ends itself during startup can still
          // signal its end.
          ended = false;
          manager.RaiseCommandStarted(this);
          OnStartup();
        }
      }
    }

    protected virtual void OnMouseDoubleClick(object sender, MouseEventArgs e) { }
    protected virtual void OnClick(object sender, EventArgs e) { }

    protected virtual void OnResetUIRequested(object sender, SceneManager.ResetUIEventArgs e) {
      // A reset requested by this command itself is ignored; a request from any other requestor
      // cancels it.
      if (e.Requestor != this)
        Cancel();
    }

    protected virtual void OnCleanup() { }
    protected virtual void OnStartup() { }
    protected virtual void OnMouseWheel(object sender, MouseEventArgs e) { }
    protected virtual void OnMouseMove(object sender, MouseEventArgs e) { }
    protected virtual void OnMouseUp(object sender, MouseEventArgs e) { }
    protected virtual void OnMouseDown(object sender, MouseEventArgs e) { }

    public event EventHandler OnEnded {
      add { _onEnded += value; }
      remove { _onEnded -= value; }
    }

    protected virtual void FireOnEnded() {
      if (!ended) {
        ended = true;
        // The manager is copied first so the command-ended notice still reaches it even if an
        // OnEnded handler changes or clears Manager.
        var man = manager;
        _onEnded?.Invoke(this, new EventArgs());
        man?.RaiseCommandEnded(this);
      }
    }

    public virtual string Name {
      get {
        return string.Empty;
      }
    }

    public virtual void Cancel() {
      Manager = null;
    }

  }

}
