using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BrireLix.Spatial.VU
{
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable IDE0059 // Unnecessary assignment of a value
#pragma warning disable IDE0060 // Remove unused parameter

    /// <summary>
    /// One row's snapshot for undo and redo. Each Undo call toggles between undo and redo; the
    /// snapshot is swapped with the row's current values each time so the next call can restore
    /// them.
    /// </summary>
    public class UndoItem
    {

        public enum State
        {
            Added,
            Modified,
            Deleted,
            // state is telling us to ignore the state of the current row's 
            // modification type
            Ignored
        }

        private bool _undone;
        private State _state;
        private DataRow _dataRow;
        private object[] _itemArray;
        private DataRowState _rowState;

        public UndoItem(State state, DataRow dataRow)
        {
            _state = state;
            _dataRow = dataRow;
            _rowState = dataRow.RowState;

            // Ignored items keep no snapshot; they only flip the undone flag.
            if (state != State.Ignored)
            {
                // make a row copy 
                _itemArray = CopyItemArray();
            }
        }

        public State ItemState => _state;

        public DataRow DataRow => _dataRow;

        /// <summary>
        /// Array clone copies only references, so cloneable values and geometries are cloned so
        /// that later edits to the row do not change the snapshot.
        /// </summary>
        private object[] CopyItemArray()
        {
            // make a deep copy of the object to be changed
            var itemArray = _dataRow.ItemArray.Clone() as object[];
            // clone any clonables (instead of being reference copies)
            for (int i = 0; i < itemArray.GetLength(0); i++)
            {
                object item = itemArray[i];

                // handle cloning here
                if (item is ICloneable cloneable)
                {
                    itemArray[i] = cloneable.Clone();
                    continue;
                }

                // if we have a geometry, clone that as well
                if (item is Geometry geom)
                {
                    itemArray[i] = geom.Clone();
                    continue;
                }
            }

            return itemArray;
        }

        private Geometry GetGeometry()
        {
            // Deleted or detached rows cannot be read through the indexer, so they report no
            // geometry.
            if (_dataRow.RowState == DataRowState.Deleted || _dataRow.RowState == DataRowState.Detached)
                return null;

            foreach (DataColumn dataColumn in _dataRow.Table.Columns)
            {
                if (dataColumn.DataType == typeof(Geometry))
                {
                    return _dataRow[dataColumn] as Geometry;
                }
            }

            return null;
        }

        private static void CopyItemArray(DataRow dr, object[] itemArray)
        {
            // copy the values back into the row
            for (int i = 0; i < itemArray.Length; i++)
            {
                // Read-only columns are skipped, as writing to them would throw.
                if (dr.Table.Columns[i].ReadOnly)
                    continue;
                dr[i] = itemArray[i];
            }
        }

        public void Undo()
        {
            // if this item's value "state" is set to the 'ignored' state, then all this 
            // object does is toggle the state value so the undo command in the undo stack 
            // will correctly undo/redo the last state change.
            if (_state == State.Ignored)
            {
                // set the undone state in the enum and return
                _undone = true;
                return;
            }

            if (!_undone)
            {
                DataRowState oldRowState = _dataRow.RowState;
                // Cache off the existing item array to store for the redo step
                object[] oldItemArray = null;
                // Values of deleted or detached rows cannot be read, so no redo snapshot is taken
                // then, and the earlier one is kept.
                if (oldRowState != DataRowState.Deleted && oldRowState != DataRowState.Detached)
                {
                    oldItemArray = CopyItemArray();
                }
                // Cache off the existing layer for the item for the undo step.
                Layer dataRowLayer = Layer.FromObject(_dataRow);
                switch (_state)
                {
                    case State.Added:
                        // Get the geometry
                        Geometry geometry = GetGeometry();

                        // Rows that have a geometry are removed through the layer, which is
                        // expected to remove the row too; rows without one are deleted directly.
                        if (geometry is not null)
                        {
                            dataRowLayer.DeleteGeometry(geometry);
                        }
                        else
                        {
                            _dataRow.Delete();
                        }
                        break;
                    case State.Modified:
                        // note that the RejectChanges may be removing the rows that were deleted so
                        // we need to add them back where they were.
                        if (oldRowState == DataRowState.Deleted)
                        {
                            _dataRow.RejectChanges();
                        }
                        // Geometry removal should happen here because we may have geometry and row changes.
                        geometry = GetGeometry();
                        if (geometry is not null)
                        {
                            dataRowLayer.DeleteGeometry(geometry);
                        }
                        // Make sure the DataRow is attached to a DataTable. If we are attached, we need to remove the 
                        // row from the DataTable prior to calling CopyItemArray to avoid ReadOnly exceptions being thrown.
                        if (_dataRow.RowState != DataRowState.Detached)
                        {
                            _dataRow.Table.Rows.Remove(_dataRow);
                        }
                        CopyItemArray(_dataRow, _itemArray);
                        _dataRow.Table.Rows.Add(_dataRow);
                        geometry = GetGeometry();

                        if (geometry is not null)
                        {
                            geometry.Tag = _dataRow;
                            dataRowLayer.AddGeometry(GetGeometry(), null);
                        }
                        // If we were in a state other that added, we need to accept the changes as that call will clear the changed state.
                        if (_rowState != DataRowState.Added)
                        {
                            // AcceptChanges followed by SetModified brings back the row state that
                            // was recorded with the snapshot.
                            if (_rowState == DataRowState.Modified)
                            {
                                _dataRow.AcceptChanges();
                                _dataRow.SetModified();
                            }
                            else if (_rowState == DataRowState.Unchanged)
                            {
                                _dataRow.AcceptChanges();
                            }
                        }

                        break;
                    case State.Deleted:
                        // For undo, we need to "undelete" the row from the table and add it back.
                        if (oldRowState == DataRowState.Deleted)
                        {
                            _dataRow.RejectChanges();
                        }
                        else if (oldRowState == DataRowState.Detached)
                        {
                            _dataRow.Table.Rows.Add(_dataRow);
                        }

                        CopyItemArray(_dataRow, _itemArray);
                        geometry = GetGeometry();

                        if (geometry is not null)
                        {
                            geometry.Tag = _dataRow;
                            dataRowLayer.AddGeometry(geometry, null);
                        }

                        // Using AcceptChanges prevents us from having the deleted item in the table.
                        // Just need to set the state back to what it was prior to the undo operation as
                        // old item array contains the modified data.
                        _dataRow.AcceptChanges();

                        if (_rowState == DataRowState.Modified)
                        {
                            _dataRow.SetModified();
                        }
                        else if (_rowState == DataRowState.Added)
                        {
                            _dataRow.SetAdded();
                        }
                        break;
                }
                // Mark that we are in undone state and save the old row state.
                _undone = true;
                // The state the row had before this step becomes the one to restore on the next
                // toggle.
                _rowState = oldRowState;
                // If we have cached off the old item array, save it for the redo step.
                if (oldItemArray is not null)
                {
                    _itemArray = oldItemArray;
                }
            }
            else
            {
                DataRowState oldRowState = _dataRow.RowState;
                // Cache off the existing item array to store for the redo step
                object[] oldItemArray = null;
                if (oldRowState != DataRowState.Deleted && oldRowState != DataRowState.Detached)
                {
                    oldItemArray = CopyItemArray();
                }
                // Cache off the existing layer for the item for the undo step.
                Layer dataRowLayer = Layer.FromObject(_dataRow);

                switch (_state)
                {
                    case State.Added:
                        if (oldRowState == DataRowState.Detached)
                        {
                            _dataRow.Table.Rows.Add(_dataRow);
                            CopyItemArray(_dataRow, _itemArray);
                        }
                        else if (oldRowState == DataRowState.Deleted)
                        {
                            _dataRow.RejectChanges();
                            CopyItemArray(_dataRow, _itemArray);
                        }
                        Geometry geometry = GetGeometry();
                        if (geometry is not null)
                        {
                            geometry.Tag = _dataRow;
                            dataRowLayer.AddGeometry(geometry, null);
                        }
                        break;
                    case State.Modified:
                        if (oldRowState == DataRowState.Deleted)
                        {
                            _dataRow.RejectChanges();
                        }

                        Geometry oldGeometry = GetGeometry();

                        if (oldGeometry is not null)
                        {
                            dataRowLayer.DeleteGeometry(oldGeometry);
                        }

                        // Make sure the DataRow is attached to a DataTable. If we are attached, we need to remove the 
                        // row from the DataTable prior to calling CopyItemArray to avoid ReadOnly exceptions being thrown.
                        if (_dataRow.RowState != DataRowState.Detached)
                        {
                            _dataRow.Table.Rows.Remove(_dataRow);
                        }
                        CopyItemArray(_dataRow, _itemArray);
                        _dataRow.Table.Rows.Add(_dataRow);
                        oldGeometry = GetGeometry();
                        if (oldGeometry is not null)
                        {
                            oldGeometry.Tag = _dataRow;
                            dataRowLayer.AddGeometry(GetGeometry(), null);
                        }

                        // If we were in a state other that added, we need to accept the changes as that call will clear the changed state.
                        if (_rowState != DataRowState.Added)
                        {
                            if (_rowState == DataRowState.Modified)
                            {
                                _dataRow.AcceptChanges();
                                _dataRow.SetModified();
                            }
                            else if (_rowState == DataRowState.Unchanged)
                            {
                                _dataRow.AcceptChanges();
                            }
                        }
                        break;
                    case State.Deleted:
                        Geometry oldGeom = GetGeometry();

                        if (oldGeom is not null)
                        {
                            dataRowLayer.DeleteGeometry(oldGeom);
                        }
                        else
                        {
                            if (oldRowState != DataRowState.Deleted)
                            {
                                _dataRow.Delete();
                            }
                        }
                        break;
                }
                // Mark that we are no longer in an undone state and save the old row state.
                _undone = false;
                _rowState = oldRowState;
                // If we have cached off the old item array, save it for the redo step.
                if (oldItemArray is not null)
                {
                    _itemArray = oldItemArray;
                }
            }
        }
    }
    public class UndoOperation
    {
        private string _description;

        private List<UndoItem> _items = [];

        /// <summary>
        /// Null rows are skipped, so Count can be smaller than the number of rows passed in.
        /// </summary>
        public UndoOperation(UndoItem.State state, IEnumerable<DataRow> items, string description)
        {
            foreach (DataRow row in items)
            {
                if (row != null)
                {
                    _items.Add(new UndoItem(state, row));
                }
            }

            _description = description;
        }

        public string Description => _description;

        public int Count => _items.Count;

        public void Undo()
        {
            // Undo and redo both call this, since each item decides its own direction from its
            // undone flag.
            foreach (UndoItem item in _items)
            {
                item.Undo();
            }
        }

        public void RemoveReferences(DataTable dt)
        {

            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                if (item.DataRow.Table == dt)
                {
                    _items.RemoveAt(i);
                }
            }
        }
    }
    /// <summary>
    /// Operations are kept oldest first. _index counts how many of the newest ones are currently
    /// undone, so 0 means nothing can be redone.
    /// </summary>
    public class UndoStack
    {
        private List<UndoOperation> _undoItems = [];

        private int _index;

        public UndoStack()
        {
        }

        public int Position => _index;

        public void Add(UndoItem.State state, IEnumerable<DataRow> items, string description)
        {
            // flush out any objects in the index positions greater than this one
            while (_index > 0 && _undoItems.Count > 0)
            {
                _undoItems.RemoveAt(_undoItems.Count - 1);
                _index--;
            }
            _index = 0;
            _undoItems.Add(new UndoOperation(state, items, description));
            OnStateChanged();
        }

        public void Add(UndoItem.State state, DataRow dr, string description)
        {
            Add(state, new DataRow[] { dr }, description);
        }

        public void Clear()
        {
            _undoItems.Clear();
            _index = 0;
            OnStateChanged();
        }

        /// <summary>
        /// The last entry is the newest; when some are undone it is one of them, so the count of
        /// undone entries drops by one with it.
        /// </summary>
        public void RemoveLastUndo()
        {
            if (_undoItems.Count > 0)
            {
                _undoItems.RemoveAt(_undoItems.Count - 1);
                if (_index > 0)
                    _index--;
                OnStateChanged();
            }
        }

        public void RemoveReferences(DataTable dt)
        {
            // Redo history is dropped first, then operations that belong to the table are removed,
            // and any operation left empty is removed too.
            while (_index > 0 && _undoItems.Count > 0)
            {
                _undoItems.RemoveAt(_undoItems.Count - 1);
                _index--;
            }
            _index = 0;
            for (int i = _undoItems.Count - 1; i >= 0; i--)
            {
                _undoItems[i].RemoveReferences(dt);
                if (_undoItems[i].Count == 0)
                    _undoItems.RemoveAt(i);
            }
            OnStateChanged();
        }

        private void GotoStackedIndex(int index)
        {
            // Targets past the oldest entry are clamped, and negative targets are ignored.
            if (index > _undoItems.Count)
                index = _undoItems.Count;
            if (index == _index)
                return;
            if (index < 0)
                return;

            if (index > _index)
            {
                // undo commands
                for (int i = _undoItems.Count - 1 - _index; i > _undoItems.Count - 1 - index; i--)
                {
                    _undoItems[i].Undo();
                }
            }
            else
            {
                // redo commands
                for (int i = _undoItems.Count - _index; i <= _undoItems.Count - 1 - index; i++)
                {
                    _undoItems[i].Undo();
                }
            }
            _index = index;
            OnStateChanged();
        }

        public IList<string> GetUndoableItems()
        {
            List<string> items = new();
            // Listed newest first, each as "description (n items)".
            for (int i = _undoItems.Count - 1 - _index; i >= 0; i--)
            {
                items.Add(_undoItems[i].Description + @" (" + _undoItems[i].Count.ToString() + @" items)");
            }

            return items;
        }

        public IList<string> GetRedoableItems()
        {
            List<string> items = new();
            for (int i = _undoItems.Count - _index; i < _undoItems.Count; i++)
            {
                items.Add(_undoItems[i].Description + @" (" + _undoItems[i].Count.ToString() + @" items)");
            }
            return items;
        }

        public void Undo(int numTimes)
        {
            for (int i = 0; i < numTimes; i++)
            {
                Undo();
            }
        }

        public void Redo(int numTimes)
        {
            for (int i = 0; i < numTimes; i++)
            {
                Redo();
            }
        }

        public void Undo()
        {
            GotoStackedIndex(_index + 1);
        }

        public void Redo()
        {
            GotoStackedIndex(_index - 1);
        }

        public bool CanUndo => _index <= _undoItems.Count - 1;

        public bool CanRedo => _index > 0;

        private void OnStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, new EventArgs());
            }
        }

        public event EventHandler StateChanged;

    }
    #pragma warning restore IDE0060 // Remove unused parameter
    #pragma warning restore IDE0059 // Unnecessary assignment of a value
    #pragma warning restore CS0168 // Variable is declared but never used
}
