using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Represents an array of affine transform objects.
    /// 
    /// An array in this case is a list which forms a compositional relationship
    /// among its members, so the order in which the members or inserted actually
    /// has a functional impact on how the transformation group works.
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1)]
    
    public sealed class SqlAffineTransformGroup
        : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// The native .NET object that underlies this SQL Server type
        /// </summary>
        public AffineTransformGroup BaseObject;

        /// <summary>
        /// Construct a null affine transformation group
        /// </summary>
        public SqlAffineTransformGroup()
        { 
        }
        /// <summary>
        /// Initialize the group from a collection of transformations
        /// </summary>
        public SqlAffineTransformGroup(AffineTransformGroup grp)
        {
            // The group is kept by reference, so changes made through this wrapper change the
            // caller's group too.
            BaseObject = grp;
        }

        /// <summary>
        /// A null group
        /// </summary>
        public static readonly SqlAffineTransformGroup _Null = new SqlAffineTransformGroup(AffineTransformGroup.Null);


        /// <summary>
        /// Gets the number of affine transformations in the group
        /// </summary>
        public int Count
        {
            get
            {
                // A null BaseObject counts as an empty group, so this returns 0.
                return BaseObject?.Count ?? 0;
            }
        }

        /// <summary>
        /// Clear out the transformations in the group
        /// </summary>
        [Microsoft.SqlServer.Server.SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void Clear()
        {
            BaseObject?.Clear();
        }

        /// <summary>
        /// Get the specified transformation from this group
        /// </summary>
        /// <param name="index">Which transformation to retrieve from the list of transformations (0-based)</param>
        /// <returns>The transformation that was retrieved from the list</returns>
        public SqlAffineTransform TransformN(int index)
        {
            // With a null BaseObject the wrapped transform is null, so its IsNull then throws.
            return new SqlAffineTransform(BaseObject?.TransformN(index));
        }

        /// <summary>
        /// Update the specified index in the array of affine transformations
        /// to the transform provided
        /// </summary>
        /// <param name="index">0-based index of the transformation in the array of 
        /// transformations to update</param>
        /// <param name="tx">The transformation to use as the value at the specified
        /// index in the array of transformations</param>
        [Microsoft.SqlServer.Server.SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void SetTransformN(int index, SqlAffineTransform tx)
        {
            // Unlike Count and Clear, these mutators dereference BaseObject directly, so they
            // throw on a wrapper built with the parameterless constructor.
            BaseObject.SetTransformN(index, tx.BaseObject);
        }

        /// <summary>
        /// Add a new affine transformation to the end of the list of transformations
        /// </summary>
        /// <param name="tx">The transformation to add</param>
        [Microsoft.SqlServer.Server.SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void Add(SqlAffineTransform tx)
        {
            BaseObject.Add(tx.BaseObject);
        }

        /// <summary>
        /// Insert a new affine transformation before the item in the index specified
        /// </summary>
        /// <param name="index">0-based index for the array of transformations this group contains
        /// indicating where the transformation should be inserted.</param>
        /// <param name="tx">The transformation to insert</param>
        [Microsoft.SqlServer.Server.SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void Insert(int index, SqlAffineTransform tx)
        {
            BaseObject.Insert(index, tx.BaseObject);
        }

        /// <summary>
        /// Remove the specified transformation from the array of transformations
        /// based on its index (which is 0-based)
        /// </summary>
        /// <param name="index">Which affine transformation to remove</param>
        [Microsoft.SqlServer.Server.SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void Remove(int index)
        {
            BaseObject.Remove(index);
        }

        /// <summary>
        /// Return the composition of all the affine transformations in sequential form
        /// </summary>
        public SqlAffineTransform Result
        {
            get
            {
                // Returns the composed result held by the group; ComputeResult rebuilds it.
                return new SqlAffineTransform(BaseObject?.Result);
            }
        }

        /// <summary>
        /// Return the inverse of the composition of all the affine transformations
        /// in sequential form
        /// </summary>
        public SqlAffineTransform InverseResult
        {
            get
            {
                return new SqlAffineTransform(BaseObject?.InverseResult);
            }
        }
        /// <summary>
        /// Re-compute the matrix form of the composition of the transformations
        /// </summary>
        public void ComputeResult()
        {
            BaseObject.ComputeResult();
        }

        /// <summary>
        /// Read an affine transform group from the specified stream.  Does not dispose of the stream.
        /// </summary>
        /// <param name="r">The binary reader to read from</param>
        public void Read(System.IO.BinaryReader r)
        {
            // With a null BaseObject, a new group is created to read into.
            if (BaseObject == null) BaseObject = new AffineTransformGroup();
            BaseObject.Read(r);
        }

        /// <summary>
        /// Write an affine transform group to the specified stream.  Does not dispose of the stream.
        /// </summary>
        /// <param name="w">The stream to write the affine transformation group to</param>
        public void Write(System.IO.BinaryWriter w)
        {
            // With a null BaseObject, nothing is written, so Read sees no bytes.
            BaseObject?.Write(w);
        }

        /// <summary>
        /// Parse an affine transformation group from specified sql string
        /// </summary>
        /// <param name="s">The string to parse</param>
        /// <returns>parsed transformation</returns>
        public static SqlAffineTransformGroup Parse(SqlString s)
        {
            return new SqlAffineTransformGroup(AffineTransformGroup.Parse(s));
        }

        /// <summary>
        /// Parse an affine transformation group from specified string
        /// </summary>
        /// <param name="st">The string to parse</param>
        public void FromString(string st)
        {
            BaseObject.FromString(st);
        }

        /// <summary>
        /// Return a string representation of this group
        /// </summary>
        public override string ToString()
        {
            return BaseObject?.ToString();
        }

        /// <summary>
        /// Output this affine transform group to a string builder
        /// </summary>
        /// <param name="sb">The string builder to output to</param>
        public void ToStringBuilder(StringBuilder sb)
        {
            BaseObject.ToStringBuilder(sb);
        }

        /// <summary>
        /// Read only property that returns null
        /// </summary>
        public static SqlAffineTransformGroup Null
        {
            get { return _Null; }
        }

        /// <summary>
        /// If this affine transformation group is null
        /// </summary>
        public bool IsNull
        {
            get
            {
                // A wrapper built with the parameterless constructor reports null.
                return BaseObject?.IsNull ?? true;
            }
        }
    }
}
