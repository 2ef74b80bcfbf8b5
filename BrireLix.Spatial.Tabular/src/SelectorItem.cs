/*
 * Names a row selection as an index list or a function computing one from an IRowSet.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.Tabular
{
    public class SelectorItem
    {
        public string Name { get; set; }
        public IEnumerable<int> Indices { get; set; }
        public System.Func<IRowSet, IEnumerable<int>> Function { get; set; }
    }
}
