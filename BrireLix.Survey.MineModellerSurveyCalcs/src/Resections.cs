using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;
using System;
using System.Linq;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class Resections
    {
        /// <summary>
        /// This method performs a resection using three points and two angles.
        /// </summary>
        /// <param name="pointA">3D Point A</param>
        /// <param name="pointB">3D Point B</param>
        /// <param name="pointC">3D Point C</param>
        /// <param name="alpha">Angle alpha (part of the calculation)</param>
        /// <param name="gamma">Angle gamma (part of the calculation)</param>
        /// <returns>A 3D point.</returns>
        public static SPoint3D Tienstra(SPoint3D pointA, SPoint3D pointB, SPoint3D pointC, double alpha, double gamma)
        {
            try
            {
                // Z is never set, so the result always has the default Z.
                SPoint3D svyPntCoordinate = default(SPoint3D);

                // Convert angles to radians
                alpha = alpha * Math.PI / 180;
                gamma = gamma * Math.PI / 180;
                // Beta is the third angle at the station, so alpha + beta + gamma must come to a
                // full circle; e.g. alpha 100 and gamma 120 degrees give beta 140 degrees.
                double beta = (360 * Math.PI / 180) - alpha - gamma;

                // Find the distance between each point
                double eDistance = Math.Sqrt(Math.Pow(pointA.X - pointB.X, 2) + Math.Pow(pointA.Y - pointB.Y, 2));
                double hDistance = Math.Sqrt(Math.Pow(pointA.X - pointC.X, 2) + Math.Pow(pointA.Y - pointC.Y, 2));
                double sDistance = Math.Sqrt(Math.Pow(pointB.X - pointC.X, 2) + Math.Pow(pointB.Y - pointC.Y, 2));

                // Calculate the internal angles of the triangle.
                double eRad = Math.Acos(((Math.Pow(eDistance, 2)) + (Math.Pow(hDistance, 2)) - (Math.Pow(sDistance, 2))) / (2 * eDistance * hDistance));
                // Each Acos needs two non-zero sides, so any two coincident known points give a
                // division by zero and a NaN result.
                double hRad = Math.Acos(((Math.Pow(eDistance, 2)) + (Math.Pow(sDistance, 2)) - (Math.Pow(hDistance, 2))) / (2 * eDistance * sDistance));
                double sRad = Math.Acos(((Math.Pow(hDistance, 2)) + (Math.Pow(sDistance, 2)) - (Math.Pow(eDistance, 2))) / (2 * hDistance * sDistance));

                // Calculate the cotangents of the angle values.
                double cotAlpha = 1 / Math.Tan(alpha);
                double cotBeta = 1 / Math.Tan(beta);
                double cotGamma = 1 / Math.Tan(gamma);

                // Calculate the cotangents of the triangle angles.
                double recipE = 1 / Math.Tan(eRad);
                double recipH = 1 / Math.Tan(hRad);
                double recipS = 1 / Math.Tan(sRad);

                // Calculate the weighting factors.
                double eWeight = 1 / (recipE - cotAlpha);
                // A weight is infinite when a triangle angle's cotangent equals the matching
                // station angle's cotangent, which happens when the station lies on the circle
                // through A, B and C.
                double hWeight = 1 / (recipH - cotBeta);
                double sWeight = 1 / (recipS - cotGamma);

                // Calculate the coordinate.
                svyPntCoordinate.X = ((eWeight * pointA.X) + (hWeight * pointB.X) + (sWeight * pointC.X)) / (eWeight + hWeight + sWeight);
                svyPntCoordinate.Y = ((eWeight * pointA.Y) + (hWeight * pointB.Y) + (sWeight * pointC.Y)) / (eWeight + hWeight + sWeight);

                // Return.
                return svyPntCoordinate;
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// This method performs a resection using three points and three angles.
        /// </summary>
        /// <param name="pointA">3D Point A</param>
        /// <param name="pointB">3D Point B</param>
        /// <param name="pointC">3D Point C</param>
        /// <param name="alpha1">Angle alpha1</param>
        /// <param name="alpha2">Angle alpha2</param>
        /// <param name="alpha3">Angle alpha3</param>
        /// <returns>A 3D point.</returns>
        public static SPoint3D Collins(SPoint3D pointA, SPoint3D pointB, SPoint3D pointC, double alpha1, double alpha2, double alpha3)
        {
            try
            {
                // Z is never set, so the result always has the default Z.
                SPoint3D svyPntCoordinate = default(SPoint3D);
                // Calcualte angle deltaJ
                double deltaJ = alpha1 - alpha3;
                //Calcualte angle deltaE
                double deltaE = alpha3 - alpha2;
                //Calculate distance TO known points
                double h = Math.Sqrt(((pointA.X - pointB.X) * (pointA.X - pointB.X)) + ((pointA.Y - pointB.Y) * (pointA.Y - pointB.Y)));
                //Calculate angle V 
                double V = Math.Atan2((pointB.X - pointA.X), (pointB.Y - pointA.Y)) + Math.PI - deltaE;
                //Calculate angle X
                double x = deltaE + deltaJ - Math.PI;
                // Calcualte distance to pseudo point
                double y = h * (Math.Sin(Math.PI - deltaJ) / Math.Sin(x));
                //Calculate pseudo X
                double pseudoX = pointA.X + (y * Math.Sin(V));
                //Calculate pseudo Y
                double pseudoY = pointA.Y + (y * Math.Cos(V));
                //Set a tolerance
                double tolerance = 2 * Math.PI;
                // Calculat pseudo angle
                double hdg1 = Math.Atan2(pseudoX - pointC.X, pseudoY - pointC.Y);
                // Bearings are shifted into 0 to 2PI so that hdg2 - hdg1 does not jump by a full
                // turn across the negative axis.
                hdg1 = hdg1 < 0 ? hdg1 + tolerance : hdg1;
                // Calculate final angles
                double hdg2 = Math.Atan2(pointA.X - pointC.X, pointA.Y - pointC.Y);
                hdg2 = hdg2 < 0 ? hdg2 + tolerance : hdg2;
                //Calculate gamma
                double gamma = hdg2 - hdg1;
                double epsilon = Math.PI - deltaJ - gamma;
                double psi = hdg2 - Math.PI + epsilon;
                // This is a sine-rule length from A to the station; it fails when sin(deltaJ) is
                // zero.
                double wow = Math.Sqrt(((pointC.X - pointA.X) * (pointC.X - pointA.X)) + ((pointC.Y - pointA.Y) * (pointC.Y - pointA.Y))) * (Math.Sin(gamma) / Math.Sin(deltaJ));
                svyPntCoordinate.X = pointA.X + (wow * Math.Sin(psi));
                svyPntCoordinate.Y = pointA.Y + (wow * Math.Cos(psi));
                return svyPntCoordinate;
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// Each observation is reversed once (direction turned by PI, vertical angle negated) so
        /// that Polar3D runs from the known point back to the station; the estimates
        /// are then averaged.
        /// </summary>
        public static SPoint3D Resection(SPoint3D point1, SPoint3D point2, double ha1, double va1, double sd1, double point1Height, double ha2, double va2, double sd2, double point2Height, double instrumentHeight)
        {
            // Get the angle between north and this mark.
            if (ha1 < 0)
            { ha1 = ha1 + (Math.PI); }
            else
            { ha1 = ha1 - (Math.PI); }

            // Convert angles from the instrument.
            va1 = va1 * -1;

            // Get the coordinate of the marker.

            SPoint3D c1 = Polar3D(point1, sd1, ha1, va1, point1Height - instrumentHeight, point1Height);

            // Get the angle between north and this mark.
            if (ha2 < 0)
            { ha2 = ha2 + (Math.PI); }
            else
            { ha2 = ha2 - (Math.PI); }

            // Convert angles from the instrument.
            va2 = va2 * -1;

            // Get the coordinate of the marker.

            SPoint3D c2 = Polar3D(point2, sd2, ha2, va2, point2Height - instrumentHeight, point2Height);

            // This is an unweighted mean, so each observation counts equally whatever its
            // distance.
            return new SPoint3D((c1.X + c2.X) / 2, (c1.Y + c2.Y) / 2, (c1.Z + c2.Z) / 2);
        }

        /// <summary>
        /// This is the same back-sighting as the two-point overload, averaged over three marks.
        /// </summary>
        public static SPoint3D Resection(SPoint3D point1, SPoint3D point2, SPoint3D point3, double ha1, double va1, double sd1, double point1Height, double ha2, double va2, double sd2, double point2Height, double ha3, double va3, double sd3, double point3Height, double instrumentHeight)
        {
            // Get the angle between north and this mark.
            if (ha1 < 0)
            { ha1 = ha1 + (Math.PI); }
            else
            { ha1 = ha1 - (Math.PI); }

            // Convert angles from the instrument.
            va1 = va1 * -1;

            // Get the coordinate of the marker.

            SPoint3D c1 = Polar3D(point1, sd1, ha1, va1, point1Height - instrumentHeight, point1Height);

            // Get the angle between north and this mark.
            if (ha2 < 0)
            { ha2 = ha2 + (Math.PI); }
            else
            { ha2 = ha2 - (Math.PI); }

            // Convert angles from the instrument.
            va2 = va2 * -1;

            // Get the coordinate of the marker.

            SPoint3D c2 = Polar3D(point2, sd2, ha2, va2, point2Height - instrumentHeight, point2Height);

            // Get the angle between north and this mark.
            if (ha3 < 0)
            { ha3 = ha3 + (Math.PI); }
            else
            { ha3 = ha3 - (Math.PI); }

            // Convert angles from the instrument.
            va3 = va3 * -1;

            // Get the coordinate of the marker.

            SPoint3D c3 = Polar3D(point3, sd3, ha3, va3, point3Height - instrumentHeight, point3Height);

            return new SPoint3D((c1.X + c2.X + c3.X) / 3, (c1.Y + c2.Y + c3.Y) / 3, (c1.Z + c2.Z + c3.Z) / 3);
        }

        /// <summary>
        /// This is the same back-sighting as the two-point overload, averaged over four marks.
        /// </summary>
        public static SPoint3D Resection(SPoint3D point1, SPoint3D point2, SPoint3D point3, SPoint3D point4, double ha1, double va1, double sd1, double point1Height, double ha2, double va2, double sd2, double point2Height, double ha3, double va3, double sd3, double point3Height, double ha4, double va4, double sd4, double point4Height, double instrumentHeight)
        {
            // Get the angle between north and this mark.
            if (ha1 < 0)
            { ha1 = ha1 + (Math.PI); }
            else
            { ha1 = ha1 - (Math.PI); }

            // Convert angles from the instrument.
            va1 = va1 * -1;

            // Get the coordinate of the marker.

            SPoint3D c1 = Polar3D(point1, sd1, ha1, va1, point1Height - instrumentHeight, point1Height);

            // Get the angle between north and this mark.
            if (ha2 < 0)
            { ha2 = ha2 + (Math.PI); }
            else
            { ha2 = ha2 - (Math.PI); }

            // Convert angles from the instrument.
            va2 = va2 * -1;

            // Get the coordinate of the marker.

            SPoint3D c2 = Polar3D(point2, sd2, ha2, va2, point2Height - instrumentHeight, point2Height);

            // Get the angle between north and this mark.
            if (ha3 < 0)
            { ha3 = ha3 + (Math.PI); }
            else
            { ha3 = ha3 - (Math.PI); }

            // Convert angles from the instrument.
            va3 = va3 * -1;

            // Get the coordinate of the marker.

            SPoint3D c3 = Polar3D(point3, sd3, ha3, va3, point3Height - instrumentHeight, point3Height);

            // Get the angle between north and this mark.
            if (ha4 < 0)
            { ha4 = ha4 + (Math.PI); }
            else
            { ha4 = ha4 - (Math.PI); }

            // Convert angles from the instrument.
            va4 = va4 * -1;

            // Get the coordinate of the marker.

            SPoint3D c4 = Polar3D(point4, sd4, ha4, va4, point4Height - instrumentHeight, point4Height);

            return new SPoint3D((c1.X + c2.X + c3.X + c4.X) / 4, (c1.Y + c2.Y + c3.Y + c4.Y) / 4, (c1.Z + c2.Z + c3.Z + c4.Z) / 4);
        }

        /// <summary>
        /// This method performs a polar elevation calculation with three float readings.
        /// </summary>
        /// <param name="StationCoordinates">3D Station Coordinate from which the slope distance was measured</param>
        /// <param name="SlopeDistance">Slope distance between the TS sensor and the prisim</param>
        /// <param name="HorizontalDirection">Horizontal angle between the TS (North) plate and the prism</param>
        /// <param name="VerticalAngle">Vertical Angle measured between the TS and the prism</param>
        /// <param name="InstrumentHeight">TS Height</param>
        /// <param name="PrismHeight">Prism Height</param>
        public static SPoint3D Polar3D(SPoint3D StationCoordinates, double SlopeDistance, double HorizontalDirection, double VerticalAngle, double InstrumentHeight, double PrismHeight)
        {
            try
            {
                // Calculate ShotElevation
                double ShotElevation = StationCoordinates.Z + InstrumentHeight;

                // Calculate Horizontal Length
                double HorizontalLength = SlopeDistanceToHorizontalLength(SlopeDistance, VerticalAngle);

                // Calculate Relative Height
                double RelativeHeight = SlopeDistanceToRelativeHeight(SlopeDistance, VerticalAngle);

                // This result is never used below; the returned Z comes only from the sine term
                // and ShotElevation, so PrismHeight has no effect.
                double DeltaZ = RelativeHeightToDeltaZ(InstrumentHeight >= 0, false, RelativeHeight, InstrumentHeight, PrismHeight);

                // DeltaN (cosine term) is added to X and DeltaE (sine term) to Y, so X is treated
                // as northing here.
                double DeltaN = HorizontalLength * System.Math.Cos(HorizontalDirection);

                double DeltaE = HorizontalLength * System.Math.Sin(HorizontalDirection);

                // A positive VerticalAngle lowers Z; e.g. a 10 m slope distance at 0.1 rad gives Z
                // of about -0.998 below the instrument.
                double Z = (System.Math.Sin(VerticalAngle) * SlopeDistance) * -1.0;

                return new SPoint3D(StationCoordinates.X + DeltaN, StationCoordinates.Y + DeltaE, Z + ShotElevation);
            }
            catch
            {
                System.Console.WriteLine("Error in Calculations.Polar3D");
                throw;
            }
        }

        #region Calculation Methods

        private static double SlopeDistanceToRelativeHeight(double SlopeDistance, double VerticalAngle)
        {
            double zeroAngle = Math.PI / 2;
            double zeroEAngle = Math.PI + zeroAngle;

            try
            {
                // Angles below PI are measured from PI/2; from PI onwards the reference becomes
                // 3PI/2.
                if (VerticalAngle < Math.PI)
                { return (SlopeDistance * System.Math.Cos(zeroAngle - VerticalAngle)); }
                else
                { return (SlopeDistance * System.Math.Cos(zeroEAngle - VerticalAngle)); }
            }
            catch
            { System.Console.WriteLine("Error in BrireLix.Spatial.Calculations.SlopeDistanceToRelativeHeight"); throw; }
        }

        private static double SlopeDistanceToHorizontalLength(double SlopeDistance, double VerticalAngle)
        {
            try
            {
                double zeroAngle = Math.PI / 2;
                double zeroEAngle = Math.PI + zeroAngle;

                // The same PI split as in SlopeDistanceToRelativeHeight applies, so horizontal
                // length stays consistent with relative height.
                if (VerticalAngle < Math.PI)
                { return SlopeDistance * System.Math.Sin(zeroAngle - VerticalAngle); }
                else
                { return SlopeDistance * System.Math.Sin(zeroEAngle - VerticalAngle); }
            }
            catch
            { System.Console.WriteLine("Error in BrireLix.Spatial.Calculations.SlopeDistanceToHorizontalLength"); throw; }
        }

        private static double RelativeHeightToDeltaZ(bool InstrumentAboveGround, bool PointingDown, double RelativeHeight, double InstrumentHeight, double PrismHeight)
        {
            try
            {
                // The Prism height between a float and a fixed is one of the two factors that determine the exact ground height of a shot.
                double deltaZ = 0.0;

                // A zero InstrumentHeight counts as above ground, as the caller passes
                // InstrumentHeight >= 0.
                if (InstrumentAboveGround)
                { deltaZ = RelativeHeight + InstrumentHeight - PrismHeight; }   // Instrument above ground
                else
                { deltaZ = RelativeHeight - InstrumentHeight + PrismHeight; }   // Instrument below ground

                if (PointingDown)
                { deltaZ *= -1.0; }        // Pointing down (minus deltaZ)

                return deltaZ;
            }
            catch
            { System.Console.WriteLine("Error in BrireLix.Spatial.Calculations.RelativeHeightToDeltaZ"); throw; }
        }
        #endregion
    }
}
