/*
 * Accumulates per-key statistics for one source column and reports them per output column. Numeric
 * types keep a count and a running figure per key. Item types keep, per key, how often each
 * distinct text value occurred. Process must run after all values are added and before GetValue or
 * ColumnCount, because it builds the sorted list of distinct values that gives each output column
 * its index. ReadXML and WriteXML persist only the column names and type, not collected data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace BrireLix.Spatial.Consolidation
{
  public class DataTableConsolidatorItem
  {



    private string _ColumnName;
    private string _NewColumnName;
    private DataTableConsolidationTypeEnum _Type;

    /// <summary>
    /// For strings, a set of frequency indices
    /// </summary>
    private Dictionary<string, Dictionary<string, int>> _ItemDictionary = new Dictionary<string, Dictionary<string, int>>();

    /// <summary>
    /// For numerics, Item1 counts, Item2 accumulates (sum)
    /// Max or Min
    /// </summary>
    private Dictionary<string, Tuple<int, double>> _ItemNumberDictionaries = new Dictionary<string, Tuple<int, double>>();
    /// <summary>
    /// For item counting, a set of indices
    /// </summary>
    private IDictionary<string, int> _ValueColumns = new Dictionary<string, int>();


    private int _BaseColumnIndex;
    private List<string> _ValueColumnNames = new List<string>();

    public DataTableConsolidatorItem() { }


    #region Properties

    /// <summary>
    /// This is the name of the column as it appears in the table.
    /// </summary>
    public string ColumnName
    {
      get { return _ColumnName; }
      set { _ColumnName = value; }
    }

    /// <summary>
    /// This is the name of the column in the new consolidated table. It can contain '?' characters, which are replaced by
    /// the individual values for the column. Not used for numerics.
    /// </summary>
    public string NewColumnName
    {
      get { return _NewColumnName; }
      set { _NewColumnName = value; }
    }

    public DataTableConsolidationTypeEnum Type
    {
      get { return _Type; }
      set { _Type = value; }
    }

    /// <summary>
    /// Returns a new copy on each read, keyed by consolidation key: the text counts when any were
    /// collected, otherwise the numeric entries.
    /// </summary>
    public IReadOnlyDictionary<string, object> Items
    {
      get { if (_ItemDictionary.Count <= 0) {
          return _ItemNumberDictionaries.ToDictionary(p => p.Key, p => (object)p.Value);
        }
        return _ItemDictionary.ToDictionary(p => p.Key, p => (object)p.Value);
      }
    }

    #endregion
    /// <summary>
    /// Empties collected data and the value column lists, leaving ColumnName, NewColumnName and
    /// Type unchanged.
    /// </summary>
    public void Clear()
    {
      _ItemDictionary.Clear();
      _ItemNumberDictionaries.Clear();
      _ValueColumns.Clear();
      _ValueColumnNames.Clear();
    }

    #region The Heart and Soul: AddItem, Process, GetValue

    /// <summary>
    /// For items, just count occurrences.
    /// </summary>
    /// <param name="consolidationKey"></param>
    /// <param name="itemValue"></param>
    public void AddItemCount(string consolidationKey, string itemValue)
    {
      // Creates the inner dictionary and a zero count on first sight, so values A, A, B under key
      // K leave K mapped to A: 2, B: 1.
      if (!_ItemDictionary.ContainsKey(consolidationKey))
      {
        _ItemDictionary[consolidationKey] = new Dictionary<string, int>();
      }

      if (!_ItemDictionary[consolidationKey].ContainsKey(itemValue))
      {
        _ItemDictionary[consolidationKey][itemValue] = 0;
      }

      _ItemDictionary[consolidationKey][itemValue]++;
    }


    /// <summary>
    /// The first value for a key is stored as (1, value) whatever the type. Later values add to the
    /// total for Sum, Average, None and Count, while Max and Min keep the extreme. Other types only
    /// keep that first figure. For Average with 2, 4, 9 the entry goes (1,2), (2,6), (3,15).
    /// </summary>
    public void AddItemSum(string consolidationKey, double value)
    {
      if (!_ItemNumberDictionaries.ContainsKey(consolidationKey))
      {
        _ItemNumberDictionaries[consolidationKey] = new Tuple<int, double>(1, value);
      }
      else
      {

        if ((Type == DataTableConsolidationTypeEnum.Average) || (Type == DataTableConsolidationTypeEnum.Sum) || (Type == DataTableConsolidationTypeEnum.None) || (Type == DataTableConsolidationTypeEnum.Count))
        {
          var Pair = _ItemNumberDictionaries[consolidationKey];
          _ItemNumberDictionaries[consolidationKey] = new Tuple<int, double>(Pair.Item1+1, Pair.Item2 + value);
        }
        else if (Type == DataTableConsolidationTypeEnum.Max)
        {
          var Pair = _ItemNumberDictionaries[consolidationKey];
          _ItemNumberDictionaries[consolidationKey] = new Tuple<int, double>(Pair.Item1 + 1, Math.Max(Pair.Item2, value));
        }
        else if (Type == DataTableConsolidationTypeEnum.Min)
        {
          var Pair = _ItemNumberDictionaries[consolidationKey];
          _ItemNumberDictionaries[consolidationKey] = new Tuple<int, double>(Pair.Item1 + 1, Math.Min(Pair.Item2, value));
        }

      }
    }


    /// <summary>
    /// Collects every distinct value seen under any key, sorts them and gives each its position.
    /// For K1 with B, A and K2 with C, ValueColumnNames becomes A, B, C and ValueColumns maps them
    /// to 0, 1, 2. Numeric items collect no values here and get one column named after their type.
    /// </summary>
    public void Process()
    {

      _ValueColumns.Clear();

      foreach (String Key in _ItemDictionary.Keys)
      {
        foreach (String SubKey in _ItemDictionary[Key].Keys)
        {
          _ValueColumns[SubKey] = 0; //Dummy value to just count unique values
        }
      }

      _ValueColumnNames.Clear();
      _ValueColumnNames.AddRange(_ValueColumns.Keys);
      // Numeric items give one value column, named after their type (ColumnCount is 1 for them).
      if (_ItemDictionary.Count == 0) _ValueColumnNames.Add(Type.ToString());
      // Sorting fixes the output column order, whatever order the values arrived in.
      _ValueColumnNames.Sort();

      int j = 0;
      foreach (String s in _ValueColumnNames)
      {
        _ValueColumns[s] = j++;
      }

    }
  

    /// <summary>
    /// For numeric consolidations: returns the counter scalar
    /// For item consolidations: returns the counter for the item at index 'index'
    /// </summary>
    /// <param name="key">Key for this consolidation, which acts as the key for the target table</param>
    /// <param name="index">For Item consolidation, the index of the item to output</param>
    /// <returns></returns>
    public double GetValue(String key, int index = 0)
    {
      // Absent keys give a neutral result: 0 for Sum and Average, double.MinValue for Max and
      // double.MaxValue for Min.
      switch (Type)
      {
        case DataTableConsolidationTypeEnum.Count:
          return _ItemNumberDictionaries.ContainsKey(key) ? _ItemNumberDictionaries[key].Item1 : 0;
        case DataTableConsolidationTypeEnum.Sum:
          return _ItemNumberDictionaries.ContainsKey(key) ? _ItemNumberDictionaries[key].Item2 : 0;
        case DataTableConsolidationTypeEnum.Average:
          // Divides the total by the count, so (3, 15) gives 5; the count test prevents a division
          // by zero.
          return _ItemNumberDictionaries.ContainsKey(key) && (_ItemNumberDictionaries[key].Item1 > 0) ? (_ItemNumberDictionaries[key].Item2 / _ItemNumberDictionaries[key].Item1) : 0;
        case DataTableConsolidationTypeEnum.Max:
          return _ItemNumberDictionaries.ContainsKey(key) ? (_ItemNumberDictionaries[key].Item2) : double.MinValue;
        case DataTableConsolidationTypeEnum.Min:
          return _ItemNumberDictionaries.ContainsKey(key) ? (_ItemNumberDictionaries[key].Item2) : double.MaxValue;
        case DataTableConsolidationTypeEnum.ItemCount:
        case DataTableConsolidationTypeEnum.ItemFraction:
        case DataTableConsolidationTypeEnum.ItemPercentage:
          Dictionary<String, int> ValueDict;
          if (_ItemDictionary.TryGetValue(key, out ValueDict))
          {
            int CountForIndex;
            // index must be below ValueColumnNames.Count, or the list indexer throws; a value not
            // seen under this key gives 0.
            if (ValueDict.TryGetValue(_ValueColumnNames[index], out CountForIndex))
            {
              switch (Type)
              {
                case DataTableConsolidationTypeEnum.ItemCount:
                  return CountForIndex;
                case DataTableConsolidationTypeEnum.ItemFraction:
                  // Share of this key's rows holding the value: with A: 1 and B: 3, A gives 1/4 =
                  // 0.25.
                  return (double)CountForIndex / ValueDict.Values.AsEnumerable().Sum();
                case DataTableConsolidationTypeEnum.ItemPercentage:
                  return 100.0 * CountForIndex / ValueDict.Values.AsEnumerable().Sum();
                default:
                  throw new InvalidOperationException(String.Format("Unsupported consolidation type: {0}", Type));
              }
            }
            return 0; // Nothing there so it is 0
          }
          return 0; // Nothing there so it is 0
        default:
          throw new InvalidOperationException(String.Format("Unsupported consolidation type: {0}", Type));
      }
    }

    /// <summary>
    /// Offset of this item's first value column after the key column, set by the consolidator when
    /// it lays out the result table.
    /// </summary>
    public int BaseColumnIndex
    {
      get { return _BaseColumnIndex; }
      set { _BaseColumnIndex = value; }
    }

    public IList<string> ValueColumnNames
    {
      get
      {
        return _ValueColumnNames;
      }
    }

    public IDictionary<string, int> ValueColumns
    {
      get
      {
        return _ValueColumns;
      }
    }
    public int ColumnCount
    {
      get
      {
        // Item types produce one column per distinct value found by Process; any other type
        // reports a single column.
        return _ItemDictionary.Count == 0 ? 1 :_ValueColumnNames.Count;
      }
    }

    #endregion
    #region XML Serialization

    /// <summary>
    /// Expects a DataTableConsolidatorItem element; Enum.Parse throws if the Type attribute names
    /// no DataTableConsolidationTypeEnum member.
    /// </summary>
    public void ReadXML(XmlNode elt)
    {
      if (elt.Name != "DataTableConsolidatorItem")
      {
        throw new InvalidOperationException("Unexpected XML element in DataTableConsolidatorItem: " + elt.Name
          + ". Expected: DataTableConsolidatorItem");
      }
      ColumnName = XmlHelper.Attribute(elt, "ColumnName", ColumnName);
      NewColumnName = XmlHelper.Attribute(elt, "NewColumnName", NewColumnName);
      Type = (DataTableConsolidationTypeEnum)Enum.Parse(typeof(DataTableConsolidationTypeEnum), XmlHelper.Attribute(elt, "Type", Type.ToString()));
    }

    /// <summary>
    /// Writes one element carrying the three attributes that ReadXML reads back.
    /// </summary>
    public void WriteXML(XmlWriter xw)
    {
      xw.WriteStartElement("DataTableConsolidatorItem");
      xw.WriteAttributeString("ColumnName", ColumnName);
      xw.WriteAttributeString("NewColumnName", NewColumnName);
      xw.WriteAttributeString("Type", Type.ToString());
      xw.WriteEndElement();
    }

    #endregion

  }
}
