/*
 * Builds point sets for round shapes: a spheroid as rings of points between two poles, and a
 * circle as evenly spaced points. Both are iterators, so no work is done until enumeration begins.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public static partial class GeometryOps
    {
        // Constructs a spheroid from a center, a polar semi-axis and two equatorial semi-axes,
        // using the given subdivisions of meridians and parallels
        public static IEnumerable<SPoint3D> ToSphere(Int32 nMeridians, Int32 nParallels, SPoint3D ptCenter, SPoint3D vPolar, SPoint3D vAxisU, SPoint3D vAxisV)
        {
            Double[] rsin = new Double[nMeridians];
            Double[] rcos = new Double[nMeridians];
            Double[] hsin = new Double[nParallels];
            Double[] hcos = new Double[nParallels];

            for (Int32 nLongitude = 0; nLongitude < nMeridians; nLongitude++)
            {
                Double dLongitude = 2 * Math.PI * nLongitude / nMeridians;
                rsin[nLongitude] = Math.Sin(dLongitude);
                rcos[nLongitude] = Math.Cos(dLongitude);
            }

            for (Int32 nLattitude = 0; nLattitude < nParallels; nLattitude++)
            {
                Double dLattitude = -Math.PI / 2 + Math.PI * nLattitude / nParallels;
                hsin[nLattitude] = Math.Sin(dLattitude);
                hcos[nLattitude] = Math.Cos(dLattitude);
            }

            // Parallel index 0 is the south pole, so the pole is given once here rather than as a
            // ring; with 4 meridians and 2 parallels the output is this pole, 4 equator points and
            // the north pole, 6 in all, or 2 + (nParallels - 1) * nMeridians in general.
            yield return ptCenter - vPolar;

            for (Int32 nLattitude = 1; nLattitude < nParallels; nLattitude++)
            {
                SPoint3D ptRing = ptCenter + vPolar * hsin[nLattitude];
                for (Int32 nLongitude = 0; nLongitude < nMeridians; nLongitude++)
                {
                    // Each ring point mixes the two equatorial axes by longitude and scales by the
                    // cosine of the latitude, which shrinks rings toward the poles.
                    yield return ptRing + (vAxisU * rcos[nLongitude] + vAxisV * rsin[nLongitude]) * hcos[nLattitude];
                }
            }

            yield return ptCenter + vPolar;
        }

        // Constructs a circle about a center using the given subdivisions.
        // Circle is oriented with normal vector Z
        public static IEnumerable<SPoint2D> ToCircle(Int32 nDivisions, Double dR, SPoint2D ptCenter)
        {
            Double dAngle = 2 * Math.PI / nDivisions;
            Double dTheta = 0;
            for(Int32 i=0; i<nDivisions; i++, dTheta +=dAngle)
            {
                // With 4 divisions the points are the center plus (R,0), (0,R), (-R,0) and (0,-R);
                // the first point is not repeated at the end.
                yield return new SPoint2D(dR * Math.Cos(dTheta), dR * Math.Sin(dTheta)) + ptCenter;
            }
        }

    }
}
