// Stand-in for the QubeXL OData service (the product's own service, not in the sources): the workspace's Start OData
// runs it as ..\OData\QubeXL.OData.exe beside its assemblies. It takes -s FILE --url URL [--virtualpath PATH], writes
// one line naming the model file and the address, and runs until stopped. It serves nothing (nothing here calls it).
using System;
using System.Threading;

namespace QubeXL.OData
{
    public static class ODataService
    {
        public static int Main(string[] args)
        {
            string file = null, url = null, virtualPath = string.Empty;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "-s") file = args[i + 1];
                else if (args[i] == "--url") url = args[i + 1];
                else if (args[i] == "--virtualpath") virtualPath = args[i + 1];
            }
            if (file == null || url == null)
            {
                Console.Error.WriteLine("Usage: QubeXL.OData -s FILE --url URL [--virtualpath PATH]");
                return 1;
            }
            Console.WriteLine("QubeXL OData stand-in: model " + file + " at " + url.TrimEnd('/') + virtualPath);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
