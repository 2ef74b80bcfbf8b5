/*
 * Hosts a storyboard diagram in which each placed item carries a PropertyBag in its Tag holding a
 * view name, a captured application state and an RTF annotation. Assigning StoryBoard loads the
 * diagram from its saved State text, turns string tags back into bags and restores the dock
 * layout. Save reverses this: bags become strings while the document is written, then become bags
 * again, and the dock layout is stored too. Each selection change stores the annotation being
 * edited and loads the new item's one. In presentation mode it also pushes the item's state to the
 * application and records the item in a history that the next and previous buttons walk through.
 */
namespace BrireLix.Spatial.StoryBoard
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using DevExpress.Utils;
	using DevExpress.Diagram.Core;
	using DevExpress.XtraBars;
	using DevExpress.XtraBars.Ribbon;
	using DevExpress.XtraBars.Docking;
	using DevExpress.XtraDiagram;
	using DevExpress.XtraRichEdit;
	using DevExpress.XtraTreeList;
	using BrireLix.Spatial;
	using BrireLix.Spatial.VU;
	using DevExpress.XtraDiagram.Docking;

	public partial class ucDiagram : UserControl
	{
		/// <summary>
		/// Started by OnDiagramInitialized with a 500 ms interval, after which it raises
		/// RefreshTick.
		/// </summary>
		System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Holds positions in diagramControl.Items of items selected in presentation mode; Prev and
		/// Next move through it and RefreshPresentationMode clears it on entering that mode.
		/// </summary>
		SelectionQueue selectionHistory = new SelectionQueue();
		/// <summary>
		/// Bound to itemTree and passed to GetAppState whenever an item's state is captured; the
		/// StoryBoardApp setter replaces it with the application's AllViewItems.
		/// </summary>
		ViewStateItemList viewItems = new ViewStateItemList();
        #region Constructor

        public ucDiagram()
		{
			InitializeComponent();

			InitializeDefaults();

			// The tree reads check state and child lists from the fields whose names
			// StoryBoardField maps to, so each view item's selection flag shows as a checkbox and
			// nested items show as child nodes.
			itemTree.CheckBoxFieldName = StringEnum.GetStringValue(StoryBoardField.IsSelected);
			itemTree.ChildListFieldName = StringEnum.GetStringValue(StoryBoardField.ChildItems);
            // At this point the tree shows the empty list created with the field; it is rebound
            // when StoryBoardApp is assigned.
            itemTree.DataSource = viewItems;
            itemTree.ExpandAll();
			// LoadAnnotation sets the same A6 page size again after every RtfText assignment, so
			// annotations keep this size.
			richEditControl.Document.Sections[0].Page.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A6;
		}

        /// <summary>
        /// A static constructor runs once, before the first ucDiagram exists, so the DevExpress
        /// object converter can handle PropertyBag values for every instance.
        /// </summary>
        static ucDiagram()
        {
            DevExpress.Utils.Serializing.Helpers.ObjectConverter.Instance.RegisterConverter(new PropertyBagConverter());
        }

        public StoryBoard StoryBoard
        {
            get { return storyBoard; }
            set
            {
                // A null value is only stored; nothing is loaded and the current diagram, editors
                // and layout stay as they are.
                storyBoard = value;
                if (storyBoard != null)
                {
                    if (!string.IsNullOrWhiteSpace(storyBoard.State))
                    {
                        // Flush pushes the text into the stream and Position returns to 0 so
                        // LoadDocument reads from the start; the writer is left open because
                        // disposing it would also close ms.
                        MemoryStream ms = new MemoryStream();
                        StreamWriter writer = new StreamWriter(ms);
                        writer.Write(storyBoard.State);
                        writer.Flush();
                        ms.Position = 0;
                        diagramControl.LoadDocument(ms);
                        // Loaded tags are the strings that SerialiseTags wrote, so they are turned
                        // back into PropertyBag objects before any selection code casts them.
                        DeSerialiseTags();
                    }
                    backgroundImageEditor.EditValue = storyBoard?.BackgroundImage;
                    backgroundLayoutEditor.EditValue = storyBoard?.BackgroundImageLayout;
                    ApplyLayout();
                }
            }
        }

        /// <summary>
        /// Restores the dock panel arrangement saved by Save. Holding Shift while the storyboard is
        /// assigned skips the restore and keeps the current arrangement; a layout that fails to
        /// restore is ignored in the same way.
        /// </summary>
        private void ApplyLayout()
        {
            if (!string.IsNullOrWhiteSpace(storyBoard.Layout)
                && Control.ModifierKeys != Keys.Shift)
            {
                MemoryStream ms = new MemoryStream();
                StreamWriter writer = new StreamWriter(ms);
                writer.Write(storyBoard.Layout);
                writer.Flush();
                ms.Position = 0;
                try
                {
                    dockManager.RestoreLayoutFromStream(ms);
                }
                catch { }
            }

         }

        #endregion

        #region Cleanup
        /// <summary>
        /// Because closing is set before ClearSelection, the SelectionChanged it raises returns at
        /// once, so no annotation is stored or loaded and no application state is applied.
        /// </summary>
        public void Cleanup()
		{
			closing = true; // perform operations that would clear the selected item or related annotation without actually doing so
			diagramControl.ClearSelection();
		}

        /// <summary>
        /// Replaces each PropertyBag tag with its string form so SaveDocument writes plain text;
        /// other tag types are untouched. It must be followed by DeSerialiseTags, or every later
        /// "as PropertyBag" cast on these items yields null.
        /// </summary>
        public void SerialiseTags()
        {
            foreach (DevExpress.XtraDiagram.DiagramItem item in diagramControl.Items)
            {
                PropertyBag pBag = item.Tag as PropertyBag;
                if (pBag != null)
                {
                    item.Tag = pBag.ToString();
                }
            }
        }
        /// <summary>
        /// Inverse of SerialiseTags: only string tags are parsed, so it can run on items whose tags
        /// are already bags without changing them.
        /// </summary>
        public void DeSerialiseTags()
        {
            foreach (DevExpress.XtraDiagram.DiagramItem item in diagramControl.Items)
            {
                string str = item.Tag as string;
                if (str != null)
                {
                    item.Tag = new PropertyBag().FromString(str);
                }
            }
        }
        #endregion

        public void Save()
        {
            // With no storyboard nothing is saved.
            if (storyBoard != null)
            {
                // Save selected node index
                DevExpress.XtraDiagram.DiagramItem[] selection = diagramControl.SelectedItems.ToArray();
                // Only a single selection is recorded: with none or with two items selected,
                // SelectedNodeIndex becomes -1.
                if (selection.Length != 1)
                {
                    storyBoard.SelectedNodeIndex = -1;
                }
                else
                {
                    // The index is the item's position in Items, the same numbering that
                    // ScrollToItem and selectionHistory use.
                    storyBoard.SelectedNodeIndex = diagramControl.Items.IndexOf(selection[0] as DevExpress.XtraDiagram.DiagramItem);
                }

                MemoryStream ms = new MemoryStream();
                // Order matters: tags are strings only while SaveDocument runs and become bags
                // again at once, so the live items keep working after saving.
                SerialiseTags();
                diagramControl.SaveDocument(ms);
                DeSerialiseTags();
                ms.Position = 0;
                StreamReader reader = new StreamReader(ms);
                try
                {
                    storyBoard.State = reader.ReadToEnd();
                }
                finally
                {
                    // Disposing the reader also closes ms.
                    reader.Dispose();
                }

                // A new stream is needed because the first one was closed together with its
                // reader.
                ms = new MemoryStream();
                dockManager.SaveLayoutToStream(ms);
                ms.Position = 0;
                StreamReader layoutReader = new StreamReader(ms);
                try
                {
                    storyBoard.Layout = layoutReader.ReadToEnd();
                }
                finally
                {
                    layoutReader.Dispose();
                }
            }
        }

        #region OnDiagramInitialized
        void OnDiagramInitialized(object sender, EventArgs e)
		{
			// No setup is done while the control is being disposed.
			if (Disposing)
			{
				return;
			}
			// The zoom reset below runs inside try because it touches the diagram control and may
			// fail; any failure is ignored and the timer still starts.
			UpdateToolboxWidth();
			try
			{
				// Set diagram zoom factor
				if (this.diagramControl.IsDisposed == false && diagramControl.OptionsView.ZoomFactor != 1)
				{
					this.diagramControl.OptionsView.ZoomFactor = 1;
				}
			}
			catch { }

			// The interval is in milliseconds, so RefreshTick fires about twice a second.
			refreshTimer.Interval = 500;
            refreshTimer.Tick += RefreshTick;
			refreshTimer.Start();
		}
		#endregion

		#region OnDiagramReady
		/// <summary>
		/// Subscribers are added to and removed from the changeHandler delegate, so whatever
		/// invokes changeHandler notifies them.
		/// </summary>
		public event EventHandler DiagramReady
		{
			add { changeHandler += value; }
			remove { changeHandler -= value; }
		}
		#endregion
		
		public IStoryBoard StoryBoardApp
		{
			get { return storyBoardApp; }
			set 
			{
				// The old application is unsubscribed before the field is replaced, so a control
				// moved to a new application stops receiving the old one's ViewsChanged.
				if(StoryBoardApp != null)
					storyBoardApp.ViewsChanged -= OnViewsChanged;

				storyBoardApp = value; 

				// A null application leaves the tree bound to the previous list.
				if(StoryBoardApp != null)
				{
					viewItems = storyBoardApp.AllViewItems;
					itemTree.DataSource = viewItems;
                    itemTree.ExpandAll();
                    storyBoardApp.ViewsChanged += OnViewsChanged;
				}
			}
		}

		void OnViewsChanged(object sender, EventArgs e)
		{
		}

		#region UpdateToolboxWidth
		/// <summary>
		/// Integer division: a control 1201 pixels wide gives a 300-pixel toolbox.
		/// </summary>
		internal void UpdateToolboxWidth()
		{
            // Set toolbox to a quarter of window width
            toolboxPanel.Width = Width / 4;
		}
		#endregion

		#region OnSaveStateClick
		/// <summary>
		/// The button captures the current application state into the selected items through
		/// SelectionClear.
		/// </summary>
		void OnSaveStateClick(object sender, ItemClickEventArgs e)
		{
			SelectionClear();
		}

		/// <summary>
		/// After a Yes answer, each selected item that has a PropertyBag gets its ModelState
		/// replaced with the state captured from viewItems; items without a bag are skipped, and No
		/// or Cancel changes nothing.
		/// </summary>
		void SelectionClear()
		{
			ReadOnlyCollection<DevExpress.XtraDiagram.DiagramItem> items = this.diagramControl.SelectedItems;
			if (items.Count == 0)
			{
				MessageBox.Show("Current select item does not have an annotation (missing propertybag)");
			}

			if(MessageBox.Show("Discard current annotation and replace with current selected view?", "Clear Annotation and Replace with selected view?", 
				MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				return;

			foreach (DevExpress.XtraDiagram.DiagramItem diagramItem in items)
			{
				PropertyBag propertyBag = diagramItem.Tag as PropertyBag;
				if (propertyBag == null)
					continue;

				propertyBag[StringEnum.GetStringValue(AttachedData.ModelState)] = storyBoardApp.GetAppState(viewItems);
			}
		}
		#endregion

		#region OnApplyStateClick
		void OnApplyStateClick(object sender, ItemClickEventArgs e)
		{
			ApplySelectedState();
		}

		/// <summary>
		/// StoreAnnotation runs while currentItem still points at the previously shown item, so the
		/// text typed for it is written back before the editor is reloaded; only then is
		/// currentItem reset.
		/// </summary>
		void LoadAnnotation()
		{
			// get selected items
			ReadOnlyCollection<DevExpress.XtraDiagram.DiagramItem> items = this.diagramControl.SelectedItems;

			// save current item annotation
			StoreAnnotation();
			currentItem = null;

			if (items.Count != 1) // 0 or more than 1
			{
				// Clear annotation
				try
				{
					// With no single item the editor shows the storyboard-wide default annotation,
					// and currentItem stays null so the next StoreAnnotation writes edits back to
					// that default.
					this.richEditControl.RtfText = storyBoard.DefaultAnnotationString;
					this.richEditControl.Document.Sections[0].Page.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A6;
				}
				catch { }
			}
			else
			{
				// With one selected item Last() is that item; if it has no bag the editor text is
				// left unchanged and currentItem stays null.
				PropertyBag pBag = items.Last().Tag as PropertyBag;
				if (pBag != null)
				{
					// Set annotation to last selected item (mru)
					this.richEditControl.RtfText = pBag[StringEnum.GetStringValue(AttachedData.ModelAnnotation)];
					this.richEditControl.Document.Sections[0].Page.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A6;
					currentItem = items.Last();
				}
			}

			// Clearing Modified makes the freshly loaded text count as unedited.
			this.richEditControl.Modified = false;
		}

		/// <summary>
		/// Writes the editor's RTF into the bag of currentItem when that item is set and not
		/// disposed; if that item has no bag nothing is written. When currentItem is null or
		/// disposed the text becomes the storyboard's default annotation.
		/// </summary>
		void StoreAnnotation()
		{
			if (currentItem != null && !currentItem.IsDisposed)
			{
				PropertyBag pBag = currentItem.Tag as PropertyBag;
				if (pBag != null)
				{
					pBag[StringEnum.GetStringValue(AttachedData.ModelAnnotation)] = this.richEditControl.RtfText;
				}
				return;
			}
			// Save the default annotation, when no diagram item has focus.
			storyBoard.DefaultAnnotationString = richEditControl.RtfText;
		}

		/// <summary>
		/// Needs exactly one selected item, otherwise the user is told and nothing changes; an item
		/// without a bag also changes nothing.
		/// </summary>
		void ApplySelectedState()
		{
			// get selected items
			ReadOnlyCollection<DevExpress.XtraDiagram.DiagramItem> items = this.diagramControl.SelectedItems;

			// check for single selection
			if (items.Count != 1) // 0 or more than 1
			{
				MessageBox.Show("Please select an single object (with the same state) from the diagram");
				return;
			}

			// get propertybag
			PropertyBag pBag = items.Last().Tag as PropertyBag;
			if (pBag != null)
				ApplyAppState(pBag[StringEnum.GetStringValue(AttachedData.ModelState)]);
		}

		/// <summary>
		/// Unlike ApplySelectedState this accepts any non-empty selection and shows no message:
		/// with three items selected, the state of the last one in SelectedItems is applied.
		/// </summary>
		public void SetSelectedStateToApp()
		{
			ReadOnlyCollection<DevExpress.XtraDiagram.DiagramItem> items = this.diagramControl.SelectedItems;

			if (items.Count > 0)
			{
				PropertyBag pBag = items.Last().Tag as PropertyBag;
				if (pBag != null)
					ApplyAppState(pBag[StringEnum.GetStringValue(AttachedData.ModelState)]);
			}
		}

        /// <summary>
        /// Failures from SetAppState are shown in a message box and not rethrown, so selection
        /// handling carries on after a state that cannot be applied.
        /// </summary>
        void ApplyAppState(string state)
		{
			// update applications state to match this item
			try
			{
				storyBoardApp.SetAppState(state);
			}
			catch(Exception e)
			{
				MessageBox.Show("Failed to change application to requested state\r\n" + e.Message);
			}
		}
		#endregion

		#region InitializeDefaults
		void InitializeDefaults()
		{
		}
		#endregion

		#region OnParentResized
		void OnParentResized(object sender, EventArgs e)
		{
			// Keeps the toolbox at a quarter of the control width after every parent resize.
			UpdateToolboxWidth();
		}
		#endregion

		#region OnDockPanelClosed
		void OnDockPanelClosed(object sender, DockPanelEventArgs e)
		{
			InitializeDefaults();
		}
		#endregion

		#region On_Click handlers for ribbon
		void FitAllItems(object sender, ItemClickEventArgs e)
		{
            // The zoom is reset to 1 before BringItemsIntoView so that every item is brought into
            // view starting from the normal scale.
            DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(diagramControl, 1);
            diagramControl.BringItemsIntoView(diagramControl.Items);
		}
        void SelectPreviousItem(object sender, ItemClickEventArgs e)
        {
            // The index is checked against the current item count, so a stored index past the end
            // of Items, such as 5 when only 4 items remain, selects nothing.
            int index = selectionHistory.Prev;
            if (index >= 0 && index < diagramControl.Items.Count)
            {
                // isDirty is true only while SelectItems runs, so the OnSelectionChanged it raises
                // applies the item's state but does not push the index into the history again.
                isDirty = true;
                diagramControl.SelectItems(new DiagramItem[] { diagramControl.Items[index] });
                isDirty = false;
            }
            UpdateNavigationButtons();
        }

        void SelectNextItem(object sender, ItemClickEventArgs e)
        {
            // Same as SelectPreviousItem, but moves forward through the history.
            int index = selectionHistory.Next;
            if (index >= 0 && index < diagramControl.Items.Count)
            {
                isDirty = true;
                diagramControl.SelectItems(new DiagramItem[] { diagramControl.Items[index] });
                isDirty = false;
            }
            UpdateNavigationButtons();
        }

        void UpdateNavigationButtons()
        {
            // Navigation is enabled only in presentation mode and only when the history has a step
            // in that direction.
            nextItemButton.Enabled = selectionHistory.IsNext && storyboardHost.PresentationMode;
            previousItemButton.Enabled = selectionHistory.IsPrev && storyboardHost.PresentationMode;
        }

        void InsertThumbnailItem(object sender, ItemClickEventArgs e)
        {
            // add update snapshot item - add image to document
            Image thumbNail = StoryBoardApp.GetAppThumbnail();

            DevExpress.XtraDiagram.DiagramImage diagramImage = new DevExpress.XtraDiagram.DiagramImage();
            diagramImage.Image = thumbNail;
            diagramImage.Width = 100;
            // The height keeps the thumbnail's aspect ratio at a width of 100 and adds 30: a
            // 400x300 thumbnail gives 100 * 300 / 400 + 30 = 105.
            diagramImage.Height = (100f * thumbNail.Height) / thumbNail.Width + 30;
            diagramImage.StrokeId = DiagramThemeColorId.Dark_1;
            diagramImage.X = 0;
            diagramImage.Y = 0;
            // Anchored on all sides and barred from selection, moving, rotating, resizing and
            // separate deletion, the image can only change along with its container.
            diagramImage.Anchors = Sides.Left | Sides.Top | Sides.Right | Sides.Bottom;
            diagramImage.CanSelect = false;
            diagramImage.CanMove = false;
            diagramImage.CanRotate = false;
            diagramImage.CanResize = false;
            diagramImage.CanDeleteWithoutParent = false;

            DevExpress.XtraDiagram.DiagramContainer container = new DevExpress.XtraDiagram.DiagramContainer();
            // The centre of this control is mapped to screen coordinates, then to diagramControl
            // client coordinates, then to document coordinates; the container's top-left corner is
            // placed there.
            Point p = diagramControl.PointToClient(PointToScreen(new Point(Width / 2, Height / 2)));
            DevExpress.Utils.PointFloat pf = this.diagramControl.PointToDocument(new DevExpress.Utils.PointFloat(p.X, p.Y));
            container.X = pf.X;
            container.Y = pf.Y;

            container.AdjustBoundsBehavior = AdjustBoundaryBehavior.DisableOutOfBounds;
            container.Items.Add(diagramImage);

            container.Header = "Title";
            container.ShowHeader = true;

            container.Width = diagramImage.Width;
            container.Height = diagramImage.Height;
            // The bag captures the application state at insertion time, which is what selecting
            // this item in presentation mode later restores.
            container.Tag = CreateItemBag("Title");
            container.CanHideSubordinates = true;
            container.CollapseButtonVisibilityMode = CollapseButtonVisibilityMode.Default;
            diagramControl.Items.Add(container);
        }

        /// <summary>
        /// Case-insensitive suffix test against a fixed list: "Photo.JPG" returns true, "scan.tiff"
        /// returns false.
        /// </summary>
        private bool IsSupportedImageFile(string typeName)
        {
            foreach (string type in new string[] { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".ico", ".emf"})
            {
                if (typeName.EndsWith(type, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
		#endregion

		#region ExtractMetafile
        const string MetafileFormat = "Enhanced Metafile";
        /// <summary>
        /// Walks the formats the data object offers through its COM interface and returns the first
        /// one registered under the Enhanced Metafile name, or null if none is found. The cast
        /// throws InvalidCastException for an object that does not implement the COM IDataObject.
        /// </summary>
        Metafile ExtractMetafile(IDataObject clipboardData)
        {
            System.Runtime.InteropServices.ComTypes.IDataObject com = (System.Runtime.InteropServices.ComTypes.IDataObject)clipboardData;
            System.Runtime.InteropServices.ComTypes.IEnumFORMATETC enumerator = com.EnumFormatEtc(System.Runtime.InteropServices.ComTypes.DATADIR.DATADIR_GET);
            int[] fetched = new int[1];
            System.Runtime.InteropServices.ComTypes.FORMATETC[] formatetc = new System.Runtime.InteropServices.ComTypes.FORMATETC[1];

            // Next returns 0 only when it fetched the single requested entry, so the loop ends at
            // the end of the enumeration.
            while (enumerator.Next(1, formatetc, fetched) == 0 && fetched[0] == 1)
            {
                System.Runtime.InteropServices.ComTypes.FORMATETC etc = formatetc[0];
                if (DataFormats.GetFormat(etc.cfFormat).Name == MetafileFormat)
                {
                    System.Runtime.InteropServices.ComTypes.STGMEDIUM medium;
                    com.GetData(ref etc, out medium);
                    // Passing true makes the Metafile own the handle taken from the storage medium
                    // and delete it on disposal.
                    return new Metafile(medium.unionmember, true);
                }
            }
            return null;
        }
        public bool PresentationModeButtonVisible
        {
            get
            {
                // Any visibility other than Never counts as visible; setting maps true to Always
                // and false to Never.
                return this.presentationModeItem.Visibility == BarItemVisibility.Never ? false : true;
            }
            set
            {
                this.presentationModeItem.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }
        #endregion
        #region IStoryBoardHost Members
        // switch between edit and presentation mode.
        public IStoryboardHost Host
        {
            get { return storyboardHost; }
            set
            {
                storyboardHost = value;
                // The host must not be null, because RefreshPresentationMode reads its properties
                // straight away.
                RefreshPresentationMode();
            }
        }

        /// <summary>
        /// In presentation mode every editing permission is removed, the grid, ribbon, page group
        /// and side panels are hidden, annotations become read-only and the selection history is
        /// cleared. Leaving the mode reverses this, with the toolbox shown and the property grid
        /// auto-hidden.
        /// </summary>
        public void RefreshPresentationMode()
        {
            diagramControl.OptionsProtection.AllowAddRemoveItems = !storyboardHost.PresentationMode;
            diagramControl.OptionsProtection.AllowChangeImage = !storyboardHost.PresentationMode;
            diagramControl.OptionsProtection.AllowEditItems = !storyboardHost.PresentationMode;
            diagramControl.OptionsProtection.AllowChangeShapesParameter = !storyboardHost.PresentationMode;
            diagramControl.OptionsProtection.AllowMoveItems = !storyboardHost.PresentationMode;
            diagramControl.OptionsProtection.AllowResizeItems = !storyboardHost.PresentationMode;
            diagramControl.OptionsProtection.AllowRotateItems = !storyboardHost.PresentationMode;
            diagramControl.OptionsProtection.AllowChangeImage = !storyboardHost.PresentationMode;
            diagramControl.OptionsProtection.AllowAttachDetachConnectors = !storyboardHost.PresentationMode;
            this.PresentationModeButtonVisible = storyboardHost.AllowChangePresentationMode;
            diagramControl.OptionsView.ShowGrid = !storyboardHost.PresentationMode;
            richEditControl.ReadOnly = storyboardHost.PresentationMode;
            // Hide side panels.
            this.dockManager.ForceInitialize();
            this.ribbon.Visible = !storyboardHost.PresentationMode;

            if (storyboardHost.PresentationMode)
            {
                // Each panel is changed in its own try, so a panel that fails to hide does not
                // stop the others; BeginUpdate and EndUpdate group the changes.
                dockManager.BeginUpdate();
                try
                {
                    toolboxPanel.Visibility = DockVisibility.Hidden;
                }
                catch { }
                try
                {
                    propertyGridPanel.Visibility = DockVisibility.Hidden;
                }
                catch { }
                try
                {
                    sidePanel.Visibility = DockVisibility.Hidden;
                }
                catch { }
                dockManager.EndUpdate();
            }
            else
            {
                dockManager.BeginUpdate();
                if (toolboxPanel.Visibility != DockVisibility.Visible)
                {
                    try
                    {
                        toolboxPanel.Visibility = DockVisibility.Visible;
                    }
                    catch { }
                }
                if (propertyGridPanel.Visibility != DockVisibility.AutoHide)
                {
                    try
                    {
                        propertyGridPanel.Visibility = DockVisibility.AutoHide;
                    }
                    catch { }
                }
                // The side panel is restored only from Hidden, so a panel the user left Visible or
                // AutoHide keeps that state.
                if (sidePanel.Visibility == DockVisibility.Hidden)
                {
                    try
                    {
                        sidePanel.Visibility = DockVisibility.AutoHide;
                    }
                    catch { }
                }
                dockManager.EndUpdate();
            }


            // show/hide ribbon buttons
            this.ribbon.Minimized = storyboardHost.PresentationMode;
            // isReadOnly is true while Checked is set, so an OnPresentationModeToggled raised by
            // this change does not write the value back to the host.
            isReadOnly = true;
            this.presentationModeItem.Checked = storyboardHost.PresentationMode;
            isReadOnly = false;
            this.diagramPageGroup.Visible = !storyboardHost.PresentationMode;
            if (storyboardHost.PresentationMode)
            {
                // Entering presentation mode starts the navigation history afresh.
                selectionHistory.Clear();
            }
            UpdateNavigationButtons();
        }
        #endregion
        // switches between presentation modes.
        #region OnPresentationModeToggled
        void OnPresentationModeToggled(object sender, ItemClickEventArgs e)
        {
            // Only clicks made by the user are passed to the host.
            if (!isReadOnly)
                storyboardHost.PresentationMode = this.presentationModeItem.Checked;
        }
        #endregion
        #region TogglePropertiesPanel
        void TogglePropertiesPanel(object sender, ItemClickEventArgs e)
        {
            // Any state other than Hidden, AutoHide included, becomes Hidden; only Hidden becomes
            // Visible.
            this.dockPanel.Visibility = this.dockPanel.Visibility == DockVisibility.Hidden ? DockVisibility.Visible : DockVisibility.Hidden;
        }
        #endregion
        #region ShowSidePanel
        void ShowSidePanel(object sender, ItemClickEventArgs e)
        {
            // Always shows the panel, including after RefreshPresentationMode set it to AutoHide.
            this.sidePanel.Visibility = DockVisibility.Visible;
        }
        #endregion

		#region OnDragEnter
		void OnDragEnter(object sender, DragEventArgs e)
		{
			// Every drag is accepted here; OnDragDrop ignores payloads that are not ViewDrop.
			e.Effect = DragDropEffects.All;
		}
		#endregion

		#region OnDragDrop
		void OnDragDrop(object sender, DragEventArgs e)
		{
			// Builds the same locked thumbnail container as InsertThumbnailItem, but places it at
			// the drop point and uses the dropped view type as its header.
			if (!e.Data.GetDataPresent(typeof(ucDiagram.ViewDrop)))
				return;

			// get drag drop event from data object
			ucDiagram.ViewDrop dragDrop = e.Data.GetData(typeof(ucDiagram.ViewDrop)) as ucDiagram.ViewDrop;

			// add update snapshot item - add image to document
			Image thumbNail = StoryBoardApp.GetAppThumbnail();

			DevExpress.XtraDiagram.DiagramImage diagramImage = new DevExpress.XtraDiagram.DiagramImage();
			diagramImage.Image = thumbNail;
			diagramImage.Width = 100;
			diagramImage.Height = (100f * thumbNail.Height) / thumbNail.Width + 30;
            diagramImage.StrokeId = DiagramThemeColorId.Dark_1;
            diagramImage.X = 0;
			diagramImage.Y = 0;
			diagramImage.Anchors = Sides.Left | Sides.Top | Sides.Right | Sides.Bottom;
			diagramImage.CanSelect = false;
			diagramImage.CanMove = false;
			diagramImage.CanRotate = false;
			diagramImage.CanResize = false;
			diagramImage.CanDeleteWithoutParent = false;

			DevExpress.XtraDiagram.DiagramContainer container = new DevExpress.XtraDiagram.DiagramContainer();
			// DragEventArgs carries screen coordinates, so one PointToClient call reaches diagram
			// client space.
			Point p = diagramControl.PointToClient(new Point(e.X, e.Y));
			DevExpress.Utils.PointFloat pf = this.diagramControl.PointToDocument(new DevExpress.Utils.PointFloat(p.X, p.Y));
			container.X = pf.X;
			container.Y = pf.Y;

            container.AdjustBoundsBehavior = AdjustBoundaryBehavior.DisableOutOfBounds;
            container.Items.Add(diagramImage);

			container.Header = dragDrop.ViewType;
			container.ShowHeader = true;

			container.Width = diagramImage.Width;
			container.Height = diagramImage.Height;
			container.Tag = CreateItemBag("Title");
			container.CanHideSubordinates = true;
			container.CollapseButtonVisibilityMode = CollapseButtonVisibilityMode.Default;
			diagramControl.Items.Add(container);
		}
		#endregion

		#region OnSelectionChanged
		void OnSelectionChanged(object sender, DiagramSelectionChangedEventArgs e)
		{
			// check for design time
			if (closing || diagramControl.Parent == null)
				return;

			// The annotation always follows the selection, in either mode.
			LoadAnnotation();

			// Application state changes only for a single selection in presentation mode, and only
			// when the host reports this control as active.
			if (storyboardHost.PresentationMode && diagramControl.SelectedItems.Count == 1 && storyboardHost.Active(this))
			{
				ApplySelectedState();

				if (!isDirty)
				{
					// The history stores the item's position in Items, which the navigation
					// handlers later check against the item count.
					selectionHistory.Push(diagramControl.Items.IndexOf(diagramControl.SelectedItems[0]));
					UpdateNavigationButtons();
				}
			}
		}
		#endregion

		#region OnItemCreating
		void OnItemCreating(object sender, DiagramItemCreatingEventArgs e)
		{
		}
		#endregion

		#region CreateItemBag
		/// <summary>
		/// Creates the bag every new item carries: a view name, the application state captured from
		/// viewItems at that moment, and an empty annotation.
		/// </summary>
		PropertyBag CreateItemBag(string viewType)
		{
			PropertyBag propertyBag = new PropertyBag();
			propertyBag[StringEnum.GetStringValue(AttachedData.ModelView)] = viewType;
			propertyBag[StringEnum.GetStringValue(AttachedData.ModelState)] = storyBoardApp.GetAppState(viewItems);
			propertyBag[StringEnum.GetStringValue(AttachedData.ModelAnnotation)] = String.Empty;

            return propertyBag;
		}
		#endregion

		#region OnItemInitializing
		void OnItemInitializing(object sender, DiagramItemInitializingEventArgs e)
		{
			// Toolbox previews get no bag; every item placed on the diagram gets a fresh one
			// capturing the state at placement.
			if (e.Item == null || e.ItemUsage == ItemUsage.Toolbox)
				return;
			
			e.Item.Tag = CreateItemBag("Title");
			e.Item.CanHideSubordinates = true;
			e.Item.CollapseButtonVisibilityMode = CollapseButtonVisibilityMode.Default;
		}
		#endregion
		#region OnBackgroundImageChanged

		void OnBackgroundImageChanged(object sender, EventArgs e)
		{
			// An edit value that is not an Image is stored as null, which turns the custom
			// background off; Refresh repaints it through OnCustomDrawBackground.
			storyBoard.BackgroundImage = backgroundImageEditor.EditValue as Image;
			this.diagramControl.Refresh();
		}
		#endregion
		#region OnBackgroundLayoutChanged

		void OnBackgroundLayoutChanged(object sender, EventArgs e)
		{
			// A null edit value is ignored and leaves the current layout in place.
			if (backgroundLayoutEditor.EditValue == null)
				return;
			// The value is parsed by name, so "Zoom" gives ImageLayout.Zoom; a name that
			// ImageLayout lacks makes Enum.Parse throw ArgumentException.
			ImageLayout layout = (ImageLayout)Enum.Parse(typeof(ImageLayout), ((object)backgroundLayoutEditor.EditValue ?? string.Empty).ToString());

			storyBoard.BackgroundImageLayout = layout;
			this.diagramControl.Refresh();
		}
		#endregion

		#region OnCustomDrawBackground
		void OnCustomDrawBackground(object sender, CustomDrawBackgroundEventArgs e)
		{
			// Toolbox drawing is never given the background image.
			if (e.Context == DiagramDrawingContext.Toolbox)
				return;

			if (storyBoard.BackgroundImage == null)
				return;

			switch (storyBoard.BackgroundImageLayout)
			{
			case ImageLayout.Stretch:
				// Stretch fills the whole viewport whatever the image's aspect ratio.
				e.Graphics.DrawImage(storyBoard.BackgroundImage, e.ViewportBounds);
				return;
			case ImageLayout.None:
			case ImageLayout.Tile :
				// None and Tile both draw the image once at its own size at the viewport's
				// top-left corner.
				e.Graphics.DrawImage(storyBoard.BackgroundImage, e.ViewportBounds.Location);
				return;
			case ImageLayout.Zoom:
				// The division is in float because the viewport bounds are float. Min takes the
				// smaller scale, so the image fits inside the viewport: for a 1000x500 viewport
				// and a 500x500 image the scale is 1, giving 500x500.
				float x = e.ViewportBounds.Width / storyBoard.BackgroundImage.Width;
				float y = e.ViewportBounds.Height / storyBoard.BackgroundImage.Height;
				float scale = Math.Min(x, y);
				
				e.Graphics.DrawImage(storyBoard.BackgroundImage, new Rectangle((int)e.ViewportBounds.Left, (int)e.ViewportBounds.Top, (int)(scale * storyBoard.BackgroundImage.Width), (int)(scale * storyBoard.BackgroundImage.Height)));
				return;
			            
			case ImageLayout.Center:
				// For a 1000x800 viewport and a 400x200 image the image is drawn at (300, 300),
				// measured from the graphics origin.
				e.Graphics.DrawImage(storyBoard.BackgroundImage, new Point((int)(e.ViewportBounds.Width - storyBoard.BackgroundImage.Width) / 2, (int)(e.ViewportBounds.Height - storyBoard.BackgroundImage.Height) / 2));
				return;
			}
		}
		#endregion

		public void SavePosition()
		{
			// RestorePosition writes this value back, so SavePosition has to be called first for a
			// restore to return to a saved place.
			lastMousePoint = diagramControl.ScrollPos;
		}

		public void RestorePosition()
		{
            diagramControl.ScrollPos = lastMousePoint;
		}

		public void ScrollToItem(int index)
		{
			// The index uses the same numbering as SelectedNodeIndex, and the item's position is
			// centred in the view.
			diagramControl.ScrollToPoint(diagramControl.Items[index].Position, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center);
		}

        public IEnumerable<ItemDescriptor> Items()
        {
            // Takes the six consecutive StencilType values that start at PlanetA, sorts them by
            // name in descending order and wraps each in an ItemDescriptor with its name; the
            // query is lazy and runs again on every enumeration.
            return Enumerable.Range((int)StencilType.PlanetA, 6)
                .Select(x => (StencilType)x)
                .OrderByDescending(type => type.ToString())
                .Select(st => new ItemDescriptor(st.ToString(), st));
        }
    }
}
