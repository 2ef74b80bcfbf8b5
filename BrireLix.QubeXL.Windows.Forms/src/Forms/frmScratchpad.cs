/*
 * Holds the state of a spreadsheet scratchpad window, a DevExpress XtraForm. The state is a
 * window-state helper, a model reference, a component container, a SpreadsheetControl with its
 * formula bar and splitter, and a ribbon whose pages, groups and command items act on that grid.
 * Apart from components, which is set to null, no field here is given a value, so each reference
 * is null until a member of the form assigns it. Because the class is partial, these fields join
 * the other declarations of frmScratchpad in one type, and any member of that type can reach them.
 * The using directive makes the types of BrireLix.Spatial.VU available by simple name.
 * PersistWindowState is the only field type written without a namespace, so it is the one name
 * that lookup can resolve through that directive or through the enclosing namespaces.
 */
using BrireLix.Spatial.VU;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
	public partial class frmScratchpad : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// This field holds the window-state object, so it stays reachable for as long as the form
		/// does.
		/// </summary>
		private PersistWindowState persistWindowState;
		/// <summary>
		/// Like every reference field, this starts as null and stays null until a member of the
		/// form assigns it, so any use must expect that.
		/// </summary>
		private BrireLix.QubeXL.Objects.Model model;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The fields from here on are the designer-generated parts of the form: the spreadsheet
		/// grid, the ribbon with its pages, groups and command items, the controller that connects
		/// them, and the formula bar. The numbered names are the designer's defaults. Renaming or
		/// removing a field means the designer-generated setup that builds and wires it must change
		/// with it.
		/// </summary>
		private DevExpress.XtraSpreadsheet.SpreadsheetControl spreadsheetControl1;
		/// <summary>
		/// The ribbon hosts every page, page category and bar item declared below. In XtraBars a
		/// bar item appears on a page group only when it also belongs to this ribbon's item
		/// collection.
		/// </summary>
		private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
		/// <summary>
		/// SpreadsheetCommandBarButtonItem is a ribbon button whose action is the spreadsheet
		/// command named by its CommandName property. What spreadsheetCommandBarButtonItem3 through
		/// spreadsheetCommandBarButtonItem17 do is therefore set by that property and not by the
		/// number in the field name. Giving a button a different command means changing its
		/// CommandName, not its field.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem3;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem4;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem5;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem6;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem7;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem8;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem9;
		/// <summary>
		/// The numbers in this first run start at 3 and climb without a gap to 17, but the sequence
		/// is not kept across the class. Buttons 18 and 19 come after the font items, 26 is
		/// declared before 24 and 25, and later runs jump to the 340s. A number says nothing about
		/// where a button sits on the ribbon.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem10;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem11;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem12;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem13;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem14;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem15;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem16;
		/// <summary>
		/// spreadsheetCommandBarButtonItem17 ends the first run of plain buttons, and a
		/// BarButtonGroup follows it. A button group lists its own item links, so the buttons
		/// declared just before a group are not its contents because of where they are written.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem17;
		/// <summary>
		/// A BarButtonGroup packs several small items into one compact row inside a ribbon page
		/// group. The numbered groups keep the designer's default names.
		/// </summary>
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup1;
		/// <summary>
		/// This is a bar edit item. Its drop-down editor comes from the repository item on the next
		/// line, which must stay registered with the ribbon for the editor to show.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChangeFontNameItem changeFontNameItem;
		/// <summary>
		/// A repository item is an editor template, not a live control. The bar edit item builds
		/// its in-place editor from it when the editor is shown. RepositoryItemFontEdit offers font
		/// family names, so the value that changeFontNameItem carries is a font name rather than a
		/// font object.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit repositoryItemFontEditChangeFontName;
		/// <summary>
		/// This is paired with the size editor on the next line, just as the font name item is
		/// paired with its font editor.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChangeFontSizeItem changeFontSizeItem;
		/// <summary>
		/// This size editor comes from the DevExpress.XtraSpreadsheet.Design namespace. The font
		/// name editor is a general XtraEditors repository item, so the two editors are separate
		/// types and are set up separately even though their items sit side by side.
		/// </summary>
		private DevExpress.XtraSpreadsheet.Design.RepositoryItemSpreadsheetFontSizeEdit repositoryItemSpreadsheetFontSizeEditChangeFontSize;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem18;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem19;
		/// <summary>
		/// barButtonGroup2 is the second of the ten numbered button groups declared in this class,
		/// barButtonGroup1 to barButtonGroup10. Like the others, it packs whichever items its links
		/// name.
		/// </summary>
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup2;
		/// <summary>
		/// SpreadsheetCommandBarCheckItem builds on the XtraBars check item, so it has a Checked
		/// value and a GroupIndex. Check items that share a nonzero GroupIndex act as one radio
		/// set, and checking one clears the rest. The command that check items 1 to 4 toggle is
		/// named by their CommandName, not by their numbers.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem1;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem2;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem3;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem4;
		/// <summary>
		/// barButtonGroup3 comes right after the four check items. Whether those toggles are packed
		/// into it depends on the group's links, not on their being declared next to it.
		/// </summary>
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup3;
		/// <summary>
		/// The border commands declared after this are spreadsheet command items. Each one runs
		/// through the bar controller against the current selection in the grid.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItemChangeBorders;
		/// <summary>
		/// The bottom border button is the first of thirteen buttons declared for the border sub
		/// item. A sub item holds links to these buttons rather than owning them, so a button must
		/// also be an item of the ribbon for its entry in the sub menu to appear.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersBottom;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersTop;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersLeft;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersRight;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersNone;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersAll;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersOutside;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersInside;
		/// <summary>
		/// The last five border buttons are the same SpreadsheetCommandBarButtonItem type as the
		/// first eight and differ only in the command they run. Another border pattern would be one
		/// more button of this type with its own CommandName, linked into the sub item.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersBottomThick;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersBottomTopThick;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersBottomTopThickDouble;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersTopThickBottomDouble;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItemChangeBordersTop2Bottom2;
		/// <summary>
		/// This colour item and the line-style item below only set the colour and style the border
		/// commands use. They do not draw a border by themselves.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChangeBorderLineColorItem changeBorderLineColorItem;
		/// <summary>
		/// The line-style item shows its choices in the gallery drop-down declared on the next
		/// line. Keep the two together when editing.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChangeBorderLineStyleItem changeBorderLineStyleItem;
		/// <summary>
		/// CommandBarGalleryDropDown is a popup that hosts a gallery of choices. It is a component
		/// separate from the item that opens it, so it has to be created and attached to
		/// changeBorderLineStyleItem as its drop-down for the list of line styles to open.
		/// </summary>
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown changeBorderLineStylesGalleryDropDown;
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup4;
		/// <summary>
		/// The fill colour item and the font colour item declared next act on different parts of
		/// the selected cells, the cell background and the text. They are separate commands even
		/// though they are declared together, likely inside the same button group.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChangeCellFillColorItem changeCellFillColorItem;
		private DevExpress.XtraSpreadsheet.UI.ChangeFontColorItem changeFontColorItem;
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup5;
		/// <summary>
		/// Check items 5 to 7, and 8 to 10 further down, are declared in sets of three, each set
		/// followed by a button group. A shared nonzero GroupIndex within a set would make it a
		/// single choice of three, while without one each toggle stands alone.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem5;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem6;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem7;
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup6;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem8;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem9;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem10;
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup7;
		/// <summary>
		/// Buttons 20 and 21 come between barButtonGroup7 and the grid lines check item. As with
		/// the other numbered buttons, their commands come from CommandName.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem20;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem21;
		/// <summary>
		/// Like every check item here, this box's checked state follows the active sheet through
		/// the bar controller. No separate flag has to be kept in step.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem showGridLines;
		/// <summary>
		/// spreadsheetCommandBarSubItem15 is the first sub item with a number in its name. The sub
		/// item numbers jump widely, with 1, 4, 5, 15, 19, 25 and on up to 131, so like the button
		/// numbers they give no menu order.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem15;
		/// <summary>
		/// Check item 11 and buttons 22 and 23 are declared between sub item 15 and addChartSheet.
		/// A sub item opens only the items its links name, so nearness in this list places nothing
		/// in its menu.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem11;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem22;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem23;
		/// <summary>
		/// addChartSheet has a descriptive name among numbered neighbours, but its type is still a
		/// plain command button. What it adds is decided by its command, as with the numbered
		/// buttons.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem addChartSheet;
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup8;
		/// <summary>
		/// The number format item edits through the popup gallery repository item on the next line.
		/// Both have to stay in place for the drop-down to work.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChangeNumberFormatItem changeNumberFormatItem;
		/// <summary>
		/// RepositoryItemPopupGalleryEdit is a popup editor whose popup is a gallery, unlike the
		/// font editors above. The number format item therefore offers its choices as gallery
		/// entries in a drop-down.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemPopupGalleryEdit repositoryItemPopupGalleryEditChangeNumberFormat;
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup9;
		/// <summary>
		/// The sub item named Toolbar is followed by seven buttons with descriptive names: four
		/// whose names begin with show and three whose names begin with
		/// clearConditionalFormattingRules. A name shared with the sub item does not attach a
		/// button to it; only the sub item's links do.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItemToolbar;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem showCellFunctionTooltipToolbarItem;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem showRecentlyUsedFunctionsTooltipToolbarItem;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem showCellReferenceTooltipToolbarItem;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem showDefinedNamesTooltipToolbarItem;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem clearConditionalFormattingRulesSheetToolbarItem;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem clearConditionalFormattingRulesTableToolbarItem;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem clearConditionalFormattingRulesPivotToolbarItem;
		/// <summary>
		/// spreadsheetCommandBarButtonItem26 is declared before buttons 24 and 25. The order is
		/// harmless in C# because these fields have no initializers, so their declaration order
		/// runs no code and fixes nothing at runtime.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem26;
		/// <summary>
		/// barButtonGroup10 is the last of the ten numbered button groups. Buttons 24 and 25 and
		/// the sub items after it are declared past it but belong to it only if its links name
		/// them.
		/// </summary>
		private DevExpress.XtraBars.BarButtonGroup barButtonGroup10;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem24;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem25;
		/// <summary>
		/// Sub items 1 and 4 are declared back to back with no buttons between them. Buttons 29 to
		/// 32 and 41 to 43 follow, then sub item 5 with buttons 44 to 46 and 48 to 50.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem1;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem4;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem29;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem30;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem31;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem32;
		/// <summary>
		/// The jump from button 32 to button 41 is only a gap in the naming, and no field is
		/// declared between them. In the same way, button 47 is absent between 46 and 48.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem41;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem42;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem43;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem5;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem44;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem45;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem46;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem48;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem49;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem50;
		/// <summary>
		/// Each gallery drop-down item is declared next to the CommandBarGalleryDropDown that holds
		/// its gallery. Add or remove them in pairs so that no item is left without its drop-down.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem1;
		/// <summary>
		/// commandBarGalleryDropDown1 is the popup for the gallery item declared just before it. In
		/// all three pairs here the numbers match, 1 with 1, 2 with 2 and 3 with 3, so a pair
		/// attached to the wrong popup stands out when the two numbers differ.
		/// </summary>
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown1;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem2;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown2;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem3;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown3;
		/// <summary>
		/// Button 33 is followed by sub item 19 with buttons 34 to 36. These are declared just
		/// before the format-as-table gallery.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem33;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem19;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem34;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem35;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem36;
		/// <summary>
		/// The format-as-table item opens the gallery drop-down on the next line, which lists the
		/// table styles available to the selection.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.GalleryFormatAsTableItem galleryFormatAsTableItem;
		/// <summary>
		/// galleryDropDownFormatAsTable is named after its item rather than numbered, so its
		/// pairing with galleryFormatAsTableItem can be checked by name alone.
		/// </summary>
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownFormatAsTable;
		/// <summary>
		/// This gallery shows cell styles directly on the ribbon, so it has no separate drop-down
		/// field.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.GalleryChangeStyleItem galleryChangeStyleItem;
		/// <summary>
		/// Sub item 43 is followed by eight buttons, 73 to 80. Sub item 44 has six, 81 to 86, sub
		/// item 48 has five, 87 to 91, and sub item 49 has eight, 92 to 99. This grouping is only a
		/// matter of declaration order: the menu a sub item opens is its own list of item links.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem43;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem73;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem74;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem75;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem76;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem77;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem78;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem79;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem80;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem44;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem81;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem82;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem83;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem84;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem85;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem86;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem48;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem87;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem88;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem89;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem90;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem91;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem49;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem92;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem93;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem94;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem95;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem96;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem97;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem98;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem99;
		/// <summary>
		/// This sets the colour of the active sheet's tab, not of any cells.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChangeSheetTabColorItem changeSheetTabColorItem;
		/// <summary>
		/// Button 106 sits between the sheet tab colour item and the sheet headers check item. Its
		/// command is not implied by either neighbour.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem106;
		/// <summary>
		/// This toggle affects only the row and column headers of the active sheet.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem showSheetHeadersItem;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem107;
		/// <summary>
		/// Sub item 50 is followed by five buttons, 108 to 112, and sub item 51 by four, 113 to
		/// 116. Sub item 52 has six, 120 to 125, and sub item 54 has ten, 130 to 139. Buttons 117
		/// to 119 are not in this run, and 117 appears much further down.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem50;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem108;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem109;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem110;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem111;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem112;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem51;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem113;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem114;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem115;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem116;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem52;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem120;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem121;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem122;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem123;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem124;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem125;
		/// <summary>
		/// Sub item 53 is followed by buttons 126 and 127, check item 90 and buttons 128 and 129.
		/// It is the only sub item in this run with a check item next to its buttons, so if that
		/// toggle is in its menu, the entry shows a checked state while the others are plain
		/// commands.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem53;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem126;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem127;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem90;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem128;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem129;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem54;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem130;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem131;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem132;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem133;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem134;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem135;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem136;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem137;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem138;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem139;
		/// <summary>
		/// The chart-type buttons from here to the bubble chart each open their own gallery
		/// drop-down, declared right after each one. The chosen chart type is inserted from the
		/// current cell selection.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownChartLine;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownChartLine;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownChartBar;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownChartBar;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItemPieChart;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownPieChart;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItemArea;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownArea;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItemScatter;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownScatter;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItemStock;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownStock;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItemSurface;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownSurface;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItemRadar;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownRadar;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItemBubble;
		/// <summary>
		/// The bubble pair ends the chart gallery pairs. There are nine of them, in the order line,
		/// bar, pie, area, scatter, stock, surface, radar and bubble, and each drop-down field is
		/// named after its item, so the pairing can be checked by name.
		/// </summary>
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown galleryDropDownBubble;
		/// <summary>
		/// Select-data and change-type work on a selected chart. Through the bar controller, they
		/// are disabled while no chart is selected.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem chartSelectData;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem chartChangeType;
		/// <summary>
		/// Sub item 89 is followed by check items 260 to 262 and button 348. Sub item 111 is next,
		/// followed by check items 263 and 264 and the paper kind item.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem89;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem260;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem261;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem262;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem348;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem111;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem263;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem264;
		/// <summary>
		/// PageSetupPaperKindItem is a library item that lists paper sizes for page setup. Like the
		/// other page setup items, it changes printed output rather than the grid on screen.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.PageSetupPaperKindItem pageSetupPaperKindItem45;
		/// <summary>
		/// Sub item 114 is followed by buttons 351 to 354 and then check items 265 to 268. That is
		/// four buttons and four toggles, declared after one sub item.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem114;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem351;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem352;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem353;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem354;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem265;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem266;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem267;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem268;
		/// <summary>
		/// Sub items 117 and 118 are each followed by two buttons, 357 and 358 and then 359 and
		/// 360. Sub item 119 is followed directly by the function category items rather than by
		/// buttons.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem117;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem357;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem358;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem118;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem359;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem360;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem119;
		/// <summary>
		/// Each function category item lists the worksheet functions of one category. Picking a
		/// function inserts it into the active cell through the spreadsheet control.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.FunctionsFinancialItem functionsFinancialItem;
		private DevExpress.XtraSpreadsheet.UI.FunctionsLogicalItem functionsLogicalItem;
		private DevExpress.XtraSpreadsheet.UI.FunctionsTextItem functionsTextItem;
		private DevExpress.XtraSpreadsheet.UI.FunctionsDateAndTimeItem functionsDateAndTimeItem;
		private DevExpress.XtraSpreadsheet.UI.FunctionsLookupAndReferenceItem functionsLookupAndReferenceItem;
		private DevExpress.XtraSpreadsheet.UI.FunctionsMathAndTrigonometryItem functionsMathAndTrigonometryItem;
		/// <summary>
		/// spreadsheetCommandBarSubItem25 is declared between the math item and the statistical
		/// item. Its type is a sub item, which holds links to other items and has no function list
		/// of its own, unlike the category items around it.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem25;
		private DevExpress.XtraSpreadsheet.UI.FunctionsStatisticalItem functionsStatisticalItem;
		private DevExpress.XtraSpreadsheet.UI.FunctionsEngineeringItem functionsEngineeringItem;
		private DevExpress.XtraSpreadsheet.UI.FunctionsInformationItem functionsInformationItem;
		private DevExpress.XtraSpreadsheet.UI.FunctionsCompatibilityItem functionsCompatibilityItem;
		/// <summary>
		/// The web functions item ends the eleven category items, which run from financial to web
		/// with sub item 25 among them. The insert-function and auto-sum buttons follow.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.FunctionsWebItem functionsWebItem;
		/// <summary>
		/// Insert-function opens the function dialog. Auto-sum inserts a sum formula over a range
		/// next to the selection.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem insertFunctionItem;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem autoSum;
		/// <summary>
		/// This list shows the defined names of the loaded workbook, so it is empty when the
		/// workbook has none.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.DefinedNameListItem definedNameListItem;
		/// <summary>
		/// Button 60 and check item 87 come after the defined name list. Sub item 31 is then
		/// followed by check items 88 and 89, so that sub item's neighbours are toggles rather than
		/// buttons.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem60;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem87;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem31;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem88;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem89;
		/// <summary>
		/// Buttons 61 and 62 lead into sub item 37 with buttons 63 to 65, sub item 38 with 67 and
		/// 68, and sub item 39 with 69 to 72. There is no button 66 between 65 and 67 in this list.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem61;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem62;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem37;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem63;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem64;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem65;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem38;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem67;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem68;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem39;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem69;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem70;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem71;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem72;
		/// <summary>
		/// Buttons 140 to 144 and 361 to 368 follow, then sub item 120 with buttons 100 to 105 and
		/// 117. Here the numbering both leaps ahead and falls back, so position in this list, not
		/// number, is the only order it shows.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem140;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem141;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem142;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem143;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem144;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem361;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem362;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem363;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem364;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem365;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem366;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem367;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem368;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem120;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem100;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem101;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem102;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem103;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem104;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem105;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem117;
		/// <summary>
		/// GalleryChartLayoutItem and GalleryChartStyleItem are in-ribbon galleries. Their type
		/// names match the layouts and styles page groups declared later under Chart Tools, and
		/// they act on a selected chart.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.GalleryChartLayoutItem galleryChartLayoutItem;
		private DevExpress.XtraSpreadsheet.UI.GalleryChartStyleItem galleryChartStyleItem;
		/// <summary>
		/// Button 145 is followed by three sub items with gallery pairs. Sub item 57 has pairs 4
		/// and 5, sub item 58 has pairs 6 to 8, and sub item 55 has pairs 9 to 14.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem145;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem57;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem4;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown4;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem5;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown5;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem58;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem6;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown6;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem7;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown7;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem8;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown8;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem55;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem9;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown9;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem10;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown10;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem11;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown11;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem12;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown12;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem13;
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown13;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem spreadsheetCommandBarButtonGalleryDropDownItem14;
		/// <summary>
		/// With this pair, the numbered gallery pairs run from 1 to 14 with no gap, and each
		/// drop-down's number matches its item's number. A fifteenth pair would follow the same
		/// pattern.
		/// </summary>
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown commandBarGalleryDropDown14;
		/// <summary>
		/// The table quick-style gallery item and its drop-down follow the same one-to-one pairing
		/// as the other gallery drop-down items.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonGalleryDropDownItem formulasTableColumnsQuickStyleGalleryDropDownItem;
		/// <summary>
		/// This is the one gallery pair after the numbered ones. Its item and drop-down share the
		/// prefix formulasTableColumnsQuickStyle, so they can be matched by name.
		/// </summary>
		private DevExpress.XtraBars.Commands.CommandBarGalleryDropDown formulasTableColumnsQuickStyleGalleryDropDown;
		/// <summary>
		/// The caption item and the rename item together make up the table name box. The text edit
		/// repository item below supplies its editor, and a new name applies to the selected table.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.RenameTableItemCaption renameTableItemCaption;
		private DevExpress.XtraSpreadsheet.UI.RenameTableItem renameTableItem;
		/// <summary>
		/// RepositoryItemTextEdit is a single-line text editor. The rename item shows it in place,
		/// so a table name is typed straight on the ribbon.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditRenameTable;
		/// <summary>
		/// Check items 269 to 275, seven toggles, are declared before the table styles gallery.
		/// Their place next to the table style options group's type name is a matter of order only:
		/// a page group lists its own item links.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem269;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem270;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem271;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem272;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem273;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem274;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem275;
		/// <summary>
		/// Table styles and pivot styles each have their own in-ribbon gallery. These galleries act
		/// only while a table or a pivot table is selected.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.GalleryTableStylesItem galleryTableStylesItem;
		/// <summary>
		/// Buttons 369 to 375 come first. Sub item 124 then has three buttons, 376 to 378, sub item
		/// 125 has two, 379 and 380, sub item 126 has four, 381 to 384, and sub item 127 has four,
		/// 385 to 388.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem369;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem370;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem371;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem372;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem373;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem374;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem375;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem124;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem376;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem377;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem378;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem125;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem379;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem380;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem126;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem381;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem382;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem383;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem384;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem127;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem385;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem386;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem387;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem388;
		/// <summary>
		/// Check items 276 to 278 sit between sub item 127 and sub item 128. Sub item 128 has
		/// buttons 389 to 391, sub item 129 has 392 to 395, sub item 130 has 396 to 400, and sub
		/// item 131 has 401 and 402.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem276;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem277;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem278;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem128;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem389;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem390;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem391;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem129;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem392;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem393;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem394;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem395;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem130;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem396;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem397;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem398;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem399;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem400;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarSubItem spreadsheetCommandBarSubItem131;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem401;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarButtonItem spreadsheetCommandBarButtonItem402;
		/// <summary>
		/// Check items 279 to 282 are the last numbered toggles. The pivot styles gallery follows,
		/// after which only ribbon categories, pages and groups are declared.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem279;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem280;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem281;
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetCommandBarCheckItem spreadsheetCommandBarCheckItem282;
		/// <summary>
		/// This gallery applies styles to the selected pivot table. With no pivot table selected,
		/// it has nothing to act on.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.GalleryPivotStylesItem galleryPivotStylesItem;
		/// <summary>
		/// Chart Tools is a contextual page category. The ribbon shows it while a chart is selected
		/// and hides it otherwise, so its pages and groups are not always visible.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChartToolsRibbonPageCategory chartToolsRibbonPageCategory;
		/// <summary>
		/// The chart fields are declared with each page followed by its groups. The design page has
		/// five groups, the layout page three and the format page one. A RibbonPage keeps its
		/// groups in its own Groups collection, so this order does not create the nesting.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.ChartsDesignRibbonPage chartsDesignRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.ChartsDesignTypeRibbonPageGroup chartsDesignTypeRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsDesignDataRibbonPageGroup chartsDesignDataRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsDesignLayoutsRibbonPageGroup chartsDesignLayoutsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsDesignStylesRibbonPageGroup chartsDesignStylesRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsDesignLocationRibbonPageGroup chartsDesignLocationRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsLayoutRibbonPage chartsLayoutRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.ChartsLayoutAxesRibbonPageGroup chartsLayoutAxesRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsLayoutLabelsRibbonPageGroup chartsLayoutLabelsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsLayoutAnalysisRibbonPageGroup chartsLayoutAnalysisRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsFormatRibbonPage chartsFormatRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.ChartsFormatArrangeRibbonPageGroup chartsFormatArrangeRibbonPageGroup;
		/// <summary>
		/// Table Tools is shown only while the selection is inside a table.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.TableToolsRibbonPageCategory tableToolsRibbonPageCategory;
		/// <summary>
		/// The table design page is the only page under Table Tools, with four groups: properties,
		/// tools, style options and styles.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.TableToolsDesignRibbonPage tableToolsDesignRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.TablePropertiesRibbonPageGroup tablePropertiesRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.TableToolsRibbonPageGroup tableToolsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.TableStyleOptionsRibbonPageGroup tableStyleOptionsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.TableStylesRibbonPageGroup tableStylesRibbonPageGroup;
		/// <summary>
		/// Drawing Tools and Picture Tools are contextual too. Each one appears only for a selected
		/// shape or picture.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.DrawingToolsRibbonPageCategory drawingToolsRibbonPageCategory;
		/// <summary>
		/// Drawing Tools and Picture Tools each have one page with one arrange group. Both pages
		/// carry an arrange group, but the two groups are different types.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.DrawingFormatRibbonPage drawingFormatRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.DrawingFormatArrangeRibbonPageGroup drawingFormatArrangeRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PictureToolsRibbonPageCategory pictureToolsRibbonPageCategory;
		private DevExpress.XtraSpreadsheet.UI.PictureFormatRibbonPage pictureFormatRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.PictureFormatArrangeRibbonPageGroup pictureFormatArrangeRibbonPageGroup;
		/// <summary>
		/// Pivot Table Tools holds both the analyze page and the design page. It appears only while
		/// the selection is inside a pivot table.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.PivotTableToolsRibbonPageCategory pivotTableToolsRibbonPageCategory;
		/// <summary>
		/// Under Pivot Table Tools, the analyze page has seven groups, from pivot table to show,
		/// and the design page has three: layout, style options and styles. These are ten groups on
		/// two pages in one category.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.PivotTableAnalyzeRibbonPage pivotTableAnalyzeRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.PivotTableAnalyzePivotTableRibbonPageGroup pivotTableAnalyzePivotTableRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableAnalyzeActiveFieldRibbonPageGroup pivotTableAnalyzeActiveFieldRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableAnalyzeGroupRibbonPageGroup pivotTableAnalyzeGroupRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableAnalyzeDataRibbonPageGroup pivotTableAnalyzeDataRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableAnalyzeActionsRibbonPageGroup pivotTableAnalyzeActionsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableAnalyzeCalculationsRibbonPageGroup pivotTableAnalyzeCalculationsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableAnalyzeShowRibbonPageGroup pivotTableAnalyzeShowRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableDesignRibbonPage pivotTableDesignRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.PivotTableDesignLayoutRibbonPageGroup pivotTableDesignLayoutRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableDesignPivotTableStyleOptionsRibbonPageGroup pivotTableDesignPivotTableStyleOptionsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PivotTableDesignPivotTableStylesRibbonPageGroup pivotTableDesignPivotTableStylesRibbonPageGroup;
		/// <summary>
		/// This page and the group fields under it, down to the zoom and window groups, are the
		/// fixed tabs. They are always visible, unlike the contextual categories above.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.FileRibbonPage fileRibbonPage;
		/// <summary>
		/// The File page holds the common and info groups. The home page that follows has seven
		/// groups, from clipboard to editing, and the insert page has five, from tables to symbols.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.CommonRibbonPageGroup commonRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.InfoRibbonPageGroup infoRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.HomeRibbonPage homeRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.ClipboardRibbonPageGroup clipboardRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.FontRibbonPageGroup fontRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.AlignmentRibbonPageGroup alignmentRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.NumberRibbonPageGroup numberRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.StylesRibbonPageGroup stylesRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.CellsRibbonPageGroup cellsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.EditingRibbonPageGroup editingRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.InsertRibbonPage insertRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.TablesRibbonPageGroup tablesRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.IllustrationsRibbonPageGroup illustrationsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChartsRibbonPageGroup chartsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.LinksRibbonPageGroup linksRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.SymbolsRibbonPageGroup symbolsRibbonPageGroup;
		/// <summary>
		/// The page layout groups change page setup and print options, which take effect when
		/// printing or exporting. They do not change how the grid looks on screen.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.PageLayoutRibbonPage pageLayoutRibbonPage;
		/// <summary>
		/// The page layout page has four groups: setup, show, print and arrange. The arrange
		/// group's type has no PageSetup prefix, unlike the other three.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.PageSetupRibbonPageGroup pageSetupRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PageSetupShowRibbonPageGroup pageSetupShowRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.PageSetupPrintRibbonPageGroup pageSetupPrintRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ArrangeRibbonPageGroup arrangeRibbonPageGroup;
		/// <summary>
		/// The formula groups cover the function library, defined names, auditing and calculation
		/// options. They act on the workbook loaded in the spreadsheet control.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.FormulasRibbonPage formulasRibbonPage;
		/// <summary>
		/// The formulas page has four groups: function library, defined names, auditing and
		/// calculation. Data has three groups, review two and view three.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.FunctionLibraryRibbonPageGroup functionLibraryRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.FormulaDefinedNamesRibbonPageGroup formulaDefinedNamesRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.FormulaAuditingRibbonPageGroup formulaAuditingRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.FormulaCalculationRibbonPageGroup formulaCalculationRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.DataRibbonPage dataRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.SortAndFilterRibbonPageGroup sortAndFilterRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.DataToolsRibbonPageGroup dataToolsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.OutlineRibbonPageGroup outlineRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ReviewRibbonPage reviewRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.CommentsRibbonPageGroup commentsRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ChangesRibbonPageGroup changesRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ViewRibbonPage viewRibbonPage;
		private DevExpress.XtraSpreadsheet.UI.ShowRibbonPageGroup showRibbonPageGroup;
		private DevExpress.XtraSpreadsheet.UI.ZoomRibbonPageGroup zoomRibbonPageGroup;
		/// <summary>
		/// The window group is the last page group field. Across the fixed pages there are eight
		/// pages with thirty groups between them, and the controller, formula bar and splitter
		/// declared next are not ribbon parts.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.WindowRibbonPageGroup windowRibbonPageGroup;
		/// <summary>
		/// The bar controller links every command item to the spreadsheet control. It runs each
		/// item's command and refreshes its enabled and checked state as the selection changes. An
		/// item that is not registered with the controller has no action.
		/// </summary>
		private DevExpress.XtraSpreadsheet.UI.SpreadsheetBarController spreadsheetBarController;
		/// <summary>
		/// The formula bar shows and edits the content of the active cell in the spreadsheet
		/// control it is bound to.
		/// </summary>
		private DevExpress.XtraSpreadsheet.SpreadsheetFormulaBar spreadsheetFormulaBar1;
		/// <summary>
		/// In Windows Forms, a splitter resizes the control docked right before it on the same
		/// edge. The docking and child order of the formula bar, this splitter and the grid
		/// therefore decide which control is dragged.
		/// </summary>
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
	}
}
