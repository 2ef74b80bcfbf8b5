using System;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.Drawing;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU.DashBoard;
using System.IO;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation
{
    /// <summary>
    /// A View is a nominal singleton that is a single window and timeline into the body of data in the active
    /// engine object. A view contains auxilliary window controls such as the visuals, dashboards, and layerslists that
    /// wrap the main engine. A view can have multiple scenes within it, and the layers will mirror across them. The auxilliary windows will
    /// show the current scene's views 
    /// </summary>
    public partial class View
    {
        /// <summary>
        /// Set only through CreateInstance, so Instance is null until that runs, and a second call
        /// replaces it.
        /// </summary>
        private static View instance;    // There is only ever one view     
        private dxSpatialScene root;     // The place where we can run through interfaces or gateways for
                                         //    calls from Views into spatial controls.

        /// <summary>
        /// Initializes a new instance of the View class.
        /// </summary>
        /// <param name="ctlToWrap">The top level spatialcontrol object to wrap.</param>
        public View(dxSpatialScene ctlToWrap)
        {
            // root is never reassigned, and every member forwards to it or its MainScene, so a
            // null control fails at first use.
            root = ctlToWrap;
        }
        
        // Make sure this gets called from the correct thread for user interface.
        private void SafeCall(Action a, Control c = null)
        {
            // With no control given, marshalling goes through the wrapped scene control. Invoke
            // blocks until the UI thread has run the action and rethrows its exceptions here, so
            // callers can read results right after. A UI thread that is itself waiting on the
            // calling thread will deadlock.
            c = c ?? root; 
            if (c.InvokeRequired)
            {
                c.Invoke(a); 
            }
            else
            {
                a();
            }
        }

        /// <summary>
        /// The instance accessor- take the singleton
        /// </summary>
        public static View Instance
        {
            get
            {
                return instance;
            }
        }
        internal static void CreateInstance(dxSpatialScene ctlToWrap)
        {
            instance = new View(ctlToWrap);
        }

        /// <summary>
        /// Returns the HostGateway instance
        /// </summary>
        public object ExternalHost
        {
            get
            {
                return root.ExternalHost;
            }
        }

        /// <summary>
        /// Returns the primary scene object from the engine.
        /// </summary>
        public SpatialVUScene Scene
        {
            // Same object as MainScene; both read root.MainScene on every access.
            get { return root.MainScene; }
        }


        /// <summary>
        /// Exposes the wrapped control itself through its host interface.
        /// </summary>
        public ISpatialUIHost Host
        {
            get
            {
                return root;
            }
        }

        /// <summary>
        /// Get/Set the display format for angles displayed
        /// </summary>
        public String AngleDisplayFormat
        {
            get
            {
                return root.AngleDisplayFormat;
            }
            set
            {
                root.AngleDisplayFormat = value; 
            }
        }

        /// <summary>
        /// Read the state of whether dashboards are on.
        /// </summary>
        public bool AllowDashBoards
        {
            get
            {
                return root.AllowDashBoards;
            }
        }

        /// <summary>
        /// Read the state of whether dashboard edting is on.
        /// </summary>
        public bool AllowDashBoardEdits
        {
            get
            {
                return root.AllowDashboardEdits;
            }
        }
        /// <summary>
        /// Get/Set the context menu for the graphic display window
        /// </summary>
        public ContextMenuStrip GraphicsContextMenu
        {
            get
            {
                return root.GraphicsContextMenu;
            }
            set
            {
                root.GraphicsContextMenu = value; 
            }
        }

        /// <summary>
        /// Get the context menu for the layers list window.
        /// </summary>
        public ContextMenuStrip LayersContextMenu
        {
            get
            {
                return root.LayersContextMenu;
            }
        }

        /// <summary>
        /// Load a supported geographic feature- shapefile, spatial project, etc. onto the end of the layers list.
        /// </summary>
        /// <param name="path">Path to the file to load</param>
        /// <returns>The loaded layer object</returns>
        public Layer LoadLayerFile(string path)
        {
            Layer l = null; 
            // The local is filled inside the delegate. This works because Invoke is synchronous,
            // so l is set before the return.
            SafeCall(delegate
            {
                l = root.LoadLayerFile(path); 
            });

            return l;
        }

        /// <summary>
        /// Prompt for and load one or more files.
        /// </summary>
        public void PromptAndLoadData()
        {
            SafeCall(DoPromptAndLoadData);
        }

        private void DoPromptAndLoadData()
        {
            root.PromptAndLoadData(); 
        }
     

        /// <summary>
        /// Add any supported geographic features to a layer at its current place in the layers list.
        /// </summary>
        /// <param name="layer">The layer to add to.</param>
        /// <param name="files">Paths of files to load</param>
        /// <param name="droppedUnder">Whether they are added as a peer in the layers list or as a child under the selected layer.</param>
        public void AddLayerFiles(Layer layer, string [] files, bool droppedUnder)
        {
            SafeCall(delegate
            {
                root.AddLayerFiles(layer, files, droppedUnder); 
            });
        }

        /// <summary>
        /// Retrieve the state of something (like the favorites of the histogram editor) that can be saved as string in a file. 
        /// </summary>
        /// <param name="layer">The layer to examine</param>
        /// <param name="nameSpace">The XMLish namespace to esamine (e.g., "theMap")</param>
        /// <returns>The string from within the tags.</returns>
        public string GetXMLStateString(Layer layer, string nameSpace)
        {
            // From here through the toolbar methods and TrackGeometry, this class forwards calls
            // to the control without marshalling, so a caller on another thread must marshal
            // itself.
            return root.GetXMLStateString(layer, nameSpace); 
        }
        /// <summary>
        /// Get or set the layout file or data source for the project. 
        /// </summary>
        public string Source
        {
            get
            {
                return root.Source;
            }
            set
            {
                root.Source = value; 
            }
        }

        
        /// <summary>
        /// Save a layer (as another file that can be loaded) via a dialog. 
        /// </summary>
        /// <param name="layer">The layer to save</param>
        public void SaveLayerFile(Layer layer)
        {
            root.SaveLayerFile(layer);
        }

        /// <summary>
        /// An identifier of the source data and where currently written a 
        /// segment of project information. 
        /// </summary>
        public string CurrentLayoutFile
        {
            get
            {
                return root.CurrentLayoutFile; 
            }
            set
            {
                root.CurrentLayoutFile = value; 
            }
        }

        /// <summary>
        /// Get/Set the prefix for the current layout.  Call with it null to reset it to default.
        /// </summary>
        public String CurrentLayoutRegistryKey
        {
            get
            {
                return root.CurrentLayoutRegistryKey;
            }
            set
            {
                root.CurrentLayoutRegistryKey = value;
            }
        }

        /// <summary>
        /// Saves a layout to the registry using the name as an identifier. 
        /// </summary>
        /// <param name="path">The identifying name </param>
        public void  SavelayoutToRegistry(String path)
        {
            root.SavelayoutToRegistry(path); 
        }

        /// <summary>
        /// Restores a layout from a Registry named state.
        /// </summary>
        /// <param name="path">The named state tage</param>
        public void RestoreLayoutFromRegistry(String path)
        {
            root.RestoreLayoutFromRegistry(path);
        }

        /// <summary>
        /// Saves the layout to a layout (.axml) file.
        /// </summary>
        /// <param name="path"></param>
        public void SaveLayoutToFile(String path)
        {
            root.SaveLayoutToFile(path); 
        }

        /// <summary>
        /// Restores the layout from the given file.
        /// </summary>
        /// <param name="path"></param>
        public void RestoreLayoutFromFile(String path)
        {
            root.RestoreLayoutFromFile(path); 
        }

        /// <summary>
        /// Saves the layout to a given Stream.
        /// </summary>
        /// <param name="stream">The stream, which can be a Stream or a MemoryStream</param>
        public void SaveLayoutToStream(Stream stream)
        {
            root.SaveLayoutToStream(stream); 
        }

        /// <summary>
        /// Restore the layout from the given stream
        /// </summary>
        /// <param name="stream"></param>
        public void RestoreLayoutFromStream(Stream stream)
        {
            root.RestoreLayoutFromStream(stream);
        }

        /// <summary>
        /// Whether a layout has been saved to the registry
        /// </summary>
        /// <returns>True if a layout has been saved at all, false otherwise. </returns>
        public bool HasRegistryLayout()
        {
            return root.HasRegistryLayout();
        }

        /// <summary>
        /// Clears the saved named state.
        /// </summary>
        public void ClearSavedRegistryLayout()
        {
            root.ClearSavedRegistryLayout();
        }

        /// <summary>
        /// Add a category to group toolbar buttons under.
         /// This should be done before adding addins into the framework.
         /// </summary>
        /// <param name="name">The name of the category (e.g.: "Scripts")</param>
         /// <returns></returns>
        public BarManagerCategory AddBarManagerCategory(string name)
        {
            return root.AddBarManagerCategory(name);
         }

        /// <summary>
        /// Add a custom toolbar to the framework. 
        /// 
        /// This should be done before adding addins into the framework.
        /// </summary>
        /// <param name="name">The toolbar name</param>
        /// <param name="dock">The dock on screen to place the toolbar (defaults to Top)</param>
        /// <returns></returns>
        public Bar AddToolBar(string name, BarDockStyle dock = BarDockStyle.Top)
        {
            return root.AddToolBar(name, dock);
        }

        /// <summary>
        /// Add a script button to a toolbar
        /// </summary>
        /// <param name="tb">The toolbar</param>
        /// <param name="category">The category to group it under</param>
        /// <param name="caption">The caption to display</param>
        /// <param name="glyph">An optional glyph</param>
        /// <param name="script">The script to invoke. If the script has an alternate name or path, it can accept that too.</param>
        /// <returns></returns>
        public BarButtonItem AddToolBarButton(Bar tb, string category, string caption, Image glyph, string script)
        {
            return root.AddToolBarButton(tb, category, caption, glyph, script);
        }

        /// <summary>
        /// Add a check item onto the toolbar
        /// </summary>
        /// <param name="pageName">The name of the toolbar to add to</param>
        /// <param name="category">The category to group it under</param>
        /// <param name="caption">The caption</param>
        /// <param name="glyph">The glpyh (as an image)</param>
        /// <param name="handler">The click event handler (which will be provided an item that can be cast as a BarCheckItem)</param>
        public BarCheckItem AddToolBarCheckItem(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler)
        {
            return root.AddToolBarCheckItem(pageName, category, caption, glyph, handler); 
        }

        /// <summary>
        /// Add a check item to a submenu 
        /// </summary>
        /// <param name="tb">The root toolbar/menu</param>
        /// <param name="category">The category to group it under</param>
        /// <param name="caption">The caption</param>
        /// <param name="glyph">An image to put in the item</param>
        /// <param name="handler">The handler to respond to the check</param>
        public BarCheckItem AddSubItemCheckItem(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler)
        {
            return root.AddSubItemCheckItem(tb, category, caption, glyph, handler);
        }

        /// <summary>
        /// Gets the top level scene object in the engine. 
        /// </summary>
        public SpatialVUScene MainScene
        {
            get
            {
                return root.MainScene;
            }
        }

        /// <summary>
        /// Accessor for the vut scene manager
        /// </summary>
        public SceneManager SceneManager
        {
            get
            {
                // Same engine object as Manager.
                return root.MainScene.Engine;
            }
        }

        /// <summary>
        /// Gets the last scene that the mouse moved over.
        /// </summary>
        public SpatialVUScene ActiveScene
        {
            get
            {
                return root.MainScene.Engine.ActiveScene;
            }
        }

        /// <summary>
        /// Gets the last scene that was clicked in. 
        /// </summary>
        public SpatialVUScene FicusedScene
        {
            get
            {
                return root.MainScene.Engine.FocusedScene;
            }
        }

        /// <summary>
        /// Accessor to enumerate over all of the layers in the engine.
        /// </summary>
        public IEnumerable<Layer> AllLayers
        {
            get
            {
                return root.MainScene.Engine.LayerSet.ItemsPlusDescendents;
            }
        }

        /// <summary>
        /// Accessor to enumerate over all of the layers in the engine in reverse order.
        /// </summary>
        public IEnumerable<Layer> AllLayersReverse
        {
            get
            {
                return root.MainScene.Engine.LayerSet.ItemsPlusDescendentsReverse;
            }
        }

        /// <summary>
        /// Accessor to enumerate over the top level layers of the engine.
        /// </summary>
        public IEnumerable<Layer> TopLayers
        {
            get
            {
                // Layers returns this same LayerSet. Enumerating it gives only the top level,
                // while AllLayers adds descendants.
                return root.MainScene.Engine.LayerSet; 
            }
        }

        /// <summary>
        /// Instruct the control to recalculate any counts, should be called after setting the Supression object for the engine in 
        /// bulk geometry calculations
        /// </summary>
        public void FireSelectedChanged()
        {
            // Marshalled to the UI thread like the other fire and refresh calls. The Do methods
            // below are the bodies passed to SafeCall.
            SafeCall(DoFireSelectedChanged); 
        }

        /// <summary>
        /// Gets the LayerSet object representing all of the layers in the engine.
        /// </summary>
        public LayerSet Layers
        {
            get { return root.MainScene.Engine.LayerSet; }
        }

        /// <summary>
        /// Instruct the control to recalculate any counts, should be called after setting the Suppression object for the engine in 
        /// bulk geometry calculations
        /// </summary>
        public void FireFilteredChanged()
        {
            SafeCall(DoFireFilteredChanged); 
        }

        /// <summary>
        /// Count of the highlighted geometries. (highlighted/ selected geometries are the same thing)
        /// </summary>
        public int SelectedCount
        {
            get
            {
                // Counts across every layer in the engine, unlike CurrentLayerSelectedCount.
                return MainScene.Engine.HighlightedGeometriesCount();
            }
        }

        /// <summary>
        /// Get the number of selected geometries i n the current layer.
         /// </summary>
        public int CurrentLayerSelectedCount
        {
            get
            {
                // With no current layer this reports 0 instead of throwing.
                return MainScene.Engine.CurrentLayer?.HighlightedCount ?? 0;
            }
        }

        /// <summary>
        /// Get the number of visible geometries in the current layer.
        /// </summary>
        public int CurrentLayerVisibleCount
        {
            get
            {
                return MainScene.Engine.CurrentLayer?.VisibleCount ?? 0;
            }
        }

        /// <summary>
        /// Get/Set The layer to put newly collected objects in. 
        /// </summary>
        public Layer NewObjectLayer
        {
            get
            {
                return MainScene.Engine.NewObjectlayer;
            }
            set
            {
                MainScene.Engine.NewObjectlayer = value;
            }
        }

        /// <summary>
        /// Get/Set the layer that has the current scripting focus. 
        /// </summary>
        public Layer CurrentLayer
        {
            get
            {
                return MainScene.Engine.CurrentLayer;
            }
            // The getter reads the engine's current layer, while the setter goes through the main
            // scene.
            set
            {
                MainScene.CurrentLayer = value;
            }
        }

        /// <summary>
        /// Get a list of the geometries in the current layer that are highlighted
        /// </summary>
        public IEnumerable<Geometry> CurrentLayerSelectedGeometries
        {
            get
            {
                // The highlight test runs when the result is enumerated, not when the property is
                // read. CurrentLayer is read immediately, though, and a null layer throws.
                return
                    from g in CurrentLayer.AllGeometries
                    where g.Highlighted == true
                    select g;
            }
        }

        /// <summary>
        /// Returns a list of all of the geomtries that are in the geometry laytr and are visible
        /// </summary>
        public IEnumerable<Geometry> CurrentLayerVisibleGeometries
        {
            get
            {
                // Visibility is likewise read during enumeration, not when the property is read.
                return
                    from g in CurrentLayer.AllGeometries
                    where g.Visible == true
                    select g;
            }
        }

        /// <summary>
        /// Returns a list of all of the geometries that are in the current layer
        /// </summary>
        public IEnumerable<Geometry> CurrentLayerGeometries
        {
            get
            {
                // Not filtered by highlight or visibility, and it still needs a current layer.
                return CurrentLayer.AllGeometries as IEnumerable<Geometry>; 
            }
        }
        /// <summary>
        /// Gets a list of all of the selected geometries in the engine.
        /// </summary>
        public IEnumerable<Geometry> SelectedGeometries
        {
            get
            {
                // Engine-wide, not limited to the current layer.
                return Manager.HighlightedGeometries(); 
            }
        }

        /// <summary>
        /// The vu scene manager, effectively map the view back to vu.
        /// </summary>
        public SceneManager Manager
        {
            get
            {
                return MainScene.Engine; 
            }
        }
        /// <summary>
        /// Add a geometry into the current layer of the display. This should be 
        /// done by other extenions and controls when insertable items are added, to 
        /// make those bits undoable.
        /// </summary>
        /// <param name="geo">The geomery item to add</param>
        /// <param name="undoComment">Optional name to use if there is an undo for this in the stack.
        /// Use in AddDrawCommand for itemized bits
        /// </param>
        /// <returns>true if the geometry was added into the layer, false if not (or already there)</returns>
        public bool AddGeometry(Geometry geo, string undoComment = null)
        {
            // A fresh DrawCommandBase bound to Manager performs the add, and its result is
            // returned unchanged.
            DrawCommandBase dcb = new DrawCommandBase()
            {
                Manager = this.Manager,
            };

            return dcb.AddNewGeometry(geo, undoComment);
        }

        /// <summary>
        /// Replace a geometry in a layer. 
        /// </summary>
        /// <param name="oldGeo">The old geometry</param>
        /// <param name="newGeo">The new geometry</param>
        /// <param name="layer">The layer, or null to use the current layer</param>
        public void ReplaceGeometry(Geometry oldGeo, Geometry newGeo, Layer layer = null)
        {
            // With neither a layer argument nor a current layer, the call returns without doing
            // anything.
            Layer useLayer = layer ?? Manager.CurrentLayer ;
            if (useLayer == null)
            {
                return; 
            }
                

            useLayer.ReplaceGeometry(oldGeo, newGeo);
        }

        /// <summary>
        /// Get the layer a given geometry is in. 
        /// </summary>
        /// <param name="geometry">The geomtry</param>
        /// <returns> The layer object it belongs under </returns>
        public Layer GetLayer(Geometry geometry)
        {
            // Does not consult this view's engine; the lookup is static on Layer.
            return Layer.FromObject(geometry);
        }

        /// <summary>
        /// Get an array of layers with matching a given description
        /// </summary>
        /// <param name="desc">The description</param>
        /// <returns>An array of layers, which may be empty. </returns>
        public Layer [] FindLayerByDescription(String desc)
        {
            return Manager.LayerSet.ItemsPlusDescendents.Where(l => string.Equals(l.Description, desc, StringComparison.OrdinalIgnoreCase)).ToArray(); 
        }

        /// <summary>
        /// Get the first layer with a given key (internal key, like "hvc16")
        /// </summary>
        /// <param name="key">The key to match</param>
        /// <returns>The first layer with that key, of null if none are.</returns>
        public Layer FindLayerByKey(String key)
        {
            return Manager.LayerSet.Lookup(key); 
        }

        /// <summary>
        /// Tell the view to prompt and track a geometry collection. This could be a POINT, LINE, or 
        /// REGION. The view takes over drawing all aspects and reports the selection or completion 
        /// through the action. 
        /// 
        /// It is not possible to call this API asynchronously- it only succeeds on the same thread as the user interface. 
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fill"></param>
        /// <param name="prompt"></param>
        public void TrackGeometry(Action<Geometry> action, bool fill, String prompt, LineStringZ initial = null)
        {
            root.TrackGeometry(action, fill, prompt, initial);
        }

        /// <summary>
        /// Get the list of Addins in the framework, for scripting and extension purposes
        /// </summary>
        public IList<AddinEntry> Addins
        {
            get
            {
                return root.Addins; 
            }
        }
        /// <summary>
        /// Refresh the GUI at a high level
        /// </summary>
        public void RefreshScenes()
        {
            SafeCall(DoRefreshScenes);
        }

        #region Elements of FireXXX that need to be called in the SafeCall
        /// <summary>
        /// These bodies are meant to run inside SafeCall. Calling them directly from a worker
        /// thread skips the marshalling.
        /// </summary>
        private void DoFireSelectedChanged()
        {
            MainScene.Engine.FireHighlightedChanged();
        }

        private void DoFireFilteredChanged()
        {
            MainScene.Engine.FireFilteredChanged(); 
        }

        private void DoRefreshScenes()
        {
            Manager.RefreshScenes(); 
        }

        #endregion
    }
}
