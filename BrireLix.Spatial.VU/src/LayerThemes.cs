/*
 * Keeps a layer's themes in a BindingList and mirrors each one in a name-keyed dictionary, so
 * lookups by name need no scan; LayerThemeItem holds the data for one entry of a theme. Every
 * LayerThemeSet member here that adds, removes, renames or replaces a theme updates both the list
 * and the dictionary. The two therefore stay in step only while changes go through these members
 * and not through base-class or interface calls. The set saves itself as a LayerThemeSet XML
 * element whose children each LayerTheme writes and reads, and ToString and FromString carry that
 * XML as text.
 */
namespace BrireLix.Spatial.VU;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Xml;
using DevExpress.XtraPrinting;

/// <summary>
/// The expandable converter lets a property grid open this item's properties in place, while
/// members marked Browsable(false) stay hidden there.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class LayerThemeItem
{
   /// <summary>
   /// Set once by the constructor; no member here changes it.
   /// </summary>
   private Layer _parentLyr;
   private bool _visible = true;
   private int _count;
   private string _name = String.Empty;
   private string _description = String.Empty;
   private Image _thumbnail;
   private SVUColor _colour;
   private ImageWrapper _imageWrapper;
   private double? _numberMapped;
   private string _stringMapped = string.Empty;
   private object _tag;
   private int _visibleCount;

   public LayerThemeItem(Layer layer) {
      _parentLyr = layer;
   }
   [Browsable(false)]
   public Layer Layer {
      get { return _parentLyr; }
   }
   [Browsable(false)]
   public bool Visible {
      get { return _visible; }
      set { _visible = value; }
   }
   [Category("Theme"), Description("Item decription")]
   public string Description {
      get { return _description; }
      set { _description = value; }
   }
   [Category("Theme"), Description("Item thumbnail")]
   public Image ThumbNail {
      get { return _thumbnail; }
      set { _thumbnail = value; }
   }

   /// <summary>
   /// Paints the whole width-by-height bitmap in one colour and keeps it as the thumbnail,
   /// replacing the previous reference.
   /// </summary>
   public void MakeThumbnailFromColour(Color clr, int width, int height) {
      Bitmap bmp = new Bitmap(width, height);
      Graphics g = Graphics.FromImage(bmp);
      using (SolidBrush solid = new SolidBrush(clr)) g.FillRectangle(solid, 0, 0, width, height);
      g.Dispose();
      _thumbnail = bmp;
   }
   /// <summary>
   /// Angle 0 makes the colour vary only along x, so the brush rectangle starting at y = height
   /// changes nothing vertically; a 16-pixel-wide thumbnail runs from clrFrom at the left edge to
   /// clrTo near x = 16.
   /// </summary>
   public void MakeThumbNailFromColourRange(Color clrFrom, Color clrTo, int width, int height) {
      Bitmap bmp = new Bitmap(width, height);
      Graphics g = Graphics.FromImage(bmp);
      Brush brush = new LinearGradientBrush(new Rectangle(0, height, width, height), clrFrom, clrTo, 0f);
      g.FillRectangle(brush, 0, 0, width, height);
      brush.Dispose();
      g.Dispose();
      _thumbnail = bmp;
   }
   [Browsable(false)]
   public SVUColor Colour {
      get { return _colour; }
      set { _colour = value; }
   }
   /// <summary>
   /// Setting stores a new SVUColor built from the ARGB integer, so Color and Colour always read
   /// the same stored value.
   /// </summary>
   [Category("Theme"), Description("Item Colour")]
   public Color Color {
      get { return _colour.Color(); }
      set { _colour = new SVUColor(value.ToArgb()); }
   }
   [Category("Theme"), Description("Image mapped by this item if any")]
   public ImageWrapper ImageWrapper {
      get { return _imageWrapper; }
      set { _imageWrapper = value; }
   }
   [Category("Theme"), Description("Number mapped at this item, can be interpolation node or actual number mapped")]
   public double? NumberMapped {
      get { return _numberMapped; }
      set { _numberMapped = value; }
   }
   /// <summary>
   /// Null is stored as an empty string, so this property never returns null and callers test for
   /// empty instead.
   /// </summary>
   [Category("Theme"), Description("String mapped at this item, if null then number is used as map")]
   public string StringMapped {
      get { return _stringMapped; }
      set { if (value != null) { _stringMapped = value; } else { _stringMapped = string.Empty; } }
   }
   [Browsable(false)]
   public object Tag {
      get { return _tag; }
      set { _tag = value; }
   }
   [Browsable(false)]
   public int Count {
      get { return _count; }
      set { _count = value; }
   }
   [Browsable(false)]
   public int VisibleCount {
      get { return _visibleCount; }
      set { _visibleCount = value; }
   }

   private List<Geometry> _geoms = new List<Geometry>();
   /// <summary>
   /// Returns the item's own list, not a copy, so geometries added or removed through it change
   /// this item directly.
   /// </summary>
   [Browsable(false)]
   public IList<Geometry> Geometries {
      get { return _geoms; }
   }
}

public class LayerThemeSet : System.ComponentModel.BindingList<LayerTheme>, IXmlPersistable
{
   /// <summary>
   /// Must hold exactly the themes in the list, each under its current Name; every add, remove,
   /// rename or replace below updates it together with the list.
   /// </summary>
   private Dictionary<string, LayerTheme> _gd = new Dictionary<string, LayerTheme>(new CaseInsensitiveComparer());
   private Layer _associatedLayer;

   internal LayerThemeSet(Layer layer) {
      _associatedLayer = layer;
   }
   public Layer AssociatedLayer {
      get {
         return _associatedLayer;
      }
   }
   public LayerTheme this[string key] {
      get {
         // Returns null when no theme has the key.
         LayerTheme t; _gd.TryGetValue(key, out t);
         return t;
      }
      set {
         // When the key exists, the new theme takes the old one's position and the old key is
         // dropped; otherwise the theme is appended through Add, which throws if its name is
         // already taken.
         if (_gd.ContainsKey(key)) {
            LayerTheme t = _gd[key];
            int i = IndexOf(t);
            if (i != -1) {
               base.Remove(t);
               base.Insert(i, value);
            }
            _gd.Remove(key);
         } else {
            Add(value);
         }
         // Stores the value under its own Name, which may differ from the key given here.
         _gd[value.Name] = value;
      }
   }
   /// <summary>
   /// serializeData is not passed on: every theme is written with true, in list order.
   /// </summary>
   public void WriteXML(System.Xml.XmlWriter xw, bool serializeData = true) {
      xw.WriteStartElement("LayerThemeSet");
      foreach (LayerTheme g in this) {
         g.WriteXML(xw, true);
      }
      xw.WriteEndElement();
   }
   /// <summary>
   /// Accepts child elements named either Theme or LayerTheme; the set is emptied first, and a
   /// repeated name makes Add throw partway, leaving the themes read up to that point.
   /// </summary>
   public void ReadXML(System.Xml.XmlNode xn) {
      if (xn.Name != "LayerThemeSet") {
         throw new SpatialVUException("[LayerThemeList.ReadXML] Wrong initializer node");
      }
      Clear();
      foreach (XmlNode xn2 in xn.SelectNodes("Theme|LayerTheme")) {
         LayerTheme t = new LayerTheme(_associatedLayer);
         t.ReadXML(xn2);
         Add(t);
      }
   }
   public void FromString(string st) {
      XmlDocument xd = new XmlDocument();
      xd.LoadXml(st);
      ReadXML(xd.DocumentElement);
   }
   /// <summary>
   /// Writes through WriteXML into a StringBuilder, giving text that FromString can read back.
   /// </summary>
   public override string ToString() {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      using (XmlWriter xw = XmlWriter.Create(sb)) {
         WriteXML(xw, true);
         xw.Close();
      }
      return sb.ToString();
   }
   /// <summary>
   /// Clears the dictionary along with the list so name lookups cannot find removed themes.
   /// </summary>
   public void Clear() {
      _gd.Clear();
      base.Clear();
   }
   public event EventHandler<LayerEventArgs> LayerThemeAdded;
   public event EventHandler<LayerEventArgs> LayerThemeDeleted;

   /// <summary>
   /// Throws before changing anything if the name is taken, then links the theme to this set
   /// through ParentThemetSet.
   /// </summary>
   public void Add(LayerTheme item) {
      if (_gd.ContainsKey(item.Name))
         throw new SpatialVUException("Item [" + item.Name + "] already exists in list");
      item.ParentThemetSet = this;
      base.Add(item);
      _gd.Add(item.Name, item);
   }

   public LayerTheme Add(string key) {
      // The theme is created with the given key as its name.
      LayerTheme i = new LayerTheme(_associatedLayer, key, this);
      this.Add(i);
      return i;
   }
   public bool Contains(LayerTheme item) {
      return base.Contains(item);
   }
   public bool ContainsKey(string key) {
      return _gd.ContainsKey(key);
   }

   public int IndexOf(LayerTheme item) {
      return base.IndexOf(item);
   }

   /// <summary>
   /// Unlike Add, this does not set ParentThemetSet; a duplicate name makes the dictionary's Add
   /// throw before the list changes.
   /// </summary>
   public void Insert(int index, LayerTheme item) {
      _gd.Add(item.Name, item);
      base.Insert(index, item);
   }
   /// <summary>
   /// Finds the theme by position and removes it by name, so the list and the dictionary both
   /// update.
   /// </summary>
   public void RemoveAt(int index) {
      Remove(this[index]);
   }
   /// <summary>
   /// Only positions change and names stay the same, so the dictionary needs no update.
   /// </summary>
   public void Swap(int i, int j) {
      LayerTheme tmp = base[i];
      base[i] = base[j];
      base[j] = tmp;
   }
   /// <summary>
   /// An index outside the list returns true and renames nothing.
   /// </summary>
   public bool ChangeName(int index, string value) {
      if (index >= 0 && index < this.Count) {
         return ChangeName(this[index], value);
      }
      return true;
   }
   /// <summary>
   /// Returns false and changes nothing when another theme already has the new name; a change of
   /// letter case only counts as no change, so renaming Roads to ROADS returns true and the theme
   /// stays Roads.
   /// </summary>
   public bool ChangeName(LayerTheme ti, string value) {
      if (string.Compare(ti.Name, value, true) == 0) { // no change in name
         return true;
      }
      if (ContainsKey(value)) {
         return false;
      }
      // Re-keys the entry by removing it under the old name, assigning through _Name, then adding
      // it under the new name.
      _gd.Remove(ti.Name);
      ti._Name = value;
      _gd.Add(ti.Name, ti);
      return true;
   }
   public LayerTheme this[int index] {
      get {
         return base[index];
      }
      set {
         // Putting a theme back at its own index is allowed because the clash check skips the
         // theme already there; any other theme with that name makes the setter throw.
         if (_gd.TryGetValue(value.Name, out LayerTheme other) && other != this[index])
            throw new SpatialVUException("Item [" + value.Name + "] already exists in list");
         _gd.Remove(this[index].Name);
         base[index] = value;
         _gd.Add(value.Name, value);
      }
   }
   public bool IsReadOnly {
      get {
         return false;
      }
   }
   public bool Remove(LayerTheme item) {
      return Remove(item.Name);
   }
   /// <summary>
   /// Returns false when no theme has the name; otherwise removes it from the dictionary, then from
   /// the list.
   /// </summary>
   public bool Remove(string name) {
      if (_gd.TryGetValue(name, out LayerTheme li)) {
         _gd.Remove(name);
         base.Remove(li);
         return true;
      }
      return false;
   }
   public new IEnumerator<LayerTheme> GetEnumerator() {
      return base.GetEnumerator();
   }

   /// <summary>
   /// Sort list using given comparison function
   /// </summary>
   /// <param name="comparison"></param>
   public void Sort(Comparison<LayerTheme> comparison) {
      // Sorts a copy and refills the list from it; the dictionary stays valid because the same
      // themes keep their names.
      var list = new List<LayerTheme>(this);
      list.Sort(comparison);
      base.Clear();
      foreach (var l in list) {
         base.Add(l);
      }
   }

}
