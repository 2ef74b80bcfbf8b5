/*
 * Wraps a point with the angle of its direction from a center, so points can be ordered around
 * that center. The 2D comparer measures the angle in the XY plane. The 3D comparer measures it in
 * the plane spanned by the two given axis vectors. Both use Math.Atan2, whose results run from -π
 * to π.
 */
using System;
using BrireLix.Spatial;

internal static class AngleSorting
{
    private sealed class AngleComparer2D : IComparable<AngleSorting.AngleComparer2D>
    {
        private SPoint2D point;
        private double angle;

        public AngleComparer2D(SPoint2D point, SPoint2D center)
        {
            // The field keeps the original point, because it is assigned before the parameter is
            // shifted by the center.
            this.point = point;
            point -= center;
            point = point.Normalize();
            angle = Math.Atan2(point.Y, point.X);
        }

        public int CompareTo(AngleSorting.AngleComparer2D other)
        {
            if (angle > other.angle)
            {
                return 1;
            }
            if (angle < other.angle)
            {
                return -1;
            }
            return 0;
        }
    }

    private sealed class AngleComparer3D : IComparable<AngleSorting.AngleComparer3D>
    {
        private SPoint3D point;
        private double angle;

        public AngleComparer3D(SPoint3D point, SPoint3D center, SPoint3D xAxis, SPoint3D yAxis)
        {
            this.point = point;
            point -= center;
            point.NormalizeInPlace();
            angle = Math.Atan2(point.Dot(yAxis), point.Dot(xAxis));
        }

        public int CompareTo(AngleSorting.AngleComparer3D other)
        {
            if (angle > other.angle)
            {
                return 1;
            }
            if (angle < other.angle)
            {
                return -1;
            }
            return 0;
        }
    }
}
