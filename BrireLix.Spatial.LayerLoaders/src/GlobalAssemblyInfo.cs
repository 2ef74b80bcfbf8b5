using System.Reflection;
#if DEBUG
[assembly: AssemblyConfigurationAttribute("Debug")]
#else
[assembly: AssemblyConfigurationAttribute("Release")]
#endif
[assembly: AssemblyCompanyAttribute(BrireLix.Spatial.LayerLoaders.AssemblyConstants.CompanyName)]
[assembly: AssemblyProductAttribute(BrireLix.Spatial.LayerLoaders.AssemblyConstants.ProductNameSuffix)]
[assembly: AssemblyTrademarkAttribute("Assembly Dedicated to Contoso Labs, a Colorado Corporation. Unauthorized use prohibited.")]
[assembly: AssemblyDescriptionAttribute(BrireLix.Spatial.LayerLoaders.AssemblyConstants.CompanyName)]
[assembly: AssemblyCopyrightAttribute(BrireLix.Spatial.LayerLoaders.AssemblyConstants.Copyright)]
[assembly: AssemblyFileVersionAttribute(BrireLix.Spatial.LayerLoaders.AssemblyConstants.FileVersion)]
[assembly: AssemblyVersionAttribute(BrireLix.Spatial.LayerLoaders.AssemblyConstants.Version)]
[assembly: AssemblyInformationalVersionAttribute(BrireLix.Spatial.LayerLoaders.AssemblyConstants.ProductVersion)]
