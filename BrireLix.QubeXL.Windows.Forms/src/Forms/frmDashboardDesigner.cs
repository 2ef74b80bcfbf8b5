/*
 * Declares the fields of a dashboard designer window, a Windows Forms form that hosts the
 * DevExpress DashboardDesigner control under a ribbon, together with the application's current
 * dashboard and model objects. Almost every field is a library ribbon element: bar items that run
 * designer commands, page groups that arrange them, and pages and contextual page categories that
 * hold the groups. The bar items do nothing by themselves. The DashboardBarController binds the
 * dashboard items to the designer, so a click runs the matching command and the item's enabled and
 * checked state follows the current selection. The TextBoxEditorBarController binds the rich-text
 * items in the same way to the editor used for text box content.
 */
namespace BrireLix.QubeXL.Windows.Forms.Forms
{
  public partial class frmDashboardDesigner : System.Windows.Forms.Form, IUIUpdate
  {
    /// <summary>
    /// The application's own dashboard object. It is a different type from the library dashboard
    /// that the designer control edits. Nothing in the type system ties the two together, so any
    /// change made in the designer reaches this object only through code that copies it across.
    /// </summary>
    private BrireLix.QubeXL.Objects.Dashboard currentDashboard;
    /// <summary>
    /// The application model that goes with the current dashboard. Its type comes from the same
    /// application namespace as currentDashboard, and nothing in these declarations connects it to
    /// the designer control.
    /// </summary>
    private BrireLix.QubeXL.Objects.Model currentModel;
    /// <summary>
    /// The standard Windows Forms container for non-visual components such as controllers and
    /// menus. Disposing the container disposes each component that was added to it. Any component
    /// kept outside it has to be disposed separately.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// The library's dashboard designer surface. Nearly every ribbon item below acts on this
    /// control once a bar controller has bound the item to it. The bar items do not reference the
    /// designer directly, so removing this control leaves them bound to nothing.
    /// </summary>
    private DevExpress.DashboardWin.DashboardDesigner dashboardDesigner;
    /// <summary>
    /// Gives the designer's bars, docking panels and menus a shared look-and-feel source, so the
    /// ribbon and the designer's dock panels are drawn with matching settings.
    /// </summary>
    private DevExpress.DashboardWin.Native.DashboardBarAndDockingController barAndDockingController;
    /// <summary>
    /// The ribbon hosts the pages, contextual categories, quick access toolbar and backstage menu
    /// declared below. A bar item is shown only when it is in the ribbon's item collection and is
    /// also linked into a page group or menu. Declaring the field alone does not display anything.
    /// </summary>
    private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
    /// <summary>
    /// The backstage view is the full-window application menu that opens from the ribbon's
    /// application button. It holds the recent-dashboards tab and the new, open, save and save-as
    /// buttons declared after it.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardBackstageViewControl backstageViewControl;
    /// <summary>
    /// The client area that a backstage tab shows when selected. Here it is the surface that holds
    /// the recent-dashboards list.
    /// </summary>
    private DevExpress.XtraBars.Ribbon.BackstageViewClientControl backstageClientControl;
    /// <summary>
    /// Lists recently used dashboard files inside the backstage, so a dashboard can be reopened
    /// without browsing for it.
    /// </summary>
    private DevExpress.DashboardWin.Bars.RecentDashboardsControl recentDashboardsControl;
    /// <summary>
    /// The backstage tab that displays the recent-dashboards client control. The tab provides the
    /// caption and the client control provides the content, which is why two separate fields exist.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardBackstageRecentTab backstageRecentTab;
    /// <summary>
    /// The New, Open, Save and Save As backstage buttons run the designer's own file commands. Save
    /// is enabled from the designer's state, which changes as the dashboard is edited and saved.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardBackstageNewButton backstageNewButton;
    private DevExpress.DashboardWin.Bars.DashboardBackstageOpenButton backstageOpenButton;
    private DevExpress.DashboardWin.Bars.DashboardBackstageSaveButton backstageSaveButton;
    private DevExpress.DashboardWin.Bars.DashboardBackstageSaveAsButton backstageSaveAsButton;
    /// <summary>
    /// Ribbon counterparts of the backstage file buttons, with the same four commands placed on the
    /// Home page's file group. The same designer command can be reached from both places, and the
    /// bar controller keeps both sets in step.
    /// </summary>
    private DevExpress.DashboardWin.Bars.FileNewBarItem fileNewItem;
    private DevExpress.DashboardWin.Bars.FileOpenBarItem fileOpenItem;
    private DevExpress.DashboardWin.Bars.FileSaveBarItem fileSaveItem;
    private DevExpress.DashboardWin.Bars.FileSaveAsBarItem fileSaveAsItem;
    /// <summary>
    /// Undo and redo for the quick access toolbar above the ribbon tabs, so history stays reachable
    /// whichever page is active. They work on the same designer history as the Home page's undo and
    /// redo items.
    /// </summary>
    private DevExpress.DashboardWin.Bars.QuickAccessUndoBarItem quickAccessUndoItem;
    private DevExpress.DashboardWin.Bars.QuickAccessRedoBarItem quickAccessRedoItem;
    /// <summary>
    /// Undo and redo on the Home page's history group. Their enabled state follows whether the
    /// designer's history has a step to undo or redo.
    /// </summary>
    private DevExpress.DashboardWin.Bars.UndoBarItem undoItem;
    private DevExpress.DashboardWin.Bars.RedoBarItem redoItem;
    /// <summary>
    /// Each insert item adds a new dashboard item of one kind to the designer's layout. Pivot,
    /// grid, chart, scatter chart, pies, gauges, cards, treemap and choropleth map each map to a
    /// single item.
    /// </summary>
    private DevExpress.DashboardWin.Bars.InsertPivotBarItem insertPivotItem;
    private DevExpress.DashboardWin.Bars.InsertGridBarItem insertGridItem;
    private DevExpress.DashboardWin.Bars.InsertChartBarItem insertChartItem;
    private DevExpress.DashboardWin.Bars.InsertScatterChartBarItem insertScatterChartItem;
    private DevExpress.DashboardWin.Bars.InsertPiesBarItem insertPiesItem;
    private DevExpress.DashboardWin.Bars.InsertGaugesBarItem insertGaugesItem;
    private DevExpress.DashboardWin.Bars.InsertCardsBarItem insertCardsItem;
    private DevExpress.DashboardWin.Bars.InsertTreemapBarItem insertTreemapItem;
    private DevExpress.DashboardWin.Bars.InsertChoroplethMapBarItem insertChoroplethMapItem;
    /// <summary>
    /// A drop-down that groups the three point-based map inserts declared after it (geo point,
    /// bubble and pie map), so they share one ribbon button.
    /// </summary>
    private DevExpress.DashboardWin.Bars.InsertGeoPointMapBarSubItem insertGeoPointMapSubItem;
    private DevExpress.DashboardWin.Bars.InsertGeoPointMapBarItem insertGeoPointMapItem;
    private DevExpress.DashboardWin.Bars.InsertBubbleMapBarItem insertBubbleMapItem;
    private DevExpress.DashboardWin.Bars.InsertPieMapBarItem insertPieMapItem;
    private DevExpress.DashboardWin.Bars.InsertRangeFilterBarItem insertRangeFilterItem;
    /// <summary>
    /// A drop-down for the filter element inserts that follow: combo box, list box, tree view and
    /// date filter.
    /// </summary>
    private DevExpress.DashboardWin.Bars.InsertFilterElementSubItem insertFilterElementSubItem;
    private DevExpress.DashboardWin.Bars.InsertComboBoxBarItem insertComboBoxItem;
    private DevExpress.DashboardWin.Bars.InsertListBoxBarItem insertListBoxItem;
    private DevExpress.DashboardWin.Bars.InsertTreeViewBarItem insertTreeViewItem;
    private DevExpress.DashboardWin.Bars.InsertDateFilterBarItem insertDateFilterItem;
    /// <summary>
    /// A drop-down offering a static image or a data-bound image. A bound image takes its picture
    /// from data, while a plain image holds a fixed picture.
    /// </summary>
    private DevExpress.DashboardWin.Bars.InsertImagesBarSubItem insertImagesSubItem;
    private DevExpress.DashboardWin.Bars.InsertImageBarItem insertImageItem;
    private DevExpress.DashboardWin.Bars.InsertBoundImageBarItem insertBoundImageItem;
    /// <summary>
    /// Text box inserts add rich-text items, and group and tab container inserts add layout
    /// containers that hold other dashboard items.
    /// </summary>
    private DevExpress.DashboardWin.Bars.InsertTextBoxBarItem insertTextBoxItem;
    private DevExpress.DashboardWin.Bars.InsertGroupBarItem insertGroupItem;
    private DevExpress.DashboardWin.Bars.InsertTabContainerBarItem insertTabContainerItem;
    /// <summary>
    /// Duplicate copies the selected dashboard item and delete removes it. Both act on the current
    /// selection in the designer, so they are disabled when no item is selected.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DuplicateItemBarItem duplicateItem;
    private DevExpress.DashboardWin.Bars.DeleteItemBarItem deleteItemItem;
    /// <summary>
    /// A drop-down of conversion targets for the selected item. The convert items that follow are
    /// its entries, and one is listed for each target type that appears among these fields.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ConvertDashboardItemTypeBarItem convertDashboardItemTypeItem;
    private DevExpress.DashboardWin.Bars.ConvertToPivotBarItem convertToPivotItem;
    private DevExpress.DashboardWin.Bars.ConvertToGridBarItem convertToGridItem;
    private DevExpress.DashboardWin.Bars.ConvertToChartBarItem convertToChartItem;
    private DevExpress.DashboardWin.Bars.ConvertToScatterChartBarItem convertToScatterChartItem;
    private DevExpress.DashboardWin.Bars.ConvertToPieBarItem convertToPieItem;
    private DevExpress.DashboardWin.Bars.ConvertToGaugeBarItem convertToGaugeItem;
    private DevExpress.DashboardWin.Bars.ConvertToCardBarItem convertToCardItem;
    private DevExpress.DashboardWin.Bars.ConvertToTreemapBarItem convertToTreemapItem;
    private DevExpress.DashboardWin.Bars.ConvertToChoroplethMapBarItem convertToChoroplethMapItem;
    /// <summary>
    /// A nested drop-down that groups conversion to the point-based map types, matching the insert
    /// sub-item for maps.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ConvertGeoPointMapBaseBarItem convertGeoPointMapBaseItem;
    private DevExpress.DashboardWin.Bars.ConvertToGeoPointMapBarItem convertToGeoPointMapItem;
    private DevExpress.DashboardWin.Bars.ConvertToBubbleMapBarItem convertToBubbleMapItem;
    private DevExpress.DashboardWin.Bars.ConvertToPieMapBarItem convertToPieMapItem;
    private DevExpress.DashboardWin.Bars.ConvertToRangeFilterBarItem convertToRangeFilterItem;
    /// <summary>
    /// A nested drop-down for conversion to a filter element, grouping the combo box, list box,
    /// tree view and date filter targets.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ConvertToFilterElementsBaseBarItem convertToFilterElementsBaseItem;
    private DevExpress.DashboardWin.Bars.ConvertToComboBoxBarItem convertToComboBoxItem;
    private DevExpress.DashboardWin.Bars.ConvertToListBoxBarItem convertToListBoxItem;
    private DevExpress.DashboardWin.Bars.ConvertToTreeViewBarItem convertToTreeViewItem;
    private DevExpress.DashboardWin.Bars.ConvertToDateFilterBarItem convertToDateFilterItem;
    private DevExpress.DashboardWin.Bars.ConvertToBoundImageBarItem convertToBoundImageItem;
    private DevExpress.DashboardWin.Bars.ConvertToTextBoxBarItem convertToTextBoxItem;
    /// <summary>
    /// Clears the data items bound to the selected dashboard item while keeping the item itself in
    /// the layout.
    /// </summary>
    private DevExpress.DashboardWin.Bars.RemoveDataItemsBarItem removeDataItemsItem;
    /// <summary>
    /// Swaps the roles of the selected item's dimensions, such as rows and columns in a pivot or
    /// arguments and series in a chart.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TransposeItemBarItem transposeItem;
    /// <summary>
    /// Opens conditional-formatting rule editing for the selected item.
    /// </summary>
    private DevExpress.DashboardWin.Bars.EditRulesBarItem editRulesItem;
    /// <summary>
    /// Removes a group, a tab container or a single tab page. Separate commands are declared
    /// because each acts on a different kind of layout container.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DeleteGroupBarItem deleteGroupItem;
    private DevExpress.DashboardWin.Bars.DeleteTabContainerBarItem deleteTabContainerItem;
    private DevExpress.DashboardWin.Bars.DeleteTabPageBarItem deleteTabPageItem;
    /// <summary>
    /// Dashboard-wide design settings begin here. The title item edits the dashboard caption, and
    /// the currency culture item sets the culture used when values are formatted as currency.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardTitleBarItem dashboardTitleItem;
    private DevExpress.DashboardWin.Bars.SetCurrencyCultureBarItem setCurrencyCultureItem;
    /// <summary>
    /// Edits the dashboard's color scheme, the shared assignment of colors to values that items use
    /// when global coloring applies.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardColorSchemeBarItem dashboardColorSchemeItem;
    /// <summary>
    /// Opens the dashboard parameters editor. Parameters can then be used in filters and
    /// expressions across the dashboard.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardParametersBarItem dashboardParametersItem;
    /// <summary>
    /// Opens the dashboard's layout options.
    /// </summary>
    private DevExpress.DashboardWin.Bars.LayoutOptionsBarItem layoutOptionsItem;
    /// <summary>
    /// Turns automatic data updates on or off. The update data item triggers a manual refresh,
    /// which is useful while automatic updates are off.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardAutomaticUpdatesBarItem dashboardAutomaticUpdatesItem;
    private DevExpress.DashboardWin.Bars.UpdateDataBarItem updateDataItem;
    /// <summary>
    /// Starts the wizard for adding a data source to the dashboard.
    /// </summary>
    private DevExpress.DashboardWin.Bars.NewDataSourceBarItem newDataSourceItem;
    /// <summary>
    /// Connection editors for each data source kind the designer supports. The bar controller
    /// enables only the editor that matches the kind of data source currently selected.
    /// </summary>
    private DevExpress.DashboardWin.Bars.EditSqlConnectionBarItem editSqlConnectionItem;
    private DevExpress.DashboardWin.Bars.EditMongoDBConnectionBarItem editMongoDBConnectionItem;
    private DevExpress.DashboardWin.Bars.EditXpoConnectionBarItem editXpoConnectionItem;
    private DevExpress.DashboardWin.Bars.EditOlapConnectionBarItem editOlapConnectionItem;
    private DevExpress.DashboardWin.Bars.EditObjectDataSourceBarItem editObjectDataSourceItem;
    private DevExpress.DashboardWin.Bars.EditExcelDataSourceBarItem editExcelDataSourceItem;
    private DevExpress.DashboardWin.Bars.EditEFDataSourceBarItem editEFDataSourceItem;
    /// <summary>
    /// Items for data extracts, which are local snapshots of source data. These cover the extract
    /// options, refreshing the extract, and editing the extract's underlying connection, source and
    /// query.
    /// </summary>
    private DevExpress.DashboardWin.Bars.EditExtractOptionsBarItem editExtractOptionsItem;
    private DevExpress.DashboardWin.Bars.RenameDataSourceBarItem renameDataSourceItem;
    private DevExpress.DashboardWin.Bars.DeleteDataSourceBarItem deleteDataSourceItem;
    /// <summary>
    /// Toggles server mode for the selected data source. In server mode, queries run against the
    /// source on demand instead of loading the whole data set up front.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ServerModeBarItem serverModeItem;
    private DevExpress.DashboardWin.Bars.UpateDataExtractBarItem updateDataExtractItem;
    /// <summary>
    /// Adds a calculated field, an expression-based field evaluated over the selected data source.
    /// </summary>
    private DevExpress.DashboardWin.Bars.AddCalculatedFieldBarItem addCalculatedFieldItem;
    /// <summary>
    /// Edits a JSON data source. It is declared apart from the other connection editors but follows
    /// the same enabling rule, based on the selected source's kind.
    /// </summary>
    private DevExpress.DashboardWin.Bars.EditJsonDataSourceBarItem editJsonDataSourceItem;
    /// <summary>
    /// Manage queries of a SQL data source: add a query, edit one, rename one, filter one, or
    /// delete one.
    /// </summary>
    private DevExpress.DashboardWin.Bars.AddQueryBarItem addQueryItem;
    private DevExpress.DashboardWin.Bars.EditQueryBarItem editQueryItem;
    private DevExpress.DashboardWin.Bars.RenameQueryBarItem renameQueryItem;
    private DevExpress.DashboardWin.Bars.EditQueryFilterBarItem editQueryFilterItem;
    private DevExpress.DashboardWin.Bars.DeleteQueryBarItem deleteQueryItem;
    private DevExpress.DashboardWin.Bars.EditExtractSourceConnectionBarItem editExtractSourceConnectionItem;
    private DevExpress.DashboardWin.Bars.EditExtractSourceBarItem editExtractSourceItem;
    private DevExpress.DashboardWin.Bars.EditExtractSourceQueryBarItem editExtractSourceQueryItem;
    /// <summary>
    /// The same query operations for a federation data source, which combines data from other data
    /// sources in the dashboard.
    /// </summary>
    private DevExpress.DashboardWin.Bars.AddFederationQueryBarItem addFederationQueryItem;
    private DevExpress.DashboardWin.Bars.EditFederationQueryBarItem editFederationQueryItem;
    private DevExpress.DashboardWin.Bars.RenameFederationQueryBarItem renameFederationQueryItem;
    private DevExpress.DashboardWin.Bars.DeleteFederationQueryBarItem deleteFederationQueryItem;
    /// <summary>
    /// Query management for a MongoDB data source, kept separate because that source kind keeps its
    /// own query collection.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ManageMongoDBQueriesBarItem manageMongoDBQueriesItem;
    private DevExpress.DashboardWin.Bars.RenameMongoDBQueryBarItem renameMongoDBQueryItem;
    private DevExpress.DashboardWin.Bars.DeleteMongoDBQueryBarItem deleteMongoDBQueryItem;
    /// <summary>
    /// Edits or clears the filter applied to a whole data source. This is distinct from the
    /// per-item filters further below.
    /// </summary>
    private DevExpress.DashboardWin.Bars.EditDataSourceFilterBarItem editDataSourceFilterItem;
    private DevExpress.DashboardWin.Bars.ClearDataSourceFilterBarItem clearDataSourceFilterItem;
    /// <summary>
    /// Skin selection for the designer window. The skins item, the drop-down and the palette
    /// gallery each present the same choice in a different form.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardSkinsBarItem dashboardSkinsItem;
    private DevExpress.DashboardWin.Bars.DashboardSkinDropDownButtonItem dashboardSkinDropDownItem;
    private DevExpress.DashboardWin.Bars.DashboardSkinPaletteRibbonGalleryBarItem dashboardSkinPaletteGalleryItem;
    /// <summary>
    /// Editing or clearing an item's data filter. The visible data filter acts on aggregated values
    /// that are displayed, not on the raw rows.
    /// </summary>
    private DevExpress.DashboardWin.Bars.EditFilterBarItem editFilterItem;
    private DevExpress.DashboardWin.Bars.ClearFilterBarItem clearFilterItem;
    private DevExpress.DashboardWin.Bars.EditVisibleDataFilterBarItem editVisibleDataFilterItem;
    /// <summary>
    /// When checked, the selected item ignores master filters set by other items.
    /// </summary>
    private DevExpress.DashboardWin.Bars.IgnoreMasterFiltersBarItem ignoreMasterFiltersItem;
    /// <summary>
    /// Toggles the caption of the selected item. The edit-names item renames the item and its data
    /// items.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ShowItemCaptionBarItem showItemCaptionItem;
    private DevExpress.DashboardWin.Bars.EditItemNamesBarItem editItemNamesItem;
    /// <summary>
    /// Sets whether pivot rows and columns start expanded. The auto-expand column and row items are
    /// its two options.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PivotInitialStateBarItem pivotInitialStateItem;
    private DevExpress.DashboardWin.Bars.PivotAutoExpandColumnBarItem pivotAutoExpandColumnItem;
    private DevExpress.DashboardWin.Bars.PivotAutoExpandRowBarItem pivotAutoExpandRowItem;
    /// <summary>
    /// Pivot totals toggles. The plain totals and grand totals items each have separate column and
    /// row variants, so the two axes can be switched independently.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PivotShowTotalsBarItem pivotShowTotalsItem;
    private DevExpress.DashboardWin.Bars.PivotShowColumnTotalsBarItem pivotShowColumnTotalsItem;
    private DevExpress.DashboardWin.Bars.PivotShowRowTotalsBarItem pivotShowRowTotalsItem;
    private DevExpress.DashboardWin.Bars.PivotShowGrandTotalsBarItem pivotShowGrandTotalsItem;
    private DevExpress.DashboardWin.Bars.PivotShowColumnGrandTotalsBarItem pivotShowColumnGrandTotalsItem;
    private DevExpress.DashboardWin.Bars.PivotShowRowGrandTotalsBarItem pivotShowRowGrandTotalsItem;
    /// <summary>
    /// Pivot layout type with two options, compact and tabular. The parent item is the drop-down,
    /// and the two children act as mutually exclusive choices.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PivotLayoutTypeBarItem pivotLayoutTypeItem;
    private DevExpress.DashboardWin.Bars.PivotLayoutTypeCompactBarItem pivotLayoutTypeCompactItem;
    private DevExpress.DashboardWin.Bars.PivotLayoutTypeTabularBarItem pivotLayoutTypeTabularItem;
    /// <summary>
    /// Pivot totals positions, both choosing between two placements: top or bottom for row totals,
    /// and near or far for column totals.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PivotRowTotalsPositionBarItem pivotRowTotalsPositionItem;
    private DevExpress.DashboardWin.Bars.PivotRowTotalsPositionTopBarItem pivotRowTotalsPositionTopItem;
    private DevExpress.DashboardWin.Bars.PivotRowTotalsPositionBottomBarItem pivotRowTotalsPositionBottomItem;
    private DevExpress.DashboardWin.Bars.PivotColumnTotalsPositionBarItem pivotColumnTotalsPositionItem;
    private DevExpress.DashboardWin.Bars.PivotColumnTotalsPositionNearBarItem pivotColumnTotalsPositionNearItem;
    private DevExpress.DashboardWin.Bars.PivotColumnTotalsPositionFarBarItem pivotColumnTotalsPositionFarItem;
    /// <summary>
    /// Places pivot value fields across columns or rows, again as two mutually exclusive choices
    /// under one drop-down.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PivotValuesPositionBarItem pivotValuesPositionItem;
    private DevExpress.DashboardWin.Bars.PivotValuesPositionColumnsBarItem pivotValuesPositionColumnsItem;
    private DevExpress.DashboardWin.Bars.PivotValuesPositionRowsBarItem pivotValuesPositionRowsItem;
    /// <summary>
    /// Resets the pivot layout options above to their defaults.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PivotResetLayoutOptionsBarItem pivotResetLayoutOptionsItem;
    /// <summary>
    /// Master filtering for the selected item. The multiple-values item lets a single item select
    /// several values at once as a filter for the others.
    /// </summary>
    private DevExpress.DashboardWin.Bars.MasterFilterBarItem masterFilterItem;
    private DevExpress.DashboardWin.Bars.MultipleValuesMasterFilterBarItem multipleValuesMasterFilterItem;
    /// <summary>
    /// Enables drill-down, so clicking a value moves the item one level deeper into its dimension
    /// hierarchy.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DrillDownBarItem drillDownItem;
    /// <summary>
    /// Applies the selected item's master filter to items bound to other data sources as well as
    /// its own.
    /// </summary>
    private DevExpress.DashboardWin.Bars.CrossDataSourceFilteringBarItem crossDataSourceFilteringItem;
    /// <summary>
    /// Six grid style toggles: horizontal lines, vertical lines, banded rows, merged cells, column
    /// headers and word wrap.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GridHorizontalLinesBarItem gridHorizontalLinesItem;
    private DevExpress.DashboardWin.Bars.GridVerticalLinesBarItem gridVerticalLinesItem;
    private DevExpress.DashboardWin.Bars.GridBandedRowsBarItem gridBandedRowsItem;
    private DevExpress.DashboardWin.Bars.GridMergeCellsBarItem gridMergeCellsItem;
    private DevExpress.DashboardWin.Bars.GridColumnHeadersBarItem gridColumnHeadersItem;
    private DevExpress.DashboardWin.Bars.GridWordWrapBarItem gridWordWrapItem;
    /// <summary>
    /// Shows a filter row in the grid. The update totals item recalculates grid totals according to
    /// the rows that are currently filtered.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GridFilterRowBarItem gridFilterRowItem;
    private DevExpress.DashboardWin.Bars.GridUpdateTotalsBarItem gridUpdateTotalsItem;
    /// <summary>
    /// Three grid column width modes: fit to contents, fit to grid, and manual. They are mutually
    /// exclusive, so checking one clears the others.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GridAutoFitToContentsColumnWidthModeBarItem gridAutoFitToContentsColumnWidthModeItem;
    private DevExpress.DashboardWin.Bars.GridAutoFitToGridColumnWidthModeBarItem gridAutoFitToGridColumnWidthModeItem;
    private DevExpress.DashboardWin.Bars.ManualGridColumnWidthModeBarItem manualGridColumnWidthModeItem;
    /// <summary>
    /// Chooses which chart dimension, arguments, series or points, a master filter or drill-down
    /// targets.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ChartTargetDimensionsArgumentsBarItem chartTargetDimensionsArgumentsItem;
    private DevExpress.DashboardWin.Bars.ChartTargetDimensionsSeriesBarItem chartTargetDimensionsSeriesItem;
    private DevExpress.DashboardWin.Bars.ChartTargetDimensionsPointsBarItem chartTargetDimensionsPointsItem;
    /// <summary>
    /// Swaps the chart's axes. The X and Y settings items open the options for each axis.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ChartRotateBarItem chartRotateItem;
    private DevExpress.DashboardWin.Bars.ChartXAxisSettingsBarItem chartXAxisSettingsItem;
    private DevExpress.DashboardWin.Bars.ChartYAxisSettingsBarItem chartYAxisSettingsItem;
    /// <summary>
    /// Shows or hides the chart legend, and the gallery item picks where the legend sits.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ChartShowLegendBarItem chartShowLegendItem;
    private DevExpress.DashboardWin.Bars.GalleryChartLegendPositionItem galleryChartLegendPositionItem;
    /// <summary>
    /// Gallery for choosing the series type of the selected chart series.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GalleryChartSeriesTypeItem galleryChartSeriesTypeItem;
    /// <summary>
    /// Global colors take values from the dashboard color scheme, while local colors are assigned
    /// within the item. Edit actual colors adjusts the colors currently applied.
    /// </summary>
    private DevExpress.DashboardWin.Bars.UseGlobalColorsBarItem useGlobalColorsItem;
    private DevExpress.DashboardWin.Bars.UseLocalColorsBarItem useLocalColorsItem;
    private DevExpress.DashboardWin.Bars.EditActualColorsBarItem editActualColorsItem;
    /// <summary>
    /// Scatter chart counterparts of the chart layout items, plus options for point labels. They
    /// are separate types because scatter charts have their own layout model.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ScatterChartRotateBarItem scatterChartRotateItem;
    private DevExpress.DashboardWin.Bars.ScatterChartXAxisSettingsBarItem scatterChartXAxisSettingsItem;
    private DevExpress.DashboardWin.Bars.ScatterChartYAxisSettingsBarItem scatterChartYAxisSettingsItem;
    private DevExpress.DashboardWin.Bars.ScatterChartPointLabelOptionsBarItem scatterChartPointLabelOptionsItem;
    private DevExpress.DashboardWin.Bars.ScatterChartShowLegendBarItem scatterChartShowLegendItem;
    private DevExpress.DashboardWin.Bars.GalleryScatterChartLegendPositionItem galleryScatterChartLegendPositionItem;
    /// <summary>
    /// Target dimensions for pies, with the same three choices as for charts: arguments, series or
    /// points.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PieTargetDimensionsArgumentsBarItem pieTargetDimensionsArgumentsItem;
    private DevExpress.DashboardWin.Bars.PieTargetDimensionsSeriesBarItem pieTargetDimensionsSeriesItem;
    private DevExpress.DashboardWin.Bars.PieTargetDimensionsPointsBarItem pieTargetDimensionsPointsItem;
    /// <summary>
    /// Arranges multiple pies, gauges or cards automatically, in columns, or in rows. The count
    /// item sets how many go in each column or row.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ContentAutoArrangeBarItem contentAutoArrangeItem;
    private DevExpress.DashboardWin.Bars.ContentArrangeInColumnsBarItem contentArrangeInColumnsItem;
    private DevExpress.DashboardWin.Bars.ContentArrangeInRowsBarItem contentArrangeInRowsItem;
    private DevExpress.DashboardWin.Bars.ContentArrangementCountBarItem contentArrangementCountItem;
    /// <summary>
    /// A spin-editor repository defines only editor settings and draws nothing by itself. A bar
    /// edit item shows it by reference, which is how a numeric value such as an arrangement count
    /// gets an up-down editor in the ribbon.
    /// </summary>
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spinEditRepository;
    /// <summary>
    /// Pie data label content. The parent is the drop-down and the eight items that follow are its
    /// choices, from None through argument, value and percent combinations up to all three
    /// together.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelsBarItem pieLabelsDataLabelsItem;
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelsNoneBarItem pieLabelsDataLabelsNoneItem;
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelArgumentBarItem pieLabelsDataLabelArgumentItem;
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelsValueBarItem pieLabelsDataLabelsValueItem;
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelsArgumentAndValueBarItem pieLabelsDataLabelsArgumentAndValueItem;
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelsPercentBarItem pieLabelsDataLabelsPercentItem;
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelsValueAndPercentBarItem pieLabelsDataLabelsValueAndPercentItem;
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelsArgumentAndPercentBarItem pieLabelsDataLabelsArgumentAndPercentItem;
    private DevExpress.DashboardWin.Bars.PieLabelsDataLabelsArgumentValueAndPercentBarItem pieLabelsDataLabelsArgumentValueAndPercentItem;
    /// <summary>
    /// Places pie labels outside or inside the slices.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PieLabelPositionBarItem pieLabelPositionItem;
    private DevExpress.DashboardWin.Bars.PieLabelPositionOutsideBarItem pieLabelPositionOutsideItem;
    private DevExpress.DashboardWin.Bars.PieLabelPositionInsideBarItem pieLabelPositionInsideItem;
    /// <summary>
    /// Pie tooltip content, mirroring the eight label choices one to one, so labels and tooltips
    /// can show different content.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PieTooltipsBarItem pieTooltipsItem;
    private DevExpress.DashboardWin.Bars.PieLabelsTooltipsNoneBarItem pieLabelsTooltipsNoneItem;
    private DevExpress.DashboardWin.Bars.PieLabelsTooltipsArgumentBarItem pieLabelsTooltipsArgumentItem;
    private DevExpress.DashboardWin.Bars.PieLabelsTooltipsValueBarItem pieLabelsTooltipsValueItem;
    private DevExpress.DashboardWin.Bars.PieLabelsTooltipsArgumentAndValueBarItem pieLabelsTooltipsArgumentAndValueItem;
    private DevExpress.DashboardWin.Bars.PieLabelsTooltipsPercentBarItem pieLabelsTooltipsPercentItem;
    private DevExpress.DashboardWin.Bars.PieLabelsTooltipsValueAndPercentBarItem pieLabelsTooltipsValueAndPercentItem;
    private DevExpress.DashboardWin.Bars.PieLabelsTooltipsArgumentAndPercentBarItem pieLabelsTooltipsArgumentAndPercentItem;
    private DevExpress.DashboardWin.Bars.PieLabelsTooltipsArgumentValueAndPercentBarItem pieLabelsTooltipsArgumentValueAndPercentItem;
    /// <summary>
    /// Pie style is either a full pie or a donut. Show captions toggles the caption drawn for each
    /// pie.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PieStylePieBarItem pieStylePieItem;
    private DevExpress.DashboardWin.Bars.PieStyleDonutBarItem pieStyleDonutItem;
    private DevExpress.DashboardWin.Bars.PieShowCaptionsBarItem pieShowCaptionsItem;
    /// <summary>
    /// Seven gauge styles: full, half, left quarter, right quarter and three-quarter circular, plus
    /// linear horizontal and linear vertical. Show captions toggles each gauge's caption.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GaugeStyleFullCircularBarItem gaugeStyleFullCircularItem;
    private DevExpress.DashboardWin.Bars.GaugeStyleHalfCircularBarItem gaugeStyleHalfCircularItem;
    private DevExpress.DashboardWin.Bars.GaugeStyleLeftQuarterCircularBarItem gaugeStyleLeftQuarterCircularItem;
    private DevExpress.DashboardWin.Bars.GaugeStyleRightQuarterCircularBarItem gaugeStyleRightQuarterCircularItem;
    private DevExpress.DashboardWin.Bars.GaugeStyleThreeForthCircularBarItem gaugeStyleThreeForthCircularItem;
    private DevExpress.DashboardWin.Bars.GaugeStyleLinearHorizontalBarItem gaugeStyleLinearHorizontalItem;
    private DevExpress.DashboardWin.Bars.GaugeStyleLinearVerticalBarItem gaugeStyleLinearVerticalItem;
    private DevExpress.DashboardWin.Bars.GaugeShowCaptionsBarItem gaugeShowCaptionsItem;
    /// <summary>
    /// Range filter series type gallery. The periods item edits the predefined date-time periods
    /// that the range filter offers for quick selection.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GalleryRangeFilterSeriesTypeItem galleryRangeFilterSeriesTypeItem;
    private DevExpress.DashboardWin.Bars.RangeFilterEditDateTimePeriodsBarItem rangeFilterEditDateTimePeriodsItem;
    /// <summary>
    /// Loading reads a map shapefile from a file, and importing brings one in for the map item to
    /// keep.
    /// </summary>
    private DevExpress.DashboardWin.Bars.MapLoadBarItem mapLoadItem;
    private DevExpress.DashboardWin.Bars.MapImportBarItem mapImportItem;
    /// <summary>
    /// The default shapefile drop-down with eight built-in maps: world countries, Europe, Asia,
    /// North America, South America, Africa, USA and Canada.
    /// </summary>
    private DevExpress.DashboardWin.Bars.MapDefaultShapefileBarItem mapDefaultShapefileItem;
    private DevExpress.DashboardWin.Bars.MapWorldCountriesBarItem mapWorldCountriesItem;
    private DevExpress.DashboardWin.Bars.MapEuropeBarItem mapEuropeItem;
    private DevExpress.DashboardWin.Bars.MapAsiaBarItem mapAsiaItem;
    private DevExpress.DashboardWin.Bars.MapNorthAmericaBarItem mapNorthAmericaItem;
    private DevExpress.DashboardWin.Bars.MapSouthAmericaBarItem mapSouthAmericaItem;
    private DevExpress.DashboardWin.Bars.MapAfricaBarItem mapAfricaItem;
    private DevExpress.DashboardWin.Bars.MapUSABarItem mapUsaItem;
    private DevExpress.DashboardWin.Bars.MapCanadaBarItem mapCanadaItem;
    /// <summary>
    /// Lock navigation fixes the map's zoom and pan. Full extent resets the view to show the whole
    /// map.
    /// </summary>
    private DevExpress.DashboardWin.Bars.MapLockNavigationBarItem mapLockNavigationItem;
    private DevExpress.DashboardWin.Bars.MapFullExtentBarItem mapFullExtentItem;
    /// <summary>
    /// Picks the shapefile attribute used for choropleth shape labels. The shape title item does
    /// the same for shape titles on the other map types.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ChoroplethMapShapeLabelsAttributeBarItem choroplethMapShapeLabelsAttributeItem;
    /// <summary>
    /// Map legend visibility and position for the map items.
    /// </summary>
    private DevExpress.DashboardWin.Bars.MapShowLegendBarItem mapShowLegendItem;
    private DevExpress.DashboardWin.Bars.GalleryMapLegendPositionItem galleryMapLegendPositionItem;
    /// <summary>
    /// Toggles clustering, which merges nearby geo points into one marker so dense point sets stay
    /// readable.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GeoPointMapClusterizationBarItem geoPointMapClusterizationItem;
    private DevExpress.DashboardWin.Bars.MapShapeTitleAttributeBarItem mapShapeTitleAttributeItem;
    /// <summary>
    /// Weighted legend type for bubble and pie maps, with three options: none, linear or nested.
    /// The gallery item that follows sets the legend's position.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ChangeWeightedLegendTypeBarItem changeWeightedLegendTypeItem;
    private DevExpress.DashboardWin.Bars.WeightedLegendNoneBarItem weightedLegendNoneItem;
    private DevExpress.DashboardWin.Bars.WeightedLegendLinearBarItem weightedLegendLinearItem;
    private DevExpress.DashboardWin.Bars.WeightedLegendNestedBarItem weightedLegendNestedItem;
    private DevExpress.DashboardWin.Bars.GalleryWeightedLegendPositionItem galleryWeightedLegendPositionItem;
    /// <summary>
    /// Sizes pie map markers by value. It is the pie map's own option and is separate from the
    /// weighted legend settings.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PieMapIsWeightedBarItem pieMapIsWeightedItem;
    /// <summary>
    /// Combo box type (standard or checked) and list box type (checked or radio). Checked types
    /// allow several selections, while standard and radio types allow one.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ComboBoxStandardTypeBarItem comboBoxStandardTypeItem;
    private DevExpress.DashboardWin.Bars.ComboBoxCheckedTypeBarItem comboBoxCheckedTypeItem;
    private DevExpress.DashboardWin.Bars.ListBoxCheckedTypeBarItem listBoxCheckedTypeItem;
    private DevExpress.DashboardWin.Bars.ListBoxRadioTypeBarItem listBoxRadioTypeItem;
    /// <summary>
    /// Adds an "all values" entry to a filter element. Enable search adds a search box for long
    /// value lists.
    /// </summary>
    private DevExpress.DashboardWin.Bars.FilterElementShowAllValueBarItem filterElementShowAllValueItem;
    private DevExpress.DashboardWin.Bars.FilterElementEnableSearchBarItem filterElementEnableSearchItem;
    /// <summary>
    /// Expands the tree view filter's nodes automatically.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TreeViewAutoExpandBarItem treeViewAutoExpandItem;
    /// <summary>
    /// Date filter type. The four options (exact date, from, to, and range) decide which bounds of
    /// the date selection the filter uses.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DateFilterTypeBarItem dateFilterTypeItem;
    private DevExpress.DashboardWin.Bars.DateFilterExactTypeBarItem dateFilterExactTypeItem;
    private DevExpress.DashboardWin.Bars.DateFilterFromTypeBarItem dateFilterFromTypeItem;
    private DevExpress.DashboardWin.Bars.DateFilterToTypeBarItem dateFilterToTypeItem;
    private DevExpress.DashboardWin.Bars.DateFilterRangeTypeBarItem dateFilterRangeTypeItem;
    /// <summary>
    /// Date filter arrangement mode, with three options: auto height, horizontal or vertical.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DateFilterArrangementModeBarItem dateFilterArrangementModeItem;
    private DevExpress.DashboardWin.Bars.DateFilterAutoHeightArrangementModeBarItem dateFilterAutoHeightArrangementModeItem;
    private DevExpress.DashboardWin.Bars.DateFilterHorizontalArrangementModeBarItem dateFilterHorizontalArrangementModeItem;
    private DevExpress.DashboardWin.Bars.DateFilterVerticalArrangementModeBarItem dateFilterVerticalArrangementModeItem;
    /// <summary>
    /// Date picker placement: far, near or hidden.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DateFilterDatePickerLocationBarItem dateFilterDatePickerLocationItem;
    private DevExpress.DashboardWin.Bars.DateFilterFarDatePickerLocationBarItem dateFilterFarDatePickerLocationItem;
    private DevExpress.DashboardWin.Bars.DateFilterNearDatePickerLocationBarItem dateFilterNearDatePickerLocationItem;
    private DevExpress.DashboardWin.Bars.DateFilterHiddenDatePickerLocationBarItem dateFilterHiddenDatePickerLocationItem;
    /// <summary>
    /// Edits the predefined date-time periods offered by the date filter, in the same way as the
    /// range filter's periods item.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DateFilterEditDateTimePeriodsBarItem dateFilterEditDateTimePeriodsItem;
    /// <summary>
    /// Four image size modes: clip, stretch, squeeze and zoom. They control how the picture fits
    /// the item's bounds.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ImageSizeModeClipBarItem imageSizeModeClipItem;
    private DevExpress.DashboardWin.Bars.ImageSizeModeStretchBarItem imageSizeModeStretchItem;
    private DevExpress.DashboardWin.Bars.ImageSizeModeSqueezeBarItem imageSizeModeSqueezeItem;
    private DevExpress.DashboardWin.Bars.ImageSizeModeZoomBarItem imageSizeModeZoomItem;
    /// <summary>
    /// Nine image alignments forming a three-by-three grid of top, center and bottom by left,
    /// center and right. They matter only when the size mode leaves space around the picture.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ImageAlignmentTopLeftBarItem imageAlignmentTopLeftItem;
    private DevExpress.DashboardWin.Bars.ImageAlignmentCenterLeftBarItem imageAlignmentCenterLeftItem;
    private DevExpress.DashboardWin.Bars.ImageAlignmentBottomLeftBarItem imageAlignmentBottomLeftItem;
    private DevExpress.DashboardWin.Bars.ImageAlignmentTopCenterBarItem imageAlignmentTopCenterItem;
    private DevExpress.DashboardWin.Bars.ImageAlignmentCenterCenterBarItem imageAlignmentCenterCenterItem;
    private DevExpress.DashboardWin.Bars.ImageAlignmentBottomCenterBarItem imageAlignmentBottomCenterItem;
    private DevExpress.DashboardWin.Bars.ImageAlignmentTopRightBarItem imageAlignmentTopRightItem;
    private DevExpress.DashboardWin.Bars.ImageAlignmentCenterRightBarItem imageAlignmentCenterRightItem;
    private DevExpress.DashboardWin.Bars.ImageAlignmentBottomRightBarItem imageAlignmentBottomRightItem;
    /// <summary>
    /// Edits the selected text box's content, and inserts a data field reference into that content.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TextBoxEditTextBarItem textBoxEditTextItem;
    private DevExpress.DashboardWin.Bars.TextBoxInsertFieldBarItem textBoxInsertFieldItem;
    /// <summary>
    /// Three treemap layout algorithms: slice and dice, squarified and striped.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TreemapSliceAndDiceLayoutAlgorithmBarItem treemapSliceAndDiceLayoutAlgorithmItem;
    private DevExpress.DashboardWin.Bars.TreemapSquarifiedLayoutAlgorithmBarItem treemapSquarifiedLayoutAlgorithmItem;
    private DevExpress.DashboardWin.Bars.TreemapStripedLayoutAlgorithmBarItem treemapStripedLayoutAlgorithmItem;
    /// <summary>
    /// Treemap layout direction, with four corner-to-corner directions chosen under one drop-down.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TreemapLayoutDirectionBarItem treemapLayoutDirectionItem;
    private DevExpress.DashboardWin.Bars.TreemapBottomLeftToTopRightLayoutDirectionBarItem treemapBottomLeftToTopRightLayoutDirectionItem;
    private DevExpress.DashboardWin.Bars.TreemapBottomRightToTopLeftLayoutDirectionBarItem treemapBottomRightToTopLeftLayoutDirectionItem;
    private DevExpress.DashboardWin.Bars.TreemapTopLeftToBottomRightLayoutDirectionBarItem treemapTopLeftToBottomRightLayoutDirectionItem;
    private DevExpress.DashboardWin.Bars.TreemapTopRightToBottomLeftLayoutDirectionBarItem treemapTopRightToBottomLeftLayoutDirectionItem;
    /// <summary>
    /// Treemap tile label content, with four choices: none, argument, value, or argument and value.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TreemapTileLabelsBarItem treemapTileLabelsItem;
    private DevExpress.DashboardWin.Bars.TreemapTileLabelsNoneBarItem treemapTileLabelsNoneItem;
    private DevExpress.DashboardWin.Bars.TreemapTileLabelsArgumentBarItem treemapTileLabelsArgumentItem;
    private DevExpress.DashboardWin.Bars.TreemapTileLabelsValueBarItem treemapTileLabelsValueItem;
    private DevExpress.DashboardWin.Bars.TreemapTileLabelsArgumentAndValueBarItem treemapTileLabelsArgumentAndValueItem;
    /// <summary>
    /// Treemap tile tooltip content, with the same four choices as tile labels.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TreemapTileTooltipsBarItem treemapTileTooltipsItem;
    private DevExpress.DashboardWin.Bars.TreemapTileTooltipsNoneBarItem treemapTileTooltipsNoneItem;
    private DevExpress.DashboardWin.Bars.TreemapTileTooltipsArgumentBarItem treemapTileTooltipsArgumentItem;
    private DevExpress.DashboardWin.Bars.TreemapTileTooltipsValueBarItem treemapTileTooltipsValueItem;
    private DevExpress.DashboardWin.Bars.TreemapTileTooltipsArgumentAndValueBarItem treemapTileTooltipsArgumentAndValueItem;
    /// <summary>
    /// Treemap group label and tooltip content, each with the same four choices, so group headers
    /// can be set apart from tiles.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TreemapGroupLabelsBarItem treemapGroupLabelsItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupLabelsNoneBarItem treemapGroupLabelsNoneItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupLabelsArgumentBarItem treemapGroupLabelsArgumentItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupLabelsValueBarItem treemapGroupLabelsValueItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupLabelsArgumentAndValueBarItem treemapGroupLabelsArgumentAndValueItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupTooltipsBarItem treemapGroupTooltipsItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupTooltipsNoneBarItem treemapGroupTooltipsNoneItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupTooltipsArgumentBarItem treemapGroupTooltipsArgumentItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupTooltipsValueBarItem treemapGroupTooltipsValueItem;
    private DevExpress.DashboardWin.Bars.TreemapGroupTooltipsArgumentAndValueBarItem treemapGroupTooltipsArgumentAndValueItem;
    /// <summary>
    /// Load and import for a static image item, matching the map shapefile pair above.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ImageLoadBarItem imageLoadItem;
    private DevExpress.DashboardWin.Bars.ImageImportBarItem imageImportItem;
    /// <summary>
    /// Master filter settings for a group container: making the group a filter source and having it
    /// ignore outside filters. Show caption and edit names apply to the group itself.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GroupMasterFilterBarItem groupMasterFilterItem;
    private DevExpress.DashboardWin.Bars.GroupIgnoreMasterFilterBarItem groupIgnoreMasterFilterItem;
    private DevExpress.DashboardWin.Bars.ShowGroupCaptionBarItem showGroupCaptionItem;
    private DevExpress.DashboardWin.Bars.EditGroupNamesBarItem editGroupNamesItem;
    /// <summary>
    /// The same four settings for a tab page.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TabPageMasterFilterBarItem tabPageMasterFilterItem;
    private DevExpress.DashboardWin.Bars.TabPageIgnoreMasterFilterBarItem tabPageIgnoreMasterFilterItem;
    private DevExpress.DashboardWin.Bars.ShowTabPageCaptionBarItem showTabPageCaptionItem;
    private DevExpress.DashboardWin.Bars.EditTabPageNamesBarItem editTabPageNamesItem;
    /// <summary>
    /// Shows a dashboard item as a tab page directly, without wrapping it in a group.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DisplayItemAsTabPageBarItem displayItemAsTabPageItem;
    /// <summary>
    /// Reorders the tabs of a tab container.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ReorderTabsBarItem reorderTabsItem;
    /// <summary>
    /// Rich-text items start here and continue through the floating object items. They act on the
    /// rich edit control used to edit text box content, and are bound to it by the text box editor
    /// controller, not by the dashboard one.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.UndoItem richEditUndoItem;
    private DevExpress.XtraRichEdit.UI.RedoItem richEditRedoItem;
    private DevExpress.XtraRichEdit.UI.FileOpenItem richEditFileOpenItem;
    private DevExpress.XtraRichEdit.UI.PasteItem richEditPasteItem;
    private DevExpress.XtraRichEdit.UI.CutItem richEditCutItem;
    private DevExpress.XtraRichEdit.UI.CopyItem richEditCopyItem;
    private DevExpress.XtraRichEdit.UI.PasteSpecialItem richEditPasteSpecialItem;
    /// <summary>
    /// A button group places several small items in one compact row of a ribbon group. Here it
    /// holds the font name and size editors.
    /// </summary>
    private DevExpress.XtraBars.BarButtonGroup fontNameGroup;
    private DevExpress.XtraRichEdit.UI.ChangeFontNameItem changeFontNameItem;
    /// <summary>
    /// Editor repositories give the font name and size bar edit items a font picker and a size
    /// picker. Each one is a definition that the edit item references.
    /// </summary>
    private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit fontEditRepository;
    private DevExpress.XtraRichEdit.UI.ChangeFontSizeItem changeFontSizeItem;
    private DevExpress.XtraRichEdit.Design.RepositoryItemRichEditFontSizeEdit richEditFontSizeEditRepository;
    /// <summary>
    /// Grow and shrink the font size of the selection in steps.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.FontSizeIncreaseItem fontSizeIncreaseItem;
    private DevExpress.XtraRichEdit.UI.FontSizeDecreaseItem fontSizeDecreaseItem;
    private DevExpress.XtraBars.BarButtonGroup fontStyleGroup;
    /// <summary>
    /// Eight character-format toggles: bold, italic, underline, double underline, strikeout, double
    /// strikeout, superscript and subscript. Each one shows checked when the selection already
    /// carries that format.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleFontBoldItem toggleFontBoldItem;
    private DevExpress.XtraRichEdit.UI.ToggleFontItalicItem toggleFontItalicItem;
    private DevExpress.XtraRichEdit.UI.ToggleFontUnderlineItem toggleFontUnderlineItem;
    private DevExpress.XtraRichEdit.UI.ToggleFontDoubleUnderlineItem toggleFontDoubleUnderlineItem;
    private DevExpress.XtraRichEdit.UI.ToggleFontStrikeoutItem toggleFontStrikeoutItem;
    private DevExpress.XtraRichEdit.UI.ToggleFontDoubleStrikeoutItem toggleFontDoubleStrikeoutItem;
    private DevExpress.XtraRichEdit.UI.ToggleFontSuperscriptItem toggleFontSuperscriptItem;
    private DevExpress.XtraRichEdit.UI.ToggleFontSubscriptItem toggleFontSubscriptItem;
    private DevExpress.XtraBars.BarButtonGroup fontColorGroup;
    /// <summary>
    /// Font color and highlight color pickers, grouped together in the font color button group.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangeFontColorItem changeFontColorItem;
    private DevExpress.XtraRichEdit.UI.ChangeFontHighlightColorItem changeFontHighlightColorItem;
    /// <summary>
    /// A drop-down of case changes: upper case, lower case, capitalize each word, and toggle case.
    /// Clear formatting removes character formatting from the selection.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangeTextCaseItem changeTextCaseItem;
    private DevExpress.XtraRichEdit.UI.MakeTextUpperCaseItem makeTextUpperCaseItem;
    private DevExpress.XtraRichEdit.UI.MakeTextLowerCaseItem makeTextLowerCaseItem;
    private DevExpress.XtraRichEdit.UI.CapitalizeEachWordCaseItem capitalizeEachWordCaseItem;
    private DevExpress.XtraRichEdit.UI.ToggleTextCaseItem toggleTextCaseItem;
    private DevExpress.XtraRichEdit.UI.ClearFormattingItem clearFormattingItem;
    private DevExpress.XtraBars.BarButtonGroup listGroup;
    /// <summary>
    /// Bulleted, numbered and multilevel list toggles. The Rtl variants that follow are
    /// right-to-left counterparts shown for right-to-left paragraphs.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleBulletedListItem toggleBulletedListItem;
    private DevExpress.XtraRichEdit.UI.ToggleNumberingListItem toggleNumberingListItem;
    private DevExpress.XtraRichEdit.UI.ToggleMultiLevelListItem toggleMultiLevelListItem;
    private DevExpress.XtraRichEdit.UI.RtlToggleBulletedListItem rtlToggleBulletedListItem;
    private DevExpress.XtraRichEdit.UI.RtlToggleNumberingListItem rtlToggleNumberingListItem;
    private DevExpress.XtraRichEdit.UI.RtlToggleMultiLevelListItem rtlToggleMultiLevelListItem;
    private DevExpress.XtraBars.BarButtonGroup indentGroup;
    /// <summary>
    /// Indent decrease and increase, followed by right-to-left variants and toggles that set
    /// paragraph direction to left-to-right or right-to-left.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.DecreaseIndentItem decreaseIndentItem;
    private DevExpress.XtraRichEdit.UI.IncreaseIndentItem increaseIndentItem;
    private DevExpress.XtraRichEdit.UI.RtlDecreaseIndentItem rtlDecreaseIndentItem;
    private DevExpress.XtraRichEdit.UI.RtlIncreaseIndentItem rtlIncreaseIndentItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphLeftToRightItem toggleParagraphLeftToRightItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphRightToLeftItem toggleParagraphRightToLeftItem;
    /// <summary>
    /// Shows whitespace and paragraph marks in the editor. It affects display only, not the text
    /// content.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleShowWhitespaceItem toggleShowWhitespaceItem;
    private DevExpress.XtraBars.BarButtonGroup alignmentGroup;
    /// <summary>
    /// Paragraph alignment: left, center, right and justify.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentLeftItem toggleParagraphAlignmentLeftItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentCenterItem toggleParagraphAlignmentCenterItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentRightItem toggleParagraphAlignmentRightItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentJustifyItem toggleParagraphAlignmentJustifyItem;
    /// <summary>
    /// A drop-down of justification variants for specific scripts, including Arabic justification
    /// at low, medium and high levels, distribute and Thai distribute.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentArabicJustifyGroupItem toggleParagraphAlignmentArabicJustifyGroupItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentArabicJustifyItem toggleParagraphAlignmentArabicJustifyItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentJustifyLowItem toggleParagraphAlignmentJustifyLowItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentJustifyMediumItem toggleParagraphAlignmentJustifyMediumItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentJustifyHighItem toggleParagraphAlignmentJustifyHighItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentDistributeItem toggleParagraphAlignmentDistributeItem;
    private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentThaiDistributeItem toggleParagraphAlignmentThaiDistributeItem;
    private DevExpress.XtraBars.BarButtonGroup spacingGroup;
    /// <summary>
    /// Line spacing drop-down with single, one-and-a-half and double spacing. The form item opens
    /// full spacing settings.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangeParagraphLineSpacingItem changeParagraphLineSpacingItem;
    private DevExpress.XtraRichEdit.UI.SetSingleParagraphSpacingItem setSingleParagraphSpacingItem;
    private DevExpress.XtraRichEdit.UI.SetSesquialteralParagraphSpacingItem setSesquialteralParagraphSpacingItem;
    private DevExpress.XtraRichEdit.UI.SetDoubleParagraphSpacingItem setDoubleParagraphSpacingItem;
    private DevExpress.XtraRichEdit.UI.ShowLineSpacingFormItem showLineSpacingFormItem;
    /// <summary>
    /// Add or remove space before and after a paragraph. The paragraph back color item shades the
    /// paragraph background.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.AddSpacingBeforeParagraphItem addSpacingBeforeParagraphItem;
    private DevExpress.XtraRichEdit.UI.RemoveSpacingBeforeParagraphItem removeSpacingBeforeParagraphItem;
    private DevExpress.XtraRichEdit.UI.AddSpacingAfterParagraphItem addSpacingAfterParagraphItem;
    private DevExpress.XtraRichEdit.UI.RemoveSpacingAfterParagraphItem removeSpacingAfterParagraphItem;
    private DevExpress.XtraRichEdit.UI.ChangeParagraphBackColorItem changeParagraphBackColorItem;
    /// <summary>
    /// Gallery of paragraph and character styles for the text box content.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.GalleryChangeStyleItem galleryChangeStyleItem;
    /// <summary>
    /// Find and replace in the text box content.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.FindItem findItem;
    private DevExpress.XtraRichEdit.UI.ReplaceItem replaceItem;
    /// <summary>
    /// Insert a table, floating picture, bookmark, hyperlink or symbol into the text box content.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.InsertTableItem insertTableItem;
    private DevExpress.XtraRichEdit.UI.InsertFloatingPictureItem insertFloatingPictureItem;
    private DevExpress.XtraRichEdit.UI.InsertBookmarkItem insertBookmarkItem;
    private DevExpress.XtraRichEdit.UI.InsertHyperlinkItem insertHyperlinkItem;
    private DevExpress.XtraRichEdit.UI.InsertSymbolItem insertSymbolItem;
    /// <summary>
    /// Page color and watermark items.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangePageColorItem changePageColorItem;
    private DevExpress.XtraRichEdit.UI.WatermarkItem watermarkItem;
    private DevExpress.XtraRichEdit.UI.DeleteWatermarkItem deleteWatermarkItem;
    /// <summary>
    /// Table style options that switch the special formatting for the first and last row, banded
    /// rows, first and last column, and banded columns.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleFirstRowItem toggleFirstRowItem;
    private DevExpress.XtraRichEdit.UI.ToggleLastRowItem toggleLastRowItem;
    private DevExpress.XtraRichEdit.UI.ToggleBandedRowsItem toggleBandedRowsItem;
    private DevExpress.XtraRichEdit.UI.ToggleFirstColumnItem toggleFirstColumnItem;
    private DevExpress.XtraRichEdit.UI.ToggleLastColumnItem toggleLastColumnItem;
    private DevExpress.XtraRichEdit.UI.ToggleBandedColumnsItem toggleBandedColumnsItem;
    /// <summary>
    /// Gallery of table styles that uses the style options above.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.GalleryChangeTableStyleItem galleryChangeTableStyleItem;
    /// <summary>
    /// Border line style and weight editors, each paired with its repository. The color item
    /// completes the border pen settings used when borders are drawn.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangeTableBorderLineStyleItem changeTableBorderLineStyleItem;
    private DevExpress.XtraRichEdit.Forms.Design.RepositoryItemBorderLineStyle borderLineStyleRepository;
    private DevExpress.XtraRichEdit.UI.ChangeTableBorderLineWeightItem changeTableBorderLineWeightItem;
    private DevExpress.XtraRichEdit.Forms.Design.RepositoryItemBorderLineWeight borderLineWeightRepository;
    private DevExpress.XtraRichEdit.UI.ChangeTableBorderColorItem changeTableBorderColorItem;
    /// <summary>
    /// Drop-down of cell border toggles for bottom, top, left, right, all, outside, inside, inside
    /// horizontal and inside vertical. The reset item removes all borders.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangeTableBordersItem changeTableBordersItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomBorderItem toggleTableCellsBottomBorderItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsTopBorderItem toggleTableCellsTopBorderItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsLeftBorderItem toggleTableCellsLeftBorderItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsRightBorderItem toggleTableCellsRightBorderItem;
    private DevExpress.XtraRichEdit.UI.ResetTableCellsAllBordersItem resetTableCellsAllBordersItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsAllBordersItem toggleTableCellsAllBordersItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsOutsideBorderItem toggleTableCellsOutsideBorderItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideBorderItem toggleTableCellsInsideBorderItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideHorizontalBorderItem toggleTableCellsInsideHorizontalBorderItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideVerticalBorderItem toggleTableCellsInsideVerticalBorderItem;
    /// <summary>
    /// Shows table gridlines, a display aid that is not part of the document's borders.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleShowTableGridLinesItem toggleShowTableGridLinesItem;
    private DevExpress.XtraRichEdit.UI.ChangeTableCellsShadingItem changeTableCellsShadingItem;
    /// <summary>
    /// Drop-down for selecting the current cell, column, row or whole table.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.SelectTableElementsItem selectTableElementsItem;
    private DevExpress.XtraRichEdit.UI.SelectTableCellItem selectTableCellItem;
    private DevExpress.XtraRichEdit.UI.SelectTableColumnItem selectTableColumnItem;
    private DevExpress.XtraRichEdit.UI.SelectTableRowItem selectTableRowItem;
    private DevExpress.XtraRichEdit.UI.SelectTableItem selectTableItem;
    /// <summary>
    /// Opens the table properties form.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ShowTablePropertiesFormItem showTablePropertiesFormItem;
    /// <summary>
    /// Drop-down for deleting cells (through a form), columns, rows or the whole table.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.DeleteTableElementsItem deleteTableElementsItem;
    private DevExpress.XtraRichEdit.UI.ShowDeleteTableCellsFormItem showDeleteTableCellsFormItem;
    private DevExpress.XtraRichEdit.UI.DeleteTableColumnsItem deleteTableColumnsItem;
    private DevExpress.XtraRichEdit.UI.DeleteTableRowsItem deleteTableRowsItem;
    private DevExpress.XtraRichEdit.UI.DeleteTableItem deleteTableItem;
    /// <summary>
    /// Insert a row above or below the current one, or a column to the left or right of it.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.InsertTableRowAboveItem insertTableRowAboveItem;
    private DevExpress.XtraRichEdit.UI.InsertTableRowBelowItem insertTableRowBelowItem;
    private DevExpress.XtraRichEdit.UI.InsertTableColumnToLeftItem insertTableColumnToLeftItem;
    private DevExpress.XtraRichEdit.UI.InsertTableColumnToRightItem insertTableColumnToRightItem;
    /// <summary>
    /// Merge the selected cells, split cells through a form, or split the table at the current row.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.MergeTableCellsItem mergeTableCellsItem;
    private DevExpress.XtraRichEdit.UI.ShowSplitTableCellsForm showSplitTableCellsForm;
    private DevExpress.XtraRichEdit.UI.SplitTableItem splitTableItem;
    /// <summary>
    /// Drop-down of three table sizing modes: autofit to contents, autofit to window, and fixed
    /// column width.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleTableAutoFitItem toggleTableAutoFitItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableAutoFitContentsItem toggleTableAutoFitContentsItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableAutoFitWindowItem toggleTableAutoFitWindowItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableFixedColumnWidthItem toggleTableFixedColumnWidthItem;
    /// <summary>
    /// Nine cell content alignments in a three-by-three grid, matching the image alignment layout.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsTopLeftAlignmentItem toggleTableCellsTopLeftAlignmentItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleLeftAlignmentItem toggleTableCellsMiddleLeftAlignmentItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomLeftAlignmentItem toggleTableCellsBottomLeftAlignmentItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsTopCenterAlignmentItem toggleTableCellsTopCenterAlignmentItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleCenterAlignmentItem toggleTableCellsMiddleCenterAlignmentItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomCenterAlignmentItem toggleTableCellsBottomCenterAlignmentItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsTopRightAlignmentItem toggleTableCellsTopRightAlignmentItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleRightAlignmentItem toggleTableCellsMiddleRightAlignmentItem;
    private DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomRightAlignmentItem toggleTableCellsBottomRightAlignmentItem;
    /// <summary>
    /// Opens the table options form.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ShowTableOptionsFormItem showTableOptionsFormItem;
    /// <summary>
    /// Fill color, outline color and outline weight for a floating object. The outline weight
    /// editor uses the repository that follows it.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangeFloatingObjectFillColorItem changeFloatingObjectFillColorItem;
    private DevExpress.XtraRichEdit.UI.ChangeFloatingObjectOutlineColorItem changeFloatingObjectOutlineColorItem;
    private DevExpress.XtraRichEdit.UI.ChangeFloatingObjectOutlineWeightItem changeFloatingObjectOutlineWeightItem;
    private DevExpress.XtraRichEdit.Forms.Design.RepositoryItemFloatingObjectOutlineWeight floatingObjectOutlineWeightRepository;
    /// <summary>
    /// Drop-down of seven text wrap types for a floating object: inline, square, tight, through,
    /// top and bottom, behind text, and in front of text.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangeFloatingObjectTextWrapTypeItem changeFloatingObjectTextWrapTypeItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectInlineTextWrapTypeItem setFloatingObjectInlineTextWrapTypeItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectSquareTextWrapTypeItem setFloatingObjectSquareTextWrapTypeItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectTightTextWrapTypeItem setFloatingObjectTightTextWrapTypeItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectThroughTextWrapTypeItem setFloatingObjectThroughTextWrapTypeItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectTopAndBottomTextWrapTypeItem setFloatingObjectTopAndBottomTextWrapTypeItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectBehindTextWrapTypeItem setFloatingObjectBehindTextWrapTypeItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectInFrontOfTextWrapTypeItem setFloatingObjectInFrontOfTextWrapTypeItem;
    /// <summary>
    /// Drop-down of nine alignments for a floating object on the page, in the same three-by-three
    /// layout.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.ChangeFloatingObjectAlignmentItem changeFloatingObjectAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectTopLeftAlignmentItem setFloatingObjectTopLeftAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectTopCenterAlignmentItem setFloatingObjectTopCenterAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectTopRightAlignmentItem setFloatingObjectTopRightAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectMiddleLeftAlignmentItem setFloatingObjectMiddleLeftAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectMiddleCenterAlignmentItem setFloatingObjectMiddleCenterAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectMiddleRightAlignmentItem setFloatingObjectMiddleRightAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectBottomLeftAlignmentItem setFloatingObjectBottomLeftAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectBottomCenterAlignmentItem setFloatingObjectBottomCenterAlignmentItem;
    private DevExpress.XtraRichEdit.UI.SetFloatingObjectBottomRightAlignmentItem setFloatingObjectBottomRightAlignmentItem;
    /// <summary>
    /// Z-order drop-downs for floating objects. Bring forward, bring to front and in front of text
    /// are in one group, with their send-backward counterparts in the other.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.FloatingObjectBringForwardSubItem floatingObjectBringForwardSubItem;
    private DevExpress.XtraRichEdit.UI.FloatingObjectBringForwardItem floatingObjectBringForwardItem;
    private DevExpress.XtraRichEdit.UI.FloatingObjectBringToFrontItem floatingObjectBringToFrontItem;
    private DevExpress.XtraRichEdit.UI.FloatingObjectBringInFrontOfTextItem floatingObjectBringInFrontOfTextItem;
    private DevExpress.XtraRichEdit.UI.FloatingObjectSendBackwardSubItem floatingObjectSendBackwardSubItem;
    private DevExpress.XtraRichEdit.UI.FloatingObjectSendBackwardItem floatingObjectSendBackwardItem;
    private DevExpress.XtraRichEdit.UI.FloatingObjectSendToBackItem floatingObjectSendToBackItem;
    private DevExpress.XtraRichEdit.UI.FloatingObjectSendBehindTextItem floatingObjectSendBehindTextItem;
    /// <summary>
    /// Contextual ribbon categories begin here, one for each dashboard item kind. The ribbon shows
    /// a category when an item of that kind is selected in the designer and hides it otherwise.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PivotToolsRibbonPageCategory pivotToolsCategory;
    /// <summary>
    /// A data page and a design page of shared library types are declared per category. A ribbon
    /// page belongs to one category, so each category needs its own instances.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DataRibbonPage pivotDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup pivotFilteringGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup pivotInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage pivotItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup pivotCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.PivotInitialStateRibbonPageGroup pivotInitialStateGroup;
    private DevExpress.DashboardWin.Bars.PivotLayoutRibbonPageGroup pivotLayoutGroup;
    /// <summary>
    /// Grid category. Next to the common groups, it has groups for grid style, layout, filter row
    /// and column width mode.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GridToolsRibbonPageCategory gridToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage gridDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup gridFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup gridMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup gridInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage gridItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup gridCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.GridStyleRibbonPageGroup gridStyleGroup;
    private DevExpress.DashboardWin.Bars.GridLayoutRibbonPageGroup gridLayoutGroup;
    private DevExpress.DashboardWin.Bars.GridFilterRibbonPageGroup gridFilterGroup;
    private DevExpress.DashboardWin.Bars.GridColumnWidthModeRibbonPageGroup gridColumnWidthModeGroup;
    /// <summary>
    /// Chart category, which adds target dimensions, layout, legend position, series style and
    /// coloring groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ChartToolsRibbonPageCategory chartToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage chartDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup chartFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup chartMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup chartInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.TargetDimensionsRibbonPageGroup chartTargetDimensionsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage chartItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup chartCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.ChartLayoutPageGroup chartLayoutGroup;
    private DevExpress.DashboardWin.Bars.ChartLegendPositionPageGroup chartLegendPositionGroup;
    private DevExpress.DashboardWin.Bars.ChartStylePageGroup chartStyleGroup;
    private DevExpress.DashboardWin.Bars.ColoringOptionsRibbonPageGroup chartColoringOptionsGroup;
    /// <summary>
    /// Scatter chart category, with its own layout, point label and legend groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ScatterChartToolsRibbonPageCategory scatterChartToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage scatterChartDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup scatterFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup scatterMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup scatterInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage scatterItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup scatterCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.ScatterChartLayoutPageGroup scatterChartLayoutGroup;
    private DevExpress.DashboardWin.Bars.ScatterChartPointLabelPageGroup scatterChartPointLabelGroup;
    private DevExpress.DashboardWin.Bars.ScatterChartLegendPositionPageGroup scatterChartLegendPositionGroup;
    private DevExpress.DashboardWin.Bars.ColoringOptionsRibbonPageGroup scatterColoringOptionsGroup;
    /// <summary>
    /// Pies category. The content arrangement group here hosts the arrangement items also used by
    /// the gauges and cards categories.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PiesToolsRibbonPageCategory piesToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage piesDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup piesFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup piesMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup piesInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.TargetDimensionsRibbonPageGroup piesTargetDimensionsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage piesItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup piesCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.ContentArrangementRibbonPageGroup contentArrangementGroup;
    private DevExpress.DashboardWin.Bars.PieLabelsRibbonPageGroup pieLabelsGroup;
    private DevExpress.DashboardWin.Bars.PieStyleRibbonPageGroup pieStyleGroup;
    private DevExpress.DashboardWin.Bars.ColoringOptionsRibbonPageGroup piesColoringOptionsGroup;
    /// <summary>
    /// Gauges category, with the gauge style and label groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GaugesToolsRibbonPageCategory gaugesToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage gaugesDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup gaugesFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup gaugesMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup gaugesInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage gaugesItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup gaugesCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.ContentArrangementRibbonPageGroup gaugesContentArrangementGroup;
    private DevExpress.DashboardWin.Bars.GaugeStyleRibbonPageGroup gaugeStyleGroup;
    private DevExpress.DashboardWin.Bars.GaugesLabelsRibbonPageGroup gaugesLabelsGroup;
    /// <summary>
    /// Cards category, with data groups and content arrangement.
    /// </summary>
    private DevExpress.DashboardWin.Bars.CardsToolsRibbonPageCategory cardsToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage cardsDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup cardsFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup cardsMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup cardsInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage cardsItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup cardsCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.ContentArrangementRibbonPageGroup cardsContentArrangementGroup;
    /// <summary>
    /// Range filter category, with series type, interactivity and coloring groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.RangeFilterToolsRibbonPageCategory rangeFilterToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage rangeFilterDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup rangeFilterFilteringGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup rangeFilterInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage rangeFilterItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup rangeFilterCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.RangeFilterSeriesTypeRibbonPageGroup rangeFilterSeriesTypeGroup;
    private DevExpress.DashboardWin.Bars.RangeFilterInteractivityRibbonPageGroup rangeFilterInteractivityGroup;
    private DevExpress.DashboardWin.Bars.ColoringOptionsRibbonPageGroup rangeFilterColoringOptionsGroup;
    /// <summary>
    /// Choropleth map category, with shapefile, navigation, shape label attribute and legend
    /// position groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ChoroplethMapToolsRibbonPageCategory choroplethMapToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage choroplethMapDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup choroplethFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup choroplethMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup choroplethInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage choroplethItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup choroplethCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.MapShapefileRibbonPageGroup choroplethShapefileGroup;
    private DevExpress.DashboardWin.Bars.MapNavigationPageGroup choroplethNavigationGroup;
    private DevExpress.DashboardWin.Bars.MapShapeLabelsAttributePageGroup choroplethShapeLabelsAttributeGroup;
    private DevExpress.DashboardWin.Bars.MapLegendPositionPageGroup choroplethLegendPositionGroup;
    /// <summary>
    /// Geo point map category, adding the clusterization group.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GeoPointMapToolsRibbonPageCategory geoPointMapToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage geoPointMapDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup geoPointFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup geoPointMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup geoPointInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.GeoPointMapClusterizationRibbonPageGroup geoPointClusterizationGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage geoPointItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup geoPointCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.MapShapefileRibbonPageGroup geoPointShapefileGroup;
    private DevExpress.DashboardWin.Bars.MapNavigationPageGroup geoPointNavigationGroup;
    private DevExpress.DashboardWin.Bars.MapShapeLabelsAttributePageGroup geoPointShapeLabelsAttributeGroup;
    /// <summary>
    /// Bubble map category, adding the weighted legend group to the geo point set.
    /// </summary>
    private DevExpress.DashboardWin.Bars.BubbleMapToolsRibbonPageCategory bubbleMapToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage bubbleMapDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup bubbleFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup bubbleMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup bubbleInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.GeoPointMapClusterizationRibbonPageGroup bubbleClusterizationGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage bubbleItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup bubbleCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.MapShapefileRibbonPageGroup bubbleShapefileGroup;
    private DevExpress.DashboardWin.Bars.MapNavigationPageGroup bubbleNavigationGroup;
    private DevExpress.DashboardWin.Bars.MapShapeLabelsAttributePageGroup bubbleShapeLabelsAttributeGroup;
    private DevExpress.DashboardWin.Bars.MapLegendPositionPageGroup bubbleLegendPositionGroup;
    private DevExpress.DashboardWin.Bars.WeightedLegendPageGroup bubbleWeightedLegendGroup;
    /// <summary>
    /// Pie map category, with weighted legend, pie map options and coloring groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.PieMapToolsRibbonPageCategory pieMapToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage pieMapDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup pieMapFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup pieMapMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup pieMapInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.GeoPointMapClusterizationRibbonPageGroup pieMapClusterizationGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage pieMapItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup pieMapCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.MapShapefileRibbonPageGroup pieMapShapefileGroup;
    private DevExpress.DashboardWin.Bars.MapNavigationPageGroup pieMapNavigationGroup;
    private DevExpress.DashboardWin.Bars.MapShapeLabelsAttributePageGroup pieMapShapeLabelsAttributeGroup;
    private DevExpress.DashboardWin.Bars.MapLegendPositionPageGroup pieMapLegendPositionGroup;
    private DevExpress.DashboardWin.Bars.WeightedLegendPageGroup pieMapWeightedLegendGroup;
    private DevExpress.DashboardWin.Bars.PieMapOptionsPageGroup pieMapOptionsGroup;
    private DevExpress.DashboardWin.Bars.ColoringOptionsRibbonPageGroup pieMapColoringOptionsGroup;
    /// <summary>
    /// Filter element category for combo box, list box and tree view, with type, item option and
    /// tree view groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.FilterElementToolsRibbonPageCategory filterElementToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage filterElementDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup filterElementFilteringGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup filterElementInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage filterElementItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup filterElementCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.FilterElementTypeRibbonPageGroup filterElementTypeGroup;
    private DevExpress.DashboardWin.Bars.FilterElementItemOptionsRibbonPageGroup filterElementItemOptionsGroup;
    private DevExpress.DashboardWin.Bars.TreeViewOptionsRibbonPageGroup treeViewOptionsGroup;
    private DevExpress.DashboardWin.Bars.TreeViewLayoutRibbonPageGroup treeViewLayoutGroup;
    /// <summary>
    /// Date filter category. The order of its fields has no bearing on where its pages or groups
    /// appear in the ribbon.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DateFilterToolsRibbonPageCategory dateFilterToolsCategory;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage dateFilterItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup dateFilterCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.DateFilterLayoutRibbonPageGroup dateFilterLayoutGroup;
    private DevExpress.DashboardWin.Bars.DateFilterInteractivityRibbonPageGroup dateFilterInteractivityGroup;
    private DevExpress.DashboardWin.Bars.DataRibbonPage dateFilterDataPage;
    /// <summary>
    /// Declared ahead of its category's other fields. Field order does not set where a group
    /// appears.
    /// </summary>
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup boundImageInteractivitySettingsGroup;
    /// <summary>
    /// Bound image category, with image size mode and alignment groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.BoundImageToolsRibbonPageCategory boundImageToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage boundImageDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup boundImageFilteringGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup boundImageInteractivityGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage boundImageItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup boundImageCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.ImageSizeModeRibbonPageGroup imageSizeModeGroup;
    private DevExpress.DashboardWin.Bars.ImageAlignmentRibbonPageGroup imageAlignmentGroup;
    /// <summary>
    /// Text box category, with the editing group that holds the edit text and insert field items.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TextBoxToolsRibbonPageCategory textBoxToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage textBoxDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup textBoxFilteringGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup textBoxInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage textBoxItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup textBoxCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.TextBoxEditingRibbonPageGroup textBoxEditingGroup;
    /// <summary>
    /// Treemap category, with layout, tile label, group label and coloring groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TreemapToolsRibbonPageCategory treemapToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage treemapDataPage;
    private DevExpress.DashboardWin.Bars.FilteringRibbonPageGroup treemapFilteringGroup;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup treemapMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.InteractivitySettingsRibbonPageGroup treemapInteractivitySettingsGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage treemapItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup treemapCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.TreemapLayoutRibbonPageGroup treemapLayoutGroup;
    private DevExpress.DashboardWin.Bars.TreemapTileLabelsRibbonPageGroup treemapTileLabelsGroup;
    private DevExpress.DashboardWin.Bars.TreemapGroupLabelsRibbonPageGroup treemapGroupLabelsGroup;
    private DevExpress.DashboardWin.Bars.ColoringOptionsRibbonPageGroup treemapColoringOptionsGroup;
    /// <summary>
    /// Static image category, with open, size mode and alignment groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ImageToolsRibbonPageCategory imageToolsCategory;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage imageItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup imageCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.ImageOpenRibbonPageGroup imageOpenGroup;
    private DevExpress.DashboardWin.Bars.ImageSizeModeRibbonPageGroup imageToolsSizeModeGroup;
    private DevExpress.DashboardWin.Bars.ImageAlignmentRibbonPageGroup imageToolsAlignmentGroup;
    /// <summary>
    /// Group category, with master filter and common design groups for a group container.
    /// </summary>
    private DevExpress.DashboardWin.Bars.GroupToolsRibbonPageCategory groupToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage groupDataPage;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup groupMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage groupItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup groupCommonItemDesignGroup;
    /// <summary>
    /// Tab page category, which adds the tab page layout group.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TabPageToolsRibbonPageCategory tabPageToolsCategory;
    private DevExpress.DashboardWin.Bars.DataRibbonPage tabPageDataPage;
    private DevExpress.DashboardWin.Bars.MasterFilterRibbonPageGroup tabPageMasterFilterGroup;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage tabPageItemDesignPage;
    private DevExpress.DashboardWin.Bars.CommonItemDesignRibbonPageGroup tabPageCommonItemDesignGroup;
    private DevExpress.DashboardWin.Bars.TabPageLayoutRibbonPageGroup tabPageLayoutGroup;
    /// <summary>
    /// Tab container category, which holds the reorder tabs group.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TabContainerToolsRibbonPageCategory tabContainerToolsCategory;
    private DevExpress.DashboardWin.Bars.DashboardItemDesignRibbonPage tabContainerItemDesignPage;
    private DevExpress.DashboardWin.Bars.TabContainerReorderTabsRibbonPageGroup tabContainerReorderTabsGroup;
    /// <summary>
    /// The rich-text editor category. The file, home, insert, page layout, table and floating
    /// picture pages that follow belong to it and appear while text box content is being edited.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TextBoxEditorRibbonPageCategory textBoxEditorCategory;
    private DevExpress.XtraRichEdit.UI.FileRibbonPage richEditFileRibbonPage;
    private DevExpress.XtraRichEdit.UI.CommonRibbonPageGroup richEditCommonGroup;
    private DevExpress.XtraRichEdit.UI.HomeRibbonPage richEditHomePage;
    private DevExpress.XtraRichEdit.UI.ClipboardRibbonPageGroup richEditClipboardGroup;
    private DevExpress.XtraRichEdit.UI.FontRibbonPageGroup richEditFontGroup;
    private DevExpress.XtraRichEdit.UI.ParagraphRibbonPageGroup richEditParagraphGroup;
    private DevExpress.XtraRichEdit.UI.StylesRibbonPageGroup richEditStylesGroup;
    private DevExpress.XtraRichEdit.UI.EditingRibbonPageGroup richEditEditingGroup;
    private DevExpress.XtraRichEdit.UI.InsertRibbonPage richEditInsertPage;
    private DevExpress.XtraRichEdit.UI.TablesRibbonPageGroup richEditTablesGroup;
    private DevExpress.XtraRichEdit.UI.IllustrationsRibbonPageGroup richEditIllustrationsGroup;
    private DevExpress.XtraRichEdit.UI.LinksRibbonPageGroup richEditLinksGroup;
    private DevExpress.XtraRichEdit.UI.SymbolsRibbonPageGroup richEditSymbolsGroup;
    private DevExpress.XtraRichEdit.UI.PageLayoutRibbonPage richEditPageLayoutPage;
    private DevExpress.XtraRichEdit.UI.PageBackgroundRibbonPageGroup richEditPageBackgroundGroup;
    private DevExpress.XtraRichEdit.UI.TableDesignRibbonPage richEditTableDesignPage;
    private DevExpress.XtraRichEdit.UI.TableStyleOptionsRibbonPageGroup richEditTableStyleOptionsGroup;
    private DevExpress.XtraRichEdit.UI.TableStylesRibbonPageGroup richEditTableStylesGroup;
    private DevExpress.XtraRichEdit.UI.TableDrawBordersRibbonPageGroup richEditTableDrawBordersGroup;
    private DevExpress.XtraRichEdit.UI.TableLayoutRibbonPage richEditTableLayoutPage;
    private DevExpress.XtraRichEdit.UI.TableTableRibbonPageGroup richEditTableTableGroup;
    private DevExpress.XtraRichEdit.UI.TableRowsAndColumnsRibbonPageGroup richEditTableRowsAndColumnsGroup;
    private DevExpress.XtraRichEdit.UI.TableMergeRibbonPageGroup richEditTableMergeGroup;
    private DevExpress.XtraRichEdit.UI.TableCellSizeRibbonPageGroup richEditTableCellSizeGroup;
    private DevExpress.XtraRichEdit.UI.TableAlignmentRibbonPageGroup richEditTableAlignmentGroup;
    /// <summary>
    /// Floating picture format page, with shape style and arrange groups.
    /// </summary>
    private DevExpress.XtraRichEdit.UI.FloatingPictureToolsFormatPage floatingPictureFormatPage;
    private DevExpress.XtraRichEdit.UI.FloatingPictureToolsShapeStylesPageGroup floatingPictureShapeStylesGroup;
    private DevExpress.XtraRichEdit.UI.FloatingPictureToolsArrangePageGroup floatingPictureArrangeGroup;
    /// <summary>
    /// The Home page holds the file, history, insert and item operation groups, which stay on a
    /// fixed tab and are not contextual.
    /// </summary>
    private DevExpress.DashboardWin.Bars.HomeRibbonPage homePage;
    private DevExpress.DashboardWin.Bars.FileRibbonPageGroup fileGroup;
    private DevExpress.DashboardWin.Bars.QuickAccessHistoryRibbonPageGroup quickAccessHistoryGroup;
    private DevExpress.DashboardWin.Bars.HistoryRibbonPageGroup historyGroup;
    private DevExpress.DashboardWin.Bars.InsertRibbonPageGroup insertGroup;
    private DevExpress.DashboardWin.Bars.ItemOperationRibbonPageGroup itemOperationGroup;
    private DevExpress.DashboardWin.Bars.GroupOperationRibbonPageGroup groupOperationGroup;
    private DevExpress.DashboardWin.Bars.TabContainerOperationRibbonPageGroup tabContainerOperationGroup;
    private DevExpress.DashboardWin.Bars.TabPageOperationRibbonPageGroup tabPageOperationGroup;
    /// <summary>
    /// Dashboard-wide design group with title, currency, colors, parameters and layout options.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardDesignRibbonPageGroup dashboardDesignGroup;
    /// <summary>
    /// Data Source page, which holds data source, query, extract, federation, MongoDB and filtering
    /// groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DataSourceRibbonPage dataSourcePage;
    private DevExpress.DashboardWin.Bars.DataSourceRibbonPageGroup dataSourceGroup;
    private DevExpress.DashboardWin.Bars.SqlDataSourceQueryRibbonPageGroup sqlDataSourceQueryGroup;
    private DevExpress.DashboardWin.Bars.ExtractSourceRibbonPageGroup extractSourceGroup;
    private DevExpress.DashboardWin.Bars.FederationDataSourceQueryRibbonPageGroup federationDataSourceQueryGroup;
    private DevExpress.DashboardWin.Bars.MongoDBDataSourceQueryRibbonPageGroup mongoDBDataSourceQueryGroup;
    private DevExpress.DashboardWin.Bars.DataSourceFilteringRibbonPageGroup dataSourceFilteringGroup;
    /// <summary>
    /// View page with the skin and skin palette groups.
    /// </summary>
    private DevExpress.DashboardWin.Bars.ViewRibbonPage viewPage;
    private DevExpress.DashboardWin.Bars.SkinsRibbonPageGroup skinsGroup;
    private DevExpress.DashboardWin.Bars.SkinPaletteGalleryRibbonPageGroup skinPaletteGalleryGroup;
    /// <summary>
    /// Context menu that the designer shows for dashboard items.
    /// </summary>
    private DevExpress.DashboardWin.DashboardPopupMenu dashboardPopupMenu;
    /// <summary>
    /// Binds dashboard bar items to the designer control, so clicks run designer commands and item
    /// states follow the selection.
    /// </summary>
    private DevExpress.DashboardWin.Bars.DashboardBarController dashboardBarController;
    /// <summary>
    /// Binds the rich-text bar items to the text box editor, so they act on the content being
    /// edited.
    /// </summary>
    private DevExpress.DashboardWin.Bars.TextBoxEditorBarController textBoxEditorBarController;
    /// <summary>
    /// Two plain bar buttons from the general bars library, not designer command items. Neither bar
    /// controller gives them behavior, so they act only through handlers that are attached to them.
    /// </summary>
    private DevExpress.XtraBars.BarButtonItem firstBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem secondBarButtonItem;
  }
}
