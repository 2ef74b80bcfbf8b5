// Licence validation for Parameters. The first commit holds no licence decoder, so this validator
// refuses every licence: nothing is ever reported licensed, no key is decoded, no edition is given.
// It never marks a licence as checked, so Geometry.VerifyLicense keeps its own unchecked path.
namespace BrireLix.Spatial.SqlServer
{
    internal static class ParemeterValidation
    {
        public static string GetEdition(Parameters p) { return ""; }

        public static bool IsLicensed(Parameters p) { return false; }

        public static void GetLicenseDetails(Parameters p, byte[] key) { }
    }

    /// <summary>The cloud licence reader, which is not in this build: never loaded.</summary>
    internal static class LicenseReader
    {
        public static bool isLoaded { get { return false; } }
    }
}
