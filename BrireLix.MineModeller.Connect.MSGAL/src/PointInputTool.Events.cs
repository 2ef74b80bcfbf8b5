// The form in which MSGraphics (MSGraphics.Elements.cs) drives PointInputTool: Create starts a locate tool, CreateTracking a primitive
// tool with dynamics; AcceptPoint/MovePoint are the accepted-point and dynamics handlers; the three getters hand the last point
// on as the x, y and z that PointEventArgs takes; DeleteGraphics ends the tool by starting the host's default command.
using System;

internal sealed partial class PointInputTool
{
    public static PointInputTool Create(string prompt) { return BeginLocate(prompt); }
    public static PointInputTool CreateTracking(string prompt) { return BeginPrimitive(prompt); }
    public static void DeleteGraphics() { StartDefaultCommand(); }

    public event EventHandler AcceptPoint { add { AddPointAcceptedHandler(value); } remove { RemovePointAcceptedHandler(value); } }
    public event EventHandler MovePoint { add { AddDynamicsHandler(value); } remove { RemoveDynamicsHandler(value); } }

    public double GetPoint3D() { return GetLastX(); }
    public double GetView() { return GetLastY(); }
    public double GetPoint() { return GetLastZ(); }
}
