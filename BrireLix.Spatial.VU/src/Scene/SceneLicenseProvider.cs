using System;
using System.ComponentModel;

namespace BrireLix.Spatial.VU.Scene
{
	/// <summary>
	/// Licence provider of the scene (SceneSettings' [LicenseProvider]): a scene is granted only
	/// when the product licence (BrireLix.Spatial.Parameters) has been checked and is valid;
	/// otherwise LicenseManager.Validate throws.
	/// </summary>
	public class SceneLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			Parameters p = Parameters.TheParameters;
			if (p.IsLicensed())
			{
				return new SceneLicense(p.Serial ?? string.Empty);
			}
			if (allowExceptions)
			{
				throw new System.ComponentModel.LicenseException(type, instance, "BrireLix viewer is not licensed" + (string.IsNullOrEmpty(p.Reason) ? "." : ": " + p.Reason));
			}
			return null;
		}

		private sealed class SceneLicense : License
		{
			private readonly string key;

			public SceneLicense(string key) { this.key = key; }

			public override string LicenseKey => key;

			public override void Dispose() { }
		}
	}
}
