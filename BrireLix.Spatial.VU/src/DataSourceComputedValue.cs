/*
 * Evaluates a user expression over each record of a layer's data, whether a DataTable, a row set,
 * a 3D grid or a raster band. Compile must run after Layer and Expression are set: it resets
 * earlier state and chooses one script wrapper by data type, or for rasters reads an atBand_n band
 * number. The GetValue overloads then feed a row, index or grid cell to that wrapper, and
 * GetValues, GetNumericRange and GetHistogram build statistics on top of them. FieldNames,
 * BaseExpressions and RelatedExpressions list the names a user can put into an expression.
 */
namespace BrireLix.Spatial.VU
{
	using BrireLix.Spatial.Tabular;
	using BrireLix.Spatial.VU.Layers;
	using Jint;
	using System;
	using System.Collections.Generic;
	using System.Data;

	public partial class DataSourceComputedValue
	{
		private Layer sourceLayer;
		private string expressionText = string.Empty;
		private string errorMessage = string.Empty;

		/// <summary>
		/// At most one of the three wrappers is set after Compile; GetValue(int) checks them in the
		/// order grid, DataRow, table row.
		/// </summary>
		private Layer.DataRowWrapper dataRowWrapper;
		private Layer.GridZWrapper gridWrapper;
		private Layer.TableRowWrapper tableRowWrapper;

		/// <summary>
		/// Band number parsed from atBand_n; zero means the expression is not a raster band
		/// reference.
		/// </summary>
		private int bandCount;

		private int errorLineNumber;

		private bool dataAvailable;

		private DataTable dataTable;
		private GridZ gridSource;
		private ITable tableSource;

		private Layer fallbackLayer;
		private DataTable schemaTable;

		private List<string> fieldNames = new List<string>();

		public DataSourceComputedValue(Layer layer)
		{
			this.sourceLayer = layer;
			// The DataTable and ITable views are cached here and refreshed only by the Layer
			// setter; GetValue(int) indexes these caches, so replacing layer.Data later leaves
			// them pointing at the old data.
			this.dataTable = sourceLayer?.Data as DataTable;
			this.tableSource = sourceLayer?.Data as ITable;
		}

		public Layer Layer
		{
			get { return sourceLayer; }
			set
			{
				sourceLayer = value;
				this.dataTable = sourceLayer?.Data as DataTable;
				this.tableSource = sourceLayer?.Data as ITable;
			}
		}

		public string Expression
		{
			get { return expressionText; }
			set { expressionText = value; }
		}

		public string ErrorString
		{
			get { return errorMessage; }
		}

		public int ErrorLine
		{
			get { return errorLineNumber; }
			set { errorLineNumber = value; }
		}

		/// <summary>
		/// True only after a Compile that created a wrapper or found a band number of 1 or more.
		/// </summary>
		public bool HasData
		{
			get { return dataAvailable; }
		}
 
		public static bool IsNumeric(object val)
		{
			if (val == null)
			{
				return false;
			}

			Type t = val.GetType();
			// IsAssignableFrom on value types matches only the exact type, so short, ushort, uint,
			// ulong and sbyte values give false.
			return (typeof(decimal).IsAssignableFrom(t) ||
							typeof(double).IsAssignableFrom(t) ||
							typeof(float).IsAssignableFrom(t) ||
							typeof(long).IsAssignableFrom(t) ||
							typeof(byte).IsAssignableFrom(t) ||
							typeof(int).IsAssignableFrom(t));
		}

		/// <summary>
		/// Return a list of expressions available as a starting point. Includes row of the data-source and  any linked records
		/// </summary>
		/// <returns></returns>
		public List<Tuple<string, Type>> BaseExpressions()
		{
			// Get the fields from the main table
			List<Tuple<string, Type>> expressions = new List<Tuple<string, Type>>();
			// Result order is grid variables as Grid["name"], raster bands as bare atBand_n names,
			// then table and calculated columns as Row["name"]; a column Depth becomes
			// Row["Depth"].
			foreach (Tuple<string, Type> ft in FieldNames(false, false, true, false))
			{
				expressions.Add(Tuple.Create($"Grid[\"{ft.Item1}\"]", ft.Item2));
			}
			foreach (Tuple<string, Type> ft in FieldNames(false, false, false, true))
			{
				expressions.Add(Tuple.Create($"{ft.Item1}", ft.Item2));
			}
			foreach (Tuple<string, Type> ft in FieldNames(true, true, false, false))
			{
				expressions.Add(Tuple.Create($"Row[\"{ft.Item1}\"]", ft.Item2));
			}

			return expressions;
		}

		public List<Tuple<string, Type>> FieldNames(bool table, bool calculated, bool grid, bool raster)
		{
			List<Tuple<string, Type>> expressions = new List<Tuple<string, Type>>();
			if (sourceLayer == null)
			{
				return expressions;
			}

			// Raster layers list atBand_1 up to the band count of item 0, and only when the layer
			// holds at least one item.
			if (sourceLayer.Loader is IRaster gr)
			{
				// A rasters variables are the 'atBand_n' ones
				// Get the fields from the main table
				if (raster && (sourceLayer.Count > 0))
				{
					for (int i = 1; i <= gr.BandCount(0); i++)
					{
						expressions.Add(Tuple.Create($"atBand_{i}", typeof(double)));
					}
				}
			}
			else if (sourceLayer.Data is GridZ gz)
			{
				// No other sources
				if (grid)
				{
					foreach (IGridVariable gsl in gz.Variables)
					{
						expressions.Add(Tuple.Create(gsl.Name, gsl.ComponentType));
					}
				}

				// Grid layers return here, so calculated columns are never listed for them.
				return expressions;
			}
			else
			{
				// Get the fields from the main table
				if (sourceLayer?.DataSchema is DataTable dtbl)
				{
					if (table)
					{
						foreach (DataColumn dc in dtbl.Columns)
						{
							expressions.Add(Tuple.Create(dc.ColumnName, dc.DataType));
						}
					}
				}
			}

			// Add the calculated fields.
			if (calculated)
			{
				foreach (CalculatedColumn cc in sourceLayer.CalculatedColumns)
				{
					expressions.Add(Tuple.Create(cc.Name, (Type)cc.ColumnSystemType));
				}
			}

			return expressions;
		}

		/// <summary>
		/// Return a list of expressions available. Includes where clauses for linked records
		/// </summary>
		/// <returns></returns>
		public List<Tuple<string, Type>> PossibleExpressions()
		{
			List<Tuple<string, Type>> expressions = new List<Tuple<string, Type>>();
			expressions.AddRange(BaseExpressions());

			// Get the fields from the parent tables
			expressions.AddRange(RelatedExpressions("Row"));

			return expressions;
		}

		public List<Tuple<string, Type>> RelatedExpressions(string prefix)
		{
			List<Tuple<string, Type>> results = new List<Tuple<string, Type>>();

			int depth = 0;
			// depth is shared by reference over the whole walk.
			AppendRelatedFields(sourceLayer.Data as DataTable, prefix, results, ref depth);

			return results;
		}

		private static void AppendRelatedFields(DataTable dt, string prefix, List<Tuple<string, Type>> results, ref int depth)
		{
			if (dt == null)
			{
				return;
			}

			// The counter only grows, so it limits the total number of tables visited to 1000
			// across all branches, which also ends a walk where relations lead back to an earlier
			// table.
			if (++depth > 1000)
			{
				return;
			}

			foreach (DataRelation dtr in dt.ParentRelations)
			{
				// Each parent level adds a FindParent step to the prefix, giving
				// Row.FindParent("R1")["Name"] and then
				// Row.FindParent("R1").FindParent("R2")["Name"] for that parent's parent.
				string name = $"{prefix}.FindParent(\"{dtr.RelationName}\")";
				foreach (DataColumn dc in dtr.ParentTable.Columns)
				{
					results.Add(Tuple.Create($"{name}[\"{dc.ColumnName}\"]", dc.DataType));
				}

				AppendRelatedFields(dtr.ParentTable, name, results, ref depth);
			}
		}

		public bool Compile()
		{
			errorLineNumber = 0;
			bandCount = 0;
			dataRowWrapper = null;
			gridWrapper = null;
			tableRowWrapper = null;
			errorMessage = string.Empty;
			dataAvailable = false;

			// A missing layer or blank expression counts as success with no data, so callers must
			// check HasData to tell it apart from a usable expression.
			if (sourceLayer == null)
			{
				return true;
			}

			if (expressionText == null)
			{
				return true;
			}
			// The trimmed text is stored back, so Expression returns it trimmed afterwards.
			expressionText = expressionText.Trim();
			if (expressionText == string.Empty)
			{
				return true;
			}

			if (sourceLayer == null)
			{
				errorMessage = "No layer was specified to load";
				return false;
			}

			StringParser parser = new StringParser(expressionText);
			if (sourceLayer.Loader is IRaster)
			{
				// For rasters only an expression starting atBand_ followed by an integer of 1 or
				// more is usable, so atBand_2 selects band 2; anything else returns true with no
				// data and bandCount back at 0.
				if (parser.Pass("atBand_") && parser.PassInt(ref bandCount))
				{
					if (bandCount >= 1)
					{
						dataAvailable = true;
						return true;
					}
					bandCount = 0;
				}

				return true;
			}

			try
			{
				if (sourceLayer.Data is DataTable)
				{
					// The wrapper is made without a row; GetValue assigns one before each
					// evaluation.
					dataRowWrapper = new Layer.DataRowWrapper(null);
					dataRowWrapper.Script = expressionText;
					dataAvailable = true;
					return true;
				}

				if (sourceLayer.Data is IRowSet)
				{
					tableRowWrapper = new Layer.TableRowWrapper(null);
					tableRowWrapper.Script = expressionText;
					dataAvailable = true;
					return true;
				}

				if (sourceLayer.Data is GridZ gz)
				{
					this.gridWrapper = new Layer.GridZWrapper(gz);
					this.gridWrapper.Script = expressionText;
					dataAvailable = true;
					return true;
				}
				// Data of any other type fails Compile with this message.
				errorMessage = $"The layer data [{sourceLayer.Data.GetType()}]";
				return false;
			}
			catch (Acornima.ParseErrorException e)
			{
				this.errorMessage = e.Message;
				this.errorLineNumber = e.LineNumber;
				return false;
			}
			catch (Exception e)
			{
				this.errorMessage = e.Message;
				this.errorLineNumber = 0;
				return false;
			}
		}

		/// <summary>
		/// The index is a grid index or a row position in the cached DataTable or ITable, depending
		/// on the wrapper; a raster band expression or an uncompiled one yields null.
		/// </summary>
		public object GetValue(int indexInSource)
		{
			if (gridWrapper != null)
			{
				gridWrapper.Index = indexInSource;
				return gridWrapper.Evaluate();
			}
			else if (dataRowWrapper != null)
			{
				dataRowWrapper.Row = dataTable.Rows[indexInSource];
				return dataRowWrapper.Evaluate();
			}
			else if (tableRowWrapper != null)
			{
				tableRowWrapper.Row = tableSource.Rows[indexInSource];
				return tableRowWrapper.Evaluate();
			}

			return null;
		}

		/// <summary>
		/// Dispatches on the runtime type; any other object yields null.
		/// </summary>
		public object GetValue(object obj)
		{
			if (obj is DataRow dr)
			{
				return GetValue(dr);
			}

			if (obj is IRow ir)
			{
				return GetValue(ir);
			}

			return null;
		}

		/// <summary>
		/// Evaluates only when Compile chose the DataTable wrapper; otherwise it returns null even
		/// for a valid row.
		/// </summary>
		public object GetValue(DataRow dr)
		{
			if (this.dataRowWrapper != null)
			{
				this.dataRowWrapper.Row = dr;
				return this.dataRowWrapper.Evaluate();
			}

			return null;
		}

		public object GetValue(IRow dr)
		{
			if (this.tableRowWrapper != null)
			{
				this.tableRowWrapper.Row = dr;
				return this.tableRowWrapper.Evaluate();
			}

			return null;
		}

		/// <summary>
		/// Cell lookup by grid indexes, null unless the expression was compiled for a grid layer.
		/// </summary>
		public object GetValue(int ix, int iy, int iz)
		{
			if (gridWrapper == null)
			{
				return null;
			}

			return gridWrapper.GetValue(ix, iy, iz);
		}

		/// <summary>
		/// Statistical methods
		/// cnt is how many buckets to make in the histogram
		/// </summary>
		/// <param name="cnt"></param>
		/// <returns></returns>
		public Histogram GetHistogram(int cnt)
		{
			// The seeds are inverted extremes so the first value sets both ends; with no data the
			// histogram is built from these seeds unchanged.
			double min = double.MaxValue;
			double max = double.MinValue;
			GetNumericRange(ref min, ref max, out int nullCount);

			// A raster band uses the raster's own histogram with cnt buckets, copied into buckets
			// numbered from 1.
			if ((sourceLayer.Loader is IRaster gr) && (bandCount > 0))
			{
				// a raster calc column (i.e. atBand_n)
				int[] bs = gr.Histogram(0, bandCount, min, max, true, cnt);
				Histogram hist = new Histogram(min, max, bs.Length);
				for (int i = 0; i < bs.Length; i++)
				{
					HistogramBucket hb = hist.Bucket(i + 1);
					hb.SetCount(bs[i]);
				}
				return hist;
			}

			// Other sources get ten times the requested bucket count, so cnt 5 gives 50 buckets;
			// null and DBNull values are skipped.
			Histogram h = new Histogram(min, max, cnt * 10);
			foreach (object o in GetValues())
			{
				if ((o != null) && (o != System.DBNull.Value))
				{
					h.Add(Convert.ToDouble(o));
				}
			}

			return h;
		}

		/// <summary>
		/// Get the min and max values
		/// </summary>
		/// <param name="min"></param>
		/// <param name="max"></param>
		public void GetNumericRange(ref double min, ref double max, out int nullCount)
		{
			// The range passed in is only widened, so callers seed min high and max low. Values 3,
			// null, 7 with seeds double.MaxValue and double.MinValue give min 3, max 7 and
			// nullCount 1; NaN results are skipped without counting as null.
			nullCount = 0;
			if (!dataAvailable)
			{
				return;
			}

			// A raster band overwrites min and max with the raster's own statistics, and nulls are
			// never counted there.
			if ((bandCount > 0) && (sourceLayer.Count > 0))
			{
				if (sourceLayer.Loader is IRaster r)
				{
					r.Stats(0, bandCount, out min, out max, out double avg, out double sd);
					nullCount = 0;
				}

				return;
			}

			// Get a comparison range
			foreach (object o in GetValues())
			{
				if ((o != null) && (o != System.DBNull.Value))
				{
					double d = NumberFormatter.ObjectToDouble(o);
					if (!double.IsNaN(d))
					{
						min = Math.Min(d, min);
						max = Math.Max(d, max);
					}
				}
				else
				{
					// Nulls are ignored for comparison
					nullCount++;
				}
			}
		}

		/// <summary>
		/// Enumerate the values
		/// </summary>
		/// <returns></returns>
		public IEnumerable<object> GetValues()
		{
			// Values are computed lazily as the caller enumerates, one GetValue(i) per layer item
			// from 0 to Count - 1, so each pass evaluates the expression again.
			for (int i = 0; i < sourceLayer.Count; i++)
			{
				// Get the value
				yield return GetValue(i);
			}
		}

		private object GetGridValue(int ix, int iy, int iz)
		{
			return gridWrapper.GetValue(ix, iy, iz);
		}

		/// <summary>
		/// Splits text of the form field/linked/aggregation, such as Depth/Owner/Sum, into its
		/// parts; the linked part is read only after a slash and the aggregation only after a
		/// second slash.
		/// </summary>
		public class FieldName
		{
			private string fieldName = string.Empty;
			private string linkedFieldName = string.Empty;
			private string aggregationFunction = string.Empty;
			private string rawExpression = string.Empty;

			public FieldName(string expr)
			{
				this.rawExpression = expr;
				StringParser lstrPar = new StringParser(this.rawExpression);

				// Single table
				if (lstrPar.PassVariableName(ref this.fieldName) && lstrPar.Pass("/"))
				{
					// Linked table
					if (!lstrPar.PassVariableName(ref this.linkedFieldName))
					{
						// Invalid link
						return;
					}

					if (lstrPar.Pass("/"))
					{
						// aggregate function name
						lstrPar.PassVariableName(ref this.aggregationFunction);
					}
				}
			}

			public string Name
			{
				get { return fieldName; }
			}

			public string LinkedName
			{
				get { return linkedFieldName; }
			}

			public string Agggregation
			{
				get { return aggregationFunction; }
			}

			public string Expression
			{
				get { return rawExpression; }
			}

			public override string ToString()
			{
				return rawExpression;
			}
		}
	}
}
