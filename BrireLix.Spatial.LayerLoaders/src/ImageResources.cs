using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class ImageResources
{
	private static ResourceManager resourceManager;

	private static System.Globalization.CultureInfo resourceCulture;

	internal ImageResources()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (ImageResources.resourceManager == null)
			ImageResources.resourceManager = new ResourceManager("LayerLoaders.Resources.v", typeof(ImageResources).Assembly);
		return ImageResources.resourceManager;
	}

	internal static System.Globalization.CultureInfo GetResourceCulture()
	{
		return ImageResources.resourceCulture;
	}

	internal static void SetResourceCulture(System.Globalization.CultureInfo value)
	{
		ImageResources.resourceCulture = value;
	}

	internal static Bitmap GetIconBitmap()
	{
		return (Bitmap)ImageResources.GetResourceManager().GetObject("gdal_logo_grey", ImageResources.resourceCulture);
	}

	internal static Bitmap GetLogoBitmap()
	{
		return (Bitmap)ImageResources.GetResourceManager().GetObject("GasMap_logo", ImageResources.resourceCulture);
	}

	internal static Bitmap GetSplashBitmap()
	{
		return (Bitmap)ImageResources.GetResourceManager().GetObject("ogr_vector_logo_grey", ImageResources.resourceCulture);
	}
}
