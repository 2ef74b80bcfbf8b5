/*
 * Reads a DCF file into a list of DataTables through VDraw, and writes those tables back out as a
 * zip archive built from a seed file. Open replaces whatever was loaded; Close and Dispose drop
 * the VDraw instance and the tables. Save needs at least one table. It writes the first seed
 * document unchanged, then adds one entry per table. Each entry is the second seed document with
 * its entities node refilled with that table's extents, row count and one geometry node per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.IO.Compression;

using Ionic.Zip;

namespace BrireLix.Spatial.SqlServer
{
	public class DcfFileAccessor : IDisposable
	{
		private VDraw _VDraw;
		private List<DataTable> _DataTables = new List<DataTable>();

		public IList<DataTable> DataTables { get { return _DataTables; } }

		public void Open(string path)
		{
			// Closing first means no tables from a previous file survive if the load below throws.
			Close();

			_VDraw = new VDraw();
			_DataTables.Clear();
			_DataTables.AddRange(_VDraw.LoadDcfIntoDataTable(path));
		}

		public void Close()
		{
			_VDraw = null;
			_DataTables.Clear();
		}

		public void Save(string path, SVUColor color, string layer, string seedFile = null)
		{
			// An empty table list throws before the zip is opened, so no file is written.
			if (_DataTables.Count == 0)
				throw new SpatialVUException("Cant save to dcf file if no datatables specified");

			_VDraw = new VDraw();
			// With no seed file given, Seed.dcf is looked up in the directory of this assembly's
			// local path.
			if (seedFile == null)
				seedFile = Path.Combine(Path.GetDirectoryName(new Uri(this.GetType().Assembly.Location).LocalPath), "Seed.dcf");
			// The seed must hold at least two documents. Document 0 is copied as is, and document
			// 1 is the template reused for every table.
			var seedDocs = _VDraw.LoadDcf(seedFile).ToArray();
			// Create file here since we need options section.
			using (var zf = new ZipFile(path))
			{
				// Options section or views get lost.
				zf.AddEntry(Path.GetFileName(path), (n, s) =>
				{
					using (var w = new StreamWriter(s))
						w.Write(seedDocs[0].ToString());
					s.Close();
				});

				// Built once and used for every table to locate the entities node in the second
				// seed document.
				var nav = new FastXml.NodeNavigator(@"O@T=""vdEntities""");
				foreach (var dt in _DataTables)
				{
					// The same node is found on every pass, and its children are cleared below, so
					// each entry holds only the current table's rows.
					var entitiesSection = nav.Find(seedDocs[1].Root);
					if (entitiesSection == null)
						throw new SpatialVUException("Unable to find entities section in model section seed file");

					// Remove entities....
					if (entitiesSection.Children != null)
						entitiesSection.Children.Clear();

					// Create the extents section..
					_VDraw.CreateExtentsNode(entitiesSection, dt.Bounds());
					// Create the items count..
					_VDraw.CreateCountNode(entitiesSection, dt.Rows.Count);

					foreach (DataRow row in dt.Rows)
					{
						_VDraw.CreateGeometryNode(entitiesSection, row, layer, color);
					}
					// The XML is captured into a local on each pass because the write delegate
					// runs only at zf.Save(). Reading seedDocs[1] inside the delegate would give
					// every entry the last table's content.
					var entitiesXml = seedDocs[1].ToString();
					zf.AddEntry(Path.GetFileName(path) + dt.TableName, (n, s) =>
					{
						using (var w = new StreamWriter(s))
							w.Write(entitiesXml);
						s.Close();
					});
				}
				zf.Save();
			}
		}

		public void Dispose()
		{
			this.Close();
		}
	}
}
