/*
 * Converts between the Oracle Spatial SDO_GEOMETRY object type and the library's Geometry model.
 * The driver hooks move the five object attributes in and out by position. On read, the
 * element-info triplets are cut into GeoItem views over a shared double copy of the ordinates.
 * GetGeometry then walks those items with a recursive decoder that advances one shared index, so a
 * parent element consumes its child elements. SetGeometry goes the other way: it derives the gtype
 * code from the geometry kind and coordinate dimension and fills the SRID and point attributes.
 * Decoding relies on MapToCustomObject having run, because only it builds the item list.
 */
using System;
using BrireLix.Spatial;
using Oracle.ManagedDataAccess.Types;
using System.Text;
using System.Collections.Generic;

namespace BrireLix.Spatial.VU.OracleGeometryDecoder
{
    /// <summary>
    /// Bound to the MDSYS.SDO_GEOMETRY database type. The attribute positions 0 to 4 given by
    /// OracleObjectMapping on the properties below must match the order that MapFromCustomObject
    /// writes and MapToCustomObject reads.
    /// </summary>
    [Serializable]
    [OracleCustomTypeMappingAttribute("MDSYS.SDO_GEOMETRY")]
    public class OracleGeometry : OracleCustomTypeBase<OracleGeometry>
    {
        /// <summary>
        /// The dimensionality of geometric items.
        /// </summary>
        public enum Dimensions 
        {
            DIM2D = 2,
            DIM3D = 3,
            /// <summary>
            /// DIM3D and LRS_DIM3 share the value 3, so the two members compare equal and cannot be
            /// told apart once stored.
            /// </summary>
            LRS_DIM3 = 3,
            LRS_DIM4 = 4
        }

        /// <summary>
        /// Element types as they appear in the second slot of each element-info triplet. The
        /// four-digit values pair an exterior (1xxx) or interior (2xxx) role with a kind, so 1003
        /// and 2003 are outer and inner rings, and 1005 and 2005 are rings assembled from the
        /// subelements that follow them.
        /// </summary>
        public enum SDOETYPE: int
        {
            NONE = 0,

            POINT = 1,
            LINE = 2,
            POLYGON = 3,
            POLYGON_EXTERIOR = 1003,
            POLYGON_INTERIOR = 2003,
            COMPOUNDLINE = 4,
            POLYGON_EXTERIOR_CPLX = 1005,
            POLYGON_INTERIOR_CPLX = 2005,
            SOLID = 1007,
            SURFACE_EXTERIOR = 1006,
            SURFACE_INTERIOR = 2006
        }

        /// <summary>
        /// Geometry kinds taken from the last two digits of SDO_GType. Several names share a value
        /// (LINE and CURVE, POLYGON and SURFACE, MULTILINE and MULTICURVE), so a switch case
        /// written with one name also matches its alias.
        /// </summary>
        public enum SDOGType : int
        {
            UNKNOWN_GEOMETRY = 0,
            POINT = 1,
            LINE = 2,
            CURVE = 2,
            POLYGON = 3,
            SURFACE = 3,
            COLLECTION = 4,
            MULTIPOINT = 5,
            MULTILINE = 6,
            MULTICURVE = 6,
            MULTIPOLYGON = 7,
            SOLID = 8,
            MULTISOLID = 9,
        }

        /// <summary>
        /// Full four-digit gtype. GeometryType, Dimension and MeasureDimension each pick digits out
        /// of it; for example, 3302 gives kind 2, dimension 3 and measure digit 3.
        /// </summary>
        private decimal? _sdo_gtype;

        [OracleObjectMapping(0)]
        public decimal? SDO_GType
        {
            set
            {
                _sdo_gtype = value;
            }
            get
            {
                return _sdo_gtype;
            }
        }

        private decimal? _sdo_srid;

        [OracleObjectMapping(1)]
        public decimal? SDO_SRID
        {
            set
            {
                _sdo_srid = value;
            }
            get
            {
                return _sdo_srid;
            }
        }

        /// <summary>
        /// Same as SDO_SRID, but (more conveniently for most applications) this is
        /// expressed as an Int32, not a Decimal.
        /// </summary>
        public int sdo_sridAsInt
        {
            set
            {
                SDO_SRID = Convert.ToDecimal(value);
            }
            // Convert.ToInt32 receives the nullable boxed as an object, so a null SRID reads as 0
            // here, unlike GetSridAsInt, which returns -1.
            get
            {
                return Convert.ToInt32(SDO_SRID);
            }
        }

        /// <summary>
        /// Filled for point geometries. GetGeometry falls back to it when a point has no elements
        /// or ordinates.
        /// </summary>
        SDOPoint _sdopoint;

        [OracleObjectMapping(2)]
        public SDOPoint SDO_Point
        {
            set { _sdopoint = value; }
            get { return _sdopoint; }
        }

        /// <summary>
        /// Maps the MDSYS.SDO_ELEM_INFO_ARRAY collection type to decimal elements so the driver can
        /// fill ElemArray.
        /// </summary>
        [OracleCustomTypeMappingAttribute("MDSYS.SDO_ELEM_INFO_ARRAY")]
        public class ElemArrayFactory : OracleArrayTypeFactoryBase<decimal>
        {
        }

        /// <summary>
        /// The element-info array is held twice, as ints and as decimals, and each setter below
        /// rebuilds the other copy so both have the same length and values. Elements changed in
        /// place through a getter's array are not copied across to the twin.
        /// </summary>
        int[] elemIntArray;
        decimal[] elemArray;

        public int[] ElemIntArray
        {
            // Assigning null clears both copies; otherwise a fresh decimal array is built element
            // by element.
            set
            {
                elemIntArray = value;
                if (elemIntArray == null)
                    elemArray = null;
                else
                {
                    elemArray = new decimal[elemIntArray.Length];
                    for (int i = 0; i < elemIntArray.Length; ++i)
                        elemArray[i] = elemIntArray[i];
                }
            }
            get
            {
                return elemIntArray;
            }
        }

        [OracleObjectMapping(3)]
        public decimal[] ElemArray
        {
            // This is the driver-facing copy. The int cast truncates any fraction, so 1003.7
            // becomes 1003. elemIntArray is the copy MapToCustomObject reads triplets from.
            set
            {
                elemArray = value;
                if (elemArray == null)
                    elemIntArray = null;
                else
                {
                    elemIntArray = new int[elemArray.Length];
                    for (int i = 0; i < elemArray.Length; ++i)
                        elemIntArray[i] = (int)elemArray[i];
                }
            }
            get
            {
                return elemArray;
            }
        }

        /// <summary>
        /// Maps the MDSYS.SDO_ORDINATE_ARRAY collection type to decimal elements for
        /// OrdinatesArray.
        /// </summary>
        [OracleCustomTypeMapping("MDSYS.SDO_ORDINATE_ARRAY")]
        public class OrdinatesArrayFactory : OracleArrayTypeFactoryBase<decimal>
        {
        }

        /// <summary>
        /// Ordinates are kept as decimal for the driver and as double for building geometries, kept
        /// in step the same way as the element arrays.
        /// </summary>
        double[] ordinatesDoubleArray;
        decimal[] ordinatesArray;

        public double[] OrdinatesDoubleArray
        {
            // Casting double to decimal throws OverflowException for NaN, infinities or magnitudes
            // beyond decimal's range, so such values fail at assignment.
            set
            {
                ordinatesDoubleArray = value;
                if (ordinatesDoubleArray == null)
                    ordinatesArray = null;
                else
                {
                    ordinatesArray = new decimal[ordinatesDoubleArray.Length];
                    for (int i = 0; i < ordinatesDoubleArray.Length; ++i)
                        ordinatesArray[i] = (decimal)ordinatesDoubleArray[i];
                }
            }
            get
            {
                return ordinatesDoubleArray;
            }
        }


        [OracleObjectMapping(4)]
        public decimal[] OrdinatesArray
        {
            // Converting decimal to double can round values with more significant digits than a
            // double holds. GeoItem reads only the double copy.
            set
            {
                ordinatesArray = value;
                if (ordinatesArray == null)
                    ordinatesDoubleArray = null;
                else
                {
                    ordinatesDoubleArray = new double[ordinatesArray.Length];
                    for (int i = 0; i < ordinatesArray.Length; ++i)
                        ordinatesDoubleArray[i] = (double)ordinatesArray[i];
                }
            }
            get
            {
                return ordinatesArray;
            }
        }

        /// <summary>
        /// Writes the attributes in mapping order 0 to 4; each position must agree with the
        /// OracleObjectMapping index on the matching property.
        /// </summary>
        public override void MapFromCustomObject()
        {
            SetValue(0, SDO_GType);
            SetValue(1, SDO_SRID);
            SetValue(2, SDO_Point);
            SetValue(3, ElemArray);
            SetValue(4, OrdinatesArray);
        }

        /// <summary>
        /// Reads the five attributes and splits the element info into GeoItems. Assigning through
        /// the ElemArray and OrdinatesArray setters is what fills elemIntArray and
        /// ordinatesDoubleArray, which the loop below reads, so these assignments must come first.
        /// </summary>
        public override void MapToCustomObject()
        {
            SDO_GType = GetValue<decimal?>(0);
            SDO_SRID = GetValue<decimal?>(1);
            SDO_Point = GetValue<SDOPoint>(2);
            ElemArray = GetValue<decimal[]>(3);
            OrdinatesArray = GetValue<decimal[]>(4);

            // Create the GeoItems
            geoItems = new List<GeoItem>();
            if (ElemArray != null)
            {
                // Each triplet is (1-based ordinate offset, element type, interpretation). An
                // item's ordinate count is the next offset minus its own; the last item asks for
                // the whole ordinate length, and GeoItem trims that to what remains. Example:
                // elements (1,1003,1, 11,2003,1) with 20 ordinates give an item at index 0 with 10
                // ordinates and one at index 10 with min(20, 10) = 10. The Length - 2 bound drops
                // a trailing incomplete triplet, such as the seventh value of a seven-element
                // array.
                for (int i = 0; i < ElemArray.Length - 2; i += 3)
                {
                    geoItems.Add(new GeoItem(ordinatesDoubleArray,
                        (SDOETYPE)elemIntArray[i + 1],
                        elemIntArray[i + 2],
                        (int)(elemIntArray[i] - 1),
                        i + 3 < elemIntArray.Length ? (elemIntArray[i + 3] - elemIntArray[i]) : ordinatesArray.Length));
                }
            }
        }

        /// <summary>
        /// Renders the attributes as an SDO_GEOMETRY constructor expression, writing NULL for each
        /// absent part. Example: gtype 2002, no SRID, no point, elements (1,2,1) and ordinates
        /// (0,0,5,5) give
        /// SDO_GEOMETRY(2002,NULL,NULL,MDSYS.SDO_ELEM_INFO_ARRAY(1,2,1),MDSYS.SDO_ORDINATE_ARRAY(0,0,5,5)).
        /// Numbers go through string.Format with the current culture.
        /// </summary>
        public string AsText
        {
            get
            {
                var asText = new StringBuilder("SDO_GEOMETRY(");
                asText.Append(SDO_GType != null ? SDO_GType.ToString() : "NULL");
                asText.Append(',');
                asText.Append(SDO_SRID != null ? SDO_SRID.ToString() : "NULL");
                asText.Append(',');
                if (SDO_Point != null)
                {
                    asText.Append("MDSYS.SDO_POINT_TYPE(");
                    // A missing Z is written as the word NULL, so the point keeps its three-part
                    // form.
                    string sdoPointAsText = string.Format("{0},{1},{2}",
                                                          SDO_Point.X,
                                                          SDO_Point.Y,
                                                          SDO_Point.Z == null ? (object)"NULL" : SDO_Point.Z);
                    asText.Append(sdoPointAsText.Trim());
                    asText.Append(')');
                }
                else
                {
                    asText.Append("NULL");
                }
                asText.Append(',');
                // Reads the backing fields directly. The setters keep these fields in step with
                // the properties, so the output matches ElemArray and OrdinatesArray.
                if (elemArray != null)
                {
                    asText.Append("MDSYS.SDO_ELEM_INFO_ARRAY(");
                    for (int i = 0; i < elemArray.Length; i++)
                    {
                        var elem = string.Format("{0}", elemArray[i]);
                        asText.Append(elem);
                        if(i < elemArray.Length - 1)
                        {
                            asText.Append(',');
                        }
                    }
                    asText.Append(')');
                }
                else
                {
                    asText.Append("NULL");
                }
                asText.Append(',');
                if (ordinatesArray != null)
                {
                    asText.Append("MDSYS.SDO_ORDINATE_ARRAY(");
                    for (int i = 0; i < ordinatesArray.Length; ++i)
                    {
                        var ordinate = string.Format("{0}", ordinatesArray[i]);
                        asText.Append(ordinate);
                        if (i < ordinatesArray.Length - 1)
                        {
                            asText.Append(',');
                        }
                    }
                    asText.Append(')');
                }
                else
                {
                    asText.Append("NULL");
                }
                asText.Append(')');

                return asText.ToString();
            }
        }

        public override string ToString()
        {
            return AsText;
        }



        /// <summary>
        /// Example: 2003 % 100 = 3, POLYGON, and 3005 gives 5, MULTIPOINT. A null gtype yields
        /// UNKNOWN_GEOMETRY.
        /// </summary>
        public SDOGType GeometryType
        {
            get
            {
                if (!_sdo_gtype.HasValue)
                    return SDOGType.UNKNOWN_GEOMETRY;
                return (SDOGType)(int)(_sdo_gtype.Value % 100);
            }
        }

        /// <summary>
        /// The cast to int happens before the division, so this is integer division: 2003 / 1000 =
        /// 2 and 3302 / 1000 = 3. Most decoding below tests Dimension == 2 and treats every other
        /// value as 3D.
        /// </summary>
        public int Dimension
        {
            get
            {
                if (!_sdo_gtype.HasValue)
                    return 0;
                return (int)_sdo_gtype.Value / 1000;
            }
        }

        /// <summary>
        /// Reads the hundreds digit: for 3302, 3302 / 100 = 33 and 33 % 10 = 3; for 2003 it is 0.
        /// </summary>
        public int MeasureDimension
        {
            get
            {
                if (!_sdo_gtype.HasValue)
                    return 0;
                return (int)_sdo_gtype.Value / 100 % 10;
            }
        }

        /// <summary>
        /// Inverse of the three digit readers above. Example: POLYGON with dim 3 and lrs 0 gives 3
        /// + 3000 + 0 = 3003. dim and lrs each need to stay below 10, or they carry into the next
        /// digit.
        /// </summary>
        public void SetSDOGType(SDOGType gtype, int dim, int lrs)
        {
            _sdo_gtype = (decimal)gtype + dim * 1000 + lrs * 100;
        }

        /// <summary>
        /// Built only in MapToCustomObject, and read by GetGeometry; it stays null on an instance
        /// created in code until that method has run.
        /// </summary>
        private List<GeoItem> geoItems;

        /// <summary>
        /// -1 stands for no SRID. SetGeometry maps an SRID of -1 back to null, so the two methods
        /// agree on this convention.
        /// </summary>
        private int GetSridAsInt()
        {
            if (!SDO_SRID.HasValue) return -1;
            return (int)SDO_SRID.Value;
        }

        /// <summary>
        /// Recursive decoder that builds one geometry from the item at geomItemIdx. It advances the
        /// index past that item and past any child items it consumes, so callers can loop until the
        /// list is exhausted. Every branch advances the index by at least one, which keeps those
        /// loops finite. NONE and unknown items are skipped and yield Geometry.Null.
        /// </summary>
        private Geometry GetGeometry(IList<GeoItem> geoItemsArray, ref int geomItemIdx)
        {
            if (geomItemIdx >= geoItemsArray.Count)
                return Geometry.Null;
            GeoItem currentGeoItem = geoItemsArray[geomItemIdx];

            SDOETYPE etype = geoItemsArray[geomItemIdx].GetElemType();
            switch (etype)
            {
                case SDOETYPE.NONE:
                    geomItemIdx++;
                    break;
                case SDOETYPE.POINT:
                    {
                        geomItemIdx++;
                        // The interpretation is the point count: 1 gives a single point, and any
                        // other value gives a multipoint that reads one vertex every Dimension
                        // ordinates. Example: 2D with interpretation 3 and ordinates (0,0,1,1,2,2)
                        // reads points at offsets 0, 2 and 4. Interpretation 0 gives an empty
                        // multipoint.
                        if (Dimension == 2)
                        {
                            if (currentGeoItem.GetInterpretation() == 1)
                            {
                                Point pt = new Point(currentGeoItem.GetPoint2D(0));
                                pt.SRID = GetSridAsInt();
                                return pt;
                            }

                            MultiPoint mp = new MultiPoint();
                            for (int i = 0; i < currentGeoItem.GetInterpretation(); ++i)
                            {
                                mp.Add(new Point(currentGeoItem.GetPoint2D(i * Dimension)));
                            }
                            mp.SRID = GetSridAsInt();
                            return mp;
                        }
                        else
                        {
                            // The non-2D path reads X, Y and Z from each vertex; with Dimension 4,
                            // the fourth ordinate is stepped over by i * Dimension.
                            if (currentGeoItem.GetInterpretation() == 1)
                            {
                                PointZ pt = new PointZ(currentGeoItem.GetPoint3D(0));
                                pt.SRID = GetSridAsInt();
                                return pt;
                            }

                            MultiPointZ mp = new MultiPointZ();
                            for (int i = 0; i < currentGeoItem.GetInterpretation(); ++i)
                            {
                                mp.Add(new PointZ(currentGeoItem.GetPoint3D(i * Dimension)));
                            }
                            mp.SRID = GetSridAsInt();
                            return mp;
                        }
                    }
                case SDOETYPE.LINE:
                    {
                        geomItemIdx++;
                        if (this.Dimension == 2)
                        {
                            LineString line = new LineString();

                            // Vertices are read every Dimension ordinates, up to this item's
                            // ordinate count.
                            line.LineVertices.AddRange(currentGeoItem.GetVertices2D(Dimension));
                            line.SRID = GetSridAsInt();
                            return line;
                        }
                        else
                        {
                            LineStringZ line = new LineStringZ();

                            line.LineVertices.AddRange(currentGeoItem.GetVertices3D(Dimension));
                            line.SRID = GetSridAsInt();
                            return line;
                        }
                    }
                case SDOETYPE.COMPOUNDLINE:
                    {
                        geomItemIdx++;
                        if (this.Dimension == 2)
                        {
                            LineString line = new LineString();

                            // For a compound line, the interpretation counts the subelements that
                            // follow. Each is decoded recursively, which advances geomItemIdx, and
                            // its vertices are appended in order. A subelement that does not
                            // decode to a LineString is still consumed but adds nothing.
                            for (int i=0; i < currentGeoItem.GetInterpretation(); i++)
                            {
                                LineString subLine = GetGeometry(geoItemsArray, ref geomItemIdx) as LineString;
                                if(subLine != null)
                                    line.LineVertices.AddRange(subLine.Vertices2D);
                            }
                            line.SRID = GetSridAsInt();
                            return line;
                        }
                        else
                        {
                            LineStringZ line = new LineStringZ();

                            for (int i = 0; i < currentGeoItem.GetInterpretation(); ++i)
                            {
                                LineStringZ subLine = GetGeometry(geoItemsArray, ref geomItemIdx) as LineStringZ;
                                if (subLine != null)
                                    line.LineVertices.AddRange(subLine.Vertices);
                            }
                            line.SRID = GetSridAsInt();
                            return line;
                        }
                    }
                case SDOETYPE.POLYGON_EXTERIOR:
                    {
                        // The ring helper advances the index past the exterior item. Any directly
                        // following interior items (2003 or 2005) then become holes, and the first
                        // item of another type ends the polygon and is left for the caller.
                        if (Dimension == 2)
                        {
                            LineString exterior = GetGeometry(ref geomItemIdx, currentGeoItem) as LineString;
                            Polygon polygon = new Polygon();
                            if (exterior != null)
                                polygon.SetExteriorRing(exterior);

                            while (geomItemIdx < geoItemsArray.Count)
                            {
                                if (geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.POLYGON_INTERIOR
                                 || geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.POLYGON_INTERIOR_CPLX)
                                {
                                    LineString interior = (GetGeometry(geoItemsArray, ref geomItemIdx) as LineString);
                                    if (interior != null)
                                        polygon.InteriorRings.Add(interior);
                                }
                                else
                                    break;
                            }
                            polygon.SRID = GetSridAsInt();
                            return polygon;
                        }
                        else
                        {
                            LineStringZ exterior = GetGeometry(ref geomItemIdx, currentGeoItem) as LineStringZ;

                            PolygonZ polygon = new PolygonZ();
                            if (exterior != null)
                                polygon.SetExteriorRing(exterior);
                            while (geomItemIdx < geoItemsArray.Count)
                            {
                                if (geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.POLYGON_INTERIOR
                                 || geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.POLYGON_INTERIOR_CPLX)
                                {
                                    LineStringZ interior = (GetGeometry(geoItemsArray, ref geomItemIdx) as LineStringZ);
                                    if (interior != null)
                                        polygon.InteriorRings.Add(interior);
                                }
                                else
                                    break;
                            }

                            polygon.SRID = GetSridAsInt();
                            return polygon;
                        }
                    }
                case SDOETYPE.POLYGON_INTERIOR:
                    // Interior polygons should always be encountered by GetGeometry(...) for SDOETYPE.POLYGON_EXTERIOR
                    return GetGeometry(ref geomItemIdx, currentGeoItem);
                // The interpretation gives how many subelements form the outer ring. They are
                // decoded recursively and concatenated, and holes are then collected as for a
                // simple exterior.
                case SDOETYPE.POLYGON_EXTERIOR_CPLX:
                    {
                        geomItemIdx++;
                        if (Dimension == 2)
                        {
                            // Construct and return a 2d polygon
                            LineString exterior = new LineString();
                            for (int nsub = 0; nsub < currentGeoItem.GetInterpretation(); nsub++)
                            {
                                LineString subExterior = GetGeometry(geoItemsArray, ref geomItemIdx) as LineString;
                                if (subExterior != null)
                                    exterior.LineVertices.AddRange(subExterior.Vertices2D);
                            }

                            Polygon polygon = new Polygon(new LineString[] { exterior });
                            while (geomItemIdx < geoItemsArray.Count)
                            {
                                if (geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.POLYGON_INTERIOR
                                 || geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.POLYGON_INTERIOR_CPLX)
                                {
                                    LineString interior = GetGeometry(geoItemsArray, ref geomItemIdx) as LineString;
                                    if (interior != null)
                                        polygon.InteriorRings.Add(interior);
                                }
                                else
                                    break;
                            }

                            polygon.SRID = GetSridAsInt();
                            return polygon;
                        }

                        // Construct and return a 3d polygon
                        LineStringZ exterior3 = new LineStringZ();
                        for (int nsub = 0; nsub < currentGeoItem.GetInterpretation(); nsub++)
                        {
                            LineStringZ subExterior = GetGeometry(geoItemsArray, ref geomItemIdx) as LineStringZ;
                            if (subExterior != null)
                                exterior3.LineVertices.AddRange(subExterior.Vertices);
                        }

                        PolygonZ polygon3 = new PolygonZ(new LineStringZ[] { exterior3 });
                        while (geomItemIdx < geoItemsArray.Count)
                        {
                            if (geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.POLYGON_INTERIOR
                                || geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.POLYGON_INTERIOR_CPLX)
                            {
                                LineStringZ interior = GetGeometry(geoItemsArray, ref geomItemIdx) as LineStringZ;
                                if(interior != null)
                                    polygon3.InteriorRings.Add(interior);
                            }
                            else
                                break;
                        }

                        polygon3.SRID = GetSridAsInt();
                        return polygon3;
                    }
                case SDOETYPE.POLYGON_INTERIOR_CPLX:
                    geomItemIdx++;
                    // Built the same way as the compound exterior but returned as a bare ring,
                    // which the polygon loops above add as a hole.
                    if (Dimension == 2)
                    {
                        LineString interior = new LineString();
                        for (int nsub = 0; nsub < currentGeoItem.GetInterpretation(); nsub++)
                        {
                            LineString subInterior = GetGeometry(geoItemsArray, ref geomItemIdx) as LineString;
                            if (subInterior != null)
                                interior.LineVertices.AddRange(subInterior.Vertices2D);
                        }
                        interior.SRID = GetSridAsInt();
                        return interior;
                    }
                    else
                    {
                        LineStringZ interior = new LineStringZ();
                        for (int nsub = 0; nsub < currentGeoItem.GetInterpretation(); nsub++)
                        {
                            LineStringZ subInterior = GetGeometry(geoItemsArray, ref geomItemIdx) as LineStringZ;
                            if (subInterior != null)
                                interior.LineVertices.AddRange(subInterior.Vertices);
                        }
                        interior.SRID = GetSridAsInt();
                        return interior;
                    }

                // For surfaces, and solids not followed by a surface element, interpretation gives
                // the number of polygon elements that follow, and they become one TinZ.
                case SDOETYPE.SURFACE_EXTERIOR:
                    {
                        // Both surface kinds advance past their own item and let the TinZ helper
                        // consume the polygon elements counted by the interpretation.
                        geomItemIdx++;
                        TinZ tin = GetGeometry(geoItemsArray, ref geomItemIdx, currentGeoItem);
                        return tin;
                    }

                case SDOETYPE.SURFACE_INTERIOR:
                    {
                        geomItemIdx++;
                        TinZ tin = GetGeometry(geoItemsArray, ref geomItemIdx, currentGeoItem);
                        return tin;
                    }

                case SDOETYPE.SOLID:
                    {
                        geomItemIdx++;
                        // If a surface exterior follows the solid, the result is whatever that one
                        // surface decodes to. Otherwise the solid's own interpretation counts the
                        // polygons for the TinZ. The bounds check comes before indexing, so a
                        // solid at the end of the list does not read past it.
                        if (geomItemIdx < geoItemsArray.Count && geoItemsArray[geomItemIdx].GetElemType() == SDOETYPE.SURFACE_EXTERIOR)
                            return GetGeometry(geoItemsArray, ref geomItemIdx);
                        TinZ tin = GetGeometry(geoItemsArray, ref geomItemIdx, currentGeoItem);
                        return tin;
                    }
                default:
                    // Unrecognized element types are skipped so that the caller's loop still moves
                    // on.
                    geomItemIdx++;
                    break;
            }

            return Geometry.Null;
        }

        /// <summary>
        /// Decodes as many following elements as the interpretation gives. It keeps only those
        /// returned as PolygonZ whose exterior ring has more than three vertices, and it takes the
        /// first three ring vertices of each as one triangle; vertices after the third are ignored.
        /// Non-PolygonZ results are consumed but dropped.
        /// </summary>
        private TinZ GetGeometry(IList<GeoItem> geoItemsArray, ref int geomItemIdx, GeoItem currentGeoItem)
        {
            TinZ tin = new TinZ();

            // Count is the number of polygons
            var vertices = new List<SPoint3D>();
            BoundingBox bBox = BoundingBox.Null;
            for (int ngeoItem = 0; ngeoItem < currentGeoItem.GetInterpretation(); ngeoItem++)
            {
                PolygonZ subPolygon = GetGeometry(geoItemsArray, ref geomItemIdx) as PolygonZ;

                // A closed triangle ring repeats its first vertex, so it has four vertices. For
                // example, (0,0,0),(1,0,0),(0,1,0),(0,0,0) passes and yields the facet
                // (0,0,0),(1,0,0),(0,1,0).
                if (subPolygon != null && subPolygon.ExteriorRing().VertexCount > 3)
                {
                    LineStringZ facet = subPolygon.ExteriorRing() as LineStringZ;

                    vertices.Add(facet[0]);
                    vertices.Add(facet[1]);
                    vertices.Add(facet[2]);
                    bBox.UnionWithSPoint3D(facet[0]);
                    bBox.UnionWithSPoint3D(facet[1]);
                    bBox.UnionWithSPoint3D(facet[2]);
                }
            }
            // The box is the union of every kept facet vertex and is set on the vertex store
            // before any facet is added.
            tin.Vertices.Bounds = bBox;
            // vertices always grows in steps of three, so idx + 2 stays in range.
            for (int idx = 0; idx < vertices.Count; idx += 3)
            {
                tin.TryAddFacet(vertices[idx], vertices[idx + 1], vertices[idx+2]);
            }

            tin.SRID = GetSridAsInt();
            return tin;
        }

        /// <summary>
        /// Builds one ring or line from a single item according to its interpretation, and always
        /// advances the index by exactly one. Interpretations other than 1 to 4 give Geometry.Null.
        /// </summary>
        private Geometry GetGeometry(ref int geomItemIdx, GeoItem currentGeoItem)
        {
            geomItemIdx++;
            if (currentGeoItem.GetInterpretation() == 1)
            {
                // Lone, single interior
                if (Dimension == 2)
                {
                    LineString line = new LineString();
                    line.LineVertices.AddRange(currentGeoItem.GetVertices2D(Dimension));
                    line.SRID = GetSridAsInt();
                    return line;
                }
                else
                {
                    LineStringZ line = new LineStringZ();
                    line.LineVertices.AddRange(currentGeoItem.GetVertices3D(Dimension));
                    line.SRID = GetSridAsInt();
                    return line;
                }
            }
            // Interpretation 2 reads the stored vertices exactly as interpretation 1 does, with
            // straight segments between them.
            if (currentGeoItem.GetInterpretation() == 2)
            {
                // Lone, single interior, stored as start end end point
                if (Dimension == 2)
                {
                    LineString line = new LineString();
                    line.LineVertices.AddRange(currentGeoItem.GetVertices2D(Dimension));
                    line.SRID = GetSridAsInt();
                    return line;
                }
                else
                {
                    LineStringZ line = new LineStringZ();
                    line.LineVertices.AddRange(currentGeoItem.GetVertices3D(Dimension));
                    line.SRID = GetSridAsInt();
                    return line;
                }
            }
            // Two corner points sit at ordinate 0 and at ordinate Dimension. For example, 2D
            // ordinates (0,0,10,5) give corners (0,0) and (10,5). In 3D the ring is built in the
            // axis-aligned plane through both corners.
            if (currentGeoItem.GetInterpretation() == 3)
            {
                // Lone, single rectangle stored as bounding boxx
                if (Dimension == 2)
                {
                    // Returns the exterior ring of the envelope spanned by the two corner points
                    // read at offsets 0 and Dimension.
                    BoundingBox2D bb = new BoundingBox2D(currentGeoItem.GetPoint2D(0), currentGeoItem.GetPoint2D(Dimension));
                    Geometry pl = bb.Envelope().ExteriorRing();
                    pl.SRID = GetSridAsInt();
                    return pl;
                }
                else
                {
                    // Example: corners (0,0,0) and (10,0,5) differ in x, giving the ring
                    // (0,0,0),(10,0,0),(10,0,5),(0,0,5),(0,0,0) in the plane y = 0. With equal x,
                    // corners (0,0,0) and (0,10,5) give (0,0,0),(0,10,0),(0,10,5),(0,0,5),(0,0,0)
                    // in the plane x = 0.
                    double x0 = currentGeoItem.GetOrdinate(0), y0 = currentGeoItem.GetOrdinate(1), z0 = currentGeoItem.GetOrdinate(2);
                    double x1 = currentGeoItem.GetOrdinate(Dimension), y1 = currentGeoItem.GetOrdinate(Dimension + 1), z1 = currentGeoItem.GetOrdinate(Dimension + 2);
                    SPoint3D corner1 = x0 != x1 ? new SPoint3D(x1, y0, z0) : new SPoint3D(x0, y1, z0);
                    SPoint3D corner3 = x0 != x1 ? new SPoint3D(x0, y1, z1) : new SPoint3D(x0, y0, z1);
                    var points = new SPoint3D[] { new SPoint3D(x0, y0, z0), corner1, new SPoint3D(x1, y1, z1), corner3, new SPoint3D(x0, y0, z0) };
                    Geometry pl = new LineStringZ(points);
                    pl.SRID = GetSridAsInt();
                    return pl;
                }
            }
            if (currentGeoItem.GetInterpretation() == 4)
            {
                // Lone, single interior, stored as rectangle? (that might not be?)
                if (Dimension == 2)
                {
                    // Three vertices at offsets 0, Dimension and 2 * Dimension, closed by
                    // repeating the first, give a four-vertex ring. Any further ordinates of the
                    // item are not read.
                    var points = new SPoint2D[] { currentGeoItem.GetPoint2D(0), currentGeoItem.GetPoint2D(Dimension), currentGeoItem.GetPoint2D(2 * Dimension), currentGeoItem.GetPoint2D(0) };
                    LineString line = new LineString(points);
                    line.SRID = GetSridAsInt();
                    return line;
                }
                else
                {
                    var points = new SPoint3D[] { currentGeoItem.GetPoint3D(0), currentGeoItem.GetPoint3D(Dimension), currentGeoItem.GetPoint3D(2 * Dimension), currentGeoItem.GetPoint3D(0) };
                    LineStringZ line = new LineStringZ(points);
                    line.SRID = GetSridAsInt();
                    return line;
                }
            }

            return Geometry.Null;
        }

        /// <summary>
        /// Entry point for decoding, which dispatches on the kind digits of SDO_GType. Single kinds
        /// decode the first item and its children only; collection and multi kinds loop until every
        /// item is consumed.
        /// </summary>
        public Geometry GetGeometry()
        {
            int geomItemIdx = 0;
            switch (GeometryType)
            {
                case SDOGType.UNKNOWN_GEOMETRY:
                    return Geometry.Null;
                case SDOGType.POINT:
                    // A point with no element info or no ordinates is taken from SDO_Point. The
                    // .Value calls need XD and YD, plus ZD for non-2D, to be set.
                    if (ElemArray == null || ElemArray.Length == 0 ||
                        ordinatesArray == null || ordinatesArray.Length == 0)
                    {
                        // No elements or ordinates
                        if (SDO_Point != null)
                        {
                            if (Dimension == 2)
                                return Geometry.MakePoint(SDO_Point.XD.Value, SDO_Point.YD.Value);
                            else
                                return Geometry.MakePointZ(SDO_Point.XD.Value, SDO_Point.YD.Value, SDO_Point.ZD.Value);
                        }
                        return Geometry.Null;
                    }

                    return GetGeometry(geoItems, ref geomItemIdx);

                case SDOGType.LINE:
                case SDOGType.POLYGON:
                case SDOGType.SOLID:
                    // Only the first item, together with the children it consumes, becomes the
                    // result; later items are not read.
                    return GetGeometry(geoItems, ref geomItemIdx);

                case SDOGType.COLLECTION:
                case SDOGType.MULTISOLID:
                    {
                        // Create a GeometryCollection for these items
                        GeometryCollection geomCollection = new GeometryCollection();
                        // Each decoded item goes into the collection as returned, including
                        // Geometry.Null from skipped items.
                        while (geomItemIdx < geoItems.Count)
                        {
                            Geometry geom = GetGeometry(geoItems, ref geomItemIdx);
                            geomCollection.Add(geom);
                        }
                        geomCollection.SRID = GetSridAsInt();
                        return geomCollection;
                    }

                case SDOGType.MULTILINE:
                    // Multi-Line?
                    if (Dimension == 2)
                    {
                        // Create a Multiline for these items
                        MultiLineString multiline = new MultiLineString();
                        // Items that decode to anything other than a LineString are dropped. The
                        // call has already advanced the index, so continue cannot loop forever.
                        while (geomItemIdx < geoItems.Count)
                        {
                            Geometry geom = GetGeometry(geoItems, ref geomItemIdx);
                            if (!(geom is LineString)) continue;
                            multiline.Add(geom);
                        }
                        multiline.SRID = GetSridAsInt();
                        return multiline;
                    }
                    else
                    {
                        // Create a Multiline for these items
                        MultiLineStringZ multiline = new MultiLineStringZ();
                        while (geomItemIdx < geoItems.Count)
                        {
                            Geometry geom = GetGeometry(geoItems, ref geomItemIdx);
                            if (!(geom is LineStringZ)) continue;
                            multiline.Add(geom);
                        }
                        multiline.SRID = GetSridAsInt();
                        return multiline;
                    }

                case SDOGType.MULTIPOINT:
                    // Multi-Points?
                    if (Dimension == 2)
                    {
                        // Create a Multipoint for these items
                        MultiPoint multiPoint = new MultiPoint();
                        // Only results that are Point are kept; every call has already consumed
                        // its item.
                        while (geomItemIdx < geoItems.Count)
                        {
                            Geometry geom = GetGeometry(geoItems, ref geomItemIdx);
                            if (!(geom is Point)) continue;
                            multiPoint.Add(geom);
                        }
                        multiPoint.SRID = GetSridAsInt();
                        return multiPoint;
                    }
                    else
                    {
                        // Create a Multipoint for these items
                        MultiPointZ multiPoint = new MultiPointZ();
                        while (geomItemIdx < geoItems.Count)
                        {
                            Geometry geom = GetGeometry(geoItems, ref geomItemIdx);
                            if (!(geom is PointZ)) continue;
                            multiPoint.Add(geom);
                        }
                        multiPoint.SRID = GetSridAsInt();
                        return multiPoint;
                    }

                case SDOGType.MULTIPOLYGON:
                    // Multi-Polygons?
                    if (Dimension == 2)
                    {
                        // Create a MultiPolygon for these items
                        MultiPolygon multiPolygon = new MultiPolygon();
                        // Only Polygon results are kept. Stray items of other types are consumed
                        // and discarded.
                        while (geomItemIdx < geoItems.Count)
                        {
                            Geometry geom = GetGeometry(geoItems, ref geomItemIdx);
                            if (!(geom is Polygon)) continue;
                            multiPolygon.Add(geom);
                        }
                        multiPolygon.SRID = GetSridAsInt();
                        return multiPolygon;
                    }
                    else
                    {
                        // Create a MultiPolygon for these items
                        MultiPolygonZ multiPolygon = new MultiPolygonZ();
                        while (geomItemIdx < geoItems.Count)
                        {
                            Geometry geom = GetGeometry(geoItems, ref geomItemIdx);
                            if (!(geom is PolygonZ)) continue;
                            multiPolygon.Add(geom);
                        }
                        multiPolygon.SRID = GetSridAsInt();
                        return multiPolygon;
                    }
                default:
                    return Geometry.Null;
            }
        }

        public void SetGeometry(Geometry geo)
        {
            // Works on BaseObject() of the geometry. Its coordinate dimension goes into the
            // thousands digit of the gtype, and lrs stays 0, so MeasureDimension reads 0
            // afterwards. An SRID of -1 becomes a null SDO_SRID.
            geo = geo.BaseObject();
            int dimension = geo.CoordinateDimension();
            if (geo.SRID == -1)
                SDO_SRID = null;
            else
                SDO_SRID = geo.SRID;

            // Example: a LINESTRING_Z with coordinate dimension 3 ends up with gtype 2 + 3000 + 0
            // = 3002.
            int lrs = 0;
            SDOGType gtype = SDOGType.UNKNOWN_GEOMETRY;
            var elemInfo = new List<int>();
            var ordinates = new List<double>();
            SDOPoint pt = null;

            // The switch picks the gtype kind. The point kinds also fill SDO_Point from X, Y and
            // Z, and a TinZ is written as a polygon kind. Any other unexpected code throws
            // SpatialVUException, so nothing is written for it.
            switch (geo.GeometryCode)
            {
                case GeometryTypeCode.POINT:
                case GeometryTypeCode.POINT_Z:
                    // Create a point type
                    gtype = SDOGType.POINT;
                    // No elements
                    elemInfo.Clear();
                    // No ordinates
                    ordinates.Clear();

                    pt = new SDOPoint();
                    pt.XD = geo.X;
                    pt.YD = geo.Y;
                    pt.ZD = geo.Z;
                    break;

                case GeometryTypeCode.POLYGON:
                case GeometryTypeCode.POLYGON_Z:
                    // Create a polygon type
                    gtype = SDOGType.POLYGON;
                    break;

                case GeometryTypeCode.LINESTRING:
                case GeometryTypeCode.LINESTRING_Z:
                    // Create a line string type
                    gtype = SDOGType.LINE;
                    break;

                case GeometryTypeCode.MULTILINESTRING:
                case GeometryTypeCode.MULTILINESTRING_Z:
                    // Create a multi string type
                    gtype = SDOGType.MULTILINE;
                    break;

                case GeometryTypeCode.SURFACE:
                    // Create a compound polygon type
                    gtype = SDOGType.POLYGON;
                    break;

                case GeometryTypeCode.GEOMETRYCOLLECTION:
                    // Create a collection type
                    gtype = SDOGType.COLLECTION;
                    break;

                case GeometryTypeCode.GEOMETRY:
                    // Create a unknown type
                    gtype = SDOGType.UNKNOWN_GEOMETRY;
                    break;
                default:
                    if (geo is TinZ)
                        gtype = SDOGType.POLYGON;
                    else
                        throw new SpatialVUException("Encountared an unexpected geometry code in the Geometry Object: " + geo.GeometryType);
                    break;
            }

            // Translate the supplied geometry into the working arrays
            SetSDOGType(gtype, dimension, lrs);
            // Assigning through the array properties keeps each decimal twin in step with its int
            // or double copy.
            this.SDO_Point = pt;
            this.ElemIntArray = elemInfo.ToArray();
            this.OrdinatesDoubleArray = ordinates.ToArray();
        }

        /// <summary>
        /// Creates a new instance and fills it through SetGeometry, so the same gtype, SRID and
        /// point rules apply.
        /// </summary>
        public static OracleGeometry FromGeometry(Geometry geo)
        {
            var geom = new OracleGeometry();
            geom.SetGeometry(geo);
            return geom;
        }

        /// <summary>
        /// A view of one element-info triplet: its type, its interpretation (stored as count) and a
        /// window of ordSize ordinates starting at ordIdx. The window sits in the ordinate array
        /// the constructor receives, which it stores without copying.
        /// </summary>
        [System.Reflection.DefaultMember("Item")]
        private sealed class GeoItem
        {
            double[] ordinates;
            int ordIdx;
            int ordSize;
            SDOETYPE eType;
            int count;

            public GeoItem(double[] verts, SDOETYPE eType, int count, int ordIdx, int ordSize)
            {
                this.ordinates = verts;
                this.eType = eType;
                this.ordIdx = ordIdx;
                this.count = count;
                // The requested size is clipped to the ordinates left after ordIdx. For example, a
                // last item at index 10 that asks for 20 of 20 ordinates gets 10.
                this.ordSize = Math.Min(ordSize, verts.Length - this.ordIdx);
            }

            public int GetOrdinateCount() { return ordSize; }
            public SDOETYPE GetElemType() { return eType; }
            public int GetInterpretation() { return count; }

            /// <summary>
            /// The index is relative to the item's start and is not limited to ordSize; only the
            /// array's own bounds apply.
            /// </summary>
            public double GetOrdinate(int index)
            {
                return ordinates[ordIdx + index];
            }

            public SPoint2D GetPoint2D(int index)
            {
                return new SPoint2D(GetOrdinate(index), GetOrdinate(index + 1));
            }

            public SPoint3D GetPoint3D(int index)
            {
                return new SPoint3D(GetOrdinate(index), GetOrdinate(index + 1), GetOrdinate(index + 2));
            }

            /// <summary>
            /// Steps by dims and stops when a whole tuple no longer fits, reading only X and Y of
            /// each tuple. Example: dims 3 with 9 ordinates yields offsets 0, 3 and 6; with 8
            /// ordinates it yields 0 and 3.
            /// </summary>
            public IEnumerable<SPoint2D> GetVertices2D(int dims)
            {
                for (int i = 0; i + dims <= GetOrdinateCount(); i += dims)
                {
                    yield return GetPoint2D(i);
                }
            }

            /// <summary>
            /// Uses the same stepping but reads three ordinates per tuple; with dims 4, the fourth
            /// ordinate of each tuple is skipped.
            /// </summary>
            public IEnumerable<SPoint3D> GetVertices3D(int dims)
            {
                for (int i = 0; i + dims <= GetOrdinateCount(); i += dims)
                {
                    yield return GetPoint3D(i);
                }
            }
        }
    }
}
