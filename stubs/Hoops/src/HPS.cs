// Plain stand-in for the HOOPS Visualize .NET wrapper (namespace HPS) that BrireLix.Spatial.Hoops calls.
// The native HOOPS engine can't be had: creating the World (which every HSF read or write does
// first) says the format is unavailable. The other types only carry what 007's code hands them.
using System;

namespace HPS
{
	public class World : IDisposable
	{
		/// <summary>
		/// Throws whatever the license, so a caller never gets past creating the World; the real
		/// constructor starts the HOOPS engine.
		/// </summary>
		public World(string license) { throw new NotSupportedException("HSF format unavailable: the HOOPS Visualize engine is not installed."); }
		public void Dispose() { }
	}

	public struct Point { public float x, y, z; public Point(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }
	public struct Vector { public float x, y, z; public Vector(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }

	public enum Type { None, CircleKey, CircularArcKey, LineKey, SegmentKey, PolygonKey, ShellKey, TextKey }

	public static class Search
	{
		public enum Type { Everything }
		public enum Space { SegmentOnly, SubsegmentsAndIncludes }
	}

	public static class Text
	{
		public enum SizeUnits { ObjectSpace }
		public enum Alignment { BottomLeft, TopLeft, CenterLeft, BottomRight, TopRight, CenterRight, BottomCenter, TopCenter, Center }
		public enum ReferenceFrame { WorldAligned }
		public enum Justification { Left }
	}

	public class Key
	{
		public HPS.Type Type() => HPS.Type.None;
	}

	public class SearchResultsIterator
	{
		public bool IsValid() => false;
		public Key GetItem() => null;
		public void Next() { }
	}

	public class SearchResults
	{
		public SearchResultsIterator GetIterator() => new SearchResultsIterator();
	}

	public class Model
	{
		public SegmentKey GetSegmentKey() => new SegmentKey();
		public void Delete() { }
	}

	public static class Factory
	{
		public static Model CreateModel() => new Model();
	}

	public class ShellKit
	{
		public void SetPoints(Point[] points) { }
		public void SetFacelist(int[] faces) { }
	}

	public class TextKit
	{
		public void SetPosition(Point p) { }
		public void SetText(string text) { }
		public void SetFont(string font) { }
		public void SetSize(float size, Text.SizeUnits units) { }
		public void SetAlignment(Text.Alignment alignment) { }
	}

	public class SegmentKey : Key
	{
		public SegmentKey() { }
		public SegmentKey(Key k) { }
		public void InsertDistantLight(Vector v) { }
		public void InsertShell(ShellKit kit) { }
		public void InsertLine(Point[] points) { }
		public void InsertPolygon(Point[] points) { }
		public void InsertMarker(Point p) { }
		public void InsertText(TextKit kit) { }
		public void InsertEllipse(Point center, Point major, Point minor) { }
		public void InsertEllipticalArc(Point center, Point major, Point minor, float start, float end) { }
		/// <summary>
		/// Finds nothing and returns 0; the real Find fills the results with the keys under the
		/// segment.
		/// </summary>
		public ulong Find(Search.Type type, Search.Space space, out SearchResults results) { results = new SearchResults(); return 0; }
	}

	public class CircleKey : Key
	{
		public CircleKey(Key k) { }
		public void ShowCenter(out Point p) { p = default(Point); }
		public void ShowNormal(out Vector v) { v = default(Vector); }
		public void ShowRadius(out float r) { r = 0; }
	}

	public class CircularArcKey : Key
	{
		public CircularArcKey(Key k) { }
		public void ShowStart(out Point p) { p = default(Point); }
		public void ShowMiddle(out Point p) { p = default(Point); }
		public void ShowEnd(out Point p) { p = default(Point); }
	}

	public class LineKey : Key
	{
		public LineKey(Key k) { }
		public void ShowPoints(out Point[] points) { points = new Point[0]; }
	}

	public class PolygonKey : Key
	{
		public PolygonKey(Key k) { }
		public void ShowPoints(out Point[] points) { points = new Point[0]; }
	}

	public class ShellKey : Key
	{
		public ShellKey(Key k) { }
		public void ShowPoints(out Point[] points) { points = new Point[0]; }
		public void ShowFacelist(out int[] faces) { faces = new int[0]; }
	}

	public class TextKey : Key
	{
		public TextKey(Key k) { }
		public void ShowAlignment(out Text.Alignment alignment, out Text.ReferenceFrame frame, out Text.Justification justification) { alignment = Text.Alignment.BottomLeft; frame = Text.ReferenceFrame.WorldAligned; justification = Text.Justification.Left; }
		public void ShowPosition(out Point p) { p = default(Point); }
		public void ShowFont(out string font) { font = string.Empty; }
		public void ShowText(out string text) { text = string.Empty; }
		public void ShowSize(out float size, out Text.SizeUnits units) { size = 0; units = Text.SizeUnits.ObjectSpace; }
		public void ShowBold(out bool bold) { bold = false; }
		public void ShowItalic(out bool italic) { italic = false; }
	}

	public class IONotifier : IDisposable
	{
		public void Wait() { }
		public void Dispose() { }
	}

	public class ImportResultsKit
	{
		/// <summary>
		/// Always gives false with an empty SegmentKey; the real kit gives true and the imported
		/// segment after a successful import.
		/// </summary>
		public bool ShowSegment(out SegmentKey key) { key = new SegmentKey(); return false; }
	}

	namespace Stream
	{
		public class ExportOptionsKit { }
		public class ImportOptionsKit { }

		public class ImportNotifier : IONotifier
		{
			public ImportResultsKit GetResults() => new ImportResultsKit();
		}

		public static class File
		{
			/// <summary>
			/// Writes no file; the real Export writes the segment tree to the named file, and Wait
			/// blocks until that finishes.
			/// </summary>
			public static IONotifier Export(string fileName, SegmentKey key, ExportOptionsKit options) => new IONotifier();
			public static ImportNotifier Import(string fileName, ImportOptionsKit options) => new ImportNotifier();
		}
	}
}
