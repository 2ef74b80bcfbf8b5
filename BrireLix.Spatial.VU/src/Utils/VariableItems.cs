/*
 * Parses dotted expression strings into a grouped structure: an expression with no dot becomes a
 * top-level item, one with a dot is filed under a link named by its first segment, and one with a
 * second dot is filed again under an aggregation inside that link. Load(string) splits the text
 * and hands the parts to Store, which finds or creates the link and aggregation by name before
 * adding the item. The full original expression is kept on every item. Load on a list replaces
 * earlier contents, while Load on a single string appends to them.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.VU.Utils
{
    public class VariableItems
    {
        private readonly List<SimpleItem> _items = [];

        private readonly List<Link> _links = [];

        public VariableItems()
        {
        }

        [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "This is the only way to get the list of hybrid sets to operate. This is not directly exposed to the consumer. Will be fixed in a future update.")]
        public List<SimpleItem> Items => _items;

        [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "This is the only way to get the list of hybrid sets to operate. This is not directly exposed to the consumer. Will be fixed in a future update.")]
        public List<Link> Links => _links;

        /// <summary>
        /// Clears both lists first, so the result reflects only the given expressions; an
        /// expression repeated in the input is stored once per occurrence, as nothing is
        /// deduplicated.
        /// </summary>
        public void Load(IEnumerable<string> expressions)
        {
            Items.Clear();
            Links.Clear();
            foreach (string expression in expressions)
                Load(expression);
        }

        private void Store(string link, string name, string agg, string expression)
        {
            Link l = null;
            // Links are matched by exact, case-sensitive name and the first match wins; a new link
            // is created only when none matches, so each link name appears once.
            foreach (var itemLink in _links)
            {
                if (itemLink.Name == link)
                {
                    l = itemLink;
                    break;
                }
            }

            if (l == null)
            {
                l = new Link
                {
                    Name = link
                };
                Links.Add(l);
            }

            // With no aggregation segment the item goes straight into the link's simple items, for
            // example "Owner.Name" lands in link Owner as item Name.
            if (agg == string.Empty)
            {
                l.SimpleItems.Add(new SimpleItem { Name = name, Expression = expression });
                return;
            }

            // create an aggregation in the link set
            Agg a = null;
            // Aggregations are looked up the same way but within this link only, so the same
            // aggregation name under two links yields two separate Agg objects.
            foreach (var itemAgg in l.Aggregations)
            {
                if (itemAgg.Name == agg)
                {
                    a = itemAgg;
                    break;
                }
            }

            if (a == null)
            {
                a = new Agg
                {
                    Name = agg
                };
                l.Aggregations.Add(a);
            }
            a.Items.Add(new SimpleItem() { Name = name, Expression = expression });
        }

        public void Load(string expr)
        {
            // Only the first dot separates the link; an expression without one, such as "Area",
            // becomes a top-level item whose name and expression are both the whole text.
            var index = expr.IndexOf('.');
            if (index == -1)
            {
                // non link
                Items.Add(new SimpleItem() { Expression = expr, Name = expr });
                return;
            }

            // do a string parse to create the agregation or the simple value
            var link = expr.Substring(0, index);
            var preName = expr.Substring(index + 1);

            // get the name and aggregation
            var name = preName;
            var agg = string.Empty;

            // A second dot splits name from aggregation and everything after it stays in the
            // aggregation: "Owner.Parcels.Count" gives link Owner, name Parcels, aggregation
            // Count, and "a.b.c.d" gives aggregation "c.d". Without a second dot agg stays empty,
            // which Store reads as a plain link item.
            index = preName.IndexOf('.');
            if (index != -1)
            {
                agg = preName.Substring(index + 1);
                name = preName.Substring(0, index);

            }

            Store(link, name, agg, expr);
        }

        /// <summary>
        /// Named group of items under one link, created and filled only through Store.
        /// </summary>
        public class Agg
        {
            private string _name;

            [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "This is the only way to get the list of hybrid sets to operate. This is not directly exposed to the consumer. Will be fixed in a future update.")]
            readonly List<SimpleItem> _aggItems = [];

            public Agg()
            {
            }

            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }


            [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "This is the only way to get the list of hybrid sets to operate. This is not directly exposed to the consumer. Will be fixed in a future update.")]
            public List<SimpleItem> Items => _aggItems;

        }

        /// <summary>
        /// Items with no aggregation segment go into SimpleItems and the rest into Aggregations.
        /// </summary>
        public class Link
        {
            private string _name;

            [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "This is the only way to get the list of hybrid sets to operate. This is not directly exposed to the consumer. Will be fixed in a future update.")]
            readonly List<SimpleItem> _linkItems = [];

            [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "This is the only way to get the list of hybrid sets to operate. This is not directly exposed to the consumer. Will be fixed in a future update.")]
            readonly List<Agg> _linkAggs = [];

            public Link()
            {
            }

            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "This is the only way to get the list of hybrid sets to operate. This is not directly exposed to the consumer. Will be fixed in a future update.")]
            public List<SimpleItem> SimpleItems => _linkItems;

            [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "This is the only way to get the list of hybrid sets to operate. This is not directly exposed to the consumer. Will be fixed in a future update.")]
            public List<Agg> Aggregations => _linkAggs;
        }

        public class SimpleItem
        {
            private string _name;
            private string _expr;

            public SimpleItem()
            {
            }

            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            public string Expression
            {
                get
                {
                    return _expr;
                }
                set
                {
                    _expr = value;
                }
            }
        }
    }
}
