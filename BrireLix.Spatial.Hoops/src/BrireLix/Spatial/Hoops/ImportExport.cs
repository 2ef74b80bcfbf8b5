/*
 * Converts geometries to and from HOOPS Stream (.HSF) files. WriteHsf builds a temporary model
 * whose segment gets a distant light, passes each geometry to Add, exports the segment and then
 * deletes the model. Add dispatches on the runtime type and recurses into multi-geometries.
 * ReadHsf imports a file and lazily streams geometries from ReadSegmentKey, which walks one
 * segment's items and recurses into subsegments. Both entry points create the shared HPS.World
 * before their first HPS call, and the ToHPS and FromHPS overloads convert points between float
 * and double coordinates.
 */
using HPS;
using HPS.Stream;
using BrireLix.Spatial;
using System;
using System.Collections.Generic;
using System.Linq;
using Point = BrireLix.Spatial.SqlServer.Point;

namespace BrireLix.Spatial.Hoops
{
	public class ImportExport
	{
		/// <summary>
		/// Shared by both entry points; created on the first read or write and reused afterward.
		/// </summary>
		private static HPS.World world;

		/// <summary>
		/// Writes a sequence of geometries to .HSF file.
		/// </summary>
		public static void WriteHsf(System.Collections.Generic.IEnumerable<Geometry> geos, string fileName)
		{
			if (world == null)
			{
				world = new HPS.World(HOOPS_LICENSE.KEY);
			}

			var model = Factory.CreateModel();
			var modelKey = model.GetSegmentKey();
			modelKey.InsertDistantLight(new Vector(1.0f, 1.0f, 0.0f));

			foreach (var geo in geos)
			{
				Add(geo, modelKey);
			}

			ExportOptionsKit options = new ExportOptionsKit();
			HPS.IONotifier notifier = HPS.Stream.File.Export(fileName, modelKey, options);
			// Blocks until the export finishes, so the model is not deleted while its data is
			// still being written.
			notifier.Wait();
			model.Delete();
		}
		/// <summary>
		/// A geometry whose type matches no branch falls through and adds nothing.
		/// </summary>
		private static void Add(Geometry geo, SegmentKey modelKey)
		{
			if (geo is TinZ tinz)
			{
				ShellKit shell = new ShellKit();

				// Points keep vertex order, so point i in the shell is vertex i of the TIN.
				shell.SetPoints(tinz.Vertices.Select(v => ToHPS(v.Position)).ToArray());

				// Four ints per facet, a count of 3 followed by three point indices, so 2 facets
				// need 8 entries.
				var facelist = new int[tinz.Facets.Count * 4];
				// Each vertex's Tag is overwritten with its index so the facet loop can look up
				// indices directly.
				for (int i = 0; i < tinz.Vertices.Count; i++)
				{
					tinz.Vertices[i].Tag = i;
				}

				int j = 0;
				foreach (var facet in tinz.Facets)
				{
					// A facet on vertices tagged 0, 2 and 5 adds 3, 0, 2, 5.
					facelist[j++] = 3;
					facelist[j++] = (int)facet.Vertex1.Tag;
					facelist[j++] = (int)facet.Vertex2.Tag;
					facelist[j++] = (int)facet.Vertex3.Tag;
				}
				shell.SetFacelist(facelist);

				modelKey.InsertShell(shell);
			}
			else if (geo is LineStringZ lsz)
			{
				modelKey.InsertLine(lsz.Vertices.Select(v => ToHPS(v)).ToArray());
			}
			else if (geo is PolygonZ pz)
			{
				// Only the outer ring is written.
				modelKey.InsertPolygon(pz.OuterRing.Vertices.Select(v => ToHPS(v)).ToArray());
			}
			else if (geo is MultiLineStringZ mlsz)
			{
				foreach (LineStringZ l in mlsz)
				{
					Add(l, modelKey);
				}
			}
			else if (geo is MultiPolygonZ mpz)
			{
				foreach (PolygonZ p in mpz)
				{
					Add(p, modelKey);
				}
			}
			else if (geo is LineString ls)
			{
				// 2D vertices go through the SPoint2D overload, which sets z to 0.
				modelKey.InsertLine(ls.Vertices2D.Select(v => ToHPS(v)).ToArray());
			}
			else if (geo is Polygon p)
			{
				modelKey.InsertPolygon(p.OuterRing.Vertices2D.Select(v => ToHPS(v)).ToArray());
			}
			else if (geo is MultiLineString mls)
			{
				foreach (LineString l in mls)
				{
					Add(l, modelKey);
				}
			}
			else if (geo is MultiPolygon mp)
			{
				// The members are plain Polygons (MultiPolygon.Add takes a Polygon).
				foreach (Polygon poly in mp)
				{
					Add(poly, modelKey);
				}
			}
			else if (geo is PointZ pzz)
			{
				modelKey.InsertMarker(new HPS.Point((float)pzz.X, (float)pzz.Y, (float)pzz.Z));
			}
			else if (geo is Point pz2)
			{
				modelKey.InsertMarker(new HPS.Point((float)pz2.X, (float)pz2.Y, 0f));
			}
			else if (geo is MultiPoint mpoint)
			{
				foreach (Point point in mpoint)
				{
					Add(point, modelKey);
				}
			}
			else if (geo is MultiPointZ mpointz)
			{
				foreach (PointZ point in mpointz)
				{
					Add(point, modelKey);
				}
			}
			else if (geo is GraphicTextZ gtz)
			{
				TextKit text = new TextKit();
				text.SetPosition(ToHPS(gtz.BasePoint3D));
				text.SetText(gtz.Text);
				text.SetFont(gtz.FontName);
				// Size is always written as 1 object-space unit.
				text.SetSize(1f, HPS.Text.SizeUnits.ObjectSpace);

				// Maps the placement pair to one of nine alignments; a combination not listed
				// leaves the kit's alignment unset.
				switch (gtz.HorizontalPlacement)
				{
					case HorizontalPlacement.Left:
						switch (gtz.VerticalPlacement)
						{
							case VerticalPlacement.Bottom:
								text.SetAlignment(HPS.Text.Alignment.BottomLeft);
								break;
							case VerticalPlacement.Top:
								text.SetAlignment(HPS.Text.Alignment.TopLeft);
								break;
							case VerticalPlacement.VCenter:
								text.SetAlignment(HPS.Text.Alignment.CenterLeft);
								break;
						}
						break;
					case HorizontalPlacement.Right:
						switch (gtz.VerticalPlacement)
						{
							case VerticalPlacement.Bottom:
								text.SetAlignment(HPS.Text.Alignment.BottomRight);
								break;
							case VerticalPlacement.Top:
								text.SetAlignment(HPS.Text.Alignment.TopRight);
								break;
							case VerticalPlacement.VCenter:
								text.SetAlignment(HPS.Text.Alignment.CenterRight);
								break;
						}
						break;
					case HorizontalPlacement.Center:
						switch (gtz.VerticalPlacement)
						{
							case VerticalPlacement.Bottom:
								text.SetAlignment(HPS.Text.Alignment.BottomCenter);
								break;
							case VerticalPlacement.Top:
								text.SetAlignment(HPS.Text.Alignment.TopCenter);
								break;
							case VerticalPlacement.VCenter:
								text.SetAlignment(HPS.Text.Alignment.Center);
								break;
						}
						break;
				}
				modelKey.InsertText(text);
			}
			else if (geo is Ellipse ellipse)
			{
				modelKey.InsertEllipse(ToHPS(ellipse.Center), ToHPS(ellipse.Vx), ToHPS(ellipse.Vy));
			}
			else if (geo is ArcZ arc)
			{
				// The angles are divided by 180 and multiplied by π, so a value of 90 becomes
				// about 1.5708.
				modelKey.InsertEllipticalArc(ToHPS(arc.Center3D), ToHPS(arc.Vx3D), ToHPS(arc.Vy3D), 
					(float)(arc.StartAngle / 180.0 * Math.PI), (float)(arc.EndAngle / 180.0 * Math.PI));
			}
		}

		/// <summary>
		/// Narrows each double coordinate to float.
		/// </summary>
		private static HPS.Point ToHPS(SPoint3D pt)
		{
			return new HPS.Point((float)pt.X, (float)pt.Y, (float)pt.Z);
		}

		/// <summary>
		/// A 2D point is placed on the z = 0 plane.
		/// </summary>
		private static HPS.Point ToHPS(SPoint2D pt)
		{
			return new HPS.Point((float)pt.X, (float)pt.Y, 0f);
		}

		/// <summary>
		/// Read a sequence of geometries from an .HSF file.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<Geometry> ReadHsf(string fileName)
		{
			// ReadHsf is an iterator, so none of its body, including world creation and the
			// import, runs until enumeration starts.
			if (world == null)
			{
				world = new HPS.World(HOOPS_LICENSE.KEY);
			}

			ImportOptionsKit options = new ImportOptionsKit();

			// The notifier is disposed when enumeration completes or when the enumerator is
			// disposed early.
			using (ImportNotifier notifier = HPS.Stream.File.Import(fileName, options))
			{
				notifier.Wait();
				notifier.GetResults().ShowSegment(out var segmentKey);

				foreach (var tinz in ReadSegmentKey(segmentKey))
				{
					yield return tinz;
				}
			}
		}
		/// <summary>
		/// Yields lazily, depth first. Item types other than circles, circular arcs, lines,
		/// segments, polygons, shells and text are skipped.
		/// </summary>
		static internal System.Collections.Generic.IEnumerable<Geometry> ReadSegmentKey(HPS.SegmentKey segmentKey)
		{
			// The search covers only this segment; nested items are reached through their own
			// recursive call.
			segmentKey.Find(HPS.Search.Type.Everything, HPS.Search.Space.SegmentOnly, out var searchResults);

			var iter = searchResults.GetIterator();

			while (iter.IsValid())
			{
				var value = iter.GetItem();
				switch (value.Type())
				{
					case HPS.Type.CircleKey:
						{
							var circle = new HPS.CircleKey(value);
							circle.ShowCenter(out var center);
							circle.ShowNormal(out var normal);
							circle.ShowRadius(out var radius);

							// The normal is turned into an SPoint3D, and GetBase derives two
							// vectors from it. Each is scaled by the radius to become an axis
							// vector, and the 0 to 2π sweep makes the full circle.
							var p = FromHPS(normal);
							p.GetBase(out var v1, out var v2);
							v1 *= radius;
							v2 *= radius;
							var circleA = new ArcZ(FromHPS(center), v1, v2, 0, 2*Math.PI, false);

							yield return circleA;
						}
						break;
					case HPS.Type.CircularArcKey:
						{
							var circularArc = new HPS.CircularArcKey(value);
							circularArc.ShowStart(out var start);
							circularArc.ShowMiddle(out var middle);
							circularArc.ShowEnd(out var end);
							// The arc is rebuilt from its start, middle and end points.
							var arcZ = new ArcZ(FromHPS(start), FromHPS(middle), FromHPS(end), false);

							yield return arcZ;
						}
						break;
					case HPS.Type.LineKey:
						{
							var line = new HPS.LineKey(value);
							line.ShowPoints(out var linePoints);
							LineStringZ lsz = new LineStringZ(linePoints.Select(p => FromHPS(p)).ToArray());
							yield return lsz;
						}
						break;
					case HPS.Type.SegmentKey:
						{
							var newSegmentKey = new HPS.SegmentKey(value);
							// Skipping the segment being searched keeps it from being read again
							// in an endless recursion.
							if (newSegmentKey != segmentKey)
							{
								foreach (var geo in ReadSegmentKey(newSegmentKey))
								{
									yield return geo;
								}
							}
						}
						break;
					case HPS.Type.PolygonKey:
						{
							var polygon = new HPS.PolygonKey(value);
							polygon.ShowPoints(out var polyPoints);

							var pz = new PolygonZ(new LineStringZ(polyPoints.Select(p => FromHPS(p)).ToArray()));
							yield return pz;
						}
						break;
					case HPS.Type.ShellKey:
						{
							var shell = new HPS.ShellKey(value);
							shell.ShowPoints(out var points);
							var tinz = new TinZ();
							// The box starts empty and grows with each point. Once all points are
							// added, it is assigned to Bounds.
							var bb = new BoundingBox { Empty = true };
							foreach (var point in points)
							{
								var p = new SPoint3D(point.x, point.y, point.z);
								tinz.Vertices.AddNoCheck(p);
								bb.UnionWithSPoint3D(p);
							}

							tinz.Vertices.Bounds = bb;

							shell.ShowFacelist(out var facelist);
							// Every face is read as a triangle, taking the three indices after
							// each count. For [3,0,1,2,3,2,1,3] (length 8), i takes the values 1
							// and 5, giving facets (0,1,2) and (2,1,3).
							for (int i = 1; i <= facelist.Length - 3; i += 4)
							{
								tinz.TryAddFacet(facelist[i], facelist[i + 1], facelist[i + 2]);
							}
							yield return tinz;
						}
						break;
					case HPS.Type.TextKey:
						{
							var text = new HPS.TextKey(value);
							// Only the first alignment output is converted into placements.
							text.ShowAlignment(out var v, out var v2, out var v3);
							FromHPS(v, out var hp, out var vp);

							text.ShowPosition(out var pos);
							text.ShowFont(out var font);
							text.ShowText(out var textString);
							text.ShowSize(out var size, out var sizeUnits);
							text.ShowBold(out var bold);
							text.ShowItalic(out var italic);

							// Unlike writing, the size stored in the file is carried into the
							// geometry.
							var gtz = new GraphicTextZ(textString, FromHPS(pos), size, hp, vp);
							gtz.FontName = font;

							yield return gtz;
						}
						break;
					default:
						break;
				}
				// Advances after every item, handled or not. Without it the loop would never end.
				iter.Next();
			}
		}

		/// <summary>
		/// Widens the float coordinates to double.
		/// </summary>
		private static SPoint3D FromHPS(HPS.Point pt)
		{
			return new SPoint3D(pt.x, pt.y, pt.z);
		}

		private static SPoint3D FromHPS(HPS.Vector v)
		{
			return new SPoint3D(v.x, v.y, v.z);
		}

		/// <summary>
		/// Reverses the nine alignment mappings used when writing. Any other alignment falls back
		/// to Left and Bottom.
		/// </summary>
		private static void FromHPS(HPS.Text.Alignment align, out HorizontalPlacement hp, out VerticalPlacement vp)
		{
			switch (align)
			{
				case HPS.Text.Alignment.BottomCenter:
					hp = HorizontalPlacement.Center;
					vp = VerticalPlacement.Bottom;
					break;
				case HPS.Text.Alignment.BottomLeft:
					hp = HorizontalPlacement.Left;
					vp = VerticalPlacement.Bottom;
					break;
				case HPS.Text.Alignment.BottomRight:
					hp = HorizontalPlacement.Right;
					vp = VerticalPlacement.Bottom;
					break;
				case HPS.Text.Alignment.Center:
					hp = HorizontalPlacement.Center;
					vp = VerticalPlacement.VCenter;
					break;
				case HPS.Text.Alignment.CenterLeft:
					hp = HorizontalPlacement.Left;
					vp = VerticalPlacement.VCenter;
					break;
				case HPS.Text.Alignment.CenterRight:
					hp = HorizontalPlacement.Right;
					vp = VerticalPlacement.VCenter;
					break;
				case HPS.Text.Alignment.TopCenter:
					hp = HorizontalPlacement.Center;
					vp = VerticalPlacement.Top;
					break;
				case HPS.Text.Alignment.TopLeft:
					hp = HorizontalPlacement.Left;
					vp = VerticalPlacement.Top;
					break;
				case HPS.Text.Alignment.TopRight:
					hp = HorizontalPlacement.Right;
					vp = VerticalPlacement.Top;
					break;
				default:
					hp = HorizontalPlacement.Left;
					vp = VerticalPlacement.Bottom;
					break;
			}
		}
	}
}
