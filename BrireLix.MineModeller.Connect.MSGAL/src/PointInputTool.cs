/*
 * Collects a point from the user through the host's locate or primitive command interfaces and
 * passes it to subscribers. BeginLocate or BeginPrimitive creates the tool, sets the keyword that
 * Start shows, and registers the tool with the command state. The host then calls DataPoint,
 * Dynamics or Accept, and each of these stores the point in the last-X/Y/Z fields before raising
 * the matching handler. The handlers receive only empty EventArgs, so the coordinates must be read
 * through the GetLast getters.
 */
using System;
using Bentley.Interop.MicroStationDGN;
using Bentley.MstnPlatformNET.InteropServices;

internal sealed partial class PointInputTool : ILocateCommandEvents, IPrimitiveCommandEvents
{
    /// <summary>
    /// Default keyword, which SetCommandName replaces in both Begin methods.
    /// </summary>
    private string commandKeyword = PropertyKeys.ResolveString(1807302271);
    /// <summary>
    /// Last point reported by the host; every DataPoint, Dynamics and Accept call overwrites it.
    /// </summary>
    private double x = 0;
    private double y = 0;
    private double z = 0;
    private EventHandler pointAccepted;
    private EventHandler dynamics;
    /// <summary>
    /// Application captured once when the type is initialised and shared by all instances.
    /// </summary>
    private static readonly Bentley.Interop.MicroStationDGN.Application cApp = Utilities.ComApp;

    public PointInputTool()
    {
    }

    public static PointInputTool BeginLocate(string keyword)
    {
        var command = new PointInputTool();
        command.SetCommandName(keyword);
        cApp.CommandState.StartLocate(command);
        return command;
    }

    public static PointInputTool BeginPrimitive(string keyword)
    {
        var command = new PointInputTool();
        command.SetCommandName(keyword);
        cApp.CommandState.StartPrimitive(command, true);
        // Dynamics is started right after the primitive so that the host calls Dynamics as the
        // cursor moves.
        cApp.CommandState.StartDynamics();
        return command;
    }

    public static void StartDefaultCommand()
    {
        cApp.CommandState.StartDefaultCommand();
    }

    public string GetCommandName()
    {
        return this.commandKeyword;
    }

    public void SetCommandName(string value)
    {
        this.commandKeyword = value;
    }

    public double GetLastX() { return this.x; }
    public void SetLastX(double value) { this.x = value; }
    public double GetLastY() { return this.y; }
    public void SetLastY(double value) { this.y = value; }
    public double GetLastZ() { return this.z; }
    public void SetLastZ(double value) { this.z = value; }

    public void AddPointAcceptedHandler(EventHandler value)
    {
        var events = this.pointAccepted;
        EventHandler snapshot;
        // Lock-free add: the handler is combined with a snapshot, and the result is stored only if
        // the field still holds that snapshot. If another thread changed the field,
        // CompareExchange returns the newer value and the loop retries from it.
        do
        {
            snapshot = events;
            var combination = (EventHandler)Delegate.Combine(snapshot, value);
            events = System.Threading.Interlocked.CompareExchange(ref this.pointAccepted, combination, snapshot);
        } while (events != snapshot);
    }

    public void RemovePointAcceptedHandler(EventHandler value)
    {
        // Same retry loop using Delegate.Remove; removing a handler that is not subscribed leaves
        // the field unchanged.
        var events = this.pointAccepted;
        EventHandler snapshot;
        do
        {
            snapshot = events;
            var combination = (EventHandler)Delegate.Remove(snapshot, value);
            events = System.Threading.Interlocked.CompareExchange(ref this.pointAccepted, combination, snapshot);
        } while (events != snapshot);
    }

    public void AddDynamicsHandler(EventHandler value)
    {
        // Same retry pattern, applied to the dynamics handlers.
        var events = this.dynamics;
        EventHandler snapshot;
        do
        {
            snapshot = events;
            var combination = (EventHandler)Delegate.Combine(snapshot, value);
            events = System.Threading.Interlocked.CompareExchange(ref this.dynamics, combination, snapshot);
        } while (events != snapshot);
    }

    public void RemoveDynamicsHandler(EventHandler value)
    {
        var events = this.dynamics;
        EventHandler snapshot;
        do
        {
            snapshot = events;
            var combination = (EventHandler)Delegate.Remove(snapshot, value);
            events = System.Threading.Interlocked.CompareExchange(ref this.dynamics, combination, snapshot);
        } while (events != snapshot);
    }


    public void Cleanup()
    {
    }

    public void DataPoint(ref Bentley.Interop.MicroStationDGN.Point3d point, View view)
    {
        // Stores the data point, then raises pointAccepted when any handler is attached.
        x = point.X;
        y = point.Y;
        z = point.Z;

        if (pointAccepted != null)
            this.pointAccepted(this, new System.EventArgs());
    }

    public void Dynamics(ref Bentley.Interop.MicroStationDGN.Point3d point, View view,
        Bentley.Interop.MicroStationDGN.MsdDrawingMode drawingMode)
    {
        // The coordinates are updated on every call, but the handlers run only in temporary
        // drawing mode.
        x = point.X;
        y = point.Y;
        z = point.Z;

        if (dynamics != null && drawingMode == Bentley.Interop.MicroStationDGN.MsdDrawingMode.msdDrawingModeTemporary)
            this.dynamics(this, new System.EventArgs());
    }

    public void Keyin(string keyword)
    {
    }

    public void Reset()
    {
    }

    public void Start()
    {
        // The same keyword is shown as both the command name and the prompt.
        cApp.ShowCommand(commandKeyword);
        cApp.ShowPrompt(commandKeyword);
    }

    public void Accept(Bentley.Interop.MicroStationDGN.Element thisElement,
        ref Bentley.Interop.MicroStationDGN.Point3d point, View view)
    {
        // Uses the command state's hit point rather than the point argument.
        var hitPoint = cApp.CommandState.GetHitPoint();
        x = hitPoint.X;
        y = hitPoint.Y;
        z = hitPoint.Z;

        if (pointAccepted != null)
            this.pointAccepted(this, new System.EventArgs());
    }

    public void LocateFailed()
    {
    }

    public void LocateFilter(Bentley.Interop.MicroStationDGN.Element thisElement,
        ref Bentley.Interop.MicroStationDGN.Point3d point, ref bool display)
    {
        // Every candidate element is accepted for display during locate.
        display = true;
    }

    public void LocateReset()
    {
    }
}
