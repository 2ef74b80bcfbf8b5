using System;
using System.Linq;
using System.Text;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using System.IO;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Represents an affine transformation - like in geometric algebra.  An affine transformation
    /// is the composition of a translation with a linear transformation; so an affine transformation
    /// can take a 1,1,1 cube to any arbitrary parallelepiped.
    /// 
    /// This class represents an affine transformation.
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = 24 * 4)]
    public sealed class SqlAffineTransform
        : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {

        /// <summary>
        /// The underlying object for this SQL Server type
        /// </summary>
        public AffineTransform BaseObject;

        /// <summary>
        /// Construct a new wrapper for the affine transform from the specified .NET transform
        /// </summary>
        /// <param name="tx">The affine transform to wrap</param>
        public SqlAffineTransform(AffineTransform tx)
        {
            // The transform is kept by reference, not copied, so later changes to tx also show
            // through this wrapper.
            BaseObject = tx;
        }

        /// <summary>
        /// Construct a null SqlAffineTransform object
        /// </summary>
        public SqlAffineTransform()
        { 
        }

        /// <summary>
        /// An affine transformation that doesn't move a point
        /// except within limits of floating point round off
        /// </summary>
        public static readonly SqlAffineTransform Identity = new SqlAffineTransform(AffineTransform.Identity);

        /// <summary>
        /// A transform that converts survey coordinates to cartesian coordinates
        /// </summary>
        public static readonly SqlAffineTransform SurveyToCartesian = new SqlAffineTransform(AffineTransform.SurveyToCartesian);

        /// <summary>
        /// A transformation that converts all points passed through it to the origin.
        /// </summary>
        public static readonly SqlAffineTransform Zero = new SqlAffineTransform(new AffineTransform());


        /// <summary>
        /// A null affine transformation that's always null
        /// </summary>
        public static readonly SqlAffineTransform _Null = new SqlAffineTransform(AffineTransform.Null);

        /// <summary>
        /// Returns an affine transformation that uniformly scales by a scale factor
        /// </summary>
        /// <param name="scale">The scale factor</param>
        /// <returns>A new affine transform that scales uniformly by the specified factor</returns>
        public static SqlAffineTransform UniformScaleTransform(double scale)
        {
            return new SqlAffineTransform(AffineTransform.UniformScaleTransform(scale));
        }

        /// <summary>
        /// Returns an affine transformation that nonuniformly scales by the specified amounts
        /// </summary>
        /// <param name="xScale">The x-axis scale factor</param>
        /// <param name="yScale">The y-axis scale factor</param>
        /// <param name="zScale">The z-axis scale factor</param>
        /// <returns>A transformation which can scale a shape by the specified factors</returns>
        public static SqlAffineTransform ScaleTransform(double xScale, double yScale, double zScale)
        {
            return new SqlAffineTransform(AffineTransform.ScaleTransform(xScale, yScale, zScale));
        }

        /// <summary>
        /// Create a new affine transformation that uniformly scales along the axis provided
        /// and holds the pointAbout fixed
        /// </summary>
        /// <param name="scale">The scale</param>
        /// <param name="axis">The axis to scale along</param>
        /// <param name="pointAbout">The point about which to scale</param>
        /// <returns>A new affine transformation which scales along the axis
        /// and holds the point provided fixed</returns>
        public static SqlAffineTransform ScaleAlongAxis(double scale, SqlPoint3D axis, SqlPoint3D pointAbout)
        {
            return new SqlAffineTransform(AffineTransform.ScaleAlongAxis(scale, axis.BaseObject, pointAbout.BaseObject));
        }


        /// <summary>
        /// Returns an affine transformation that consists of an offset and
        /// a transformation.
        /// </summary>
        /// <param name="offX">The offset along the x-axis</param>
        /// <param name="offY">The offset along the y-axis</param>
        /// <param name="offZ">The offset along the z-axis</param>
        /// <param name="xx">Displacement in the x-direction that a point
        /// on the x-axis will have</param>
        /// <param name="xy">Displacement in the y-direction that a point
        /// on the x-axis will have</param>
        /// <param name="xz">Displacement in the z-direction that a point
        /// on the x-axis will have</param>
        /// <param name="yx">Displacement in the x-direction that a point
        /// on the y-axis will have</param>
        /// <param name="yy">Displacement in the y-direction that a point
        /// on the y-axis will have</param>
        /// <param name="yz">Displacement in the z-direction that a point
        /// on the y-axis will have</param>
        /// <param name="zx">Displacement in the x-direction that a point
        /// on the z-axis will have</param>
        /// <param name="zy">Displacement in the y-direction that a point
        /// on the z-axis will have</param>
        /// <param name="zz">Displacement in the z-direction that a point
        /// on the z-axis will have</param>
        /// <returns>An affine transformation that uses the specified offset and
        /// addition of the displacement of vectors on the positive x, y, and z axes to
        /// determine what will happen to other points on the unit axes coming in</returns>
        public static SqlAffineTransform FromOffsetAndRows(double offX, double offY, double offZ,
            double xx, double xy, double xz,
            double yx, double yy, double yz,
            double zx, double zy, double zz)
        {
            return new SqlAffineTransform(AffineTransform.FromOffsetAndRows(offX, offY, offZ, xx, xy, xz, yx, yy, yz, zx, zy, zz));
        }


        /// <summary>
        /// Return an affine transformation that uses the specified affine transformation rows
        /// </summary>
        /// <param name="xx">Displacement in the x-direction that a point
        /// on the x-axis will have</param>
        /// <param name="xy">Displacement in the y-direction that a point
        /// on the x-axis will have</param>
        /// <param name="xz">Displacement in the z-direction that a point
        /// on the x-axis will have</param>
        /// <param name="yx">Displacement in the x-direction that a point
        /// on the y-axis will have</param>
        /// <param name="yy">Displacement in the y-direction that a point
        /// on the y-axis will have</param>
        /// <param name="yz">Displacement in the z-direction that a point
        /// on the y-axis will have</param>
        /// <param name="zx">Displacement in the x-direction that a point
        /// on the z-axis will have</param>
        /// <param name="zy">Displacement in the y-direction that a point
        /// on the z-axis will have</param>
        /// <param name="zz">Displacement in the z-direction that a point
        /// on the z-axis will have</param>
        /// <returns>An affine transformation with the provided rows, and
        /// no offset</returns>
        public static SqlAffineTransform FromRows(
            double xx, double xy, double xz,
            double yx, double yy, double yz,
            double zx, double zy, double zz)
        {
            return new SqlAffineTransform(AffineTransform.FromRows(xx, xy, xz, yx, yy, yz, zx, zy, zz));
        }

        /// <summary>
        /// Returns an affine transformation that shifts by the specified amounts only without any scaling
        /// </summary>
        /// <param name="dx">The amount to shift in the x-direction</param>
        /// <param name="dy">The amount to shift in the y-direction</param>
        /// <param name="dz">The amount to shift in the z-direction</param>
        /// <returns>An affine transform that shifts by the specified amounts.</returns>
        public static SqlAffineTransform FromOffset(double dx, double dy, double dz)
        {
            return new SqlAffineTransform(AffineTransform.FromOffset(dx, dy, dz));
        }

        /// <summary>
        /// Return an affine transformation that rotates about the specified axis
        /// using the provided angle in degrees
        /// </summary>
        /// <param name="axis">The axis to rotate about that;
        /// 0 means X axis, 1 means Y axis, 2 means Z axis</param>
        /// <param name="angleDegrees">The angle to rotate by in degrees</param>
        /// <returns>An affine transformation that rotates about the specified axis by the 
        /// amount specified.</returns>
        public static SqlAffineTransform RotateAboutAxisDegrees(int axis, double angleDegrees)
        {
            return new SqlAffineTransform(AffineTransform.RotateAboutAxisDegrees(axis, angleDegrees));
        }

        /// <summary>
        /// Return an affine transformation that rotates about the specified axis
        /// using the provided angle in radians.
        /// </summary>
        /// <param name="axis">The axis to rotate abuot; 0 means X axis, 1 means Y axis
        /// and 2 means Z axis</param>
        /// <param name="angle">The rotationa angle in radians.</param>
        /// <returns>An affine transformation that rotates about the specified axis by the
        /// amount specified</returns>
        public static SqlAffineTransform RotateAboutAxis(int axis, double angle)
        {
            return new SqlAffineTransform(AffineTransform.RotateAboutAxis(axis,angle));
        }

        /// <summary>
        /// Returns the composition of this affine transformation with the specified one
        /// </summary>
        /// <param name="rhs">An affine transform that will happen first through the composition
        /// </param>
        /// <returns>An affine transformation transformation which is the composition of the
        /// rhs with this transform.</returns>
        public SqlAffineTransform ComposeWith(SqlAffineTransform rhs)
        {
            // The rhs transform is the one applied first, as the parameter description states.
            return new SqlAffineTransform(BaseObject.ComposeWith(rhs.BaseObject));
        }

        /// <summary>
        /// Return the inverse of this affine transformation
        /// </summary>
        public SqlAffineTransform Inverse()
        {
            return new SqlAffineTransform(BaseObject.Inverse());
        }

        /// <summary>
        /// Returns the transpose of this affine transformation
        /// </summary>
        public SqlAffineTransform Transpose()
        {
            return new SqlAffineTransform(BaseObject.Transpose());
        }

        /// <summary>
        /// Apply this affine transformation to the specified point
        /// </summary>
        /// <param name="pt">The point to apply the affine transformation to</param>
        /// <returns>The transformed point</returns>
        public SqlPoint3D Apply(SqlPoint3D pt)
        {
            return new SqlPoint3D(BaseObject.Apply(pt.BaseObject));
        }

        /// <summary>
        /// Transform the corners of the provided bounding box witht his affine transformation
        /// and return the result as the new bounding box
        /// </summary>
        /// <param name="bd">The bounding box to transform</param>
        public SqlBoundingBox Apply(SqlBoundingBox bd)
        {
            return new SqlBoundingBox(BaseObject.Apply(bd.BaseObject));
        }

        /// <summary>
        /// Apply this affine transformation to the specified two-dimensional point
        /// </summary>
        /// <param name="p">The point to transform</param>
        /// <returns>The transformed two-dimensional point</returns>
        public SqlPoint2D Apply2D(SqlPoint2D p)
        {
            return new SqlPoint2D(BaseObject.Apply2D(p.BaseObject));
        }

        /// <summary>
        /// Read an affine transform from the specified stream.  Does not dispose of the stream.
        /// </summary>
        /// <param name="r">The binary reader to read from</param>
        public void Read(System.IO.BinaryReader r)
        {
            // Reads into the existing BaseObject, creating one first on an instance built with the
            // parameterless constructor, whose BaseObject is still null.
            if (BaseObject == null)
                BaseObject = new AffineTransform();
            BaseObject.Read(r);
        }

        /// <summary>
        /// Write an affine transform to the specified stream.  Does not dispose of the stream.
        /// </summary>
        /// <param name="w">The stream to write the affine transformation to</param>
        public void Write(System.IO.BinaryWriter w)
        {
            BaseObject.Write(w);
        }

        /// <summary>
        /// Parse an affine transformation from specified sql string
        /// </summary>
        /// <param name="s">The string to parse</param>
        public static SqlAffineTransform Parse(SqlString s)
        {
            return new SqlAffineTransform(AffineTransform.Parse(s));
        }

        /// <summary>
        /// Return a string representation of this affine transformation
        /// </summary>
        public override string ToString()
        {
            return BaseObject.ToString();
        }


        /// <summary>
        /// Output this affine transform to a string builder
        /// </summary>
        /// <param name="sb">The string builder to output to</param>
        public void ToStringBuilder(StringBuilder sb)
        {
            BaseObject.ToStringBuilder(sb);
        }

        /// <summary>
        /// Read only property that returns null
        /// </summary>
        public static SqlAffineTransform Null
        {
            // Returns the same shared instance every time instead of a new one.
            get { return _Null; }
        }

        /// <summary>
        /// If this geometry is a null geometry (from static Null)
        /// </summary>
        public bool IsNull
        {
            get
            {
                // A wrapper built with the parameterless constructor has a null BaseObject, so
                // it is reported as null.
                return BaseObject == null || BaseObject.IsNull;
            }
        }

        /// <summary>
        /// If this transformation is equal to identity
        /// </summary>
        public bool IsIdentity
        {
            get
            {
                return BaseObject.IsIdentity;
            }
        }

        /// <summary>
        /// Return a hash code for the object
        /// </summary>
        public override int GetHashCode()
        {
            return BaseObject.GetHashCode();
        }

        /// <summary>
        /// Return a description of this affine transform
        /// </summary>
        public string Description
        {
            get
            {
                return BaseObject.Description;
            }
        }

        /// <summary>
        /// Compute and return the transform type that this affine transform is
        /// </summary>
        public AffineTransform.TransformType GetTransformType()
        {
            return BaseObject.GetTransformType(); 
        }

        /// <summary>
        /// Return a four parameter (2D conformal) transformation that fits one array of points
        /// to the other.
        /// </summary>
        /// <param name="input">The input geometry; must be a multipoint</param>
        /// <param name="output">The output geometry; must be a multipoint</param>
		public static SqlAffineTransform LeastSquaresFit4ParameterGeo(SqlGeometry input, SqlGeometry output)
		{
			// Both arguments are unwrapped with BaseObject(); the documented requirement is that
			// each is a multipoint.
			return new SqlAffineTransform(AffineTransform.LeastSquaresFit4ParameterGeo(input.BaseObject(),output.BaseObject()));
		}

    }
}
