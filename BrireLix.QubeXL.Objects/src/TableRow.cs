/*
 * Holds one calculation group of a table: its script, its state flags and the last calculation
 * error. Calculate runs the script for every table row, either in parallel with row 0 first and
 * the rest only if it succeeded, or in a single sequential loop, and then reindexes the table. The
 * script object serves as the lock and carries the calculation state, which is how a recursive
 * re-entry on the same thread is detected. Errors are kept in CalculationException and written to
 * the model's error log rather than thrown, except for recursion.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrireLix.QubeXL.Objects
{
    public class TableRow : IDependencyItem
    {
        /// <summary>
        /// Shared by all instances: 0 selects the sequential loop, and any other value caps the
        /// worker count of both parallel loops.
        /// </summary>
        public static int MaxParallelism = 8;
        string _CalculationGroup = string.Empty;

        public string CalculationGroup
        {
            get => _CalculationGroup;

            set => _CalculationGroup = value;
        }
        Table _Table;

        public Table Table
        {
            get => _Table;

            set => _Table = value;
        }
        int _Index;

        public int Index
        {
            get => _Index;

            set => _Index = value;
        }
        int _NewIndex;

        public int NewIndex
        {
            get => _NewIndex;

            set => _NewIndex = value;
        }
        bool _Changed = false;

        public bool Changed
        {
            get => _Changed;

            set => _Changed = value;
        }

        /// <summary>
        /// For table Sales and group Tax this gives "Sales[Tax]"; the default group gives
        /// "Sales[]".
        /// </summary>
        public string Name { get { return _Table.Name + "[" + _CalculationGroup + "]"; } }
        public string FullParentName { get { return _Table.FullParentName + "." + _Table.Name + "."; } }

        Script _Script = new Script();

        public Script Script { get { return _Script; } }

        string _Source = string.Empty;
        public string Source
        {
            get => _Source;

            set => _Source = value;
        }

        public bool HasScript
        {
            get { return !string.IsNullOrWhiteSpace(_Script.Code); }
        }

        public IDependencyItem ParentItem { get { return _Table; } }

        public override string ToString()
        {
            return this.Table.FullParentName + "." + this.Table.Name + "[" + CalculationGroup + "]";
        }

        public bool ReadOnly { get => _ReadOnly; set => _ReadOnly = value; }
        bool _ReadOnly = false;

        public TableRow(Table table)
        {
            _Table = table;
        }

        System.Exception _CalculationException = null;

        public System.Exception CalculationException
        {
            get { return _CalculationException; }
        }

        public void Calculate()
        {
            lock (_Script) _CalculationException = null;

            if (!HasScript) return;
            // Runs only when the state is not NotCalculated. The same check is repeated inside the
            // lock because another thread can change the state while this one waits.
            if (_Script.CalculationState == Script.CalculationStateEnum.NotCalculated) return;

            // Lock-taken flag for Monitor.Enter, so the outer finally releases the lock only if it
            // was acquired.
            bool _ = false;
            try
            {
                Monitor.Enter(_Script, ref _);

                if (_Script.CalculationState == Script.CalculationStateEnum.NotCalculated) return;

                // The monitor is reentrant, so finding Calculating here means the script called
                // back into this row on the same thread. The state is reset and the error thrown;
                // it escapes the inner try and reaches the caller after the lock is released.
                if (_Script.CalculationState == Script.CalculationStateEnum.Calculating)
                {
                    _Script.CalculationState = Script.CalculationStateEnum.NotCalculated;
                    _CalculationException
                        = new Exception("The table " + _Table.Name + ", calculation group " + _CalculationGroup + " has recursive calculation dependencies!");
                    throw CalculationException;
                }

                try
                {
                    this.Table?.Parent.Model.StartTiming(FullParentName + "[" + CalculationGroup + "]");
                    
                    // Set before evaluation so that a recursive call made from the script hits the
                    // check above.
                    _Script.CalculationState = Script.CalculationStateEnum.Calculating;

                    // Evaluate -----------------------------
                    var ccontext = Model.TheCalculationContext ?? new CalculationContext(_Table.Parent.Model);
                    ccontext.AddDependencyToCurrent(this);

                    if (MaxParallelism != 0)
                    {
                        // Calculate the first row on its own, then the remaining rows:
                        if (_Table.RowCount > 0)
                        {
                            // A range of 0 to 1 runs only row 0. With 100 rows, row 0 runs alone
                            // and rows 1 to 99 then follow in parallel. Every worker's local state
                            // is the same context object.
                            Parallel.For(
                                0, 1,
                                    new ParallelOptions() { MaxDegreeOfParallelism = MaxParallelism },
                                    () => ccontext,
                                    (a, b, d) => Calculate(a, b, d),
                                    (d) => { }
                            );

                            // NOTE: _CalculationException is set in Calculate loop... if the first row failed, we won't munge w/anything else
                            if (_CalculationException == null)
                            {
                                Parallel.For(                    // Now run the remaining rows of the table... 
                                    1, _Table.RowCount,
                                    new ParallelOptions() { MaxDegreeOfParallelism = MaxParallelism },
                                    () => ccontext,
                                    (a, b, d) => Calculate(a, b, d),
                                    (d) => { }
                                );
                            }
                        }

                        // All workers write the same field, so when several rows fail only one
                        // exception remains to be logged.
                        if (_CalculationException != null)
                            _Table.Parent.Model.AddToErrorLog(this, _CalculationException);
                    }
                    else
                    {
                        // One Row object is reused with only its Index moving, and the loop stops
                        // at the first failing row.
                        Row rowItem = new Row(_Table, 0);
                        this.Script.ExeContext.Row = rowItem;
                        try
                        {
                            ccontext.PushCurrentDependencyObject(this);

                            for (int row = 0; row < _Table.RowCount; row++)
                            {
                                try
                                {
                                    rowItem.Index = row;
                                    this.Script.ExeContext.GetThreadContext().Calculate();
                                }
                                catch (Exception e)
                                {
                                    // Rows are reported 1-based, so a failure at index 4 reads
                                    // "row 5".
                                    e = new ColumnCalculationException(
                                        String.Format("Exception on row {0}: {1} Column \"{2}\"", row + 1, e.Message, _CalculationGroup), e, row + 1);
                                    _Table.Parent.Model.AddToErrorLog(this, e);
                                    _CalculationException = e;
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            ccontext.PopCurrentDependencyObject();
                        }
                    }

                    // Also reached when rows failed, since those errors are caught above and
                    // stored, not thrown.
                    _Changed = true;
                }
                catch (Exception e)
                {
                    _CalculationException = e;
                }
                finally
                {
                    // The state becomes Calculated after any run, successful or not.
                    _Script.CalculationState = Script.CalculationStateEnum.Calculated;
                    this.Table.Parent.Model.EndTiming(FullParentName + "[" + CalculationGroup + "]");
                }

                // The table is reindexed only after an error-free run; a reindex failure is stored
                // and logged the same way.
                if (_CalculationException == null)
                {
                    try
                    {
                        _Table.ReIndex();
                    }
                    catch (Exception e)
                    {
                        _CalculationException = e;
                    }

                    if (_CalculationException != null)
                        _Table?.Parent.Model.AddToErrorLog(this, _CalculationException);
                }
            }
            finally
            {
                // Monitor.IsEntered guards against exiting a lock this thread does not hold.
                if (_ && Monitor.IsEntered(_Script))
                    Monitor.Exit(_Script);
            }
        }

        /// <summary>
        /// Per-row body for Parallel.For. It skips work once the loop is stopped or cancellation
        /// was requested, and it assigns the shared context to Model.TheCalculationContext. On
        /// failure it stops the loop and stores a wrapped exception with the 1-based row number.
        /// The context is returned unchanged as the next local state.
        /// </summary>
        private CalculationContext Calculate(long i, ParallelLoopState a, CalculationContext ccontext)
        {
            if (a.IsStopped || _Table.Parent.Model.CalculationCancelRequested) return ccontext;

            // Build script, run it ------------------
            Model.TheCalculationContext = ccontext;
            try
            {
                Row rowItem = new Row(_Table, (int)i);
                // A fresh Row is created for each iteration and set on the context from
                // GetThreadContext before the script runs.
                Script.Context scriptContext = this.Script.ExeContext.GetThreadContext();
                scriptContext.Row = rowItem;
                scriptContext.Calculate();
            }
            catch (Exception e)
            {
                a.Stop();
                e = new ColumnCalculationException(
                    String.Format("Exception on row {0}: {1} Column \"{2}\"", i + 1, e.Message, _CalculationGroup), e, (int)i + 1);
                _CalculationException = e;
            }
            return ccontext;
        }
    }
}
