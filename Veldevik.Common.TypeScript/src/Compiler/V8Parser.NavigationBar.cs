/*
 * Asks a script-side parser for a file's navigation-bar items or a smart-format symbol, and
 * converts the dynamic script results into NavigationBarItem and NodeData through
 * GetNavigationBarItem and GetNodeData.
 */
using System.Collections.Generic;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;
using Veldevik.Common.TypeScript.Types;
using System.Threading.Tasks;

namespace Veldevik.Common.TypeScript.Compiler
{
    /// <summary>
    /// JS Parser adapter.
    /// </summary>
    public partial class V8Parser: System.IDisposable
    {
        /// <summary>
        /// Nothing in this body is awaited, so the work runs synchronously and the returned task is
        /// already complete.
        /// </summary>
        public async Task<IEnumerable<NavigationBarItem>> GetNavigationBarItemsAsync(string fileName)
        {
            dynamic navigationBarItems = parser.getNavigationBarItems(fileName);
            var result = new List<NavigationBarItem>();

            // Each script array element is converted in order, so the result keeps the parser's
            // ordering.
            foreach (var navigationBarItem in navigationBarItems)
            {
                result.Add(GetNavigationBarItem(navigationBarItem));
            }

            return result;
        }

        public IEnumerable<NavigationBarItem> GetNavigationBarItems(string fileName)
        {
            dynamic navigationBarItems = parser.getNavigationBarItems(fileName);
            var result = new List<NavigationBarItem>();

            foreach (var navigationBarItem in navigationBarItems)
            {
                result.Add(GetNavigationBarItem(navigationBarItem));
            }

            return result;
        }

        public NodeData GetSmartFormatSymbol(string fileName, int pos)
        {
            dynamic smartFormatSymbolPos = parser.getSmartFormatSymbol(fileName, pos);
            // ClearScript can report a missing symbol as null or as Undefined, so both cases
            // return null.
            if (smartFormatSymbolPos == null || smartFormatSymbolPos is Undefined)
            {
                return null;
            }

            return GetNodeData(smartFormatSymbolPos, false);
        }
    }
}
