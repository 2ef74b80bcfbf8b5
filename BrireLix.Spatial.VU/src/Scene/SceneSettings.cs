using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU.Scene;

namespace BrireLix.Spatial.VU.Scene
{
	/// <summary>
	/// <para>Complete settings for a BrireLix.Spatial.VU scene.</para>
	/// 
	/// <para>A <see cref="SceneSettings"/> object contains the entire state for a single scene, including layers, markers, legends,
	/// rendering settings, and camera state. The parent <see cref="Engine"/> (a <see cref="SceneManager"/>)
	/// can carry one or more scenes, each with its own <see cref="SceneSettings"/> object.</para>
	///
	/// <para>Key responsibilities:</para>
	/// <list type="bullet">
	///   <item><description>XML serialization (<see cref="SceneSettingsToXML"/>,
	///   <see cref="SceneSettingsFromXML"/>, <see cref="SceneListSettingsToXML"/>,
	///   <see cref="SceneListSettingsFromXML"/>) — persists a scene as a <c>.gvu</c> (GZipped XML) file.</description></item>
	///   <item><description>Coordinate conversions between screen pixels and world coordinates
	///   (<see cref="ScreenCoordsToWorld"/>, <see cref="WorldCoordsToScreen(SPoint3D)"/>, <see cref="WorldCoordsToScreenF(SPoint3D)"/>).</description></item>
	///   <item><description>Camera state save/restore (<see cref="GetViewState()"/>, <see cref="SetViewState"/>,
	///   <see cref="SaveState"/>) with a configurable undo/redo stack.</description></item>
	///   <item><description>Rendering policy ownership (<see cref="RenderProps"/>, <see cref="DynamicLoadBufferFactor"/>).</description></item>
	/// </list>
	/// </summary>
	/// <seealso cref="SceneManager"/>
	/// <seealso cref="RenderProperties"/>

	[LicenseProvider(typeof(SceneLicenseProvider))]
	public class SceneSettings
	{
		private const int _saveFileVersion = 20;

		/// <summary>
		/// Initialises a new instance of <see cref="SceneSettings"/> with standard defaults.
		/// </summary>
		public SceneSettings()
		{
			Init(false);
		}

		/// <summary>
		/// Initialises a new instance of <see cref="SceneSettings"/> with configurable headless mode.
		/// </summary>
		/// <param name="headless">
		/// <c>true</c> to create a headless scene (no UI render surface — suitable for
		/// command-line analysis and server scenarios); <c>false</c> for a normal scene.
		/// </param>
		public SceneSettings(bool headless)
		{
			Init(headless);
		}

		private void Init(bool headless)
		{
			LicenseManager.Validate(typeof(SceneSettings), this); // this will throw an exception if the license cannot be validated

			// The initializing flag is cleared here and is not set during the rest of Init.
			SetInitializing(false);
			// Engine:
			Engine = new SceneManager();

			SetRenderProps(new RenderProperties());
			_markers = new MarkerSet(this);
			Legend = new Legend(this);
			ScaleBar = new ScaleBar(this);
			BackColor = Color.LightBlue;
			SetHeadLess(headless);
			DrawAnnotationOnbounds = true;
		}

		//*******************************
		// Public Properties
		//*******************************
		/// <summary>
		/// The <see cref="SceneManager"/> that owns this scene. All layers, markers, selections,
		/// and rendering state are managed through this object.
		/// </summary>
		public SceneManager Engine { get; set; }

		bool mIsInitializing;

		internal bool IsInitializing() { return mIsInitializing; }
		internal void SetInitializing(bool b) { mIsInitializing = b; }

		/// <summary>
		/// Are layers loaded in the background. Turned off usually in non user interactive mode
		/// </summary>
		[Category("Data"), Description("Are layers loaded in the background. Turned off usually in non user interactive mode")]
		public bool UseBackgroundLayerLoading { get; set; } = false;


		/// <summary>
		/// Sets the background colour for the rendered scene.  Example:
		/// </summary>
		/// <code>
		/// scene.BackColor = System.Drawing.Color.White;
		/// </code>
		public Color BackColor { get; set; }

		/// <summary>
		/// Controls how polygon interiors are drawn.
		/// </summary>
		public FillMode FillMode { get; set; }

		/// <summary>
		/// Controls how lines are drawn in wireframe mode.
		/// </summary>
		public WireframeDrawModeEnum WireframeDrawMode { get; set; }

		/// <summary>
		/// Properties the control uses that change how things are drawn or controlled.
		/// </summary>
		public RenderProperties RenderProps { get; private set; }

		private void SetRenderProps(RenderProperties value) { RenderProps = value; }

		/// <summary>
		/// <para>Default value is false.</para>
		/// <para>Set to true to create monochrome plots when the background and line colors are the same.</para>
		/// </summary>
		public bool FlipColoursSameAsBG { get; set; }

		/// <summary>
		/// Specifies the draw options for the color legend.
		/// To create a color legend, add layers (defined by lines or polygons), that have
		/// more then one color (i.e. have their external color set to false), and create a
		/// color legend by setting the <see cref="Legend.Alignment"/> property.
		/// </summary>
		public Legend Legend { get; set; }

		/// <summary>
		/// Specifies the draw options for scale bar.
		/// To create a scale bar, you need to set the <see cref="ScaleBar.Visible"/> property.
		/// </summary>
		public ScaleBar ScaleBar { get; set; }

		bool mHEADLESS = false;
		/// <summary>
		/// Is the control running in headless mode.
		/// </summary>
		public bool HeadLess { get { return mHEADLESS; } }
		private void SetHeadLess(bool value) { mHEADLESS = value; }

		/// <summary>
		/// <para>Specifies if an annotation should be drawn for the current location.</para>
		/// </summary>
		public bool DrawAnnotationOnbounds { get; set; }

		/// <summary>
		/// ParameterSet shared by all layers.
		/// </summary>
		public ParameterSet Parameters
		{
			get { return Engine.Parameters; }
			set { Engine.Parameters = value; }
		}


		/// <summary>
		/// <para>Returns a MarkerSet, a unique set of markers.</para>
		/// <para>You can use the AddMarker or AddTextMarker method to add a marker to the set</para>
		/// </summary>
		public MarkerSet Markers
		{
			get { return _markers; }
		}
		MarkerSet _markers;
		/// <summary>
		/// Is the edition of gvu an bim360/oda client.
		/// </summary>
		/// <returns></returns>
		public bool OdaLicense()
		{
			// The test is case-sensitive: the edition string must contain "ODA" exactly.
			return (BrireLix.Spatial.Parameters.TheParameters.Edition.IndexOf("ODA") != -1);
		}

		/// <summary>
		/// <para>Specifies that x, y, and z axes are drawn before rendering.</para>
		/// <para>The axes are drawn at the database origin and extend a length equal to the extents of the
		///   database.</para>
		/// </summary>
		public bool ShowAxes { get; set; } = true;
		/// <summary>
		/// <para>Specifies crosshair drawing at screen's center;</para>
		/// </summary>
		public bool DisplayCrossHair { get; set; }
		/// <summary>
		/// <para>Pen to draw the crosshair (<see cref="DisplayCrossHair"/>) and location bookmarks.</para>
		/// </summary>
		public Pen CrossHairPen { get; set; } = new Pen(Color.Gray, 2);
		/// <summary>
		/// Size of the crosshair (<see cref="DisplayCrossHair"/>).
		/// </summary>
		public float CrossHairRadiusmm { get; set; } = 3;

		/// <summary>
		/// Specifies (name, value) pairs to be displayed in a grid in the control.
		/// </summary>
		public DisplayGrid DisplayGrid { get; set; } = new DisplayGrid();
		/// <summary>
		/// Specifies whether or not the grid will be displayed.
		/// </summary>
		public bool EnableGrid { get; set; }

		/// <summary>
		/// Used to compute the dynamic size of the load area for databases with LOD. The default is 0.4.
		/// </summary>
		public double DynamicLoadBufferFactor { get; set; } = 0.4;

		/// <summary>
		/// The resolution of a snap operation in pixels.
		/// </summary>
		[Category("Selection")]
		public int HookResolution
		{
			get { return Engine.HookResolution; }
			set
			{
				Engine.HookResolution = value;
			}
		}

		/// <summary>
		/// The resolution (in pixels) when attempting to snap the drawing being created to existing data under the cursor.
		/// </summary>
		[Category("View")]
		public int SnapResolution
		{
			get { return Engine.SnapResolution; }
			set
			{
				Engine.SnapResolution = value;
			}
		}

		/// <summary>
		/// The amount of time in milliseconds that must pass before the control displays its tooltip text.
		/// </summary>
		[Category("View")]
		public int TipDelay
		{
			get { return Engine.TipDelay; }
			set
			{
				Engine.TipDelay = value;
			}
		}

		/// <summary>
		/// The active depth for selection, hook or snaps operations.
		/// </summary>
		[Category("Drawing")]
		public double ActiveDepth { get; set; }
		/// <summary>
		/// The snap plane for hooking at a desired depth.
		/// </summary>
		[Category("Drawing")]
		public double SnapDepth { get; set; } = 100;

		/// <summary>
		/// The maximum hook depth in 3d. 
		/// </summary>
		[Category("Drawing")]
		public double DrawingVerticalTolerance { get; set; }


		/// <summary>
		/// Gets/Sets GVP in xml format.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LayerSettingsXML
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				var xw = XmlWriter.Create(sb);
				Engine.LayerSet.WriteXML(xw, true);
				xw.Close();
				return sb.ToString();
			}
			set
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(value);
				Engine.LayerSet.ReadXML(doc.DocumentElement);
			}
		}


		/// <summary>
		/// Parses GVP XML (<c>&lt;gvSession&gt;</c>) and restores the scene state from it.
		/// </summary>
		/// <param name="xn">The <c>&lt;gvSession&gt;</c> XML node.</param>
		public void ReadXML(XmlNode xn)
		{
			if (xn.Name != "gvSession") throw new SpatialVUException("Expected start element 'gvSession'");

			var node1 = xn.SelectSingleNode("scene");
			if (node1 != null)
			{
				SceneSettingsFromXML(node1);
			}

			var sceneSettings = xn.SelectNodes("scenes/scene");
			// This holds the other non-minimap scenes in SceneList order. The nth saved
			// "scenes/scene" node goes to the nth of these scenes, and any surplus on either side
			// is ignored here.
			var scenes = Engine.SceneList.Where(p => p.IsMiniMap == false && p.SceneSettings != this).ToArray();
			for (int i = 0; (i < sceneSettings.Count && i < scenes.Length); i++)
			{
				scenes[i].SceneSettings.SceneSettingsFromXML(sceneSettings[i]);
			}
			if (node1 != null)
			{
				// Scenes with no saved entry of their own inherit the primary scene's settings,
				// but only when a primary "scene" node exists.
				for (int i = sceneSettings.Count; i < scenes.Length; i++)
				{
					scenes[i].SceneSettings.SceneSettingsFromXML(node1);
				}
			}

			XmlNode settings = xn.SelectSingleNode("settings");

			// UI settings are cleared even when the file has no "settings" node, so old keys never
			// survive a load.
			Engine.UISettings.Clear();
			if (settings != null)
			{
				Engine.TipDelay = XmlHelper.AttributeInt(settings, "TipDelay", 3000);
				foreach (XmlNode item in settings.SelectNodes("item"))
				{
					Engine.UISettings[XmlHelper.Attribute(item, "key", string.Empty)] = item.InnerText;
				}

				var ps = settings.SelectSingleNode("parameterset");
				if (ps is not null)
				{
					Engine.Parameters.ReadXml(ps);
				}
			}

			var addinState = xn.SelectSingleNode("addinstates");
			if (addinState is not null)
			{
				Engine.AddinPropertyBag.FromString(addinState.InnerText);
			}
			var layers = xn.SelectSingleNode("layers");
			if (layers != null)
			{
				Engine.LayerSet.ReadXML(layers);
				// check license
				if (!Engine.LayerSet.CheckLicense())
				{
					try { Engine.LayerSet.Clear(); }
					catch { }
					throw new Exception("Incorrect license.  Clearing all layers.");
				}
				else if (Engine.LayerSet.VerifyMachine() == false)
				{
					try { Engine.LayerSet.Clear(); }
					catch { }
					throw new Exception("This machine is not authorized to use this application.\nThis session belongs to machine: " + Engine.LayerSet.MachineLock);
				}
			}

			var dn = xn.SelectSingleNode("DashBoards");
			if (dn != null)
			{
				Engine.DashBoards.ReadXML(dn);
			}

			var pt = xn.SelectSingleNode("PrintTemplates");
			if (pt != null)
			{
				Engine.PrintTemplates.ReadXML(pt);
			}

			// "StoryBoardData" holds the story board as an escaped XML string. The older
			// "StoryBoard" element holds it as inline XML, and is read only when the newer element
			// is absent.
			var sb = xn.SelectSingleNode("StoryBoardData");
			var sb_old = xn.SelectSingleNode("StoryBoard");
			if (sb != null)
			{
				Engine.StoryBoardData.ReadXml(XmlReader.Create(new StringReader(sb.InnerText)));
				// This runs only on the newer path. After a load from "StoryBoardData" the story
				// board counts as unmodified.
				Engine.MakeStoryBoardClean();
			}
			else if (sb_old is not null)
			{
				Engine.StoryBoardData.ReadXml(new XmlNodeReader(sb_old));
			}

			var scriptItems = xn.SelectSingleNode("scriptitems");
			if (scriptItems is not null)
			{
				Engine.ScriptItems.FromString(scriptItems.InnerText);
			}
		}

		/// <summary>
		/// Serialises the scene state to the XML writer in GVP format.
		/// </summary>
		/// <param name="xw">Destination XML writer.</param>
		/// <param name="serializeData">
		/// <c>null</c>: the layer set is not written.
		/// Otherwise the layer set is written, with the value passed on to it as its data flag
		/// (<c>true</c> (default) includes geometry and attributes).
		/// </param>
		/// <param name="layerFilter">Optional predicate applied when the layer set is written;
		/// only layers matching the filter are written. Pass <c>null</c> to include all layers.</param>
		public void WriteXML(XmlWriter xw, bool? serializeData = true, Func<Layer, bool> layerFilter = null)
		{
			xw.WriteStartElement("gvSession");
			xw.WriteAttributeString("dateSaved", DateTime.Now.ToString());
			xw.WriteAttributeString("userName", Environment.UserName.ToString());
			xw.WriteAttributeString("userDomainName", Environment.UserDomainName.ToString());
			xw.WriteAttributeString("machineName", Environment.MachineName.ToString());
			// SchemaVersion is written for readers. ReadXML does not check it.
			xw.WriteAttributeString("SchemaVersion", _saveFileVersion.ToString());
			SceneSettingsToXML(xw);

			xw.WriteStartElement("scenes");
			// The scene that calls this is written as the single leading "scene" element. The
			// other non-minimap scenes follow under "scenes", in the order ReadXML maps them back.
			foreach (var sv in Engine.SceneList)
			{
				if (sv.SceneSettings != this && sv.IsMiniMap != true)
				{
					sv.SceneSettings.SceneSettingsToXML(xw);
				}
			}
			xw.WriteEndElement(); //scenes

			xw.WriteStartElement("settings");
			xw.WriteAttributeString("TipDelay", Engine.TipDelay.ToString());

			foreach (var kv in Engine.UISettings)
			{
				xw.WriteStartElement("item");
				xw.WriteAttributeString("key", kv.Key);
				xw.WriteCData(kv.Value);
				xw.WriteEndElement();
			}

			Engine.Parameters.WriteXml(xw);
			xw.WriteEndElement(); //setings

			xw.WriteStartElement("addinstates");
			xw.WriteValue(Engine.AddinPropertyBag.ToString());
			xw.WriteEndElement(); //addin states

			// A null serializeData leaves out the whole "layers" element, so ReadXML on that
			// output keeps whatever layers are already loaded.
			if (serializeData.HasValue)
			{
				Engine.LayerSet.WriteXML(xw, serializeData.Value, layerFilter);
			}

			// Dashboards and print templates are written only when non-empty. On read, a missing
			// element leaves the existing collections untouched.
			if (Engine.DashBoards.Count > 0)
			{
				Engine.DashBoards.WriteXML(xw, true);
			}

			if (Engine.PrintTemplates.Count > 0)
			{
				Engine.PrintTemplates.WriteXML(xw, true);
			}

			Engine.StoryBoardData?.WriteXml(xw);

			xw.WriteStartElement("scriptitems");
			xw.WriteString(Engine.ScriptItems.ToString());
			xw.WriteEndElement(); //script items
			xw.WriteEndElement(); //gvSession
		}

		/// <summary>
		/// <para>Saves the scene to a stream.</para>
		/// </summary>
		/// <param name="stream">Destination stream.</param>
		/// <param name="compress">
		/// <c>true</c> (default) to write the data as GZipped XML;
		/// <c>false</c> to write as plain XML text.
		/// </param>
		public void SaveToStream(Stream stream, bool compress = true)
		{
			Stream stream2 = stream;
			if (compress)
			{
				// leaveOpen keeps the caller's stream open after the GZip wrapper is closed below.
				// Closing the wrapper is what writes the GZip trailer.
				stream2 = new GZipStream(stream, CompressionMode.Compress, leaveOpen: true);
			}

			// CheckCharacters is false here and on every read, so text with characters invalid in
			// XML 1.0 round-trips instead of throwing.
			using (XmlWriter xw = XmlWriter.Create(stream2, new XmlWriterSettings
			{
				CheckCharacters = false
			}))
			{
				WriteXML(xw, serializeData: true);
			}

			if (compress)
			{
				stream2.Flush();
				stream2.Close();
			}
		}

		private static bool IsGzip(Stream stream)
		{
			// Non-seekable streams can't be peeked and rewound, so they are always treated as
			// plain XML. Compressed data from such a stream will fail to parse.
			if (!stream.CanSeek)
				return false;

			long initialPosition = stream.Position;

			int b1 = stream.ReadByte();
			int b2 = stream.ReadByte();

			// 0x1F 0x8B is the standard GZip magic header.
			bool isGzip = (b1 == 0x1F && b2 == 0x8B);

			// Restore stream position
			stream.Position = initialPosition;

			return isGzip;
		}

		/// <summary>
		/// <para>Loads the scene from a stream. GZip compressed data is detected on seekable streams.</para>
		/// </summary>
		/// <param name="stream">Any stream - file stream, network stream, memory stream.</param>
		public void LoadFromStream(Stream stream)
		{
			if (IsGzip(stream))
			{
				// leaveOpen leaves the caller's stream open. The GZip wrapper itself is never
				// disposed here.
				stream = new GZipStream(stream, CompressionMode.Decompress, leaveOpen: true);
			}

			XmlDocument doc = new XmlDocument();
			using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings
			{
				CheckCharacters = false
			}))
			{
				doc.Load(reader);
			}

			ReadXML(doc.DocumentElement);

			// The loaded event fires only after the whole session has been read without throwing.
			Engine.FireOnProjectLoaded();
		}

		/// <summary>
		/// <para>Gets/sets the value of the properties that are stored in the <c>SceneList</c>.</para>
		/// </summary>
		public string SceneListSettingsString
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				using (var xw = XmlWriter.Create(sb))
				{
					SceneListSettingsToXML(xw);
				}
				return sb.ToString();
			}
			set
			{
				// Parse or restore errors are swallowed, so a bad string leaves the settings
				// partly applied with no error.
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(value);
					SceneListSettingsFromXML(doc.DocumentElement);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Gets/Sets gvpsettings.
		/// </summary>
		public string SceneSettingsString
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				using (var xw = XmlWriter.Create(sb))
				{
					SceneSettingsToXML(xw);
				}
				return sb.ToString();
			}
			set
			{
				// Errors are swallowed here too, so partial application can go unnoticed.
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(value);
					SceneSettingsFromXML(doc.DocumentElement);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// <para>Saves the SceneSettings associated with this SceneList to XML.</para>
		/// </summary>
		/// <param name="xw">Valid XmlWriter.</param>
		public void SceneListSettingsToXML(XmlWriter xw)
		{
			xw.WriteStartElement("path");
			foreach (var v in Engine.SceneList)
			{
				if (v.IsMiniMap != true)
				{
					v.SceneSettings.SceneSettingsToXML(xw);
				}
			}
			xw.WriteEndElement(); //path
		}
		/// <summary>
		/// Restores SceneSettings info from XML.
		/// </summary>
		/// <param name="node"></param>
		public void SceneListSettingsFromXML(XmlNode node)
		{
			// A full session document is handled in full, layers included, not only the scene
			// list.
			if (node.Name == "gvSession")
			{
				ReadXML(node);
				return;
			}
			var sceneSettings = node.SelectNodes("scene");
			XmlNode settings = null;
			// The first "scene" node belongs to this scene. The rest go to the other non-minimap
			// scenes in order, shifted by one.
			if (sceneSettings.Count > 0) settings = sceneSettings[0];
			// With no "scene" nodes, settings is null, and SceneSettingsFromXML reads node.Name,
			// which throws a NullReferenceException.
			SceneSettingsFromXML(settings);
			var scenes = Engine.SceneList.Where(p => p.IsMiniMap == false && p.SceneSettings != this).ToArray();
			for (int i = 1; (i < sceneSettings.Count && i < scenes.Length + 1); i++)
			{
				scenes[i - 1].SceneSettings.SceneSettingsFromXML(sceneSettings[i]);
			}
			if (settings != null)
			{
				// The loop starts at the node count, but after the shift only Count - 1 scenes got
				// their own node. The scene at index Count - 1 is then not given the primary
				// settings.
				for (int i = sceneSettings.Count; i < scenes.Length; i++)
				{
					scenes[i].SceneSettings.SceneSettingsFromXML(settings);
				}
			}
		}

		/// <summary>
		/// Returns null when this settings object is not attached to any scene in SceneList, for
		/// example a fresh Clone result.
		/// </summary>
		private SpatialVUScene GetSpatialVUScene()
		{
			foreach (var p in Engine.SceneList)
			{
				if (p.SceneSettings == this)
				{
					return p;
				}
			}
			return null;
		}

		/// <summary>
		/// <para>Saves the SceneSettings associated with this SceneList to an XML <see cref="XmlWriter"/>.</para>
		/// </summary>
		/// <param name="xw">The <see cref="XmlWriter"/> to write with.</param>
		public void SceneSettingsToXML(XmlWriter xw)
		{
			xw.WriteStartElement("scene");
			xw.WriteAttributeString("ShowAxes", ShowAxes.ToString());
			xw.WriteAttributeString("ShowLegend", Legend.Visible.ToString());
			xw.WriteAttributeString("LegendAlignment", Legend.Alignment.ToString());
			xw.WriteAttributeString("ShowScaleBar", ScaleBar.Visible.ToString());
			xw.WriteAttributeString("BackColor", Helpers.ColorToString(BackColor));
			xw.WriteAttributeString("ViewDistance", NumberFormatter.ToString(RenderProps.View.Depth));
			// "ViewDistance" holds View.Depth and "ViewDepth" holds View.Distance.
			// SceneSettingsFromXML reads them back crosswise in the same way, so the pairing must
			// change on both sides together or saved files will swap the values.
			xw.WriteAttributeString("ViewDepth", NumberFormatter.ToString(RenderProps.View.Distance));
			xw.WriteAttributeString("DynamicLoadBufferFactor", NumberFormatter.ToString(DynamicLoadBufferFactor));
			xw.WriteAttributeString("ActiveDepth", NumberFormatter.ToString(ActiveDepth));
			xw.WriteAttributeString("SnapDepth", NumberFormatter.ToString(SnapDepth));
			xw.WriteAttributeString("CrossHairDrawingVerticalTolerance", NumberFormatter.ToString(DrawingVerticalTolerance));
			xw.WriteAttributeString("CrossHairPenColor", Helpers.ColorToString(CrossHairPen.Color));
			xw.WriteAttributeString("CrossHairPenWidth", NumberFormatter.ToString(CrossHairPen.Width));
			xw.WriteAttributeString("DisplayCrossHair", DisplayCrossHair.ToString());
			xw.WriteAttributeString("CrossHairRadiusmm", NumberFormatter.ToString(CrossHairRadiusmm));
			xw.WriteAttributeString("DisplayGrid", DisplayGrid.ToString());
			xw.WriteAttributeString("EnableGrid", EnableGrid.ToString());
			xw.WriteAttributeString("FillMode", FillMode.ToString());
			xw.WriteAttributeString("MaxAnnos", RenderProps.MaxValues.Annotations.ToString());
			xw.WriteAttributeString("MaxGeometriesPerArea", RenderProps.MaxValues.GeometriesPerArea.ToString());
			xw.WriteAttributeString("MaxImages", RenderProps.MaxValues.Images.ToString());
			xw.WriteAttributeString("MaxDrawTime", RenderProps.MaxValues.DrawTime.ToString());
			xw.WriteAttributeString("HookResolution", HookResolution.ToString());
			xw.WriteAttributeString("SnapResolution", SnapResolution.ToString());
			xw.WriteAttributeString("UseBackgroundLayerLoading", UseBackgroundLayerLoading.ToString());
			xw.WriteAttributeString("FlipColoursSameAsBG", FlipColoursSameAsBG.ToString());
			var scene = GetSpatialVUScene();
			// MapType is written only when this settings object belongs to a scene in the list. On
			// read, a missing attribute defaults to Graphics.
			if (scene is not null)
			{
				xw.WriteAttributeString("MapType", scene.RendererType.ToString());
			}
			xw.WriteStartElement("SpatialReferenceDefinition");
			xw.WriteAttributeString("srid", Engine.SRID.ToString());
			xw.WriteString(Engine.ProjectionWKT);
			xw.WriteEndElement();
			Legend.WriteXML(xw);
			GetViewState().WriteXML(xw, true);
			Engine.GlobalBookMarks.WriteXML(xw, true);

			xw.WriteEndElement();
		}

		/// <summary>
		/// <para>Loads the SceneSettings associated with a SceneList from an XML node.</para>
		/// </summary>
		/// <param name="node">An XML node; i.e. an <c>XmlElement</c> with Name equal to <c>scene</c>.</param>
		public void SceneSettingsFromXML(XmlNode node)
		{
			// Nodes with any other name are ignored without error, so nothing is changed.
			if (node.Name != "scene") return;
			ShowAxes = XmlHelper.AttributeBool(node, "ShowAxes", true);
			Legend.Visible = XmlHelper.AttributeBool(node, "ShowLegend", false);
			ScaleBar.Visible = XmlHelper.AttributeBool(node, "ShowScaleBar", false);
			// Enum.Parse throws on an unknown alignment name, which leaves the settings applied
			// only partly.
			Legend.Alignment = (Legend.AlignmentEnum)Enum.Parse(typeof(Legend.AlignmentEnum), XmlHelper.Attribute(node, "LegendAlignment", Legend.AlignmentEnum.Left.ToString()));
			// Width comes back as an int, so a saved fractional pen width such as 2.5 fails the
			// int read and falls back to the default width of 0. The default colour is
			// half-transparent gray, not the opaque gray set in the field initialiser.
			CrossHairPen = new Pen(Helpers.AttributeColor(node, "CrossHairPenColor", Color.FromArgb(128, Color.Gray)), XmlHelper.AttributeInt(node, "CrossHairPenWidth", 0));
			DisplayCrossHair = XmlHelper.AttributeBool(node, "DisplayCrossHair", false);
			CrossHairRadiusmm = XmlHelper.AttributeSingle(node, "CrossHairRadiusmm", 3f);
			DisplayGrid.FromString(XmlHelper.Attribute(node, "DisplayGrid", new DisplayGrid().ToString()));
			EnableGrid = XmlHelper.AttributeBool(node, "EnableGrid", false);
			DynamicLoadBufferFactor = XmlHelper.AttributeDouble(node, "DynamicLoadBufferFactor", 0.4);
			// The old projection is captured before it is overwritten below, so the headless
			// branch can transform the view centre from the old system into the new one.
			string spatialInfo = Engine.ProjectionWKT;
			var e = node.SelectSingleNode("SpatialReferenceDefinition");
			string projection = string.Empty;
			if (e != null)
			{
				projection = e.InnerText;
				Engine.SRID = XmlHelper.AttributeInt(e, "srid", 0);
			}
			// This runs even with no SpatialReferenceDefinition element, so a scene without one
			// clears the engine projection to an empty string.
			Engine.ProjectionWKT = projection;
			var leg = node.SelectSingleNode("Legend");
			if (leg != null)
			{
				Legend.ReadXml(leg);
			}
			var scene = GetSpatialVUScene();
			if (scene is not null)
			{
				scene.RendererType = (RendererType)Enum.Parse(typeof(RendererType), XmlHelper.Attribute(node, "MapType", RendererType.GDIPlus.ToString()));
			}
			// Only a headless scene re-bases the view here. It keeps the view scale constant
			// across the ScaleInputFactor change, which would otherwise rescale it.
			if (HeadLess == true)
			{
				if (string.IsNullOrWhiteSpace(projection))
				{
					// ScaleInputFactor changes how ViewScale is interpreted. The scale is read
					// first and written back after, so the visible scale stays the same.
					double temp = RenderProps.ViewScale;
					RenderProps.View.ScaleInputFactor = 1;
					RenderProps.ViewScale = temp;
				}
				else
				{
					var factor = CoordinateTransformation.GetInfo(projection).GetInputScalefactor();
					double vc = RenderProps.ViewScale;
					SPoint3D shiftpoint = RenderProps.View.Center;
					if (!string.IsNullOrWhiteSpace(spatialInfo.Trim()))
					{
						try
						{
							CoordinateTransformation t = new(spatialInfo, projection);
							RenderProps.View.ScaleInputFactor = 1 / factor;
							var pt2 = t.Transform3D(shiftpoint);
							// The centre is written only when it actually moved by more than 1e-7,
							// which avoids a needless view update.
							if (RenderProps.View.Center.PracticallyEqual(pt2, 1e-7) == false)
							{
								RenderProps.View.Center = pt2;
							}
							if (System.Math.Abs(vc - RenderProps.ViewScale) > 1e-3)
							{
								RenderProps.ViewScale = vc;
							}
						}
						catch  // error parsing wkt
						{
							RenderProps.View.ScaleInputFactor = 1 / factor;
							RenderProps.ViewScale = vc;
						}
					}
					else
					{
						RenderProps.View.ScaleInputFactor = 1 / factor;
						RenderProps.ViewScale = vc;
					}
				}
			}
			BackColor = Helpers.AttributeColor(node, "BackColor", Color.LightBlue);
			if (RenderProps.Control != null)
			{
				RenderProps.Control.BackColor = BackColor;
			}
			// This mirrors the crossed names used on save: "ViewDistance" goes to Depth and
			// "ViewDepth" goes to Distance.
			RenderProps.View.Depth = XmlHelper.AttributeDouble(node, "ViewDistance", 10000);
			RenderProps.View.Distance = XmlHelper.AttributeDouble(node, "ViewDepth", 0);
			RenderProps.MaxValues.Annotations = XmlHelper.AttributeInt(node, "MaxAnnos", 10000);
			RenderProps.MaxValues.GeometriesPerArea = XmlHelper.AttributeInt(node, "MaxGeometriesPerArea", 10000);
			RenderProps.MaxValues.Images = XmlHelper.AttributeInt(node, "MaxImages", 10000);
			RenderProps.MaxValues.DrawTime = XmlHelper.AttributeInt(node, "MaxDrawTime", 3000);
			ActiveDepth = XmlHelper.AttributeDouble(node, "ActiveDepth", 0);
			SnapDepth = XmlHelper.AttributeDouble(node, "SnapDepth", 100);
			FillMode = (FillMode)Enum.Parse(typeof(FillMode), XmlHelper.Attribute(node, "FillMode", FillMode.Solid.ToString()));
			HookResolution = XmlHelper.AttributeInt(node, "HookResolution", 8);
			SnapResolution = XmlHelper.AttributeInt(node, "SnapResolution", 8);
			DrawingVerticalTolerance = XmlHelper.AttributeDouble(node, "CrossHairDrawingVerticalTolerance", 1000);
			// On load this defaults to true, while a new instance starts with false, so older
			// files turn on background loading.
			UseBackgroundLayerLoading = XmlHelper.AttributeBool(node, "UseBackgroundLayerLoading", true);
			FlipColoursSameAsBG = XmlHelper.AttributeBool(node, "FlipColoursSameAsBG", false);
			// The saved view is applied after the depth, scale and projection settings above, so
			// SetViewState compares against the projection just loaded.
			LocationBookmark vs = new LocationBookmark();
			var vsNode = node.SelectSingleNode(LocationBookmark.NodeName);
			if (vsNode is not null)
			{
				vs.ReadXML(vsNode);
				SetViewState(vs);
			}
			var p = node.SelectSingleNode("BookMarks");
			if (p is not null)
			{
				Engine.GlobalBookMarks.ReadXML(p);
			}
		}

		int mMaxViewStates = 100;
		ViewStateList mPresetViewStates = new ViewStateList();
		List<LocationBookmark> mViewStates = new List<LocationBookmark>();
		int mCurrentViewState;

		/// <summary>
		/// <para>The maximum number of previous view states that can be saved - this is unique for each SceneSetting</para>
		/// </summary>
		[Category("View")]
		public int MaxSavedViewStates
		{
			get
			{
				return mMaxViewStates;
			}
			set
			{
				// The history is clamped to at least one entry. When it shrinks, the newest
				// entries are dropped from the end, and a cursor past the end moves to the last kept
				// entry.
				mMaxViewStates = System.Math.Max(1, value);
				while (mMaxViewStates < mViewStates.Count)
				{
					mViewStates.RemoveAt(mViewStates.Count - 1);
					mCurrentViewState = System.Math.Min(mCurrentViewState, mViewStates.Count - 1);
				}
			}
		}

		/// <summary>
		/// <para>Displays a previously saved view state.</para>
		/// </summary>
		/// <param name="vs">View State created by a call to <see cref="GetViewState(LocationBookmark)"/></param>
		public void SetViewState(LocationBookmark vs)
		{
			// Each part of the bookmark is applied only when its Use flag is set, so a bookmark
			// can restore just the scale or just the orientation.
			if (vs.UseCenter)
			{
				// The centre is reprojected only when both WKT strings are non-empty and differ,
				// ignoring case. Otherwise it is used as is.
				if ((string.IsNullOrWhiteSpace(vs.ProjectionWKT) == false) &&
					(string.IsNullOrWhiteSpace(Engine.ProjectionWKT) == false) &&
					(string.Compare(Engine.ProjectionWKT, vs.ProjectionWKT, true) != 0))
				{
					CoordinateTransformation t = new(vs.ProjectionWKT, Engine.ProjectionWKT);
					var pt = t.Transform3D(vs.ViewCenter);
					RenderProps.View.Center = pt;
				}
				else RenderProps.View.Center = vs.ViewCenter;
			}
			if (vs.UseScale)
			{
				RenderProps.ViewScale = vs.ViewScale;
			}
			if (vs.UseOrientation)
			{
				RenderProps.Axes.X = vs.Vx;
				RenderProps.Axes.Y = vs.Vy;
				RenderProps.Axes.Z = vs.Vz;
			}
			if (vs.UseZExaggeration)
			{
				RenderProps.ZExaggeration = vs.ZExaggeration;
			}
			if (vs.UseDepth)
			{
				RenderProps.View.Depth = vs.ViewDepth;
			}
		}

		/// <summary>
		/// <para>Creates a view state (that is stored in a <c>ViewState</c> structure) which can be later restored with a call to
		///   <see
		///     cref="SetViewState(LocationBookmark)"/>
		///   .</para>
		/// </summary>
		/// <param name="vs"></param>
		public void GetViewState(LocationBookmark vs)
		{
			// A null bookmark is ignored. The Use flags on vs are left as they were.
			if (vs == null) return;
			vs.ViewCenter = RenderProps.View.Center;
			vs.ViewScale = RenderProps.ViewScale;
			vs.Vx = RenderProps.Axes.X;
			vs.Vy = RenderProps.Axes.Y;
			vs.Vz = RenderProps.Axes.Z;
			vs.ProjectionWKT = Engine.ProjectionWKT;
			vs.ZExaggeration = RenderProps.ZExaggeration;
		}

		/// <summary>
		/// <para>Creates a view state (that is stored in a <c>ViewState</c> structure) which can be later restored with a call to
		///   <see
		///     cref="SetViewState(LocationBookmark)"/>
		///   .</para>
		/// </summary>
		public LocationBookmark GetViewState()
		{
			return new LocationBookmark()
			{
				ViewCenter = RenderProps.View.Center,
				ViewScale = RenderProps.ViewScale,
				Vx = RenderProps.Axes.X,
				Vy = RenderProps.Axes.Y,
				Vz = RenderProps.Axes.Z,
				ProjectionWKT = Engine.ProjectionWKT,
				ZExaggeration = RenderProps.ZExaggeration,
			};
		}
		/// <summary>
		/// <para>(name,position) pairs specifying the names of the bookmarks.</para>
		/// </summary>
		[Category("View")]
		public ViewStateList PresetViewStates
		{
			get
			{
				return mPresetViewStates;
			}
		}

		/// <summary>
		/// <para>Allows the current view state to be saved to the view state list, which provides forward and backward (undo/redo) view state
		///   operations.</para>
		/// </summary>
		[Browsable(false)]
		public bool AllowSaveState { get; set; } = true;

		/// <summary>
		/// <para>Records the current view state and adds it to the view state list locally.</para>
		/// </summary>
		public void SaveState()
		{
			if (AllowSaveState == false)
			{
				return;
			}
			// The oldest entries are trimmed from the front before adding. The list can briefly
			// hold one more than the maximum, until the next call.
			while (mViewStates.Count > mMaxViewStates)
			{
				mViewStates.RemoveAt(0);
			}
			LocationBookmark vs = new();
			GetViewState(vs);
			// The == test skips adding a state equal to the newest one. Whether that compares
			// values or references depends on LocationBookmark.
			if ((mViewStates.Count > 0) && (vs == mViewStates[mViewStates.Count - 1]))
			{
				return;
			}
			mViewStates.Add(vs);
			// Saving always moves the cursor to the newest entry, but entries after the old cursor
			// position are kept, not discarded.
			mCurrentViewState = mViewStates.Count - 1;
		}

		/// <summary>
		/// <para>True if a view state may be read with a call to <see cref="NextViewState()"/>.</para>
		/// </summary>
		public bool IsANextViewState()
		{
			if (mViewStates.Count == 0)
			{
				return false;
			}
			return mCurrentViewState < mViewStates.Count - 1;
		}

		/// <summary>
		/// <para>True if a view state may be read with a call to <see cref="PreviousViewState()"/>.</para>
		/// </summary>
		public bool IsAPreviousViewState()
		{
			if (mViewStates.Count == 0)
			{
				return false;
			}
			return mCurrentViewState > 0;
		}

		/// <summary>
		/// <para>Reads the next view state from the saved view state list if one has been saved.</para>
		/// </summary>
		public void NextViewState()
		{
			if (IsANextViewState())
			{
				mCurrentViewState++;
				SetViewState(mViewStates[mCurrentViewState]);
			}
		}

		/// <summary>
		/// <para>Reads the previous view state from the saved view state list if one has been saved.</para>
		/// </summary>
		public void PreviousViewState()
		{
			if (IsAPreviousViewState())
			{
				mCurrentViewState--;
				SetViewState(mViewStates[mCurrentViewState]);
			}
		}

		/// <summary>
		/// <para>Displays a preset view state that has been saved in the <see cref="PresetViewStates"/> collection of this scene.</para>
		/// </summary>
		/// <param name="stateName">Name of the state you has been saved in the view state collection.</param>
		public void SetPresetViewState(string stateName)
		{
			LocationBookmark temp;
			// An unknown name throws instead of being ignored.
			if (mPresetViewStates.TryGetValue(stateName, out temp))
			{
				SetViewState(temp);
			}
			else
			{
				throw new SpatialVUException("Cannot get the view state named: " + stateName);
			}
		}

		/// <summary>
		/// Clones the current SceneSettings to a new SceneSettings
		/// </summary>
		/// <param name="layerFilter">Allows filtering of layers that are copied within the resulting scenesettings</param>
		public SceneSettings Clone(Func<Layer, bool> layerFilter = null, SceneSettings baseSetttings = null)
		{
			// first convert to XML
			SceneSettings result = baseSetttings ?? new SceneSettings();
			var sb = new StringBuilder();
			using (var sw = System.Xml.XmlWriter.Create(sb,
				new XmlWriterSettings()
				{
					CheckCharacters = false,
				}))
			{
				// The clone is a full XML round trip through WriteXML and ReadXML, with layer data
				// included and filtered. Anything not saved to XML is not copied.
				WriteXML(sw, true, layerFilter);
			}
			// Then convert XML to the sceneting
			XmlDocument doc = new XmlDocument();
			using (var sr = XmlReader.Create(new StringReader(sb.ToString()),
				new XmlReaderSettings()
				{
					CheckCharacters = false,
				}))
			{
				doc.Load(sr);
			}
			// ReadXML also loads into the result's engine, which a new instance creates on its
			// own.
			result.ReadXML(doc.DocumentElement);
			return result;
		}

		/// <summary>
		/// <para>Converts the screen coordinates <paramref name="X"/> and <paramref name="Y"/> to world coordinates.
		/// </para>
		/// </summary>
		/// <param name="X">Screen horizontal coordinate.</param>
		/// <param name="Y">Screen vertical coordinate.</param>
		public SPoint3D ScreenCoordsToWorld(int X, int Y)
		{
			return RenderPropertyFunctions.ScreenCoordsToWorld(RenderProps.ScreenToWorld, X, Y);
		}
		/// <summary>
		/// <para>Converts a 3D point in world coordinates to screen coordinates, replacing the values stored in it.</para>
		/// </summary>
		/// <param name="pt">An <c>SPoint3D</c> structure; the method converts it to screen coordinates.</param>
		public void WorldCoordsToScreen(ref SPoint3D pt)
		{
			RenderProps.WorldCoordsToScreen(ref pt);
		}
		/// <summary>
		/// <para>Converts a point in world coordinates to screen coordinates.
		/// </para>
		/// </summary>
		/// <param name="pt">An <c>SPoint3D</c> structure in world coordinates to convert.</param>
		public PointF WorldCoordsToScreenF(SPoint3D pt)
		{
			return RenderProps.WorldCoordsToScreenF(pt);
		}
		/// <summary>
		/// <para>Converts a set of points to screen coordinates.
		/// </para>
		/// </summary>
		/// <param name="pt">A list of <c>SPoint3D</c> points in world coordinates to convert.</param>
		public PointF[] WorldCoordsToScreenF(IList<SPoint3D> pt)
		{
			return RenderProps.WorldCoordsToScreenF(pt);
		}
		/// <summary>
		/// <para>Converts a 3D point in world coordinates to screen coordinates.
		/// </para>
		/// </summary>
		/// <param name="pt">An <c>SPoint3D</c> structure in world coordinates to convert.</param>
		public Point WorldCoordsToScreen(SPoint3D pt)
		{
			return RenderProps.WorldCoordsToScreen(pt);
		}
		/// <summary>
		/// <para>Converts a 2D point in world coordinates to screen coordinates.
		/// </para>
		/// </summary>
		/// <param name="pt">An <c>SPoint2D</c> structure in world coordinates to convert.</param>

		public Point WorldCoordsToScreen(SPoint2D pt)
		{
			var p2d = RenderProps.Transform.Apply(pt.Project3D());
			// The cast to int truncates toward zero, not rounding. For example, 10.9 becomes 10
			// and -0.5 becomes 0.
			return new Point((int)p2d.X, (int)p2d.Y);
		}

		/// <summary>
		/// <para>Converts a list of 3D points in world coordinates to screen coordinates, skipping points that fall
		/// within one pixel of the previously added point.</para>
		/// </summary>
		/// <param name="pt">A array of points in world coordinates that is converted to screen coordinates.</param>
		public Point[] WorldCoordsToScreen(IList<SPoint3D> pt)
		{
			int i;
			int count = pt.Count;
			var pts = new List<Point>(count);
			// Starting at int.MaxValue keeps the first differences far from zero. The i == 0 test
			// still decides that the first point is always kept.
			int lastPtX = int.MaxValue;
			int lastPtY = int.MaxValue;
			int xx = 0;
			int yy = 0;
			for (i = 0; i < count; i++)
			{
				RenderProps.Transform.Apply(pt[i], ref xx, ref yy);
				// This subtraction can overflow on the first pass when xx is negative. Unchecked
				// int arithmetic wraps the value, and the i == 0 test keeps the point anyway.
				int x = lastPtX - xx;
				int y = lastPtY - yy;
				// A point is kept only when it moves more than one pixel in x or y from the last
				// kept point, so the result can be shorter than the input. Example: screen points
				// (10,10), (11,10), (13,10) give (10,10) and (13,10).
				if (i == 0 || x > 1 || x < -1 || y > 1 || y < -1)
				{
					pts.Add(new Point(xx, yy));
					lastPtX = xx;
					lastPtY = yy;
				}
			}
			return pts.ToArray();
		}
		/// <summary>
		/// <para>Converts a list of 2D points in world coordinates to screen coordinates, skipping points that fall
		/// within one pixel of the previously added point.</para>
		/// </summary>
		/// <param name="pt">A list of points in world coordinates that is converted to screen coordinates.</param>

		public Point[] WorldCoordsToScreen(IList<SPoint2D> pt)
		{
			int i;
			int count = pt.Count;
			var pts = new List<Point>(count);
			// The last point starts at (0,0), but the i == 0 test still forces the first point
			// into the result.
			int lastPtX = 0;
			int lastPtY = 0;
			int xx = 0;
			int yy = 0;
			for (i = 0; i < count; i++)
			{
				RenderProps.Transform.Apply2D(pt[i], ref xx, ref yy);
				int x = lastPtX - xx;
				int y = lastPtY - yy;
				if (i == 0 || x > 1 || x < -1 || y > 1 || y < -1)
				{
					pts.Add(new Point(xx, yy));
					lastPtX = xx;
					lastPtY = yy;
				}
			}
			return pts.ToArray();
		}
		/// <summary>
		/// <para>Converts a list of 2D points in world coordinates to screen coordinates.
		/// </para>
		/// </summary>
		/// <param name="pt">A list of <c>SPoint2D</c> points in world coordinates to convert.</param>
		public PointF[] WorldCoordsToScreenF(IList<SPoint2D> pt)
		{
			int i;
			int count = pt.Count;
			var pts = new List<PointF>(count);
			int lastPtX = 0;
			int lastPtY = 0;
			int xx = 0;
			int yy = 0;
			int x, y;
			SPoint2D p = new SPoint2D();
			for (i = 0; i < count; i++)
			{
				p = RenderProps.Transform.Apply2D(pt[i]);
				// Values are cut to whole pixels before the one-pixel test, so the PointF results
				// hold integral values.
				xx = (int)p.X;
				yy = (int)p.Y;
				x = lastPtX - xx;
				y = lastPtY - yy;
				if (i == 0 || x > 1 || x < -1 || y > 1 || y < -1)
				{
					pts.Add(new PointF(xx, yy));
					lastPtX = xx;
					lastPtY = yy;
				}
			}
			return pts.ToArray();
		}

		/// <summary>
		/// <para>Converts a 2D point in world coordinates to screen coordinates.
		/// </para>
		/// </summary>
		/// <param name="p">An <c>SPoint2D</c> structure in world coordinates to convert.</param>
		public PointF WorldCoordsToScreenF(SPoint2D p)
		{
			var p3 = p.Project3D();
			RenderProps.Transform.ApplyRef(ref p3);
			return new PointF((float)p3.X, (float)p3.Y);
		}

		/// <summary>
		/// Returns world distance of <c>width</c> screen pixels.  Useful during selection operations.
		/// </summary>
		[Browsable(false)]
		public double WorldWidth(int Width)
		{
			return RenderProps.GetWorldWidth(Width);
		}
		/// <summary>
		/// Returns world distance of <c>height</c> screen pixels.  Useful during selection operations.
		/// </summary>
		[Browsable(false)]
		public double WorldHeight(int Height)
		{
			return RenderProps.GetWorldHeight(Height);
		}
	}
}
