/*
 * Exposes an IRowSet to data binding as a list of its rows, with one property per column so that a
 * grid can show and edit cells. The constructor builds the property descriptors once. If the row
 * set has column selectors, they become the columns, typed as object; otherwise the table's
 * columns are used, each with its own Type. The constructor then copies the rows the row set
 * enumerates into the list. Bound controls get the columns through GetItemProperties. Each
 * descriptor reads a cell through the row's Item.CurrentValue and writes it through the Item
 * indexer, using the index it stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BrireLix.Spatial.Tabular
{
    public class BindableRowSet : BindingList<IRow>, ITypedList
    {
        private IRowSet rowSet;

        /// <summary>
        /// Not serialized, and only the constructor fills it.
        /// </summary>
        [NonSerialized]
        PropertyDescriptorCollection properties;

        public BindableRowSet(IRowSet rs)
        {
            rowSet = rs;
            List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

            // Selectors take precedence over table columns. A null or empty selector dictionary
            // falls back to every table column.
            if (rs.ColumnSelectors != null && rs.ColumnSelectors.Count > 0)
            {
                foreach (var col in rs.ColumnSelectors)
                {
                    // The index is the key's position in the dictionary's enumeration order. The
                    // descriptor constructor uses ElementAt over the same Keys to get the name
                    // back, so the two orders must agree.
                    MyPropertyDescriptor pd = new MyPropertyDescriptor(rs, rs.ColumnSelectors.Keys.ToList().IndexOf(col.Key));
                    properties.Add(pd);
                }
            }
            else
            {
                foreach (var col in rs.Table.Columns)
                {
                    MyPropertyDescriptor pd = new MyPropertyDescriptor(rs, rs.Table.Columns.IndexOf(col));
                    properties.Add(pd);
                }
            }

            this.properties = new PropertyDescriptorCollection(properties.ToArray());

            // The list is a snapshot. Nothing here keeps it in step with later changes to the row
            // set's rows or filters.
            foreach (var row in rowSet)
            {
                Add(row);
            }
            AllowEdit = true;
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return properties;


        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {

            // Null only when rowSet is null. A row set whose Table is null still throws here.
            return rowSet?.Table.Name;
        }

        private class MyPropertyDescriptor : PropertyDescriptor
        {
            private int colIndex;
            private Type type;
            private Type componentType;

            /// <summary>
            /// The display name is picked by the same test as in the outer constructor: the
            /// selector key at position col, else the table column's name.
            /// </summary>
            public MyPropertyDescriptor(IRowSet df, int col)
                        : base(df.ColumnSelectors != null && df.ColumnSelectors.Count > 0 ? df.ColumnSelectors.Keys.ElementAt(col) : df.Table.Columns[col].Name, new Attribute[0])
            {
                colIndex = col;
                componentType = typeof(IRow);
                if (df.ColumnSelectors != null && df.ColumnSelectors.Count > 0)
                {
                    // Selector results carry no declared type, so the grid is told object.
                    type = typeof(object);
                }
                else
                    type = df.Table.Columns[col].Type;
            }

            public override Type ComponentType => componentType;

            public override bool IsReadOnly => false;

            public override Type PropertyType => type;

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                IRow r = component as IRow;
                // A component that isn't an IRow, or a row with no Item, yields null instead of
                // throwing.
                return r?.Item?.CurrentValue(colIndex);
            }

            public override void ResetValue(object component)
            {
                throw new NotSupportedException();
            }

            public override void SetValue(object component, object value)
            {
                IRow r = component as IRow;
                if (r != null)
                    r.Item[colIndex] = value;
            }

            public override bool ShouldSerializeValue(object component)
            {
                return true;
            }
        }
    }
}
