/*
 * Solves a three-sphere intersection: given three fixed points and the distance from an unknown
 * point to each, Trilateration returns one point at those distances when the spheres meet. It
 * works in a local frame with d along A to B, i toward C within the plane of the three points and
 * A1 off that plane, then maps the result back to world coordinates.
 */
using System;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public static class Intersections
    {
        /// <summary>
        /// Of the two mirror solutions, it returns the one at minus A1 along the cross product of
        /// the AB direction and the direction toward C. For example, A (0,0,0), B (10,0,0) and C
        /// (0,10,0) with distances √50, √90 and √70 give d 3, i 4, A1 5 and the point (3, 4, -5).
        /// </summary>
        public static SPoint3D Trilateration(SPoint3D pointA, SPoint3D pointB, SPoint3D pointC, 
            double slopeDistance1, double slopeDistance2, double slopeDistance3)
        {

          double d, i, j;

          //define just 1 intersection
          double xa = 0d;
          double ya = 0d;
          double za = 0d;

          double XB, YB, ZB, XC, YC, ZC, DIS_EB1, DIS_EB2, DIS_EB3;

          double DIS_AB, DIS_BC, DIS_AC, A1, B1, DIS_Z2, S1, S2, S3, A2, B2, C2;
          double A3;
          double B3;
          double C3;

          double V1;
          double V2;
          double V3;

          double V4;
          double V5;
          double V6;

          xa = pointA.X;
          ya = pointA.Y;
          za = pointA.Z;

          XB = pointB.X;
          YB = pointB.Y;
          ZB = pointB.Z;

          XC = pointC.X;
          YC = pointC.Y;
          ZC = pointC.Z;

          DIS_EB1 = slopeDistance1;
          DIS_AB = Math.Sqrt((XB - xa) * (XB - xa) + (YB - ya) * (YB - ya) + (ZB - za) * (ZB - za));
          DIS_EB2 = slopeDistance2;

          DIS_BC = Math.Sqrt((XC - XB) * (XC - XB) + (YC - YB) * (YC - YB) + (ZC - ZB) * (ZC - ZB));
          DIS_AC = Math.Sqrt((xa - XC) * (xa - XC) + (ya - YC) * (ya - YC) + (za - ZC) * (za - ZC));
          DIS_EB3 = slopeDistance3;

          d = (DIS_EB1 * DIS_EB1 - DIS_EB2 * DIS_EB2 + DIS_AB * DIS_AB) / (2 * DIS_AB);
          j = Math.Sqrt(DIS_EB1 * DIS_EB1 - d * d);
          // These checks only write a console note. Math.Sqrt has already returned NaN for a
          // negative radicand, and that NaN runs through to the result.
          if (DIS_EB1 * DIS_EB1 - d * d < 0) { Console.Write("*****     NOTE: ERROR     *****\n"); }
          B1 = (DIS_AC * DIS_AC - DIS_BC * DIS_BC + DIS_AB * DIS_AB) / (2 * DIS_AB);
          if (DIS_AC * DIS_AC - B1 * B1 < 0) { Console.Write("*****     NOTE: ERROR     *****\n"); }
          B2 = Math.Sqrt(DIS_AC * DIS_AC - B1 * B1);
          if (j * j + (B1 - d) * (B1 - d) < 0)
          {
            Console.Write("*****     NOTE: ERROR     *****\n");
          }
          DIS_Z2 = Math.Sqrt(j * j + (B1 - d) * (B1 - d));
          i = (DIS_Z2 * DIS_Z2 - DIS_EB3 * DIS_EB3 + B2 * B2) / (2 * B2);
          if (j * j - i * i < 0) { Console.Write("*****     NOTE: ERROR     *****\n"); }
          A1 = Math.Sqrt(j * j - i * i);
          A2 = XB - xa;
          // From here B2 holds a component of the unit AB vector; its earlier value, the distance
          // of C from line AB, was last needed for i.
          B2 = YB - ya;
          C2 = ZB - za;
          S2 = Math.Sqrt(A2 * A2 + B2 * B2 + C2 * C2);
          A2 = A2 / S2;
          B2 = B2 / S2;
          C2 = C2 / S2;
          // S3 is the parameter of C's foot on line AB, so A3, B3 and C3 run from C to that foot
          // before being negated and normalised into the unit direction toward C.
          S3 = -((xa - XC) * (XB - xa) + (ya - YC) * (YB - ya) + (za - ZC) * (ZB - za)) / (DIS_AB * DIS_AB);
          A3 = xa + (XB - xa) * S3 - XC;
          B3 = ya + (YB - ya) * S3 - YC;
          C3 = za + (ZB - za) * S3 - ZC;
          S1 = Math.Sqrt(A3 * A3 + B3 * B3 + C3 * C3);
          A3 = -(A3 / S1);
          B3 = -(B3 / S1);
          C3 = -(C3 / S1);
          V1 = B2 * C3 - C2 * B3;

          V2 = C2 * A3 - A2 * C3;
          V3 = A2 * B3 - B2 * A3;
          V6 = xa + d * A2 + i * A3 - A1 * V1;

          V4 = ya + d * B2 + i * B3 - A1 * V2;
          V5 = za + d * C2 + i * C3 - A1 * V3;

          return new SPoint3D(V6, V4, V5);
        }
    }

}
