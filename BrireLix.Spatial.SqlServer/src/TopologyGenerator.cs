/*
 * Builds a neighbour topology over 3D geometries relative to a viewing direction. Set puts the
 * geometries in an octree and builds an affine transform whose third axis is the normalized
 * direction, so each IndexItem can lazily project its geometry to 2D. GetRelated asks the octree
 * for geometries within the distance tolerance and, when their 2D footprints overlap enough,
 * orders them by depth along the direction with Z. Generate runs this for each selected item and
 * writes (ID, PID, Relation) rows to an output DataTable, either appending them or merging them
 * into rows already there. TraverseSegment is a separate holder for two points.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;
using BrireLix.Algorithms;

namespace BrireLix.Spatial.SqlServer
{
	public class TopologyGenerator
	{
		public class LinkedItem
		{
			private Geometry geom;
			private Relation rel;

			public Geometry Geometry
			{
				get { return geom; }
				set { geom = value; }
			}

			public Relation Relation
			{
				get { return rel; }
				set { rel = value; }
			}
		}

		/// <summary>
		/// The geometry that was queried, together with the neighbours GetRelated found for it.
		/// </summary>
		public class LinkedItems
		{
			private Geometry geom;
			private List<LinkedItem> it = new List<LinkedItem>();

			public Geometry Geometry
			{
				get { return geom; }
				set { geom = value; }
			}

			public IList<LinkedItem> Items
			{
				get { return it; }
			}
		}
        /// <summary>
        /// t maps world coordinates into the base built from the direction, and tr is its inverse;
        /// both are rebuilt by Set(SPoint3D).
        /// </summary>
        private AffineTransform t, tr;
        private Octree<IndexItem> o;
        /// <summary>
        /// Maximum distance for two geometries to count as neighbours, which defaults to 1.0; it
        /// also widens the octree query box.
        /// </summary>
        private double dist = 1.0;
		/// <summary>
		/// Fraction of the queried geometry's area that the 2D overlap must exceed before depth
		/// ordering is tried.
		/// </summary>
		private double cover = .1;
		private SPoint3D dir = SPoint3D.ZAxis * -1d;

		public TopologyGenerator()
		{
		}

		public double DistanceTolerance
		{
			get { return dist; }
			set { dist = value; }
		}

		public double CoverAreaFactor
		{
			get { return cover; }
			set { cover = value; }
		}

		public Geometry Project(Geometry geometry)
		{
			return geometry.Transform(t).Project2D();
		}

		/// <summary>
		/// Depth of a point along the normalized direction; larger values lie further along dir.
		/// </summary>
		public double Project(SPoint3D pt)
		{
			return pt.Dot(dir);
		}

		public SPoint3D ReverseProject(SPoint3D pt)
		{
			return tr.Apply(pt);
		}


		public void Set(IEnumerable<Geometry> geometries, SPoint3D direction)
		{
			if ((Parameters.TheParameters.Edition.IndexOf("Evaluation") == -1)) throw new LicenseException("This software is not licensed for Evaluation. Please contact licensing@vendor.example");

			// Construct index supporting rapid look up of neighbours
            BoundingBox bounds = geometries.Select(g => g.Bounds()).Aggregate((a, b) => a.Union(b));
			o = new Octree<IndexItem>(bounds);

			foreach (Geometry g in geometries)
			{
                o.Add(g.Bounds(), new IndexItem { Geometry = g, Generator = this });
			}

            // Base from direction vector

			Set(direction);
		}

        private void Set(SPoint3D a)
        {
            // The base ex, ey, dir is passed to AffineTransform, so projected X/Y lie in the plane
            // across the direction and Z runs along it.
            dir = a.Normalize();
            SPoint3D ex, ey;
            dir.GetBase(out ex, out ey);
            t = new AffineTransform(ex, ey, dir);
            tr = t.Inverse();
        }


		public void Set(DataTable dt, SPoint3D direction, Func<DataRow, bool> selector = null)
		{
			Set(dt.AllGeometries().Where(g => selector == null || selector((DataRow)g.Tag)), direction);
		}


		public IEnumerable<IndexItem> Items()
		{
			return o.AllEntries;	
		}


		/// <summary>
		/// Stored as its integer value in the Relation column of the output table.
		/// </summary>
		public enum Relation
		{
			None = 0,
			Linked = 1,
			Before = 2,
			After = 3
		}

		/// <summary>
		/// An octree entry. Setting Geometry or Generator clears the cached projection, so
		/// Geometry2D is recomputed with the generator's current transform.
		/// </summary>
		public class IndexItem
		{
			private Geometry m;
			private TopologyGenerator g;
			private Geometry p;

			public IndexItem()
			{
			}

			public Geometry Geometry
			{
				get { return m; }
				set { m = value; p = null; }
			}

			public TopologyGenerator Generator
			{
				get { return g; }
				set { g = value; p = null; }
			}

			public Geometry Geometry2D
			{
				get
				{
					if (p == null)
					{
                        p = Generator.Project(this.m);
					}
					return p;
				}
			}
		}


		public LinkedItems GetRelated(IndexItem it, bool beforeAfter, bool links)
		{
			return GetRelated(it.Geometry, it.Geometry2D, beforeAfter, links);
		}

		public LinkedItems GetRelated(Geometry geo, Geometry geo2D, bool beforeAfter, bool links)
		{
			LinkedItems li = new LinkedItems();
			li.Geometry = geo;

            var ix = o;

            BoundingBox bb = geo.Bounds();
            // The query box is expanded by the tolerance so that geometries lying just outside the
            // bounds are still tested by exact distance.
            foreach (var ii in ix.TouchingBounds(bb.Expand(DistanceTolerance)))
            {
                // The reference inequality skips the queried geometry itself, which the octree
                // returns too.
                if (ii.Geometry != geo && ii.Geometry.Distance(geo) < dist)
                {
                    // Test if this geometry links after or before other one.

                    Relation r = Relation.Linked;

                    if (beforeAfter)
                    {
                        double ar = geo.Area();

                        // For example, an area of 10 and a footprint intersection of 2 give 0.2,
                        // which is above the default 0.1, so depth is compared; a zero area skips
                        // the test and leaves the pair Linked.
                        if (ar > 0 && geo2D.Intersection(ii.Geometry2D).Area() / ar > this.CoverAreaFactor)
                        {
                            // Test adjacency 
                            double za = Z(geo2D.Bounds().Project(), geo as IVertexEnumerable);
                            double zb = Z(ii.Geometry2D.Bounds().Project(), ii.Geometry as IVertexEnumerable);

                            // For example, za 2 and zb 5 give Before; equal depths keep Linked.
                            if (za < zb)
                            {
                                r = Relation.Before;
                            }
                            else if (za > zb)
                            {
                                r = Relation.After;
                            }
                        }
                    }

                    // With beforeAfter set and links unset, neighbours left as Linked are dropped;
                    // with only links set, every neighbour is kept as Linked.
                    if ((beforeAfter && (r == Relation.Before || r == Relation.After)) || (links && r == Relation.Linked))
                    {
                        li.Items.Add(new LinkedItem { Geometry = ii.Geometry, Relation = r });
                    }
                }
            }

			return li;
		}


		public void Generate(DataTable dt, SPoint3D direction, bool beforeAfter, bool links, DataTable rc, Func<DataRow, bool> selector = null)
		{
			// For all features, compute relationship with their nearest neighbours
			if (dt != null && dt.PrimaryKey.Length != 1)
			{
				throw new SpatialVUException("Table " + dt.TableName + " does not have a single primary key for topology generation");
			}

			if (dt != null)
			{
				Set(dt, direction, selector);
			}
			else
			{
				// With no input table, the octree from an earlier Set call is reused and only the
				// direction changes; reassigning Generator clears each cached 2D projection.
				Set(direction);
				
				foreach (IndexItem g in Items())
				{
					g.Generator = this;
				}
			}

            if (rc.Columns.Count == 0)
			{
				if (dt == null)
				{
					throw new SpatialVUException("Input data table must be specified if output datatable has not been initialised in Generate topology");
				}

                rc.Columns.Add("ID", dt.PrimaryKey[0].DataType);
				rc.Columns.Add("PID", dt.PrimaryKey[0].DataType);
				rc.Columns.Add("Relation", typeof(int));
                rc.PrimaryKey = new DataColumn[] { rc.Columns[0], rc.Columns[1] };
                // The sort on ID, PID lets DefaultView.Find in the merge branch look up a pair by
                // its composite key.
                rc.DefaultView.Sort = "ID, PID";
			}

			foreach (IndexItem g0 in from g in this.Items() where selector == null || selector((DataRow)g.Geometry.Tag) select g)
			{
                DataRow dr0 = g0.Geometry.Tag as DataRow;

                if (dr0 == null)
                {
                    throw new SpatialVUException("Geometry does not have associated data row in topology generation");
                }

                object ID = dr0[dr0.Table.PrimaryKey[0]];

                foreach (LinkedItem lv in GetRelated(g0, beforeAfter, links).Items)
                {
                    DataRow dr1 = lv.Geometry.Tag as DataRow;

                    if (dr1 == null)
                    {
                        throw new SpatialVUException("Geometry does not have associated data row in topology generation");
                    }

                    object PID = dr1[dr1.Table.PrimaryKey[0]];

                    if (dt != null)
                    {
                        // Appends without checking, so a pair already present breaks the composite
                        // primary key and DataTable throws a ConstraintException.
                        rc.Rows.Add(ID, PID, lv.Relation);
                    }
                    else
                    {
                        int row = rc.DefaultView.Find(new object[] { ID, PID });

						if (row >= 0)
						{
							// When merging, an existing pair is overwritten only by Before or
							// After, never downgraded to Linked.
							if (lv.Relation != Relation.Linked)
							{
								rc.DefaultView[row].Row[2] = lv.Relation;
							}
						}
						else
						{
							rc.Rows.Add(ID, PID, lv.Relation);
						}
					}
				}
            }
		}


        /// <summary>
        /// Returns the largest Project value among the vertices whose ReverseProject falls inside
        /// bb, double.MinValue if none does, and 0 for geometries that cannot enumerate vertices.
        /// </summary>
        private double Z(BoundingBox2D bb, IVertexEnumerable sg)
        {
            if (sg == null)
            {
                return 0;
            }

            // Identify highest vertex in sg that lies within the bb
            double zm = double.MinValue;
            foreach (var v in sg.Vertices)
            {
                var p = this.ReverseProject(v);

                if (bb.Contains(p.X, p.Y) && this.Project(v) > zm)
                {
                    zm = this.Project(v);
                }
            }

            return zm;
        }
    }

	public class TraverseSegment
	{
		private SPoint3D from;
		private SPoint3D to;

		public TraverseSegment() {}

		public TraverseSegment(SPoint3D from, SPoint3D to)
		{
			this.from = from;
			this.to = to;
		}

		public SPoint3D From
		{
			get { return from; }
			set { from = value; }
		}

		public double FromX
		{
			get { return from.X; }
			set { from.X = value; }
		}

		public double FromY
		{
			get { return from.Y; }
			set { from.Y = value; }
		}

		public double FromZ
		{
			get { return from.Z; }
			set { from.Z = value; }
		}
	

		public SPoint3D To
		{
			get { return to; }
			set { to = value; }
		}

		public double ToX
		{
			get { return to.X; }
			set { to.X = value; }
		}

		public double ToY
		{
			get { return to.Y; }
			set { to.Y = value; }
		}

		public double ToZ
		{
			get { return to.Z; }
			set { to.Z = value; }
		}

		/// <summary>
		/// Distance between To and From.
		/// </summary>
		public double Width { get { return to.DistanceTo(from); } }
	}
}
