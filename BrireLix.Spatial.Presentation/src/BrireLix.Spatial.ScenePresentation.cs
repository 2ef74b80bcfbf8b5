/*
 * Implements the scene form's toolbar actions, wait-form helpers, print-template management, dock
 * panel toggles and the storyboard and view-state contract. Most ribbon click handlers just
 * install a new command object on a scene for that scene to run. View state flows through string
 * keys: FindViewState resolves a key to the scene form itself, an open form or an external
 * source's view, and RestoreView opens missing views by key prefix. GetAppState and SetAppState
 * turn the open views into a PropertyBag that maps each key to a PropertyList holding the state
 * string and an optional window position. One storyboard form is created on first use and reused
 * afterwards, and its data is kept on the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial.VU;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using IXmlSerializable = System.Xml.Serialization.IXmlSerializable;
using PropertyList = BrireLix.Spatial.StoryBoard.PropertyList;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.VU.DashBoard;
using BrireLix.Spatial.Controls.Commands;
using DevExpress.XtraGrid.Views.Base;
using System.Diagnostics;
using BrireLix.Spatial.VU.Printing;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using BrireLix.Spatial.Controls.Forms;
using DevExpress.XtraBars;
using BrireLix.Spatial.Reporting;

namespace BrireLix.Spatial.Presentation
{
	public partial  class dxSpatialScene 
    {
        private void OnAddRecordClick(object sender, ItemClickEventArgs e)
        {
            // Unlike most handlers here, this command goes to SceneView's engine rather than
            // MainScene, with Keep set to false.
            SceneView.Engine.CurrentCommand = new AddRecordCommand() { Keep = false };
        }

        /// <summary>
        /// Restores the global bookmarks from user settings at startup and hands the engine a
        /// callback for saving them later.
        /// </summary>
        private void LoadGlobalBookmarks()
        {
            // A blank setting skips parsing, so the engine keeps whatever bookmark list it already
            // has.
            if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.GlobalBookmarks))
            {
                try
                {
                    // A string that fails to parse is swallowed by the empty catch, which also
                    // leaves the engine's existing bookmarks untouched.
                    MainScene.Engine.GlobalBookMarks = ViewStateList.FromString(Properties.Settings.Default.GlobalBookmarks);
                }
                catch { }
            }
            // The callback is assigned even when nothing was loaded, so later bookmark edits can
            // still be saved.
            MainScene.Engine.SaveGlobalBookmarks = SaveGlobalBookmarks;
        }

        /// <summary>
        /// Serializes the engine's bookmark list into the same string form that LoadGlobalBookmarks
        /// parses.
        /// </summary>
        public void SaveGlobalBookmarks()
        {
            Properties.Settings.Default.GlobalBookmarks = MainScene.Engine.GlobalBookMarks.ToString();
            // Without Save the new value would stay in memory only and would be lost when the
            // application exits.
            Properties.Settings.Default.Save();
        }

       

        /// <summary>
        /// Opens the splash manager's wait form and then sets its text, so the caption and
        /// description apply to the form just shown.
        /// </summary>
        public void ShowProgressForm(string caption = "Please Wait", string description = "Processing...")
        {
            splashManager.ShowWaitForm();
            splashManager.SetWaitFormCaption(caption);
            splashManager.SetWaitFormDescription(description);
        }

        
        /// <summary>
        /// Only updates the text of the wait form, so ShowProgressForm or ShowWait should have
        /// opened it first.
        /// </summary>
        public void SetProgressCaption(string caption = "Please Wait")
        {
            splashManager.SetWaitFormCaption(caption);
        }

        public void SetProgressDescription(string description = "Processing...")
        {
            splashManager.SetWaitFormDescription(description);
        }


        /// <summary>
        /// Closes the wait form without checking IsSplashFormVisible, unlike HideWait.
        /// </summary>
        public void CloseProgressForm()
        {
            splashManager.CloseWaitForm();
        }

        
        private void OnBufferClick(object sender, ItemClickEventArgs e)
        {
            // The analysis commands below all replace MainScene's current command in the same way
            // and take no arguments.
            MainScene.CurrentCommand = new BufferCommand();
        }

        private void OnGeneralLayerOperationClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new GeneralLayerOperationCommand();
        }

        private void OnClipLayerClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new ClipLayerCommand();
        }

        private void OnNewLayerFromSelectionClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new NewLayerFromSelectionCommand();
        }

        private void OnVoronoiClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new VoronoiCommand();
        }

        private void OnGridDataClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new GridDataCommand();
        }

        private void OnDrapeLayerClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new DrapeLayerCommand();
        }
        
        

        private void OnContourVariableClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new ContourVariableCommand();
        }

        private void OnJoinByDistanceClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new JoinByDistanceCommand(); 
        }

        private void OnJoinByIntersectionClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new JoinByIntersectionCommand();
        }

        private void OnMultiIntersectionClick(object sender, ItemClickEventArgs e)
        {
            MainScene.CurrentCommand = new MultiIntersectionCommand();
        }


        private void OnMatchPointsClick(object sender, ItemClickEventArgs e)
        {
            // This command is set on SceneView instead of MainScene.
            SceneView.CurrentCommand = new MatchPointsCommand();
        }

        
        
        /// <summary>
        /// Opens contextMenu2 at the top-left screen corner of the clicked bar link.
        /// </summary>
        private void OnShowContextMenuClick(object sender, ItemClickEventArgs e)
        {
            var screenPoint = e.Link.ScreenBounds.Location;
            screenPoint.Offset(0, 0);
            contextMenu2.ShowPopup(screenPoint);
        }

        #region IUINotify Members

        /// <summary>
        /// Shows the wait form and sets its caption and description in the same order as
        /// ShowProgressForm.
        /// </summary>
        public void ShowWait(string caption, string description)
        {
            splashManager.ShowWaitForm();
            splashManager.SetWaitFormCaption(caption);
            splashManager.SetWaitFormDescription(description);
        }

        /// <summary>
        /// The visibility check lets callers such as the finally block in ShowStoryBoard call this
        /// without first knowing whether a wait form is open.
        /// </summary>
        public void HideWait()
        {
            if (splashManager.IsSplashFormVisible)
            {
                splashManager.CloseWaitForm();
            }
        }

        public void SetWaitDesription(string description)
        {
            splashManager.SetWaitFormDescription(description);
        }


        #endregion
        /// <summary>
        /// Picks the print-template action from the caption of the clicked grid button: NEW, EDIT,
        /// PREVIEW or DELETE.
        /// </summary>
        private void OnPrintTemplateButtonClick(object sender, ButtonEventArgs e)
        {
            if (e.Button.Properties.Caption == "NEW")
            {
                // The designer returns null when no template comes back, and in that case nothing
                // is added.
                var template = DXPrintDesigner.ShowForm(this.MainScene.Engine);
                if (template != null)
                {
                    MainScene.Engine.PrintTemplates.Add(template);
                    // The new template is appended, so Count - 1 is its list index, and that index
                    // is used as the row handle to focus.
                    gridView2.FocusedRowHandle = MainScene.Engine.PrintTemplates.Count - 1;
                }
            }
            else if (e.Button.Properties.Caption == "EDIT")
            {
                // GetFocusedRow returns null or a non-template object when no usable row is
                // focused, and then the button does nothing.
                var template = gridView2.GetFocusedRow() as PrintTemplateItem;
                if (template != null)
                {
                    DXPrintDesigner.ShowForm(this.MainScene.Engine, template);
                }
            }
            else if (e.Button.Properties.Caption == "PREVIEW")
            {
                var template = gridView2.GetFocusedRow() as PrintTemplateItem;
                if (template != null)
                {
                    // A template whose Xml is still blank has never been configured, so the user
                    // is told to edit it before it can be previewed.
                    if (string.IsNullOrWhiteSpace(template.Xml))
                    {
                        ShowMessage("Please open and configure this template first to set margins and other properties", MessageBoxIcon.Information);
                    }
                    else
                    {
                        // The third argument true opens the designer for previewing this template
                        // instead of plain editing.
                        DXPrintDesigner.ShowForm(this.MainScene.Engine, template, true);
                    }
                }
            }
            else if (e.Button.Properties.Caption == "DELETE")
            {
                // A print template has been selected
                var template = gridView2.GetFocusedRow() as PrintTemplateItem;
                if (template != null)
                {
                    // Any answer other than Yes, including No and Cancel, leaves the template in
                    // place.
                    if (ShowMessage("Are you sure you want to delete the selected template?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return;
                    }

                    // Close the template designer
                    DXPrintDesigner designer = DXPrintDesigner.GetForm(template);
                    if (designer != null)
                    {
                        // A designer still open on this template is closed before the template is
                        // removed from the engine's list.
                        designer.Close();
                    }

                    MainScene.Engine.PrintTemplates.Remove(template);

                    // If the deleted template was the current one, the engine's reference to it is
                    // cleared.
                    if (this.MainScene.Engine.CurrentPrintTemplate == template)
                    {
                        this.MainScene.Engine.CurrentPrintTemplate = null;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the engine's current print template in step with the grid focus, and sets it to
        /// null when the focused row is not a PrintTemplateItem.
        /// </summary>
        private void OnPrintTemplateRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            MainScene.Engine.CurrentPrintTemplate = gridView2.GetFocusedRow() as PrintTemplateItem;
        }


        /// <summary>
        /// Returns true when any event log entry has a TimeGenerated later than the current local
        /// time, which means the system clock is now behind that logged time.
        /// </summary>
        public static bool LogsDateComprimised()
        {
            // Look at event logs for entries dated in the future
            var logs = EventLog.GetEventLogs();
            foreach (var log in logs)
            {
                // The log named "SECURITY" is left out of the scan.
                if (log.Log == "SECURITY")
                {
                    continue;
                }
                var count = log.Entries.Count;

                // Just look at the last 1000
                for (var i = Math.Max(0, count - 1000); i < count; i++)
                {
                    var entry = log.Entries[i];
                    var time = entry.TimeGenerated;

                    if (time > DateTime.Now)
                    {
                        // The machine time has been set back behind logged entries.
                        return true;
                    }
                }
            }
            // Reached only after every scanned entry in every other log is dated no later than the
            // current time.
            return false;
        }

        private bool _allowStoryBoards = false;
        /// <summary>
        /// Setting this shows or hides the storyboard menu item as well as storing the flag.
        /// </summary>
        public bool AllowStoryBoards
	    {
           get { return _allowStoryBoards; }
           set
           {
               _allowStoryBoards = value;
               storyBoardBarSubItem.Visibility = value ?  BarItemVisibility.Always : BarItemVisibility.Never;
           }
        }


        
       
        #region IStoryboard Members
        /// <summary>
        /// Subscribers are stored in the idleHandler field, which RaiseViewsChanged invokes.
        /// </summary>
        public event EventHandler ViewsChanged
        {
            add { idleHandler += value; }
            remove { idleHandler -= value; }
        }

        public IList<IExternalViewSource> ExternalViewSources
        {
            get { return externalSources;  }
            
        }

        private void RaiseViewsChanged(object sender, EventArgs e)
        {
            // Raises the event with this form as sender, whatever sender the caller passed in.
            idleHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// AppName reads the same externalText value through this property.
        /// </summary>
        public string StoryBoardAppName
        {
            get { return externalText; }
            set { externalText = value; }
        }

        public string AppName
        {
            get { return StoryBoardAppName; }
        }


        /// <summary>
        /// Yields each open application form that implements IViewState, lazily, so every
        /// enumeration sees the open forms as they are at that moment.
        /// </summary>
        public IEnumerable<IViewState> OpenViews
        {
            get
            {
                foreach (var form in Application.OpenForms)
                {
                    var state = form as IViewState;
                    if (state != null)
                    {
                        yield return state;
                    }
                }
            }
        }


        private void OnShowStoryBoardClick(object sender, ItemClickEventArgs e)
        {
            ShowStoryBoard();
        }

        /// <summary>
        /// Reuses an existing storyboard form; otherwise creates one and sets its presentation mode
        /// before showing it.
        /// </summary>
        public void ShowStoryBoard(bool? presentationMode = null)
        {
            if (storyBoardForm != null)
            {
                // For a form that already exists, a given presentationMode is applied and a null
                // one leaves the mode unchanged.
                if (presentationMode.HasValue)
                {
                    storyBoardForm.PresentationMode = presentationMode.Value;
                }
                storyBoardForm.Show();
                storyBoardForm.Activate();
                return;
            }

            try
            {
                ShowWait("Story Board", "Loading story board...");
                storyBoardForm = new frmStoryBoard();
                storyBoardForm.StoryBoardApp = this;
                // A read-only layer set or a cleared allowPresentationChange flag forces
                // presentation mode and locks it, and any presentationMode argument is then
                // ignored.
                if (this.MainScene.Engine.LayerSet.IsReadOnly || !allowPresentationChange)
                {
                    storyBoardForm.PresentationMode = true; // Open always in presentation mode
                    storyBoardForm.AllowChangePresentationMode = false;
                }
                else
                {
                    if (presentationMode.HasValue)
                    {
                        storyBoardForm.PresentationMode = presentationMode.Value;
                    }
                }
                storyBoardForm.FormClosing += new FormClosingEventHandler(OnStoryBoardFormClosing);
                // The form is shown with this form as its owner.
                storyBoardForm.Show(this);
            }
            finally
            {
                // Runs even when creating or showing the form throws, so the wait form does not
                // stay open.
                HideWait();
            }
        }
            

        /// <summary>
        /// Does nothing until the storyboard form exists; otherwise its current data is stored on
        /// the engine through SaveStoryBoardState.
        /// </summary>
        public void SaveStoryBoard()
        {
            if (storyBoardForm != null)
            {
                SaveStoryBoardState(storyBoardForm.StoryBoardData());
            }
        }

        /// <summary>
        /// Builds a new tree of selectable view items on every read: fixed built-in groups first,
        /// then the items of every external source.
        /// </summary>
        public ViewStateItemList AllViewItems
        {
            get
            {
                var items = new ViewStateItemList();
                // scene
                items.Add(new ViewStateItem()
                {
                    Name = "Scene",
                    Children = { 
                        new ViewStateItem()
                        { 
                            // The Scene group lists its sub-parts as children, and its Window Size
                            // child is added after the initializer.
                            Name = "Grid",
                            
                        },
                        new ViewStateItem()
                        { 
                            Name = "Details",
                            
                        },
                        new ViewStateItem(){Name="Map Colors"},
                        new ViewStateItem(){Name="Pictures"},
                        new ViewStateItem(){Name="Maps"},
                        new ViewStateItem(){Name="Columns"},
                        new ViewStateItem(){Name="Immediate Graphs"}
                    }
                });
                // Each built-in group gets a Window Size child right after it is added, because
                // items.Last() is the group just added.
                items.Last().Children.Add(new ViewStateItem() { Name = "Window Size" });
                items.Add(new ViewStateItem()
                {
                    Name = "Grids and Details"
                });
                items.Last().Children.Add(new ViewStateItem() { Name = "Window Size" });
                items.Add(new ViewStateItem()
                {
                    Name="Journals and Tables"
                });
                items.Last().Children.Add(new ViewStateItem() { Name = "Window Size" });
                items.Add(new ViewStateItem()
                {
                    Name = "Previews"
                });
                items.Last().Children.Add(new ViewStateItem() { Name = "Window Size" });
                items.Add(new ViewStateItem()
                {
                    Name = "Statistics"
                });
                items.Last().Children.Add(new ViewStateItem() { Name = "Window Size" });
                
                // External View Sources
                foreach (var ext in externalSources)
                {
                    // External items are appended as they are, with no Window Size child added
                    // here.
                    foreach (var vi in ext.AllViewItems)
                    {
                        items.Add(vi);
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Turns a view key into a display label, using the key prefix to pick the view kind and
        /// looking up the layer where one is named.
        /// </summary>
        public string GetViewDescription(string viewKey)
        {
            if (viewKey == "Scene")
            {
                return "Scene";
            }
            else if (viewKey.StartsWith("Grid"))
            {
                // Skips "Grid" and one separator character, so a key made of "Grid", one separator
                // and "L1" yields the layer key "L1".
                string key = viewKey.Substring(5);
                Layer layer = MainScene.Engine.LayerSet.Lookup(key);
                // A layer key that no longer resolves gives "Deleted Grid", and the Details and
                // Stats branches give the same label.
                if (layer == null)
                    return "Deleted Grid";
                else
                    return "Grid: " + layer.Description;
            }
            else if (viewKey.StartsWith("Details"))
            {
                // "Details" has seven characters, so eight are skipped to include the separator.
                string key = viewKey.Substring(8);
                Layer layer = MainScene.Engine.LayerSet.Lookup(key);
                if (layer == null)
                    return "Deleted Grid";
                else
                    return "Details: " + layer.Description;
            }
            else if (viewKey.StartsWith("DashBoard"))
            {
                // A dashboard key names the dashboard directly, so no lookup is needed to build
                // the label.
                string key = viewKey.Substring(10);
                return "DashBoard: " + key;
            }
            else if(viewKey.StartsWith("Stats"))
            {
                // After "Stats" and a separator comes a PropertyList whose first element is the
                // layer key.
                string key = new PropertyList().FromString(viewKey.Substring(6))[0];
                Layer layer = MainScene.Engine.LayerSet.Lookup(key);
                
                if (layer == null)
                    return "Deleted Grid";
                else
                    return "Statistics: " + layer.Description;
            }
            else
            {
                return "Other";
            }
        }

        /// <summary>
        /// Brings one view to a saved state: it finds the open view, opens it from the key if it is
        /// missing, and then applies the state string.
        /// </summary>
        private void RestoreView(string viewType, string state, string position)
        {
            IViewState viewState = FindViewState(viewType);
            WindowPosition windowPosition = null;
            if (!string.IsNullOrWhiteSpace(position))
            {
                windowPosition = new WindowPosition(position);
            }

            // Each built-in branch strips the prefix and separator in the same way as
            // GetViewDescription, and opens nothing when the layer lookup returns null.
            if (viewState == null)
            {
                // The window is not open yet so open it.
                
                if (viewType.StartsWith("Grid"))
                {
                    viewType = viewType.Substring(5);
                    var layer = MainScene.Engine.LayerSet.Lookup(viewType);

                    if (layer != null)
                        viewState = frmGrid.Show(layer, windowPosition);
                }
                else if (viewType.StartsWith("Details"))
                {
                    viewType = viewType.Substring(8);
                    var layer = MainScene.Engine.LayerSet.Lookup(viewType);

                    if (layer != null)
                        viewState = frmPivot.Show(layer, windowPosition);
                }
                else if (viewType.StartsWith("DashBoard"))
                {
                    viewType = viewType.Substring(10);
                    // The dashboard form will be shown
                    var dashBoard = SceneManager.DashBoards.FirstOrDefault(dash => dash.Name == viewType);

                    viewState = ShowDashboard(dashBoard, windowPosition);
                }
                else if (viewType.StartsWith("Stats"))
                {
                    // The Stats key holds a PropertyList: [0] is the layer key, [1] is passed to
                    // frmLayerStats, and [2] must parse as an integer column index.
                    var props = new PropertyList().FromString(viewType.Substring(6));
                    var layer = MainScene.Engine.LayerSet.Lookup(props[0]);
                    var colIndex = int.Parse(props[2]);
                    
                    if (layer != null)
                        viewState = frmLayerStats.Show(layer, props[1], colIndex, windowPosition);
                }
                else
                {
                    foreach (IExternalViewSource viewSource in externalSources)
                    {
                        // The first external source whose Name prefixes the key handles both state
                        // and position itself, and the early return skips the state step below.
                        if (viewType.StartsWith(viewSource.Name))
                        {
                            viewSource.SetViewState(viewType,state,position);
                            return; // Drop off
                        }
                    }
                }
            }
            else if (windowPosition != null)
            {
                // An already open view is only moved, and only when a position was saved.
                viewState.SetPosition(windowPosition);
            }

            if (viewState != null)
            {
                // Runs for views that were already open and for ones just opened here; a key that
                // matched nothing leaves viewState null and nothing happens.
                viewState.SetViewStateString(state, null);
            }
        }

        /// <summary>
        /// Resolves a view key in a fixed order: "Scene" maps to this form, then open forms are
        /// searched, then each external source's open views; the first match wins.
        /// </summary>
        private IViewState FindViewState(string viewKey)
        {
            if(viewKey == "Scene")
            {
                return this;
            }
            // Look through the open forms and see if we have an existing view object matching the view key
            foreach (Form form in Application.OpenForms)
            {
                var state = form as IViewState;
                if (state != null && state.GetViewKey() == viewKey)
                {
                    return state;
                }
            }

            // Look through the external view sources
            foreach (var source in externalSources)
            {
                foreach (var viewState in source.OpenViews)
                {
                    if (viewState.GetViewKey() == viewKey)
                    {
                        return viewState;
                    }
                }
            }
            // Null means no view with this key is open anywhere.
            return null;
        }

        /// <summary>
        /// A view that is not open is skipped, so its state is not applied.
        /// </summary>
        public void SetViewState(string viewName, string state)
        {
            var view = FindViewState(viewName);
            if (view != null)
            {
                view.SetViewStateString(state,null);
            }

        }

        /// <summary>
        /// Returns null when the view is not open, so callers can tell an unopened view from an
        /// empty state.
        /// </summary>
        public string GetViewState(string viewName, ViewStateItem stateItem)
        {
            var view = FindViewState(viewName);
            if (view != null)
            {
                return view.GetViewStateString(stateItem);
            }
            return null;
        }

        /// <summary>
        /// The storyboard's data is kept on the engine, so SaveStoryBoardState writes what this
        /// method later reads.
        /// </summary>
        public IXmlSerializable LoadStoryBoardState()
        {
            return MainScene.Engine.StoryBoardData;
        }

        public void SaveStoryBoardState(IXmlSerializable state)
        {
            this.MainScene.Engine.StoryBoardData = state;
            
        }

        /// <summary>
        /// Provides a thumbail image snapshot of the view. 
        /// </summary>
        /// <param name="viewName">The view key as returned by the ViewStateItem.Name property.</param>
        public Image GetViewThumbnail(string viewName, bool transparentBg=false)
        {
            // Returns null when no open view matches the key.
            var view = FindViewState(viewName);
            if (view != null)
            {
               return view.GetThumbnail(transparentBg);
            }
            return null;
        }

        public void SetViewPosition(string viewName, string positionString)
        {
            var view = FindViewState(viewName);
            // Does nothing when the view is not open; the position string is parsed only when one
            // is found.
            view?.SetPosition(new WindowPosition(positionString));
        }

        public string GetViewPosition(string viewName)
        {
            var view = FindViewState(viewName);
            // Returns null when the view is not open.
            return view?.GetPosition().ToString();
        }

        #endregion

        #region IViewState Members

        /// <summary>
        /// Applies a string built by GetAppState: it clears matching open forms first, then
        /// restores every view listed in the bag.
        /// </summary>
        public void SetAppState(string state)
        {
            var props = new PropertyBag(state);

            // Reset forms whose view type is in the property bag
            var openForms = OpenViews.ToList();
            foreach (var form in openForms)
            {
                // Only forms whose GetViewType value is also a key in the bag get their state
                // cleared.
                if (props.ContainsKey(form.GetViewType()))
                {
                    form.SetViewStateString(string.Empty,null);
                }
            }
            
            // Lets open all the forms
            foreach (var kvp in props)
            {
                // Each value is a PropertyList holding the state string and, when one was saved, a
                // window position as the second element.
                var viewState = new PropertyList().FromString(kvp.Value);
                if (viewState.Count > 1)
                {
                    // We have a position
                    RestoreView(kvp.Key, viewState[0], viewState[1]);
                }
                else
                {
                    // Without a saved position an empty string is passed, so RestoreView leaves
                    // the window where it is.
                    RestoreView(kvp.Key, viewState[0], string.Empty);
                }
            }
        }

        /// <summary>
        /// Records every open view whose item is checked, and afterwards unchecks the items that
        /// have no open view.
        /// </summary>
        public string GetAppState(ViewStateItemList viewStateItems)
        {
            var props = new PropertyBag();

            // Unmark items
            viewStateItems.ForEach(item => item.Marked = false);

            foreach (var form in OpenViews)
            {
                // Items are matched by view type, but entries are stored under the view key, so
                // two views of one type can both be saved.
                var viewItem = viewStateItems.Lookup(form.GetViewType());
                viewItem.Marked = true;
                if (viewItem.Checked)
                {
                    var viewState = new PropertyList() { form.GetViewStateString(viewItem) };
                    // The position is appended as the second element when the item's children
                    // specify Window Size, or when that check yields null.
                    if (viewItem?.Children.MemberSpecified("Window Size") ?? true) // If if the window size is not missing we must get it regardless
                    {
                        viewState.Add(form.GetPosition().ToString());
                    }
                    // Stored under the view key, which SetAppState later passes to RestoreView as
                    // the key.
                    props[form.GetViewKey()] = viewState.ToString();
                }
            }

            // Uncheck unmarked items
            viewStateItems.ForEach(viewItem=>
            {
                // An item that matched no open view is unchecked, so the caller's list shows only
                // views that could be saved.
                if (!viewItem.Marked)
                {
                    viewItem.Checked = false;
                }
            });

            return props.ToString();
        }


        #endregion

        #region DockPanels Settings
        /// <summary>
        /// Stretches the layer set control over the whole client area of its dock panel each time
        /// the panel resizes.
        /// </summary>
        private void OnLayerSetResize(object sender, EventArgs e)
        {
            this.layerSetControl.SetBounds(this.layerDockPanel.ClientRectangle.X, this.layerDockPanel.ClientRectangle.Y, this.layerDockPanel.ClientRectangle.Width, this.layerDockPanel.ClientRectangle.Height);
        }

        private void OnTogglePanelOneClick(object sender, ItemClickEventArgs e)
        {
            // Each toggle shows or hides the dock panel that holds one scene view, following its
            // check item; a view not hosted in a ControlContainer is left alone.
            ControlContainer container = this.SceneView.Parent as ControlContainer;
            if (container != null)
            {
                container.Panel.Visibility = barCheck52.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            }
        }

        private void OnTogglePanelTwoClick(object sender, ItemClickEventArgs e)
        {
            ControlContainer container = this.leftScene.Parent as ControlContainer;
            if (container != null)
            {
                container.Panel.Visibility = barCheck53.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            }
        }

        private void OnTogglePanelThreeClick(object sender, ItemClickEventArgs e)
        {
            ControlContainer container = this.bottomScene.Parent as ControlContainer;
            if (container != null)
            {
                container.Panel.Visibility = barCheck54.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            }

        }


        private void OnTogglePanelFourClick(object sender, ItemClickEventArgs e)
        {
            ControlContainer container = this.orthoScene.Parent as ControlContainer;
            if (container != null)
            {
                container.Panel.Visibility = barCheck55.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
            }
        }

        private void OnDockVisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            // Docking changes made outside these toggles are reported back so the check items can
            // match the panels.
            this.SyncPanelChecks();
        }

        #endregion
    }
}
