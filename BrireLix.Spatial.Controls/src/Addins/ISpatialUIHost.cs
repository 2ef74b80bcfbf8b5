/*
 * Declares the contract a host window offers to add-ins. It covers message boxes, status and
 * progress output, and access to the scene, layer control and DevExpress bar and dock managers. It
 * also exposes the add-in entry list, layer insertion, and the creation of toolbars, ribbon pages,
 * buttons and check items. Only signatures are declared; all behaviour belongs to the implementing
 * host.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using BrireLix.Spatial.VU;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace BrireLix.Spatial.Controls.Addins
{
    public interface ISpatialUIHost
    {

        /// <summary>
        /// With no icon given, this overload shows an asterisk icon, while the overload that takes
        /// buttons defaults to a warning icon.
        /// </summary>
        DialogResult ShowMessage(string msg, MessageBoxIcon icon = MessageBoxIcon.Asterisk);
        DialogResult ShowMessage(string msg, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.Warning);
        void SetProgressPercentage(int perc);

        string HostName { get; set; }

        SceneManager SceneManager { get; }

        ucLayerSet LayerControl { get; }
        BarManager BarManager { get; }
        DockManager DockManager { get; }

        object ExternalHost { get; }

        void StatusMessage(string text);



        IList<AddinEntry> Addins { get; }

        /// <summary>
        /// Returns a bool; unless told otherwise, the layer has no associated layer, is not placed
        /// under or at the bottom, and prompt is true.
        /// </summary>
        bool AddLayer(Layer layer, Layer associated=null, bool addUnder=false,  bool prompt = true, bool addBottom=false);

        BarManagerCategory AddBarManagerCategory(string name);

        void AddRibbonPage(string pageName, int pageIndex, string groupName, int groupIndex);

        Bar AddToolBar(string name, BarDockStyle dock = BarDockStyle.Top);

        /// <summary>
        /// This overload targets a Bar and takes a script string, while the next targets a page
        /// name and takes a click handler.
        /// </summary>
        BarButtonItem AddToolBarButton(Bar tb, string category, string caption, Image glyph, string script);
        BarButtonItem AddToolBarButton(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler);

        BarButtonItem AddSubItemButton(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler);

        BarCheckItem AddToolBarCheckItem(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler);
        BarCheckItem AddSubItemCheckItem(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler);

        void AddItemToRibbonPage(string pageName, string groupName, BarItem item);
        void AddItemToRibbonQuickToolbar(BarItem item);

        void InsertItemToRibbonQuickToolbar(BarItem item, int position);

        string LayoutRegistryKey { get; }

    }
}
