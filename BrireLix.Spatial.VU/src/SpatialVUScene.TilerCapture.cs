// The scene and engine members the map tiler (Tiler.cs) captures its images through, which exist nowhere under these names.
// The scene draws its picture in one pass (GetPicture), so a scope only marks what the engine is doing, and no tile is left loading.
using System;
using System.Drawing;

namespace BrireLix.Spatial.VU
{
    /// <summary>What the engine is busy with while a scope (<see cref="SceneManager.BeginScope"/>) is open.</summary>
    public enum SpatialEngineScope { CameraManipulation, ImageCapture }

    public enum ImageCaptureQuality { Normal, High }

    /// <summary>TwoD: the plan view (looking down, x east, y north).</summary>
    public enum CameraMode { ThreeD, TwoD }

    public partial class SceneManager
    {
        /// <summary>The innermost scope open on the engine; null when none is.</summary>
        public EngineScope CurrentScope { get; private set; }

        public EngineScope BeginScope(SpatialEngineScope scope) => CurrentScope = new EngineScope(this, scope, CurrentScope);

        /// <summary>The engine draws its scenes itself.</summary>
        public SceneManager Renderer => this;

        /// <summary>Brings the scene's view up to date and draws it.</summary>
        public void RenderScene(SpatialVUScene scene) => scene.RefreshScene();

        public sealed class EngineScope : IDisposable
        {
            readonly SceneManager engine;
            readonly EngineScope outer;
            public SpatialEngineScope Scope { get; }

            internal EngineScope(SceneManager engine, SpatialEngineScope scope, EngineScope outer)
            {
                this.engine = engine;
                this.outer = outer;
                Scope = scope;
            }

            public void Dispose()
            {
                if (engine.CurrentScope == this)
                    engine.CurrentScope = outer;
            }
        }
    }

    public partial class SpatialVUScene
    {
        CameraMode cameraMode = CameraMode.TwoD;

        /// <summary>The scene's view recomputed for its size, then drawn.</summary>
        public void RefreshScene()
        {
            UpdateTransform();
            Refresh();
        }

        /// <summary>The scene drawn to a picture of its own size and resolution.</summary>
        public Image CaptureImage() => GetPicture(Width, Height, DPIX, DPIY);

        public bool Transparent { get => BackColor == Color.Transparent; set => BackColor = value ? Color.Transparent : sceneSettings.BackColor; }

        /// <summary>The picture is drawn at the scene's own quality whatever is asked.</summary>
        public ImageCaptureQuality ImageQuality { get; set; }

        public bool Hidden { get => !Visible; set => Visible = !value; }

        public CameraMode CameraMode
        {
            get => cameraMode;
            set
            {
                cameraMode = value;
                if (value == CameraMode.TwoD)
                    RenderProps.SetViewOrientation(new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, -1));
                UpdateTransform();
            }
        }

        /// <summary>World width (height) the view shows across the scene: sets the view scale (pixels / dpi in metres * scale * input factor).</summary>
        public double ViewWidth
        {
            get => Width / (double)DPIX * 0.0254 * ViewScale * ViewScaleInputFactor;
            set => ViewScale = value / (Math.Max(1, Width) / (double)DPIX * 0.0254 * ViewScaleInputFactor);
        }

        public double ViewHeight
        {
            get => Height / (double)DPIY * 0.0254 * ViewScale * ViewScaleInputFactor;
            set => ViewScale = value / (Math.Max(1, Height) / (double)DPIY * 0.0254 * ViewScaleInputFactor);
        }
    }

    /// <summary>Whether a captured screen shows layer tiles that were still loading (capture again): the scene's picture is drawn
    /// in one pass with every layer's data, so none is.</summary>
    public static class LayerTileLoadDetectorProcessor
    {
        public static bool DetectReloaded(Image screen) => false;
    }
}
