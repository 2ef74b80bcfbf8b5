using System;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Reflection;
using Microsoft.SqlServer.Server;
using BrireLix.Spatial.SqlServer.FastXml;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Class for writing and reading to Vulcan DCL Files
    /// </summary>
    /// <remarks>
    /// Rather like ADO.NET, there is a class you instantiate, Open a file, Read a record, and Close the file. That is
    /// to do a read pass over the file. The 'Read' function returns the record as a DataRow. The class may also be used
    /// to write to a DCL File. In this case you must set the the 'DataTable' property of the object, where the DataTable
    /// represents a valid schema and shape of the data you wish to store.
    /// </remarks>
    public class VdclFileAccessor : IDisposable
    {
        /// <summary>
        /// Read access holds the whole file in _DataTable; _Index is the position of the last row
        /// returned, and -1 before the first Read.
        /// </summary>
        VDraw _File;
        DataTable _DataTable;
        int _Index;
        DataRow _CurrentRow;

        /// <summary>
        /// Instantiate a VdclFileAccessor object
        /// </summary>
        public VdclFileAccessor()
        {
        }

        /// <summary>
        /// Gets or sets the data associated with the instance
        /// </summary>
        public DataTable DataTable
        {
            set { _DataTable = value; }
            get { return _DataTable; }
        }

        /// <summary>
        /// Record number of the current record
        /// </summary>
        public int RecordNumber { get { return _Index; } }

        /// <summary>
        /// Open the specified dcl or vdcl file for read access
        /// </summary>
        /// <param name="path">Path to the file</param>
        public void Open(string path)
        {
            // Clears any earlier state first, so reopening starts reading again from the first
            // row.
            Close();
            _File = new VDraw();
            _DataTable = _File.LoadVdclIntoDataTable(path);
            _CurrentRow = null;
            _Index = -1;
        }

        /// <summary>
        /// Close the current file
        /// </summary>
        public void Close()
        {
            // Nulls the table, so Read throws if it is called after Close or before Open.
            _File = null;
            _DataTable = null;
            _CurrentRow = null;
        }

        /// <summary>
        /// Read the next record from the file, or return null.
        /// </summary>
        /// <returns>The data read into a DataRow</returns>
        public DataRow Read()
        {
            _Index++;
            // Once past the last row this keeps returning null, while _Index goes on increasing.
            if (_Index >= 0 && _Index < _DataTable.Rows.Count)
                _CurrentRow = _DataTable.Rows[_Index];
            else
                _CurrentRow = null;
            return _CurrentRow;
        }

        /// <summary>
        /// Gets the current row
        /// </summary>
        public DataRow CurrentRow
        {
            get { return _CurrentRow; }
        }

        /// <summary>
        /// Builds the output from a seed drawing, replacing its entities and layers, and writes the
        /// result as gzip-compressed UTF-8 XML.
        /// </summary>
        public void Save(String path, SVUColor color, String layer, String seedFile = null)
        {
            if (_DataTable == null)
                throw new SpatialVUException("Cant save to Vdcl file if no datatable specified");
            // Build the output xml
            FastXml.Document targetDoc = new FastXml.Document();
            _File = new VDraw();
            // With no seed given, uses Seed.vdcl from the folder that holds this assembly.
            if (seedFile == null)
                seedFile = Path.Combine(Path.GetDirectoryName((new Uri(GetType().Assembly.Location)).LocalPath), "Seed.vdcl");
            // First load the seed xml
            targetDoc.Load(_File.GetVdclStream(seedFile));

            // Locate the model section
            var modelFinder = new NodeNavigator("O@F=\"Model\"");
            var modelNode = modelFinder.Find(targetDoc.Root);
            if (modelNode == null)
                throw new SpatialVUException("Unable to find model section in seed file: " + seedFile);
            // Locate the entities section
            var entitiesFinder = new NodeNavigator("O@F=\"Entities\"@T=\"vdEntities\"");
            var entitiesNode = entitiesFinder.Find(modelNode);
            if (entitiesNode == null)
                throw new SpatialVUException("Unable to find entities section in model section of seed file: " + seedFile);
            // Removes the seed's existing entities so that only the rows of this table are
            // written.
            entitiesNode.Children?.Clear();
            // Locate the layers section
            var layersFinder = new NodeNavigator("O@F=\"Layers\"@T=\"vdLayers\"");
            var layersNode = layersFinder.Find(targetDoc.Root);
            if (layersNode != null)
            {
                // Replaces every seed layer with a single layer whose handle is 1; the active
                // layer and each geometry below refer to that same handle.
                layersNode.Children.Clear();
                _File.CreateCountNode(layersNode, 1);
                FastXml.Node aLayerNode = new FastXml.Node(layersNode, "O", null);
                aLayerNode.AddAttribute("F", "_Item", null).AddAttribute("T", "vdLayer", null);
                FastXml.Node aProperty = new FastXml.Node(aLayerNode, "P", null);
                aProperty.AddAttribute("F", "Handle", null).AddAttribute("T", "vdHandle", null).AddAttribute("V", "1", null);
                aProperty = new Node(aLayerNode, "P", null);
                aProperty.AddAttribute("F", "HandleGuid", null).AddAttribute("V", System.Guid.NewGuid().ToString(), null);

                FastXml.Node xPropNode = new FastXml.Node(aLayerNode, "O", null);
                xPropNode.AddAttribute("F", "XProperties", null).AddAttribute("T", "vdXProperties", null);
                _File.CreateCountNode(xPropNode, 0);

                aProperty = new FastXml.Node(aLayerNode, "P", null);
                aProperty.AddAttribute("F", "Name", null).AddAttribute("V", layer, null);
            }
            var activelayerFinder = new NodeNavigator("H@F=\"ActiveLayer\"");
            var activeLayerNode = activelayerFinder.Find(targetDoc.Root);
            if (activeLayerNode != null)
                activeLayerNode.LookupAttribute("V").Value = "1";

            // Extents and count nodes are written before the geometry nodes, one geometry per row.
            _File.CreateExtentsNode(entitiesNode, _DataTable.Bounds());
            _File.CreateCountNode(entitiesNode, _DataTable.Rows.Count);
            foreach (DataRow dr in _DataTable.Rows)
                _File.CreateGeometryNode(entitiesNode, dr, "1", color);

            // File.Create overwrites any existing file at the path.
            using (var output = File.Create(path))
            {
                var dc = new System.IO.Compression.GZipStream(output, System.IO.Compression.CompressionMode.Compress);
                // The writer is closed before the gzip stream so that all XML is flushed into it
                // before compression finishes.
                var writer = new System.Xml.XmlTextWriter(dc, System.Text.Encoding.UTF8);
                targetDoc.Write(writer);
                writer.Close();
                dc.Close();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Close the current file.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
