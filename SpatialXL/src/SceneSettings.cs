/*
 * Moves user settings between the application's saved settings and a scene. SaveToScene applies
 * the stored settings to a scene, and LoadFromScene captures the scene's settings and persists
 * them.
 */
using System;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Common;
using BrireLix.Spatial.LayerLoaders;

namespace SpatialXL
{
    [System.Runtime.InteropServices.ComVisible(false)]
    static class SceneSettings
    {
        public static void SaveToScene(SpatialVUScene scene)
        {
            // Stored settings XML replaces the scene's settings list; only when none is stored are
            // the projection and the geometry and annotation limits set to defaults.
            if (!String.IsNullOrWhiteSpace(Properties.Settings.Default.SettingsXML))
            {
                scene.SceneSettings.SceneListSettingsString = Properties.Settings.Default.SettingsXML;
            }
            else
            {
                // Start off with some defaults
                scene.Engine.ProjectionWKT = CoordinateTransformation.LatLongWKT;
                scene.MaxGeometriesPerArea = 100000;
                scene.MaxAnnotations = 100000;
            }
            // Applied in both branches, so the shape-file static load size always comes from
            // settings.
            ShapeFileLayerLoader.ShapeFileMaxStaticLoadSizeBytes = Properties.Settings.Default.MaxStaticLoadShapeFileSizeBytes;
        }
        public static void LoadFromScene(SpatialVUScene scene)
        {
            Properties.Settings.Default.SettingsXML = scene.SceneSettings.SceneListSettingsString;
            // Reads the current static value back, then Save persists both settings.
            Properties.Settings.Default.MaxStaticLoadShapeFileSizeBytes = ShapeFileLayerLoader.ShapeFileMaxStaticLoadSizeBytes;
            Properties.Settings.Default.Save();
        }
        public static void Save()
        {
            Properties.Settings.Default.Save();
        }
    }
}
