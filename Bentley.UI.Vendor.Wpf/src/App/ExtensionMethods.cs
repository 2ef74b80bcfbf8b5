namespace Bentley.UI.Vendor.Wpf.App
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;


    public static class ExtensionMethods
    {
        /// <summary>
        /// Utility Extension method on a collection that removes a collection based
        /// on a lambda expression that can execute on any value of the collection.
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="predicate"></param>
        public static void RemoveAll(this Collection<ResourceDictionary> collection, Predicate<ResourceDictionary> predicate)
        {
            // Decrementing i after a removal makes the next pass re-check the index that the
            // following item has shifted into.
            for (int i = 0; i < collection.Count; i++)
            {
                if (predicate(collection[i]))
                {
                    // Remove drops the first equal entry, which is this one unless the same
                    // instance appears earlier.
                    collection.Remove(collection[i]);
                    i--;
                }
            }
        }
    }
}
