/*
 * Maps each concrete layer loader type to a factory that builds the editing UI for that loader,
 * and for a few types, a second factory that builds a save UI. The static constructor fills both
 * tables once, before the first use of the class. AddMap can add more editing-UI entries later.
 * GetUI and GetSaveUI look up the loader's exact runtime type, run the stored factory with that
 * loader, and return null when the type has no entry.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    public static class LayerLoaderUIMaps
    {
        /// <summary>
        /// Editing-UI factories keyed by the exact concrete loader type, not a base type or
        /// interface, so a subclass of a listed loader finds no entry unless it is registered
        /// itself.
        /// </summary>
        private static Dictionary<Type, Func<ILayerLoader, ILayerLoaderUI>> mUIMap;

        /// <summary>
        /// Save-UI factories, filled only by the static constructor, so only the three types added
        /// there ever get a save UI from GetSaveUI.
        /// </summary>
        private static Dictionary<Type, Func<ILayerLoader, ILayerLoaderSaveUI>> mSaveUIMap;

        static LayerLoaderUIMaps()
        {
            mUIMap = new Dictionary<Type, Func<ILayerLoader, ILayerLoaderUI>>();
            mSaveUIMap = new Dictionary<Type, Func<ILayerLoader, ILayerLoaderSaveUI>>();

            // Each factory downcasts its argument to the key's type. The cast holds because
            // lookups use the loader's own GetType(), so a BingLayerLoader instance only ever
            // reaches the BingLayerLoader entry. Each call builds a new UI object.
            mUIMap.Add(typeof(BingLayerLoader), ldr => new BingLayerLoaderUI((BingLayerLoader)ldr));
            mUIMap.Add(typeof(GoogleLayerLoader), ldr => new GoogleLayerLoaderUI((GoogleLayerLoader)ldr));
            mUIMap.Add(typeof(WebTileLayerLoader), ldr => new WebTileLayerLoaderUI((WebTileLayerLoader)ldr));
            mUIMap.Add(typeof(OpenStreetMapsLayerLoader), ldr => new OpenStreetMapsLayerLoaderUI((OpenStreetMapsLayerLoader)ldr));            
            mUIMap.Add(typeof(CsvLayerLoader), ldr => new CsvLayerLoaderUI((CsvLayerLoader)ldr));
            mUIMap.Add(typeof(AvroFileLayerLoader), ldr => new AvroFileLayerLoaderUI((AvroFileLayerLoader)ldr));
            mUIMap.Add(typeof(XyzLayerLoader), ldr => new XyzLayerLoaderUI((XyzLayerLoader)ldr));
            mUIMap.Add(typeof(DatamineBlockModelLayerLoader), ldr => new DatamineBlockModelLayerLoaderUI((DatamineBlockModelLayerLoader)ldr));
            mUIMap.Add(typeof(DataminePointFileLayerLoader), ldr => new DataminePointFileLayerLoaderUI((DataminePointFileLayerLoader)ldr));
            mUIMap.Add(typeof(DatamineStringFileLayerLoader), ldr => new DatamineStringFileLayerLoaderUI((DatamineStringFileLayerLoader)ldr));
            mUIMap.Add(typeof(DatamineWireframeFileLayerLoader), ldr => new DatamineWireframeFileLayerLoaderUI((DatamineWireframeFileLayerLoader)ldr));
            mUIMap.Add(typeof(DGNFileLayerLoader), ldr => new DGNFileLayerLoaderUI((DGNFileLayerLoader)ldr));
            mUIMap.Add(typeof(DWGFileLayerLoader), ldr => new DWGFileLayerLoaderUI((DWGFileLayerLoader)ldr));
            mUIMap.Add(typeof(DXFLayerLoader), ldr => new DXFFileLayerLoaderUI((DXFLayerLoader)ldr));            
            mUIMap.Add(typeof(ImageFileLayerLoader), ldr => new ImageFileLayerLoaderUI((ImageFileLayerLoader)ldr));
            mUIMap.Add(typeof(ModelMakerDTMFileLayerLoader), ldr => new ModelMakerDTMFileLayerLoaderUI((ModelMakerDTMFileLayerLoader)ldr));
            mUIMap.Add(typeof(ModelMakerPointFileLayerLoader), ldr => new ModelMakerPointFileLayerLoaderUI((ModelMakerPointFileLayerLoader)ldr));
            mUIMap.Add(typeof(MsAccessLayerLoader), ldr => new MsAccessLayerLoaderUI((MsAccessLayerLoader)ldr));
            // This factory ignores the loader it is given and builds the UI with no arguments.
            mUIMap.Add(typeof(NullLayerLoader), ldr => new NullLayerLoaderUI());
            mUIMap.Add(typeof(OleDBLayerLoader), ldr => new OleDBLayerLoaderUI((OleDBLayerLoader)ldr));
            mUIMap.Add(typeof(OracleLayerLoader), ldr => new OracleLayerLoaderUI((OracleLayerLoader)ldr));
            mUIMap.Add(typeof(PSLayerLoader), ldr => new PSLayerLoaderUI((PSLayerLoader)ldr));
            mUIMap.Add(typeof(JSLayerLoader), ldr => new JSLayerLoaderUI((JSLayerLoader)ldr));

            mUIMap.Add(typeof(KmlFileLayerLoader), ldr => new KmlFileLayerLoaderUI((KmlFileLayerLoader)ldr));
            mUIMap.Add(typeof(LandXmlLayerLoader), ldr => new LandXmlLayerLoaderUI((LandXmlLayerLoader)ldr));
            mUIMap.Add(typeof(LasFileLayerLoader), ldr => new LasFileLayerLoaderUI((LasFileLayerLoader)ldr));
            mUIMap.Add(typeof(ShapeFileLayerLoader), ldr => new ShapeFileLayerLoaderUI((ShapeFileLayerLoader)ldr));
            mUIMap.Add(typeof(MapFileLayerLoader), ldr => new MapFileLayerLoaderUI((MapFileLayerLoader)ldr));
            mUIMap.Add(typeof(SqlLayerLoader), ldr => new SqlLayerLoaderUI((SqlLayerLoader)ldr));
            mUIMap.Add(typeof(SqliteLayerLoader), ldr => new SqliteLayerLoaderUI((SqliteLayerLoader)ldr));
            mUIMap.Add(typeof(SqliteTileLayerLoader), ldr => new SqliteTileLayerLoaderUI((SqliteTileLayerLoader)ldr));
            mUIMap.Add(typeof(SurferGridLayerLoader), ldr => new SurferGridLayerLoaderUI((SurferGridLayerLoader)ldr));
            mUIMap.Add(typeof(SurpacFileLayerLoader), ldr => new SurpacFileLayerLoaderUI((SurpacFileLayerLoader)ldr));
            mUIMap.Add(typeof(SVUFileLayerLoader), ldr => new SVUFileLayerLoaderUI((SVUFileLayerLoader)ldr));
            mUIMap.Add(typeof(SVUGridFileLayerLoader), ldr => new SVUGridFileLayerLoaderUI((SVUGridFileLayerLoader)ldr));
            mUIMap.Add(typeof(WMSLayerLoader), ldr => new WMSLayerLoaderUI((WMSLayerLoader)ldr));
            mUIMap.Add(typeof(ExternalExcelLayerLoader), ldr => new ExternalExcelLayerLoaderUI((ExternalExcelLayerLoader)ldr));
            mUIMap.Add(typeof(WhittleBlockModelLayerLoader), ldr => new WhittleBlockModelLayerLoaderUI((WhittleBlockModelLayerLoader)ldr));
            mUIMap.Add(typeof(PostgreSQLLayerLoader), ldr => new PostgreSQLLayerLoaderUI((PostgreSQLLayerLoader)ldr));
            mUIMap.Add(typeof(VDrawLayerLoader), ldr => new VDrawLayerLoaderUI((VDrawLayerLoader)ldr));
            mUIMap.Add(typeof(DcfFileLayerLoader), ldr => new DcfFileLayerLoaderUI((DcfFileLayerLoader)ldr));
            mUIMap.Add(typeof(OffFileLayerLoader), ldr => new OffFileLayerLoaderUI((OffFileLayerLoader)ldr));
            mUIMap.Add(typeof(ObjFileLayerLoader), ldr => new ObjFileLayerLoaderUI((ObjFileLayerLoader)ldr));
            mUIMap.Add(typeof(HsfFileLayerLoader), ldr => new HsfFileLayerLoaderUI((HsfFileLayerLoader)ldr));
            mUIMap.Add(typeof(GRDFileLayerLoader), ldr => new GRDFileLayerLoaderUI((GRDFileLayerLoader)ldr));
            mUIMap.Add(typeof(LogASCIILayerLoader), ldr => new LogASCIILayerLoaderUI((LogASCIILayerLoader)ldr));
            mUIMap.Add(typeof(RowSetLayerLoader), ldr => new RowSetLayerLoaderUI((RowSetLayerLoader)ldr));
            mUIMap.Add(typeof(GeoJsonFileLayerLoader), ldr => new GeoJsonFileLayerLoaderUI((GeoJsonFileLayerLoader)ldr));

            // Only these loader types have a save UI, and each one also has an editing-UI entry
            // above.
            mSaveUIMap.Add(typeof(SqliteLayerLoader), ldr => new SqliteLayerLoaderSaveUI((SqliteLayerLoader)ldr));
            mSaveUIMap.Add(typeof(SqlLayerLoader), ldr => new SqlLayerLoaderSaveUI((SqlLayerLoader)ldr));
            mSaveUIMap.Add(typeof(OracleLayerLoader), ldr => new OracleLayerLoaderSaveUI((OracleLayerLoader)ldr));
        }

        /// <summary>
        /// Registers an editing-UI factory for a loader type from outside this class.
        /// Dictionary.Add throws ArgumentException when the key is already present, so a type that
        /// is already registered, including any built-in type, cannot be replaced this way. The
        /// factory should accept any loader whose runtime type equals loaderType, because GetUI
        /// passes it the loader unchanged.
        /// </summary>
        public static void AddMap(Type loaderType, Func<ILayerLoader, ILayerLoaderUI> uiCtor)
        {
            mUIMap.Add(loaderType, uiCtor);
        }

        /// <summary>
        /// Returns null in two cases: when ldr is null, and when no factory is registered for its
        /// exact runtime type. Callers must handle null either way.
        /// </summary>
        public static ILayerLoaderUI GetUI(ILayerLoader ldr)
        {
            if (ldr != null)
            {
                // GetType() gives the most-derived type, which must equal a registered key
                // exactly. For example, a GeoJsonFileLayerLoader instance matches the
                // GeoJsonFileLayerLoader entry, while an unregistered subclass of it returns null.
                var ldrType = ldr.GetType();
                Func<ILayerLoader, ILayerLoaderUI> fnc;
                if (mUIMap.TryGetValue(ldrType, out fnc))
                {
                    // The factory runs on every call, so each call returns whatever object the
                    // factory produces, which for the built-in entries is a newly constructed UI.
                    return fnc.Invoke(ldr);
                }
            }
            return null;
        }

        /// <summary>
        /// Works like GetUI but reads the save-UI table, with no null check on ldr before GetType()
        /// is called. For example, an SqlLayerLoader returns an SqlLayerLoaderSaveUI, while a
        /// CsvLayerLoader returns null because only the Sqlite, Sql and Oracle loaders have
        /// entries.
        /// </summary>
        public static ILayerLoaderSaveUI GetSaveUI(ILayerLoader ldr)
        {
            var ldrType = ldr.GetType();
            Func<ILayerLoader, ILayerLoaderSaveUI> fnc;
            if (mSaveUIMap.TryGetValue(ldrType, out fnc))
            {
                return fnc.Invoke(ldr);
            }
            return null;
        }
    }
}
