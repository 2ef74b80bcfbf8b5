/*
 * Report control that prints a layer's table data as a DevExpress grid embedded in the report. The
 * chosen layer is held by key. When the key, caption or font adjustment changes, and again before
 * each print, UpdateControl looks that key up in the shared scene manager's layer set. It replaces
 * the printable component with a freshly built grid, or with a red placeholder label when no layer
 * matches. The grid takes the layer's data as its source and restores the layer's saved grid
 * layout if one exists. Size changes are copied to whichever control is current.
 */
using DevExpress.Utils.Design;
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

namespace BrireLix.Spatial.Reporting
{
    [ToolboxBitmap24("BrireLix.Spatial.Reporting.Resources.Grid 24.png, BrireLix.Spatial.Reporting")]
    [ToolboxBitmap32("BrireLix.Spatial.Reporting.Resources.Grid 32.png, BrireLix.Spatial.Reporting")]
    [Designer("BrireLix.Spatial.Reporting.PrintableComponentContainerDesignerEx")]
    [DevExpress.XtraReports.XRDesigner("BrireLix.Spatial.Reporting.PrintableComponentContainerDesignerEx")]

    public class Grid : PrintableComponentContainer
    {
        private string _mapName;
        private string _layername;
        private string _caption = string.Empty;
        /// <summary>
        /// Added to the font size of rows and headers; the default of -4 prints grid text four
        /// units smaller than the appearance default.
        /// </summary>
        private int _fontAdjust = -4;

        /// <summary>
        /// The control draws through the Windows Forms control and builds its component at
        /// construction, so the designer shows the placeholder label until a layer key is set.
        /// </summary>
        public Grid() : base()
        {
            this.WindowControlOptions.DrawMethod = WinControlDrawMethod.WindowsFormControl;
            this.DrawMethod = WinControlDrawMethod.WindowsFormControl;
            this.PrintMode = WinControlPrintMode.Default;
            this.BeforePrint += Grid_BeforePrint;
            this.SizeChanged += Grid_SizeChanged;
            UpdateControl();
        }

        protected override int DefaultHeight => 100;

        protected override int DefaultWidth => 200;

        /// <summary>
        /// Hidden from the property grid but serialized; LayerSelectEditor sets it when a layer is
        /// picked, and each set rebuilds the component.
        /// </summary>
        [Browsable(false), XtraSerializableProperty]
        public string LayerKey
        {
            get
            {
                return _layername;
            }
            set
            {
                _layername = value;
                UpdateControl();
            }
        }

        private void UpdateControl()
        {
            // A null key is looked up as an empty string rather than passed on as null.
            Layer layer = Scene.SceneManager.LayerSet.Lookup(_layername?.ToString() ?? string.Empty);
            if (layer != null)
            {
                GridControl grid = CreateGrid(layer);
                PrintableComponent = grid;
            }
            else
            {
                PrintableComponent = new Label() { Text = $"Grid layer required", ForeColor = Color.Red, Size = SizeF.ToSize(), Font = SystemFonts.DefaultFont };
            }
        }

        private GridControl CreateGrid(Layer layer)
        {
            GridView view;
            GridControl grid = new GridControl();
            view = new GridView();
            view.OptionsPrint.AutoWidth = true;
            view.OptionsView.RowAutoHeight = true;
            view.Appearance.Row.FontSizeDelta = _fontAdjust;
            view.Appearance.HeaderPanel.FontSizeDelta = _fontAdjust;
            grid.MainView = view;
            grid.Size = SizeF.ToSize();

            // These layout options let a saved layout string carry data settings, visual options,
            // appearance and format rules, so restoring it can bring all of these back.
            view.OptionsLayout.StoreDataSettings = true;
            view.OptionsLayout.StoreVisualOptions = true;
            view.OptionsLayout.StoreAllOptions = true;
            view.OptionsLayout.StoreAppearance = true;
            view.OptionsLayout.StoreFormatRules = true;

            if (layer != null)
            {
                grid.DataSource = layer.Data;
                // Default layout
                if (layer != null && !string.IsNullOrWhiteSpace(layer.GridLayout)) {
                    // The saved layout is a string, so it is written to a memory stream, flushed
                    // and rewound to position 0 before RestoreLayoutFromStream reads it.
                    MemoryStream gridStream = new MemoryStream();
                    StreamWriter sw = new StreamWriter(gridStream);
                    sw.Write(layer.GridLayout);
                    sw.Flush();
                    gridStream.Position = 0;
                    // Any failure while restoring is swallowed, and the grid keeps the default
                    // view built for the data source.
                    try
                    {
                        view.RestoreLayoutFromStream(gridStream);
                    }
                    catch
                    {
                    }
                }
            }

            // These options are applied after the layout restore, so they override whatever a
            // saved layout set for the indicator, group panel, auto filter row, column widths and
            // scrollbars.
            view.OptionsView.ShowIndicator = false;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ShowAutoFilterRow = false;
            view.OptionsView.ColumnAutoWidth = true;
            view.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            view.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            view.DataSourceChanged += (object s, EventArgs e) => {
            };
            // A blank or whitespace caption leaves the caption bar hidden.
            if (!string.IsNullOrWhiteSpace(Caption))
            {
                view.ViewCaption = Caption;
                view.OptionsView.ShowViewCaption = true;
            }
            return grid;
        }

        /// <summary>
        /// Holds the text that LayerSelectEditor returns for display; the grid itself is built from
        /// LayerKey, which the editor sets in the same edit.
        /// </summary>
        [Editor(typeof(LayerSelectEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Data")]
        public string Layer
        {
            get
            {
                return _mapName;
            }
            set
            {
                _mapName = value;
            }
        }

        [Category("Appearance"), XtraSerializableProperty]
        public string Caption { 
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
                UpdateControl();
            }
        }

        [Category("Apperance")]
        public int FontSizeAdjust
        {
            get
            {
                return _fontAdjust;
            }
            set
            {
                _fontAdjust = value;
                UpdateControl();
            }
        }

        /// <summary>
        /// Rebuilding just before printing picks up the layer's current data and saved layout
        /// rather than what it held when a property last changed.
        /// </summary>
        private void Grid_BeforePrint(object sender, CancelEventArgs e)
        {
            UpdateControl();
        }

        /// <summary>
        /// Keeps the embedded control the same size as the report control, whether it is the grid
        /// or the placeholder label.
        /// </summary>
        private void Grid_SizeChanged(object sender, ChangeEventArgs e)
        {
            if (PrintableComponent is GridControl grid)
            {
                grid.Size = SizeF.ToSize();
            }
            else if (PrintableComponent is Control control)
            {
                control.Size = SizeF.ToSize();
            }
        }
    }
}
