/*
 * Loads the tables of a dcf file through VDraw, and writes tables back out as a zip whose entries
 * are built from a seed file's documents. For each table, Save replaces the entities section of
 * the seed's second document with extents, a row count and one geometry node per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace BrireLix.Spatial.SqlServer;
public class DcfFileAccessor : IDisposable {
	private VDraw _VDraw;
	private List<DataTable> _DataTables = new List<DataTable>();

	public DcfFileAccessor() { }

	public IList<DataTable> DataTables => _DataTables;

	public void Open(string path) {
		// Earlier state is dropped first, so if loading throws, the accessor is left with no
		// tables.
		Close();
		this._VDraw = new VDraw();
		_DataTables.Clear();
		_DataTables.AddRange(this._VDraw.LoadDcfIntoDataTable(path));
	}

	public void Close() {
		this._VDraw = null;
		_DataTables.Clear();
	}

	public void Save(string path, SVUColor color, String layer, string seedFile = null) {
		// Save needs at least one table to write.
		if (_DataTables.Count == 0) throw new SpatialVUException("Cant save to dcf file if no datatables specified");
		this._VDraw = new VDraw();
		if (seedFile == null) {
			// With no seed file given, the file is taken from the folder holding this assembly.
			seedFile = Path.Combine(Path.GetDirectoryName(new Uri(this.GetType().Assembly.Location).LocalPath),
				"Seed.dcf");
		}

		var documents = _VDraw.LoadDcf(seedFile).ToArray();
		var path2 = new FastXml.NodeNavigator(@"O@T=""vdEntities""");

		using (var zip = new ZipFile(path)) {
			using (var buffer = new MemoryStream()) {
				documents[0].Save(buffer);
				documents[1].Save(buffer);
				documents[2].Save(buffer);
				documents[3].Save(buffer);
				zip.AddEntry(Path.GetFileName(path), buffer.ToArray());
			}

			foreach (var dataTable in _DataTables) {

				// The same seed document is reused for every table, so its entities children are
				// cleared before each table's nodes are added.
				var root = path2.Find(documents[1].Root);
				if (root == null)
					throw new SpatialVUException("Unable to find entities section in model section seed file");

				root.Children?.Clear();
				_VDraw.CreateExtentsNode(root, dataTable.Bounds());
				_VDraw.CreateCountNode(root, dataTable.Rows.Count);

				foreach (DataRow row in dataTable.Rows) {
					_VDraw.CreateGeometryNode(root, row, layer, color);
				}

				// Each table gets its own entry, named by the output file name followed by the
				// table name.
				using (var buffer = new MemoryStream()) {
					documents[0].Save(buffer);
					documents[1].Save(buffer);
					zip.AddEntry(Path.GetFileName(path) + dataTable.TableName, buffer.ToArray());
				}
			}

			zip.Save();
		}
	}

	public void Dispose() { Close(); }
}
