/*
 * Reads points from an xyz file one at a time. Unless cartesian input is enabled, each point's X
 * and Y are converted to survey axes through the peg. The optional transformation is then applied.
 * Because this is an iterator, the file opens only on the first enumeration step, and the finally
 * block closes it when reading ends or the enumerator is disposed.
 */
using System.Collections.Generic;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
    public partial class frmImportXyz : System.Windows.Forms.Form
    {
        private IEnumerable<SPoint3D> ReadPoints()
        {
            xyzFile = new XyzFile();
            xyzFile.Open(fileName);
            try
            {
            while (xyzFile.Read())
            {
                SPoint3D current = xyzFile.CurrentPoint;
                SPoint3D point;
                if (cartesianEnabled)
                {
                    point = current;
                }
                else
                {
                    // AppliedX and AppliedY each take both X and Y, so the plane conversion can
                    // mix the axes, while Z passes through unchanged.
                    point = new SPoint3D(
                        Peg.CartesianToSurvey.AppliedX(current.X, current.Y),
                        Peg.CartesianToSurvey.AppliedY(current.X, current.Y),
                        current.Z);
                }

                // A null transformation leaves the point as it is.
                if (transformation != null)
                    point = transformation.Transform3D(point);

                yield return point;
            }
            }
            finally
            {
                xyzFile.Close();
            }
        }
    }
}
