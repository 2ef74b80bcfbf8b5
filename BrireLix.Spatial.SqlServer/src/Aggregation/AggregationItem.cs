/*
 * Describes one aggregation of a named field with an output name, and converts it to and from
 * "Aggregation:Field:NewName" text. Setting Field or Aggregation fills NewName as
 * "Field_Aggregation" when NewName is blank, the aggregation is not 0 and the field is not blank.
 * Once NewName holds text, later changes to Field or Aggregation leave it alone.
 */
using System;
using System.Linq;
using System.Text;
using BrireLix.Spatial.SqlServer;
namespace BrireLix.Spatial.SqlServer.Aggregation
{
	public class AggregationItem
	{
		private AggregationEnum _Aggregation;

		private string _Field = "";

		private string _NewName = "";

		private bool _Proportional = true;

		public AggregationItem()
		{
		}

		public string Field
		{
			get
			{
				return _Field;
			}
			set
			{
				_Field = value;
				SetAutoNewName();
			}
		}

		public AggregationEnum Aggregation
		{
			get
			{
				return _Aggregation;
			}
			set
			{
				_Aggregation = value;
				SetAutoNewName();
			}
		}

		public string NewName
		{
			get
			{
				return _NewName;
			}
			set
			{
				_NewName = value;
			}
		}

		public bool Proportional
		{
			get
			{
				return _Proportional;
			}
			set
			{
				_Proportional = value;
			}
		}

		private void SetAutoNewName()
		{
			if (string.IsNullOrWhiteSpace(_NewName) && _Aggregation != 0 && !string.IsNullOrWhiteSpace(_Field))
			{
				_NewName = string.Format("{0}_{1}", _Field, _Aggregation);
			}
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(_Aggregation.ToString());
			stringBuilder.Append(':');
			stringBuilder.Append(_Field);
			stringBuilder.Append(':');
			stringBuilder.Append(_NewName);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The aggregation goes straight into its backing field, so only the Field setter fires the
		/// automatic name, and a third part then replaces that name. An empty third part, which
		/// ToString writes for a blank NewName, sets NewName back to blank, and any parts after the
		/// third are ignored.
		/// </summary>
		public void FromString(string str)
		{
			_NewName = "";
			string[] array = str.Split(':');
			if (array.Length < 2)
			{
				throw new Exception("Invalid aggregation item. Not enough parts");
			}
			if (!Enum.TryParse<AggregationEnum>(array[0], out _Aggregation))
			{
				throw new Exception("Invalid aggregation");
			}
			Field = array[1];
			if (array.Length > 2)
			{
				NewName = array[2];
			}
		}
	}
}
