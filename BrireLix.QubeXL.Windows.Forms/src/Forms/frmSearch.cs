/*
 * Finds formulas, columns and tables of a model whose name or script code matches a text or
 * regular expression, lists them in a read-only grid, and rewrites their code on request. Search
 * reads the find box and the two ribbon check items, and CreateSearchResults stores either the
 * regex or the plain text of that search in shared fields, which ReplaceInItems later reads to
 * pick its mode. Replacing works on the grid's results, on the focused row, or on every item
 * GetAllItems collects. Navigation only raises ItemNavigate with the focused row, and the grid's
 * type and code cells are filled on demand by GetUnboundColumnData.
 */
using System;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Properties;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Linq;
using DevExpress.Utils;
using Table = BrireLix.QubeXL.Objects.Table;

namespace BrireLix.QubeXL.Windows.Forms.Forms;

public partial class frmSearch : RibbonForm
{
    /// <summary>
    /// Must be set before any search or replace; those paths dereference it with the null-forgiving
    /// operator and throw when it is null.
    /// </summary>
    private Model? dataModel;
    private Regex? searchRegex;

    /// <summary>
    /// Assigning a new model leaves searchRegex, plainSearchText and the grid as they were, so they
    /// still describe the previous search until Search runs again.
    /// </summary>
    public Model? Model { get => dataModel; set { dataModel = value; } }
    /// <summary>
    /// At most one of Regex and MatchString is non-null, because each search first clears both and
    /// then sets only the one for its mode.
    /// </summary>
    public Regex? Regex => searchRegex;

    private string? plainSearchText;

    public string? MatchString => plainSearchText;

    /// <summary>
    /// Subscribers must accept a null item, since every raise passes the focused row through an
    /// "as" cast.
    /// </summary>
    public event EventHandler<IDependencyItem?> ItemNavigate;

    public frmSearch()
    {
        InitializeComponent();
    }

    private IEnumerable<IDependencyItem?> CreateSearchResults(string? text, bool caseSensitive, bool regexp)
    {
        // When case-insensitive, a plain search lowers only the search text and item names, so
        // script code is matched in its stored case against the lowered text: "Sum" finds "sum"
        // in code but not "Sum". A case-insensitive regex search ignores case in names and code
        // alike.
        var search = caseSensitive ? text : text!.ToLower();

        // Only the mode of this search keeps a pattern or text, so a replace and the highlight
        // never use one from an earlier search.
        plainSearchText = null;
        searchRegex = null;

        // An empty find text matches every item in either mode, since an empty regex matches any
        // string and Contains("") is always true.
        if (regexp)
        {
            // Union removes duplicates, so an item listed in more than one collection appears
            // once.
            var all = 
                dataModel!.Formulae.AsEnumerable<IDependencyItem?>()
                    .Union(dataModel.Columns)
                    .Union(dataModel.Tables.Cast<IDependencyItem>());

            Regex regex;
            try
            {
                regex = new Regex(text!, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            catch (ArgumentException ex)
            {
                // The grid then shows no rows, and both stored fields stay null from the reset
                // above.
                MessageBox.Show(ex.Message);
                return Enumerable.Empty<IDependencyItem?>();
            }
            // Kept for ReplaceInItems, which uses the pattern of the last regex search, not
            // whatever is in the find box now.
            searchRegex = regex;

            // ToList runs the regex once here, so the grid holds a fixed set. The plain-text query
            // below stays deferred and is re-run against the current model whenever it is
            // enumerated.
            return all.Where(x =>
                regex.Match(caseSensitive ? x!.Name : x!.Name.ToLower()).Success ||
                regex.Match(x.Script.Code).Success).ToList();
        }

        // Kept for the plain-text replace. It holds the possibly lowered text, so an insensitive
        // search for "ABC" replaces only "abc" in code.
        plainSearchText = search;

        // Example: case-insensitive plain search for "Rate" gives search "rate"; a column named
        // "TaxRate" matches through its lowered name, and code containing only "Rate" does not
        // match.
        return dataModel!.Formulae.Where(x =>
                (caseSensitive ? x!.Name : x!.Name.ToLower()).Contains(search!) ||
                x.Script.Code.Contains(search!))
            .AsEnumerable<IDependencyItem?>()
            .Union(dataModel.Columns.Where(x =>
            {
                return (caseSensitive ? x.Name : x.Name.ToLower()).Contains(search!) || x.Script.Code.Contains(search!);
            })).Union(dataModel.Tables.Cast<IDependencyItem>().Where(x =>
                (caseSensitive ? x!.Name : x!.Name.ToLower()).Contains(search!) ||
                x.Script.Code.Contains(search!)));
    }

    private void OnResultsDoubleClick(object sender, EventArgs e)
    {
        // Passes null when no row is focused or the row is not an IDependencyItem.
        ItemNavigate?.Invoke(this, resultsView.GetFocusedRow() as IDependencyItem);
    }

    private void GetUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
        // Only read requests are answered; the grid is read-only, so requests to store a value are
        // ignored.
        if (e.IsGetData)
        {
            var col = e.Column.FieldName;

            switch (col)
            {
                // These labels match the FieldName of codeColumn and typeColumn; nameColumn and
                // pathColumn read the row object's own Name and Path properties instead.
                case "Code":

                    // A null script code is shown as an empty cell, not as null.
                    if (e.Row is IDependencyItem c)
                        e.Value = c.Script.Code ?? string.Empty;
                    else
                        e.Value = string.Empty;

                    break;

                case "ItemType":

                    // Checked from most to least specific type. A row of none of these types
                    // leaves the cell value unset.
                    if (e.Row is Formula)
                        e.Value = "Formula";
                    else if (e.Row is Column)
                        e.Value = "Column";
                    else if (e.Row is Table)
                        e.Value = "Table";
                    else if (e.Row is QubeXLObject)
                        e.Value = "Object";
                    break;
            }
        }
    }

    private void OnSearchItemClick(object sender, ItemClickEventArgs e)
    {
        Search();
    }

    public void Search()
    {
        // Replaces the grid's previous results; the stored pattern or text changes even when the
        // new search finds nothing.
        resultsGrid.DataSource = CreateSearchResults(findTextBox.Text, caseCheckItem.Checked, regexCheckItem.Checked);
    }

    /// <summary>
    /// Sets the UI state first so the results, the checkboxes and any later replace all use the
    /// same options.
    /// </summary>
    public void Search(string text, bool caseSensitive, bool regexp = false)
    {
        findTextBox.Text = text;

        caseCheckItem.Checked = caseSensitive;
        regexCheckItem.Checked = regexp;

        Search();
    }

    private void OnNavigateItemClick(object sender, ItemClickEventArgs e)
    {
        // Same navigation as a double-click on a result row.
        ItemNavigate?.Invoke(this, resultsView.GetFocusedRow() as IDependencyItem);
    }

    private void OnNextItemClick(object sender, ItemClickEventArgs e)
    {
        // Moves focus down one row and then navigates to the newly focused item.
        resultsView.FocusedRowHandle += 1;
        ItemNavigate?.Invoke(this, resultsView.GetFocusedRow() as IDependencyItem);
    }

    private void OnReplaceInResultsClick(object sender, ItemClickEventArgs e)
    {
        // Null when the grid has no source yet, so the button then does nothing.
        var data = resultsGrid.DataSource as IEnumerable<IDependencyItem?>;

        // Count() enumerates the data, and for a plain search re-runs the query. Only Yes
        // continues; No and Cancel both abort.
        if (data != null && data.Count() > 0)
        {
            // The count in the prompt comes from a second Count(), which enumerates the data
            // again.
            if (MessageBox.Show(
                    string.Format(Resources.MSG_REPLACE_N_ITEMS_AROUYN_QUESTIONMARK, data.Count()),
                    Resources.WORD_CONFIRM,
                    MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                return;
            ReplaceInItems(data);
        }
    }

    /// <summary>
    /// Replaces every occurrence in each item's code. The mode comes from the last search, so it
    /// always matches the stored pattern or text. Nothing is replaced before any search, or after
    /// one whose pattern was invalid.
    /// </summary>
    private void ReplaceInItems(IEnumerable<IDependencyItem?> data)
    {
        if (searchRegex != null)
        {
            foreach (var item in data)
            {
                // Regex.Replace treats the replacement as a substitution pattern, so "$1" in the
                // replace box inserts the first captured group of each match.
                item!.Script.Code = searchRegex!.Replace(item.Script.Code, replaceTextBox.Text);
            }
        }
        else
        {
            if (plainSearchText == null)
                return;
            foreach (var item in data)
            {
                // The replacement is literal here. An empty stored search text makes
                // string.Replace throw ArgumentException.
                item!.Script.Code = item.Script.Code.Replace(plainSearchText!, replaceTextBox.Text);
            }
        }
    }

    /// <summary>
    /// Covers the root model itself, its columns and tables, the columns and calculations inside
    /// every table, and this model's formulas and columns. Union drops duplicates.
    /// </summary>
    private IEnumerable<IDependencyItem> GetAllItems()
    {
        // The model itself is included as an item, so its own script is searched and replaced as
        // well.
        var ret = new Model[]
                { dataModel! }.AsEnumerable<IDependencyItem>()
                .Union(dataModel.Columns).Union(dataModel.Tables.Cast<IDependencyItem>());

        // Each table contributes both its columns and its calculations.
        var unionOf = dataModel.Tables.Cast<IDependencyItem>().SelectMany(x => ((Table)x).Columns.Cast<IDependencyItem>().Union(((Table)x).Formulae.Values.Cast<IDependencyItem>())
        );

        ret = ret.Union(unionOf);
        // Adds the model's formulas, which the first query leaves out.
        ret = ret.Union(dataModel.Formulae);
        ret = ret.Union(dataModel.Columns);

        return ret;
    }

    private void OnReplaceInAllItemsClick(object sender, ItemClickEventArgs e)
    {
        // Ignores the grid and the current results, but the stored pattern or text still comes
        // from the last search; items whose code does not contain it are reassigned unchanged.
        var data = GetAllItems();

        if (data != null && data.Count() > 0)
        {
            if (MessageBox.Show(
                    string.Format(Resources.MSG_REPLACE_N_ITEMS_AROUYN_QUESTIONMARK, data.Count()),
                    Resources.WORD_CONFIRM,
                    MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                return;
            ReplaceInItems(data);
        }
    }

    private void OnReplaceFocusedItemClick(object se, ItemClickEventArgs e)
    {
        // Replaces only in the focused row, with no confirmation prompt.
        if (resultsView.FocusedRowObject != null)
        {
            // Wraps the single row in a one-element array so ReplaceInItems handles it like a
            // result set.
            var data = new IDependencyItem[] { resultsView.FocusedRowObject as IDependencyItem };
            ReplaceInItems(data);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private IContainer components = null;
    private TableLayoutPanel searchLayout;
    private Label findLabel;
    private TextBox findTextBox;
    private Label replaceLabel;
    private TextBox replaceTextBox;
    private GridControl resultsGrid;
    private GridView resultsView;
    private GridColumn nameColumn;
    private GridColumn pathColumn;
    private GridColumn typeColumn;
    private GridColumn codeColumn;
    private RibbonControl ribbonControl;
    private RibbonPage searchPage;
    private RibbonPageGroup searchGroup;
    private RibbonPageGroup replaceGroup;
    private RibbonStatusBar ribbonStatusBar;
    private RibbonPage secondaryPage;
    private BarCheckItem regexCheckItem;
    private BarCheckItem caseCheckItem;
    private BarButtonItem searchItem;
    private BarButtonItem navigateItem;
    private BarButtonItem replaceItem;
    private BarButtonItem replaceAllItem;
    private BarButtonItem replaceFocusedItem;
    private BarButtonItem nextItem;

    /// <summary>
    /// The grid, its view and the ribbon are configured between BeginInit and EndInit, and the
    /// layout between SuspendLayout and ResumeLayout, so settings take effect together at the end.
    /// Ribbon item ids run from 0 to 8, and MaxItemId is set above the highest of them.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(frmSearch));
        var searchSuperTip = new SuperToolTip();
        var searchTipItem = new ToolTipItem();
        var navigateSuperTip = new SuperToolTip();
        var navigateTipItem = new ToolTipItem();
        searchLayout = new TableLayoutPanel();
        findLabel = new Label();
        findTextBox = new TextBox();
        replaceLabel = new Label();
        replaceTextBox = new TextBox();
        resultsGrid = new GridControl();
        resultsView = new GridView();
        nameColumn = new GridColumn();
        pathColumn = new GridColumn();
        typeColumn = new GridColumn();
        codeColumn = new GridColumn();
        ribbonControl = new RibbonControl();
        searchPage = new RibbonPage();
        searchGroup = new RibbonPageGroup();
        replaceGroup = new RibbonPageGroup();
        ribbonStatusBar = new RibbonStatusBar();
        secondaryPage = new RibbonPage();
        regexCheckItem = new BarCheckItem();
        caseCheckItem = new BarCheckItem();
        searchItem = new BarButtonItem();
        navigateItem = new BarButtonItem();
        replaceItem = new BarButtonItem();
        replaceAllItem = new BarButtonItem();
        replaceFocusedItem = new BarButtonItem();
        nextItem = new BarButtonItem();
        searchLayout.SuspendLayout();
        ((ISupportInitialize)resultsGrid).BeginInit();
        ((ISupportInitialize)resultsView).BeginInit();
        ((ISupportInitialize)ribbonControl).BeginInit();
        SuspendLayout();
        // 
        // searchLayout
        // 
        searchLayout.ColumnCount = 4;
        searchLayout.ColumnStyles.Add(new ColumnStyle());
        searchLayout.ColumnStyles.Add(new ColumnStyle());
        searchLayout.ColumnStyles.Add(new ColumnStyle());
        searchLayout.ColumnStyles.Add(new ColumnStyle());
        searchLayout.Controls.Add(findLabel, 0, 0);
        searchLayout.Controls.Add(findTextBox, 1, 0);
        searchLayout.Controls.Add(replaceLabel, 2, 0);
        searchLayout.Controls.Add(replaceTextBox, 3, 0);
        searchLayout.Controls.Add(resultsGrid, 0, 3);
        searchLayout.Dock = DockStyle.Fill;
        searchLayout.Location = new Point(0, 158);
        searchLayout.Margin = new System.Windows.Forms.Padding(1);
        searchLayout.Name = "searchLayout";
        searchLayout.RowCount = 4;
        searchLayout.RowStyles.Add(new RowStyle());
        searchLayout.RowStyles.Add(new RowStyle());
        searchLayout.RowStyles.Add(new RowStyle());
        searchLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        searchLayout.Size = new Size(689, 209);
        searchLayout.TabIndex = 0;
        // 
        // findLabel
        // 
        findLabel.AutoSize = true;
        findLabel.Location = new Point(3, 0);
        findLabel.Name = "findLabel";
        findLabel.Size = new Size(31, 13);
        findLabel.TabIndex = 0;
        findLabel.Text = "Find:";
        // 
        // findTextBox
        // 
        findTextBox.Location = new Point(40, 3);
        findTextBox.Name = "findTextBox";
        findTextBox.Size = new Size(163, 21);
        findTextBox.TabIndex = 1;
        // 
        // replaceLabel
        // 
        replaceLabel.AutoSize = true;
        replaceLabel.Location = new Point(209, 0);
        replaceLabel.Name = "replaceLabel";
        replaceLabel.Size = new Size(49, 13);
        replaceLabel.TabIndex = 2;
        replaceLabel.Text = "Replace:";
        // 
        // replaceTextBox
        // 
        replaceTextBox.Location = new Point(264, 3);
        replaceTextBox.Name = "replaceTextBox";
        replaceTextBox.Size = new Size(178, 21);
        replaceTextBox.TabIndex = 3;
        // 
        // resultsGrid
        // 
        searchLayout.SetColumnSpan(resultsGrid, 4);
        resultsGrid.Dock = DockStyle.Fill;
        resultsGrid.Location = new Point(3, 30);
        resultsGrid.MainView = resultsView;
        resultsGrid.Name = "resultsGrid";
        resultsGrid.Size = new Size(683, 176);
        resultsGrid.TabIndex = 7;
        resultsGrid.ViewCollection.AddRange(new BaseView[] { resultsView });
        // 
        // resultsView
        // 
        resultsView.Columns.AddRange(new GridColumn[] { nameColumn, pathColumn, typeColumn, codeColumn });
        resultsView.GridControl = resultsGrid;
        resultsView.Name = "resultsView";
        resultsView.OptionsBehavior.Editable = false;
        resultsView.OptionsBehavior.ReadOnly = true;
        resultsView.CustomUnboundColumnData += GetUnboundColumnData;
        resultsView.DoubleClick += OnResultsDoubleClick;
        // 
        // nameColumn
        // 
        nameColumn.Caption = "Item Name";
        nameColumn.FieldName = "Name";
        nameColumn.Name = "nameColumn";
        nameColumn.Visible = true;
        nameColumn.VisibleIndex = 0;
        // 
        // pathColumn
        // 
        pathColumn.Caption = "Path";
        pathColumn.FieldName = "Path";
        pathColumn.Name = "pathColumn";
        pathColumn.Visible = true;
        pathColumn.VisibleIndex = 1;
        // 
        // typeColumn
        // 
        typeColumn.Caption = "ItemType";
        typeColumn.FieldName = "ItemType";
        typeColumn.Name = "typeColumn";
        typeColumn.UnboundDataType = typeof(string);
        typeColumn.Visible = true;
        typeColumn.VisibleIndex = 2;
        // 
        // codeColumn
        // 
        codeColumn.Caption = "Code";
        codeColumn.FieldName = "Code";
        codeColumn.Name = "codeColumn";
        codeColumn.UnboundDataType = typeof(string);
        codeColumn.Visible = true;
        codeColumn.VisibleIndex = 3;
        // 
        // ribbonControl
        // 
        ribbonControl.ExpandCollapseItem.Id = 0;
        ribbonControl.Items.AddRange(new BarItem[] {
            ribbonControl.ExpandCollapseItem,
            ribbonControl.SearchEditItem,
            regexCheckItem,
            caseCheckItem,
            searchItem,
            navigateItem,
            replaceItem,
            replaceAllItem,
            replaceFocusedItem,
            nextItem });
        ribbonControl.Location = new Point(0, 0);
        ribbonControl.MaxItemId = 9;
        ribbonControl.Name = "ribbonControl";
        ribbonControl.Pages.AddRange(new RibbonPage[] { searchPage });
        ribbonControl.Size = new Size(689, 158);
        ribbonControl.StatusBar = ribbonStatusBar;
        // 
        // searchPage
        // 
        searchPage.Groups.AddRange(new RibbonPageGroup[] { searchGroup, replaceGroup });
        searchPage.Name = "searchPage";
        searchPage.Text = "Home";
        // 
        // searchGroup
        // 
        searchGroup.ItemLinks.Add(regexCheckItem);
        searchGroup.ItemLinks.Add(caseCheckItem);
        searchGroup.ItemLinks.Add(searchItem);
        searchGroup.ItemLinks.Add(navigateItem);
        searchGroup.ItemLinks.Add(nextItem);
        searchGroup.Name = "searchGroup";
        searchGroup.Text = "Search";
        // 
        // replaceGroup
        // 
        replaceGroup.ItemLinks.Add(replaceItem);
        replaceGroup.ItemLinks.Add(replaceAllItem);
        replaceGroup.ItemLinks.Add(replaceFocusedItem);
        replaceGroup.Name = "replaceGroup";
        replaceGroup.Text = "Replace";
        // 
        // ribbonStatusBar
        // 
        ribbonStatusBar.Location = new Point(0, 367);
        ribbonStatusBar.Name = "ribbonStatusBar";
        ribbonStatusBar.Ribbon = ribbonControl;
        ribbonStatusBar.Size = new Size(689, 24);
        // 
        // secondaryPage
        // 
        secondaryPage.Name = "secondaryPage";
        secondaryPage.Text = "secondaryPage";
        // 
        // regexCheckItem
        // 
        regexCheckItem.Caption = "Regular Expression";
        regexCheckItem.CheckBoxVisibility = CheckBoxVisibility.AfterText;
        regexCheckItem.Id = 1;
        regexCheckItem.Name = "regexCheckItem";
        regexCheckItem.RibbonStyle = RibbonItemStyles.SmallWithText;
        // 
        // caseCheckItem
        // 
        caseCheckItem.Caption = "Case Sensitive";
        caseCheckItem.CheckBoxVisibility = CheckBoxVisibility.AfterText;
        caseCheckItem.Id = 2;
        caseCheckItem.Name = "caseCheckItem";
        caseCheckItem.RibbonStyle = RibbonItemStyles.SmallWithText;
        // 
        // searchItem
        // 
        searchItem.Caption = "Search";
        searchItem.Id = 3;
        searchItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("searchItem.ImageOptions.SvgImage");
        searchItem.Name = "searchItem";
        searchTipItem.Text = "Search the model for the entered text";
        searchSuperTip.Items.Add(searchTipItem);
        searchItem.SuperTip = searchSuperTip;
        searchItem.ItemClick += OnSearchItemClick;
        // 
        // navigateItem
        // 
        navigateItem.Caption = "Navigate";
        navigateItem.Id = 4;
        navigateItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("navigateItem.ImageOptions.SvgImage");
        navigateItem.Name = "navigateItem";
        navigateTipItem.Text = "Go to the selected item";
        navigateSuperTip.Items.Add(navigateTipItem);
        navigateItem.SuperTip = navigateSuperTip;
        navigateItem.ItemClick += OnNavigateItemClick;
        // 
        // replaceItem
        // 
        replaceItem.Caption = Resources.WORD_CONFIRM;
        replaceItem.Id = 5;
        replaceItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("replaceItem.ImageOptions.SvgImage");
        replaceItem.Name = "replaceItem";
        replaceItem.ItemClick += OnReplaceInResultsClick;
        // 
        // replaceAllItem
        // 
        replaceAllItem.Caption = "Replace All";
        replaceAllItem.Id = 6;
        replaceAllItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("replaceAllItem.ImageOptions.SvgImage");
        replaceAllItem.Name = "replaceAllItem";
        replaceAllItem.ItemClick += OnReplaceInAllItemsClick;
        // 
        // replaceFocusedItem
        // 
        replaceFocusedItem.Caption = "Replace Selected";
        replaceFocusedItem.Id = 7;
        replaceFocusedItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("replaceFocusedItem.ImageOptions.SvgImage");
        replaceFocusedItem.Name = "replaceFocusedItem";
        replaceFocusedItem.ItemClick += OnReplaceFocusedItemClick;
        // 
        // nextItem
        // 
        nextItem.Caption = "Next";
        nextItem.Id = 8;
        nextItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("nextItem.ImageOptions.SvgImage");
        nextItem.Name = "nextItem";
        nextItem.ItemClick += OnNextItemClick;
        // 
        // frmSearch
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(689, 391);
        Controls.Add(searchLayout);
        Controls.Add(ribbonStatusBar);
        Controls.Add(ribbonControl);
        FormBorderStyle = FormBorderStyle.SizableToolWindow;
        Margin = new System.Windows.Forms.Padding(1);
        Name = "frmSearch";
        Ribbon = ribbonControl;
        StatusBar = ribbonStatusBar;
        Text = "Find and Replace";
        searchLayout.ResumeLayout(false);
        searchLayout.PerformLayout();
        ((ISupportInitialize)resultsGrid).EndInit();
        ((ISupportInitialize)resultsView).EndInit();
        ((ISupportInitialize)ribbonControl).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
