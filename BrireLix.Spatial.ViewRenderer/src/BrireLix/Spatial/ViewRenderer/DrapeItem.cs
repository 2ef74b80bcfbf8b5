/*
 * Represents one image draped on a plane in 3D space, set by an origin Location and two edge
 * vectors Vx and Vy, and maps 3D points onto it as texture coordinates or pixel positions. Setting
 * Vx or Vy caches that vector's unit direction, its length and a scaled direction whose dot
 * product with an offset gives the fraction along that edge. ReadXML and WriteXML round-trip the
 * item through a drapeItem element, with the image stored as base64 PNG. Extents and AreaMatch
 * project boxes onto the edge axes so a caller can rank how well the item covers a region.
 */
using System;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace BrireLix.Spatial.ViewRenderer
{
	public class DrapeItem
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string name = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string projectionWkt = string.Empty;

		private Image image = null;

		private SPoint3D location;

		private SPoint3D vx;

		private SPoint3D vy;

		private SPoint3D vxUnit;

		private SPoint3D vyUnit;

		private SPoint3D vzUnit;

		private double vxLength;

		private double vyLength;

		private SPoint3D vxScaled;

		private SPoint3D vyScaled;

		/// <summary>
		/// Zero means no scale limit, and DrapeSet.GetDrapeItem treats such an item as usable at
		/// any scale.
		/// </summary>
		private double maximumScale = 0.0;

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string ProjectionWKT
		{
			get
			{
				return projectionWkt;
			}
			set
			{
				projectionWkt = value;
			}
		}

		public Image Image
		{
			get
			{
				Image result = image;
				return result;
			}
			set
			{
				image = value;
			}
		}

		public SPoint3D Location
		{
			get
			{
				SPoint3D result = location;
				return result;
			}
			set
			{
				location = value;
			}
		}

		public SPoint3D Vx
		{
			get
			{
				SPoint3D result = vx;
				return result;
			}
			set
			{
				vx = value;
				vxUnit = vx.Normalize();
				vxLength = vx.Length();
				// Dividing the unit vector by the length makes a dot product give the fraction
				// along Vx: for Vx = (10,0,0), vxScaled is (0.1,0,0), so an offset of (5,0,0)
				// gives 0.5.
				vxScaled = vxUnit / vxLength;
				// vzUnit needs both unit axes, so it is correct only once Vx and Vy have both been
				// set, and each setter recomputes it.
				vzUnit = vxUnit.Cross(vyUnit);
			}
		}

		public SPoint3D Vy
		{
			get
			{
				SPoint3D result = vy;
				return result;
			}
			set
			{
				vy = value;
				vyUnit = vy.Normalize();
				vyLength = vy.Length();
				vyScaled = vyUnit / vyLength;
				vzUnit = vxUnit.Cross(vyUnit);
			}
		}

		public SPoint3D VxUnit => vxUnit;

		public SPoint3D VyUnit => vyUnit;

		public double MaximumScale
		{
			get
			{
				double result = maximumScale;
				return result;
			}
			set
			{
				maximumScale = value;
			}
		}

		public SPoint3D VzUnit => vzUnit;

		public void ReadXML(XmlNode xn)
		{
			// Every attribute and the Image child must be present, because their values are read
			// without checks.
			location = SPoint3D.Parse((SqlString)xn.Attributes["Location"].Value);
			ProjectionWKT = xn.Attributes["WKT"].Value;
			// Vx is assigned before Vy, so the Vy setter recomputes vzUnit with both unit axes in
			// place.
			Vx = SPoint3D.Parse((SqlString)xn.Attributes["Vx"].Value);
			Vy = SPoint3D.Parse((SqlString)xn.Attributes["Vy"].Value);
			maximumScale = NumberFormatter.StringToDouble(xn.Attributes["MaxScale"].Value);
			Name = xn.Attributes["Name"].Value;
			XmlNode xmlNode = xn.SelectSingleNode("Image");
			byte[] buffer = Convert.FromBase64String(xmlNode.InnerText);
			MemoryStream stream = new MemoryStream(buffer);
			// The stream is left open because Image.FromStream needs it to stay open for as long
			// as the image is used.
			image = Image.FromStream(stream);
		}

		public void WriteXML(XmlWriter xw, bool serializeData = true)
		{
			xw.WriteStartElement("drapeItem");
			xw.WriteAttributeString("Name", Name);
			xw.WriteAttributeString("WKT", ProjectionWKT);
			xw.WriteAttributeString("Location", location.ToString());
			xw.WriteAttributeString("Vx", vx.ToString());
			xw.WriteAttributeString("Vy", vy.ToString());
			xw.WriteAttributeString("MaxScale", NumberFormatter.ToString(maximumScale));
			xw.WriteStartElement("Image");
			MemoryStream memoryStream = new MemoryStream();
			image.Save(memoryStream, ImageFormat.Png);
			byte[] buffer = memoryStream.GetBuffer();
			// GetBuffer can return more bytes than were written, so only the first Length bytes
			// are encoded.
			xw.WriteBase64(buffer, 0, (int)memoryStream.Length);
			xw.WriteEndElement();
			xw.WriteEndElement();
		}

		public BoundingBox2D Extents()
		{
			BoundingBox2D result = new BoundingBox2D(vxUnit.Dot(location), vxUnit.Dot(location + Vx), vyUnit.Dot(location), vyUnit.Dot(location + Vy));
			return result;
		}

		public BoundingBox2D Extents(BoundingBox bounds)
		{
			bounds.GetDotExtents(vxUnit, out var min, out var max);
			bounds.GetDotExtents(vyUnit, out var min2, out var max2);
			BoundingBox2D result = new BoundingBox2D(max, min, max2, min2);
			return result;
		}

		/// <summary>
		/// Returns the overlap area between the projected bounds and the item's own rectangle, both
		/// measured along the two unit axes, and DrapeSet treats zero as no match.
		/// </summary>
		public double AreaMatch(BoundingBox bounds)
		{
			BoundingBox2D boundingBox2D = Extents(bounds);
			boundingBox2D = boundingBox2D.Intersection(Extents());
			double area = boundingBox2D.Area;
			return area;
		}

		public bool GetUV(SPoint3D p, out float u, out float v)
		{
			SPoint3D sPoint3D = p - location;
			u = (float)sPoint3D.Dot(vxScaled);
			// v is flipped, so a point at location gives v = 1 and a point at location + Vy gives
			// v = 0.
			v = 1f - (float)sPoint3D.Dot(vyScaled);
			return true;
		}

		public bool GetPixelPos(SPoint3D p, ref PointF pt)
		{
			SPoint3D sPoint3D = p - location;
			// Same mapping as GetUV, scaled by the image size, so location + Vy lands on pixel row
			// 0.
			pt.X = (float)(sPoint3D.Dot(vxScaled) * (double)image.Width);
			pt.Y = (1f - (float)sPoint3D.Dot(vyScaled)) * (float)image.Height;
			return true;
		}
	}
}
