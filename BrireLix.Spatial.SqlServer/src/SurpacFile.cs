/*
 * Reads and writes Surpac string files and the paired point and triangle files of a DTM, one
 * feature at a time. To export, call Create, then for each feature set Geometry and fill
 * Descriptions before calling Write, and finish with Close or Dispose, which appends the END
 * lines. To import, call Open, then call Read until it returns false, taking Geometry,
 * Descriptions, ObjectNumber and RecordNumber after each true result. Each string line holds a
 * string number, Y, X, Z and optional description fields, and a line numbered zero closes each
 * string. In DTM mode the points sit in a .str file and the .dtm file lists triangles by point
 * number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;


namespace BrireLix.Spatial.SqlServer
{
    public class SurpacFile : IDisposable
    {
        /// <summary>
        /// Description fields of the current feature. Write appends them after the first vertex of
        /// each string, or after every DTM point. Read refills them from the first vertex of a
        /// feature, or in DTM mode replaces the list with the merged point fields.
        /// </summary>
        IList<string> descriptions = new List<string>();
        /// <summary>
        /// iObjectNo and itriso hold the last OBJECT and TRISOLATION numbers parsed from a DTM
        /// file. For string files, Read sets iObjectNo to the string number of the feature it
        /// returns.
        /// </summary>
        int iObjectNo, itriso;

        public int ObjectNumber
        {
            get { return iObjectNo; }
            set { iObjectNo = value; }
        }
        public int TrisolationNumber
        {
            get { return itriso; }
            set { itriso = value; }
        }

        /// <summary>
        /// There is no setter. In DTM mode Read swaps in a new list for each surface, so a
        /// reference taken before a Read no longer tracks this property.
        /// </summary>
        public IList<string> Descriptions
        {
            get { return descriptions; }
        }

        /// <summary>
        /// Goes up once per Write call, and once per feature that Read returns in Strings,
        /// MultiStrings and DTM modes. Create resets it to 0; Open does not.
        /// </summary>
        public int RecordNumber
        {
            get { return recordNo; }
        }

        /// <summary>
        /// The feature that the next Write call exports, or the one the last successful Read call
        /// produced.
        /// </summary>
        Geometry geometry;

        int recordNo;

        /// <summary>
        /// This mode holds until Create or Open sets it. It decides both the line layout that is
        /// written and how Read groups lines into features.
        /// </summary>
        DataTypeEnum datatype = DataTypeEnum.MultiStrings;

        /// <summary>
        /// Parser over inFile while reading. Close sets it to null, and Read treats null as nothing
        /// being open.
        /// </summary>
        StreamParser streamParser;
        StreamReader inFile;
        /// <summary>
        /// outFile receives the point and string lines. trisoFile is created only for DTM export
        /// and receives the triangle listing.
        /// </summary>
        StreamWriter outFile, trisoFile;
        /// <summary>
        /// Next point number in the DTM .str output. It starts at 1 and keeps rising across
        /// features, so the triangle references stay distinct within the file.
        /// </summary>
        int pointNo;
        /// <summary>
        /// Every line of the DTM points file after its header, in file order, zero lines included.
        /// Triangle point numbers index straight into this list.
        /// </summary>
        List<StringRecord> vertices;
        /// <summary>
        /// Extent of the points of that file whose string number is not zero. Each new surface is
        /// given this extent.
        /// </summary>
        BoundingBox bounds;
        /// <summary>
        /// String number of the last coordinate line read. In MultiStrings mode, a change in this
        /// number marks the start of the next feature.
        /// </summary>
        int iChainNo;
        /// <summary>
        /// String number just parsed from the current line.
        /// </summary>
        int currentChainNo;
        /// <summary>
        /// Set when the string number of a line was already consumed to detect a feature change, so
        /// the next Read processes that line without parsing the number again.
        /// </summary>
        bool fUnreadChainNo;
        /// <summary>
        /// Surface being built from facet lines until an END, OBJECT or TRISOLATION line closes it.
        /// </summary>
        TinZ triTmp;
        /// <summary>
        /// Description fields merged from the points used by the facets of triTmp. They are handed
        /// over to descriptions when the surface is returned.
        /// </summary>
        IList<string> extraVals;
        /// <summary>
        /// This flag, and fTrisoUnread for TRISOLATION, is set when the keyword was consumed while
        /// the previous surface was returned. The next Read then parses the keyword's number
        /// without seeing the keyword again.
        /// </summary>
        bool fObjectUnread;
        bool fTrisoUnread;
        /// <summary>
        /// geomLineZ is the string receiving vertices. In MultiStrings mode geomPolyZ collects the
        /// strings of the feature, with geomLineZ as its last member until an END line removes it.
        /// </summary>
        MultiLineStringZ geomPolyZ = new MultiLineStringZ();
        LineStringZ geomLineZ = new LineStringZ();



        #region File Write Methods

        /// <summary>
        /// Create a new file for export
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dataType"></param>
        public void Create(string path, DataTypeEnum dataType)
        {
            // DTM export writes two files beside path: a .str file for points and a .dtm file for
            // triangles. The .dtm header names the .str file and is followed by the END header
            // line and a single OBJECT 1, under which every later TRISOLATION falls.
            if (dataType == DataTypeEnum.DTM)
            {
                datatype = dataType;
                // Point numbers start at 1 to match the 1-based vertex references that Write puts
                // in facet lines.
                pointNo = 1;

                outFile = File.CreateText(Path.ChangeExtension(path, "str"));
                trisoFile = File.CreateText(Path.ChangeExtension(path, "dtm"));

                trisoFile.Write(Path.GetFileName(Path.ChangeExtension(path, "str")));
                trisoFile.Write(",");
                trisoFile.Write(DateTime.Now.ToString());
                trisoFile.Write(",");
                trisoFile.WriteLine("Exported by SpatialVU/XL");

                trisoFile.WriteLine("0, 0.000, 0.000, 0.000, END");
                trisoFile.WriteLine("OBJECT, 1,");


                outFile.Write(Path.GetFileName(path));
                outFile.Write(",");
                outFile.Write(DateTime.Now.ToString());
                outFile.Write(",");
                outFile.WriteLine("Exported by SpatialVU");

                // On import this zero line becomes index 0 of the points list, which makes point
                // number k land on list index k.
                outFile.WriteLine("0, 0.000, 0.000, 0.000, 0.000, 0.000, 0.000");
            }
            else
            {
                // Other modes write to path unchanged. The first header field is Title, so set
                // Title before calling Create.
                outFile = File.CreateText(path);
                datatype = dataType;

                outFile.Write(title);
                outFile.Write(",");
                outFile.Write(DateTime.Now.ToString());
                outFile.WriteLine(", Exported by SpatialVU/XL");

                outFile.WriteLine("0, 0.000, 0.000, 0.000, 0.000, 0.000, 0.000");
            }

            // RecordNumber restarts at 0 for each new export. The DTM trisolation numbers come
            // from it.
            recordNo = 0;

        }


        public DataTypeEnum DataType
        {
            get { return datatype; }
        }

        string title = "";

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Writes a shape
        /// </summary>

        private void WriteShape(Geometry shape, GeometryCollection l)
        {
            // Flattens shape into l recursively. Collections are walked member by member, and
            // polygons contribute their exterior ring followed by each interior ring. Text is
            // turned into polygons first, and anything else is added as it is. Example: a
            // multipolygon holding one polygon with one hole yields two rings, which are written
            // as two strings.
            GeometryCollection collection = shape as GeometryCollection;
            if (collection != null)
            {
                foreach (Geometry geometry in collection)
                {
                    WriteShape(geometry, l);
                }
            }
            else
            {
                Polygon polygon = shape as Polygon;
                if (polygon != null)
                {
                    l.Add(polygon.ExteriorRing());
                    foreach (LineString Line in polygon.InteriorRings)
                    {
                        l.Add(Line);
                    }
                }
                else
                {
                    PolygonZ polygonz = shape as PolygonZ;
                    if (polygonz != null)
                    {
                        l.Add(polygonz.ExteriorRing());
                        foreach (LineStringZ Line in polygonz.InteriorRings)
                        {
                            l.Add(Line);
                        }
                    }
                    else
                    {
                        GraphicText grapht = shape as GraphicText;
                        if (grapht != null)
                        {
                            WriteShape(grapht.ToMultiPolygon(), l);
                        }
                        else
                        {
                            GraphicTextZ graphtz = shape as GraphicTextZ;
                            if (graphtz != null)
                            {
                                WriteShape(graphtz.ToMultiPolygon(), l);
                            }
                            else
                            {
                                l.Add(shape);
                            }
                        }
                    }
                }
            }
        }

        public Geometry Geometry
        {
            get { return geometry; }
            set { geometry = value; }
        }

        /// <summary>
        /// Write the current feature
        /// </summary>
        public void Write()
        {
            // Each call writes the current Geometry and Descriptions as one feature, then advances
            // RecordNumber. The fields are not cleared, so the caller replaces them before the
            // next call.
            switch (datatype)
            {
                case DataTypeEnum.Points:
                case DataTypeEnum.Strings:
                case DataTypeEnum.MultiStrings:
                    {

                        GeometryCollection l = new GeometryCollection();
                        WriteShape(geometry, l);
                        // String number n starts at 1 for each feature and goes up for each part,
                        // each part closed by a zero line. In MultiStrings mode all parts of a
                        // feature share the number record number + 1, so each feature has its own.
                        int n = datatype == DataTypeEnum.MultiStrings ? recordNo + 1 : 1;
                        foreach (Geometry part in l)
                        {

                            // Parts with 3D vertices write their Z, while 2D parts write a fixed
                            // zero Z. Y is written before X, the same order in which Read parses
                            // them.
                            if (part is IVertexEnumerable partZ)
                            {

                                int j = 0;
                                foreach (var point in partZ.Vertices)
                                {
                                    outFile.Write(n.ToString());
                                    outFile.Write(", ");
                                    outFile.Write(point.Y.ToString(CultureInfo.InvariantCulture));
                                    outFile.Write(", ");
                                    outFile.Write(point.X.ToString(CultureInfo.InvariantCulture));
                                    outFile.Write(", ");
                                    outFile.Write(point.Z.ToString(CultureInfo.InvariantCulture));
                                    if (j == 0)
                                    {
                                        foreach (string desc in descriptions)
                                        {
                                            outFile.Write(", ");
                                            outFile.Write(desc);
                                        }
                                    }
                                    outFile.WriteLine();
                                    j++;
                                }
                            }
                            else if (part is IVertexEnumerable2D part2D)
                            {
                                int k = 0;
                                foreach (var point in part2D.Vertices2D)
                                {
                                    outFile.Write(n.ToString());
                                    outFile.Write(", ");
                                    outFile.Write(point.Y.ToString(CultureInfo.InvariantCulture));
                                    outFile.Write(", ");
                                    outFile.Write(point.X.ToString(CultureInfo.InvariantCulture));
                                    outFile.Write(", 0.00");// no Z coordinate available
                                    if (k == 0)
                                    {
                                        foreach (string desc in descriptions)
                                        {
                                            outFile.Write(", ");
                                            outFile.Write(desc);
                                        }
                                    }
                                    outFile.WriteLine();
                                    k++;
                                }
                            }
                            // This zero line is written for every part, even one that offers
                            // neither vertex interface, in which case an empty string marker is
                            // left.
                            outFile.WriteLine("0, 0.0, 0.0, 0.0");//Mark the end of this string
                            if (datatype != DataTypeEnum.MultiStrings) n++;
                        }


                        break;
                    }

                case DataTypeEnum.DTM:
                    {
                        // DTM export accepts only TinZ geometries. Anything else stops the
                        // export with an exception.
                        if (!(geometry is TinZ tinz))
                        {
                            throw new SpatialVUException("Surpac DTM export encountered a geometry that was not a Triangulated surface");
                        }

                        // Write out the vertices...

                        int p = pointNo;

                        // Each vertex becomes a .str line with string number 1 followed by all
                        // descriptions. Example: after a first surface of 10 vertices pointNo is
                        // 11, so the first vertex of the next surface is point 11.
                        foreach (TinZ.Vertex vertex in tinz.Vertices)
                        {
                            outFile.Write("1");
                            outFile.Write(", ");
                            outFile.Write(vertex.Position.Y.ToString(CultureInfo.InvariantCulture));
                            outFile.Write(", ");
                            outFile.Write(vertex.Position.X.ToString(CultureInfo.InvariantCulture));
                            outFile.Write(", ");
                            outFile.Write(vertex.Position.Z.ToString(CultureInfo.InvariantCulture));
                            foreach (string strdesc in descriptions)
                            {
                                outFile.Write(", ");
                                outFile.Write(strdesc);
                            }
                            outFile.WriteLine();
                            pointNo++;
                        }

                        // The trisolation number is RecordNumber before this call, so the first
                        // surface written is TRISOLATION 0.
                        trisoFile.Write("TRISOLATION, ");
                        trisoFile.WriteLine(recordNo.ToString() + ", ");

                        // Now write out the facets...

                        int i = 1;
                        // Facets are numbered from 1 within each trisolation. Vertex references
                        // are the zero-based list position plus p, the point number given above to
                        // the first vertex of this surface, so they address points across the
                        // whole .str file.
                        foreach (TinZ.Facet facet in tinz.Facets)
                        {
                            trisoFile.Write(i.ToString());
                            trisoFile.Write(", ");
                            // Write out the indices to the vertices...
                            int index = tinz.Vertices.IndexOf(facet.Vertex1) + p; trisoFile.Write(index.ToString()); //Indices begin at 1
                            trisoFile.Write(", ");
                            index = tinz.Vertices.IndexOf(facet.Vertex2) + p; trisoFile.Write(index.ToString());
                            trisoFile.Write(", ");
                            index = tinz.Vertices.IndexOf(facet.Vertex3) + p; trisoFile.Write(index.ToString());
                            trisoFile.Write(", ");
                            // Now write out the triangle index to the other side of each edge...
                            index = fiFindEdgeIdx(tinz, facet.Edge1); trisoFile.Write(index.ToString());
                            trisoFile.Write(", ");
                            index = fiFindEdgeIdx(tinz, facet.Edge2); trisoFile.Write(index.ToString());
                            trisoFile.Write(", ");
                            index = fiFindEdgeIdx(tinz, facet.Edge3); trisoFile.Write(index.ToString());
                            trisoFile.WriteLine();
                            i++;
                        }

                        break;
                    }
            }

            // Advanced for every mode, so the next DTM surface gets the next trisolation number.
            recordNo++;
        }


        #endregion

        /// <summary>
        /// Returns the facet index value (which begins at 1 for us) that is on the other side of the specified edge,
        /// relative to its 'parent' facet. If the specified edge does not have any neighbours then it returns 0.
        /// </summary>
        private static int fiFindEdgeIdx(TinZ oTINS, TinZ.Edge oTINSEdge)
        {
            // Neighbour numbers are local to the same surface, unlike the vertex numbers, which
            // are offset by the running point counter.
            if (oTINSEdge.Other != null)
            {
                return oTINS.Facets.IndexOf(oTINSEdge.Other.Facet) + 1;
                // have to add 1 : TINS uses zero-based indexing, DTM format uses 1-based indic
            }
            else
            {
                return 0;
            }
        }


        public void Close()
        {
            // Each stream is closed once and its field set to null, so a second call, such as
            // Dispose after Close, writes nothing more.
            if (inFile != null)
            {
                streamParser = null;
                inFile.Close();
                inFile = null;
            }

            if (outFile != null)
            {
                // Read in MultiStrings mode takes the fourth field of this line as the signal to
                // return the last feature.
                outFile.WriteLine("0, 0.0, 0.0, 0.0, END");//Mark the end of this string
                outFile.Close();
                outFile = null;
            }

            if (trisoFile != null)
            {
                trisoFile.WriteLine("END");
                trisoFile.Close();
                trisoFile = null;
            }
        }


        private void Merge(IList<string> strings)
        {
            // Merge all extra values into the pending extra values ...
            for (int i = 0; i < strings.Count; i++)
            {
                // The first non-blank value at each position wins. Example: extraVals ["", "B"]
                // merged with ["A", "C", "D"] gives ["A", "B", "D"].
                if (i < extraVals.Count)
                {
                    if (extraVals[i].Trim() == "") extraVals[i] = strings[i];
                }
                else
                {
                    extraVals.Add(strings[i]);
                }
            }
        }

        private StringRecord GetVertex(int index)
        {
            // index comes straight from a facet line, so a number beyond the list makes the list
            // indexer throw. A record's vertex is created in triTmp on first use and then cached,
            // so facets sharing a point share one vertex.
            StringRecord record = vertices[index];
            if (record.Vertex == null)
            {
                record.Vertex = triTmp.Vertices.AddNoCheck(vertices[index].Location);
            }
            return record;
        }

        private void ResetVertices()
        {
            // Clearing the cached links makes the next surface create its own vertices instead of
            // reusing those added to the previous surface.
            for (int i = 0; i < vertices.Count; i++)
            {
                vertices[i].Vertex = null;
            }
        }

        TinZ TryAddNewVertex()
        {
            // Starts an empty surface for the next set of facets, once the cache is reset, with
            // its vertex bounds preset to the extent of the whole points file.
            ResetVertices();
            TinZ res = new TinZ();
            res.Vertices.Bounds = bounds;
            return res;
        }

        /// <summary>
        /// Opens a file
        /// </summary>
        public void Open(string path, DataTypeEnum dataType)
        {
            // For DTM, path names the triangle file. Its points are loaded first from the file
            // with the same name and a .str extension.
            datatype = dataType;

            if (datatype == DataTypeEnum.DTM)
            {
                vertices = Read(Path.ChangeExtension(path, ".str"));
                extraVals = new List<string>();
                // BOUNDING BOX CREATE...
                bounds.Empty = true;
                // Zero lines were stored with NaN coordinates, so the X test keeps them out of the
                // extent.
                foreach (StringRecord vertex in vertices)
                {
                    if (!double.IsNaN(vertex.Location.X))
                    {
                        bounds.UnionWithSPoint3D(vertex.Location);
                    }
                }
            }
            // END BOUNDING BOX

            inFile = File.OpenText(path);
            // The parser reads the opened file; its first line is taken as Title.
            streamParser = new StreamParser(inFile, 512000);
            //Pass the file identifier line
            title = streamParser.PassLine();

            if (title == null)
            {
                throw new SpatialVUException("Invalid SURPAC file"); ;
            }

            if (datatype == DataTypeEnum.DTM)
            {
                // Skips header lines up to and including the first line ending in END, which is
                // the zero header line that Create writes. Reaching the end of the stream first is
                // an error.
                do
                {
                    if (streamParser.End)
                    {
                        throw new SpatialVUException("Prematire end of DTM file");
                    }
                } while (!streamParser.PassLine().EndsWith("END", StringComparison.CurrentCultureIgnoreCase));
                // Counters and the surface being built start fresh for each opened DTM.
                iObjectNo = 0;
                itriso = 0;
                triTmp = TryAddNewVertex();
                iFacetNum = 0;
            }
            else
            {
                // Skips the zero line after the header, then starts a multi-line holding one empty
                // string to receive the first vertices.
                streamParser.SkipLine();
                //Create the multiline 
                geomPolyZ = new MultiLineStringZ();
                geomLineZ = new LineStringZ();
                geomPolyZ.Add(geomLineZ);
            }
        }

        /// <summary>
        /// Reads all the data in the given string file
        /// </summary>
        static List<StringRecord> Read(string path)
        {
            // Loads the whole points file into memory. Each line after the header becomes one
            // record, zero-numbered lines included with NaN coordinates, so record positions match
            // line positions.
            using (StreamReader reader = File.OpenText(path))
            {
                StreamParser loStrStream = new StreamParser(reader, 512000);
                StringRecord loStr; string lcText;
                List<StringRecord> loRes = new List<StringRecord>();

                if (loStrStream.PassLine() == null)
                {
                    throw new SpatialVUException("Invalid SURPAC string file");
                }

                int liStrNum = 0;

                while (!loStrStream.End)
                {

                    if (!loStrStream.PassInt(ref liStrNum))
                    {
                        throw new SpatialVUException("Unexpected data in String file");
                    }

                    double lnX = 0, lnY = 0, lnZ = 0;
                    // Every line must give the number, Y, X and Z in that order; any malformed
                    // field throws.
                    if (!loStrStream.Pass(",", false))
                    {
                        throw new SpatialVUException("Expected a , after string number");
                    }
                    if (!loStrStream.PassDouble(ref lnY))
                    {
                        throw new SpatialVUException("Expected Y coordinate after ,");
                    }
                    if (!loStrStream.Pass(",", false))
                    {
                        throw new SpatialVUException("Expected a , after Y coordinate");
                    }
                    if (!loStrStream.PassDouble(ref lnX))
                    {
                        throw new SpatialVUException("Expected X coordinate after ,");
                    }
                    if (!loStrStream.Pass(",", false))
                    {
                        throw new SpatialVUException("Expected a , after X coordinate");
                    }
                    if (!loStrStream.PassDouble(ref lnZ))
                    {
                        throw new SpatialVUException("Expected Z coordinate after ,");
                    }

                    if (liStrNum != 0)
                    {
                        loStr = new StringRecord(new SPoint3D(lnX, lnY, lnZ));
                    }
                    else
                    {
                        loStr = new StringRecord(new SPoint3D(Double.NaN, Double.NaN, Double.NaN));
                    }

                    // The remaining comma fields are kept as the point's fields, and a null result
                    // from PassDelimeted is stored as an empty string.
                    while (loStrStream.Pass(",", false))
                    {
                        lcText = loStrStream.PassDelimeted(',');

                        if (lcText == null) { lcText = ""; }

                        loStr.extraQualia.Add(lcText);
                    }

                    loRes.Add(loStr);

                    loStrStream.SkipLine();
                }

                return loRes;
            }
        }

        /// <summary>
        /// Reads the next geometry from the file

        /// If the file is a points file, reading continues until the first non-zero point number is encountered
        /// If the file is a multi-string file, reading continues until the end of the current chain is reached and a new chain is encountered
        /// 
        /// </summary>
        public bool Read()
        {
            if (streamParser == null)
            {
                throw new SpatialVUException("No Surpac file is open for reading");
            }

            if (streamParser.End) { return false; }

            if (datatype != DataTypeEnum.DTM)
            {
                // The loop also runs once more at the end of the stream when a chain number left
                // pending by the previous call still needs its line processed.
                while (!streamParser.End || fUnreadChainNo)
                {
                    //Read in the chain number

                    if (fUnreadChainNo)
                    {
                        fUnreadChainNo = false;
                    }
                    else
                    {
                        if (!streamParser.PassInt(ref currentChainNo))
                        {
                            throw new SpatialVUException("Unexpected data in String file");
                        }
                    }

                    // A zero line closes a string. What follows depends on the mode.
                    if (currentChainNo == 0)
                    {
                        // In Strings mode each string is its own feature. The filled line is
                        // returned as a copy, ObjectNumber gets its string number, and the line is
                        // cleared for the next string.
                        if (this.datatype == DataTypeEnum.Strings) {
                            if (this.geomLineZ.VertexCount > 0) {
                                recordNo++;
                                geometry = this.geomLineZ.Clone();
                                iObjectNo = iChainNo;
                                this.geomLineZ.Clear();
                                this.streamParser.SkipLine();
                                return true;
                            }
                        } else if (this.datatype == DataTypeEnum.MultiStrings && this.geomLineZ.VertexCount > 0) {
                            // In MultiStrings mode a zero line only starts a new empty part within
                            // the same feature.
                            this.geomLineZ = new LineStringZ();
                            this.geomPolyZ.Add(this.geomLineZ);
                        } //Just skip this line and create a new one
                        // Up to four comma fields are read. Only the fourth is kept, to spot END
                        // in a line such as 0, 0.0, 0.0, 0.0, END.
                        string v0 = this.streamParser.Pass(",", false) ? this.streamParser.PassDelimeted(',') : null;//Read the '0, 0.0,'
                        string v1 = this.streamParser.Pass(",", false) ? this.streamParser.PassDelimeted(',') : null;//Read the '0, 0.0,'
                        string v2 = this.streamParser.Pass(",", false) ? this.streamParser.PassDelimeted(',') : null;//Read the '0, 0.0,'
                        string str = this.streamParser.Pass(",", false) ? this.streamParser.PassDelimeted(',') : null;
                        if ((str != null)) {
                            str = str.Trim();
                        }
                        // On END, what is left in the multi-line is returned as the last geometry,
                        // without the empty line just started for the zero line.
                        if ((str == "END") && (this.datatype == DataTypeEnum.MultiStrings) && (this.geomPolyZ.NumGeometries() > 0)) {
                            this.geomPolyZ.Remove(this.geomLineZ);
                            this.streamParser.PassLine();
                            this.recordNo++;
                            this.geometry = this.geomPolyZ.Clone();
                            this.iObjectNo = this.iChainNo;
                            return true;
                        }
                        // Every other zero line is just skipped, including every zero line in
                        // Points mode.
                        this.streamParser.PassLine();
                        continue;
                    }
                    // A new non-zero string number ends a MultiStrings feature. Example: for lines
                    // numbered 5, 0, 7, feature 5 is returned when the line numbered 7 is reached,
                    // after its trailing empty part is dropped. fUnreadChainNo then makes the next
                    // call go on with that line's coordinates.
                    if (((currentChainNo != iChainNo) && (iChainNo != 0)) && this.datatype == DataTypeEnum.MultiStrings) {
                        if (this.geomLineZ.VertexCount == 0) {
                            this.geomPolyZ.Remove(this.geomLineZ);
                        }
                        if (this.geomPolyZ.NumGeometries() > 0) {
                            this.recordNo++;
                            this.geometry = this.geomPolyZ.Clone();
                            this.iObjectNo = this.iChainNo;
                            this.iChainNo = currentChainNo;
                            this.fUnreadChainNo = true;
                            this.geomPolyZ.Clear();
                            this.geomLineZ = new LineStringZ();
                            this.geomPolyZ.Add(this.geomLineZ);
                            return true;
                        }
                    }
                    //Read in the coordinates
                    double x = 0;
                    double y = 0;
                    double z = 0;

                    {
                        if (!this.streamParser.Pass(",", false)) {
                            throw new SpatialVUException("Expected a , after string number");
                        } else if (!this.streamParser.PassDouble(ref y)) {
                            throw new SpatialVUException("Expected Y coordinate after ,");
                        } else if (!this.streamParser.Pass(",", false)) {
                            throw new SpatialVUException("Expected a , after Y coordinate");
                        } else if (!this.streamParser.PassDouble(ref x)) {
                            throw new SpatialVUException("Expected X coordinate after ,");
                        } else if (!this.streamParser.Pass(",", false)) {
                            throw new SpatialVUException("Expected a , after X coordinate");
                        } else if (!this.streamParser.PassDouble(ref z)) {
                            throw new SpatialVUException("Expected Z coordinate after ,");
                        } else if (((this.geomPolyZ.NumGeometries() == 1) && (this.geomLineZ.VertexCount == 0)) || (this.datatype == DataTypeEnum.Points)) {
                            this.descriptions.Clear();
                            while (this.streamParser.Pass(",", false)) {
                                this.descriptions.Add(this.streamParser.PassDelimeted(','));
                            }
                        }
                        this.streamParser.SkipLine();
                        // iChainNo changes only on coordinate lines, so zero lines keep the number
                        // of the string they close.
                        this.iChainNo = currentChainNo;
                        if (this.datatype == DataTypeEnum.Points) {
                            // Points mode returns every coordinate line as its own point, whatever
                            // its string number.
                            this.geometry = new PointZ(new SPoint3D(x, y, z));
                            return true;
                        }
                        this.geomLineZ.Add(new SPoint3D(x, y, z));
                    }
                }
                return false;
            }
            else
            {
                // Facet lines accumulate into triTmp. A surface is returned when an END, OBJECT or
                // TRISOLATION line follows facets, and each returned surface is replaced by a
                // fresh one.
                while (!streamParser.End)
                {
                    // END closes the last surface. With no facets pending, the read ends with
                    // false.
                    if (!fObjectUnread && streamParser.Pass("END", false))
                    {
                        streamParser.SkipLine();
                        if (this.triTmp.Facets.Count > 0)
                        {
                            this.geometry = this.triTmp;
                            this.triTmp = TryAddNewVertex();
                            this.descriptions = this.extraVals;
                            this.extraVals = new List<string>();
                            this.recordNo++;
                            return true;
                        }
                        else
                        {
                            // there is no data in the current object
                            return false;
                        }
                    }
                    else if (fObjectUnread || streamParser.Pass("OBJECT", false))
                    {
                        // The keyword is already consumed at this point, so the flag makes the
                        // next call parse its number. fObjectUnread also stops that call from
                        // testing for END first.
                        if ((!fObjectUnread) && (this.triTmp.Facets.Count > 0))
                        {
                            fObjectUnread = true;
                            this.geometry = this.triTmp;
                            this.triTmp = TryAddNewVertex();
                            this.descriptions = this.extraVals;
                            this.extraVals = new List<string>();
                            this.recordNo++;
                            return true;
                            // indicate work has been done for this call to Read of this SURPAC item and clear a new TIN
                        }

                        fObjectUnread = false;

                        if (!streamParser.Pass(",", false))
                        {
                            throw new SpatialVUException("Expected , after OBJECT");
                        }
                        else if (!streamParser.PassInt(ref iObjectNo))
                        {
                            throw new SpatialVUException("Expected a number after OBJECT,");
                        }
                        else
                        {
                            streamParser.SkipLine();
                        }
                    }
                    else if (fTrisoUnread || streamParser.Pass("TRISOLATION", false))
                    {
                        // Each TRISOLATION that follows facets therefore yields a separate
                        // surface, one for each trisolation that Write emitted.
                        if (!fTrisoUnread && triTmp.Facets.Count > 0)
                        {
                            fTrisoUnread = true;
                            this.geometry = this.triTmp;
                            this.triTmp = TryAddNewVertex();
                            this.descriptions = this.extraVals;
                            this.extraVals = new List<string>();
                            this.recordNo++;
                            return true;
                            // indicate work has been done for this call to Read of this SURPAC item and clear a new TIN
                        }

                        fTrisoUnread = false;

                        if (!streamParser.Pass(",", false))
                        {
                            throw new SpatialVUException("Expected , after TRISOLATION");
                        }
                        else if (!streamParser.PassInt(ref itriso))
                        {
                            throw new SpatialVUException("Expected a number after TRISOLATION,");
                        }
                        else
                        {
                            streamParser.SkipLine();
                        }
                    }
                    else if (streamParser.PassInt(ref this.iFacetNum))
                    {
                        int t1idx = 0;
                        int t2idx = 0;
                        int t3idx = 0;
                        if (!streamParser.Pass(",", false))
                        {
                            throw new SpatialVUException("Expected a , after facet number");
                        }
                        else if (!streamParser.PassInt(ref t1idx))
                        {
                            throw new SpatialVUException("Expected vertex number coordinate after ,");
                        }
                        else if (!streamParser.Pass(",", false))
                        {
                            throw new SpatialVUException("Expected a , after vertex number");
                        }
                        else if (!streamParser.PassInt(ref t2idx))
                        {
                            throw new SpatialVUException("Expected vertex number after ,");
                        }
                        else if (!streamParser.Pass(",", false))
                        {
                            throw new SpatialVUException("Expected a , after vertex number");
                        }
                        else if (!streamParser.PassInt(ref t3idx))
                        {
                            throw new SpatialVUException("Expected vertex number after ,");
                        }
                        else
                        {
                            streamParser.SkipLine();
                        }

                        // Get the corresponding three points from the points data that we read in already from the str file

                        StringRecord t1 = this.GetVertex(t1idx);
                        StringRecord t2 = this.GetVertex(t2idx);
                        StringRecord t3 = this.GetVertex(t3idx);

                        // Stash the qualia away into the 'previous qualia' list...

                        this.Merge(t1.extraQualia); // these values saved for next read operation to place into 'descriptions'
                        this.Merge(t2.extraQualia);
                        this.Merge(t3.extraQualia);

                        this.triTmp.TryAddFacet(t1.Vertex, t2.Vertex, t3.Vertex);

                    }
                    else
                    {
                        // Any other line stops the read with an exception.
                        throw new SpatialVUException("Expected a facet number in DTM file");
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Facet number from the latest facet line read. Open resets it to 0.
        /// </summary>
        int iFacetNum = 0;
        /// <summary>
        /// Dispose only closes, so a using block ends an export with its END lines written.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// One line of the DTM points file: its location (NaN for zero lines), its trailing fields,
        /// and the vertex made from it in the current surface, if any.
        /// </summary>
        private sealed class StringRecord
        {
            private List<string> fqualia = new List<string>();
            private SPoint3D floc;
            private TinZ.Vertex flink;

            public StringRecord(SPoint3D loc)
            {
                this.floc = loc;
            }

            public List<string> extraQualia
            {
                get { return fqualia; }
            }

            public SPoint3D Location
            {
                get { return floc; }
            }

            public TinZ.Vertex Vertex
            {
                get { return flink; }
                set { flink = value; }
            }
        }



        /// <summary>
        /// Points gives one point per coordinate line, and Strings gives one line string per
        /// zero-terminated string. MultiStrings joins all strings sharing a string number into one
        /// multi-line, and DTM reads triangulated surfaces from a .dtm and .str pair.
        /// </summary>
        public enum DataTypeEnum
        {
            Points,
            Strings,
            MultiStrings,
            DTM
        }
    }





}
