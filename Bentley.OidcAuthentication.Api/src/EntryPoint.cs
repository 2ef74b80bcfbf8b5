using System;
using System.IO;
using System.Reflection;

namespace Bentley.OidcAuthentication.Api
{
    /// <summary>
    /// Public entry point for interactions with the <see cref="IAuthenticationApi"/>. As the assembly where this class resides cannot
    /// reference the implementation for authentication in a direct way (dll where the end user logs in might be in a scope different
    /// from the dll from where the implementation is invoked), we need to do work to make sure we have access to the right dll
    /// at the right time. This class manages the search and load of the required dlls to expose the implementation to the user.
    ///
    /// 1. Intended project depednency structure:
    /// Main App
    ///      +--> Bentley.OidcAuthentication
    ///            +--> Newtonsoft.Json
    ///            +--> Windows.Desktop (out of scope)
    ///      +--> Bentley.OideAuthentication.Api (IOTR)
    ///            +--> Bentley.OidcAuthentication
    ///            +--> Bentley.OidcAuthentication.Api
    ///
    /// 2. Priorities:
    ///     * Bentley.OidcAuthentication.Api must define the contracts for the implementation (lives in the Uses.. directory).
    /// </summary>
    public static class EntryPoint
    {
        #region Constants and readonly
        /// <summary>
        /// File name for the implementation of the <see cref="IAuthenticationApi"/>
        /// </summary>
        private const string IMPLEMENTATION_DLL_NAME = "Bentley.OidcAuthentication.dll";

        /// <summary>
        /// The qualifuied name of the type implementing the <see cref="IAuthenticationApi"/>
        /// </summary>
        private const string IMPLEMENTATION_ENTRY_CLASS = "Bentley.OidcAuthentication.Authentication";

        /// <summary>
        /// The method name that returns an <see cref="IAuthenticationApi"/> instance from the implementation class.
        /// </summary>
        private const string IMPLEMENTATION_GET_API_METHOD = "GetApi";

        /// <summary>
        /// If the <see cref="IAuthenticationApi" /> --- <see cref="IAuthenticator" /> is embedded within a
        /// parent dll we cannot know its location (as it could be loaded from a PG or parent assembly) and therefore
        /// we need a convention to find its dependencies. By convention, the dependencies will live one level below the folder
        /// where your assembly is located (which might be a PG folder, other libraries code or a host program (eg AutoCad)).
        /// All the particular setups can be accomplised with the <see cref="SetCustomDependencyDirectory" />.
        /// </summary>
        private const string DEFAULT_DEPENDENCY_FOLDER_NAME = "OidcAuthentication";
        #endregion

        #region Variables and static
        /// <summary>
        /// For backing the <see cref="EntryPoint"/> for <see cref="IAuthenticationApi"/>
        /// </summary>
        private static Assembly s_implementationDll = null;

        /// <summary>
        /// In the case where we cannot control the subfolder witten in <see cref="DEFAULT_DEPENDENCY_FOLDER_NAME"/>,
        /// we want to provide the user the access point serialized with <see cref="SetCustomDependencyDirectory"/>
        /// </summary>
        private static string s_dependencyPathOverride = null;
        #endregion

        #region Exposed methods
        /// <summary>
        /// First step to make your dependent code aware of the <see cref="IAuthenticationApi"/>. With this method you are able
        /// to login with the provided 'tenant' to be able to start consuming conncetors Apis.
        /// </summary>
        /// <returns>A valid <see cred="IAuthenticationApi"/> </returns>
        public static IAuthenticationApi GetApi()
        {
            // Throws FileNotFoundException when the implementation file is absent from the
            // resolved folder.
            LoadAuthenticationDll();

            // GetType with throwOnError true throws TypeLoadException if the entry class is
            // missing. If GetMethod finds no public GetApi, the null-conditional call makes this
            // return null instead of throwing, so callers may receive null. A result that does not
            // implement IAuthenticationApi throws InvalidCastException.
            return (IAuthenticationApi)s_implementationDll.GetType(IMPLEMENTATION_ENTRY_CLASS, true)
                                       .GetMethod(IMPLEMENTATION_GET_API_METHOD)
                                       ?.Invoke(null, Array.Empty<object>());
        }

        /// <summary>
        /// Call this method to override the default location for the dependencies used by the <see cref="IAuthenticationApi"/>. Optional.
        /// </summary>
        /// <param name="path"></param>
        public static void SetCustomDependencyDirectory(string path)
        {
            // Takes effect only if called before the first GetApi call. The path is not validated
            // here; a bad folder fails later at load time.
            s_dependencyPathOverride = path;
        }
        #endregion

        #region Static loading and initial checks

        /// <summary>
        /// Reads filesystem and loads <see cref="Assembly"/> dll to expose <see cref="IAuthenticationApi"/> instances.
        /// </summary>
        /// <exception cref="FileNotFoundException">Thrown whenever file is not found</exception>
        private static void LoadAuthenticationDll()
        {
            // Nothing here is locked, so two threads calling GetApi for the first time may both
            // run the load; the last assignment wins.
            if (s_implementationDll != null)
            {
                // already loaded
                return;
            }
            // load depending the calling assembly location
            string callerDir = Path.GetDirectoryName(typeof(EntryPoint).Assembly.Location);
            // The default looks one level below the folder holding this contract assembly, not
            // below the host executable.
            string subfolderPath = Path.Combine(callerDir, DEFAULT_DEPENDENCY_FOLDER_NAME);

            // update in case we set a custom dependency path
            if (!string.IsNullOrEmpty(s_dependencyPathOverride))
            {
                // The override replaces the default folder entirely; a null or empty override
                // falls back to the subfolder next to this assembly.
                subfolderPath = s_dependencyPathOverride;
            }

            // start loading
            string implementationPath = Path.Combine(subfolderPath, IMPLEMENTATION_DLL_NAME);
            // Checked up front so a wrong folder surfaces as FileNotFoundException rather than a
            // lower-level load failure.
            if (!File.Exists(implementationPath))
            {
                // The message omits the path searched, so the folder must be reconstructed from
                // the override or this assembly's location.
                throw new FileNotFoundException($"Incorrect dependency directory, failed to find implementation file");
            }

            // Assembly.LoadFile loads from the exact path into its own load context, so the
            // implementation is taken from this folder even when another copy is next to the host.
            // The result is cached for the process lifetime; a later SetCustomDependencyDirectory
            // call has no effect once this has run.
            s_implementationDll = Assembly.LoadFile(implementationPath);
        }
        #endregion
    }
}
