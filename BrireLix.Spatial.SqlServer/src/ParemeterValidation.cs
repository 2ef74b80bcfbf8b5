// Licence validation for Parameters. The first commit holds no licence decoder, so this validator
// refuses every licence: each one it is given is marked checked and refused with a reason (so
// Geometry.VerifyLicense throws LicenseException from then on); no key is decoded, no edition is given.
namespace BrireLix.Spatial.SqlServer
{
    internal static class ParemeterValidation
    {
        public static string GetEdition(Parameters p) { return ""; }

        public static bool IsLicensed(Parameters p) { return false; }

        public static void GetLicenseDetails(Parameters p, byte[] key) { p.Refuse("No licence decoder in this build: the licence is refused"); }
    }

    /// <summary>The cloud licence reader, which is not in this build: never loaded.</summary>
    internal static class LicenseReader
    {
        public static bool isLoaded { get { return false; } }
    }
}
