using System.IO;

namespace Veldevik.Common.TypeScript.Properties
{
    /// <summary>
    /// The embedded resources of the assembly. ParserBundle is the TypeScript compiler (typescript.js of the npm package,
    /// fetched at build time) followed by the glue ParserBundle.js that defines veldevikTsParser.
    /// </summary>
    internal static class Resources
    {
        private static string parserBundle;

        internal static string ParserBundle => parserBundle ??= Read("typescript.js") + "\n" + Read("ParserBundle.js");

        private static string Read(string name)
        {
            using (var reader = new StreamReader(typeof(Resources).Assembly.GetManifestResourceStream("Veldevik.Common.TypeScript.Resources." + name)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
