/*
 * Named chart type that draws a data object into a rectangle on Graphics or an IViewRenderer,
 * saves and loads XML, exposes column expressions, clones its type and builds a legend.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
namespace BrireLix.Spatial.VU
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	public interface IChartProvider
	{
		string Name
		{
			get;
		}
		void Render(Graphics g, Rectangle rect, Object dr);
		void Render(BrireLix.Spatial.ViewRenderer.IViewRenderer r, Rectangle rect, Object dr);
		void WriteXML(XmlWriter xw);
		void ReadXML(XmlNode xn);
		IList<string> ColumnExpressions
		{
			get;
		}
		IChartProvider CloneType();
		ChartLegend Legend();
	}
}
