/// <summary>
/// Holds the per-edge data of a polygon clipper: integer end, current and delta points, slope,
/// polygon kind, winding counts, output record and links into the edge lists named by its fields,
/// with no logic of its own.
/// </summary>
internal sealed class ClipEdge
{
    internal ClipperLib.IntPoint Bot;
    internal ClipperLib.IntPoint Curr;
    internal ClipperLib.IntPoint Top;
    internal ClipperLib.IntPoint Delta;
    internal double Dx;
    internal ClipperLib.PolyType PolyKind;
    internal OutRec OutRec;
    internal int WindDelta;
    internal int WindCnt;
    internal int WindCnt2;
    internal int OutIdx;
    internal ClipEdge Next;
    internal ClipEdge Prev;
    internal ClipEdge NextInLml;
    internal ClipEdge NextInAel;
    internal ClipEdge PrevInAel;
    internal ClipEdge NextInSel;
    internal ClipEdge PrevInSel;

    public ClipEdge()
    {
    }
}

/// <summary>
/// A singly linked node pairing a Y value with a left and a right bound edge.
/// </summary>
internal sealed class PathNode
{
    internal long Y;
    internal ClipEdge LeftBound;
    internal ClipEdge RightBound;
    internal PathNode Next;

    public PathNode()
    {
    }
}
