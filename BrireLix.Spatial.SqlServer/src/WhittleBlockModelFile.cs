/*
 * Reads a block model from a text file whose layout is described by a separate parameter file, and
 * turns it into records or a DataTable. ReadParameterFile runs first inside Open: it fills the
 * grid increments, origin, counts, rock type names and element names, and sizes the per-record
 * arrays. Open then checks whether the data file uses comma-separated or fixed-width lines. Each
 * Read call parses one block header and its parcel lines into the shared fields. PopulateDataRow
 * copies those fields into a row whose columns MakeDataTable laid out in the same order, so those
 * two methods must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
	public class WhittleBlockModelFile : IDisposable
	{
		public WhittleBlockModelFile()
		{
		}
		/// <summary>
		/// Counter reset by Open; nothing shown increments it.
		/// </summary>
		private	int						recordCount;
		/// <summary>
		/// Parser over the data file, set by Open and cleared by Close; Read throws while it is
		/// null.
		/// </summary>
		private StreamParser			sp;
		private	StreamReader			file;
		private	double					totalMass;

		private double					xInc;
		private double					yInc;
		private double					zInc;

		/// <summary>
		/// Grid origin from line type 1 of the parameter file; XC, YC and ZC add index times
		/// increment to it.
		/// </summary>
		private double					xOrigen;
		private double					yOrigen;
		private double					zOrigen;

		private int						nx;
		private int						ny;
		private int						nz;

		/// <summary>
		/// Indices of the block most recently read; XC, YC and ZC are derived from them.
		/// </summary>
		private int						ix;
		private int						iy;
		private int						iz;

		List<string>					rockTypes = new List<string>();
		List<string>					elements = new List<string>();

		/// <summary>
		/// One slot per rock type, summed over the parcels of the current block and zeroed at the
		/// start of each Read.
		/// </summary>
		double[]						rockTypeMasses;
		/// <summary>
		/// One slot per element position, zeroed at the start of each Read and then filled from the
		/// parcel lines.
		/// </summary>
		double[]						elementValues;


		private double					posMiningCAF;
		private double					posProcessingCAF;

		private int						zone;

		/// <summary>
		/// True when the data file's lines are comma-separated, false for fixed-width columns;
		/// chosen in Open.
		/// </summary>
		private	bool					profLine;

		public int RecordNumber { get { return recordCount; } }

		public double TotalMass { get { return totalMass; } set { totalMass = value; } }

		public double XInc
		{
			get
			{
				return xInc;
			}
			set
			{
				xInc = value;
			}
		}

		public double YInc
		{
			get
			{
				return yInc;
			}
			set
			{
				yInc = value;
			}
		}

		public double ZInc
		{
			get
			{
				return zInc;
			}
			set
			{
				zInc = value;
			}
		}

		/// <summary>
		/// Example: with an origin of 1000, an increment of 10 and IX of 3, XC is 1000 + 3 * 10 =
		/// 1030.
		/// </summary>
		public double XC
		{
			get
			{
				return xOrigen + IX * xInc;
			}
		}

		public double YC
		{
			get
			{
				return yOrigen + IY * yInc;
			}
		}

		public double ZC
		{
			get
			{
				return zOrigen + IZ * zInc;
			}
		}

		public double XMOrigen
		{
			get
			{
				return xOrigen;
			}
			set
			{
				xOrigen = value;
			}
		}

		public double YMOrigen
		{
			get
			{
				return yOrigen;
			}
			set
			{
				yOrigen = value;
			}
		}

		public double ZMOrigen
		{
			get
			{
				return zOrigen;
			}
			set
			{
				zOrigen = value;
			}
		}

		public int XCount { get { return nx; } set { nx = value; } }
		public int YCount { get { return ny; } set { ny = value; } }
		public int ZCount { get { return nz; } set { nz = value; } }

		public int IX { get { return ix; } set { ix = value; } }
		public int IY { get { return iy; } set { iy = value; } }
		public int IZ { get { return iz; } set { iz = value; } }

		public IList<string> RockTypes { get { return rockTypes; } }
		public IList<string> Elements { get { return elements; } }

		/// <summary>
		/// Returns the live array, so its contents change on the next Read.
		/// </summary>
		public double[] RockTypeMasses { get { return rockTypeMasses; } }

		public double[] ElementValues { get { return elementValues; } }

		public double PosMiningCAF { get { return posMiningCAF; } set { posMiningCAF = value; } }

		public double PosProcessingCAF { get { return posProcessingCAF; } set { posProcessingCAF = value; } }

		public int Zone { get { return zone; } set { zone = value; } }

		/// <summary>
		/// Skips every line whose first character is one of ' * ! or ". With skipStarStar set, the
		/// current line is passed first, which throws away whatever is left of a line after its
		/// fields were parsed.
		/// </summary>
		private void SkipComment(StreamParser sp, bool skipStarStar)
		{
			if (skipStarStar)
				sp.PassLine();
			while(!sp.End && "'*!\"" .IndexOf(sp.CurrChar()) >= 0)
				sp.PassLine();
		}

		/// <summary>
		/// Line type 1 must come first and give the X, Y and Z increments and origin. Line type 2
		/// must come next and give the X, Y and Z counts. Later lines of type 21 add a rock type
		/// name. Lines of type 18 give a name and then a 1-based position from 1 to 10. Other types
		/// are skipped.
		/// </summary>
		public void ReadParameterFile(string path)
		{
			using (StreamReader file = File.OpenText(path))
			{
				StreamParser sp = new StreamParser(file, 512000);
				int lineNumber = 0;

				SkipComment(sp, false);
				if (!sp.PassInt(ref lineNumber) || lineNumber != 1)
					throw new SpatialVUException("Expected line type 1 in Whittle parameter file");
				sp.Pass(",", false);
				if (!sp.PassDouble(ref xInc))
					throw new SpatialVUException("Expected X size in Whittle parameter file");
				sp.Pass(",", false);
				if (!sp.PassDouble(ref yInc))
					throw new SpatialVUException("Expected Y size in Whittle parameter file");
				sp.Pass(",", false);
				if (!sp.PassDouble(ref zInc))
					throw new SpatialVUException("Expected Z size in Whittle parameter file");
				sp.Pass(",", false);
				if (!sp.PassDouble(ref xOrigen))
					throw new SpatialVUException("Expected X origen in Whittle parameter file");
				sp.Pass(",", false);
				if (!sp.PassDouble(ref yOrigen))
					throw new SpatialVUException("Expected Y origen in Whittle parameter file");
				sp.Pass(",", false);
				if (!sp.PassDouble(ref zOrigen))
					throw new SpatialVUException("Expected Z origen in Whittle parameter file");

				SkipComment(sp, true);
				if (!sp.PassInt(ref lineNumber) || lineNumber != 2)
					throw new SpatialVUException("Expected line type 2 in Whittle parameter file");
				sp.Pass(",", false);
				if(!sp.PassInt(ref nx))
					throw new SpatialVUException("Expected X count in Whittle parameter file");
				sp.Pass(",", false);
				if (!sp.PassInt(ref ny))
					throw new SpatialVUException("Expected Y count in Whittle parameter file");
				sp.Pass(",", false);
				if (!sp.PassInt(ref nz))
					throw new SpatialVUException("Expected Z count in Whittle parameter file");

				// Clearing first means a repeated call replaces the lists instead of appending to
				// them.
				rockTypes.Clear();
				elements.Clear();
				while (true)
				{
					SkipComment(sp, true);

					if (sp.End)
						break;
					if(!sp.PassInt(ref lineNumber))
						throw new SpatialVUException("Expected line number Whittle parameter file");

					if (lineNumber == 21)
						rockTypes.Add(sp.PassWord());
					else if (lineNumber == 18)
					{
						sp.PassSpace();
						string s = sp.PassDelimeted(' ');
						int index = 0;
						sp.PassInt(ref index);
						// A position outside 1 to 10, or one that fails to parse, drops the name.
						// Gaps are padded with empty names. For example, position 3 on an empty
						// list gives "", "", name.
						if (index >= 1 && index <= 10)
						{
							index -= 1;
							while (elements.Count <= index)
								elements.Add("");
							elements[index] = s;
						}
					}
				}
				file.Close();
			}
			// The arrays are sized from the lists just read, so Read fills exactly one slot per
			// rock type and per element.
			elementValues = new double[elements.Count];
			rockTypeMasses = new double[rockTypes.Count];
		}

		public void Open(string path, string parPath)
		{
			// The parameter file is read first because Read needs the arrays it sizes.
			ReadParameterFile(parPath);

			recordCount = 0;

			file = File.OpenText(path);
			sp = new StreamParser(file, 512000);
			// This peeks at a line to test it for a comma. Resetting Position to 0 afterwards
			// makes the first Read start again from the top of the file.
			SkipComment(sp, true);
			string title = sp.PassLine();
			profLine = title.IndexOf(',') >= 0;
			sp.Position = 0;
		}

		/// <summary>
		/// Reads every block into a new table. Wrapping the load in BeginLoadData and EndLoadData
		/// and then calling AcceptChanges leaves every row in the Unchanged state.
		/// </summary>
		public static DataTable FillDataTable(string path, string parPath)
		{
			using (WhittleBlockModelFile file = new WhittleBlockModelFile())
			{
				file.Open(path, parPath);

				DataTable table = file.MakeDataTable();
				table.BeginLoadData();

				while(file.Read())
				{
					DataRow dr = table.NewRow();
					file.PopulateDataRow(dr);
					table.Rows.Add(dr);
				}
				file.Close();
				table.EndLoadData();
				table.AcceptChanges();

				return table;
			}
		}

		/// <summary>
		/// Writes by position, so the order here must match the column order in MakeDataTable.
		/// </summary>
		public void PopulateDataRow(DataRow dr)
		{
			int index = 0;
			dr[index++] = XC;
			dr[index++] = YC;
			dr[index++] = ZC;
			dr[index++] = ix;
			dr[index++] = iy;
			dr[index++] = iz;
			dr[index++] = totalMass;
			dr[index++] = posMiningCAF;
			dr[index++] = posProcessingCAF;

			foreach (double d in rockTypeMasses)
				dr[index++] = d;
			foreach (double d in elementValues)
				dr[index++] = d;
		}

		public DataTable MakeDataTable()
		{

			DataTable table = new DataTable();
			table.Columns.Add("XC", typeof(double));
			table.Columns.Add("YC", typeof(double));
			table.Columns.Add("ZC", typeof(double));
			table.Columns.Add("IX", typeof(int));
			table.Columns.Add("IY", typeof(int));
			table.Columns.Add("IZ", typeof(int));
			table.Columns.Add("Mass", typeof(double));
			table.Columns.Add("MiningCAF", typeof(double));
			table.Columns.Add("ProcessingCAF", typeof(double));
			// Column names come from MakeColumname, applied to each rock type and then each
			// element name.
			foreach (string s in rockTypes)
				table.Columns.Add(table.MakeColumname(s), typeof(double));
			foreach (string s in elements)
				table.Columns.Add(table.MakeColumname(s), typeof(double));

			// These are expression columns with constant values, so every row shows the same grid
			// size, increment and origin. Invariant-culture formatting keeps the decimal point
			// readable by the expression parser.
			table.Columns.Add(table.MakeColumname("NX"), typeof(double), nx.ToString());
			table.Columns.Add(table.MakeColumname("NY"), typeof(double), ny.ToString());
			table.Columns.Add(table.MakeColumname("NZ"), typeof(double), nz.ToString());
			table.Columns.Add(table.MakeColumname("XInc"), typeof(double), xInc.ToString(CultureInfo.InvariantCulture));
			table.Columns.Add(table.MakeColumname("YInc"), typeof(double), yInc.ToString(CultureInfo.InvariantCulture));
			table.Columns.Add(table.MakeColumname("ZInc"), typeof(double), zInc.ToString(CultureInfo.InvariantCulture));

			table.Columns.Add(table.MakeColumname("XMOrigen"), typeof(double), xOrigen.ToString(CultureInfo.InvariantCulture));
			table.Columns.Add(table.MakeColumname("YMOrigen"), typeof(double), yOrigen.ToString(CultureInfo.InvariantCulture));
			table.Columns.Add(table.MakeColumname("ZMOrigen"), typeof(double), zOrigen.ToString(CultureInfo.InvariantCulture));

			return table;
        }

        /// <summary>
        /// Nulling file makes a second call do nothing. Nulling sp makes any later Read throw.
        /// </summary>
        public void Close()
		{
			if (file != null)
			{
				sp = null;
				file.Close();
				file = null;
			}
		}

		/// <summary>
		/// Returns false once only comment lines remain. Otherwise it parses one block header and
		/// the parcel count n it gives, then n parcel lines. For each parcel, the mass is added to
		/// the rock type whose name matches case-insensitively. A name matching no rock type adds
		/// nothing.
		/// </summary>
		public bool Read()
		{
			if (sp == null)
				throw new SpatialVUException("No Whittle file is open for reading");
			SkipComment(sp, false);
			if (sp.End)
				return false;
			if(profLine)
			{
				bool ok;
				if (sp.End)
					return false;
				// Comma form of the header: ix, iy, iz, parcel count, mining CAF, processing CAF,
				// total mass and zone. The first failure stops all later parses and throws. The
				// zone's result does not affect ok.
				ok = sp.PassInt(ref ix);
				sp.Pass(",", false);
				if (ok)
					ok = sp.PassInt(ref iy);
				sp.Pass(",", false);
				if (ok)
					ok = sp.PassInt(ref iz);
				int n = 0;
				sp.Pass(",", false);
				if (ok)
					ok = sp.PassInt(ref n);
				sp.Pass(",", false);
				if (ok)
					ok = sp.PassDouble(ref posMiningCAF);
				sp.Pass(",", false);
				if (ok)
					ok = sp.PassDouble(ref posProcessingCAF);
				sp.Pass(",", false);
				if (ok)
					ok = sp.PassDouble(ref totalMass);
				sp.Pass(",", false);
				if (ok)
					 sp.PassInt(ref zone);

				if (!ok)
					throw new SpatialVUException("Bad block header line");
				SkipComment(sp, true);

				for (int i = 0; i < rockTypeMasses.Length; i++)
					rockTypeMasses[i] = 0;

				for (int i = 0; i < elementValues.Length; i++)
					elementValues[i] = 0;

				// Each parcel line holds three integers that are read and ignored, a rock type
				// word, a mass, then element values. Values beyond the element count, or after one
				// fails to parse, are dropped.
				for (int i = 0; i < n; i++)
				{
					int tmp = 0;
					string rt;
					double d = 0;
					ok = sp.PassInt(ref tmp);
					sp.Pass(",", false);
					ok = ok && sp.PassInt(ref tmp);
					sp.Pass(",", false);
					ok = ok && sp.PassInt(ref tmp);
					sp.Pass(",", false);
					rt = sp.PassWord();
					sp.Pass(",", false);
					ok = ok && sp.PassDouble(ref d);
					sp.Pass(",", false);
					if (!ok)
						throw new SpatialVUException("Bad block parcel line");

					for (int j = 0; j < rockTypes.Count; j++)
					{
						if (String.Compare(rt, rockTypes[j], true) == 0)
							rockTypeMasses[j] += d;
					}

					int x = 0;
					while (!sp.EndOfLine)
					{
						if (x >= elementValues.Length)
							break;
						if (!sp.PassDouble(ref d))
							break;
						// Values are assigned, not summed, so a later parcel replaces an earlier
						// parcel's value at the same position.
						elementValues[x] = d;
						++x;
						sp.Pass(",", false);
					}

					SkipComment(sp, true);
				}
			}
			else
			{
				string line = sp.PassLine();
				// Fixed-width header: ix, iy and iz take 3 characters each from column 1, the
				// parcel count takes 2 from column 11, and three 10-character numbers start at 16,
				// 27 and 38. The last one ends at 48, hence the minimum length. A field that fails
				// to parse through int.TryParse becomes 0.
				if (line.Length < 48)
					throw new SpatialVUException("Bad Header line: " + sp.LineNumber.ToString());
				int.TryParse(line.Substring(1, 3), out ix);
				int.TryParse(line.Substring(4, 3), out iy);
				int.TryParse(line.Substring(7, 3), out iz);
				int n = 0;
				int.TryParse(line.Substring(11, 2), out n);
				NumberFormatter.TryParse(line.Substring(16, 10), out posMiningCAF);
				NumberFormatter.TryParse(line.Substring(27, 10), out posProcessingCAF);
				NumberFormatter.TryParse(line.Substring(38, 10), out totalMass);
				zone = 0;
				// The zone occupies columns 49 to 58, so it is read only when the line is at least
				// 59 long. Otherwise it stays 0.
				if (line.Length >= 59)
					int.TryParse(line.Substring(49, 10), out zone);

				for (int i = 0; i < rockTypeMasses.Length; i++)
					rockTypeMasses[i] = 0;

				for (int i = 0; i < elementValues.Length; i++)
					elementValues[i] = 0;

				for (int i = 0; i < n; i++)
				{
					SkipComment(sp, false);
					line = sp.PassLine();
					// A parcel line needs its rock type at columns 11 to 14 and its mass at 16 to
					// 25, so it must be at least 26 long.
					if (line.Length < 26)
						throw new SpatialVUException("Bad parcel line: " + sp.LineNumber.ToString());
					double d = 0;
					string rt = line.Substring(11, 4).Trim();
					NumberFormatter.TryParse(line.Substring(16, 10), out d);

					for (int j = 0; j < rockTypes.Count; j++)
					{
						if (String.Compare(rt, rockTypes[j], true) == 0)
							rockTypeMasses[j] += d;
					}

					// Element x occupies the 10 columns starting at 27 + 10x. For example, element
					// 2 needs a line length of at least 57. Parsing stops at the first short field
					// or failed parse.
					for (int x = 0; x < elementValues.Length && 27 + x * 10 + 10 <= line.Length; x++)
					{
						if (!NumberFormatter.TryParse(line.Substring(27 + 10 * x, 10), out d))
							break;
						elementValues[x] = d;
					}
				}
			}
			return true;
		}

		public void Dispose()
		{
			Close();
		}
	}
}
