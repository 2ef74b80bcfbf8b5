// The viewer control's cache of command factories (dxSpatialScene.Events: each ribbon toggle creates its factory on the first
// click, keeps it here and reuses the same delegate later). Not in the sources: written from those callers. The factories build
// the plain commands; CreateCommandU..X throw NotSupportedException, because nothing tells which commands they create.
using System;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Presentation
{
    internal sealed class SceneFilterCache
    {
        public static readonly SceneFilterCache Instance = new SceneFilterCache();

        public static Func<ICommandHandler> Draw2DPolygonFactory;
        public static Func<ICommandHandler> Draw3DPointFactory;
        public static Func<ICommandHandler> Draw3DLineFactory;
        public static Func<ICommandHandler> Draw3DPolygonFactory;
        public static Func<ICommandHandler> SplitPolygonFactory;
        public static Func<ICommandHandler> SplitSurfaceFactory;
        public static Func<ICommandHandler> SplitLineStringsFactory;
        public static Func<ICommandHandler> CopyCoordinatesFactory;
        public static Func<ICommandHandler> CopyCoordinates2DFactory;
        public static Func<ICommandHandler> CommandFactoryU;
        public static Func<ICommandHandler> CommandFactoryV;
        public static Func<ICommandHandler> CommandFactoryW;
        public static Func<ICommandHandler> CommandFactoryX;

        public ICommandHandler CreateDraw2DPolygonCommand() => new Draw2DPolygon();
        public ICommandHandler CreateDraw3DPointCommand() => new Draw3DPoint();
        public ICommandHandler CreateDraw3DLineCommand() => new Draw3DLineString();
        public ICommandHandler CreateDraw3DPolygonCommand() => new Draw3DPolygon();
        public ICommandHandler CreateSplitPolygonCommand() => new SplitPolygonCommand();
        public ICommandHandler CreateSplitSurfaceCommand() => new SplitSurfaceCommand();
        public ICommandHandler CreateSplitLineStringsCommand() => new SplitLineStringsCommand();
        public ICommandHandler CreateCopyCoordinatesCommand() => new CopyCoordinatesCommand();
        public ICommandHandler CreateCopyCoordinates2DCommand() => new CopyCoordinatesCommand() { TwoD = true };

        // Which commands these four toggles start is not in the sources: they say so instead of starting a made-up one.
        public ICommandHandler CreateCommandU() => throw NotInSources(nameof(CreateCommandU));
        public ICommandHandler CreateCommandV() => throw NotInSources(nameof(CreateCommandV));
        public ICommandHandler CreateCommandW() => throw NotInSources(nameof(CreateCommandW));
        public ICommandHandler CreateCommandX() => throw NotInSources(nameof(CreateCommandX));

        internal static NotSupportedException NotInSources(string factory) =>
            new NotSupportedException(factory + ": the command this tool starts is not in the sources.");
    }
}
