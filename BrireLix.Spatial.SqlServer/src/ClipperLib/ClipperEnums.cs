/*
 * Option enums for the Clipper polygon library: boolean operation, offset end and join styles,
 * fill rule, and operand role.
 */
namespace ClipperLib {
public enum ClipType {
    ctIntersection, ctUnion, ctDifference, ctXor
};
public enum EndType {
    etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound
};
public enum JoinType {
    jtSquare, jtRound, jtMiter
};


public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };

public enum PolyType {
    ptSubject, ptClip
};
}
