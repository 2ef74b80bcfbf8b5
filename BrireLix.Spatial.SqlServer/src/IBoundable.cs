/*
 * Small contracts for matching identity and for returning a 3D or 2D bounding box.
 */
using BrireLix.Spatial.SqlServer;

interface IIdentityComparable {
    bool Matches(IIdentityComparable other);
}

interface IBoundable {
    BoundingBox GetBoundingBox();
}

interface IBoundable2D {
    BoundingBox2D GetBoundingBox2D();
}
