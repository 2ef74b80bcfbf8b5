using System.Collections.Generic;

    internal sealed class RecordIndex
    {
        private List<RankedItem> items = new List<RankedItem>();
        private Dictionary<int, RankedItem> itemsById = new Dictionary<int, RankedItem>();
        /// <summary>
        /// The capacity argument is accepted but never used.
        /// </summary>
        public RecordIndex(int capacity)
        {
        }
    }
