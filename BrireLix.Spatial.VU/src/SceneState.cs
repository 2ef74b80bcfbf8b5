/*
 * Holds a snapshot of a scene's display settings (background colour, axes, scale bar, grid,
 * crosshair, wireframe mode, legend and a view bookmark) and moves it between an XML element and a
 * live SpatialVUScene. WriteXML and ReadXML are the XML pair, and ToString and FromString wrap
 * them to turn the whole state into a string and back. FromScene captures settings from a scene
 * and Apply pushes them onto one, so a scene can be captured, stored as a string, and later
 * restored with FromString followed by Apply.
 */
using System;
using System.Drawing;
using System.Text;
using System.Xml;

namespace BrireLix.Spatial.VU
{
    public class SceneState : IXmlPersistable
    {
        /// <summary>
        /// Leaves the colour at the default Color value, every flag false, the radius zero and the
        /// legend, bookmark and grid null; the defaults that ReadXML supplies for missing
        /// attributes are used only when reading.
        /// </summary>
        public SceneState()
        {

        }

        Color _backColor;

        public Color BackColour
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        Legend _legend;

        public Legend Legend
        {
            get { return _legend; }
            set { _legend = value; }
        }

        bool _showAxes;

        public bool ShowAxes
        {
            get { return _showAxes; }
            set { _showAxes = value; }
        }

        bool _showScaleBar;

        public bool ShowScaleBar
        {
            get { return _showScaleBar; }
            set { _showScaleBar = value; }
        }

        LocationBookmark _bookmark;

        public LocationBookmark Bookmark
        {
            get { return _bookmark; }
            set { _bookmark = value; }
        }

        DisplayGrid _displayGrid;

        public DisplayGrid DisplayGrid
        {
            get { return _displayGrid; }
            set { _displayGrid = value; }
        }

        bool _enableGrid;

        public bool EnableGrid
        {
            get { return _enableGrid; }
            set { _enableGrid = value; }
        }

        bool _displayCrossHair;

        public bool DisplayCrossHair
        {
            get { return _displayCrossHair; }
            set { _displayCrossHair = value; }
        }

        float _crossHairRadiusmm;

        public float CrossHairRadiusmm
        {
            get { return _crossHairRadiusmm; }
            set { _crossHairRadiusmm = value; }
        }

        Scene.WireframeDrawModeEnum _wireframeDrawMode;

        public Scene.WireframeDrawModeEnum WireframeDrawMode
        {
            get { return _wireframeDrawMode; }
            set { _wireframeDrawMode = value; }
        }


        /*********************************************************************************************************************/
        //              De Serialise
        /*********************************************************************************************************************/

        public void ReadXML(XmlNode xn)
        {
            // Only an element named exactly SceneState is accepted, which matches the start
            // element WriteXML emits.
            if (xn.Name != "SceneState") throw new SpatialVUException("Invalid XML, expecting a SceneState attribute.");
            // Each missing attribute falls back to a default: white background, axes and scale bar
            // shown, grid and crosshair off, Normal wireframe mode and a 3.0 radius.
            BackColour = XmlHelper.AttributeSVUColor(xn, "backcolour", SVUColor.White).Color();
            ShowAxes = XmlHelper.AttributeBool(xn, "showaxes", true);
            ShowScaleBar = XmlHelper.AttributeBool(xn, "showscalebar", true);
            EnableGrid = XmlHelper.AttributeBool(xn, "enablegridcnotrols", false);
            // Enum.Parse here is case-sensitive and throws if the attribute holds a name that is
            // not a WireframeDrawModeEnum member; WriteXML stores the value with ToString, so the
            // names it writes parse back.
            WireframeDrawMode = (Scene.WireframeDrawModeEnum)Enum.Parse(typeof(Scene.WireframeDrawModeEnum), XmlHelper.Attribute(xn, "wireframedrawmode", Scene.WireframeDrawModeEnum.Normal.ToString()));
            DisplayCrossHair = XmlHelper.AttributeBool(xn, "displaycrosshair", false);
            CrossHairRadiusmm = XmlHelper.AttributeSingle(xn, "crosshairradiusmm", 3.0f);

            // SelectSingleNode with a bare name looks only at direct children of this element.
            XmlNode xnBookmark = xn.SelectSingleNode("bookmark");
            // A missing bookmark element clears any bookmark already held, so a reused instance
            // does not keep a view from an earlier read.
            if (xnBookmark != null)
            {
                Bookmark = new LocationBookmark();
                Bookmark.ReadXML(xnBookmark);
            }
            else
                Bookmark = null;

            // Unlike the bookmark, Legend and DisplayGrid are replaced only when their child
            // element exists; otherwise their current values are kept.
            XmlNode xnLegend = xn.SelectSingleNode("legend");
            if (xnLegend != null)
            {
                Legend = new Legend(null);
                Legend.ReadXml(xnLegend);
            }

            XmlNode xnDisplayGrid = xn.SelectSingleNode("displaygrid");
            if (xnDisplayGrid != null)
            {
                DisplayGrid = new DisplayGrid();
                DisplayGrid.ReadXML(xnDisplayGrid);
            }
        }

        /*********************************************************************************************************************/
        //              Serialise
        /*********************************************************************************************************************/

        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            // All attributes must be written before the child elements below, because XmlWriter
            // cannot add attributes once element content has started.
            xw.WriteStartElement("SceneState");
            xw.WriteAttributeString("backcolour", BackColour.SVUColor().ToString());
            xw.WriteAttributeString("showaxes", ShowAxes.ToString());
            xw.WriteAttributeString("showscalebar", ShowScaleBar.ToString());
            xw.WriteAttributeString("enablegridcnotrols", EnableGrid.ToString());
            xw.WriteAttributeString("wireframedrawmode", WireframeDrawMode.ToString());
            xw.WriteAttributeString("displaycrosshair", DisplayCrossHair.ToString());
            xw.WriteAttributeString("crosshairradiusmm", NumberFormatter.ToString(CrossHairRadiusmm));


            // Null children are omitted from the output, and ReadXML treats those absent elements
            // as described above when reading back.
            Bookmark?.WriteXML(xw, true);
            Legend?.WriteXML(xw);
            DisplayGrid?.WriteXML(xw, true);

            xw.WriteEndElement();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The writer is disposed before the builder is read, so all buffered output has
            // reached the StringBuilder.
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                this.WriteXML(xw, true);
                xw.Flush();
            }
            return sb.ToString();

        }

        public static SceneState FromString(string st)
        {
            // Null, empty or whitespace input gives null rather than a default state; malformed
            // XML throws from LoadXml, and a root other than SceneState throws from ReadXML.
            if (string.IsNullOrWhiteSpace(st))
                return null;
            SceneState ss = new SceneState();
            var xd = new XmlDocument();
            xd.LoadXml(st);
            ss.ReadXML(xd.DocumentElement);
            return ss;
        }

        /// <summary>
        /// Copy this scene state to the passed in scene
        /// </summary>
        /// <param name="scene"></param>
        public void Apply(SpatialVUScene scene)
        {
            // UpdateLocked is set before the first property change and cleared after the last,
            // wrapping every assignment made to the scene.
            scene.UpdateLocked = true;
            scene.BackColor = BackColour;
            scene.ShowAxes = ShowAxes;
            scene.ScaleBar.Visible = ShowScaleBar;
            scene.SetViewState(Bookmark);
            // A null legend leaves the scene's legend settings unchanged, while the other values,
            // including a null bookmark or DisplayGrid, are always passed to the scene.
            if (this.Legend != null)
                scene.Legend.CopySettings(this.Legend);
            // This hands over this state's own DisplayGrid object, whereas FromScene copies into a
            // fresh instance with Assign.
            scene.DisplayGrid = DisplayGrid;
            scene.EnableGrid = EnableGrid;
            scene.DisplayCrossHair = DisplayCrossHair;
            scene.CrossHairRadiusmm = CrossHairRadiusmm;

            scene.UpdateLocked = false;
        }

        /// <summary>
        /// Copy the passed in scene into this
        /// </summary>
        /// <param name="scene"></param>
        public void FromScene(SpatialVUScene scene)
        {
            BackColour = scene.BackColor;
            ShowAxes = scene.ShowAxes;
            ShowScaleBar = scene.ScaleBar.Visible;
            Bookmark = scene.GetViewState();
            // New Legend and DisplayGrid objects are created and filled from the scene, so this
            // state holds its own objects rather than the scene's.
            Legend = new Legend(null);
            Legend.CopySettings(scene.Legend);
            DisplayGrid = new DisplayGrid();
            DisplayGrid.Assign(scene.DisplayGrid);
            EnableGrid = scene.EnableGrid;
            DisplayCrossHair = scene.DisplayCrossHair;
            CrossHairRadiusmm = scene.CrossHairRadiusmm;
        }
    }
}
