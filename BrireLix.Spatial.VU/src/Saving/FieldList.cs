using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace BrireLix.Spatial.VU.Saving
{
	/// <summary>
	/// One column written when a layer is saved: the layer column (or calculated column) it is read
	/// from and the column name and type it is written as.
	/// </summary>
	public class Field
	{
		public string SourceField { get; set; } = string.Empty;
		public string TargetField { get; set; } = string.Empty;
		public Type Type { get; set; } = typeof(string);
		public bool TargetEditable { get; set; } = true;
		/// <summary>The source column a new field starts from, and whether the user may change it (set by the save handlers).</summary>
		public string SourceDefault { get; set; } = string.Empty;
		public bool SourceEditable { get; set; } = true;
		public bool PrimaryKey { get; set; }

		/// <summary>The owning list, whose DataSource the value is read from.</summary>
		internal FieldList Owner { get; set; }

		/// <summary>The source column's value in the given record of the owning list's layer.</summary>
		public object GetValue(int recordIndex)
		{
			Layer layer = Owner?.DataSource;
			if (layer?.Data is DataTable table)
			{
				string name = SourceField.Trim('[', ']');
				return layer.ColumnValue(name, table.Rows[recordIndex]);
			}
			return null;
		}

		public override string ToString() => SourceField + " -> " + TargetField;
	}

	/// <summary>Protection stored with a saved file.</summary>
	public class FileProtection
	{
		public bool IsProtected { get; set; }
		public string MachineLock { get; set; } = string.Empty;
		public DateTime Expiry { get; set; } = DateTime.MaxValue;
		public string Attribution { get; set; } = string.Empty;
	}

	/// <summary>
	/// The columns a save writes from a layer (DataSource) and which of its records: the save
	/// handlers walk the records, skip those ShouldSave refuses and write each field's value.
	/// </summary>
	public class FieldList : BindingList<Field>
	{
		private Layer dataSource;

		public FieldList()
		{
			AllowNew = true;
		}

		/// <summary>The layer whose records are saved. Setting it with an empty list maps every column to itself.</summary>
		public Layer DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				if (value != null && Count == 0)
				{
					foreach (string c in value.AllColumns())
					{
						Add(new Field { SourceField = c, TargetField = c, Type = value.GetColumnType(c) ?? typeof(string) });
					}
				}
			}
		}

		public bool SaveOnlySelected { get; set; }
		public bool SaveOnlyVisible { get; set; }
		/// <summary>After saving, the layer is pointed at the saved copy.</summary>
		public bool UpdateLayer { get; set; }
		public FileProtection Protection { get; set; } = new FileProtection();

		/// <summary>Starts a new protection for the save (the protection editor then sets its other fields).</summary>
		public void InitProtection(bool isProtected) => Protection = new FileProtection { IsProtected = isProtected };
		public string ValidationError { get; private set; } = string.Empty;
		public int ValidationErrorIndex { get; private set; } = -1;

		protected override void InsertItem(int index, Field item)
		{
			item.Owner = this;
			base.InsertItem(index, item);
		}

		/// <summary>Empties the list; the next DataSource fills it again.</summary>
		public void Reset()
		{
			Clear();
			dataSource = null;
			ValidationError = string.Empty;
			ValidationErrorIndex = -1;
		}

		public bool ContainsTarget(string target) => this.Any(f => string.Equals(f.TargetField, target, StringComparison.OrdinalIgnoreCase));

		/// <summary>The columns of the data source that may be mapped.</summary>
		public IList<string> SourceFields() => dataSource == null ? new List<string>() : dataSource.AllColumns().ToList();

		/// <summary>Every field needs a source and a target, and no target may repeat.</summary>
		public bool Validate()
		{
			for (int i = 0; i < Count; i++)
			{
				Field f = this[i];
				string error = string.IsNullOrWhiteSpace(f.SourceField) ? "A field has no source"
					: string.IsNullOrWhiteSpace(f.TargetField) ? "A field has no target name"
					: this.Take(i).Any(g => string.Equals(g.TargetField, f.TargetField, StringComparison.OrdinalIgnoreCase)) ? "Target name " + f.TargetField + " is used twice"
					: null;
				if (error != null)
				{
					ValidationError = error;
					ValidationErrorIndex = i;
					return false;
				}
			}
			ValidationError = string.Empty;
			ValidationErrorIndex = -1;
			return true;
		}

		/// <summary>Deleted records are never saved; with SaveOnlySelected only highlighted records, with SaveOnlyVisible only those the theme shows.</summary>
		public bool ShouldSave(int recordIndex)
		{
			if (dataSource == null || dataSource.IsDeleted(recordIndex))
			{
				return false;
			}
			if ((SaveOnlySelected || SaveOnlyVisible) && dataSource.Data is DataTable table)
			{
				DataRow row = table.Rows[recordIndex];
				int gi = table.GetGeometryColumnIndex();
				Geometry g = gi < 0 ? null : row[gi] as Geometry;
				if (SaveOnlySelected && (g == null || !g.Highlighted))
				{
					return false;
				}
				if (SaveOnlyVisible && (g == null || !g.Visible))
				{
					return false;
				}
			}
			return true;
		}
	}
}
