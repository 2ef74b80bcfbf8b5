/*
 * Composite format strings for compiler error messages, where {0} and {1} take the values
 * described in each text. The fields are static but not readonly, so any code can reassign them.
 */
namespace Veldevik.Common.TypeScript.Compiler
{
    public class TypeScriptCompilerConsts
    {
        public static string UnableResolvemoduleName = "Unable to resolve module name: {0}";
        public static string UnableFindHostItem = "Unable to find host configuration for assembly: {0}";
        public static string UnsupportedVariableRenaming = "Renaming import variables is not supported: {0}";
        public static string UnsupportedImportRenaming = "For importing assembly without alias, host configuration must be configured with GlobalMembers flag: {0}";
        public static string HostConfigurationMustMatchImport = "Host configuration alias must match import alias. Host configuraion alias: {0}, import alias: {1}";
    }
}
