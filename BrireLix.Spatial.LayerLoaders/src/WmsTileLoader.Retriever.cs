using System;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;

/// <summary>
/// The other half of the tile loader: the cached image's accessors, and the members under which WMSLayerLoader.cs,
/// which names this tile loader WMSImageRetriever (the project's global alias), calls it, each handed on to the loader's own.
/// </summary>
internal sealed partial class WmsTileLoader
{
	public delegate void ImageEventHandler(WMSImageParameters p);

	public delegate void ErrorEventHandler(string message);

	public string Username { get => GetUsername(); set => SetUsername(value); }

	public string Password { get => GetPassword(); set => SetPassword(value); }

	public event ImageEventHandler DownloadProgressChanged
	{
		add => AddImageReadyHandler((ImageReadyHandler)Delegate.CreateDelegate(typeof(ImageReadyHandler), value.Target, value.Method));
		remove => RemoveImageReadyHandler((ImageReadyHandler)Delegate.CreateDelegate(typeof(ImageReadyHandler), value.Target, value.Method));
	}

	public event ErrorEventHandler ErrorDownloading
	{
		add => AddMessageHandler((MessageHandler)Delegate.CreateDelegate(typeof(MessageHandler), value.Target, value.Method));
		remove => RemoveMessageHandler((MessageHandler)Delegate.CreateDelegate(typeof(MessageHandler), value.Target, value.Method));
	}

	public void RetrieveImages(WMSImageParameters p, SpatialVUScene scene) => RequestTiles(p, scene);

	public void Cancel() => MarkDirty();

	public void Clear() => ClearImages();

	private sealed partial class CachedImage
	{
		public System.Drawing.Image GetImage() => image;

		public DateTime GetTimestamp() => time;
	}
}
