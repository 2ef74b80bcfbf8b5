/*
 * Holds named dashboard definitions as raw XML fragments and tracks unsaved changes. Setting Xml
 * or FilterOnSelected flags an item as modified, while setting Name does not. The list reports
 * modified when any item is, and reading or writing XML clears every flag. ReadXML and WriteXML
 * carry each item's inner XML through unchanged inside a DashBoard element.
 */
namespace BrireLix.Spatial.VU.DashBoard
{
	using System;
	using System.ComponentModel;
	using System.Xml;

	public class DashBoardItem
	{
		private string nameValue;
		private string xmlValue;
		private bool filterOnSelectedValue;
		private bool modifiedValue;

		public DashBoardItem()
		{
		}

		public string Name { get => nameValue; set => nameValue = value; }

		public string Xml
		{
			get
			{
				return xmlValue;
			}
			set
			{
				xmlValue = value;
				modifiedValue = true;
			}
		}

		public bool FilterOnSelected
		{
			get
			{
				return filterOnSelectedValue;
			}
			set
			{
				filterOnSelectedValue = value;
				modifiedValue = true;
			}
		}

		public bool Modified { get => modifiedValue; set => modifiedValue = value; }
	}

	public class DashBoardList : BindingList<DashBoardItem>, IXmlPersistable
	{
		public const string DashBoardsEntityName = "DashBoards";

		public DashBoardList()
		{
		}

		public void ReadXML(XmlNode xn)
		{
			// Replaces the current contents; assigning Xml while loading flags each item, which is
			// why the flags are cleared at the end.
			Clear();
			foreach (XmlNode n in xn.SelectNodes("DashBoard"))
			{
				DashBoardItem d = new DashBoardItem();
				d.Name = XmlHelper.Attribute(n, "Name", null);
				d.FilterOnSelected = XmlHelper.AttributeBool(n, "FilterOnSelected", false);
				d.Xml = n.InnerXml;
				Add(d);
			}

			Modified = false;
		}

		public void WriteXML(XmlWriter xw, bool serializeData = true)
		{
			xw.WriteStartElement(DashBoardsEntityName);
			foreach (DashBoardItem dbi in this)
			{
				xw.WriteStartElement("DashBoard");
				xw.WriteAttributeString("Name", dbi.Name);
				xw.WriteAttributeString("FilterOnSelected", dbi.FilterOnSelected.ToString());
				// Written raw, so the stored fragment must already be well-formed XML; it is not
				// escaped.
				xw.WriteRaw(dbi.Xml);
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
			Modified = false;
		}

		public bool Modified
		{
			get
			{
				foreach (DashBoardItem dbi in this)
				{
					if (dbi.Modified)
					{
						return true;
					}
				}

				// An empty list reports no changes.
				return false;
			}
			set
			{
				foreach (DashBoardItem dbi in this)
				{
					dbi.Modified = value;
				}
			}
		}
	}
}
