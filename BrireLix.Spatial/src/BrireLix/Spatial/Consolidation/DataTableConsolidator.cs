/*
 * Summarises the rows of a DataTable by the text of one key column into a new table with one row
 * per key. Consolidate validates the settings, clears each DataTableConsolidatorItem and feeds
 * every row's value to every item according to its type. It then asks each item to Process what it
 * collected, and NewTable lays out and fills the result. Progress runs 0 to 75 during the row pass
 * and 75 to 100 while result rows are built. It is kept in a volatile field so that
 * PercentProgress can be polled from another thread.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Data;

namespace BrireLix.Spatial.Consolidation
{
  public class DataTableConsolidator
  {

    private string _KeyColumnName;
    private DataTable _Table;
    private BindingList<DataTableConsolidatorItem> _Items = new BindingList<DataTableConsolidatorItem>();
    private volatile bool _Cancel;
    private volatile int _PercentDone;

    public DataTableConsolidator() { }

    public DataTableConsolidator(DataTable table) { _Table = table; }

    public string KeyColumnName
    {
      get { return _KeyColumnName; }
      set { _KeyColumnName = value; }
    }

    public DataTable Table
    {
      get { return _Table; }
      set { _Table = value; }
    }

    public BindingList<DataTableConsolidatorItem> Items
    {
      get { return _Items; }
    }

    /// <summary>
    /// Throws InvalidOperationException for the first problem found: no table, no key column name,
    /// key column absent, no items, or an item column absent.
    /// </summary>
    public void Validate()
    {
      if (_Table == null)
      {
        throw new InvalidOperationException("Table cannot be null.");
      }
      if (String.IsNullOrEmpty(_KeyColumnName))
      {
        throw new InvalidOperationException("KeyColumnName cannot be null or empty.");
      }
      if (!_Table.Columns.Contains(_KeyColumnName))
      {
        throw new InvalidOperationException("Key column '" + _KeyColumnName + "' does not exist in the table.");
      }
      if (_Items.Count == 0)
      {
        throw new InvalidOperationException("At least one consolidation item must be specified.");
      }
      foreach (DataTableConsolidatorItem Item in _Items)
      {
        if (!_Table.Columns.Contains(Item.ColumnName))
        {
          throw new InvalidOperationException("Column '" + Item.ColumnName + "' specified in consolidation item does not exist in the table.");
        }
      }
    }

    /// <summary>
    /// The result starts with the key column, using the source column's type. Each item then adds
    /// one double column per entry in its ValueColumnNames: an item on Rock with values A and B
    /// gives Rock-A and Rock-B. BaseColumnIndex records where each item's block starts, counted
    /// after the key column.
    /// </summary>
    private DataTable NewTable()
    {
      int j;

      DataTable NewTable = new DataTable();

      string KeyColumnName = this.KeyColumnName;

      NewTable.Columns.Add(KeyColumnName, _Table.Columns[KeyColumnName].DataType);

      int NewColumnIndex = 0;

      foreach (DataTableConsolidatorItem Item in this._Items)
      {
        Item.BaseColumnIndex = NewColumnIndex;
        String NewColumnName = String.IsNullOrEmpty(Item.NewColumnName) ? Item.ColumnName : Item.NewColumnName;
        if (NewColumnName.IndexOf("?") < 0) NewColumnName += "-?"; // Question mark is a wild card representing the classification
        foreach (string Val in Item.ValueColumnNames)
        {
          string SpecificNewColumnName = NewColumnName.Replace("?", Val);
          NewTable.Columns.Add(SpecificNewColumnName, typeof(double));
          NewColumnIndex++;
        }
      }

      int KeyIndex = 0;

      DataTableConsolidatorItem FirstItem = this._Items[0]; // We generated one row for each Key in this item

      int KeyCount = FirstItem.Items.Keys.Count();
      if (KeyCount == 0)
      {
        KeyCount = 1;
      }
      // Rows come from the first item's keys only, so a key seen only by a later item gets no row.
      foreach (String ConsolidationKey in FirstItem.Items.Keys)
      {

        DataRow NewRow = NewTable.NewRow();

        NewRow[KeyColumnName] = ConsolidationKey;
        foreach (DataTableConsolidatorItem Item in this._Items)
        {
          for (j= 0; j < Item.ColumnCount; j++)
          {

            // The leading 1 skips the key column at index 0.
            int ColumnIndex = 1 + Item.BaseColumnIndex + j;
            NewRow[ColumnIndex] = Item.GetValue(ConsolidationKey, j);
          }
        }
        NewTable.Rows.Add(NewRow);
        KeyIndex++;

        // Integer division: with 4 keys, progress goes 81, 87, 93, 100.
        _PercentDone = 75 + ((KeyIndex * 25) / KeyCount);


      }

      return NewTable;
    }

    public DataTable Consolidate()
    {

      _Cancel = false;
      _PercentDone = 0;

      Validate();

      // Items keep their collected data between calls, so it is cleared here before each pass.
      foreach (DataTableConsolidatorItem Item in _Items)
      {
        Item.Clear();
      }

      int RowIndex = 0;
      string SubStr;
      string KeyColumnName = this.KeyColumnName;
      foreach (DataRow Row in _Table.Rows)
      {
        if (_Cancel) return null;
        string ConsolidationKey = Row[KeyColumnName].ToString();


        foreach (DataTableConsolidatorItem Item in _Items)
        {


          SubStr = Row[Item.ColumnName].ToString();


          switch (Item.Type)
          {
            case DataTableConsolidationTypeEnum.Count:
              Item.AddItemSum(ConsolidationKey, 0);
              break;
            case DataTableConsolidationTypeEnum.Sum:
            case DataTableConsolidationTypeEnum.Average:
            case DataTableConsolidationTypeEnum.Max:
            case DataTableConsolidationTypeEnum.Min:
              double NumValue;
              // Parsing uses the current culture. Any cell that does not parse, an empty one
              // included, stops the whole consolidation with an exception naming the value, column
              // and row index.
              if (Double.TryParse(SubStr, out NumValue))
              {
                Item.AddItemSum(ConsolidationKey, NumValue);
              }
              else
              {
                throw new Exception(String.Format("Value '{0}' in column '{1}' row '{2}' cannot be parsed as a number for consolidation", SubStr, Item.ColumnName, Row.Table.Rows.IndexOf(Row)));
              }
              break;
            case DataTableConsolidationTypeEnum.ItemCount:
            case DataTableConsolidationTypeEnum.ItemFraction:
            case DataTableConsolidationTypeEnum.ItemPercentage:
              Item.AddItemCount(ConsolidationKey, SubStr);
              break;
          }

        }
        RowIndex++;
        // For 200 rows, progress is 37 after row 100; an empty table skips the loop, so this
        // division never sees zero.
        _PercentDone = (75 * RowIndex) / _Table.Rows.Count;
      }

      foreach (DataTableConsolidatorItem Item in _Items)
      {
        Item.Process();
      }

      return NewTable();

    }

    public void CancelConsolidation()
    {
      _Cancel = true;
    }


    public int PercentProgress()
    {
      return _PercentDone;
    }


  }
}
