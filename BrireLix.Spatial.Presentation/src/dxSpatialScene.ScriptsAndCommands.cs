/*
 * Wires ribbon, toolbar and menu items of the scene control to scene actions, and builds buttons
 * for user scripts. Most click handlers create a new command object and set it as the current
 * command on SceneView, MainScene or an engine. A few others open a single shared tool window,
 * switch the wireframe draw mode, or push draw and border colour and width into SceneManager.
 * RegisterScripts turns the engine's ScriptItems into ribbon buttons through AddToolBarButton,
 * which uses AddBarManagerCategory, NextItemId and AddItemToRibbonPage. ExecuteScript picks an
 * executor from ScriptLanguages by language and reports failures with ShowMessage instead of
 * letting them escape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Dashboard;
using BrireLix.Spatial.Dashboard.Controls;
using BrireLix.Spatial.Editing;
using BrireLix.Spatial.Modelling;
using BrireLix.Spatial.Presentation.Commands;
using BrireLix.Spatial.Presentation.Controls;
using BrireLix.Spatial.Reporting;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using Scene = BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.VU.Commands;
using BrireLix.SQL.Engine;
using BrireLix.SQL.Recordset;

namespace BrireLix.Spatial.Presentation
{
	public partial class dxSpatialScene : UserControl, ISpatialUIHost, IUINotify, IBusyNotify, IStoryBoard, IViewState
	{
		#region Appearance

		#region Event Handlers

		/// <summary>
		/// Keeps one view-centre window. It scans Application.OpenForms for an open
		/// frmSetViewCenter and activates it if found. Otherwise it creates one bound to
		/// MainScene.Engine, places it at the cursor and shows it owned by MainScene.
		/// </summary>
		private void ShowViewCenterForm(object sender, ItemClickEventArgs e)
		{
			frmSetViewCenter me = null;
			foreach(Form fm in Application.OpenForms)
			{
				if (fm is frmSetViewCenter)
				{
					me = fm as frmSetViewCenter;
					break;
				}
			}

			if(me == null)
			{
				me= new frmSetViewCenter();
				me.Manager = MainScene.Engine;
				me.ShowAtCursor();
				me.Show(MainScene);
			}
			else
			{
				me.Activate();
			}
		}

		/// <summary>
		/// Mirrors the focused scene's WireframeDrawMode onto the three check items, so at most one
		/// of them is checked. With no engine or focused scene the checks are left as they are.
		/// </summary>
		private void UpdateWireframeChecks()
		{
			if (SceneView?.Engine?.FocusedScene == null) return;
			Scene.WireframeDrawModeEnum wmd = SceneView.Engine.FocusedScene.WireframeDrawMode;
			barCheck32.Checked = (wmd == Scene.WireframeDrawModeEnum.Normal) ? true : false;
			barCheck33.Checked = (wmd == Scene.WireframeDrawModeEnum.ViewPlaneSection) ? true : false;
			barCheck34.Checked = (wmd == Scene.WireframeDrawModeEnum.ViewPlaneSectionOnly) ? true : false;
		}

		/// <summary>
		/// Each of the three wireframe handlers changes the mode only when its own item is checked
		/// after the click, so unchecking an item leaves the mode unchanged.
		/// </summary>
		private void SetWireframeSolid(object sender, ItemClickEventArgs e)
		{
			if (SceneView?.Engine?.FocusedScene == null) return;
			if (barCheck32.Checked)
			{
				SceneView.Engine.FocusedScene.WireframeDrawMode = Scene.WireframeDrawModeEnum.Normal;
			}
		}

		private void SetWireframeHiddenLine(object sender, ItemClickEventArgs e)
		{
			if (SceneView?.Engine?.FocusedScene == null) return;
			if (barCheck33.Checked)
			{
				SceneView.Engine.FocusedScene.WireframeDrawMode = Scene.WireframeDrawModeEnum.ViewPlaneSection;
			}
		}

		private void SetWireframeWire(object sender, ItemClickEventArgs e)
		{
			if (SceneView?.Engine?.FocusedScene == null) return;
			if (barCheck34.Checked)
			{
				SceneView.Engine.FocusedScene.WireframeDrawMode = Scene.WireframeDrawModeEnum.ViewPlaneSectionOnly;
			}
		}

		private void SelectScriptsCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new ScriptsCommand( );
		}

		#endregion

		#endregion

		#region Scripting

		/// <summary>
		/// Hidden from designer serialization, so the executor list is set at run time. The setter
		/// replaces the list reference that ExecuteScript searches.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<IScriptExecute> ScriptLanguages
		{
			get { return scriptExecutors; }
			set { scriptExecutors = value; }
		}

		public void ExecuteScript(ScriptItem item)
		{
			// The first executor whose Language equals the item's Language runs the script. With no
			// match the user is told and nothing runs.
			IScriptExecute se = scriptExecutors.Find(delegate(IScriptExecute x) { return x.Language == item.Language; });
			if(se == null)
			{
				ShowMessage("No language handler installed for " + item.Language, MessageBoxIcon.Asterisk);
				return;
			}
			
			try
			{
				se.Execute(item);
			}catch(ScriptExecutionException see)
			{
				// The exception's message, line and column are passed as the three format
				// arguments.
				ShowMessage(string.Format(StringLookup.oh(1294276842), see.Message, see.Line, see.Column), MessageBoxIcon.Asterisk);
			}catch(Exception helpme)
			{
				// Collects the message of the exception and of each exception in its
				// InnerException chain, one per line. For example, "A" wrapping "B" shows "A", a
				// newline, then "B".
				StringBuilder ee = new StringBuilder();
				Exception iee= helpme;
				while (iee != null)
				{
					ee.Append(iee.Message);
					ee.Append(Environment.NewLine);
					iee = iee.InnerException;
				}

				ShowMessage("Error executing script: " + ee.ToString(), MessageBoxIcon.Asterisk);
			}			
		}

		/// <summary>
		/// Forwards to MainScene.Engine, so the script items are held by the engine, not by this
		/// control.
		/// </summary>
		public ScriptItemList ScriptItems
		{
			get { return MainScene.Engine.ScriptItems; }
			set { MainScene.Engine.ScriptItems = value; }
		}

		/// <summary>
		/// Reconciles each script item with its button, so it can be called again after items
		/// change. A visible item without a button gets a new one, and an item that already has one
		/// gets its caption, image and category refreshed. A hidden item's button is removed and
		/// Button is reset to null, so a later call can create it again.
		/// </summary>
		public void RegisterScripts()
		{
			foreach(ScriptItem si in ScriptItems)
			{
				BarButtonItem bb = null;
				if(si.Button == null)
				{
					//add to toolbar
					if(si.Visible)
					{
						bb = AddToolBarButton(si.Page, si.Category, si.Caption, si.Image, RunScriptItemClick);
						// Tag and si.Button link button and item both ways. Later calls check
						// si.Button to choose between creating and updating.
						bb.Tag = si;
						si.Button = bb;
					}
				}
				else
				{
					bb = si.Button as BarButtonItem;
					if(si.Visible)
					{
						bb.Caption = si.Caption;
						bb.Glyph = si.Image;
						bb.Category = AddBarManagerCategory(si.Category);
					}
					else
					{
						// Clearing the links detaches the button from every group or menu that
						// shows it before it leaves the manager.
						bb.Links.Clear();
						si.Button = null;
						bb.Manager.Items.Remove(bb);
						bb = null;
					}
				}

				if(bb != null)
				{
					//needs to come after we've decided whether we want this item
					string[] s = si.ToolTip.Split('\\');
					// The tooltip is rebuilt on each call from ToolTip split at backslashes: the
					// first part becomes the title and the second the body. For example, "Run\Runs
					// the export" gives the title "Run" and the body "Runs the export". Any parts
					// after the second are dropped, and Split always yields at least one element,
					// so a title is always added.
					bb.SuperTip = new SuperToolTip();
					if(s.Length > 0)
					{
						ToolTipTitleItem ttit = new ToolTipTitleItem();
						ttit.Text = s[0];
						bb.SuperTip.Items.Add(ttit);
					}
					if (s.Length > 1)
					{
						ToolTipItem ttit = new ToolTipItem();
						ttit.Text = s[1];
						bb.SuperTip.Items.Add(ttit);
					}
				}
			}
		}

		/// <summary>
		/// Returns the manager category with this name, creating and adding it only when none
		/// exists, so repeated calls share one category.
		/// </summary>
		public BarManagerCategory AddBarManagerCategory(string name)
		{
			int idx = MainRibbon.Manager.Categories.IndexOf(name);
			if(idx < 0)
			{
				BarManagerCategory bmc = new BarManagerCategory(name);
				MainRibbon.Manager.Categories.Add(bmc);
				return bmc;
			}else
			{
				return MainRibbon.Manager.Categories[idx];
			}
		}

		/// <summary>
		/// Reuses the bar whose BarName matches and otherwise creates one on the ribbon's manager.
		/// The dock style is applied in both cases, so calling again with another dock moves an
		/// existing bar.
		/// </summary>
		public DevExpress.XtraBars.Bar AddToolBar(string name, DevExpress.XtraBars.BarDockStyle dock = DevExpress.XtraBars.BarDockStyle.Top)
		{
			DevExpress.XtraBars.Bar tb = null;
			foreach (DevExpress.XtraBars.Bar via in MainRibbon.Manager.Bars)
			{
				if (via.BarName == name)
				{
					tb = via;
					break;
				}
			}

			if (tb == null)
			{
				tb = new DevExpress.XtraBars.Bar(MainRibbon.Manager, name);
				tb.BarName = name;
			}

			tb.DockStyle = dock;
			return tb;
		}

		public DevExpress.XtraBars.BarButtonItem AddToolBarButton(DevExpress.XtraBars.Bar tb, string category, string caption, Image glyph, string script)
		{
			return null;
		}

		/// <summary>
		/// The category argument names both the item category and the ribbon group that the item is
		/// placed in. The Id comes from NextItemId, so it stays above every existing Id.
		/// </summary>
		public DevExpress.XtraBars.BarCheckItem AddToolBarCheckItem(string pageName, string category, string caption, Image glyph, DevExpress.XtraBars.ItemClickEventHandler handler)
		{
			DevExpress.XtraBars.BarCheckItem bb = new DevExpress.XtraBars.BarCheckItem(MainRibbon.Manager);
			bb.Caption = caption;
			bb.Glyph = glyph;
			bb.ItemClick += handler;
			bb.Category = AddBarManagerCategory(category);
			bb.Id = NextItemId();
			AddItemToRibbonPage(pageName, category, bb);
			MainRibbon.Manager.Items.Add(bb);
			return bb;
		}

		/// <summary>
		/// Pages and groups are matched on Name, which is the given name plus a fixed suffix, while
		/// Text keeps the plain name for display. A negative index appends and any other index
		/// inserts at that position. The index is used only when the page or group is created, so
		/// an existing one keeps its place.
		/// </summary>
		public void AddRibbonPage(string pageName, int pageIndex, string groupName, int groupIndex)
		{
			RibbonPage rp = null;
			foreach (RibbonPage iip in MainRibbon.Pages)
			{
				if (iip.Name == pageName + StringLookup.oh(1294276645))
				{
					rp = iip; break;
				}
			}
			if (rp == null)
			{
				rp = new RibbonPage();
				rp.Name = pageName + StringLookup.oh(1294276645);
				rp.Text = pageName;
				if (pageIndex < 0)
				{
					MainRibbon.Pages.Add(rp);
				}else
				{
					MainRibbon.Pages.Insert(pageIndex, rp);
				}
			}

			if (rp != null)
			{
				RibbonPageGroup rpg = null;
				foreach (RibbonPageGroup iip in rp.Groups)
				{
					if (iip.Name == groupName + StringLookup.oh(1294276634))
					{
						rpg = iip; break;
					}
				}
				if(rpg == null)
				{
					rpg = new RibbonPageGroup();
					rpg.Name = groupName + StringLookup.oh(1294276634);
					rpg.ShowCaptionButton = false;
					rpg.Text = groupName;
					if (groupIndex < 0)
					{
						rp.Groups.Add(rpg);
					} else
					{
						rp.Groups.Insert(groupIndex, rpg);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same name lookup as AddRibbonPage, but a missing page or group is always
		/// appended. Calling AddRibbonPage first lets a caller choose its position before items are
		/// added.
		/// </summary>
		public void AddItemToRibbonPage(string pageName, string groupName, DevExpress.XtraBars.BarItem item)
		{
			RibbonPage rp = null;
			foreach (RibbonPage iip in MainRibbon.Pages)
			{
				if (iip.Name == pageName + StringLookup.oh(1294276645))
				{
					rp = iip; break;
				}
			}
			if (rp == null)
			{
				rp = new RibbonPage();
				rp.Name = pageName + StringLookup.oh(1294276645);
				rp.Text = pageName;
				MainRibbon.Pages.Add(rp);
			}

			if (rp != null)
			{
				RibbonPageGroup rpg = null;
				foreach (RibbonPageGroup iip in rp.Groups)
				{
					if (iip.Name == groupName + StringLookup.oh(1294276634))
					{
						rpg = iip; break;
					}
				}
				if (rpg == null)
				{
					rpg = new RibbonPageGroup();
					rpg.Name = groupName + StringLookup.oh(1294276634);
					rpg.ShowCaptionButton = false;
					rpg.Text = groupName;
					rp.Groups.Add(rpg);
				}

				if (rpg != null)
				{
					rpg.ItemLinks.Add(item);
				}
			}
		}

		public void AddItemToRibbonQuickToolbar(DevExpress.XtraBars.BarItem item)
		{
			MainRibbon.Toolbar.ItemLinks.Add(item);
		}

		public void InsertItemToRibbonQuickToolbar(DevExpress.XtraBars.BarItem item, int position)
		{
			// A negative position counts back from the end. With 3 links, -1 gives 3 and appends,
			// while -2 gives 2 and inserts before the last link.
			if(position < 0)
			{
				position = (MainRibbon.Toolbar.ItemLinks.Count + position) + 1;
			}
			MainRibbon.Toolbar.ItemLinks.Insert(position, item);
		}

		/// <summary>
		/// With a null sub-item the check item is only registered with the manager and appears in
		/// no menu.
		/// </summary>
		public DevExpress.XtraBars.BarCheckItem AddSubItemCheckItem(DevExpress.XtraBars.BarSubItem subItem, string category, string caption, Image glyph, DevExpress.XtraBars.ItemClickEventHandler handler)
		{
			DevExpress.XtraBars.BarCheckItem bb = new DevExpress.XtraBars.BarCheckItem(MainRibbon.Manager);
			bb.Caption = caption;
			bb.Glyph = glyph;
			bb.ItemClick += handler;
			bb.Category = AddBarManagerCategory(category);
			bb.Id = NextItemId();
			if (subItem != null)
			{
				subItem.AddItem(bb);
			}
			MainRibbon.Manager.Items.Add(bb);
			return bb;
		}

		/// <summary>
		/// Returns one more than the largest Id among the manager's items, or 1 when there are
		/// none. For example, Ids 3 and 7 give 8. Every item is scanned on each call.
		/// </summary>
		private int NextItemId()
		{
			int iip = 0;
			foreach(DevExpress.XtraBars.BarItem bi in MainRibbon.Manager.Items)
			{
				iip = Math.Max(iip, bi.Id);
			}
			return ++iip;
		}

		/// <summary>
		/// The page-based overload used by RegisterScripts. The item is added to the manager before
		/// being linked into the group named by the category.
		/// </summary>
		public DevExpress.XtraBars.BarButtonItem AddToolBarButton(string pageName, string category, string caption, Image glyph, DevExpress.XtraBars.ItemClickEventHandler handler)
		{
			DevExpress.XtraBars.BarButtonItem bb = new DevExpress.XtraBars.BarButtonItem(MainRibbon.Manager, caption);
			bb.Glyph = glyph;
			bb.ItemClick += handler;
			bb.Category = AddBarManagerCategory(category);
			bb.Id = NextItemId();
			MainRibbon.Manager.Items.Add(bb);
			AddItemToRibbonPage(pageName, category, bb);
			return bb;
		}

		public DevExpress.XtraBars.BarButtonItem AddSubItemButton(DevExpress.XtraBars.BarSubItem tb, string category, string caption, Image glyph, DevExpress.XtraBars.ItemClickEventHandler handler)
		{
			DevExpress.XtraBars.BarButtonItem bb = new DevExpress.XtraBars.BarButtonItem(MainRibbon.Manager, caption);
			bb.Glyph = glyph;
			bb.ItemClick += handler;
			bb.Category = AddBarManagerCategory(category);
			bb.Id = NextItemId();
			if (tb != null)
			{
				tb.AddItem(bb);
			}
			MainRibbon.Manager.Items.Add(bb);
			return bb;
		}

		/// <summary>
		/// Exposes barSub3 for use as the sub-item argument of AddSubItemButton and
		/// AddSubItemCheckItem.
		/// </summary>
		public DevExpress.XtraBars.BarSubItem ViewButton
		{
			get { return barSub3; }
		}

		
		#region Event Handlers

		/// <summary>
		/// Each click creates a new command instance, so no command state carries over from one use
		/// to the next.
		/// </summary>
		private void SelectUnionCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new UnionSelectedCommand();
		}

		private void SelectIntersectCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new IntersectSelectedCommand();
		}

		private void SelectSubtractCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new SubtractSelectedCommand();
		}

		private void SelectGroupCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new GroupSelectedCommand();
		}

		private void SelectUnGroupCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new UnGroupSelectedCommand();
		}

		private void SelectReverseCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new ReverseCommand();
		}

		private void SelectPolygonFromPointsCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new PolygonFromPointsCommand();
		}

		private void SelectSegmentCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new SegmentCommand();
		}

		private void SelectSmoothCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new SmoothCommand();
		}

		private void SelectThinCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new ThinCommand();
		}

		private void SelectConvertTo2DCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new ConvertTo2DCommand();
		}

		private void SelectCompareStringsCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new CompareStringsCommand();
		}

		private void SelectFilterDistanceCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new FilterDistanceCommand();
		}

		private void SelectProjectOutCommand(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new ProjectOutCommand();
		}

		private void SelectDrapeCommand(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new DrapeCommand();
		}

		private void SelectCloseLineStringCommand(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new CloseLineStringCommand();
		}

		private void SelectLineStringToPolygonCommand(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new ConvertLineStringToPolygonCommand();
		}

		private void SelectPolygonToLineStringCommand(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new ConvertPolygonToLineStringCommand();
		}

		private void SelectDrapeToViewplaneCommand(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new DrapeToViewplaneCommand();
		}

		private void SelectAggregateLayersCommand(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new AggregateLayersCommand();
		}

		private void ClickLineOrPolyFromPointsSolid(object sender, ItemClickEventArgs e)
		{
			// The column name comes from barEdit6, with an empty string when nothing is entered.
			// The three handlers differ in GeoType, and only the disjoint variant also passes
			// barCheck49 as MakeDisjoint.
			MainScene.CurrentCommand = new LineOrPolyFromPointsCommand {
				Column = (barEdit6.EditValue == null) ? "" : barEdit6.EditValue.ToString(),
				Type = LineOrPolyFromPointsCommand.GeoType.Polygon
			};
		}

		private void ClickLineOrPolyFromPointsLine(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new LineOrPolyFromPointsCommand {
				Column = (barEdit6.EditValue == null) ? "" : barEdit6.EditValue.ToString(),
				Type = LineOrPolyFromPointsCommand.GeoType.ClosedLineString
			};
		}

		private void ClickLineOrPolyFromPointsDisjoint(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new LineOrPolyFromPointsCommand {
				Column = (barEdit6.EditValue == null) ? "" : barEdit6.EditValue.ToString(),
				Type = LineOrPolyFromPointsCommand.GeoType.LineString,
				MakeDisjoint = barCheck49.Checked
			};
		}

		private void SelectConvertToLineStringCommand(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new ConvertToLineStringCommand();
		}

		private void ClickPointsCommand(object sender, ItemClickEventArgs e)
		{
			// A factory lambda is passed rather than a command, so a FillInputCommand is built
			// only if ToggleCommandCheck invokes it.
			ToggleCommandCheck(barCheck51, () => new FillInputCommand());
		}

		/// <summary>
		/// Follows the same single-window pattern as ShowViewCenterForm, but also sets Visible
		/// before activating, so a hidden precision-draw form is shown again.
		/// </summary>
		private void ShowPrecisionDraw(object sender, ItemClickEventArgs e)
		{
			frmPrecisionDraw me = null;
			foreach(Form fm in Application.OpenForms)
			{
				if (fm is frmPrecisionDraw)
				{
					me = fm as frmPrecisionDraw;
					break;
				}
			}

			if(me == null)
			{
				me= new frmPrecisionDraw(); 
				me.Manager = MainScene.Engine;
				me.ShowAtCursor();
				me.Show(MainScene);
			}
			else
			{
				me.Visible = true;
				me.Activate();
			}
		}

		private void UpdateSnapFilterGlyph(object sender, EventArgs e)
		{
			// The glyph is chosen by whether the engine has a SnapFilter set.
			barButton47.Glyph = (SceneView.Engine.SnapFilter == null) ? IconSource.ajx() : IconSource.afl();
		}

		private void ClickLinesCommand(object sender, ItemClickEventArgs e)
		{
			ToggleCommandCheck(barCheck50, () => new ProjectSelectedCommand());
		}

		#endregion

		private void SelectExcavationInstructionCommand(object sender, ItemClickEventArgs e)
		{
			// The command is set on the view's engine rather than on the view itself.
			SceneView.Engine.CurrentCommand = new ExcavationInstructionCommand();
		}

		public ApplicationMenu FileRibbonSubMenu
		{
			get { return applicationMenu; }
		}

		public void CollapseRibbon()
		{
			// Minimizing leaves only the page tabs of the ribbon visible.
			MainRibbon.Minimized = true;
		}

		private void ShowPalette(object sender, ItemClickEventArgs e)
		{
			MainScene.Engine.CurrentCommand = new ShowPaletteCommand();
		}

		private void ViewDrawingLayerData(object sender, ItemClickEventArgs e)
		{
			MainScene.Engine.CurrentCommand = new ViewDrawingLayerDataCommand();
		}

		private void SelectSetRenderAttributesCommand(object sender, ItemClickEventArgs e)
		{
			SceneView.CurrentCommand = new SetRenderAttributesSelectedCommand();
		}

		private void ToggleRenderAttributes(object sender, ItemClickEventArgs e)
		{
			// When barCheck44 is checked, the draw and border colour and width editors are
			// disabled and UserLayerRenderAttributes is set to true. Unchecking it re-enables the
			// editors and sets the flag to false.
			bool nots = !barCheck44.Checked;
			borderWidthEdit.Enabled = nots;
			barEdit2.Enabled = nots;
			barEdit4.Enabled = nots;
			borderColourEdit.Enabled = nots;
			borderWidthEdit.Enabled = nots;
			SceneManager.UserLayerRenderAttributes = !nots;
		}

		private void UpdateDrawColour(object sender, EventArgs e)
		{
			// Converts the editor's Color to an SVUColor through its packed ARGB integer.
			SceneManager.DrawRenderAttributes.Colour = SVUColor.FromArgb((barEdit2.EditValue as Color?).Value.ToArgb());
		}

		private void UpdateDrawWidth(object sender, EventArgs e)
		{
			// Convert.ToInt32 accepts numeric or numeric-string values and rounds half to even, so
			// 2.5 gives 2 and 3.5 gives 4.
			SceneManager.DrawRenderAttributes.Width = Convert.ToInt32(barEdit4.EditValue);
		}

		private void UpdateBorderColour(object sender, EventArgs e)
		{
			SceneManager.DrawBorderRenderAttributes.Colour = SVUColor.FromArgb((borderColourEdit.EditValue as Color?).Value.ToArgb());
		}

		private void UpdateBorderWidth(object sender, EventArgs e)
		{
			SceneManager.DrawBorderRenderAttributes.Width = Convert.ToInt32(borderWidthEdit.EditValue);
		}

		private void ExportAsImage(object sender, ItemClickEventArgs e)
		{
			MainScene.CurrentCommand = new ExportAsImageCommand();
		}

		private void ClickTileScenes(object sender, ItemClickEventArgs e)
		{
			TileScenes();
		}

		private void ClickMaximizeScene(object sender, ItemClickEventArgs e)
		{
			// The caption is cleared, so the label set on SceneView by ApplyViewStateToScenes no
			// longer shows.
			MaximizeScene(0);
			SceneView.Text = string.Empty;
		}

		private void ClickTile2Sideways(object sender, ItemClickEventArgs e)
		{
			Tile2Sideways();
		}

		private void ClickTile2Above(object sender, ItemClickEventArgs e)
		{
			Tile2Above();
		}

		private void ApplyViewStateToScenes(object sender, ItemClickEventArgs e)
		{
			// Takes the focused scene's bookmark and applies it unchanged to SceneView. The left,
			// bottom and ortho scenes get bookmarks derived from it, and each view receives its
			// own caption. Nothing happens without a focused scene.
			if (SceneView?.Engine?.FocusedScene == null) return;
			LocationBookmark lb = SceneView.Engine.FocusedScene.GetViewState();
			SceneView.SetViewState(lb);
			SceneView.Text = StringLookup.oh(1294276620);
			leftScene.SetViewState(lb.FromLeft());
			leftScene.Text = StringLookup.oh(1294276731);
			bottomScene.SetViewState(lb.FromBottom());
			bottomScene.Text = StringLookup.oh(1294276716);
			orthoScene.SetViewState(lb.FromOrtho());
			orthoScene.Text = StringLookup.oh(1294276678);
		}

		private void ClickAddRecord(object sender, ItemClickEventArgs e)
		{
			SceneView.Engine.CurrentCommand = new AddRecordCommand();
		}

		private void ClickAddRecordKeep(object sender, ItemClickEventArgs e)
		{
			// Same as ClickAddRecord, but with Keep set on the command.
			SceneView.Engine.CurrentCommand = new AddRecordCommand { Keep = true };
		}


		#endregion

	}
}
