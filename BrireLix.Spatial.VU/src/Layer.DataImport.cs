/*
 * Converts a layer's source data into Geometry objects and collects what the layer needs to draw
 * them. ImportData handles four kinds of source: a DataTable, a DataSet (one table at a time), an
 * IRowSet, or a GridZ. For tables and row sets it detects the spatial columns, decodes or extracts
 * one Geometry per row, applies the input transform and the coordinate transformation, and grows
 * the shared bounds unless extents are cancelled. It then sets the layer's dimension from the
 * geometry kind seen most often and refreshes the theme. ApplyGeometryColumns rebuilds an existing
 * geo column from the current ColumnSpecs and then re-indexes. The Text properties pass straight
 * through to the current theme.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.ComponentModel;
using System.Windows;

using BrireLix.Spatial;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.Hoops;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.Files;
using BrireLix.Spatial.Files.Tiff;
using BrireLix.Spatial.VU.OracleGeometryDecoder;
using System.Drawing.Drawing2D;
using System.Linq;
#endregion

namespace BrireLix.Spatial.VU
{
	// The geometry transforms take 022's CoordinateTransformation (BrireLix.Spatial names another).
	using CoordinateTransformation = BrireLix.Spatial.SqlServer.CoordinateTransformation;

	/// <summary>
	/// A layer contain a spatial data theme to include the thematic mapping properties and the
	/// data to be mapped.
	/// </summary>
	public partial class Layer : IXmlPersistable, IDisposable, IModifyDetectable
	{
		#region Data loading
		/// <summary>
		/// Detection keeps parallel lists: the index of each source column of a kind, plus the
		/// index of the companion Geometry column it is written to. The loader's cancellation flag
		/// is checked before and during the row pass. Per-row results go into the shared bounds and
		/// into iDimensionCounts, which the final block reads to choose the layer's dimension.
		/// </summary>
		private void ImportData(object oSource, bool cancelExtents)
		{
			// The transformation is built only when there is a source and the layer is displayed.
			// Any failure is rethrown as a SpatialVUException that carries the original message.
			if ((oSource != null) && display)
			{
				try
				{
					InitTransformation();
				}
				catch (System.Exception ex)
				{
					throw new SpatialVUException("Failed to initialise input transformation: " + ex.Message);
				}
			}
			// Data
			int[] iDimensionCounts = new int[4];

			// When the source is a DataTable, only the table is registered if the layer is not
			// displayed. No geometry is converted and no bounds are grown in that case.
			DataTable table = oSource as DataTable;
			if (table != null)
			{
				this.SetTableLayer(table);

				if (display == true)
				{
					// Load mode and event suppression stay on for the whole conversion and are
					// turned off again before any row error is rethrown. This means a failed row
					// still leaves the table ending its load mode.
					lock (table)
					{
						table.BeginLoadData();
						table.RespondToEvents(false);

						List<int> oGeographicColumnIndexes = new List<int>();
						List<bool> oGeographicColumnTypes = new List<bool>();
						List<int> oBinaryColumnIndexes = new List<int>();
						List<int> oBinaryColumnMappings = new List<int>();
						List<int> oSqlTypesColumnIndexes = new List<int>();
						List<int> oSqlTypesColumnMappings = new List<int>();
						List<int> oOracleTypesColumnIndexes = new List<int>();
						List<int> oOracleTypesColumnMappings = new List<int>();
						List<int> oSqlServerColumnIndexes = new List<int>();
						List<int> oSqlServerColumnMappings = new List<int>();
						Dictionary<string, string> htRenamedColumns = new Dictionary<string, string>();
						int geoColIndex = -1;

						for (int i = 0; i < table.Columns.Count; i++)
						{
							System.Type colType = table.Columns[i].DataType;
							// An unbounded byte[] column is classified by probing only the first
							// row. If it decodes as standard binary, the column is kept with flag
							// false. If it decodes as SpatialLite binary, it is kept with flag
							// true. If neither decodes, the column is ignored. An empty table is
							// assumed to hold standard binary. oGeographicColumnTypes runs
							// parallel to oBinaryColumnIndexes and picks the decoder used later in
							// the row pass.
							if ((colType == typeof(Byte[])) && (table.Columns[i].MaxLength == -1))
							{
								// Ambiguous. Could be the byte[] representation of a Geometry, or simply a VARBINARY(MAX)
								if (table.Rows.Count > 0)
								{
									try
									{
										Geometry.FromBinary(table.Rows[0][i] as byte[]);
										oBinaryColumnIndexes.Add(i);
										oGeographicColumnTypes.Add(false);
									}
									catch
									{
										try
										{
											Geometry.FromSpatialLiteBinary(table.Rows[0][i] as byte[]);
											oBinaryColumnIndexes.Add(i);
											oGeographicColumnTypes.Add(true);
										}
										catch
										{
											// assume the binary is unsupported.
										}
									}
								}
								else if (table.Rows.Count == 0)
								{
									oBinaryColumnIndexes.Add(i);
									oGeographicColumnTypes.Add(false);
								}
							}
							else if (colType.FullName == "Microsoft.SqlServer.Types.SqlGeometry")
							{
								oSqlTypesColumnIndexes.Add(i);
							}
							else if (colType == typeof(OracleGeometry))
							{
								oOracleTypesColumnIndexes.Add(i);
							}
							else if (colType == typeof(BrireLix.Spatial.SqlServer.SqlGeometry))
							{
								oSqlServerColumnIndexes.Add(i);
							}
							else if (colType == null)
							{
								try
								{
									Geometry.FromBinary(table.Rows[0][i] as byte[]);
									oBinaryColumnIndexes.Add(i);
								}
								catch
								{
								}
							}
							else if (typeof(Geometry).IsAssignableFrom(colType))
							{
								oGeographicColumnIndexes.Add(i);
							}
						}

						// Companion columns are created only when no geo type has been chosen yet.
						// Each detected source column gets a Geometry column named after it with
						// "!G" added. The companion-to-original pair is recorded so the companion
						// can take the original's name once the original is removed. Example:
						// "Shape" gets "Shape!G"; later "Shape" is dropped and "Shape!G" is
						// renamed "Shape".
						if (this.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default)
						{
							foreach (int iColumn in oBinaryColumnIndexes)
							{
								if (!table.Columns.Contains(table.Columns[iColumn].ColumnName + "!G"))
								{
									DataColumn col = table.Columns.Add(table.Columns[iColumn].ColumnName + "!G", typeof(Geometry));

									oBinaryColumnMappings.Add(col.Ordinal);
									htRenamedColumns.Add(table.Columns[iColumn].ColumnName + "!G", table.Columns[iColumn].ColumnName);
								}
								else
								{
									// A -1 mapping means the companion already existed. The row
									// loop skips it, so this column is left unconverted.
									oBinaryColumnMappings.Add(-1);
								}
							}

							foreach (int iColumn in oSqlTypesColumnIndexes)
							{
								if (!table.Columns.Contains(table.Columns[iColumn].ColumnName + "!G"))
								{
									DataColumn col = table.Columns.Add(table.Columns[iColumn].ColumnName + "!G", typeof(Geometry));
									oSqlTypesColumnMappings.Add(col.Ordinal);
									htRenamedColumns.Add(table.Columns[iColumn].ColumnName + "!G", table.Columns[iColumn].ColumnName);
								}
								else
								{
									oSqlTypesColumnMappings.Add(-1);
								}
							}

							foreach (int iColumn in oOracleTypesColumnIndexes)
							{
								if (!table.Columns.Contains(table.Columns[iColumn].ColumnName + "!G"))
								{
									DataColumn col = table.Columns.Add(table.Columns[iColumn].ColumnName + "!G", typeof(Geometry));
									oOracleTypesColumnMappings.Add(col.Ordinal);
									htRenamedColumns.Add(table.Columns[iColumn].ColumnName + "!G", table.Columns[iColumn].ColumnName);
								}
								else
								{
									oOracleTypesColumnMappings.Add(-1);
								}
							}

							foreach (int iColumn in oSqlServerColumnIndexes)
							{
								if (!table.Columns.Contains(table.Columns[iColumn].ColumnName + "!G"))
								{
									DataColumn col = table.Columns.Add(table.Columns[iColumn].ColumnName + "!G", typeof(Geometry));
									oSqlServerColumnMappings.Add(col.Ordinal);
									htRenamedColumns.Add(table.Columns[iColumn].ColumnName + "!G", table.Columns[iColumn].ColumnName);
								}
								else
								{
									oSqlServerColumnMappings.Add(-1);
								}
							}

							// If we don't find any, create one called _geo from point spec
							if ((oGeographicColumnIndexes.Count == 0) && (oBinaryColumnIndexes.Count == 0) && (oSqlTypesColumnIndexes.Count == 0) && (oOracleTypesColumnIndexes.Count == 0) && (oSqlServerColumnIndexes.Count == 0))
							{
								// Picks the first free name in the sequence "_geo!G", "_geo!G_1",
								// "_geo!G_2" and so on. If "_geo!G" and "_geo!G_1" already exist,
								// the new column is "_geo!G_2".
								string sColName = "_geo!G";
								int cnt = 1;
								while (table.Columns.Contains(sColName))
								{
									sColName = "_geo!G_" + cnt.ToString();
									cnt++;
								}

								table.Columns.Add(sColName, typeof(Geometry));
								geoColIndex = table.Columns.Count - 1;

								// Fallback order: first a point specification, then WKT read from
								// the literal column "_geo!G", then WKT from "_geo". If all three
								// setups fail, the geo type is reset to Default and the import
								// stops with an exception. The literal "_geo!G" is used here even
								// when a suffixed name was generated above.
								this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
								if (!this.ColumnSpecs.Setup(table))
								{
									this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.WKT;
									this.ColumnSpecs.CustomColumn = "_geo!G";
									if (!this.ColumnSpecs.Setup(table))
									{
										this.ColumnSpecs.CustomColumn = "_geo";
										if (!this.ColumnSpecs.Setup(table))
										{
											this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;
											throw new SpatialVUException("Could not find geographic column... sorry");
										}
									}
								}

                                // When the chosen point columns look like latitude/longitude and
                                // the layer is not dependent, the source projection is set to
                                // lat/long. The transformation is cleared and rebuilt for that
                                // projection. Any failure while rebuilding is swallowed, so the
                                // import continues.
                                if (!this.IsDependent && this.ColumnSpecs.IsLikelyGeographicPointSpecification())
                                {
                                    sourceProjectionWkt = CoordinateTransformation.LatLongWKT;

									try
                                    {
                                        coordinateTransformation = null;
                                        this.InitTransformation();
                                    }
                                    catch
                                    {
                                    }
                                }

                            }
						}
						else
						{
							// The user has (presumably) specified the geo column.
							if (oGeographicColumnIndexes.Count == 0)
							{
								// This should not happen usually, because the HoopsTableWrapper will define
								// a geo column if none exists.
								string sColName = "_geo!G";
								int cnt = 1;
								while (table.Columns.Contains(sColName))
								{
									sColName = "_geo!G_" + cnt.ToString();
									cnt++;
								}

								table.Columns.Add(sColName, typeof(Geometry));

								geoColIndex = table.Columns.Count - 1;
							}
							else
							{
								// With an explicit geo type, the first plain Geometry column
								// becomes the target for ColumnSpecs extraction. A new
								// "_geo!G"-style column is made only when the table has none.
								geoColIndex = oGeographicColumnIndexes[0];
							}

							if (!this.ColumnSpecs.Setup(table))
							{
								throw new SpatialVUException("Could not find/setup geographic column: " + this.ColumnSpecs.ErrorMessage);
							}
						}

						if (loader != null && loader.IsCancellationPending)
						{
							return;
						}

						// The input transform is applied only when it holds at least one step. It
						// is applied before the coordinate-system transformation in every
						// converter below.
						bool bDoTransform = this.InputTransform.Count > 0;

						// This basic reprojection exists only under a NullLayerLoader. It is built
						// from the table's projection WKT to the engine's projection, and only
						// when both are non-empty and differ ignoring case. It is used only for
						// plain Geometry columns that are not the extraction target.
						CoordinateTransformation sBasicReproject = null;
						if (loader is NullLayerLoader)
						{
							// in here we can test to see if we need to reproject - this may not be done properly as the main loader (tbh, shp, etc) will already
							// apply the cs to the geometry... though that can't work properly either because the database can only have one source cs defined. So really
							// if we really want deferring working "properly" we defer to the database...
							string sSourceWKT = ComputeProjectionWKT(table);
							string sDestWKT = engine.ProjectionWKT;
							if ((sSourceWKT != string.Empty) && (sDestWKT != string.Empty) && (string.Compare(sSourceWKT, sDestWKT,true) != 0))
							{
								sBasicReproject = new CoordinateTransformation(sSourceWKT, sDestWKT);
							}
						}

						bool bCancelled = false;
						SpatialVUException rowError = null;
						// Deleted and detached rows are skipped. They have no current values to
						// read or write.
						for (int row = 0; row < table.Rows.Count; row++)
						{
							DataRow dr = table.Rows[row];
							DataRowState rowState = dr.RowState;
							if (rowState == DataRowState.Deleted || rowState == DataRowState.Detached)
							{
								continue;
							}
							else
							{
								try
								{
									for (int i = 0; i < oBinaryColumnIndexes.Count; i++)
									{
										// When a geo type was already set, the binary mappings
										// list stays empty. This check then skips every binary
										// column. A -1 entry skips only the column whose companion
										// already existed.
										if (i >= oBinaryColumnMappings.Count || oBinaryColumnMappings[i] == -1)
										{
											continue;
										}

										Geometry geo;
										// The flag recorded during detection decides whether the
										// SpatialLite decoder or the standard binary decoder reads
										// this row.
										if (oGeographicColumnTypes[i])
										{
											geo = Geometry.FromSpatialLiteBinary(dr[oBinaryColumnIndexes[i]] as byte[]);
										}
										else
										{
											geo = Geometry.FromBinary(dr[oBinaryColumnIndexes[i]] as byte[]);
										}

										// A negative dimension is not counted. Otherwise the
										// geometry adds one to the count for its dimension, which
										// decides the layer's dimension at the end.
										int iDim = geo.Dimension;
										if (iDim >= 0)
										{
											iDimensionCounts[iDim]++;
										}

										if (bDoTransform == true)
										{
											geo.TransformInPlace(this.InputTransform.Result);
										}

										if (this.CoordinateTransformation != null)
										{
											geo.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
										}

										// Tag links each geometry back to its row. The
										// Geometry-column pass below treats a non-null Tag as
										// "already transformed".
										geo.Tag = dr;

										dr[oBinaryColumnMappings[i]] = geo;
										if (!dr.Table.Columns[oBinaryColumnIndexes[i]].ReadOnly)
										{
											// The raw source value is cleared only when its column
											// allows writes. The whole source column is removed
											// after the row pass anyway.
											dr[oBinaryColumnIndexes[i]] = null;
										}

										// When cancelExtents is true, geometries are still
										// converted but the layer bounds are left unchanged.
										if (!cancelExtents /* != true */)
										{
											bounds.UnionWithBox(geo.Bounds());
										}
									}

									for (int i = 0; i < oSqlTypesColumnIndexes.Count; i++)
									{
										// Unlike the binary loop, a -1 mapping here uses break. It
										// stops processing the remaining columns of this kind for
										// the current row.
										if (oSqlTypesColumnMappings[i] == -1)
										{
											break;
										}

										Geometry geo;
										Microsoft.SqlServer.Types.SqlGeometry sqlGeom = dr[oSqlTypesColumnIndexes[i]] as Microsoft.SqlServer.Types.SqlGeometry;
										// A null cell becomes an empty Geometry, so the companion
										// column never holds null. Otherwise the geometry is
										// decoded from its binary form, and its SRID is copied
										// from STSrid.
										if (sqlGeom == null)
										{
											geo = new Geometry();
										}
										else
										{
											geo = Geometry.FromBinary(sqlGeom.STAsBinary().Buffer);
											geo.SRID = sqlGeom.STSrid.Value;
										}

										int iDim = geo.Dimension;
										if (iDim >= 0)
										{
											iDimensionCounts[iDim]++;
										}

										if (bDoTransform == true)
										{
											geo.TransformInPlace(this.InputTransform.Result);
										}

										if (this.CoordinateTransformation != null)
										{
											geo.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
										}

										
										geo.Tag = dr;

										dr[oSqlTypesColumnMappings[i]] = geo;
										if (!dr.Table.Columns[oSqlTypesColumnIndexes[i]].ReadOnly)
										{
											dr[oSqlTypesColumnIndexes[i]] = null;
										}

										if (!cancelExtents /* != true */)
										{
											bounds.UnionWithBox(geo.Bounds());
										}
									}

									for (int i = 0; i < oOracleTypesColumnIndexes.Count; i++)
									{
										if (oOracleTypesColumnMappings[i] == -1)
										{
											break;
										}

										OracleGeometry oGeom = dr[oOracleTypesColumnIndexes[i]] as OracleGeometry;
										Geometry geo;
										// Null or IsNull Oracle values become an empty Geometry. A
										// missing SDO_SRID is stored as SRID 0.
										if ((oGeom == null) || oGeom.IsNull)
										{
											geo = new Geometry();
										}
										else
										{
											geo = oGeom.GetGeometry();
											geo.SRID = (int)(oGeom.SDO_SRID ?? 0);
										}

										int iDim = geo.Dimension;
										if (iDim >= 0)
										{
											iDimensionCounts[iDim]++;
										}

										if (bDoTransform == true)
										{
											geo.TransformInPlace(this.InputTransform.Result);
										}

										if (this.CoordinateTransformation != null)
										{
											geo.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
										}


										geo.Tag = dr;

										dr[oOracleTypesColumnMappings[i]] = geo;
										if (!dr.Table.Columns[oOracleTypesColumnIndexes[i]].ReadOnly)
										{
											dr[oOracleTypesColumnIndexes[i]] = null;
										}

										if (!cancelExtents /* != true */)
										{
											bounds.UnionWithBox(geo.Bounds());
										}
									}

									for (int i = 0; i < oSqlServerColumnIndexes.Count; i++)
									{
										if (oSqlServerColumnMappings[i] == -1)
										{
											break;
										}

										BrireLix.Spatial.SqlServer.SqlGeometry sqlGeom = dr[oSqlServerColumnIndexes[i]] as BrireLix.Spatial.SqlServer.SqlGeometry;
										Geometry geo;
										// Null or IsNull values become an empty Geometry.
										// Otherwise the geometry is decoded from AsBinaryWithSRID,
										// and the SRID is not set separately.
										if ((sqlGeom == null) || sqlGeom.IsNull)
										{
											geo = new Geometry();
										}
										else
										{
											geo = Geometry.FromBinary(sqlGeom.AsBinaryWithSRID().Buffer);
										}

										int iDim = geo.Dimension;
										if (iDim >= 0)
										{
											iDimensionCounts[iDim]++;
										}

										if (bDoTransform == true)
										{
											geo.TransformInPlace(this.InputTransform.Result);
										}

										if (this.CoordinateTransformation != null)
										{
											geo.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
										}
										

										geo.Tag = dr;

										dr[oSqlServerColumnMappings[i]] = geo;
										if (!dr.Table.Columns[oSqlServerColumnIndexes[i]].ReadOnly)
										{
											dr[oSqlServerColumnIndexes[i]] = null;
										}

										if (!cancelExtents /* != true */)
										{
											bounds.UnionWithBox(geo.Bounds());
										}
									}
									
									foreach (Int32 iGeoCol in oGeographicColumnIndexes)
									{
										// Every plain Geometry column except the extraction target
										// is processed in place. A null cell is replaced by an
										// empty Geometry, and that Geometry is written back into
										// the row.
										if (iGeoCol != geoColIndex)
										{
											Geometry geo = dr[iGeoCol] as Geometry;
											if (geo == null)
											{
												geo = new Geometry();
												dr[iGeoCol] = geo;
											}

											int iDim = geo.Dimension;
											if (iDim >= 0)
											{
												iDimensionCounts[iDim]++;
											}

											// A geometry whose Tag is already set is not
											// transformed again. This stops a second import of the
											// same rows from applying the transforms twice.
											if (bDoTransform && geo.Tag == null)
											{
												geo.TransformInPlace(this.InputTransform.Result);
											}

											if (this.CoordinateTransformation != null && geo.Tag == null)
											{
												geo.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
											}
											else if (sBasicReproject != null)
											{
												// apply the basic reprojection calculated earlier
												geo.TransformCoordinateSystemInPlace(sBasicReproject);
											}
											
											geo.Tag = dr;

											if (!cancelExtents /* != true */)
											{
												bounds.UnionWithBox(geo.Bounds());
											}
										}
									}

									// Builds the row's geometry from the columns ColumnSpecs
									// selected (for example point coordinate columns or a WKT
									// column) and stores it in the target column. A null result
									// becomes an empty Geometry.
									if (geoColIndex != -1)
									{
										Geometry geo = this.ColumnSpecs.ExtractGeometry(dr);
										if (geo == null)
										{
											geo = new Geometry();
										}

										int iDim = geo.Dimension;
										if (iDim >= 0)
										{
											iDimensionCounts[iDim]++;
										}
										
										if (bDoTransform == true)
										{
											geo.TransformInPlace(inputTransform.Result);
										}

										if (coordinateTransformation != null)
										{
											geo.TransformCoordinateSystemInPlace(coordinateTransformation);
										}

										dr[geoColIndex] = geo;

										// Get a forward pointer
										geo.Tag = dr;

										if (!cancelExtents /* != true */)
										{
											bounds.UnionWithBox(geo.Bounds());
										}
									}

									// Cancellation is checked after each converted row. Breaking
									// out, instead of returning, lets the column cleanup and
									// load-mode restore below still run before the early return.
									if (loader != null && loader.IsCancellationPending)
									{
										bCancelled = true;
										break;
									}

									// Commit the changes
									switch (rowState)
									{
										// Rows that were Unchanged are accepted again, so writing
										// geometries does not leave them Modified. Added and
										// Modified rows keep their state.
										case DataRowState.Unchanged:
											dr.AcceptChanges();
											break;
										case DataRowState.Added:
											break;
										case DataRowState.Modified:
											break;
									}
								}
								catch (System.Exception ex)
								{
									// The first failing row ends the pass. Its error is kept and
									// thrown only after the table has been restored.
									rowError = new SpatialVUException("Geometry.FromBinary() error in row " + table.Rows.IndexOf(dr).ToString() + ", Reason:" + ex.Message, ex);
									break;
								}
							}
						}
						
						// The table is walked from the last column down. Removing a column
						// therefore never shifts the indexes of columns still waiting to be
						// checked. Every detected source column is removed, whether or not it was
						// converted.
						for (int i = table.Columns.Count - 1; i >= 0; i--)
						{
							if (oBinaryColumnIndexes.Contains(i))
							{
								table.Columns.RemoveAt(i);
							}
							else if (oSqlTypesColumnIndexes.Contains(i))
							{
								table.Columns.RemoveAt(i);
							}
							else if (oOracleTypesColumnIndexes.Contains(i))
							{
								table.Columns.RemoveAt(i);
							}
							else if (oSqlServerColumnIndexes.Contains(i))
							{
								table.Columns.RemoveAt(i);
							}
						}

                        // Renaming must follow the removals, because each companion takes the name
                        // of the column that was just dropped.
                        foreach (KeyValuePair<string, string> kvp in htRenamedColumns)
                        {
                            table.Columns[kvp.Key].ColumnName = kvp.Value;
                        }
						
						// set the underlying projection info for the layer... no transformation involved yet.
						this.SetProjectionInfo(table,(engine.ProjectionWKT == string.Empty ? this.ActualProjectionWKT() : engine.ProjectionWKT));

						// Changes are accepted table-wide only when Oracle, Microsoft SqlGeometry
						// or binary columns were converted.
						if (oOracleTypesColumnIndexes.Count > 0 || oSqlTypesColumnIndexes.Count > 0 || oBinaryColumnIndexes.Count > 0)
						{
							table.AcceptChanges();
						}

						table.RespondToEvents(true);

						table.EndLoadData();

						if (rowError != null)
						{
							throw rowError;
						}

						if (bCancelled)
						{
							return;
						}
					}
				}  // end if data loading
			}
			else
			{
				// Each table of a DataSet is imported by a recursive call. The call always passes
				// false for cancelExtents, so every table grows the bounds whatever the caller
				// asked. Cancellation is checked between tables.
				DataSet dataset = oSource as DataSet;
				if (dataset != null)
				{
					this.SetDataSetLayer(dataset);

					foreach (DataTable dt in dataset.Tables)
					{
						if (loader != null && loader.IsCancellationPending)
						{
							return;
						}

						this.ImportData(dt, false);
					}
				}
				else
				{
					// IDynamicData sources skip conversion completely. They still reach the final
					// block that stores the column specification.
					if (!(oSource is IDynamicData))
					{
						IRowSet irowset = oSource as IRowSet;
						if (irowset != null)
						{
							// Both the row set and its table are tagged with this layer.
							irowset.Tag = this;
							irowset.Table.Tag = this;

							if (display == true)
							{
								lock (irowset)
								{
									List<int> dynamicColumnIndices = new List<int>();
									Dictionary<string, string> htRenamedColumns = new Dictionary<string, string>();
									int geoColIndex = -1;

									// Only columns whose declared type is exactly Geometry are
									// treated as spatial here. Subtypes are not.
									for (int i = 0; i < irowset.Table.Columns.Count; i++)
									{
										if (irowset.Table.Columns[i].Type == typeof(Geometry))
										{
											dynamicColumnIndices.Add(i);
										}
									}

									// The same naming sequence and Point/WKT fallback chain as the
									// DataTable path apply. The result is stored in geoColIndex.
									if (this.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default)
									{
										if (dynamicColumnIndices.Count == 0)
										{
											// Create a new _geo column from point specification
											string sColName = "_geo!G";
											int cnt = 1;
											while (irowset.Table.Columns.Any(col => col.Name == sColName))
											{
												sColName = "_geo!G_" + cnt.ToString();
												cnt++;
											}

											irowset.Table.AddColumn(sColName, typeof(Geometry));
											geoColIndex = irowset.Table.Columns.Count - 1;

											this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
											if (!this.ColumnSpecs.Setup(irowset.Table))
											{
												this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.WKT;
												this.ColumnSpecs.CustomColumn = "_geo!G";
												if (!this.ColumnSpecs.Setup(irowset.Table))
												{
													this.ColumnSpecs.CustomColumn = "_geo";
													if (!this.ColumnSpecs.Setup(irowset.Table))
													{
														this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;
														throw new SpatialVUException("Could not find geographic column... sorry");
													}
												}
											}

                                            if (!this.IsDependent && this.ColumnSpecs.IsLikelyGeographicPointSpecification())
                                            {
                                                sourceProjectionWkt = CoordinateTransformation.LatLongWKT;

												try
                                                {
                                                    coordinateTransformation = null;
                                                    this.InitTransformation();
                                                }
                                                catch
                                                {
                                                }
                                            }

                                        }
                                    }
									else
									{
										// The user has (presumably) specified the geo column.
										if (dynamicColumnIndices.Count == 0)
										{
											// This should not happen usually, because the HoopsTableWrapper will define
											// a geo column if none exists.
											string sColName = "_geo!G";
											int cnt = 1;
											while (irowset.Table.Columns.Any(col => col.Name == sColName))
											{
												sColName = "_geo!G_" + cnt.ToString();
												cnt++;
											}

											irowset.Table.AddColumn(sColName, typeof(Geometry));
											geoColIndex = irowset.Table.Columns.Count - 1;
										}
										else
										{
											geoColIndex = dynamicColumnIndices[0];
										}

										if (!this.ColumnSpecs.Setup(irowset.Table))
										{
											throw new SpatialVUException("Could not find/setup geographic column: " + this.ColumnSpecs.ErrorMessage);
										}
									}

									if (loader != null && loader.IsCancellationPending)
									{
										return;
									}

									bool bDoTransform = this.InputTransform.Count > 0;

									foreach (IRow row in irowset)
									{
										// Unlike the DataTable path, a failing row throws at once,
										// reporting row.Index. Cancellation returns straight from
										// inside the loop.
										try
										{
											for (int i = 0; i < dynamicColumnIndices.Count; i++)
											{
												// The extraction target is skipped here because it
												// is filled from ColumnSpecs below, which would
												// overwrite it.
												if (dynamicColumnIndices[i] == geoColIndex)
												{
													// already computed later
													continue;
												}

												Geometry geo = row.Item[dynamicColumnIndices[i]] as Geometry;
												if (geo == null)
												{
													geo = new Geometry();
													row.Item[dynamicColumnIndices[i]] = geo;
												}


												int iDim = geo.Dimension;
												if (iDim >= 0)
												{
													iDimensionCounts[iDim]++;
												}

												if (bDoTransform && (geo.Tag == null))
												{
													geo.TransformInPlace(this.InputTransform.Result);
												}

												if (this.CoordinateTransformation != null && (geo.Tag == null))
												{
													geo.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
												}
												
												geo.Tag = row;

												if (!cancelExtents /* != true */)
												{
													bounds.UnionWithBox(geo.Bounds());
												}
											}

											if (geoColIndex != -1)
											{
												Geometry geo = this.ColumnSpecs.ExtractGeometry(row);
												if (geo == null)
												{
													geo = new Geometry();
												}

												int iDim = geo.Dimension;
												if (iDim >= 0)
												{
													iDimensionCounts[iDim]++;
												}

												if (bDoTransform == true)
												{
													geo.TransformInPlace(inputTransform.Result);
												}

												if (coordinateTransformation != null)
												{
													geo.TransformCoordinateSystemInPlace(coordinateTransformation);
												}

												row.Item[geoColIndex] = geo;
												geo.Tag = row;

												if (!cancelExtents /* != true */)
												{
													bounds.UnionWithBox(geo.Bounds());
												}
											}

											if (loader != null && loader.IsCancellationPending)
											{
												return;
											}
										}
										catch (System.Exception ex)
										{
											throw new SpatialVUException(String.Format("Error at row {0}: {1}", row.Index, ex.Message), ex);
										}
									}    // end row traversal


									foreach (KeyValuePair<string, string> kvp in htRenamedColumns)
									{
										irowset.Table.Columns.First(col => col.Name == kvp.Key).Name = kvp.Value;
									}
								}   // end lock
							}
						}
						else
						{
							GridZ zGrid = oSource as GridZ;
							if (zGrid != null)
							{
								// A grid is reprojected from the layer's source projection to the
								// engine's projection only when both are non-empty and differ
								// ignoring case. The transformation is then rebuilt to match the
								// grid's new coordinate system.
								CoordinateTransformation oReproject = null;

								string sSourceWKT = sourceProjectionWkt;
								string sDestWKT = engine.ProjectionWKT;
								if ((sSourceWKT != string.Empty) && (sDestWKT != string.Empty) && (string.Compare(sSourceWKT, sDestWKT, true) != 0))
								{
									oReproject = new CoordinateTransformation(sSourceWKT, sDestWKT);
								}

								if (oReproject != null)
								{
									zGrid.TransformCoordinateSystemInPlace(oReproject);
									this.InitTransformation();
								}
							}
						}
					}
				}
			}

			{
				// Dimension is the index with the largest count, and ties keep the lower index.
				// Example: counts {0, 12, 12, 3} give dimension 1; all zeros give 0. After this,
				// the thumbnail is cleared and the theme is rebuilt.
				if (!dynamicLoad)
				{
					int iMaxDimension = 0;
					int iMaxCount = iDimensionCounts[0];
					for (int d = 1; d < iDimensionCounts.Length; d++)
					{
						if (iDimensionCounts[d] > iMaxCount)
						{
							iMaxCount = iDimensionCounts[d];
							iMaxDimension = d;
						}
					}

					dimension = iMaxDimension;
					this.ThumbNail = null;
					this.UpdateTheme();
				}

				// The column specification is saved as text for every source type, whether or not
				// the load was dynamic.
				columnSpecs = this.ColumnSpecs.ToString();
			}
		}
		#endregion

		#region Geometry column updates
		/// <summary>
		/// Re-extracts each row's geometry into the source's existing geo column using the current
		/// ColumnSpecs. It applies the input and coordinate transforms to every extracted geometry;
		/// there is no Tag check, unlike ImportData. The bounds and dimension counts are not
		/// touched. DataSets are handled one table at a time through a recursive call, and any
		/// other source type is ignored.
		/// </summary>
		private void ApplyGeometryColumns(object oSource)
		{
			DataTable oTable = oSource as DataTable;
			if (oTable != null)
			{
				// A table without a geo column has nothing to rebuild, so the method returns at
				// once.
				Int32 iSpec = DataSetExtensions.GeoColumnIndex(oTable);
				
				// if no spec, then we skip this becasue there's nothing to update.
				if (iSpec == -1)
				{
					return;
				}

				// The same fallback applies as in ImportData: point specification, then WKT from
				// "_geo!G", then from "_geo". If all fail, the geo type is reset to Default and an
				// exception is thrown.
				if (this.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default)
				{
					this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
					if (!this.ColumnSpecs.Setup(oTable))
					{
						this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.WKT;
						this.ColumnSpecs.CustomColumn = "_geo!G";

						if (!this.ColumnSpecs.Setup(oTable))
						{
							this.ColumnSpecs.CustomColumn = "_geo";

							if (!this.ColumnSpecs.Setup(oTable))
							{
								this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;
								throw new SpatialVUException("Could not find geographic column... sorry");
							}
						}
					}
				}
				else
				{
					if (!this.ColumnSpecs.Setup(oTable))
					{
						throw new SpatialVUException("Could not find/setup geographic column: " + this.ColumnSpecs.ErrorMessage);
					}
				}

				bool bDoTransform = this.InputTransform.Count > 0;

				oTable.RespondToEvents(false);

				// Deleted and detached rows are skipped. Unchanged rows are accepted after the
				// write so they stay Unchanged.
				for (int row = 0; row < oTable.Rows.Count; row++)
				{
					DataRow dr = oTable.Rows[row];
					DataRowState rowState = dr.RowState;
					if (rowState == DataRowState.Deleted || rowState == DataRowState.Detached)
					{
						continue;
					}
					else
					{
						try
						{
							Geometry geo = this.ColumnSpecs.ExtractGeometry(dr);
							if (geo == null)
							{
								geo = new Geometry();
							}

							if (bDoTransform)
							{
								geo.TransformInPlace(inputTransform.Result);
							}

							if (coordinateTransformation != null)
							{
								geo.TransformCoordinateSystemInPlace(coordinateTransformation);
							}

							dr[iSpec] = geo;
							geo.Tag = dr;
							
							// Commit the changes
							switch (rowState)
							{
								case DataRowState.Unchanged:
									dr.AcceptChanges();
									break;
								case DataRowState.Added:
									break;
								case DataRowState.Modified:
									break;
							}
						}
						catch (System.Exception ex)
						{
							// Events are turned back on before the error leaves, so a failed row
							// does not leave the table silent.
							oTable.RespondToEvents(true);
							throw new SpatialVUException("Geometry.FromBinary() error in row " + oTable.Rows.IndexOf(dr).ToString() + ", Reason:" + ex.Message, ex);
						}
					}
				}

				oTable.RespondToEvents(true);
				// Re-indexing follows the rewrite so lookups use the newly written geometries.
				ReIndex();

				return;
			}

			IRowSet oRowSet = oSource as IRowSet;
			if (oRowSet != null)
			{
				Int32 iSpec = oRowSet.Table.GeoColumnIndex();
				
				// if no spec, then we skip this becasue there's nothing to update.
				if (iSpec == -1)
				{
					return;
				}

				if (this.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default)
				{
					this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
					if (!this.ColumnSpecs.Setup(oRowSet.Table))
					{
						this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.WKT;
						this.ColumnSpecs.CustomColumn = "_geo!G";

						if (!this.ColumnSpecs.Setup(oRowSet.Table))
						{
							this.ColumnSpecs.CustomColumn = "_geo";

							if (!this.ColumnSpecs.Setup(oRowSet.Table))
							{
								this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;
								throw new SpatialVUException("Could not find geographic column... sorry");
							}
						}
					}
				}
				else
				{
					if (!this.ColumnSpecs.Setup(oRowSet.Table))
					{
						throw new SpatialVUException("Could not find/setup geographic column: " + this.ColumnSpecs.ErrorMessage);
					}
				}

				bool bDoTransform = this.InputTransform.Count > 0;

				// Unlike the table branch, row-set rows are not filtered by state. Nothing has to
				// be restored on failure before the first error is thrown.
				foreach (IRow r in oRowSet)
				{
					try
					{
						Geometry geo = this.ColumnSpecs.ExtractGeometry(r);
						if (geo == null)
						{
							geo = new Geometry();
						}

						if (bDoTransform)
						{
							geo.TransformInPlace(inputTransform.Result);
						}
						
						if (coordinateTransformation != null)
						{
							geo.TransformCoordinateSystemInPlace(coordinateTransformation);
						}

						r.Item[iSpec] = geo;
						geo.Tag = r;
					}
					catch (System.Exception ex)
					{
						throw new SpatialVUException(String.Format("Error at row {0}: {1}", r.Index, ex.Message), ex);
					}
				}    // end row traversal

				ReIndex();

				return;
			}

			DataSet oDataSet = oSource as DataSet;
			if (oDataSet != null)
			{
				foreach (DataTable dt in oDataSet.Tables)
				{
					this.ApplyGeometryColumns(dt);
				}
			}
		}
		#endregion

		#region Text properties
		/// <summary>
		/// Width of text borders
		/// </summary>
		[Category("Text"), Description("Width of text borders")]
		public int TextBorderWidth
		{
			// Every Text property reads and writes currentTheme directly. Replacing the current
			// theme changes the values these properties report.
			get { return currentTheme.TextBorderWidth; }
			set { currentTheme.TextBorderWidth = value; }
		}

		/// <summary>
		/// Padding around text between text and border
		/// </summary>
		[Category("Text"), Description("Padding around text between text and border")]
		public int TextPadding
		{
			get { return currentTheme.TextPadding; }
			set { currentTheme.TextPadding = value; }
		}

		/// <summary>
		/// Colour of text border
		/// </summary>
		[Category("Text"), Description("Colour of text border")]
		public Color TextBorderColor
		{
			get { return currentTheme.TextBorderColor; }
			set { currentTheme.TextBorderColor = value; }
		}

		/// <summary>
		/// Width of text halo
		/// </summary>
		[Category("Text"), Description("Width of text halo")]
		public int TextHaloWidth
		{
			get { return currentTheme.TextHaloWidth; }
			set { currentTheme.TextHaloWidth = value; }
		}

		/// <summary>
		/// Colour of text halo
		/// </summary>
		[Category("Text"), Description("Colour of text halo")]
		public Color TextHaloColour
		{
			get { return currentTheme.TextHaloColour; }
			set { currentTheme.TextHaloColour = value; }
		}

		/// <summary>
		/// Colour of text background
		/// </summary>
		[Category("Text"), Description("Colour of text background")]
		public Color TextBackgroundColor
		{
			get { return currentTheme.TextBackgroundColor; }
			set { currentTheme.TextBackgroundColor = value; }
		}

		/// <summary>
		/// Use themed colour for text background
		/// </summary>
		[Category("Text"), Description("Use themed colour for text background")]
		public bool UseThemeColourForTextBackGround
		{
			get { return currentTheme.UseThemeColourForTextBackGround; }
			set { currentTheme.UseThemeColourForTextBackGround = value; }
		}

		/// <summary>
		/// Format string for text labels
		/// </summary>
		[Category("Text"), Description("Format string for text labels")]
		public string TextFormat
		{
			get { return currentTheme.TextFormat; }
			set { currentTheme.TextFormat = value; }
		}
		#endregion
	} // end class VU::Layer
} // end namespace BrireLix.Spatial.VU
