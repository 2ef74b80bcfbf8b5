/*
 * Fills the tree list's right-click menu for a node with commands chosen by the runtime type of
 * the object bound to that node. With at most one node selected, it reads the node's value and its
 * parent's value through dataColumn and tests the value against the model types. Each matching
 * test appends items whose Tag carries the object that item is meant to act on. It also stores the
 * node's object and bounds on the form, and offers paste entries based on the first matching
 * clipboard format. A selection made up only of column nodes gets a bulk submenu instead, and
 * every node menu ends with a Generate submenu.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Menu;
using BrireLix.QubeXL.Objects;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmQubeXLWorkSpace : RibbonForm, IUIUpdate, IStoryBoard, IViewState
    {
        /// <summary>
        /// Runs while the popup is being shown and only adds to e.Menu. Items appear in the order
        /// they are added, so moving a block reorders the menu. One object usually matches several
        /// blocks: a Table node, for example, gets Rename, Create Formula, Create AL, Add
        /// Annotations, Create Table with the Array submenu, Add New Annotation, the three fixed
        /// items, Export Formalism, and then any clipboard entries.
        /// </summary>
        private void BuildContextMenu(object sender, PopupMenuShowingEventArgs e)
        {
            // Menus for other hit areas, such as column headers or empty space, fall through
            // without any change.
            if (e.MenuType == TreeListMenuType.Node)
            {
                // Zero or one selected node takes this branch. It works from the node under the
                // mouse (e.HitInfo.Node), not from the selection, so the object acted on is always
                // the right-clicked one.
                if (this.treeList.Selection.Count <= 1)
                {
                    // The ClipboardActions instance is built for this popup only. It holds the
                    // form and the clicked object, so its instance methods used as handlers
                    // further down already know their target without needing a Tag.
                    var clipboardActions = new ClipboardActions() { Form = this, Item = e.HitInfo.Node.GetValue(dataColumn) };
                    // For a root node ParentNode is null, so parentValue is null. Every later
                    // "parentValue is ..." test then fails, and those blocks fall back to tagging
                    // the clicked item itself.
                    var parentValue = e.HitInfo.Node.ParentNode?.GetValue(dataColumn);

                    // The object and the hit bounds are stored when the menu opens, not when
                    // Rename is clicked. Opening the menu on another Table, QubeXLObject or Column
                    // overwrites them, while other node types leave the previous values in place.
                    if (clipboardActions.Item is Table || clipboardActions.Item is QubeXLObject || clipboardActions.Item is Column)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Rename", ShowPropertiesFlyout, ImageResources.GetBitmap08()) { };
                        e.Menu.Items.Add(itemDetails);
                        this.SelectedObject = clipboardActions.Item;
                        this.anchorBounds = e.HitInfo.Bounds;
                    }

                    // A table collection node tags its Owner rather than the collection. The
                    // QubeXLObject block below tags the object directly, so AddTable receives the
                    // owning object from either kind of node.
                    if (clipboardActions.Item is QubeXLObject.TableCollection tableCollection)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Create Table", AddTable, ImageResources.GetBitmap12()) { Tag = tableCollection.Owner };
                        e.Menu.Items.Add(itemDetails);
                    }

                    // QubeXLObject also matched the Rename block above. Tests here are independent
                    // ifs, not else-ifs, so each matching block adds its own entry.
                    if (clipboardActions.Item is QubeXLObject qubeXLObject)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Create Table", AddTable, ImageResources.GetBitmap12()) { Tag = qubeXLObject };
                        e.Menu.Items.Add(itemDetails);
                    }

                    // The Tag is the parent when the parent is a Table, otherwise the clicked
                    // item. A formula collection under a Table therefore tags that Table, and a
                    // top-level Table tags itself.
                    if (clipboardActions.Item is ArrayStringDictionary<Formula> || clipboardActions.Item is Table)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Create Formula", AddFormulaFromMenu, ImageResources.GetBitmap09()) { };
                        if (parentValue is Table)
                        {
                            itemDetails.Tag = parentValue;
                        }
                        else
                        {
                            itemDetails.Tag = clipboardActions.Item;
                        }

                        e.Menu.Items.Add(itemDetails);
                    }

                    // Uses the same parent-or-item Tag rule as Create Formula, applied to AL model
                    // collections and Tables.
                    if (clipboardActions.Item is ArrayStringDictionary<ALModel> || clipboardActions.Item is Table)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Create AL", AddAlModelFromMenu, ImageResources.GetBitmap27()) { };
                        if (parentValue is Table)
                        {
                            itemDetails.Tag = parentValue;
                        }
                        else
                        {
                            itemDetails.Tag = clipboardActions.Item;
                        }

                        e.Menu.Items.Add(itemDetails);
                    }

                    // Container nodes (ObjectCollection, List<QubeXLObject>, Model) and single
                    // QubeXLObject nodes all tag the clicked item unchanged.
                    if (clipboardActions.Item is ObjectCollection || clipboardActions.Item is List<QubeXLObject> || clipboardActions.Item is Model || clipboardActions.Item is QubeXLObject)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Add New Type", AddObjectFromMenu, ImageResources.GetBitmap11()) { Tag = clipboardActions.Item };
                        e.Menu.Items.Add(itemDetails);
                    }

                    // The Tag depends on the parent. Under an Annotations node it becomes a Pair
                    // of the collection and the clicked item cast to KeyValuePair<string, string>.
                    // Under a Dictionary<Script> it becomes a Pair of the dictionary and the item
                    // as a Script. Anywhere else it is the bare item.
                    if (clipboardActions.Item is QubeXLObject || clipboardActions.Item is Table || clipboardActions.Item is KeyValuePair<string, string> || clipboardActions.Item is Script || clipboardActions.Item is Column || clipboardActions.Item is Dashboard || clipboardActions.Item is Formula ||
                        clipboardActions.Item is ALModel)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Add Annotations", DeleteSelectedItem, ImageResources.GetBitmap17()) { };
                        if (parentValue is Annotations annotations)
                        {
                            itemDetails.Tag = new Pair<Annotations, KeyValuePair<string, string>>(annotations, (KeyValuePair<string, string>)clipboardActions.Item);
                        }
                        else if (parentValue is Dictionary<Script> dictionaryScripts)
                        {
                            itemDetails.Tag = new Pair<Dictionary<Script>, Script>(dictionaryScripts, clipboardActions.Item as Script);
                        }
                        else
                        {
                            itemDetails.Tag = clipboardActions.Item;
                        }

                        e.Menu.Items.Add(itemDetails);
                    }

                    if (clipboardActions.Item is QubeXLObject || clipboardActions.Item is QubeXLObject.TableCollection)
                    {
                        // BeginGroup starts a new visual group above this entry. It is offered for
                        // a QubeXLObject and for its table collection, and both tag the clicked
                        // item as is.
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Open Excel File", PasteFromClipboard, ImageResources.GetBitmap18()) { Tag = clipboardActions.Item, BeginGroup = true };
                        e.Menu.Items.Add(itemDetails);
                    }

                    // Both branches resolve to the owning object, the item itself or the
                    // collection's Owner. This keeps AddDashboard's Tag the same kind of object
                    // for either node type.
                    if (clipboardActions.Item is QubeXLObject || clipboardActions.Item is QubeXLObject.DashboardCollection)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Add Dashboard", AddDashboard, ImageResources.GetBitmap11()) { };
                        if (clipboardActions.Item is QubeXLObject)
                        {
                            itemDetails.Tag = clipboardActions.Item;
                        }
                        else if (clipboardActions.Item is QubeXLObject.DashboardCollection dashboardCollection)
                        {
                            itemDetails.Tag = dashboardCollection.Owner;
                        }

                        e.Menu.Items.Add(itemDetails);
                    }

                    // The designer and viewer entries share the same Dashboard Tag and differ only
                    // in the handler.
                    if (clipboardActions.Item is Dashboard)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Open Dashboard Designer", EditDashboard, ImageResources.GetBitmap20()) { Tag = clipboardActions.Item };
                        e.Menu.Items.Add(itemDetails);

                        var viewerItem = new DevExpress.Utils.Menu.DXMenuItem("Open Dashboard Viewer", ViewDashboard, ImageResources.GetBitmap20()) { Tag = clipboardActions.Item };
                        e.Menu.Items.Add(viewerItem);
                    }


                    // Table, Column and column-collection nodes get this entry tagged with the
                    // clicked item. Only a Table also gets the "Array" submenu with its two child
                    // entries.
                    if (clipboardActions.Item is Table || clipboardActions.Item is Column || clipboardActions.Item is ArrayStringDictionary<Column>)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Create Table", OpenSelectedObject, ImageResources.GetBitmap20()) { Tag = clipboardActions.Item };
                        e.Menu.Items.Add(itemDetails);

                        if (clipboardActions.Item is Table)
                        {
                            var itemDetails2 = new DevExpress.Utils.Menu.DXSubMenuItem("Array") { };
                            e.Menu.Items.Add(itemDetails2);
                            var itemDetails3 = new DevExpress.Utils.Menu.DXMenuItem("Create Array", ExportTableCsv, ImageResources.GetBitmap18()) { Tag = clipboardActions.Item };
                            itemDetails2.Items.Add(itemDetails3);
                            var itemDetails4 = new DevExpress.Utils.Menu.DXMenuItem("Create Combobox Array", ExportTableParquet, ImageResources.GetBitmap23()) { Tag = clipboardActions.Item };
                            itemDetails2.Items.Add(itemDetails4);
                        }
                    }

                    // Every branch stores an Annotations collection as the Tag: the node itself
                    // when it already is one, otherwise the Annotations property of the
                    // QubeXLObject, Table or Dashboard.
                    if (clipboardActions.Item is Annotations || clipboardActions.Item is QubeXLObject || clipboardActions.Item is Table || clipboardActions.Item is Dashboard)
                    {
                        var itemDetails = new DevExpress.Utils.Menu.DXMenuItem("Add New Annotation", AddAnnotation, ImageResources.GetBitmap11()) { };
                        if (clipboardActions.Item is Annotations)
                        {
                            itemDetails.Tag = clipboardActions.Item;
                        }
                        else if (clipboardActions.Item is QubeXLObject annotatedObject)
                        {
                            itemDetails.Tag = annotatedObject.Annotations;
                        }
                        else if (clipboardActions.Item is Table table)
                        {
                            itemDetails.Tag = table.Annotations;
                        }
                        else if (clipboardActions.Item is Dashboard dashboard)
                        {
                            itemDetails.Tag = dashboard.Annotations;
                        }

                        e.Menu.Items.Add(itemDetails);
                    }

                    // These three entries are added for every single-node menu, whatever its type.
                    // Each handler object captures the shared ClipboardActions and the hit node,
                    // and its bound method is the click delegate, so every popup builds fresh
                    // instances tied to that node.
                    var showDetails = new ShowDetailsHandler() { Actions = clipboardActions, Node = e.HitInfo.Node };
                    var itemDetaild42 = new DevExpress.Utils.Menu.DXMenuItem("Edit Item", showDetails.ShowDetails, ImageResources.GetBitmap11()) { Tag = showDetails.Actions.Item, BeginGroup = true };
                    e.Menu.Items.Add(itemDetaild42);

                    var itemAction = new ItemActionContext() { Actions = clipboardActions, Node = e.HitInfo.Node };
                    var itemDeleteObject = new DevExpress.Utils.Menu.DXMenuItem("Delete Object", itemAction.ShowCode, ImageResources.GetBitmap09()) { Tag = itemAction.Actions.Item };
                    e.Menu.Items.Add(itemDeleteObject);

                    var documentation = new DocumentationClickHandler() { Context = clipboardActions, Node = e.HitInfo.Node };
                    var itemRefreshObject = new DevExpress.Utils.Menu.DXMenuItem("Refresh Item", documentation.OnDocumentationClick, ImageResources.GetBitmap10()) { Tag = documentation.Context.Item };
                    e.Menu.Items.Add(itemRefreshObject);


                    // The submenu content depends on type. A Formula gets three entries (no
                    // clipboard export), a Dashboard only the formalism file entry, and the other
                    // listed types all four.
                    if (clipboardActions.Item is QubeXLObject || clipboardActions.Item is Table || clipboardActions.Item is Formula || clipboardActions.Item is ALModel || clipboardActions.Item is Column || clipboardActions.Item is Dashboard)
                    {
                        var itemDetaild4 = new DXSubMenuItem("Export Formalism") { BeginGroup = true };
                        itemDetaild4.ImageOptions.Image = ImageResources.GetBitmap14();

                        var exportItemTo = new DevExpress.Utils.Menu.DXMenuItem("Export To Formalism File", EnableSerialization, ImageResources.GetBitmap11()) { Tag = clipboardActions.Item };
                        itemDetaild4.Items.Add(exportItemTo);

                        if (!(clipboardActions.Item is Formula) && !(clipboardActions.Item is Dashboard))
                        {
                            var exportItemToClipboard = new DevExpress.Utils.Menu.DXMenuItem("Export To Clipboard", DisableSerialization, ImageResources.GetBitmap09()) { Tag = clipboardActions.Item };
                            itemDetaild4.Items.Add(exportItemToClipboard);
                        }

                        if (!(clipboardActions.Item is Dashboard))
                        {
                            // These entries have no Tag. Their handlers are methods of the
                            // per-popup ClipboardActions, which already holds the clicked item.
                            itemDetaild4.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export To Excel File", clipboardActions.CopyName, ImageResources.GetBitmap14()));
                            itemDetaild4.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export To Excel File New Instance", clipboardActions.CopyScript, ImageResources.GetBitmap14()));
                        }

                        e.Menu.Items.Add(itemDetaild4);
                    }

                    // The clipboard formats are tested in a fixed else-if order, so only the first
                    // one present is offered. If both "QubeXLObject" and "Table" data are on the
                    // clipboard, only the QubeXLObject paste entries can appear.
                    if (Clipboard.ContainsData("QubeXLObject"))
                    {
                        // A container target gets a single Import entry. A target of the same kind
                        // as the clipboard content gets a submenu of paste modes instead.
                        if (clipboardActions.Item is Model || clipboardActions.Item is ObjectCollection)
                        {
                            var itemImportFrom = new DevExpress.Utils.Menu.DXMenuItem("Import From Clipboard", InsertItemFromMenu, ImageResources.GetBitmap24()) { Tag = clipboardActions.Item };
                            e.Menu.Items.Add(itemImportFrom);
                        }
                        else
                        if (clipboardActions.Item is QubeXLObject)
                        {
                            // All three paste modes share InsertItemFromMenu and the same Tag, so
                            // the clicked menu item itself is the only thing that differs between
                            // them. Only this QubeXLObject case offers Paste Compare.
                            DXSubMenuItem itemImportFrom1 = new DevExpress.Utils.Menu.DXSubMenuItem("Import From Clipboard") { };
                            itemImportFrom1.ImageOptions.Image = ImageResources.GetBitmap24();
                            var itemImportFrom1B = new DevExpress.Utils.Menu.DXMenuItem("Paste Replace", InsertItemFromMenu, ImageResources.GetBitmap05()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1B);
                            var itemImportFrom1C = new DevExpress.Utils.Menu.DXMenuItem("Paste Copy", InsertItemFromMenu, ImageResources.GetBitmap19()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1C);
                            var itemImportFrom1D = new DevExpress.Utils.Menu.DXMenuItem("Paste Compare", InsertItemFromMenu, ImageResources.GetBitmap04()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1D);
                            e.Menu.Items.Add(itemImportFrom1);
                        }
                    }
                    else if (Clipboard.ContainsData("Table"))
                    {
                        // Table data can go into a QubeXLObject or its table collection as a
                        // single import, or onto an existing Table with the replace or copy
                        // choice.
                        if (clipboardActions.Item is QubeXLObject || clipboardActions.Item is QubeXLObject.TableCollection)
                        {
                            var itemImportFrom = new DevExpress.Utils.Menu.DXMenuItem("Import From Clipboard", InsertItemFromMenu, ImageResources.GetBitmap24()) { Tag = clipboardActions.Item };
                            e.Menu.Items.Add(itemImportFrom);
                        }
                        else
                        if (clipboardActions.Item is Table)
                        {
                            DXSubMenuItem itemImportFrom1 = new DevExpress.Utils.Menu.DXSubMenuItem("Import From Clipboard") { };
                            itemImportFrom1.ImageOptions.Image = ImageResources.GetBitmap24();
                            var itemImportFrom1B = new DevExpress.Utils.Menu.DXMenuItem("Paste Replace", InsertItemFromMenu, ImageResources.GetBitmap05()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1B);
                            var itemImportFrom1C = new DevExpress.Utils.Menu.DXMenuItem("Paste Copy", InsertItemFromMenu, ImageResources.GetBitmap04()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1C);
                            e.Menu.Items.Add(itemImportFrom1);
                        }
                    }
                    else if (Clipboard.ContainsData("Dashboard"))
                    {
                        // Follows the same container-versus-same-type split for dashboard data.
                        // The collection, the object, and a Dashboard node are the only targets.
                        if (clipboardActions.Item is QubeXLObject || clipboardActions.Item is QubeXLObject.DashboardCollection)
                        {
                            var itemImportFrom = new DevExpress.Utils.Menu.DXMenuItem("Import From Clipboard", InsertItemFromMenu, ImageResources.GetBitmap24()) { Tag = clipboardActions.Item };
                            e.Menu.Items.Add(itemImportFrom);
                        }
                        else
                        if (clipboardActions.Item is Dashboard)
                        {
                            DXSubMenuItem itemImportFrom1 = new DevExpress.Utils.Menu.DXSubMenuItem("Import From Clipboard") { };
                            itemImportFrom1.ImageOptions.Image = ImageResources.GetBitmap24();
                            var itemImportFrom1B = new DevExpress.Utils.Menu.DXMenuItem("Paste Replace", InsertItemFromMenu, ImageResources.GetBitmap05()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1B);
                            var itemImportFrom1C = new DevExpress.Utils.Menu.DXMenuItem("Paste Copy", InsertItemFromMenu, ImageResources.GetBitmap04()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1C);
                            e.Menu.Items.Add(itemImportFrom1);
                        }
                    }
                    else if (Clipboard.ContainsData("Column"))
                    {
                        // Column data targets a Table or its column collection, or an existing
                        // Column through the replace/copy submenu.
                        if (clipboardActions.Item is Table || clipboardActions.Item is ArrayStringDictionary<Column>)
                        {
                            var itemImportFrom = new DevExpress.Utils.Menu.DXMenuItem("Import From Clipboard", InsertItemFromMenu, ImageResources.GetBitmap24()) { Tag = clipboardActions.Item };
                            e.Menu.Items.Add(itemImportFrom);
                        }
                        else
                        if (clipboardActions.Item is Column)
                        {
                            DXSubMenuItem itemImportFrom1 = new DevExpress.Utils.Menu.DXSubMenuItem("Import From Clipboard") { };
                            itemImportFrom1.ImageOptions.Image = ImageResources.GetBitmap24();
                            var itemImportFrom1B = new DevExpress.Utils.Menu.DXMenuItem("Paste Replace", InsertItemFromMenu, ImageResources.GetBitmap05()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1B);
                            var itemImportFrom1C = new DevExpress.Utils.Menu.DXMenuItem("Paste Copy", InsertItemFromMenu, ImageResources.GetBitmap04()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1C);
                            e.Menu.Items.Add(itemImportFrom1);
                        }
                    }
                    else if (Clipboard.ContainsData("BinarySerializableListColumn"))
                    {
                        // Handles the serialized column list format with exactly the same targets
                        // as single Column data, so a multi-column copy can be pasted where one
                        // column can.
                        if (clipboardActions.Item is Table || clipboardActions.Item is ArrayStringDictionary<Column>)
                        {
                            var itemImportFrom = new DevExpress.Utils.Menu.DXMenuItem("Import From Clipboard", InsertItemFromMenu, ImageResources.GetBitmap24()) { Tag = clipboardActions.Item };
                            e.Menu.Items.Add(itemImportFrom);
                        }
                        else
                        if (clipboardActions.Item is Column)
                        {
                            DXSubMenuItem itemImportFrom1 = new DevExpress.Utils.Menu.DXSubMenuItem("Import From Clipboard") { };
                            itemImportFrom1.ImageOptions.Image = ImageResources.GetBitmap24();
                            var itemImportFrom1B = new DevExpress.Utils.Menu.DXMenuItem("Paste Replace", InsertItemFromMenu, ImageResources.GetBitmap05()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1B);
                            var itemImportFrom1C = new DevExpress.Utils.Menu.DXMenuItem("Paste Copy", InsertItemFromMenu, ImageResources.GetBitmap04()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1C);
                            e.Menu.Items.Add(itemImportFrom1);
                        }
                    }
                    else if (Clipboard.ContainsData("CollectionOfFormula"))
                    {
                        // Formula collection data targets a Table or a formula collection
                        // directly, or an existing Formula for replace/copy.
                        if (clipboardActions.Item is Table || clipboardActions.Item is ArrayStringDictionary<Formula>)
                        {
                            var itemImportFrom = new DevExpress.Utils.Menu.DXMenuItem("Import From Clipboard", InsertItemFromMenu, ImageResources.GetBitmap24()) { Tag = clipboardActions.Item };
                            e.Menu.Items.Add(itemImportFrom);
                        }
                        else
                        if (clipboardActions.Item is Formula)
                        {
                            DXSubMenuItem itemImportFrom1 = new DevExpress.Utils.Menu.DXSubMenuItem("Import From Clipboard") { };
                            itemImportFrom1.ImageOptions.Image = ImageResources.GetBitmap24();
                            var itemImportFrom1B = new DevExpress.Utils.Menu.DXMenuItem("Paste Replace", InsertItemFromMenu, ImageResources.GetBitmap05()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1B);
                            var itemImportFrom1C = new DevExpress.Utils.Menu.DXMenuItem("Paste Copy", InsertItemFromMenu, ImageResources.GetBitmap04()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1C);
                            e.Menu.Items.Add(itemImportFrom1);
                        }
                    }
                    else if (Clipboard.ContainsData("CollectionOfAL"))
                    {
                        // AL collection data follows the formula pattern: a Table or AL collection
                        // imports directly, and an ALModel node gets replace/copy.
                        if (clipboardActions.Item is Table || clipboardActions.Item is ArrayStringDictionary<ALModel>)
                        {
                            var itemImportFrom = new DevExpress.Utils.Menu.DXMenuItem("Import From Clipboard", InsertItemFromMenu, ImageResources.GetBitmap24()) { Tag = clipboardActions.Item };
                            e.Menu.Items.Add(itemImportFrom);
                        }
                        else
                        if (clipboardActions.Item is ALModel)
                        {
                            DXSubMenuItem itemImportFrom1 = new DevExpress.Utils.Menu.DXSubMenuItem("Import From Clipboard") { };
                            itemImportFrom1.ImageOptions.Image = ImageResources.GetBitmap24();
                            var itemImportFrom1B = new DevExpress.Utils.Menu.DXMenuItem("Paste Replace", InsertItemFromMenu, ImageResources.GetBitmap05()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1B);
                            var itemImportFrom1C = new DevExpress.Utils.Menu.DXMenuItem("Paste Copy", InsertItemFromMenu, ImageResources.GetBitmap04()) { Tag = clipboardActions.Item };
                            itemImportFrom1.Items.Add(itemImportFrom1C);
                            e.Menu.Items.Add(itemImportFrom1);
                        }
                    }
                }
                else if (this.treeList.Selection.All(IsColumnNode))
                {
                    // The nested initializer "ImageOptions = { Image = ... }" sets Image on the
                    // item's existing ImageOptions object instead of assigning a new one.
                    var itemDetaild42 = new DXSubMenuItem("Edit Item") { BeginGroup = true, ImageOptions = { Image = ImageResources.GetBitmap14() } };
                    e.Menu.Items.Add(itemDetaild42);
                    itemDetaild42.Items.Add(new DXMenuItem("Rename", CopySelectedNames, ImageResources.GetBitmap14()));
                    itemDetaild42.Items.Add(new DXMenuItem("Delete", CopySelectedScripts, ImageResources.GetBitmap14()));

                    // The Tag bundles every selected node's value into one
                    // BinarySerializableList<Column>. Cast<Column> depends on IsColumnNode having
                    // accepted each node, because any value that is not a Column would throw while
                    // the list is built.
                    itemDetaild42.Items.Add(new DXMenuItem("Export To Formalism", EnableSerialization, ImageResources.GetBitmap14())
                    {
                        Tag = new BinarySerializableList<Column>(this.treeList.Selection.Select(GetNodeValue).Cast<Column>())
                    });
                }

                // Added for every node menu, whether the selection is single, all columns, or
                // mixed. These entries have no Tag and do not depend on the clicked object. The
                // first two labels are looked up through ResourceStrings.fu.
                var itemDetaild43 = new DXSubMenuItem("Generate") { BeginGroup = true, ImageOptions = { Image = ImageResources.GetBitmap13() } };
                e.Menu.Items.Add(itemDetaild43);
                itemDetaild43.Items.Add(new DXMenuItem(ResourceStrings.fu(-550217434), ShowStoryBoardOn, ImageResources.GetBitmap07()));
                itemDetaild43.Items.Add(new DXMenuItem(ResourceStrings.fu(-550217462), ShowStoryBoardOff, ImageResources.GetBitmap08()));
                itemDetaild43.Items.Add(new DXMenuItem("Refresh Tree", ResetStoryBoardVisibility, ImageResources.GetBitmap06()));
            }
        }
    }
}
