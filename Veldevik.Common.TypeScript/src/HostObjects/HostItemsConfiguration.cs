/*
 * Holds the named .NET objects a script sees as globals. AddObject drops any earlier entry of the
 * same name and appends the new one at the end. Items hands out the live list, so edits made
 * through it change the configuration itself.
 */
using System.Collections.Generic;

namespace Veldevik.Common.TypeScript.HostObjects
{
    /// <summary>
    /// The .NET objects a script sees under a global name.
    /// </summary>
    public class HostItemsConfiguration
    {
        private readonly List<HostItem> items = new List<HostItem>();

        public IList<HostItem> Items => items;

        public HostItem AddObject(string name, object target)
        {
            // Removing first keeps one entry per name for objects added here: adding "host" twice
            // leaves only the second target, now last in the list.
            items.RemoveAll(x => x.Name == name);
            var item = new HostItem(name, target);
            items.Add(item);
            return item;
        }
    }

    public class HostItem
    {
        public HostItem(string name, object target)
        {
            Name = name;
            Target = target;
        }

        public string Name { get; }

        public object Target { get; }
    }
}
