using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Numerics;

namespace BrireLix.Spatial.OSM
{
	public class OSMImport : IDisposable
	{
		// Delegates for event listeners

		public delegate void NodeDelegate(OSMImport osm, Node n);
		public delegate void WayDelegate(OSMImport osm, Way w);
		public delegate void RelationDelegate(OSMImport osm, Relation r);
		public delegate void UnknownDelegate(OSMImport osm, XmlReader xl);

		/// <summary>
		/// This event is called for each node in the OSM data
		/// </summary>
		public event NodeDelegate NodeEvent;

		void OnNodeEvent(Node a)
		{
			if (NodeEvent != null)
				NodeEvent(this, a);
		}

		/// <summary>
		/// This event is called for each way in the OSM data
		/// </summary>
		public event WayDelegate WayEvent;

		void OnWayEvent(Way a)
		{
			if (WayEvent != null)
				WayEvent(this, a);
		}

		/// <summary>
		/// This event is called for each relation in the OSM data
		/// </summary>
		public event RelationDelegate RelationEvent;

		void OnRelationEvent(Relation a)
		{
			if (RelationEvent != null)
				RelationEvent(this, a);
		}

		BoundingBox2D bounds;

		public BoundingBox2D Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}


		public event UnknownDelegate UnknownEvent;

		void OnUnknownEvent()
		{
			if (UnknownEvent != null)
				UnknownEvent(this, xml);
		}

		// All data read is from the stream xml so this is our
		// source of information during processing

		private XmlReader xml;
		// Cancel is set if user code wants to stop the import process
		private bool cancel;

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

		public OSMImport()
		{
		}

		/// <summary>
		/// Must be called before Process, which otherwise has no reader to use.
		/// </summary>
		public void OpenOSM(Stream inputS)
		{
			xml = XmlReader.Create(inputS);
		}

		/// <summary>
		/// Expects the root element to be osm and throws if it is not.
		/// </summary>
		public void Process()
		{
			cancel = false;
			xml.Read();

			// We are expecting the osm element to start the doc

			if (! xml.IsStartElement())
				throw new SpatialVUException("Invalid OSM XML no main element");

			if (xml.Name != "osm")
				throw new SpatialVUException("Invalid OSM XML, expected osm got " + xml.Name);

			// Stops at the next element once Cancel is set, so a listener can set it from inside
			// an event; the remaining data is left unread.
			while (! cancel && xml.Read())
			{
				if (xml.IsStartElement())
				{
					switch (xml.Name)
					{
						case "bounds": 
							ReadBounds(); 
							break;

						case "node": 
							ReadNode(); 
							break;

						case "way":
							ReadWay();
							break;

						case "relation":
							ReadRelation();
							break;

						default:
							ReadUnknown();
							break;
					}
				}
			}

			// A cancelled import always ends in an exception, never a normal return, so callers
			// must catch it to tell cancel apart from success.
			if (cancel)
				throw new SpatialVUException("Cancelled");
		}

		public void Close()
		{
			// Safe to call more than once; Dispose relies on this.
			if (xml != null)
			{
				xml.Close();
				xml = null;
			}
		}

		public void Dispose()
		{
			this.Close();
		}

		private void ReadUnknown()
		{
			// Skip to the end. This will take all of the child 
			// elements in one go and will stop on the end tag so the
			// main loop carries on with the next element in the list.

			if (UnknownEvent == null && ! xml.IsEmptyElement)
			{
				int depth = xml.Depth;
				while (xml.Read() && xml.Depth > depth) {}
			}

			OnUnknownEvent();
		}

		private void ReadRelation()
		{
			// Must be read before any Read call moves the reader off the element.
			bool isempty = xml.IsEmptyElement;

			Relation r = new Relation();

			// Missing attributes become empty strings rather than null, so an id of "" means the
			// attribute was absent.
			r.Id = GetValue("id", "");
			r.Visible = GetValue("visible", "true") == "true";

			if (! isempty)
			{
				// After this Read the reader sits on the first child, or on the end tag when there
				// are no children, which ends the loop.
				xml.Read();		// Move past the Relation element

				while (xml.IsStartElement())
				{
					if (xml.Name == "tag")
					{
						// A repeated key keeps the last value seen.
						r.Tags[ GetValue("k","") ] = GetValue("v", "");
					}
					else if (xml.Name == "member")
					{
						r.Members.Add( new Relation.Member()
						                           {
						                             Ref  = GetValue("ref", ""),
						                             Role = GetValue("role", ""),
						                             Type = GetValue("type", "")
						                           });
					}
					// Skip moves past each child and its subtree, so unknown children and their
					// contents are ignored rather than read as top level elements.
					xml.Skip();
				}
			}

			OnRelationEvent(r);
		}

		private void ReadWay()
		{
			bool isempty = xml.IsEmptyElement;

			Way w = new Way();

			w.Id = GetValue("id", "");
			w.Visible = GetValue("visible", "true") == "true";

			if (! isempty)
			{
				xml.Read();		// Move past the Way element

				while (xml.IsStartElement())
				{
					if (xml.Name == "tag")
					{
						w.Tags[ GetValue("k","") ] = GetValue("v", "");
					}
					else if (xml.Name == "nd")
					{
						// Node references are kept in document order as strings, in the order the
						// way visits them.
						w.NodeIds.Add( GetValue("ref", "") );
					}

					xml.Skip();
				}
			}

			OnWayEvent(w);
		}

		private void ReadNode()
		{
			bool isEmpty = xml.IsEmptyElement;

			Node n = new Node();

			n.Id  = GetValue("id", "");
			// A missing coordinate becomes 0.0, which cannot be told apart from a real zero.
			n.Long  = GetValue("lon", 0.0);
			n.Lat   = GetValue("lat", 0.0);
			n.Visible = GetValue("visible", "true") == "true";

			if (! isEmpty)
			{
				xml.Read();		// Move past the node element

				while (xml.IsStartElement())
				{
					if (xml.Name == "tag")
					{
						n.Tags[ GetValue("k","") ] = GetValue("v", "");
					}
					xml.Skip();
				}
			}

			OnNodeEvent(n);
		}


		private double GetValue(string name, double defaultValue)
		{
			string value = xml.GetAttribute(name);

			if (value == null)
				return defaultValue;

			double nval = 0.0;

			// A present but unparsable number aborts the whole import instead of falling back to
			// the default.
			if (! NumberFormatter.TryParse(value, out nval))
				throw new SpatialVUException("Expected double value for attribute " + name);

			return nval;
		}

		private string GetValue(string name, string defaultValue)
		{
			string value = xml.GetAttribute(name);

			if (value == null)
				return defaultValue;

			return value;
		}


		/// <summary>
		/// Any missing limit becomes 0.0; bounds keep their previous value if the data has no
		/// bounds element.
		/// </summary>
		private void ReadBounds()
		{
			// Bounds are in the attributes

			bounds.Lower = new SPoint2D( GetValue("minlon", 0.0), 
			                             GetValue("minlat", 0.0));
			bounds.Upper = new SPoint2D( GetValue("maxlon", 0.0), 
			                             GetValue("maxlat", 0.0));
		}

		public class Way
		{
			public string Id { get; set; }
			public bool Visible { get; set; }

			private Dictionary<string,string> tags = new Dictionary<string,string>();

			public Dictionary<string,string> Tags
			{
				get { return this.tags; }
			}

			private List<string> nodes = new List<string>();

			public List<string> NodeIds
			{
				get { return this.nodes; }
			}

			public override string ToString()
			{
				return String.Format("Way: Id:{0}, Vis:{1}", Id, Visible);
			}
		}

		public class Relation
		{
			public string Id { get; set; }
			public bool Visible { get; set; }
			private Dictionary<string,string> tags = new Dictionary<string,string>();

			public Dictionary<string,string> Tags
			{
				get { return this.tags; }
			}

			public class Member
			{
				public string Type { get; set; }
				public string Ref { get; set; }
				public string Role { get; set; }
			}

			List<Member> members = new List<Member>();

			public List<Member> Members
			{
				get { return members; }
			}
			
			public override string ToString()
			{
				return String.Format("Relation: Id:{0}, Vis:{1}", Id, Visible);
			}		}

		public class Node
		{
			public string Id { get; set; }
			public double Long { get; set; }
			public double Lat { get; set; }
			public bool Visible { get; set; }

			private Dictionary<string,string> tags = new Dictionary<string,string>();

			public Dictionary<string,string> Tags
			{
				get { return this.tags; }
			}

			public override string ToString()
			{
				return String.Format("Node: Id:{0}, Long:{1}, Lat:{2}, Vis:{3}", Id, Long, Lat, Visible);
			}
		}

	}
}
