namespace BrireLix.Schedule.Core
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;
	using System.Xml;
	
	/// <summary>
	/// Time-varying values. This class associates a series of double-precision numbers
	/// to a corresponding unit of time (an index into a sequence of numbers).
	/// </summary>
	public class CalendarValues : IIdentified, INotifyPropertyChanged
	{
		private string cd = string.Empty;

		private ChangeIDDelegate ce;

		private string cf = string.Empty;

		private Calendar cg;

		private double[] ch;

		private PropertyChangedEventHandler ci;

		/// <summary>
		/// Create a new CalendarValues object.
		/// </summary>
		public CalendarValues()
		{
		}

		/// <summary>
		/// Create a new CalendarValues object.
		/// </summary>
		/// <param name="calendar">The calendar these values apply to.</param>
		public CalendarValues(Calendar calendar)
		{
			Calendar = calendar;
			// This handler reacts only to the unit changing; the Calendar setter above has already
			// subscribed the broader handler, so a unit change resizes twice with the same result.
			calendar.PropertyChanged += ck;
			// Sizes the value array to the calendar's unit count, keeping any existing values.
			cj(cg.Count);
		}

		/// <summary>
		/// The ID associated with these values.
		/// </summary>
		public string ID
		{
			get
			{
				return cd;
			}

			set
			{
				if ((ChangeID == null) || ChangeID(this, value))
				{
					cd = value;
					cj(StringTable.Get(-1376176580));
				}
			}
		}

		/// <summary>
		/// An optional callback function to be run before the <see cref="ID"/> is assigned. If this
		/// function returns false, the ID is rejected and the old ID remains.
		/// </summary>
		public ChangeIDDelegate ChangeID
		{
			get
			{
				return ce;
			}

			set
			{
				ce = value;
			}
		}

		/// <summary>
		/// A description of these values.
		/// </summary>
		public string Description
		{
			get
			{
				return cf;
			}

			set
			{
				cf = value;
				cj(StringTable.Get(-1376176587));
			}
		}

		/// <summary>
		/// The calendar that these values apply to.
		/// </summary>
		/// <value>The calendar.</value>
		public Calendar Calendar
		{
			get
			{
				return cg;
			}

			set
			{
				if (cg != null)
				{
					// Unsubscribes from the old calendar first so that it no longer resizes this
					// object's values.
					cg.PropertyChanged -= cj;
					cg.PropertyChanged -= ck;
				}

				cg = value;

				if (cg != null)
				{
					// Resize before subscribing so the array matches the new calendar even if no
					// change follows.
					cj(cg.Count);
					cg.PropertyChanged += cj;
				}

				cj(StringTable.Get(-1376176475));
			}
		}

		/// <summary>
		/// Resizes the values whenever the calendar's unit, count, start or end changes; other
		/// properties are ignored.
		/// </summary>
		private void cj(object i, PropertyChangedEventArgs j)
		{
			if (j.PropertyName == StringTable.Get(-1376176601) || j.PropertyName == StringTable.Get(-1376176536))
			{
				if (cg != null)
				{
					cj(cg.Count);
				}

				return;
			}

			if (j.PropertyName != StringTable.Get(-1376176630))
			{
				if (j.PropertyName != StringTable.Get(-1376176518))
				{
					return;
				}
			}

			if (cg != null)
			{
				cj(cg.Count);
			}
		}

		/// <summary>
		/// Get a string version of this attribute.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return ID + StringTable.Get(-1376176416) + Description;
		}

		/// <summary>
		/// The time-varying values.
		/// </summary>
		/// <value>The values.</value>
		public double[] Value
		{
			get
			{
				return ch;
			}
		}

		/// <summary>
		/// Get a specific value.
		/// </summary>
		/// <param name="unitNumber">The unit number.</param>
		/// <returns>The value at that time.</returns>
		public double GetValue(int unitNumber)
		{
			// Indexes past the end yield 0.0; negative indexes are not checked here and throw from
			// the array access.
			if (unitNumber >= Enumerable.Count(ch))
			{
				return 0.0;
			}

			return ch[unitNumber];
		}

		/// <summary>
		/// Set a specific value.
		/// </summary>
		/// <param name="unitNumber">The unit number.</param>
		/// <param name="value">The value.</param>
		public void SetValue(int unitNumber, double value)
		{
			// Unlike the indexer setter, this raises no change notification.
			ch[unitNumber] = value;
		}

		/// <summary>
		/// Gets or sets the value for a given unit.
		/// </summary>
		public double this[int unitNumber]
		{
			get
			{
				return ch[unitNumber];
			}

			set
			{
				ch[unitNumber] = value;
				cj(StringTable.Get(-1376176422));
			}
		}

		/// <summary>
		/// Resizes to i values, keeping the leading values and filling any new slots with zero; a
		/// same-length array is left untouched.
		/// </summary>
		private void cj(int i)
		{
			if (ch == null)
			{
				ch = new double[i];
			}
			else if (ch.Length != i)
			{
				var values = ch;
				ch = new double[i];

				var n = Math.Min(i, values.Length);
				for (var j = 0; j < n; j++)
				{
					ch[j] = values[j];
				}
			}
		}

		/// <summary>
		/// Read a binary format.
		/// </summary>
		/// <param name="r">The reader.</param>
		public void Read(BinaryReader r)
		{
			cd = r.ReadString();
			cf = r.ReadString();

			var count = r.ReadInt32();
			// The array length comes from the stream, not the calendar, so it can disagree with
			// the calendar's Count until the next resize.
			ch = new double[count];

			for (var i = 0; i < count; i++)
			{
				ch[i] = r.ReadDouble();
			}
		}

		/// <summary>
		/// Write a binary format.
		/// </summary>
		/// <param name="w">The writer.</param>
		public void Write(BinaryWriter w)
		{
			w.Write(cd);
			w.Write(cf);

			if (ch != null)
			{
				var count = ch.Length;
				w.Write(count);

				for (var i = 0; i < count; i++)
				{
					w.Write(ch[i]);
				}
			}
			else
			{
				// A missing array is written as a zero count, so it reads back as an empty array,
				// not null.
				w.Write(0);
			}
		}

		/// <summary>
		/// Write an XML format.
		/// </summary>
		/// <param name="xw">The writer.</param>
		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement(StringTable.Get(-1376176427));
			xw.WriteAttributeString(StringTable.Get(-1376176580), cd);
			xw.WriteStartElement(StringTable.Get(-1376176587));
			xw.WriteValue(cf);
			xw.WriteEndElement();

			if (ch != null)
			{
				xw.WriteStartElement(StringTable.Get(-1376176327));

				for (var i = 0; i < ch.Length; i++)
				{
					if (i > 0)
					{
						xw.WriteValue(StringTable.Get(-1376176330));
					}

					xw.WriteValue(NumberFormatter.ToString(ch[i]));
				}

				xw.WriteEndElement();
			}

			xw.WriteEndElement();
		}

		/// <summary>
		/// Read an XML format.
		/// </summary>
		/// <param name="elt">The XML element.</param>
		public void ReadXml(XmlNode elt)
		{
			if (elt.Name != StringTable.Get(-1376176427))
			{
				throw new Exception(StringTable.Get(-1376176337));
			}

			cd = XmlHelper.Attribute(elt, StringTable.Get(-1376176580), string.Empty);
			cf = XmlHelper.InnerText(elt, StringTable.Get(-1376176587), string.Empty);

			var s = XmlHelper.InnerText(elt, StringTable.Get(-1376176327), string.Empty);
			// Separators written between values are skipped, as are any blanks and line breaks, so
			// empty entries never reach the number parser.
			var ss = s.Split(new[] { ',', ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			var n = Enumerable.Count(ss);

			ch = new double[n];
			for (var j = 0; j < n; j++)
			{
				ch[j] = NumberFormatter.StringToDouble(ss[j]);
			}
		}

		private void cj(string propertyName)
		{
			var handler = ci;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when property changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				var obj = ci;
				PropertyChangedEventHandler prc;
				do
				{
					prc = obj;
					PropertyChangedEventHandler h2
						= (PropertyChangedEventHandler)Delegate.Combine(prc, value);
					obj = System.Threading.Interlocked.CompareExchange(
						ref ci, h2, prc);
				}
				while (obj != prc);
			}
			remove
			{
				var obj = ci;
				PropertyChangedEventHandler prc;

				do
				{
					prc = obj;
					PropertyChangedEventHandler h2
						= (PropertyChangedEventHandler)Delegate.Remove(prc, value);
					obj = System.Threading.Interlocked.CompareExchange(
						ref ci, h2, prc);
				}
				while (obj != prc);
			}
		}

		/// <summary>
		/// Only reacts to the unit changing; it assumes cg is non-null.
		/// </summary>
		private void ck(object i, PropertyChangedEventArgs j)
		{
			if (j.PropertyName == StringTable.Get(-1376176601))
			{
				cj(cg.Count);
			}
		}
	}
}
