/*
 * Keeps two lookup tables that map a layer loader's concrete type to a function that builds its
 * settings control: one table for loading settings, one for save settings. The static constructor
 * fills both tables once, before any member is used. AddMap lets other code register more loading
 * panels at run time. GetUI and GetSaveUI look up a loader's runtime type and call the stored
 * function to build a fresh control around that loader. Lookup is by exact type, so a loader
 * subclass gets no panel unless its own type is registered, and a miss returns null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;

using BrireLix.Spatial.VU;


namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// Class to create the UI for specfic layer loaders
    /// </summary>
    public static class LayerLoaderUIMaps
    {
        #region declarations
        /// <summary>
        /// Loading-panel factories keyed by the loader's concrete class; each factory receives the
        /// loader and returns a new control built around it. The static constructor and AddMap
        /// write to this table, and GetUI reads it.
        /// </summary>
        static Dictionary<Type, Func<ILayerLoader, ILayerLoaderUI>> map;

        /// <summary>
        /// Save-panel factories, keyed the same way as map; only loader types listed here can get a
        /// save panel, so GetSaveUI returns null for every other type.
        /// </summary>
        static Dictionary<Type, Func<ILayerLoader, ILayerLoaderSaveUI>> saveMap;


        /// <summary>
        /// Runs once, before the first use of any member, so both tables are complete before AddMap
        /// or either lookup touches them. Each type may appear only once per table, because
        /// Dictionary.Add throws ArgumentException on a duplicate key; that exception would fail
        /// the type initializer, and every later use of the class would then throw
        /// TypeInitializationException.
        /// </summary>
        static LayerLoaderUIMaps()
        {
            map = new Dictionary<Type, Func<ILayerLoader, ILayerLoaderUI>>();

            saveMap = new Dictionary<Type, Func<ILayerLoader, ILayerLoaderSaveUI>>();



            // Add new Layer loader user controls here to the map
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.BingLayerLoader), (ll) => { return new BingLayerLoaderUI(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.GoogleLayerLoader), (ll) => { return new GoogleLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.WebTileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.OpenStreetMapsLayerLoader), (ll) => { return new OpenStreetMapsLayerLoaderControl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.CsvLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.AvroFileLayerLoader), (ll) => { return new AvroFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.XyzLayerLoader), (ll) => { return new XYZLayerLoaderUI(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.DatamineBlockModelLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.DataminePointFileLayerLoader), (ll) => { return new DataminePointFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.DatamineStringFileLayerLoader), (ll) => { return new DatamineStringFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.DatamineWireframeFileLayerLoader), (ll) => { return new DatamineWireframeFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.DGNFileLayerLoader), (ll) => { return new DGNFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.DWGFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.DXFLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.ImageFileLayerLoader), (ll) => { return new ImageFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.ModelMakerDTMFileLayerLoader), (ll) => { return new ModelMakerDTMFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.ModelMakerPointFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.MsAccessLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            // This key comes from the VU namespace, not LayerLoaders; matching is by exact class,
            // so the full type, namespace included, is what GetUI compares against.
            map.Add(typeof(BrireLix.Spatial.VU.NullLayerLoader), (ll) => { return new NullLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.OleDBLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.OracleLayerLoader), (ll) => { return new OracleLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.PSLayerLoader), (ll) => { return new PSLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.VU.JSLayerLoader), (ll) => { return new JSLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.KmlFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.LandXmlLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.LasFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.ShapeFileLayerLoader), (ll) => { return new ShapeFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.MapFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.SqlLayerLoader), (ll) => { return new SqlLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.SqliteLayerLoader), (ll) => { return new SqliteLayerEditor(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.SqliteTileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.SurferGridLayerLoader), (ll) => { return new SurferGridLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.SurpacFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.SVUFileLayerLoader), (ll) => { return new SVUFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.SVUGridFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.WMSLayerLoader), (ll) => { return new WMSLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.ExternalExcelLayerLoader), (ll) => { return new ExternalExcelLayerLoaderUICtl(ll); });
            // The key and control names differ here (WhittleBlockModelLayerLoader builds
            // DefaultLayerLoaderUICtl); GetUI matches only the key, and the lambda
            // alone decides which control is built.
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.WhittleBlockModelLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.PostgreSQLLayerLoader), (ll) => { return new PostgreSQLLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.VDrawLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.DcfFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.OffFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.ObjFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.HsfFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.GRDFileLayerLoader), (ll) => { return new GrdFileLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.LogASCIILayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.RowSetLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });
            map.Add(typeof(BrireLix.Spatial.LayerLoaders.GeoJsonFileLayerLoader), (ll) => { return new DefaultLayerLoaderUICtl(ll); });




            // Only these three loaders get save panels; a type may be a key in both tables because
            // the two dictionaries are independent.
            saveMap.Add(typeof(BrireLix.Spatial.LayerLoaders.SqliteLayerLoader), (ll) => { return new SqliteLayerLoaderSaveUI(ll); });
            saveMap.Add(typeof(BrireLix.Spatial.LayerLoaders.SqlLayerLoader), (ll) => { return new SqlLayerLoaderSaveUICtl(ll); });
            saveMap.Add(typeof(BrireLix.Spatial.LayerLoaders.OracleLayerLoader), (ll) => { return new OracleLayerSaveUI(ll); });

            // add new save UI controls here to the save Map
        }

        #endregion

        #region methods


        /// <summary>
        /// Method to add a new layer loader user control to the Map
        /// </summary>
        /// <param name="loaderType"></param>
        /// <param name="uiCtor"></param>
        public static void AddMap(Type loaderType, Func<ILayerLoader, ILayerLoaderUI> uiCtor)
        {
            // Throws ArgumentException if loaderType is already registered, including types added
            // by the static constructor, so an existing panel cannot be replaced through this
            // method; a null type throws ArgumentNullException.
            map.Add(loaderType, uiCtor);
        }

        /// <summary>
        /// Method to create a ILayerLoaderUI Object
        /// </summary>
        /// <param name="ldr"></param>
        /// <returns></returns>
        public static ILayerLoaderUI GetUI(ILayerLoader ldr)
        {
            // A null loader short-circuits to null before GetType is called. Matching uses the
            // runtime class, not the declared interface: a CsvLayerLoader yields a new
            // DefaultLayerLoaderUICtl, while an unregistered subclass of it yields null.
            if (ldr != null && map.TryGetValue(ldr.GetType(), out var v))
            {
                // Each call runs the factory, which uses new, so every call returns a fresh
                // control and nothing is cached.
                return v(ldr);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Method to create a ILayerLoaderSaveUI Object
        /// </summary>
        /// <param name="ldr"></param>
        /// <returns></returns>
        public static ILayerLoaderSaveUI GetSaveUI(ILayerLoader ldr)
        {
            // Unlike GetUI there is no null test, so ldr must be non-null; calling GetType on null
            // throws NullReferenceException.
            if (saveMap.TryGetValue(ldr.GetType(), out var v))
            {
                return v(ldr);
            }
            else
            {
                // Any loader outside the three save entries, a CsvLayerLoader for example, ends up
                // here.
                return null;
            }
        }
        #endregion
    }
}
