/*
 * Hosts the schedule editor window, a ribbon form whose tab pages, grids and ribbon editors are
 * bound to one Project at a time. Assigning Project detaches the previous project's handlers and
 * resolves the project's data layer through the add-in host. It then binds the grids to the
 * project's collections, fills the pick lists from the data table's columns and the task property
 * map, restores column names saved in project.Properties, rebuilds the grids and reattaches
 * handlers. Format rules placed on a source column of the banded view are mirrored onto every
 * column whose Tag points at that column, with a flag stopping the mirroring from re-triggering
 * itself.
 */
using BrireLix.Schedule.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGantt;
using DevExpress.XtraGantt.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraTab;
using BrireLix.Spatial.Controls.Misc.Editors;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.ScheduleXL.Properties;
using BrireLix.Spatial.VU;
using Settings = BrireLix.Spatial.ScheduleXL.Properties.Settings;
using Task = BrireLix.Schedule.Core.Task;

namespace BrireLix.Spatial.ScheduleXL
{
    public partial class frmSchedule : RibbonForm
    {
        /// <summary>
        /// Project currently shown; the Project setter replaces it and moves every event
        /// subscription from the old instance to the new one.
        /// </summary>
        private Project project;
        /// <summary>
        /// Gives access to the host's scene manager, which the Project setter uses to find the
        /// project's data layer, so it must be set before Project is assigned.
        /// </summary>
        private ScheduleXLAddin addin;
        private bool isInitialized;
        private GridColumn TemplateColumn;
        private IContainer components;
        private XtraTabControl mainTabs;
        private XtraTabPage ganttTabPage;
        private XtraTabPage schedulePage;
        private DevExpress.Utils.Layout.TablePanel layoutPanel;
        private ComboBoxEdit lagColumnEdit;
        private ComboBoxEdit dependencyTypeColumnEdit;
        private ComboBoxEdit calendarCombo;
        private ComboBoxEdit predecessorKeyColumnEdit;
        private ComboBoxEdit predecessorsColumnEdit;
        private ComboBoxEdit parentColumnEdit;
        private ComboBoxEdit keyColumnEdit;
        private ComboBoxEdit durationColumnEdit;
        private ComboBoxEdit endDateColumnEdit;
        private ComboBoxEdit constraintCombo;
        private ComboBoxEdit priorityCombo;
        private Label startDateLabel;
        private Label endDateLabel;
        private Label calendarLabel;
        private Label resourceLabel;
        private Label taskTypeLabel;
        private Label predecessorLabel;
        private Label successorLabel;
        private Label durationUnitLabel;
        private Label lagUnitLabel;
        private Label constraintLabel;
        private Label priorityLabel;
        private ucLayerChoices dependencyLayerChoices;
        private Label sourceLayerLabel;
        private ucLayerChoices targetLayerChoices;
        private Label targetLayerLabel;
        private ComboBoxEdit layerCombo;
        private Label layerLabel;
        private ComboBoxEdit tooltipColumnEdit;
        private Label viewModeLabel;
        private GanttControl ganttControl;
        private RibbonStatusBar statusBar;
        private RibbonControl ribbon;
        private GanttAllowResizeBarCheckItem allowResizeItem;
        private GanttPanelVisibilityBarSubItem panelVisibilityItem;
        private GanttPanelVisibilityDefaultBarCheckItem panelVisibilityDefaultItem;
        private GanttPanelVisibilityBothBarCheckItem panelVisibilityBothItem;
        private GanttPanelVisibilityChartBarCheckItem panelVisibilityChartItem;
        private GanttPanelVisibilityTreeBarCheckItem panelVisibilityTreeItem;
        private GanttFixedPanelBarSubItem fixedPanelItem;
        private GanttFixedPanelDefaultBarCheckItem fixedPanelDefaultItem;
        private GanttFixedPanelNoneBarCheckItem fixedPanelNoneItem;
        private GanttFixedPanelChartBarCheckItem fixedPanelChartItem;
        private GanttFixedPanelTreeBarCheckItem fixedPanelTreeItem;
        private GanttViewRibbonPage ganttPage;
        private GanttSplitViewRibbonPageGroup splitViewGroup;
        private GanttBarController barController;
        private ContextMenuStrip ganttContextMenu;
        private ToolStripMenuItem contextMenuItem;
        private BarListItem listItem;
        private RibbonPageGroup fileGroup;
        private BarButtonItem newButton;
        private BarButtonItem openButton;
        private BarButtonItem saveButton;
        private RibbonPageGroup editGroup;
        private BarCheckItem scheduleModeItem;
        private RibbonPageGroup viewGroup;
        private BarButtonItem zoomInButton;
        private BarButtonItem zoomOutButton;
        private XtraTabPage dataPage;
        private GridControl resourcesGrid;
        private GridView calendarView;
        private XtraTabPage discountPage;
        private SplitContainerControl discountSplit;
        private GridControl discountFactorsGrid;
        private GridView calendarGridView;
        private GridControl availabilityGrid;
        private GridView resourceView;
        private BarButtonItem deleteButton;
        private RibbonPageGroup dataGroup;
        private BarButtonItem importButton;
        private BarButtonItem exportButton;
        private BarEditItem currentScheduleEdit;
        private RepositoryItemComboBox scheduleComboBox;
        private BarButtonItem refreshButton;
        private BarButtonItem closeButton;
        private RibbonPage homePage;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashManager;
        private GridColumn nameColumn;
        private GridColumn codeColumn;
        private GridColumn descriptionColumn;
        private GridColumn startColumn;
        private BarEditItem calculatedValueEdit;
        private RepositoryItemTextEdit textRepository;
        private GridColumn endColumn;
        private GridColumn durationColumn;
        private XtraTabPage tasksPage;
        private GridControl tasksGrid;
        private GridView calendarGridView2;
        private GridColumn taskNameColumn;
        private GridColumn taskStartColumn;
        private GridColumn taskEndColumn;
        private GridColumn taskTypeColumn;
        private RepositoryItemComboBox discountFactorComboBox;
        private GridColumn taskPredecessorColumn;
        private GridColumn taskSuccessorColumn;
        private GridColumn taskLagColumn;
        private GridColumn taskConstraintColumn;
        private GridColumn taskPriorityColumn;
        private GridColumn resourceColumn;
        private ComboBoxEdit taskFilterCombo;
        private Label taskFilterLabel;
        private XtraTabPage bandedGridTabPage;
        private GridControl calendarGrid;
        private RibbonPage bandedGridRibbonPage;
        private RibbonPageGroup calendarGroup;
        private BarEditItem resourceFilterEdit;
        private RepositoryItemCheckedComboBoxEdit resourceFilterRepository;
        private BarEditItem scheduleAttributesItem;
        private RepositoryItemCheckedComboBoxEdit taskFilterRepository;
        private RibbonPageGroup filterGroup;
        private RibbonPageGroup formatGroup;
        private RibbonPageGroup styleGroup;
        private BarEditItem resourceColumnEdit;
        private BarEditItem scheduleExtraItem;
        private RepositoryItemCheckedComboBoxEdit taskColumnRepository;
        private BandedGridView bandedGridView;
        private RepositoryItemCheckedComboBoxEdit predecessorRepository;
        private RepositoryItemCheckedComboBoxEdit resourceComboBox;
        private BarStaticItem statusItem;
        private DevExpress.Utils.FlyoutPanel detailFlyout;
        private DevExpress.Utils.FlyoutPanelControl detailFlyoutControl;
        private TableLayoutPanel detailLayout;
        private Label detailNameLabel;
        private Label detailColourLabel;
        private Label detailSizeLabel;
        private TextEdit detailNameEdit;
        private ColorEdit detailColourEdit;
        private ColorEdit detailSecondColourEdit;
        private SimpleButton detailOkButton;
        private SimpleButton detailCancelButton;
        private Label lookupLabel;
        private GridLookUpEdit formatLookUpEdit;
        private GridView formatLookupView;
        private BarButtonItem formatApplyButton;
        private BarButtonItem formatClearButton;
        private BarButtonItem formatAddButton;
        private BarButtonItem formatRemoveButton;
        private RibbonPage formatPage;
        private RibbonPageGroup formatPageGroup;
        private XtraTabPage bandedPage;
        private GridControl bandedGrid;
        private BandedGridView bandedView;
        private RibbonPage bandedRibbonPage;
        private RibbonPageGroup bandedRibbonGroup;
        private BarEditItem bandedResourceEdit;
        private RepositoryItemCheckedComboBoxEdit bandedResourceRepository;
        private BarEditItem bandedTaskEdit;
        private RepositoryItemCheckedComboBoxEdit bandedTaskRepository;
        private BarEditItem bandedPredecessorEdit;
        private RepositoryItemCheckedComboBoxEdit bandedPredecessorRepository;
        private RibbonPageGroup bandedEditGroup;
        private BarEditItem bandedSuccessorEdit;
        private RepositoryItemCheckedComboBoxEdit bandedSuccessorRepository;
        private RibbonPageGroup bandedViewGroup;
        private BarEditItem bandedLagEdit;
        private RepositoryItemCheckedComboBoxEdit bandedLagRepository;
        private XtraTabPage reportPage;
        private GridControl reportGrid;
        private GridView reportView;
        private GridColumn reportNameColumn;
        private GridColumn reportCodeColumn;
        private GridColumn reportStartColumn;
        private GridColumn reportEndColumn;
        private GridColumn reportDurationColumn;
        private RepositoryItemCheckedComboBoxEdit reportResourceRepository;
        private RepositoryItemCheckedComboBoxEdit reportTaskRepository;
        private RepositoryItemCheckedComboBoxEdit reportCalendarRepository;
        private BarButtonItem reportExportButton;
        private GridColumn reportTotalColumn;
        private BarCheckItem allocateResourcesItem;
        private BarCheckItem createLinksItem;
        private RibbonPage reportRibbonPage;
        private RibbonPageGroup reportRibbonGroup;
        private BarEditItem durationEdit;
        private RepositoryItemSpinEdit reportZoomRepository;
        private BarEditItem coordinateEdit;
        private RepositoryItemTextEdit reportMarginRepository;
        private BarButtonItem reportPrintButton;
        private BarButtonItem reportPreviewButton;
        private BarButtonItem reportSaveButton;
        private BarEditItem printScaleEdit;
        private RepositoryItemSpinEdit printScaleRepository;
        private BarEditItem lagEdit;
        private RepositoryItemSpinEdit printTopRepository;
        private BarCheckItem printGridlinesItem;
        private BarEditItem arrowColourEdit;
        private RepositoryItemColorEdit arrowColourRepository;
        private BarEditItem arrowThicknessEdit;
        private RepositoryItemSpinEdit arrowThicknessRepository;
        private BarEditItem arrowSizeEdit;
        private RepositoryItemSpinEdit arrowSizeRepository;
        private BarEditItem arrowStyleEdit;
        private RepositoryItemComboBox arrowStyleRepository;
        private GridColumn arrowNameColumn;
        private GridColumn arrowCodeColumn;

        /// <summary>
        /// Availability items held by the form in a collection that raises change notifications.
        /// </summary>
        ObservableCollection<Availability> availabilities = new ObservableCollection<Availability>();
        /// <summary>
        /// Arrow size value, starting at 10.0.
        /// </summary>
        double arrowSize = 10.0;
        /// <summary>
        /// Pen created with a width of 3 and AliceBlue as its starting colour.
        /// </summary>
        Pen arrowPen = new Pen(Color.AliceBlue, 3f);

        /// <summary>
        /// Static, so every form instance shares one array. Each entry pairs a key with a second
        /// string. The constructor binds this array to the format lookup with Key as both display
        /// and value member, so the lookup shows keys and returns the selected key string as its
        /// EditValue.
        /// </summary>
        public static FormatItem[] FormatItems = {
                    new FormatItem("ABnormalPatternBoostKnowledge",                         "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-30"),
                    new FormatItem("ABnormalShankingScore",                                 "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-89"),
                    new FormatItem("AbsoluteAdditionTime",                                  "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-58"),
                    new FormatItem("AbsoluteEndTime",                                       "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-60"),
                    new FormatItem("AbsoluteStartTime",                                     "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-63"),
                    new FormatItem("AccumulatedPivotLines",                                 "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-78"),
                    new FormatItem("ActionOverbroadToleranceFactionModify",                 "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-126"),
                    new FormatItem("ActionOverNarrowToleranceFactorModify",                 "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-131"),
                    new FormatItem("ActionOverstatedValueFactorModify",                     "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-136"),
                    new FormatItem("ActionOverweakValueFactorModify",                       "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-139"),
                    new FormatItem("ActionSeekAllPurposeSubstances",                        "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-148"),
                    new FormatItem("ActionSeekAprioriPermutation",                          "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-151"),
                    new FormatItem("ActionSeekCubeCategoryAssociation",                     "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-155"),
                    new FormatItem("ActionSeekLeftAssociation",                             "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-160"),
                    new FormatItem("ActionSeekOvercastAssociation",                         "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-165"),
                    new FormatItem("ActionSeekPagodaConnection",                            "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-168"),
                    new FormatItem("ActionSeekParticularisedCorrelation",                   "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-170"),
                    new FormatItem("ActionSeekPeakConnection",                              "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-174"),
                    new FormatItem("ActionSeekPersonalisedCorrelation",                     "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-176"),
                    new FormatItem("ActionSeekRightAssociation",                            "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-178"),
                    new FormatItem("ActionSeekSecondDiscriminatePermutation",               "https://docs.example/documents/_layouts/15/DocIdRedir.aspx?ID=DOCS-1255629830-180")
                };



        public frmSchedule()
        {
            // Must run first, because every control and ribbon item used below is created here.
            InitializeComponent();

            // Right-clicking the Gantt chart opens ganttContextMenu.
            ganttControl.ContextMenuStrip = ganttContextMenu;
            // Subscribed once per form instance; OnFormatRulesChanged keeps the format rules of
            // copy columns in step with their source column.
            bandedGridView.FormatRules.CollectionChanged += OnFormatRulesChanged;

            // Showing and returning the same Key means the lookup's EditValue matches an entry's
            // Key directly, with no mapping back from display text.
            formatLookUpEdit.Properties.DisplayMember = "Key";
            formatLookUpEdit.Properties.ValueMember = "Key"; // my class' name property
            formatLookUpEdit.Properties.DataSource = FormatItems;

            // Restore the arrow thickness, colour and size last saved in the application settings
            // into their ribbon editors.
            arrowThicknessEdit.EditValue = Settings.Default.ArrowThickness;
            arrowColourEdit.EditValue = Settings.Default.ArrowColour;
            arrowSizeEdit.EditValue = Settings.Default.ArrowSize;
        }



        /// <summary>
        /// Re-entrancy guard for OnFormatRulesChanged. The handler adds and removes rules itself,
        /// which raises CollectionChanged again, and while this flag is true those nested calls do
        /// nothing.
        /// </summary>
        bool isFormatUpdating = false;


        /// <summary>
        /// Runs on any change to the banded view's rule collection, since e.Action is not checked,
        /// so adding and removing a rule both lead to the same rebuild. Only rules on a source
        /// column act; a source column is one with a null Tag, and a copy column has its source
        /// column as Tag. The rebuild first deletes every rule on copies of that source, then gives
        /// each copy one new rule for each rule the source holds. Example: source A has two rules
        /// and columns B and C are tagged with A, so after the rebuild B and C hold two rules each,
        /// four in all.
        /// </summary>
        private void OnFormatRulesChanged(object sender, FormatConditionCollectionChangedEventArgs e)
        {
            if (e.Element is GridFormatRule rule)
            {
                var column = rule.Column;
                // Row-level rules with no column have nothing to mirror.
                if (column == null) return;
                // A rule changed on a copy column is left alone, so edits never flow from a copy
                // back to its source or to other copies.
                if (column.Tag != null) return;
                if (!isFormatUpdating)
                {
                    try
                    {

                        isFormatUpdating = true;

                        // Batches the many rule removals and additions into one view update. The
                        // finally block calls EndUpdate and resets the flag even when an exception
                        // occurs, so the view never stays locked and later changes are not
                        // ignored.
                        bandedGridView.BeginUpdate();

                        var formatRules = bandedGridView.FormatRules;
                        // The matches are put in a separate list before removal, because removing
                        // items while enumerating the live collection would invalidate the
                        // enumeration.
                        var existingColumnFormatRules = new List<GridFormatRule>(formatRules.Where(rule0 => rule0.Column != null && rule0.Column.Tag == column));
                        existingColumnFormatRules.ForEach(rule0 => formatRules.Remove(rule0));
                        // Read after the copies are removed, so this list holds only the source
                        // column's own rules.
                        var others = new List<GridFormatRule>(formatRules.Where(rule0 => rule0.Column == column));
                        // For each column whose Tag is the source column, each source rule gets a
                        // new rule that takes the same ApplyToRow and Rule values and targets the
                        // copy.
                        bandedGridView.Columns.Where(c => c.Tag == column).ToList().ForEach(c => others.ForEach(rule0 => formatRules.Add(new GridFormatRule { Column = c, ApplyToRow = rule0.ApplyToRow, Rule = rule0.Rule })));
                    }
                    finally
                    {
                        bandedGridView.EndUpdate();
                        isFormatUpdating = false;
                    }
                }
            }
        }

        /// <summary>
        /// The value must not be null, because the setter reads the new project's members with no
        /// check. Handlers are moved so that only the current project's changes reach this form.
        /// </summary>
        public Project Project
        {
            get => project;
            set
            {
                // Unhook all five handlers from the outgoing project before replacing it, so edits
                // to a project no longer shown cannot refresh this form.
                if (project != null)
                {
                    project.TaskTypes.ListChanged -= OnTaskTypesChanged;
                    project.PropertyChanged -= HandlePropertyChanged;
                    project.DiscountFactorsSet.ListChanged -= OnResourceListChanged;
                    project.Schedules.ListChanged -= OnScheduleListChanged;
                    project.Resources.ListChanged -= HandleListChanged;
                }
                project = value;

                // Resolves the project's data layer by its stored reference. The 'as' cast leaves
                // project.DataTable null when no layer is found or the layer's data is not a
                // DataTable, and later steps check for that null.
                var dataLayer = addin.Host.SceneManager.LayerSet.Lookup(project.DataTableRef);
                targetLayerChoices.SelectedLayer = dataLayer;
                project.DataTable = dataLayer?.Data as DataTable;

                Text = "Schedule Editor - " + project.Description;

                // The grids bind to the project's own collections, so edits in the grids change
                // the project's lists directly.
                resourcesGrid.DataSource = project.Resources;
                discountFactorsGrid.DataSource = project.DiscountFactorsSet;
                tasksGrid.DataSource = project.Schedules;
                reportGrid.DataSource = project.TaskTypes;
                // Removing each handler before adding it leaves exactly one subscription on
                // TaskTypes and PropertyChanged, even if the same project is assigned twice.
                project.TaskTypes.ListChanged -= OnTaskTypesChanged;
                project.TaskTypes.ListChanged += OnTaskTypesChanged;
                project.PropertyChanged -= HandlePropertyChanged;
                project.PropertyChanged += HandlePropertyChanged;

                RefreshScheduleCombo();
                RefreshDiscountFactorCombo();
                LoadTaskTypeItems();
                LoadTaskTypes();

                // These pick lists are cleared first, so the new project's items replace the old
                // ones. Lists built from data table columns stay empty when there is no DataTable.
                taskFilterRepository.Items.Clear();
                if (project.DataTable != null)
                    taskFilterRepository.Items.AddRange(project.DataTable.Columns.Cast<DataColumn>().Select(dc => dc.ColumnName).ToArray());
                resourceFilterRepository.Items.Clear();
                // This list comes from the keys of TableToTaskPropsMap, not from the data table,
                // so it is filled even when DataTable is null.
                resourceFilterRepository.Items.AddRange(Project.TaskTablePropertyDescriptor.TableToTaskPropsMap.Keys.ToArray());
                taskColumnRepository.Items.Clear();
                if (project.DataTable != null)
                    taskColumnRepository.Items.AddRange(project.DataTable.Columns.Cast<DataColumn>().Select(dc => dc.ColumnName).ToArray());
                predecessorRepository.Items.Clear();
                predecessorRepository.Items.AddRange(Project.TaskTablePropertyDescriptor.TableToTaskPropsMap.Keys.ToArray());

                // Each saved column name is copied to its editor only when its key exists in
                // project.Properties. An editor whose key is missing keeps whatever value it held
                // before, possibly from the previous project.
                if (project.Properties.TryGetValue("RowIDColumnName", out string rowIdColumnName))
                    scheduleAttributesItem.EditValue = rowIdColumnName;
                if (project.Properties.TryGetValue("RowStatusColumnName", out string rowStatusColumnName))
                    resourceFilterEdit.EditValue = rowStatusColumnName;
                if (project.Properties.TryGetValue("CommitedWorksColumnName", out string commitedWorksColumnName))
                    scheduleExtraItem.EditValue = commitedWorksColumnName;
                if (project.Properties.TryGetValue("ActualWorksColumnName", out string actualWorksColumnName))
                    resourceColumnEdit.EditValue = actualWorksColumnName;

                // The banded page's pick lists follow the same split: data table column names when
                // a table exists, and map keys in all cases.
                bandedLagRepository.Items.Clear();
                if (project.DataTable != null)
                    bandedLagRepository.Items.AddRange(project.DataTable.Columns.Cast<DataColumn>().Select(dc => dc.ColumnName).ToArray());
                bandedSuccessorRepository.Items.Clear();
                bandedSuccessorRepository.Items.AddRange(Project.TaskTablePropertyDescriptor.TableToTaskPropsMap.Keys.ToArray());
                bandedTaskRepository.Items.Clear();
                if (project.DataTable != null)
                    bandedTaskRepository.Items.AddRange(project.DataTable.Columns.Cast<DataColumn>().Select(dc => dc.ColumnName).ToArray());
                bandedResourceRepository.Items.Clear();
                bandedResourceRepository.Items.AddRange(Project.TaskTablePropertyDescriptor.TableToTaskPropsMap.Keys.ToArray());

                bandedPredecessorRepository.Items.Clear();
                // Lists the names of public, readable, non-indexed instance properties of
                // Resource.
                bandedPredecessorRepository.Items.AddRange(typeof(Resource).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(pi => pi.CanRead && pi.GetIndexParameters().Length==0).Select(pi => pi.Name).ToArray());
                // Appends the names of every public parameterless instance method of Resource.
                // Reflection also returns property getters, named in the form get_X, and inherited
                // object methods such as ToString and GetHashCode, so these names appear in the
                // list too.
                bandedPredecessorRepository.Items.AddRange(typeof(Resource).GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(pi => pi.IsPublic && pi.GetParameters().Length == 0).Select(pi => pi.Name).ToArray());

                // Restore the resource-side column names saved in project.Properties into the
                // banded page editors, again only for keys that are present.
                if (project.Properties.TryGetValue("ResourceRowIDColumnName", out string rowIdColumnName2))
                    bandedTaskEdit.EditValue = rowIdColumnName2;
                if (project.Properties.TryGetValue("ResourceUnavailabilityColumnName", out string rowStatusColumnName2))
                    bandedResourceEdit.EditValue = rowStatusColumnName2;
                if (project.Properties.TryGetValue("ResourcePrimaryFieldName", out string commitedWorksColumnName2))
                    bandedLagEdit.EditValue = commitedWorksColumnName2;
                if (project.Properties.TryGetValue("ResourceSecondaryFieldName", out string actualWorksColumnName2))
                    bandedSuccessorEdit.EditValue = actualWorksColumnName2;
                if (project.Properties.TryGetValue("ResourceTertiaryFieldName", out string helpersEventArgsEventColumnName2))
                    bandedTaskEdit.EditValue = helpersEventArgsEventColumnName2;

                // Rebuilt after the pick lists and saved column names are in place.
                RebuildScheduleGrid();
                RebuildResourceGrid();
                UpdateSummaryCaption();

                // The previous project's handlers were removed at the top of the setter, so
                // assigning a project again keeps one handler attached.
                project.DiscountFactorsSet.ListChanged += OnResourceListChanged;
                project.Schedules.ListChanged += OnScheduleListChanged;

                // Shows the project's current schedule and its Value. The null-conditional leaves
                // the value editor empty when there is no current schedule.
                currentScheduleEdit.EditValue = project.CurrentSchedule;
                calculatedValueEdit.EditValue = project?.CurrentSchedule?.Value;
                LoadResourceCombo();

                LoadResourceItems();
                // Removing before adding keeps a single HandleListChanged subscription on
                // Resources.
                project.Resources.ListChanged -= HandleListChanged;
                project.Resources.ListChanged += HandleListChanged;

                // The last steps push the new project's state into the remaining controls and
                // refresh the availability grid.
                ApplyProjectToControls();
                ReloadProject();
                RefreshAvailabilityGrid();
            }
        }

        /// <summary>
        /// Every kind of list change, including resets, leads to a full reload of both the task
        /// types and the items built from them.
        /// </summary>
        private void OnTaskTypesChanged(object sender, ListChangedEventArgs e)
        {
            LoadTaskTypes();
            LoadTaskTypeItems();
        }
    }
}
