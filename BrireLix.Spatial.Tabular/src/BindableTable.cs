/*
 * Exposes an ITable to data binding as an editable list of its rows, with one property descriptor
 * per column, in column order. The constructor copies table.Rows into the list. When a grid asks
 * for a new item, OnAddingNew appends an empty row to the table itself and hands that row back. If
 * the grid then cancels, CancelNew deletes that row from the table again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BrireLix.Spatial.Tabular
{
    public class BindableTable : BindingList<IRow>, ITypedList
    {
        private ITable table;

        [NonSerialized]
        PropertyDescriptorCollection properties;

        public BindableTable(ITable tb)
        {
            table = tb;

            List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
            foreach (var col in tb.Columns)
            {
                MyPropertyDescriptor pd = new MyPropertyDescriptor(tb, tb.Columns.IndexOf(col));
                properties.Add(pd);
            }

            this.properties = new PropertyDescriptorCollection(properties.ToArray());

            foreach (var row in table.Rows)
            {
                Add(row);
            }
            AllowNew = true;
            AllowEdit = true;
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return properties;


        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return table?.Name;
        }

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            // An empty item list appends a blank row. The new row is taken to be the last one:
            // with 5 rows, Add makes RowCount 6, and index 5 is returned.
            table.Add(new object[0]);
            // RowCount is long while row indexing is int, so this cast assumes fewer than
            // int.MaxValue rows.
            e.NewObject = table.Rows[(int)table.RowCount - 1];
        }

        /// <summary>
        /// A cancelled new grid row (Escape) leaves the list, and its empty row, still the table's
        /// last, leaves the table, which keeps its source.
        /// </summary>
        public override void CancelNew(int itemIndex)
        {
            int count = Count;
            string source = table.Source;
            base.CancelNew(itemIndex);
            // BindingList only drops the item when itemIndex is the pending new row. A committed
            // row leaves Count unchanged, and the table is not touched.
            if (Count < count)
            {
                // This relies on the cancelled row still being the table's last row, as
                // OnAddingNew created it.
                table.ClearRows(new[] { (int)table.RowCount - 1 });
                table.Source = source;
            }
        }

        private class MyPropertyDescriptor : PropertyDescriptor
        {
            private int colIndex;
            private Type type;

            public MyPropertyDescriptor(ITable df, int col)
                        : base(df.Columns[col].Name, new Attribute[0])
            {
                colIndex = col;
                type = df.Columns[col].Type;
            }

            public override Type ComponentType => typeof(IRow);

            public override bool IsReadOnly => false;

            public override Type PropertyType => type;

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                IRow r = component as IRow;
                // Unlike the row-set descriptor, this one throws if a row's Item is null.
                return r?.Item.CurrentValue(colIndex);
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
