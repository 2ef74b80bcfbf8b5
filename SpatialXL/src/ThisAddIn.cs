/*
 * Ties each Excel workbook to its own map pane and keeps the pane's configuration inside that
 * workbook. Each workbook gets a TaskPaneControl in _Scenes, created lazily by ShowSpatial and
 * LoadControl. The ucSpatial and taskPaneHost properties resolve through the active workbook, so
 * most methods act on the active one, except while a save redirects ucSpatial. WriteCustomXML
 * stores layers, scene settings and extras in a custom XML part on save or close, and
 * GetDataFromCustomXML reads it back after the pane loads or the workbook opens. Excel events
 * drive zooming and highlighting of selected rows, filter-driven refresh and pane visibility,
 * while helpers turn selections into layer row ranges and back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.Odbc;
using System.Linq;
using System.IO;
 
using System.Runtime.InteropServices;

using System.Xml;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Office = Microsoft.Office.Core;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;

using System.Xml.Serialization;
using IXmlSerializable = System.Xml.Serialization.IXmlSerializable;

using System.Reflection;
using BrireLix.OfficeTools;
using System.Threading.Tasks;
using System.ComponentModel;
using SpatialXL.Error;
using DevExpress.XtraBars;
using SpatialXL.Launcher;
using BrireLix.Spatial.Controls;
using System.Windows.Forms;
using BrireLix.Spatial.VU.DashBoard;

namespace SpatialXL
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    [global::Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [global::System.Security.Permissions.PermissionSet(global::System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : global::Microsoft.Office.Tools.AddInBase, IViewState
    {
    
        /// <summary>
        /// Derives from AxHost only to reach its protected static GetIPictureDispFromPicture, which
        /// converts a System.Drawing image into an OLE picture.
        /// </summary>
        private class PicConv : System.Windows.Forms.AxHost
        {
            private PicConv() : base("") // no instances of this class
            {
            }
            public static stdole.IPictureDisp ImageToOle(System.Drawing.Image img)
            {
                return System.Windows.Forms.AxHost.GetIPictureDispFromPicture(img) as stdole.IPictureDisp;
            }
        }

        /// <summary>
        /// The ribbon reaches this instance only through this field, so it must be assigned before
        /// any ribbon handler runs.
        /// </summary>
        public static ThisAddIn SpatialAddin = null;

        public static Excel.Application ExcelApplication = null;

        public static IntPtr ExcelWindowHandle = IntPtr.Zero;

        /// <summary>
        /// There is one launch list per add-in, not per workbook. GetDataFromCustomXML reads into
        /// it from the workbook being loaded, and WriteCustomXML writes it into the workbook being
        /// saved.
        /// </summary>
        private LaunchItemList launchItems;
        private List<Office.CommandBarControl> _SpatialXLCellContextMenuItems;
        private List<Office.CommandBarControl> _SpatialXLRowContextMenuItems;
        private List<Office.CommandBarControl> _SpatialXLColumnContextMenuItems;
        private List<Office.CommandBarControl> _SpatialXLChartContextMenuItems;

        /// <summary>
        /// Makes command-line handling run on the first NewWorkbook or WorkbookOpen event only.
        /// </summary>
        private bool commandLineHandled = false;
        /// <summary>
        /// Guards SheetSelectionChange against re-entry while a zoom or highlight it started is
        /// still running.
        /// </summary>
        private bool busySelecting = false;
        /// <summary>
        /// Passed to SpecifiedDataDirty and to the changed-data form when a workbook closes.
        /// </summary>
        private Type[] internalLayerTypes = new Type[] { typeof(NullLayerLoader), typeof(ExcelLayerLoader) };
        /// <summary>
        /// One pane record per workbook, keyed by the COM workbook object. LoadControl adds
        /// entries; workbook close and Closedown remove them.
        /// </summary>
        private Dictionary<Excel.Workbook, TaskPaneControl> _Scenes = new Dictionary<Excel.Workbook, TaskPaneControl>();
        /// <summary>
        /// Armed for 500 ms each time ShowSpatial succeeds. Its handler disables it on the first
        /// tick, so it fires once.
        /// </summary>
        private System.Windows.Forms.Timer layoutTimer = new System.Windows.Forms.Timer();
        private Functions _AddinFunctions = null;
        /// <summary>
        /// Shared licence state; its Edition string decides which features
        /// EnableItemsBasedOnLicense turns on.
        /// </summary>
        private Parameters parameters = Parameters.TheParameters;
        /// <summary>
        /// While false, SheetCalculate and the polling timer skip the filter check.
        /// </summary>
        private bool _AutoRefresh = true;
        private object missing = Type.Missing;

        // class for owner window of dialogs
        private class ExtWindow : System.Windows.Forms.IWin32Window
        {
            private IntPtr handle;
            public ExtWindow(IntPtr hwnd) { handle = hwnd; }
            public IntPtr Handle { get { return handle; } }
        }

        /// <summary>
        /// Per-workbook record holding the map control, the task pane host that shows it, and the
        /// visibility the user last chose. The pre-2013 activate handler restores that visibility.
        /// </summary>
        private class TaskPaneControl
        {
            public BrireLix.Spatial.Presentation.dxSpatialScene dxScene;
            public TaskPaneHost TaskPaneHost;
            public bool IsVisible;

            public TaskPaneControl()
            {

 
            }
        }
        
        /// <summary>
        /// Returns the first part in the add-in's namespace; the collection is 1-based, so [1] is
        /// the first match. When there is none, it adds a part holding only an empty configuration
        /// root in that namespace. A read through GetCustomXMLDocument can therefore add a part to
        /// the workbook.
        /// </summary>
        Office.CustomXMLPart GetCustomXMLPart(Excel.Workbook wb)
        {
            Office.CustomXMLPart myXMLPart;
            if (wb.CustomXMLParts.SelectByNamespace(customXMLNamespace).Count > 0)
            {
              myXMLPart = wb.CustomXMLParts.SelectByNamespace(customXMLNamespace)[1];
            }
            else
            {
                var doc = new XmlDocument();
                XmlElement knownXML = doc.CreateElement("configuration");
                
                doc.AppendChild(knownXML);
                // The xmlns attribute is attached first and filled in afterwards through
                // ChildNodes[0].Attributes[0], so the namespace becomes the root's default
                // namespace.
                XmlAttribute namespaceAttr = doc.CreateAttribute("xmlns");
                knownXML.Attributes.Append(namespaceAttr);
                doc.AppendChild(knownXML);
                doc.ChildNodes[0].Attributes[0].Value = customXMLNamespace;

                myXMLPart = wb.CustomXMLParts.Add(doc.InnerXml, System.Type.Missing);
            }
            return myXMLPart;
        }

        /// <summary>
        /// Builds the same XML as the save path, but into a string; Close flushes the writer before
        /// the builder is read.
        /// </summary>
        string GetCustomXMLString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                WriteCustomXML(xw);
                xw.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes to a new temporary file. The caller must delete it, as SaveCustomXML does in its
        /// finally block.
        /// </summary>
        private string WriteCustomXMLToFile()
        {
            var path = Path.GetTempFileName();
            using (XmlWriter xw = XmlWriter.Create(path))
            {
                WriteCustomXML(xw);
            }
            return path;
        }

        /// <summary>
        /// GetDataFromCustomXML finds each section by element name, so names must stay in step
        /// between the two methods; the reader does not depend on their order.
        /// </summary>
        private void WriteCustomXML(XmlWriter xw)
        {
            // Everything below reads ucSpatial. During a save this is the scene of the workbook
            // being saved (see _savingScene), which need not be the active one.
            xw.WriteStartElement("configuration", customXMLNamespace);
            // layerset
            ucSpatial.MainScene.Layers.WriteXML(xw, true);
            // settings
            xw.WriteStartElement("settings");
            ucSpatial.MainScene.SceneSettings.SceneSettingsToXML(xw);
            // other scenes
            xw.WriteStartElement("extrascenes");
            // Skips the main scene and minimap scenes, so only user-added scenes are written, in
            // SceneList order. The reader pairs them back by position.
            foreach (var scene in ucSpatial.MainScene.Engine.SceneList)
            {
                if (scene.SceneSettings == ucSpatial.MainScene.SceneSettings)
                    continue;
                if (scene.IsMiniMap)
                    continue;
                scene.SceneSettings.SceneSettingsToXML(xw);
            }
            xw.WriteEndElement(); // extrascenes
            xw.WriteEndElement(); // settings
            // dashBoards
            if (ucSpatial.MainScene.Engine.DashBoards.Count > 0)
            {
                // Dashboards, print templates and launch items are written only when non-empty.
                // The reader treats a missing element as nothing to load.
                ucSpatial.MainScene.Engine.DashBoards.WriteXML(xw, true);
            }
            // print templates
            if (ucSpatial.MainScene.Engine.PrintTemplates.Count > 0)
            {
                ucSpatial.MainScene.Engine.PrintTemplates.WriteXML(xw, true);
            }
            // launch items
            if (launchItems.Count > 0)
            {
                launchItems.ToXml(xw);
            }
            // storyBoard
            ucSpatial.MainScene.Engine.StoryBoardData?.WriteXml(xw);
            // script items
            xw.WriteStartElement("ScriptItems");
            xw.WriteString(ucSpatial.Manager.ScriptItems.ToString());
            xw.WriteEndElement();
            // add-in property-bag
            xw.WriteStartElement("AddinPropertyBag");
            // WriteValue escapes the property bag text, and the reader's InnerText returns it
            // unescaped.
            xw.WriteValue(ucSpatial.MainScene.Engine.AddinPropertyBag.ToString());
            xw.WriteEndElement();
            // UISettings
            xw.WriteStartElement("UISettings");
            foreach (var entry in ucSpatial.MainScene.Engine.UISettings)
            {
                xw.WriteStartElement("entry");
                xw.WriteAttributeString("name", entry.Key);
                // Each value is written as CDATA so that arbitrary text survives; on read,
                // InnerText returns it as written.
                xw.WriteCData(entry.Value);
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            // viewstates
            ucSpatial.MainScene.Engine.GlobalBookMarks.WriteXML(xw, true);
            xw.WriteEndElement(); // configuration
        }

        /// <summary>
        /// Copies the Office part's node tree into a System.Xml document so XPath can be used.
        /// Elements are created from base names with no namespace, so paths such as /configuration
        /// match without a namespace manager.
        /// </summary>
        XmlDocument GetCustomXMLDocument(Excel.Workbook wb)
        {
            Office.CustomXMLPart myXMLPart = GetCustomXMLPart(wb);
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement(myXMLPart.DocumentElement.BaseName));
            CloneXml(myXMLPart.DocumentElement, doc.DocumentElement);
            return doc;
        }
        /// <summary>
        /// Recursive copy. Attributes are copied by base name and value. Text, comment and CDATA
        /// children are recognised by their special base names. Every other child becomes an
        /// element and is copied in turn.
        /// </summary>
        void CloneXml(Office.CustomXMLNode oNode, XmlNode elt)
        {
            foreach (Office.CustomXMLNode oAttr in oNode.Attributes)
            {
                XmlAttribute xAttr = elt.OwnerDocument.CreateAttribute(oAttr.BaseName);
                xAttr.Value = oAttr.NodeValue;

                elt.Attributes.Append(xAttr);
            }
            foreach (Office.CustomXMLNode oChild in oNode.ChildNodes)
            {
                if (oChild.BaseName == "#text")
                {
                    elt.AppendChild(elt.OwnerDocument.CreateTextNode(oChild.NodeValue));
                    continue;
                }
                else if (oChild.BaseName == "#comment")
                {
                    elt.AppendChild(elt.OwnerDocument.CreateComment(oChild.NodeValue));
                    continue;
                }
                else if (oChild.BaseName == "#cdata-section")
                {
                    elt.AppendChild(elt.OwnerDocument.CreateCDataSection(oChild.NodeValue));
                    continue;
                }

                XmlElement xChild = elt.OwnerDocument.CreateElement(oChild.BaseName);
                elt.AppendChild(xChild);
                CloneXml(oChild, xChild);
            }
        }

        /// <summary>
        /// Restores what WriteCustomXML stored, section by section. A missing section leaves that
        /// part of the engine as it was, except UISettings, which is always cleared. It uses
        /// ucSpatial throughout, so the active workbook's pane must exist; LoadDataFromCustomXML
        /// checks this before calling.
        /// </summary>
        void GetDataFromCustomXML(Excel.Workbook wb)
        {
            XmlDocument doc = GetCustomXMLDocument(wb);

            XmlNode root = doc.DocumentElement.SelectSingleNode("/configuration");

            XmlNode settingsNode = root.SelectSingleNode("settings");
            if (settingsNode != null)
            {
                //get the old settings
                XmlNode sceneSettingNode = settingsNode.SelectSingleNode("scenesettings");
                if (sceneSettingNode != null)
                {
                    if (ucSpatial != null)
                    {
                        ucSpatial.MainScene.SceneSettings.SceneSettingsFromXML(sceneSettingNode);
                    }
                }
                //app ver >= 3
                XmlNodeList sceneSettingNodes = settingsNode.SelectNodes("extrascenes/scenesettings");
                //order of settings in app = order in list, user was able to add scenes over time
                SpatialVUScene[] extraScenes = ucSpatial.MainScene.Engine.SceneList.Where(s => !s.IsMiniMap && s.SceneSettings != ucSpatial.MainScene.SceneSettings).ToArray();
                // scenes in engine list are not necessarily in same order as scene settings, no ordering either 
                for (int i=0;i< sceneSettingNodes.Count && i< extraScenes.Length;i++)
                {
                    // Pairs saved settings with scenes by index up to the shorter count. With 3
                    // saved elements and 2 extra scenes, only the first 2 elements are used.
                    extraScenes[i].SceneSettings.SceneSettingsFromXML(sceneSettingNodes[i]);
                }
                // other (app ver >=4 has this, clone first)
                if (settingsNode != null) { 
                    // Scenes beyond the saved count read from the settings node itself. With 1
                    // saved element and 3 extra scenes, the scenes at indexes 1 and 2 take this
                    // path.
                    for (int i = sceneSettingNodes.Count; i < extraScenes.Length; i++)
                    {
                        extraScenes[i].SceneSettings.SceneSettingsFromXML(settingsNode);
                    }
                }
            }
            // layerset
            XmlNode layerSetNode = root.SelectSingleNode("layerset");
            // app ver < 3
            if (layerSetNode != null)
            {
                ucSpatial.MainScene.Layers.ReadXML(layerSetNode);
            }
            else
            {
                // When there is no top-level layerset, a layerset nested under a layer element is
                // used instead.
                XmlNode layerNode = root.SelectSingleNode("layer");
                if (layerNode != null)
                {
                    layerSetNode = layerNode.SelectSingleNode("layerset");
                    if (layerSetNode != null)
                    {
                        ucSpatial.MainScene.Layers.ReadXML(layerSetNode);
                    }
                }
            }

            /// --- dashboards ---
            XmlNode dashboardsNode = root.SelectSingleNode("DashBoards");
            // Dashboards, print templates and launch items are read only when present, which
            // matches the writer leaving them out when they are empty.
            if (dashboardsNode != null)
            {
                ucSpatial.MainScene.Engine.DashBoards.ReadXML(dashboardsNode);
            }

            // --- print templates ---
            XmlNode printTemplateNode = root.SelectSingleNode("PrintTemplates");
            if (printTemplateNode != null)
            {
                ucSpatial.MainScene.Engine.PrintTemplates.ReadXML(printTemplateNode);
            }
            // launch items
            XmlNode launchItemsNode = root.SelectSingleNode("LaunchItems");
            if (launchItemsNode != null)
            {
                launchItems.FromXml(launchItemsNode);
            }
            // storyboard
            XmlNode storyBoardsNode = root.SelectSingleNode("StoryBoardData");
            if (storyBoardsNode != null)
            {
                // The node's text content is parsed as a separate XML document. It is then passed
                // to MakeStoryBoardClean.
                ucSpatial.MainScene.Engine.StoryBoardData.ReadXml(XmlReader.Create(new StringReader( storyBoardsNode.InnerText)));
                ucSpatial.MainScene.Engine.MakeStoryBoardClean();
            } else
            {
                XmlNode oldStoryBoardsNode = root.SelectSingleNode("StoryBoardList");
                if (oldStoryBoardsNode != null)
                {
                    // The older StoryBoardList element is read through an XmlNodeReader over the
                    // node itself.
                    ucSpatial.MainScene.Engine.StoryBoardData.ReadXml(new XmlNodeReader(oldStoryBoardsNode));
                }
            }
            // script items
            XmlNode scriptItemsNode = root.SelectSingleNode("ScriptItems");
            if (scriptItemsNode != null)
            {
                // Script items and the add-in property bag are plain strings, restored with
                // FromString from the node text.
                ucSpatial.MainScene.Engine.ScriptItems.FromString(scriptItemsNode.InnerText);
            }
            // add-in property-bag
            XmlNode addInPropertyBagsNode = root.SelectSingleNode("AddinPropertyBag");
            if (addInPropertyBagsNode != null)
            {
                ucSpatial.MainScene.Engine.AddinPropertyBag.FromString(addInPropertyBagsNode.InnerText);
            }

            // UISettings
            var UISettingsNode = root.SelectSingleNode("UISettings");
            // Cleared even when the section is missing, so no entries from earlier content remain
            // in this engine.
            ucSpatial.MainScene.Engine.UISettings.Clear();
            if (UISettingsNode != null)
            {
                foreach (XmlNode entry in UISettingsNode.SelectNodes("entry"))
                {
                    ucSpatial.MainScene.Engine.UISettings[XmlHelper.Attribute(entry,"name", "")] = entry.InnerText;
                }
            }

            // viewstates
            XmlNode bookMarksNode = root.SelectSingleNode("viewstatelist");
            if (bookMarksNode != null)
            {
                ucSpatial.MainScene.Engine.GlobalBookMarks.ReadXML(bookMarksNode);
            }

            ucSpatial.MainScene.Layers.SetBaseline(true);
            try
            {
                // The base path is taken from the local synced copy when the workbook is opened
                // from a cloud address. A failure here is only reported; everything read above
                // stays loaded.
                ucSpatial.MainScene.Engine.BasePath = UrlToLocalPathj( wb.FullName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Getting base path of referenced workbook: " + ex.Message);
            }
        }

        // copied from generic driver, looks for cloudstorage source
        string UrlToLocalPathj(string url)
        {
            // Maps an https workbook address to its local synced file using the OneDrive
            // sync-engine keys under the current user. When the url starts with a provider's
            // UrlNamespace, the rest becomes a backslash path under that provider's MountPoint. If
            // that file is missing, leading folders are dropped until a file exists or no
            // separator is left, and the last candidate is returned either way. Non-https names
            // and urls that match no provider are returned unchanged.
            if (!url.StartsWith("https:", StringComparison.CurrentCultureIgnoreCase))
                return url;
            string path = @"Software\SyncEngines\Providers\OneDrive";
            using (var sk1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path))
            {
            var xx = sk1.GetSubKeyNames();
            foreach (string xk in xx)
            {
                object xv, xv2;
                using (var sk2 = sk1.OpenSubKey(xk))
                {
                    xv = sk2.GetValue("UrlNamespace");//user customiased
                    xv2 = sk2.GetValue("MountPoint");
                }
                if (url.StartsWith(xv.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    // For example, a namespace N and the url N followed by /Maps/a.xlsx give
                    // Maps\a.xlsx, which is then combined with the mount point.
                    var url2 = url.Substring(xv.ToString().Length);
                    url2 = url2.Replace("/", "\\");
                    if (url2.StartsWith("\\"))
                        url2 = url2.Substring(1);
                    string localfile = System.IO.Path.Combine(xv2.ToString(), url2);
                    // Each pass strips the first folder: Maps\Sub\a.xlsx, then Sub\a.xlsx, then
                    // a.xlsx. When no backslash is left, the loop ends with that last path.
                    while (!File.Exists(localfile))
                    {
                        int p = url2.IndexOf("\\");
                        if (p != -1)
                        {
                            url2 = url2.Substring(p + 1);
                            localfile = Path.Combine(xv2.ToString(), url2);
                        }
                        else
                            break;
                    }
                    return localfile;
                }
            }
            }
            return url;
        }

        /// <summary>
        /// Reads the given column on the active cell's row of the active sheet. cellRef is a column
        /// reference, so B on row 7 reads B7. An empty cell gives an empty string.
        /// </summary>
        string GetCurrentRowCellValue(string cellRef)
        {
              Excel.Range activeCell = ThisAddIn.ExcelApplication.ActiveCell;
              int row = activeCell.Row;
              Excel.Worksheet sheet = ThisAddIn.ExcelApplication.ActiveSheet as Excel.Worksheet;
              var cell = sheet.Range[cellRef + row.ToString()];
              var value = cell.Value2;
              if (value == null)
                  value = "";
              return value.ToString();
        }

        /// <summary>
        /// Expands placeholders in a launch address. [B] inserts column B of the current row as it
        /// is, and {B} inserts it percent-encoded with Uri.EscapeDataString. Other text is copied
        /// across. If C7 holds a b and the active row is 7, q={C} becomes q=a%20b.
        /// </summary>
        string PerformSubstitution(string text)
        {
            StringParser psr = new StringParser(text);
            StringBuilder sb = new StringBuilder();
            while (!psr.EOS)
            {
                var txt = psr.PassStringWoDelim(new char[] { '[', '{' });
                sb.Append(txt);
                string fieldName = "";
                if (psr.CurrChar() == '[' )
                {
                    psr.NextChar();
                    fieldName = psr.PassString(']');
                    sb.Append( GetCurrentRowCellValue(fieldName));
                } 
                else if (psr.CurrChar() == '{')
                {
                    psr.NextChar();
                    fieldName = psr.PassString('}');
                    sb.Append( Uri.EscapeDataString(GetCurrentRowCellValue(fieldName)));
                } else
                {
                    continue;
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Shows the pane, fills the chosen item's address from the current row, and opens it
        /// through the shell. This happens only when the result is an absolute http or https
        /// address. Any failure, including the list lookup, ends in a message rather than an
        /// exception.
        /// </summary>
        internal async Task HandleLaunchItem(int index)
        {
            bool ret = await ShowSpatial();
            if (!ret)
                return;
            if (ThisAddIn.ExcelApplication.ActiveSheet == null)
            {
                ShowMessage("There is no active sheet", MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                string target = PerformSubstitution(launchItems[index].Url);
                // Cell values are substituted into the address, so only absolute results with the
                // http or https scheme are passed on to Process.Start.
                if (!Uri.TryCreate(target, UriKind.Absolute, out Uri uri)
                    || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    ShowMessage("Launch failed: only http and https addresses can be launched", MessageBoxIcon.Asterisk);
                    return;
                }
                using (new WaitCursor())
                {
                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
                }
            } catch (Exception ex)
            {
                ShowMessage("Launch failed: " + ex.Message, MessageBoxIcon.Asterisk);
            }
        }
 

        /// <summary>
        /// The ribbon menu is rebuilt from launchItems whatever the dialog result, so menu
        /// positions keep matching list indexes for HandleLaunchItem.
        /// </summary>
        internal async Task ManageLaunchItems()
        {
            bool ret = await ShowSpatial();
            if (!ret)
                return;
            frmLaunchItems frm = new frmLaunchItems();
            frm.Items = launchItems;
            frm.ShowDialog();

            UpdateLaunchItemMenu();
        }

        /// <summary>
        /// Items are added in list order, which keeps menu index i pointing at launchItems[i].
        /// </summary>
        void UpdateLaunchItemMenu()
        {
            SpatialXLRibbon.TheRibbon.ClearLaunchItems();
            foreach (var item in launchItems)
            {
                SpatialXLRibbon.TheRibbon.AddLaunchItem(item.Image, item.Label, item.Description, item.Url);
            }
        }

        /// <summary>
        /// Replaces every part in the add-in namespace with one newly written part. The XML goes to
        /// a temporary file, the old parts are deleted, and a new part is added and loaded from
        /// that file. Any failure shows a message, and the temporary file is deleted whenever it
        /// was created.
        /// </summary>
        void SaveCustomXML(Excel.Workbook wb)
        {
            string path = null;
            try
            {
                path = WriteCustomXMLToFile();

                foreach (Office.CustomXMLPart oldXMLPart in wb.CustomXMLParts.SelectByNamespace(customXMLNamespace))
                {
                    if (oldXMLPart == null)
                        continue; 
                    oldXMLPart.Delete();
                }
                Office.CustomXMLPart part = wb.CustomXMLParts.Add("");
                part.Load(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save Spatial data: " + ex.Message);
            }
            finally
            {
                if (path != null)
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
        }

        /// <summary>
        /// Points ucSpatial at the saved workbook's own scene while the XML is written, even when
        /// that workbook is not active. The finally block restores normal lookup if saving throws.
        /// Workbooks without a pane are skipped.
        /// </summary>
        void SaveDataToCustomXML(Excel.Workbook wb)
        {
            _savingScene = _Scenes.TryGetValue(wb, out TaskPaneControl tpc) ? tpc.dxScene : null;
            try
            {
                if (_savingScene != null)
                { 
                    SaveCustomXML(wb);
                }
            }
            finally
            {
                _savingScene = null;
            }
        }


        /// <summary>
        /// Does nothing until the active workbook has a pane. After the data is read, the layer
        /// list is refreshed, scripts are registered and the project-loaded event fires, in that
        /// order.
        /// </summary>
        void LoadDataFromCustomXML(Excel.Workbook wb)
        {
            if (ucSpatial != null)
            {
                GetDataFromCustomXML(wb);
                ucSpatial.LayerControl.RefreshData();
                ucSpatial.RegisterScripts();
                ucSpatial.MainScene.Engine.FireOnProjectLoaded();
            }
        }

        #region SPECIFIC SPATIALXL CONTEXT MENUS AND MENU ITEM CLICK EVENT HANDLERS

        private void SetupWorksheetContextMenus()
        {
            // Cell contextmenu
            Office.CommandBar bar1 = ExcelApplication.CommandBars["Cell"];

            // Adds entries to the cell, row and column context menus, each with its own tracking
            // list; only the cell menu passes true.
            AddRangeContextMenu(bar1, _SpatialXLCellContextMenuItems, true);

            // Row contextmenu
            Office.CommandBar bar2 = ExcelApplication.CommandBars["Row"];
 
            AddRangeContextMenu(bar2, _SpatialXLRowContextMenuItems);

            // Column Contextmenu
            Office.CommandBar bar3 = ExcelApplication.CommandBars["Column"];

            AddRangeContextMenu(bar3, _SpatialXLColumnContextMenuItems);
        }

        /// <summary>
        /// Shows the active chart's title, or asks for a chart when none is active.
        /// </summary>
        private void zoomToChartMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Excel.Chart chart = ExcelApplication.ActiveChart;
            if (chart == null)
            {
                MessageBox.Show("Please select a chart");
                return;
            }
            MessageBox.Show("Chart: " + chart.ChartTitle.Caption);
        }
 
        /// <summary>
        /// These command bar handlers block on the async methods with Wait, so each command has
        /// finished before the handler returns to Excel.
        /// </summary>
        private void classifyMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            ClassifyByContains().Wait();
        }
        private void updateExtentsMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            UpdateExtents().Wait();
        }

        private void removeSelectedToHighlightsMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            RemoveSelected().Wait();
        }


        private void addSelectedToHighlightsMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            AddSelected().Wait();
        }

        /// <summary>
        /// Clears the selection on the engine and redraws; before a pane exists it does nothing.
        /// </summary>
        private void clearAllHighlightsMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (ucSpatial != null)
            {
                ucSpatial.MainScene.Engine.UnSelectAll();
                ucSpatial.MainScene.Engine.RefreshScenes();
            }
        }

        private void highlightSelectedMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            HighLightSelected().Wait();
        }

        /// <summary>
        /// true also highlights the rows, while zoomSelectedMenuButton passes false to zoom only.
        /// </summary>
        private void zoomAndHighlightMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            ZoomSelected(true).Wait();
        }

        private void zoomSelectedMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            ZoomSelected(false).Wait();
        }


        private void addLayerMenuButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            CreateLayerFromRange().Wait();
        }

 

        #endregion

        #region HANDLE UNHANDED EXCEPTIONS
        /// <summary>
        /// Joins the messages of the exception and each inner exception with CRLF, outer first. For
        /// an outer Load failed wrapping File missing, this gives two lines. The text is logged
        /// with the outer stack trace and shown in the error report.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception ex = e.ExceptionObject as Exception; ex != null; ex = ex.InnerException)
            {
                if (sb.Length > 0)
                {
                    sb.Append("\r\n");
                }
                sb.Append(ex.Message);
            }
            Log.Write("An error has occurred in this application: " + sb.ToString() + " \r\n " + (e.ExceptionObject as Exception).StackTrace, Log.LevelType.Error);
            frmError.Report(sb.ToString());
        }

        /// <summary>
        /// Same report for WinForms thread exceptions, starting from e.Exception.
        /// </summary>
        private void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception ex = e.Exception; ex != null; ex = ex.InnerException)
            {
                if (sb.Length > 0)
                {
                    sb.Append("\r\n");
                }
                sb.Append(ex.Message);
            }
            Log.Write("An error has occurred in this application: " + sb.ToString() + " \r\n " + e.Exception.StackTrace, Log.LevelType.Error);
            frmError.Report(sb.ToString());
        }
        #endregion
         
        #region APP LOAD AND UNLOAD

        /// <summary>
        /// Set while the deactivate handler hides a pane, so the VisibleChanged handler added in
        /// LoadControl does not record that hide as the user's choice.
        /// </summary>
        private Boolean autohiding = false;

        /// <summary>
        /// Before version 15, Excel shows all workbooks in one window. The pane of the workbook
        /// being left is therefore hidden here, with autohiding set around the change.
        /// </summary>
        private void ExcelApplication_WorkbookDeactivate(Excel.Workbook Wb)
        {
            
            if (NumberFormatter.TryParse(ExcelApplication.Version, out double ver))
            {
                if (ver < 15)
                {
                    autohiding = true;
                    if (_Scenes.ContainsKey(Wb))
                    _Scenes[Wb].TaskPaneHost.TaskPane.Visible = false;
                    autohiding = false;
                }
            }
        }
        /// <summary>
        /// On versions before 15, restores the visibility the user last chose for this workbook's
        /// pane. On every version, it sets the pane's AppName to include the workbook name.
        /// </summary>
        private void ExcelApplication_WorkbookActivate(Excel.Workbook Wb)
        {
            if (NumberFormatter.TryParse(ExcelApplication.Version, out double ver))
            {
                if ( ver < 15 )// before 2013
                {
                    // Excel 2010 misses out activate event
                    if (_Scenes.ContainsKey(Wb))
                        _Scenes[Wb].TaskPaneHost.TaskPane.Visible = _Scenes[Wb].IsVisible;
                }
            }
            if (_Scenes.ContainsKey(Wb))
                _Scenes[Wb].TaskPaneHost.AppName = "SpatialXL " + Wb.Name;
        }

        /// <summary>
        /// After a pivot refresh, re-reads the Excel layers bound to that sheet, comparing sheet
        /// names without case. It redraws once if any layer reported a change.
        /// </summary>
        private void ExcelApplication_SheetPivotTableUpdate(object Sh, Excel.PivotTable Target)
        {
            if (ucSpatial != null)
            {
                bool hasChanged = false;
                var sheet = Sh as Excel.Worksheet;
                foreach (var item in ucSpatial.MainScene.Layers.ItemsPlusDescendents)
                {
                    if (item.Loader is ExcelLayerLoader excelLayer)
                    {
                        if (String.Compare(excelLayer.SheetName, sheet.Name, true) == 0)
                        {
                            if (excelLayer.RefreshPivot())
                            { hasChanged = true; }
                        }
                    }
                }

                // A single redraw after all layers have been checked, not one per layer.
                if (hasChanged)
                { 
                    ucSpatial.MainScene.Engine.RefreshScenes();
                }
            }
        }

        /// <summary>
        /// Recalculation can change which rows a filter shows, so every calculation triggers the
        /// filter check while auto refresh is on.
        /// </summary>
        private void ExcelApplication_SheetCalculate(object Sh)
        {
            if (!_AutoRefresh)
                return;
            RefreshIfFilterChanged();
        }

        private System.Windows.Forms.Timer clTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// The timer is stopped while refreshing so a slow refresh cannot overlap the next tick. If
        /// auto refresh is off, the timer is restarted without refreshing.
        /// </summary>
        private void clTimer_Tick(object sender, EventArgs e)
        {
            clTimer.Stop();
            if (!_AutoRefresh)
            {
                clTimer.Start();
                return;
            }
            RefreshIfFilterChanged();
            clTimer.Start();
        }

        /// <summary>
        /// Asks every Excel layer, nested ones included, whether its filter state changed, and
        /// updates the visibility of each changed layer at once. The filtered and highlighted
        /// notifications and one redraw follow only if something changed. Errors are shown rather
        /// than thrown, because this runs from Excel events and a timer.
        /// </summary>
        private void RefreshIfFilterChanged()
        {
            if (ucSpatial != null)
            {
                try
                {
                    bool hasChanges = false;

                    foreach (var item in ucSpatial.MainScene.Layers.ItemsPlusDescendents)
                    {
                        if (item.Loader is ExcelLayerLoader excelLayer)
                        {
                            // The call is made for every layer, and its result is kept separately
                            // so the accumulated flag never skips a call.
                            var changed = excelLayer.TestIfFilterChanged(false);
                            hasChanges |= changed;
                            if (changed)
                            {
                                BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(item);
                            }
                        }
                    }

                    if (hasChanges)
                    {
                        ucSpatial.MainScene.Engine.FireFilteredChanged();
                        ucSpatial.MainScene.Engine.FireHighlightedChanged();
                        ucSpatial.MainScene.Engine.RefreshScenes();
                    }
                }
                catch (Exception ex)
                {
                    ShowMessage("Error refreshing after filter change: " + ex.Message, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Takes the first argument on Excel's command line that starts with /z|, drops that prefix
        /// and splits the rest on pipes. A tilde stands for a space, and empty entries are
        /// discarded. For example, /z|first~file||second gives first file and second. The entries
        /// are added as layer files only if the pane opens.
        /// </summary>
        async private Task HandleSXLCommandLine()
        {
            var arguments = Environment.GetCommandLineArgs();
            // ignore first arg, program
            string sxlArg = "";
            for (int i = 1; i < arguments.Length; i++)
            {
                var arg = arguments[i];
                // Only the first matching argument is used; Substring(3) removes the
                // three-character prefix.
                if (arg.StartsWith("/z|"))
                {
                    sxlArg = arg.Substring(3);
                    break;
                }
            }
            if (sxlArg != "")
            {
                //<layerFile1> | <layerFile2> | <layerFile3> | ... | <layerFileN> | <geoScopeWSFile> | 800 |<windowHandle in HEX > || Version 2 onwards
                var extraArgs = sxlArg.Replace("~"," ").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // must be in here so if geoscope opens then ignore!
                bool ret = await ShowSpatial();
                if (ret)
                {
                    ucSpatial.AddLayerFiles(null, extraArgs, false);
                    ucSpatial.LayerControl.RefreshData();
                }
            }
        }

        /// <summary>
        /// A save can change the workbook's path, as with Save As, so the base path is recomputed
        /// and the layer list refreshed afterwards.
        /// </summary>
        private void ExcelApplication_WorkbookAfterSave(Excel.Workbook Wb, bool Success)
        {
            try
            {
                if (_Scenes.TryGetValue(Wb, out TaskPaneControl tpc))
                {
                    var scn = tpc.dxScene;
                    scn?.LayerControl.RefreshData();
                    try
                    {
                        scn.MainScene.Engine.BasePath = UrlToLocalPathj(Wb.FullName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Getting base path of referenced workbook: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Error after saving workbook: " + ex.Message, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The storyboard is stored in the scene first, then the whole configuration is written to
        /// the custom XML part before Excel writes the file, so both become part of this save.
        /// </summary>
        private void ExcelApplication_WorkbookBeforeSave(Excel.Workbook Wb, bool SaveAsUI, ref bool Cancel)
        {
            if (_Scenes.TryGetValue(Wb, out TaskPaneControl tpc))
            {
                BrireLix.Spatial.Presentation.dxSpatialScene scn = tpc.dxScene;
                scn?.SaveStoryBoard();
                SaveDataToCustomXML(Wb);
            }
        }

        private void ExcelApplication_NewWorkbook(Excel.Workbook wb)
        {
            try
            {
                // The flag is set before the call, so an exception during command-line handling
                // still prevents a second attempt.
                if (!commandLineHandled)
                {
                    commandLineHandled = true;
                    HandleSXLCommandLine().Wait();
                }
                if (_Scenes.TryGetValue(wb, out TaskPaneControl tpc))
                {
                    BrireLix.Spatial.Presentation.dxSpatialScene scn = tpc.dxScene;
                    scn?.RegisterScripts();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Error initializing new workbook: " + ex.Message, MessageBoxIcon.Hand);
            }
        }

        private void ExcelApplication_SheetSelectionChange(object Sh, Excel.Range Target)
        {
            //https://learn.microsoft.com/en-us/dotnet/api/microsoft.office.interop.excel.application.selectionchange?view=excel-pia#microsoft-office-interop-excel-application-selectionchange
            // whoa nellie!  Excel 201/2016, via Excel ribbon "run macro" recorder, changing selection fires selection change, 
            // 	Target = Microsoft.Office.Interop.Excel.Range (Property) Microsoft.Office.Interop.Excel.Application.Selection { get; } {Microsoft.Office.Interop.Excel.Range}
            // 	Sh = (Property) Microsoft.Office.Interop.Excel.Application.ActiveSheet { get; } {Microsoft.Office.Interop.Excel.Worksheet}	Microsoft.Office.Interop.Excel.Worksheet
            // ==> point to self => DISASTER!
            if (busySelecting)
                return;
            try
            {
                busySelecting = true;
                if (SpatialXLRibbon.TheRibbon != null)
                {
                    // Auto zoom takes precedence. With both toggles on, the zoom also highlights;
                    // with only auto select on, the rows are just highlighted. busySelecting stays
                    // set until this has finished.
                    if (SpatialXLRibbon.TheRibbon.IsAutoZoomSelected)
                    {
                        ZoomSelected(SpatialXLRibbon.TheRibbon.IsAutoSelectSelected).Wait();
                    }
                    else if (SpatialXLRibbon.TheRibbon.IsAutoSelectSelected)
                    {
                        HighLightSelected().Wait();

                    }
                }
                // else: no interest
            }
            catch (Exception ex)
            {
                ShowMessage("Error on sheet selectionchanged: " + ex.Message, MessageBoxIcon.Hand);
            }
            finally
            {
                busySelecting = false;
            }
        }

        /// <summary>
        /// Stops the polling timer and shuts down the current thread's WPF dispatcher. It then
        /// drops the active workbook's record without saving settings or disposing the scene.
        /// </summary>
        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            Log.Write("Shutdown", Log.LevelType.Info);
            clTimer.Stop();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
            Closedown(false);
        }

        /// <summary>
        /// Loads stored map data if the active workbook already has a pane, re-adds the context
        /// menu entries and registers scripts. The command line is handled only on the first open.
        /// </summary>
        private void ExcelApplication_WorkbookOpen(Excel.Workbook Wb)
        {
            try
            {
                LoadDataFromCustomXML(Wb);

                SetupWorksheetContextMenus();
                if (_Scenes.TryGetValue(Wb, out TaskPaneControl tpc))
                {
                    BrireLix.Spatial.Presentation.dxSpatialScene scn = tpc.dxScene;
                    scn?.RegisterScripts();
                }
                if (!commandLineHandled)
                {
                    commandLineHandled = true;
                    HandleSXLCommandLine().Wait();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Error opening workbook: " + ex.Message, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Add-in workbooks and workbooks without a pane are ignored.
        /// </summary>
        private void ExcelApplication_WorkbookBeforeClose(Excel.Workbook Wb, ref bool Cancel)
        {
            if (Wb == null) return;
            if (Wb.IsAddin) return;
            try
            {
                if (_Scenes.TryGetValue(Wb, out TaskPaneControl tpc))
                {
                    var scene = tpc.dxScene;
                    // The storyboard and configuration are written before the unsaved-data prompt,
                    // so they are already in the part even if the user cancels the close.
                    scene.SaveStoryBoard();
                    SaveDataToCustomXML(Wb);
                    if (scene.MainScene.Engine.LayerSet.SpecifiedDataDirty(internalLayerTypes))
                    {
                        var frm = new BrireLix.Spatial.Controls.Forms.frmShowChangedData();
                        frm.InternalLayerTypes = internalLayerTypes;
                        frm.Scene = scene.MainScene;
                        // Cancelling the changed-data form cancels the close itself and keeps the
                        // pane and its record.
                        if (frm.ShowDialog() == DialogResult.Cancel)
                        {
                            Cancel = true;
                            return;
                        }

                    }

                    // UI settings are saved, then the layout and skin settings, then add-ins are
                    // unloaded. TaskPaneFloating is reset before the record leaves _Scenes.
                    scene.SaveEngineUISettings();
                    SaveSceneSettings(Wb);
                    scene.UnloadAddins();
                    TaskPaneFloating = false;
                    _Scenes.Remove(Wb);
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Error closing workbook: " + ex.Message, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Saves the layout to the registry and to application settings. It then accepts pending
        /// changes on the tables of auto-loaded Excel layers, walking layers in reverse order, and
        /// finally stores the pane layout and the skin. Errors are shown, not thrown.
        /// </summary>
        private void SaveSceneSettings(Excel.Workbook Wb)
        {
            try
            {
                if (_Scenes.TryGetValue(Wb, out TaskPaneControl tpc))
                {
                    var scene = tpc.dxScene;

                    scene.SavelayoutToRegistry();      // to user reg
                    scene.SaveLayoutToSettings();         // to app settings
                     
                    foreach (var lyr in scene.MainScene.Layers.ItemsPlusDescendentsReverse)
                    { 
                        if (lyr.Loader is ExcelLayerLoader excelLayerLoader)
                        {
                            if (lyr.Data is DataTable dt && lyr.AutoLoad)
                            {
                                try
                                {
                                    excelLayerLoader.DataTableChangeDetection = false;  // or will think valid changes made
                                    // AcceptChanges resets every row to unchanged; the finally
                                    // block turns detection back on even if it throws.
                                    dt.AcceptChanges();
                                }
                                finally
                                {
                                    excelLayerLoader.DataTableChangeDetection = true;
                                }
                            }
                        }
                    }

                    Properties.Settings.Default.TaskPaneSettings = taskPaneHost.GetXML();
                    Properties.Settings.Default.Save();

                    scene.SaveCurrentSkin();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Error saving scene settings: " + ex.Message, MessageBoxIcon.Hand);
            }
        }
        #endregion


        #region HELPER METHODS

 

        /// <summary>
        /// Converts a 1-based column number to letters in up to three passes. Each pass subtracts
        /// one first, so A to Z map to 0 to 25. Examples: 1 gives A, 26 gives Z, 27 gives AA, 703
        /// gives AAA, and 16384 gives XFD.
        /// </summary>
        public static string ColRef(int col)
        {
		    // 'Excel limits to 16384 columns
		    // 'two passes:
		    // '1-26, AA - ZZ, AAA - ZBC ?
		    col--;
            string s = "";
            int i = col % 26;
            s += new String((char)(65 + i), 1);
            col /= 26;
            if (col == 0) 
            {
                return s;
            }
            col--;
            i = col % 26;
            s = new String((char)(65 + i), 1) + s;
            col /= 26;
            if (col == 0) 
            {
                return s;
            }
            col--;
            i = col % 26;
            s = new String((char)(65 + i), 1) + s;
            return s;
	    } 

        /// <summary>
        /// Turning auto refresh on runs the filter check at once, so changes made while it was off
        /// are picked up.
        /// </summary>
        public bool AutoRefresh { get => _AutoRefresh; set { _AutoRefresh = value; if (_AutoRefresh)
                { RefreshIfFilterChanged(); } }
        }

        // create an excel layer from the selection
        internal async Task CreateLayerFromRange()
        {
            // A pivot table on the selection's sheet supplies the layer's command text ahead of
            // the selection itself. Otherwise the command text is the sheet name, an exclamation
            // mark and the range address, such as Data!A1:D20.
            Excel.Range rng = ExcelApplication.Selection as Excel.Range;
             
            if (rng == null)
            {
                ShowMessage("Please select a Range to use as data for a layer", MessageBoxIcon.Asterisk);
                return;
            }


            bool ret = await ShowSpatial();
            if (!ret)
                return;

            var curPivotCommand = ExcelLayerLoader.GetFirstPivotCommand(rng.Worksheet);
            if (curPivotCommand == "")
            { // no pivot - what was selected?

                // A selection of one column and at most two rows, such as a single cell, stands
                // for the sheet's whole used range. A three-row or two-column selection is used as
                // it is.
                if (rng.Rows.Count < 3 && rng.Columns.Count < 2)
                {
                    rng = rng.Worksheet.UsedRange;

                    if (rng != null)
                    {
                        // A used range starting in row 1 becomes whole columns: columns 1 to 4
                        // give A:D, so rows added later fall inside the layer.
                        if (rng.Row == 1)
                        {
                            // the heading will be the first data record
                            rng = rng.Worksheet.Range[ColRef((int)rng.Column) + ":" + ColRef((int)(rng.Column + rng.Columns.Count - 1))];
                        }
                    }
                }
                if (rng == null)
                {
                    ShowMessage("Please select a Range to use as data for a layer", MessageBoxIcon.Asterisk);
                    return;
                }
                // get_AddressLocal(false, false) gives a relative address in Excel's local
                // notation, such as A1:D20.
                curPivotCommand = rng.Worksheet.Name + "!" + rng.get_AddressLocal(false, false);
            }
            
            // The layer auto-loads through an ExcelLayerLoader bound to the active workbook; the
            // layer and loader reference each other.
            Layer lyr = new Layer(ucSpatial.MainScene.Engine);
             
            lyr.CommandText = curPivotCommand; 
            lyr.Description = "Excel layer - " + lyr.CommandText;
            lyr.AutoLoad = true;
            var ldr = new ExcelLayerLoader();
            lyr.Loader = ldr;

            ldr.Layer = lyr;
            ldr.WorkBook = ThisAddIn.ExcelApplication.ActiveWorkbook;
            ldr.SetLayerDimensionAndProjection(10);
            // A dimension still at -1 after the loader's check is replaced with 0.
            if (lyr.Dimension == -1)
            {
                lyr.Dimension = 0;
            }
            BrireLix.Spatial.Controls.Defaults.SetLayerThemeDefaults(lyr);
            if (!ldr.HasvalidDefaultGeoColumns())
            { 
                lyr.Display = false; // user must set source 
            }
            // Also gives the active workbook to every child Excel layer that has no connection
            // string.
            SetActiveWBReference(lyr);
            ucSpatial.AddLayer(lyr);
        }

        /// <summary>
        /// Finds the layer table behind the selected rows, then has the scene functions fit the
        /// focused scene's view to those rows, using its current width and height. The argument
        /// after the table is 1 when the table belongs to a layer and 0 otherwise. highlight also
        /// marks the rows. Nothing happens without a matching table.
        /// </summary>
        internal async Task ZoomSelected(bool highlight = false)
        {
            bool ret = await ShowSpatial();
            if (!ret)
                return;

            using (new WaitCursor())
            {
                if (GetSelectedRowsAndTable(out List<int> rowRanges, out DataTable dt))
                {
                    BrireLix.Spatial.VU.Scene.Functions.ZoomSelected(rowRanges,
                        dt, Layer.FromObject(dt) != null ? 1 : 0, 
                        ucSpatial.MainScene.Layers,
                        ucSpatial.MainScene.Engine.FocusedScene.SceneSettings,
                       ucSpatial.MainScene.Engine.FocusedScene.Width,
                       ucSpatial.MainScene.Engine.FocusedScene.Height, highlight);

                    ucSpatial.MainScene.Engine.RefreshScenes();
                }
            }
        }

        /// <summary>
        /// ignoreColumns lets a selection in any column of the right rows qualify. The form gets
        /// the row ranges and the selection's first and last column numbers; columns C to E give 3
        /// and 5.
        /// </summary>
        internal async Task ClassifyByContains()
        {
            bool ret = await ShowSpatial();
            if (!ret)
                return;
 
            if (!GetSelectedRowsAndTable(out List<int> rowRanges, out DataTable dt, true))
                return;
             
            frmClassifyByInclusion frm = new frmClassifyByInclusion();
            frm.Scene = ucSpatial.MainScene;
            frm.TableToClassify = dt;
            int col = (ExcelApplication.Selection as Excel.Range).Column;
            int cols = (ExcelApplication.Selection as Excel.Range).Columns.Count;
            frm.SetRanges(rowRanges, col, col + cols - 1);
            frm.ShowDialog();
        }

        /// <summary>
        /// Sets the cluster designer as the active scene's current command; the work then continues
        /// in the map.
        /// </summary>
        internal async Task ClusterData()
        {
            bool ret = await ShowSpatial();
            if (!ret)
                return;
 
            if (ucSpatial != null && ucSpatial.SceneManager!=null)
                ucSpatial.SceneManager.ActiveScene.CurrentCommand = new BrireLix.Spatial.Controls.Commands.ClusterDesignerCommand();
        }

        /// <summary>
        /// Re-reads the selected rows' layer from the current used range of its sheet.
        /// </summary>
        internal async Task UpdateExtents()
        {
            bool ret = await ShowSpatial();
            if (!ret)
                return;
            if (!GetSelectedRowsAndTable(out List<int> rowRanges, out DataTable dt))
                return;
            var layer = Layer.FromObject(dt);
            if (layer  != null)
            {
                ExpandLayerRange(layer);
            }
        }

        /// <summary>
        /// HighLightSelected and AddSelected differ only in the last flag passed to
        /// HighLightRanges: false here, true in AddSelected.
        /// </summary>
        internal async Task HighLightSelected()
        {
            bool ret = await ShowSpatial();
            if (!ret)
                return;

            if (!GetSelectedRowsAndTable(out List<int> rowRanges, out DataTable dt))
                return;
            ucSpatial.MainScene.Engine.HighLightRanges(rowRanges, dt, Layer.FromObject(dt) != null ? 1 : 0, false);
            ucSpatial.MainScene.Engine.RefreshScenes();
        }

        internal async Task AddSelected()
        {
            var ret = await ShowSpatial();
            if (!ret)
                return;

            if (!GetSelectedRowsAndTable(out List<int> rowRanges, out DataTable dt))
                return;
            ucSpatial.MainScene.Engine.HighLightRanges(rowRanges, dt, Layer.FromObject(dt) != null ? 1 : 0, true);
            ucSpatial.MainScene.Engine.RefreshScenes();
        }

        internal async Task RemoveSelected()
        {
            var ret = await ShowSpatial();
            if (!ret)
                return;
            if (!GetSelectedRowsAndTable(out List<int> rowRanges, out DataTable dt))
                return;
            ucSpatial?.MainScene?.Engine?.UnHighlightRanges(rowRanges, dt, Layer.FromObject(dt) != null ? 1 : 0);
        }

        /// <summary>
        /// Copies the selected layer to a worksheet, only for unprotected layers that have a loader
        /// not already reading from Excel.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "virtualization", Exclude = false)]
        internal void HandleMoveToWorksheet(object sender, EventArgs args)
        {
            var layer = ucSpatial?.LayerControl?.SelectedLayer;
            if (layer != null)
            {
                if (layer.Protection.IsProtected)
                {
                    ShowMessage("Unable to complete operation: Layer is protected", MessageBoxIcon.Asterisk);
                    return;
                }
                if (layer.Loader != null)
                {
                    if (!(layer.Loader is ExcelLayerLoader))
                    {
                        MoveToWorksheet(layer);
                    }
                }
            }
        }

        /// <summary>
        /// Runs from the layer context menu's Update from worksheet entry, and only for
        /// Excel-backed layers.
        /// </summary>
        internal void HandleExpandRange(object sender, EventArgs args)
        {
            var layer = ucSpatial?.LayerControl?.SelectedLayer;
            if (layer != null)
            {
                if (layer.Loader != null)
                {
                    if (layer.Loader is ExcelLayerLoader)
                    {
                        ExpandLayerRange(layer);
                    }
                }
            }
        }

        /// <summary>
        /// Copy layer to selected worksheet - frmMoveToWorksheet already has this logic and can prompt for overwrite sheet
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "virtualization", Exclude = false)]
        private void MoveToWorksheet(BrireLix.Spatial.VU.Layer layer)
        {
            var frm = new frmMoveToWorksheet();
            frm.Layer = layer;
            frm.WorkBook = this.Application.ActiveWorkbook;
            frm.ShowDialog(ucSpatial);
        }

        /// <summary>
        /// Resets the layer's command text to the sheet's whole used range and reloads the layer. A
        /// used range starting in row 1 becomes whole columns, such as Data!B:F. Other ranges keep
        /// their row bounds: starting at B3 with 10 rows and 5 columns gives Data!B3:F12. The
        /// scenes redraw at the end either way.
        /// </summary>
        private void ExpandLayerRange(Layer layer)
        {
            using (new WaitCursor())
            {
                if (layer.Loader != null)
                {
                    if (layer.Loader is ExcelLayerLoader ldr)
                    {
                        Excel.Worksheet sheet = ldr.WorkBook.Worksheets[ldr.SheetName] as Excel.Worksheet;
                        Excel.Range rng = sheet.UsedRange; //too bad there is no DataRange!
                        if (rng != null)
                        {
                            if (rng.Row == 1)
                            {
                                // the heading will be the first data record
                                layer.CommandText = sheet.Name + "!" + ColRef(rng.Column) + ":" + ColRef(rng.Column + rng.Columns.Count - 1);
                            }
                            else
                            {
                                layer.CommandText = sheet.Name + "!" + ColRef(rng.Column) + rng.Row.ToString() + ":" + ColRef(rng.Column + rng.Columns.Count - 1) + (rng.Row + rng.Rows.Count - 1).ToString();
                            }
                            layer.Data = null;
                            layer.Loader.Load();
                        }
                    }
                }
                ucSpatial?.MainScene?.Engine.RefreshScenes();
            }
        } 

        private void ExpandDataRange(Layer ds)
        {
            using (new WaitCursor())
            {
                if (ds.Loader != null && ds.Loader is ExcelLayerLoader loader)
                {
                    Excel.Worksheet sheet = (Excel.Worksheet)loader.WorkBook.Worksheets[loader.SheetName];
                    Excel.Range used = sheet.UsedRange;
                    if (used != null)
                    {
                        string firstCol = ColRef(used.Column);
                        string lastCol = ColRef(used.Column + used.Columns.Count - 1);
                        if (used.Row == 1)
                        {
                            // the heading will be the first data record
                            ds.CommandText = sheet.Name + "!" + firstCol + ":" + lastCol;
                        }
                        else
                        {
                            ds.CommandText = sheet.Name + "!" + firstCol + used.Row.ToString() + ":" + lastCol + (used.Row + used.Rows.Count - 1).ToString();
                        }
                        ds.Data = null;
                        ds.Loader.Load();
                    }
                }
                ucSpatial?.MainScene?.Engine?.RefreshScenes();
            }
        }

        /// <summary>
        /// Resolves the selection to row ranges and the one Excel layer table they belong to. Most
        /// failures show a message; every failure returns false.
        /// </summary>
        private bool GetSelectedRowsAndTable(out List<int> rowRanges, out DataTable dt, bool ignoreColumns = false)
        {
            rowRanges = null;
            dt = null;

            if (ucSpatial == null || ucSpatial.MainScene == null)
                return false;

            // The last used row of the active sheet, used to clip whole-column selections.
            Excel.Range used = (ExcelApplication.ActiveSheet as Excel.Worksheet).UsedRange;
            var lastRow = used.Row + used.Rows.Count - 1;

            Excel.Range sel;
             sel = ExcelApplication.Selection as Excel.Range;
            if (sel == null)
            {
                ShowMessage("Please select a range", MessageBoxIcon.Asterisk);
                return false;
            }
            int cols = sel.Columns.Count;
            int rows = sel.Rows.Count;
            Excel.Range nsel = sel;
            // SpecialCells on a single cell would search the whole sheet, so a single cell is kept
            // as it is. Larger selections keep only visible cells, so rows hidden by a filter
            // split them into separate areas.
            if (!(rows == 1 && cols == 1))
            {
                if (rows >= 1 || cols >= 1) 
                    nsel = sel.SpecialCells(Excel.XlCellType.xlCellTypeVisible);
            }

            // each row is an area for the ranges selected

            int areas = nsel.Areas.Count;

            int firstRow = nsel.Row;
            int lastRow1 = nsel.Row + nsel.Rows.Count - 1;
            string firstCol = ColumnNameFromNumber(nsel.Column);
            string lastCol = ColumnNameFromNumber(nsel.Column + nsel.Columns.Count - 1);


            rowRanges = new List<int>();
            // rowRanges holds a first and last row pair for each area, with the last row clipped
            // to the used range. On a sheet used to row 40, selecting A2:A5 and A9:A1048576 gives
            // 2, 5, 9, 40.
            for (int i = 1; i <= areas; i++)
            {
                rowRanges.Add(nsel.Areas[i].Row);
                var lr = nsel.Areas[i].Row + nsel.Areas[i].Rows.Count - 1;
                lr = Math.Min ( lr, lastRow);
                rowRanges.Add(lr);
            }
            List <Layer> sources = new List<Layer>();
            foreach (var item in ucSpatial.MainScene.Layers.ItemsPlusDescendents)
            {
               if (item.Loader is ExcelLayerLoader el)
               {
                    // Sheet names are compared without case. The overlap test below uses the
                    // bounds of the first area only.
                    if (String.Compare(el.SheetName, (nsel.Parent as Excel.Worksheet).Name, true) != 0)
                        continue;
                    
                    // NB first and last guaranteed to be ordered (a < z, 1 < 2); but all three can be different size
                    if (!(firstRow <= el.BottomRow && lastRow1 >= el.TopRow
                            && (ignoreColumns ||  (ExcelLayerLoader.GetColumnIndex(firstCol) <= ExcelLayerLoader.GetColumnIndex(el.LastColumn)
                            && ExcelLayerLoader.GetColumnIndex(lastCol) >= ExcelLayerLoader.GetColumnIndex(el.FirstColumn)))
                        ))
                        continue;
                    
                    // Added when the rows overlap, and unless ignoreColumns the columns too.
                    // Selected rows 5 to 8 against layer rows 2 to 6 overlap; rows 7 to 8 would
                    // not.
                    sources.Add(item);
                }
            }
            if (sources.Count == 0)
            {
                ShowMessage("The selected range is not associated with any layer or datasource", MessageBoxIcon.Asterisk);
                return false;
            }
            // One match is used directly. Several matches go to a chooser, where cancelling or
            // choosing nothing returns false without a message.
            if (sources.Count == 1)
            {
                dt = sources[0].Data as DataTable;
            } else
            {
                var frm = new frmChooseDataOrLayer();
                frm.Sources = sources;
                if (frm.ShowDialog() != DialogResult.OK)
                    return false;
                Layer geoSData = frm.SelectedItem;
                if (geoSData == null)
                    return false;
                dt = frm.SelectedItem.Data as DataTable; 
            }

            if (dt == null)
            {
                ShowMessage("Associated range has no layer or dataSource data. Have you updated the map?", MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        private bool GetGeometryInsertPosition(out int row, out int col, out ExcelLayerLoader el)
        {
            row = 0;
            col = 0;
            el = null;
            try
            {
                Excel.Range sel = ExcelApplication.ActiveCell;
                if (sel == null)
                {
                    return false;
                }

                row = sel.Row;
                col = sel.Column;
                foreach (var item in ucSpatial.MainScene.Layers.ItemsPlusDescendents)
                {
                    el = item.Loader as ExcelLayerLoader;
                    if (el == null)
                        continue;

                    // Could be intersections between wkt, name and criteria columns 
                    if (String.Compare(el.SheetName, (sel.Parent as Excel.Worksheet).Name, true) != 0)
                    {
                        el = null;
                        continue;
                    }
                    if (!(row <= el.BottomRow + 1 && row >= el.TopRow + 1
                            && col <= ExcelLayerLoader.GetColumnIndex(el.LastColumn) + 1 && col >= ExcelLayerLoader.GetColumnIndex(el.FirstColumn) + 1))
                    {
                        el = null;
                        continue;
                    }
                    if (el.WKTColumnIndex != -1) // forced overwrite of WKT column further out to right
                    { 
                        col = el.WKTColumnIndex; 
                    }
                        break;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts a 1-based column number to letters; used here to compare selection columns with
        /// a layer's column names. Examples: 1 gives A, 28 gives AB, 702 gives ZZ, 703 gives AAA,
        /// and 16384 gives XFD.
        /// </summary>
        private static string ColumnNameFromNumber(int num)
        {
            const int A = (int)'A';
            const int Z = (int)'Z';
            int LETTERS_IN_RANGE = (Z - A) + 1;

            int b = (num - 1) % LETTERS_IN_RANGE;
            char c = (char)(b + A);
            int d = (num - 1) / LETTERS_IN_RANGE;
            if (d == 0)
            {
                return c.ToString();
            }
            else if (d <= 26)
            {
                return ((char)((d - 1) + A)).ToString() + c.ToString();
            }
            b = (d - 1) % LETTERS_IN_RANGE;
            int a = (d - 1) / LETTERS_IN_RANGE - 1;
            return ((char)(a + A)).ToString() + ((char)(b + A)).ToString() + c.ToString();
        }

        #endregion

        #region SpatialXL integration/interaction
        
        /// <summary>
        /// The layer and every descendant Excel layer without a connection string get the active
        /// workbook as their source. Layers that have a connection string are left alone.
        /// </summary>
        private static void SetActiveWBReference(Layer layer)
        {
            var loader = layer.Loader as ExcelLayerLoader;
            if (loader != null)  
            {
                if (layer.ConnectionString == "" || layer.ConnectionString == null)
                {
                    loader.WorkBook = ExcelApplication.ActiveWorkbook;
                }
            }
            foreach (var child in layer.Children.ItemsPlusDescendents)
            {
                loader = child.Loader as ExcelLayerLoader;
                if (loader != null)
                {
                    if (child.ConnectionString == "" || child.ConnectionString == null)
                    {
                        loader.WorkBook = ExcelApplication.ActiveWorkbook;
                    }
                }
            }
        }
        private DialogResult ShowMessage(string msg, MessageBoxIcon icon = MessageBoxIcon.Asterisk)
        {
            return System.Windows.Forms.MessageBox.Show(ExcelWindow, msg, "SpatialXL",
                  MessageBoxButtons.OK, icon);
            
        }
        /// <summary>
        /// A Yes/No message always uses the question icon, whatever icon is passed.
        /// </summary>
        private DialogResult ShowMessage(string msg, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.Asterisk)
        {
            if (buttons == MessageBoxButtons.YesNo)
                return System.Windows.Forms.MessageBox.Show(ExcelWindow, msg, "SpatialXL",
                    buttons, MessageBoxIcon.Question);

            return System.Windows.Forms.MessageBox.Show(ExcelWindow, msg, "SpatialXL",
                  buttons, icon);
        }

        /// <summary>
        /// Each scene settings change is copied into SceneSettings and saved immediately.
        /// </summary>
        private void ucSpatial_SceneSettingsChanged()
        {
            SceneSettings.LoadFromScene(ucSpatial.MainScene);
            SceneSettings.Save();
        }

        /// <summary>
        /// Reloads every Excel layer, nested ones included, from its sheet and redraws once at the
        /// end.
        /// </summary>
        internal async Task RefreshExcelLayers()
        {
            bool ret = await ShowSpatial();
            if (!ret)
                return;
            using (new WaitCursor())
            { 
                foreach ( var layer in ucSpatial.MainScene.Layers.ItemsPlusDescendents  )
                {
                    if (layer.Loader != null)
                    {
                        if (layer.Loader is ExcelLayerLoader)
                        {
                            layer.Data = null;
                            layer.Loader.Load();
                        }
                    }
                }
                ucSpatial.MainScene.Engine.RefreshScenes();
            }
        }
        #endregion  

        internal void ShowAbout()
        {
            try
            {
                string location = typeof(ThisAddIn).Assembly.Location.ToLower();
                using (var frm = new BrireLix.Spatial.Controls.About.frmAbout(parameters, location, Array.Empty<Assembly>()))
                {
                    frm.Acknowledgements = "Copyright BrireLix Software Solutions 2009-" + DateTime.Today.Year.ToString() + Environment.NewLine
                        + "All rights reserved" + Environment.NewLine + "https://vendor.example";
                    // The refresh callback writes the licence parameters to user settings and
                    // saves them before the licence is checked again.
                    frm.RefreshLicense += async () =>
                    {
                        Properties.Settings.Default.LicenseSettings = parameters.ToString();
                        Properties.Settings.Default.Save();
                        await parameters.CheckLicense();
                    };
                    frm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Error showing about form: " + ex.Message, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Non-null only while SaveDataToCustomXML runs; the ucSpatial getter returns it ahead of
        /// the active workbook's scene.
        /// </summary>
        private BrireLix.Spatial.Presentation.dxSpatialScene _savingScene = null;

        /// <summary>
        /// This resolves to the scene of the workbook that is active at the moment, or to the scene
        /// of the workbook being saved while its data is written. It is null when
        /// there is no active workbook or no pane has been created for it yet.
        /// </summary>
        public BrireLix.Spatial.Presentation.dxSpatialScene ucSpatial
        {
            get
            {
                if (_savingScene != null)
                    return _savingScene;
                if (ExcelApplication?.ActiveWorkbook == null || !_Scenes.ContainsKey(ExcelApplication.ActiveWorkbook))
                    return null;
                return _Scenes[ExcelApplication.ActiveWorkbook].dxScene;
            }
        }

        /// <summary>
        /// Uses the same active-workbook lookup as ucSpatial, without the saving override.
        /// </summary>
        private TaskPaneHost taskPaneHost
        {
            get
            {
                if (ExcelApplication?.ActiveWorkbook == null || !_Scenes.ContainsKey(ExcelApplication.ActiveWorkbook))
                    return null;
                return _Scenes[ExcelApplication.ActiveWorkbook].TaskPaneHost;
            }
        }

        /// <summary>
        /// Reads false when the active workbook has no pane. Setting it always saves the preference
        /// to user settings, even without a pane.
        /// </summary>
        public bool TaskPaneFloating
        {
            get
            {
                if (taskPaneHost != null)
                {
                    return taskPaneHost.CurrentViewType == TaskPaneHost.ViewType.Floating;
                }
                return false;
            }
            set
            {
                if (taskPaneHost != null)
                {
                    taskPaneHost.CurrentViewType = value ? TaskPaneHost.ViewType.Floating : TaskPaneHost.ViewType.Docked;
                }
                Properties.Settings.Default.TaskPanePoppedOut = value;
                Properties.Settings.Default.Save();
            }
        }

        private void MakeGraphicsVisible()
        {
            taskPaneHost?.Show();
        }

        /// <summary>
        /// Entry point for most commands. If the active workbook already has a pane, it is just
        /// shown. Otherwise, behind a splash and status bar messages, it checks the licence,
        /// creates the pane and loads the workbook's stored data. It then fills the launch menu,
        /// adds the background layer and enables features by edition. A licence failure shows the
        /// reason and the about box and returns false. On success the layout timer is armed again.
        /// </summary>
        internal async Task<bool> ShowSpatial()
        {
            if (ucSpatial != null)
            {
                MakeGraphicsVisible();
                return true;
            }
            frmSplash frm = new frmSplash();
            try
            {
                frm.Show();
                // DoEvents lets the splash and status text paint, because all of this work runs on
                // Excel's UI thread.
                System.Windows.Forms.Application.DoEvents();
                ExcelApplication.StatusBar = "Checking License ...";
                System.Windows.Forms.Application.DoEvents();
                // The online check runs only when the stored licence is not valid. Any non-blank
                // Reason afterwards counts as failure.
                if (!parameters.IsLicensed())
                {
                    await parameters.CheckLicense();
                }
                if (!string.IsNullOrWhiteSpace(parameters.Reason))
                {
                    frm.Close();
                    MessageBox.Show("Licencing Error : " + parameters.Reason, "SpatialXL", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    ShowAbout();
                    return false;
                }
                frm.Edition = parameters.Edition;
                ExcelApplication.StatusBar = "Loading Spatial Pane ...";
                System.Windows.Forms.Application.DoEvents();
                LoadControl();
                ExcelApplication.StatusBar = "SpatialXL Pane Loaded";
                System.Windows.Forms.Application.DoEvents();
                if (ucSpatial != null)
                {
                    // SceneSettings.SaveToScene runs before the workbook's stored data is read, so
                    // the stored data is applied last.
                    SceneSettings.SaveToScene(ucSpatial.MainScene);
                    Excel.Workbook wb = ExcelApplication.ActiveWorkbook;
                    LoadDataFromCustomXML(wb);
                    UpdateLaunchItemMenu();
                    BrireLix.Spatial.Controls.Defaults.LoadBackgroundLayer(ucSpatial.MainScene.Engine);
                    EnableItemsBasedOnLicense();
                }
            }
            finally
            {
                // The splash is closed on every path, including exceptions; the licence-failure
                // path has closed it already.
                if (frm.Visible)
                {
                    frm.Close();
                }
            }
            // Reached only after the licence check passed, whether or not the pane loaded.
            WarnExpiry();
            if (ucSpatial == null)
                return false;
            // Removing the handler before adding it keeps a single Tick handler however often
            // ShowSpatial succeeds.
            layoutTimer.Tick -= new EventHandler(LayoutTimer_Tick);
            layoutTimer.Tick += new EventHandler(LayoutTimer_Tick);
            layoutTimer.Interval = 500;
            layoutTimer.Enabled = true;
            return true;
        }

        /// <summary>
        /// Runs once: the control is shown and the timer disabled. UI settings are then restored,
        /// and the storyboard opens if it is set to show on open.
        /// </summary>
        private void LayoutTimer_Tick(object sender, EventArgs e)
        {
            ucSpatial.Visible = true;
            layoutTimer.Enabled = false;
            ucSpatial.RestoreEngineUISettings();
            if (ucSpatial.StoryBoards.ShowOnOpen)
            {
                ucSpatial.ShowStoryBoard(true);
            }
        }

        /// <summary>
        /// A tag counts as Lite when it is exactly Lite, or when it contains a colon at the third
        /// character or later. A null tag never counts. For example, ab:c qualifies, while a:b does
        /// not because its colon is at index 1.
        /// </summary>
        private static bool IsForLite(string tag)
        {
            if (tag == null)
                return false;
            if (tag == "Lite")
                return true;
            if (tag.IndexOf(":") > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Adjusts the UI to the licence edition by substring tests on its text. Plus, Lite and
        /// Briefcase are matched in any case. BI and StoryBoard accept only the two spellings
        /// tested.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "virtualization", Exclude = false)]
        private void EnableItemsBasedOnLicense()
        {
            if (parameters.Edition.IndexOf("Plus", StringComparison.CurrentCultureIgnoreCase) < 0)
            {
                // Without Plus, the Classify menu entries, the Voronoi, Grid and Drape operations
                // and selection By Location are disabled.
                foreach (object item in ucSpatial.LayersContextMenu.Items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem == null)
                        continue;
                    if (menuItem.Text.Contains("Classify"))
                    {
                        menuItem.Enabled = false;
                    }
                    else if (menuItem.Text.Contains("Layer Operations"))
                    {
                        foreach (object subItem in menuItem.DropDownItems)
                        {
                            ToolStripMenuItem subMenuItem = subItem as ToolStripMenuItem;
                            if (subMenuItem != null && (subMenuItem.Text.Contains("Voronoi") || subMenuItem.Text.Contains("Grid") || subMenuItem.Text.Contains("Drape")))
                            {
                                subMenuItem.Enabled = false;
                            }
                        }
                    }
                    else if (menuItem.Text.Contains("Selection"))
                    {
                        foreach (object subItem in menuItem.DropDownItems)
                        {
                            ToolStripMenuItem subMenuItem = subItem as ToolStripMenuItem;
                            if (subMenuItem != null && subMenuItem.Text.Contains("By Location"))
                            {
                                subMenuItem.Enabled = false;
                            }
                        }
                    }
                }
                // Bar items are matched by exact caption.
                foreach (BarItem barItem in ucSpatial.BarManager.Items)
                {
                    if (barItem.Caption == "Select by location" || barItem.Caption == "Classify Sheet" || barItem.Caption == "Drape")
                    {
                        barItem.Enabled = false;
                    }
                }
                // The Plus ribbon groups are hidden as well.
                SpatialXLRibbon.TheRibbon.DisablePlusItems();
                if (parameters.Edition.IndexOf("Lite", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    foreach (BarItem barItem in ucSpatial.BarManager.Items)
                    {
                        // Only edit, button and check items are considered; an item stays enabled
                        // when IsForLite accepts its tag.
                        if ((barItem is BarEditItem || barItem is BarButtonItem || barItem is BarCheckItem) && !IsForLite((string)barItem.Tag))
                        {
                            barItem.Enabled = false;
                        }
                    }
                    foreach (object item in ucSpatial.LayersContextMenu.Items)
                    {
                        ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                        if (menuItem == null)
                            continue;
                        // Depth-first walk with an explicit stack over the item and all its
                        // submenus. Each item not tagged Lite is hidden, but its children are
                        // still visited.
                        Stack<ToolStripMenuItem> pending = new Stack<ToolStripMenuItem>();
                        pending.Push(menuItem);
                        while (pending.Count > 0)
                        {
                            ToolStripMenuItem current = pending.Pop();
                            if ((string)current.Tag != "Lite")
                            {
                                current.Visible = false;
                            }
                            foreach (object child in current.DropDownItems)
                            {
                                if (child is ToolStripMenuItem childItem)
                                {
                                    pending.Push(childItem);
                                }
                            }
                        }
                    }
                    // In Lite editions, every ribbon control not tagged Lite is hidden and
                    // dashboard editing is turned off.
                    SpatialXLRibbon.TheRibbon.HideNonSpecifiedItems("Lite");
                    ucSpatial.AllowDashboardEdits = false;
                }
            }
            else
            {
                SpatialXLRibbon.TheRibbon.EnablePlusItems();
            }

            // Only the spellings BI and Bi turn dashboards on; any other edition gets them off
            // with an explanatory message.
            if (parameters.Edition.IndexOf("BI") < 0 && parameters.Edition.IndexOf("Bi") < 0)
            {
                ucSpatial.AllowDashBoards = false;
                ucSpatial.DashboardsNotSupportedMessage = "Dashboards are only supported in BI editions of SpatialXL";
            }
            else
            {
                ucSpatial.AllowDashBoards = true;
            }

            // Only StoryBoard or Storyboard in the edition turns storyboards on.
            if (parameters.Edition.IndexOf("StoryBoard") < 0 && parameters.Edition.IndexOf("Storyboard") < 0)
            {
                ucSpatial.AllowStoryBoards = false;
            }
            else
            {
                ucSpatial.AllowStoryBoards = true;
            }

            if (parameters.Edition.IndexOf("Briefcase", StringComparison.CurrentCultureIgnoreCase) < 0)
            {
                SpatialXLRibbon.TheRibbon.DisableBriefcaseItems();
            }
            else
            {
                SpatialXLRibbon.TheRibbon.EnableBriefcaseItems();
            }
        }

        /// <summary>
        /// Creates a bar button under the named category with a new id from the bar manager; the
        /// caller decides where it goes.
        /// </summary>
        private static BarItem CreateBarButton(BrireLix.Spatial.Presentation.dxSpatialScene ucSpatial, string category, string caption, System.Drawing.Image glyph, ItemClickEventHandler handler)
        {
            BarManager manager = ucSpatial.BarManager;
            BarButtonItem item = new BarButtonItem(manager, caption);
            item.Glyph = glyph;
            item.ItemClick += handler;
            item.Category = ucSpatial.AddBarManagerCategory(category);
            item.Id = manager.GetNewItemId();
            return item;
        }

        /// <summary>
        /// Same as CreateBarButton, but creates a check item.
        /// </summary>
        private static BarItem CreateBarCheckItem(BrireLix.Spatial.Presentation.dxSpatialScene ucSpatial, string category, string caption, System.Drawing.Image glyph, ItemClickEventHandler handler)
        {
            BarManager manager = ucSpatial.BarManager;
            BarCheckItem item = new BarCheckItem(manager);
            item.Caption = caption;
            item.Glyph = glyph;
            item.ItemClick += handler;
            item.Category = ucSpatial.AddBarManagerCategory(category);
            item.Id = manager.GetNewItemId();
            return item;
        }

        private static DevExpress.Utils.SuperToolTip CreateSuperTip(string supertipTitle, string supertipText)
        {
            DevExpress.Utils.SuperToolTip tip = new DevExpress.Utils.SuperToolTip();
            tip.Items.Add(new DevExpress.Utils.ToolTipTitleItem() { Text = supertipTitle });
            tip.Items.Add(new DevExpress.Utils.ToolTipItem() { LeftIndent = 6, Text = supertipText });
            return tip;
        }

        /// <summary>
        /// Creates the pane for the active workbook once; later calls return true at once. It
        /// registers the record, wraps a new control in a task pane host and hooks events. It then
        /// adds context menu entries, toolbar buttons and the Excel view source, and restores pane
        /// settings and skin. Add-ins load unless the edition is Lite, then ribbon items and the
        /// column-change handler are added. Any failure removes the record, so the next ShowSpatial
        /// starts again.
        /// </summary>
        private bool LoadControl()
        {
            if (ExcelApplication.ActiveWorkbook == null)
                return false;
            if (!_Scenes.ContainsKey(ExcelApplication.ActiveWorkbook))
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    Log.Write("Loading Control", Log.LevelType.Info);
                    Excel.Workbook wb = ExcelApplication.ActiveWorkbook;
                    // The record must be in _Scenes first, because ucSpatial and taskPaneHost find
                    // the new control through the active workbook.
                    _Scenes.Add(wb, new TaskPaneControl() { dxScene = new BrireLix.Spatial.Presentation.dxSpatialScene() });
                    _Scenes[ExcelApplication.ActiveWorkbook].TaskPaneHost = TaskPaneHost.CreateTaskPaneHost("SpatialXL", ucSpatial, CustomTaskPanes, Properties.Resources.SpatialXLIcon, ExcelApplication.ActiveWindow, "SpatialXL - " + wb.Name);
                    _Scenes[ExcelApplication.ActiveWorkbook].IsVisible = true;
                    if (NumberFormatter.TryParse(ExcelApplication.Version, out double ver))
                    {
                        if (ver < 15)
                        {
                            // Before version 15, the pane's VisibleChanged records the user's
                            // choice in IsVisible, except while the deactivate handler is hiding
                            // it.
                            _Scenes[ExcelApplication.ActiveWorkbook].TaskPaneHost.TaskPane.VisibleChanged += (paneSender, paneArgs) =>
                            {
                                if (_Scenes.ContainsKey(ExcelApplication.ActiveWorkbook) && !autohiding)
                                    _Scenes[ExcelApplication.ActiveWorkbook].IsVisible = (paneSender as Microsoft.Office.Tools.CustomTaskPane).Visible;
                            };
                        }
                    }
                    // Stays hidden until LayoutTimer_Tick shows it.
                    ucSpatial.Visible = false;
                    ucSpatial.CurrentLayoutRegistryKey = "Software\\Brirelix Software Solutions\\SpatialXL\\Layout";
                    // Scene setting changes are saved as they happen, and each identify request
                    // gets the Select in Excel button.
                    ucSpatial.MainScene.SceneSettingsChanged += new SpatialVUScene.SceneSettingsChangedDelegate(ucSpatial_SceneSettingsChanged);
                    ucSpatial.OnIdentifying += ucSpatial_OnIdentifying;
                    ucSpatial.ExternalHost = ExcelApplication;
                    ucSpatial.HostName = "SpatialXL";
                    try
                    {
                        ucSpatial.MainScene.Engine.BasePath = UrlToLocalPathj(ExcelApplication.ActiveWorkbook.FullName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Getting base path of referenced workbook: " + ex.Message);
                    }
                    // Update from worksheet and Move to worksheet go under a separator in the
                    // layer context menu.
                    ucSpatial.LayersContextMenu.Items.Add(new ToolStripSeparator());
                    ucSpatial.LayersContextMenu.Items.Add("Update from worksheet", Properties.Resources.UpdateFromWorksheet, new EventHandler(HandleExpandRange));
                    ucSpatial.LayersContextMenu.Items.Add("Move to worksheet", Properties.Resources.MoveToWorksheet, new EventHandler(HandleMoveToWorksheet));
                    // Registers Excel as a view source, so saved views can include the Excel
                    // window.
                    ucSpatial.ExternalViewSources.Add(new ExcelViewSource() { Addin = this });

                    // The Lite tag keeps this button enabled in Lite editions; see IsForLite.
                    BarButtonItem selectInExcelButton = ucSpatial.AddToolBarButton("Selection", "Selection", "Select in Excel", Properties.Resources.selectselectedinexcel, new ItemClickEventHandler(SelectInExcel_Click));
                    selectInExcelButton.Tag = "Lite";
                    selectInExcelButton.SuperTip = CreateSuperTip("Select selected elements in Excel", "Select the rows in Excel that correspond to the selected elements in the view.");
                    BarButtonItem sectionChartButton = ucSpatial.AddToolBarButton("Tools", "SpatialTools", "Section charts", Properties.Resources.SectionChart, new ItemClickEventHandler(CreateSectionGraph_Click));
                    sectionChartButton.SuperTip = CreateSuperTip("Section charts", "Create section charts.");
                    // This button has no Lite tag, and its caption is on the Plus-only list, so it
                    // is disabled outside Plus editions.
                    BarButtonItem classifyButton = ucSpatial.AddToolBarButton("Tools", "SpatialTools", "Classify Sheet", Properties.Resources.Classify, (itemSender, itemArgs) => ClassifyByContains().Wait());
                    classifyButton.SuperTip = CreateSuperTip("Classify Excel worksheet", "Classify the current worksheet in Excel by another spatial data source.");

                    Log.Write("Creating taskpane", Log.LevelType.Info);
                    // If the saved pane settings fail to apply, the pane width is set to 500
                    // instead.
                    if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.TaskPaneSettings))
                    {
                        try
                        {
                            taskPaneHost.SetProperties(Properties.Settings.Default.TaskPaneSettings);
                            taskPaneHost.AppName = "SpatialXL - " + wb.Name;
                        }
                        catch
                        {
                            taskPaneHost.TaskPane.Width = 500;
                        }
                    }
                    taskPaneHost.CurrentViewType = SpatialXLRibbon.TheRibbon.TaskPaneFloating ? TaskPaneHost.ViewType.Floating : TaskPaneHost.ViewType.Docked;
                    spatialPane = taskPaneHost.TaskPane;
                    // View changes are mirrored back to the ribbon and saved in tph_ViewChanged.
                    taskPaneHost.BeforeViewChanged += new TaskPaneHost.BeforeViewChangedDelegate(tph_BeforeViewChanged);
                    taskPaneHost.ViewChanged += new TaskPaneHost.ViewChangedDelegate(tph_ViewChanged);
                    ucSpatial.RestoreCurrentSkin();

                    Log.Write("Loading Addins", Log.LevelType.Info);
                    // Lite editions skip loading add-ins. A load failure shows a message, but
                    // setup continues.
                    if (parameters.Edition.IndexOf("Lite", StringComparison.CurrentCultureIgnoreCase) < 0)
                    {
                        ExcelApplication.StatusBar = "Loading SpatialXL addins...";
                        try
                        {
                            ucSpatial.LoadAddins();
                        }
                        catch (Exception ex)
                        {
                            ShowMessage("Addins failed to load: " + ex.Message, MessageBoxIcon.Asterisk);
                        }
                    }
                    ucSpatial.AddItemToRibbonQuickToolbar(selectInExcelButton);

                    // These map ribbon items are tagged Lite, so they stay usable in every
                    // edition.
                    BarItem addLayerItem = CreateBarButton(ucSpatial, "Data", "Add Excel layer", Properties.Resources.AddExcelLayer, (itemSender, itemArgs) => CreateLayerFromRange().Wait());
                    addLayerItem.Tag = "Lite";
                    addLayerItem.SuperTip = CreateSuperTip("Add Excel range as layer", "Add the selected rows and columns or current sheet in Excel as an element layer.");
                    ucSpatial.AddItemToRibbonPage("Data", "AddLayer", addLayerItem);

                    BarItem zoomAndHighlightItem = CreateBarButton(ucSpatial, "Navigation", "Zoom and Highlight Excel rows", Properties.Resources.CentreSelected, (itemSender, itemArgs) => ZoomSelected(true).Wait());
                    zoomAndHighlightItem.Tag = "Lite";
                    zoomAndHighlightItem.SuperTip = CreateSuperTip("Zoom and highlight selected Excel rows", "Zoom and highlight the selected Excel rows.");

                    BarItem zoomItem = CreateBarButton(ucSpatial, "Navigation", "Zoom Excel rows", Properties.Resources.ZoomSelected, (itemSender, itemArgs) => ZoomSelected(false).Wait());
                    zoomItem.Tag = "Lite";
                    zoomItem.SuperTip = CreateSuperTip("Zoom Excel rows", "Zoom the viewport to display the selected Excel rows.");
                    ucSpatial.AddItemToRibbonPage("View", "View", zoomItem);
                    ucSpatial.AddItemToRibbonPage("View", "View", zoomAndHighlightItem);

                    ExcelApplication.StatusBar = ucSpatial.Addins.Count.ToString() + " SpatialXL loaded";
                    ucSpatial.CollapseRibbon();

                    Log.Write("Register layer column changed", Log.LevelType.Info);
                    // When columns change on an Excel layer, those columns are written back to the
                    // sheet under the same names, and the command text is rebuilt from the
                    // loader's top row and first column. A command text containing digits keeps
                    // row bounds sized to the table's rows; otherwise only columns are kept. With
                    // top row 1, first column 2 and a 10-row, 7-column table, rows 1 to 11 and
                    // columns 2 to 6 are used.
                    ucSpatial.SceneManager.LayerColumnDataChanged += (layer, cols) =>
                    {
                        if (layer != null && layer.Loader != null && layer.Loader.GetType() == typeof(ExcelLayerLoader))
                        {
                            var fields = new BrireLix.Spatial.VU.Saving.FieldList();
                            foreach (string column in cols)
                            {
                                fields.Add(new BrireLix.Spatial.VU.Saving.Field() { SourceField = column, TargetField = column });
                            }
                            var loader = layer.Loader as ExcelLayerLoader;
                            loader.Save(null, fields, null);
                            int topRow = loader.TopRow;
                            int firstColumn = loader.FirstColumnIndex;
                            var table = layer.Data as DataTable;
                            if (layer.CommandText.IndexOfAny("0123456789".ToCharArray()) >= 0)
                            {
                                layer.CommandText = loader.SheetName + "!" + ExcelReference.CellRef(topRow, firstColumn) + ":" + ExcelReference.CellRef(topRow + table.Rows.Count, firstColumn + table.Columns.Count - 3);
                            }
                            else
                            {
                                layer.CommandText = loader.SheetName + "!" + ExcelReference.ColRef(firstColumn) + ":" + ExcelReference.ColRef(firstColumn + table.Columns.Count - 3);
                            }
                        }
                    };
                    Log.Write("Finished loading control", Log.LevelType.Info);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error initialising SpatialXL: " + ex.Message + "\r\n" + ex.StackTrace);
                    // Removing the record lets a later ShowSpatial start again from scratch.
                    _Scenes.Remove(ExcelApplication.ActiveWorkbook);
                    return false;
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
            return true;
        }

        /// <summary>
        /// Offered only when the active workbook has a pane. Yes saves settings and releases the
        /// scene through Closedown(true).
        /// </summary>
        public void UnloadAddin()
        {
            if (ucSpatial == null)
                return;
            if (MessageBox.Show("Would you like to totally unload SpatialXL from memory?", "Close SpatialXL", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Closedown(true);
            }
        }

        internal void ShowErrorLog()
        {
            frmErrorLog frm = new frmErrorLog();
            frm.ShowDialog();
        }

        /// <summary>
        /// Acts on the active workbook only. With save, settings are stored and the scene's data is
        /// cleared and disposed before the record is removed; without it, the record is only
        /// removed. The status bar shows the managed memory freed, in whole megabytes. For example,
        /// 300 MB before and 120 MB after shows 180.
        /// </summary>
        private void Closedown(bool save = true)
        {
            try
            {
                Excel.Workbook wb = ExcelApplication.ActiveWorkbook;
                if (wb != null)
                {
                    if (save)
                    {
                        SaveSceneSettings(wb);
                    }
                    if (_Scenes.TryGetValue(wb, out TaskPaneControl tpc) && tpc != null)
                    {
                        long memoryBefore = GC.GetTotalMemory(false);
                        if (save)
                        {
                            tpc.IsVisible = false;
                            tpc.TaskPaneHost.TaskPane.Visible = false;
                            tpc.dxScene.MainScene.Layers.ClearAllData(true);
                            tpc.dxScene.Dispose();
                            tpc.dxScene = null;
                            tpc.TaskPaneHost = null;
                        }
                        _Scenes.Remove(wb);
                        // GetTotalMemory(true) waits for collection to finish, so the after figure
                        // is taken once collection is complete.
                        GC.Collect();
                        long memoryAfter = GC.GetTotalMemory(true);
                        ExcelApplication.StatusBar = string.Format("{0} Unloaded {1} MB freed", "SpatialXL", (memoryBefore - memoryAfter) / 1024L / 1024L);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Error closing down: " + ex.Message, MessageBoxIcon.Hand);
            }
        }

        private void SetupCategory()
        {
            int index = geoPropsHandler.BarManager.Categories.IndexOf("Excel");
            if (index < 0)
            {
                category = new BarManagerCategory("Excel");
                geoPropsHandler.BarManager.Categories.Add(category);
            }
            else
            {
                category = geoPropsHandler.BarManager.Categories[index];
            }
        }

        /// <summary>
        /// Each identify adds a Select in Excel button on its own Excel bar in the properties view.
        /// That view is kept for SelectInExcelClick.
        /// </summary>
        private void ucSpatial_OnIdentifying(object sender, BrireLix.Spatial.Presentation.dxSpatialScene.IdentifyExtensionArgs e)
        {
            geoPropsHandler = e.PropertiesView;
            BarButtonItem selectItem = new BarButtonItem(e.PropertiesView.BarManager, "Select in Excel");
            selectItem.Glyph = Properties.Resources.selectselectedinexcel;
            selectItem.Category = category;
            selectItem.Description = "Select in Excel";
            selectItem.Id = e.PropertiesView.BarManager.GetNewItemId();
            selectItem.ItemClick += new ItemClickEventHandler(SelectInExcelClick);
            e.PropertiesView.BarManager.Items.Add(selectItem);
            Bar excelBar = new Bar(e.PropertiesView.BarManager, "Excel");
            excelBar.DockStyle = BarDockStyle.Top;
            excelBar.AddItem(selectItem);
            e.PropertiesView.BarManager.Bars.Add(excelBar);
            e.PropertiesView.BarManager.Items.Add(selectItem);
        }

        /// <summary>
        /// Selects the sheet row of the geometry shown in the properties view. The geometry's tag
        /// is its data row, and the layer is found from the row's table. Only Excel loaders
        /// qualify.
        /// </summary>
        private void SelectInExcelClick(object sender, ItemClickEventArgs e)
        {
            Geometry geo = geoPropsHandler.CurrentGeometry;
            if (geo == null)
                return;
            List<Layer> excelLayers = new List<Layer>();
            DataRow row = geo.Tag as DataRow;
            if (row != null)
            {
                Layer rowLayer = Layer.FromObject(row.Table);
                if (rowLayer != null && rowLayer.Loader.GetType() == typeof(ExcelLayerLoader))
                {
                    excelLayers.Add(rowLayer);
                }
            }
            int index = 0;
            if (excelLayers.Count == 0)
            {
                MessageBox.Show("Not an excel layer object");
                return;
            }
            if (excelLayers.Count > 1)
            {
                frmChooseSource frm = new frmChooseSource();
                frm.Entries = excelLayers;
                if (frm.ShowDialog() != DialogResult.OK)
                    return;
                index = frm.SelectedIndex;
            }
            DataRow dataRow = geo.Tag as DataRow;
            Layer layer = Layer.FromObject(dataRow.Table);
            if (layer == excelLayers[index])
            {
                ExcelLayerLoader loader = layer.Loader as ExcelLayerLoader;
                if (loader != null)
                {
                    Excel.Workbook wb = loader.WorkBook;
                    if (wb == null)
                    {
                        wb = ExcelApplication.ActiveWorkbook;
                    }
                    // The table's Row column holds the sheet row number. The sheet name is the
                    // command text before the exclamation mark, so Data!A:D gives Data.
                    int rowNumber = System.Convert.ToInt32(dataRow["Row"]);
                    string sheetName = layer.CommandText.Split('!')[0];
                    Excel.Worksheet sheet = wb.Worksheets[sheetName] as Excel.Worksheet;
                    sheet.Activate();
                    // Column A of that row is widened to the whole row before it is selected.
                    Excel.Range entireRow = sheet.Range["A" + rowNumber.ToString(), "A" + rowNumber.ToString()].EntireRow;
                    entireRow.Select();
                    entireRow.Activate();
                }
            }
        }

        /// <summary>
        /// Mirrors the host's view type into the ribbon toggle, which also sets the pane through
        /// the add-in. The floating flag and the pane layout are then saved.
        /// </summary>
        private void tph_ViewChanged(TaskPaneHost.ViewType newViewType)
        {
            if (newViewType == TaskPaneHost.ViewType.Floating)
            {
                SpatialXLRibbon.TheRibbon.TaskPaneFloating = true;
            }
            else
            {
                SpatialXLRibbon.TheRibbon.TaskPaneFloating = false;
            }
            Properties.Settings.Default.TaskPanePoppedOut = SpatialXLRibbon.TheRibbon.TaskPaneFloating;
            Properties.Settings.Default.TaskPaneSettings = taskPaneHost.GetXML();
            Properties.Settings.Default.Save();
        }

        private void tph_BeforeViewChanged(TaskPaneHost.ViewType newViewType, ref bool cancel)
        {
        }

        /// <summary>
        /// Returns the object that COM callers receive through the add-in's automation service; it
        /// is created on the first request and reused.
        /// </summary>
        protected override object RequestComAddInAutomationService()
        {
            if (_AddinFunctions == null)
            {
                _AddinFunctions = new Functions();
            }
            return _AddinFunctions;
        }

        /// <summary>
        /// Licences that are not perpetual warn only in the last week, when 0 to 7 whole days are
        /// left. Days truncates, so 7.9 days counts as 7 and warns, and minus half a day counts as
        /// 0 and warns as well.
        /// </summary>
        public void WarnExpiry()
        {
            if (parameters.LicenseType != Parameters.LicenseTypeEnum.Perpetual)
            {
                int daysLeft = (parameters.Expiry - DateTime.Now).Days;
                if (daysLeft <= 7 && daysLeft >= 0)
                {
                    frmWarnExpiry frm = new frmWarnExpiry()
                    {
                        Company = parameters.Company,
                        Machine = parameters.Machine,
                        Edition = parameters.Edition,
                        Serial = parameters.Serial,
                        ExpiryDays = daysLeft
                    };
                    frm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Cuts each highlighted TIN surface with the plane through the scene centre that is
        /// perpendicular to the view direction. The section vertices are written as X and Y rows in
        /// screen axes, measured from the screen's bottom-left point. A blank column separates
        /// sections, and the data is charted as an XY scatter.
        /// </summary>
        private void CreateSectionGraph_Click(object sender, EventArgs e)
        {
            IList<Geometry> highlighted = ucSpatial.MainScene.Engine.HighlightedGeometries();
            Geometry[] surfaces = highlighted.Where(geo => geo is TinZ).ToArray();
            if (surfaces.Length == 0)
            {
                MessageBox.Show("Please select surfaces to section");
                return;
            }

            List<Geometry> sections = new List<Geometry>();
            foreach (Geometry surface in surfaces)
            {
                TinZ tin = (TinZ)surface;
                Geometry contour = tin.Contour(ucSpatial.MainScene.ViewZVector, ucSpatial.MainScene.Center.Dot(ucSpatial.MainScene.ViewZVector), false);
                // A surface the plane misses gives a null contour and is skipped. A multi-line
                // contour is split into separate lines, so each line gets its own separator.
                if (contour.IsNull)
                    continue;
                MultiLineStringZ lines = contour.BaseObject() as MultiLineStringZ;
                if (lines != null)
                {
                    foreach (LineStringZ line in lines)
                    {
                        sections.Add(line);
                    }
                }
                else
                {
                    sections.Add(contour);
                }
            }
            if (sections.Count == 0)
            {
                MessageBox.Show("No selected surface intersects the plane of the screen");
                return;
            }

            // Each section adds its vertices plus one column. That extra column is the header for
            // the first section and a separator for each later one. Sections of 4 and 3 vertices
            // give 9 columns: header, 4 values, blank, 3 values.
            int count = 0;
            foreach (Geometry section in sections)
            {
                count += section.VertexCount;
                count++;
            }
            object[,] values = new object[2, count];
            int index = 0;
            values[0, index] = "X";
            values[1, index] = "Y";
            index++;
            SPoint3D origin = ucSpatial.MainScene.ScreenBottomLeft();
            foreach (Geometry section in sections)
            {
                // index is 1 only before the first section, so a separator goes before every later
                // section.
                if (index > 1)
                {
                    // blank separator between sections
                    values[0, index] = "";
                    values[1, index] = "";
                    index++;
                }
                IVertexEnumerable vertices = section as IVertexEnumerable;
                if (vertices == null)
                    continue;
                foreach (SPoint3D vertex in vertices.Vertices)
                {
                    // Each vertex is projected onto the view's X and Y axes relative to the
                    // bottom-left point, which gives its position in the screen plane.
                    SPoint3D offset = vertex - origin;
                    values[0, index] = offset.Dot(ucSpatial.MainScene.ViewXVector);
                    values[1, index] = offset.Dot(ucSpatial.MainScene.ViewYVector);
                    index++;
                }
            }

            Excel.Range target = ExcelApplication.Selection as Excel.Range;
            if (target == null)
            {
                ShowMessage("Please select top left corner of area to place graph", MessageBoxIcon.Asterisk);
                return;
            }
            Excel.Worksheet sheet = target.Worksheet;
            int row = target.Row;
            int col = target.Column;
            // Data goes one row below the selected cell, in two rows, X above Y. Selecting C5 with
            // 9 columns fills C6:K7, and the Location header is written in C5:D5.
            target = sheet.Range[ColRef(col) + (row + 1).ToString() + ":" + ColRef(col + count - 1) + (row + 2).ToString()];
            target.Value2 = values;
            Excel.Range header = sheet.Range[ColRef(col) + row.ToString() + ":" + ColRef(col + 1) + row.ToString()];
            header.Value2 = new object[,] { { "Location", origin.ToString() } };

            Excel.ChartObjects chartObjects = (Excel.ChartObjects)sheet.ChartObjects();
            // The chart is created at a fixed size, moved to the top of the data, and the cell one
            // row below its bottom-right cell, in the start column, is selected.
            Excel.ChartObject chartObject = chartObjects.Add(10, 80, 300, 250);
            Excel.Chart chart = chartObject.Chart;
            chart.ChartType = Excel.XlChartType.xlXYScatterLinesNoMarkers;
            chart.SetSourceData(target);
            chart.ChartTitle.Caption = "Section at " + origin.X.ToString("0.00") + ", " + origin.Y.ToString("0.00") + ", " + origin.Z.ToString("0.00");
            chartObject.Top = (double)target.Top;
            int bottomRow = chartObject.BottomRightCell.Row;
            sheet.Range[ColRef(col) + (bottomRow + 1).ToString()].Select();
        }

        private IEnumerable<Geometry> ItemsIn(IEnumerable<Geometry> lst)
        {
            foreach (Geometry geo in lst)
            {
                GeometryCollection coll = geo as GeometryCollection;
                if (coll == null)
                {
                    yield return geo;
                }
                else
                {
                    foreach (Geometry child in ItemsIn(coll))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// Colours the sheet rows of highlighted geometries. The form chooses background or font,
        /// and a colour or none; ColorTranslator.ToOle gives the colour value Excel uses. The rows
        /// are then selected and scrolled into view.
        /// </summary>
        private void SelectInExcel_Click(object sender, EventArgs e)
        {
            Excel.Range range = GetExcelRangeFromSelected();
            if (range == null)
                return;
            frmColourSelectedInExcel frm = new frmColourSelectedInExcel();
            if (frm.ShowDialog() != DialogResult.OK)
                return;
            if (frm.ColourArea == frmColourSelectedInExcel.ColourAreaEnum.Background)
            {
                if (frm.UseNoColour)
                    range.Interior.Color = Excel.Constants.xlNone;
                else
                    range.Interior.Color = System.Drawing.ColorTranslator.ToOle(frm.ColourToSet);
            }
            else if (frm.ColourArea == frmColourSelectedInExcel.ColourAreaEnum.ForeGround)
            {
                if (frm.UseNoColour)
                    range.Font.Color = Excel.Constants.xlNone;
                else
                    range.Font.Color = System.Drawing.ColorTranslator.ToOle(frm.ColourToSet);
            }
            range.Select();
            range.Show();
            range.Activate();
        }

        /// <summary>
        /// Chooses an Excel layer, asking when there are several. It then collects, sorts and
        /// merges the sheet row numbers of its highlighted geometries. A hidden layer contributes
        /// no rows and ends with the no-data message.
        /// </summary>
        private Excel.Range GetExcelRangeFromSelected()
        {
            List<Layer> excelLayers = new List<Layer>();
            foreach (Layer layer in ucSpatial.MainScene.Layers.ItemsPlusDescendents)
            {
                if (layer.Loader != null && layer.Loader.GetType() == typeof(ExcelLayerLoader))
                {
                    if (!excelLayers.Contains(layer))
                    {
                        excelLayers.Add(layer);
                    }
                }
            }
            if (excelLayers.Count == 0)
            {
                ucSpatial.ShowMessage("There are no excel layers loaded.", MessageBoxIcon.Asterisk);
                return null;
            }

            int index = 0;
            if (excelLayers.Count > 1)
            {
                frmChooseSource frm = new frmChooseSource();
                // The chooser opens at the mouse position in the map.
                frm.Location = ucSpatial.MainScene.PointToScreen(new System.Drawing.Point(ucSpatial.MainScene.MousePosX, ucSpatial.MainScene.MousePosY));
                frm.Entries = excelLayers;
                if (frm.ShowDialog() != DialogResult.OK)
                    return null;
                index = frm.SelectedIndex;
            }

            List<int> rows = new List<int>();
            Excel.Worksheet sheet = null;
            Layer chosen = excelLayers[index];
            ExcelLayerLoader loader = chosen.Loader as ExcelLayerLoader;
            if (chosen.Display)
            {
                if (loader != null)
                {
                    foreach (Geometry geo in chosen.AllGeometries)
                    {
                        if (!geo.Highlighted)
                            continue;
                        DataRow row = geo.Tag as DataRow;
                        if (row != null)
                        {
                            rows.Add(System.Convert.ToInt32(row["Row"]));
                        }
                    }
                    Excel.Workbook wb = loader.WorkBook;
                    if (wb == null)
                    {
                        wb = ExcelApplication.ActiveWorkbook;
                    }
                    sheet = wb.Worksheets[chosen.CommandText.Split('!')[0]] as Excel.Worksheet;
                }
            }
            else
            {
                Excel.Workbook wb = loader.WorkBook;
                if (wb == null)
                {
                    wb = ExcelApplication.ActiveWorkbook;
                }
                sheet = wb.Worksheets[chosen.CommandText.Split('!')[0]] as Excel.Worksheet;
            }

            if (rows.Count == 0)
            {
                ucSpatial.ShowMessage("No excel layer data selected", MessageBoxIcon.Asterisk);
                return null;
            }

            sheet.Activate();
            rows.Sort();
            Excel.Range result = sheet.Range["A" + rows[0].ToString(), "A" + rows[0].ToString()].EntireRow;
            try
            {
                ucSpatial.ShowProgressForm("Please Wait", "Processing...");
                // merge consecutive rows into blocks
                int blockStart = 0;
                // Consecutive rows merge into whole-row blocks joined with Union. For rows 3, 4,
                // 5, 9: at i=3 the gap adds block 3:5, and since 9 is last it is added alone. Rows
                // 3, 4 become block 3:4, and a single row stays as the starting result.
                for (int i = 1; i < rows.Count; i++)
                {
                    Excel.Range block = null;
                    if (rows[i] == rows[i - 1] + 1)
                    {
                        if (i == rows.Count - 1)
                        {
                            block = sheet.Range["A" + rows[blockStart].ToString(), "A" + rows[i].ToString()].EntireRow;
                            result = sheet.Application.Union(block, result);
                        }
                    }
                    else
                    {
                        block = sheet.Range["A" + rows[blockStart].ToString(), "A" + rows[i - 1].ToString()].EntireRow;
                        result = sheet.Application.Union(block, result);
                        blockStart = i;
                        if (i == rows.Count - 1)
                        {
                            block = sheet.Range["A" + rows[i].ToString(), "A" + rows[i].ToString()].EntireRow;
                            result = sheet.Application.Union(block, result);
                        }
                    }
                }
            }
            finally
            {
                ucSpatial.CloseProgressForm();
            }
            return result;
        }

        internal void ShowHelp()
        {
            System.Diagnostics.Process.Start("https://help.vendor.example/help-directory/");
        }

        /// <summary>
        /// Publishes only when the pane is available.
        /// </summary>
        public async Task PublishScene()
        {
            if (await ShowSpatial() && ucSpatial != null)
            {
                frmPublish.DoPublish(ucSpatial, ucSpatial.MainScene);
            }
        }

        /// <summary>
        /// Requires Briefcase in the edition. It then looks for the extractor template next to this
        /// assembly, next to the extractor library, and under Program Files and Program Files
        /// (x86), in that order.
        /// </summary>
        public async Task PublishBriefcase()
        {
            if (!(await ShowSpatial()) || ucSpatial == null)
                return;
            if (parameters.Edition.IndexOf("briefcase", StringComparison.CurrentCultureIgnoreCase) < 0)
            {
                MessageBox.Show("This machine is not licensed to publish to Geoscope.", "Geoscope license not found", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            string extractorName = "brirelix.selfextractor.exe";
            string installFolder = "BrireLix Software Solutions\\SpatialXL\\";
            // The path is built from CodeBase rather than Location, so that it points at the
            // add-in's install folder rather than a shadow copy.
            string assemblyPath = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path;
            string template = Path.Combine(Path.GetDirectoryName(assemblyPath), extractorName);
            if (!File.Exists(template))
                template = Path.Combine(Path.GetDirectoryName(typeof(BrireLix.SelfExtractor.SelfExtractorUtils).Assembly.Location), extractorName);
            if (!File.Exists(template))
                template = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), installFolder + extractorName);
            if (!File.Exists(template))
                template = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), installFolder + extractorName);
            if (!File.Exists(template))
            {
                MessageBox.Show("Geoscope has not been configured.", "SpatialXL", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Matched in any case. Without it, the storyboard and dashboards are emptied during
            // publishing.
            bool briefcaseSB = parameters.Edition.IndexOf("briefcaseSB", StringComparison.CurrentCultureIgnoreCase) >= 0;
            IXmlSerializable storyBoard = ucSpatial.MainScene.Engine.StoryBoardData;
            DashBoardItem[] dashBoards = ucSpatial.MainScene.Engine.DashBoards.ToArray();
            using (new WaitCursor())
            {
                try
                {
                    // InternalizeOnSerialize is turned on for every Excel layer while publishing.
                    // The finally block turns it off again and puts the storyboard and dashboards
                    // back, even if publishing fails.
                    foreach (Layer layer in ucSpatial.MainScene.Layers.ItemsPlusDescendents)
                    {
                        if (layer.Loader != null && layer.Loader.GetType() == typeof(ExcelLayerLoader))
                            layer.InternalizeOnSerialize = true;
                    }
                    if (!briefcaseSB)
                    {
                        ucSpatial.MainScene.Engine.StoryBoardData = new BrireLix.Spatial.StoryBoard.StoryBoardList();
                        ucSpatial.MainScene.Engine.DashBoards.Clear();
                    }
                    ucSpatial.PublishSpatialBriefcase(template);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Save to Geoscope failed: " + Environment.NewLine + ex.Message, "SpatialXL", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    foreach (Layer layer in ucSpatial.MainScene.Layers.ItemsPlusDescendents)
                    {
                        if (layer.Loader != null && layer.Loader.GetType() == typeof(ExcelLayerLoader))
                            layer.InternalizeOnSerialize = false;
                    }
                    if (!briefcaseSB)
                    {
                        ucSpatial.MainScene.Engine.StoryBoardData = storyBoard;
                        Array.ForEach(dashBoards, dashBoard => ucSpatial.MainScene.Engine.DashBoards.Add(dashBoard));
                    }
                }
            }
        }

        #region VSTO generated code
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public ThisAddIn(global::Microsoft.Office.Tools.Excel.ApplicationFactory factory, global::System.IServiceProvider serviceProvider) : 
                base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            launchItems = new LaunchItemList();
            _SpatialXLCellContextMenuItems = new List<Office.CommandBarControl>();
            _SpatialXLRowContextMenuItems  = new List<Office.CommandBarControl>();
            _SpatialXLColumnContextMenuItems = new List<Office.CommandBarControl>();
            _SpatialXLChartContextMenuItems = new List<Office.CommandBarControl>();
            // Must be set here, because InitializeControls later uses Globals.Factory to create
            // the task pane collection.
            Globals.Factory = factory;
        }

        private void InternalStartup()
        {
            Log.Write("Internal Startup", Log.LevelType.Info);
            // Turns off WinForms cross-thread checks for every control in the process before the
            // start-up and shutdown handlers are attached.
            Control.CheckForIllegalCrossThreadCalls = false;
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            // The host Application object is fetched before cached data, controls and components
            // are set up, in that order.
            this.Application = base.GetHostItem<Microsoft.Office.Interop.Excel.Application>(typeof(Microsoft.Office.Interop.Excel.Application), "Application");
            Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            // InternalStartup must run before OnStartup, so the Startup handler is attached before
            // the event fires.
            this.InternalStartup();
            this.OnStartup();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            // Cached data is filled only when a data host exists and its cache has been
            // initialised.
            if ((this.DataHost == null))
            {
                return;
            }
            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            // BeginInit and EndInit are paired in reverse order around BindToData.
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeControls()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            // The task pane collection is disposed before the base shutdown runs.
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }
        #endregion
    }
}
