/*
 * Wraps ML.NET AutoML so that a table's filtered rows can train a regression, classification,
 * ranking or recommendation model, apply it back to rows, and be saved with all settings in one
 * binary stream. NewModel builds a TableDataView over the input columns plus the output column,
 * runs the experiment chosen by ModelType with this object as progress handler, and stores the
 * best transformer together with the view's schema. Apply and ApplyCompare then push rows one at a
 * time through Model, either writing the score into a column or collecting actual-versus-estimate
 * pairs into a Comparison. Write and Read must keep the same field order, with the trained model
 * carried as a length-prefixed byte block. Progress and cancellation pass through the Progress
 * event, whose handlers can set the cancel flag.
 */
using Microsoft.ML;
using Microsoft.ML.AutoML;
using Microsoft.ML.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// Implements one IProgress overload per metrics type so the same instance can be passed as
    /// progressHandler to every AutoML experiment. Recommendation experiments report regression
    /// metrics in ML.NET, so they reach the regression Report.
    /// </summary>
    public class ALModel : IProgress<RunDetail<RegressionMetrics>>,
        IProgress<RunDetail<BinaryClassificationMetrics>>,
        IProgress<RunDetail<MulticlassClassificationMetrics>>,
        IProgress<RunDetail<RankingMetrics>>,
        INamed, IDocumentable, IBinarySerialize
    {
        /// <summary>
        /// One context serves training, model saving and model loading, so a transformer loaded by
        /// Read is created by the same context that later saves it.
        /// </summary>
        MLContext mlc = new MLContext();

        /// <summary>
        /// Source of rows when NewModel is called without an explicit RowSet.
        /// </summary>
        private Table table;
        private bool readOnly;
        private NameChangedDelegate onNameChanged;
        private string name = string.Empty;
        /// <summary>
        /// Its code selects the training rows through table.WhereScript in NewModel.
        /// </summary>
        private Script filter = new Script();

        private ModelTypeEnum modelType;
        /// <summary>
        /// Passed to each experiment as its time budget, and also used as the denominator of
        /// ProgressPercentage while training.
        /// </summary>
        private uint maxTimeSeconds = 600;
        private int testPercentage = 80;
        private string outputColumn;
        private List<string> inputColumns = new List<string>();
        /// <summary>
        /// Stored results of earlier ApplyCompare runs, which are written and read with the model.
        /// </summary>
        private List<Comparison> comparisons = new List<Comparison>();

        public ALModel(Table parent)
        {
            Name = "Unnamed";
            this.table = parent;
        }

        public Table Parent
        {
            get { return table; }
        }

        internal void SetParent(Table table)
        {
            this.table = table;
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        public string Name
        {
            get => name;
            set
            {
                // Handlers run before the field changes, so inside a handler Name still returns
                // the old value and the new one comes only as the argument.
                onNameChanged?.Invoke(this, value);
                name = value;
            }
        }

        public event NameChangedDelegate NameChanged
        {
            add { onNameChanged = (NameChangedDelegate)Delegate.Combine(onNameChanged, value); }
            remove { onNameChanged = (NameChangedDelegate)Delegate.Remove(onNameChanged, value); }
        }

        public Script FilterScript
        {
            get { return filter; }
        }

        public string FilterScriptCode
        {
            get { return filter.Code; }
            set { filter.Code = value; }
        }

        public ModelTypeEnum ModelType
        {
            get { return modelType; }
            set { modelType = value; }
        }

        public uint MaxTimeSeconds
        {
            get { return maxTimeSeconds; }
            set { maxTimeSeconds = value; }
        }

        public int TestPercentage
        {
            get { return testPercentage; }
            set { testPercentage = value; }
        }

        public string OutputColumn
        {
            get { return outputColumn; }
            set { outputColumn = value; }
        }

        public IList<string> InputColumns
        {
            get { return inputColumns; }
        }

        public IList<Comparison> Comparisons
        {
            get { return comparisons; }
        }

        DataViewSchema modelSchema;
        public DataViewSchema ModelSchema
        {
            get { return modelSchema; }
            set { modelSchema = value; }
        }

        ITransformer transformer;
        public ITransformer Model
        {
            get { return transformer; }
            set { transformer = value; }
        }

        CancellationTokenSource cancellationToken;
        /// <summary>
        /// Stays null until NewModel starts an experiment; each experiment replaces it with a new
        /// source.
        /// </summary>
        public CancellationTokenSource CancellationToken
        {
            get { return cancellationToken; }
        }

        public void Load(string fileName)
        {
            using (var fs = File.OpenRead(fileName))
            {
                var br = new BinaryReader(fs);
                Read(br);
            }
        }

        public void Save(string fileName)
        {
            using (var fs = File.OpenWrite(fileName))
            {
                var bw = new BinaryWriter(fs);
                Write(bw);
                fs.Close();
            }
        }

        public void Write(BinaryWriter bw)
        {
            // Format version; Read consumes it but does not branch on it, so any change to the
            // field order below must be mirrored in Read.
            bw.Write(1);
            bw.Write(Name);
            bw.Write(FilterScriptCode);
            bw.Write((int)ModelType);
            bw.Write(MaxTimeSeconds);
            bw.Write(OutputColumn);
            // The column names are stored as one comma-joined string and Read splits them on
            // commas, so names must not contain commas to come back unchanged.
            bw.Write(inputColumns.Aggregate((a, b) => a + ',' + b));
            bw.Write(docs);
            bw.Write(ReadOnly);
            bw.Write(comparisons.Count);
            foreach (var xx in comparisons)
            {
                xx.Write(bw);
            }
            // The overload of Model.Save used here writes to a path, so the model goes through a
            // temporary file and its bytes are copied into the stream after a length prefix.
            var fn = Path.GetTempFileName();
            mlc.Model.Save(this.Model, ModelSchema, fn);
            try
            {
                var x = File.ReadAllBytes(fn);
                bw.Write(x.Length);
                bw.Write(x);
            }
            finally
            {
                try
                {
                    // A failed delete is ignored so that the already written stream is not lost
                    // because of a leftover temporary file.
                    File.Delete(fn);
                }
                catch
                {

                }
            }
        }

        public void Read(BinaryReader br)
        {
            // Fields are read in exactly the order Write produced them.
            var version = br.ReadInt32();
            Name = br.ReadString();
            FilterScriptCode = br.ReadString();
            ModelType = (ModelTypeEnum)br.ReadInt32();
            MaxTimeSeconds = br.ReadUInt32();
            OutputColumn = br.ReadString();
            // Input columns already present are replaced by the loaded ones.
            inputColumns.Clear();
            inputColumns.AddRange(br.ReadString().Split(','));
            docs = br.ReadString();
            ReadOnly = br.ReadBoolean();
            // Existing comparisons are discarded and replaced by the stored ones.
            var comparisons = br.ReadInt32();
            this.comparisons.Clear();
            for (int i = 0; i < comparisons; i++)
            {
                var xx = new Comparison();
                xx.Read(br);
                this.comparisons.Add(xx);
            }
            var fn = Path.GetTempFileName();
            try
            {
                // The model block is the length written by Write followed by that many bytes,
                // copied into a temporary file because Model.Load reads from a path.
                var size = br.ReadInt32();
                var b = br.ReadBytes(size);
                var fs = File.OpenWrite(fn);
                try
                {
                    fs.Write(b, 0, b.Length);
                    fs.Close();
                }
                finally
                {
                    fs?.Dispose();
                }
                try
                {
                    // If loading throws, the exception is swallowed, so Model and ModelSchema keep
                    // whatever values they had before Read.
                    this.Model = mlc.Model.Load(fn, out DataViewSchema dvs);
                    ModelSchema = dvs;
                }
                catch
                {

                }
            }
            finally
            {
                try
                {
                    File.Delete(fn);
                }
                catch
                {

                }
            }
        }

        public void CancelOperation()
        {
            // Does nothing before the first training run, because no token source exists yet.
            cancellationToken?.Cancel();
        }

        public bool CancellationPending
        {
            get { return cancellationToken?.IsCancellationRequested ?? false; }
        }

        public void NewModel(RowSet rows = null)
        {
            // Without explicit rows, training uses the rows that the filter script selects from
            // the parent table.
            rows = rows ?? table.WhereScript(filter.Code);
            // The view exposes the inputs followed by OutputColumn, which the experiment then
            // treats as the label.
            var tdv = new TableDataView(rows, inputColumns.Concat(new string[] { OutputColumn }).ToArray());

            // Zeroing this makes ProgressPercentage follow training time, since each Report call
            // adds its run's seconds.
            secondsCounter = 0;
            switch (ModelType)
            {
                case ModelTypeEnum.Regression:
                    var regExperimentSettings = new RegressionExperimentSettings();
                    regExperimentSettings.MaxExperimentTimeInSeconds = MaxTimeSeconds;
                    // Each branch creates a new token source before executing, so CancelOperation
                    // and a cancel request from a progress handler stop the current experiment.
                    cancellationToken = new CancellationTokenSource();
                    regExperimentSettings.CancellationToken = cancellationToken.Token;
                    regExperimentSettings.CacheDirectoryName = null;
                    var regExperimentResult = mlc
                        .Auto()
                        .CreateRegressionExperiment(regExperimentSettings)
                        .Execute(tdv, new ColumnInformation() { LabelColumnName = OutputColumn }, progressHandler: this);
                    this.Model = regExperimentResult.BestRun.Model;
                    // A best run with a mean absolute error of exactly zero is replaced. The
                    // replacement is the run with the lowest nonzero error among the runs listed
                    // before the first zero-error run. If there is no such run, the best run is kept.
                    if (regExperimentResult.BestRun.ValidationMetrics.MeanAbsoluteError == 0.0)
                    {
                        // Example: runs listed with errors 0.5, 0.3, 0, 0.2 give TakeWhile the
                        // first two, and 0.3 is chosen; if the first listed run already has zero
                        // error, the sequence is empty and the best run stays.
                        Model = regExperimentResult.RunDetails.TakeWhile(x => x.ValidationMetrics.MeanAbsoluteError != 0).OrderBy(x => x.ValidationMetrics.MeanAbsoluteError).FirstOrDefault()?.Model ?? Model;
                    }
                    break;
                case ModelTypeEnum.BinaryClassification:
                    var binExperimentSettings = new BinaryExperimentSettings();
                    binExperimentSettings.MaxExperimentTimeInSeconds = MaxTimeSeconds;
                    cancellationToken = new CancellationTokenSource();
                    binExperimentSettings.CancellationToken = cancellationToken.Token;
                    binExperimentSettings.CacheDirectoryName = null;
                    var binExperimentResult = mlc
                        .Auto()
                        .CreateBinaryClassificationExperiment(binExperimentSettings)
                        .Execute(tdv, new ColumnInformation() { LabelColumnName = OutputColumn }, progressHandler: this);
                    this.Model = binExperimentResult.BestRun.Model;
                    break;
                case ModelTypeEnum.MulticlassClassification:
                    var mcExperimentSettings = new MulticlassExperimentSettings();
                    mcExperimentSettings.MaxExperimentTimeInSeconds = MaxTimeSeconds;
                    cancellationToken = new CancellationTokenSource();
                    mcExperimentSettings.CancellationToken = cancellationToken.Token;
                    mcExperimentSettings.CacheDirectoryName = null;
                    var mcExperimentResult = mlc
                        .Auto()
                        .CreateMulticlassClassificationExperiment(mcExperimentSettings)
                        .Execute(tdv, new ColumnInformation() { LabelColumnName = OutputColumn }, progressHandler: this);
                    this.Model = mcExperimentResult.BestRun.Model;
                    break;
                case ModelTypeEnum.Ranking:
                    var rankExperimentSettings = new RankingExperimentSettings();
                    rankExperimentSettings.MaxExperimentTimeInSeconds = MaxTimeSeconds;
                    cancellationToken = new CancellationTokenSource();
                    rankExperimentSettings.CancellationToken = cancellationToken.Token;
                    rankExperimentSettings.CacheDirectoryName = null;
                    var rankExperimentResult = mlc
                        .Auto()
                        .CreateRankingExperiment(rankExperimentSettings)
                        .Execute(tdv, new ColumnInformation() { LabelColumnName = OutputColumn }, progressHandler: this);
                    this.Model = rankExperimentResult.BestRun.Model;
                    break;
                case ModelTypeEnum.Recommendation:
                    var recExperimentSettings = new RecommendationExperimentSettings();
                    recExperimentSettings.MaxExperimentTimeInSeconds = MaxTimeSeconds;
                    cancellationToken = new CancellationTokenSource();
                    recExperimentSettings.CancellationToken = cancellationToken.Token;
                    recExperimentSettings.CacheDirectoryName = null;
                    var recExperimentResult = mlc
                        .Auto()
                        .CreateRecommendationExperiment(recExperimentSettings)
                        .Execute(tdv, new ColumnInformation() { LabelColumnName = OutputColumn }, progressHandler: this);
                    this.Model = recExperimentResult.BestRun.Model;
                    break;
            }
            // Stored so that Write can save the model with it and Apply can map input column names
            // to schema columns.
            ModelSchema = tdv.Schema;
        }

        /// <summary>
        /// Scores every row of rowSet with Model and writes the result into resultColumn. Model and
        /// ModelSchema must be set first, either by NewModel or by Read.
        /// </summary>
        public void Apply(RowSet rowSet, string resultColumn)
        {
            var cols = inputColumns.ToArray();
            var cancel = false;
            // Zeroing the seconds counter switches ProgressPercentage to the row-based value in
            // currentItem.
            secondsCounter = 0;
            currentItem  = 0;
            var idx = 0;
            var cnt = rowSet.Count();
            foreach(var row in rowSet)
            {
                // Percentage of rows finished before this one; with 4 rows it takes the values 0,
                // 25, 50 and 75.
                currentItem = idx * 100.0 / cnt;
                idx++;
                // Each row is wrapped in its own one-row view and transformed separately, so the
                // loop costs one Transform call per row.
                var tdv = new TableDataView(new RowSet(rowSet.Table, row.Index), cols);
                var transformedData = this.Model.Transform(tdv);
                var resultSchema = transformedData.Schema;
                var c1 = transformedData.GetRowCursor(resultSchema);
                // The cursor over the source view is opened on the input columns as they appear in
                // ModelSchema and is used to write the result back into the table row.
                var c2 = tdv.GetRowCursor(cols.Select(getColumn).ToArray()) as TableDataView.TableDataViewCursor;
                // Only a single-precision value in the last output column is taken as the
                // estimate; rows whose last column has any other type get nothing written, but
                // still count for progress.
                if (resultSchema.Last().Type == NumberDataViewType.Single)
                {
                    var getter = c1.GetGetter<Single>(resultSchema.Last());
                    if (c1.MoveNext())
                    {
                        Single estimation = 0;
                        getter.Invoke(ref estimation);
                        c2.MoveNext();
                        c2.Assign(resultColumn, estimation);
                    }
                }
                c1.Dispose();
                c2?.Dispose();
                // Handlers may set cancel after any row; the loop then stops by throwing, leaving
                // earlier rows already written.
                progress?.Invoke($"{idx}. pass...", ref cancel);
                if (cancel)
                {
                    throw new OperationCanceledException("User canceled model application...");
                }
            }
            progress?.Invoke("Model applied...", ref cancel);
        }

        /// <summary>
        /// Runs the same per-row scoring as Apply but writes nothing to the table, collecting each
        /// estimate with the row's actual OutputColumn value and row index instead.
        /// </summary>
        public Comparison ApplyCompare(RowSet rowSet)
        {
            Comparison result = new Comparison();
            var cols = inputColumns.ToArray();
            var cancel = false;
            secondsCounter = 0;
            currentItem = 0;
            var idx = 0;
            var cnt = rowSet.Count();
            foreach (var row in rowSet)
            {
                currentItem = idx * 100.0 / cnt;
                idx++;
                var tdv = new TableDataView(new RowSet(rowSet.Table, row.Index), cols);
                var transformedData = this.Model.Transform(tdv);
                var resultSchema = transformedData.Schema;
                var c1 = transformedData.GetRowCursor(resultSchema);
                var c2 = tdv.GetRowCursor(cols.Select(getOutput).ToArray()) as TableDataView.TableDataViewCursor;
                if (resultSchema.Last().Type == NumberDataViewType.Single)
                {
                    var getter = c1.GetGetter<Single>(resultSchema.Last());
                    if (c1.MoveNext())
                    {
                        var item = new Comparison.Item();
                        Single estimation = 0;
                        getter.Invoke(ref estimation);
                        item.Estimate = estimation;
                        c2.MoveNext();
                        item.Actual = Convert.ToDouble(c2.Access(OutputColumn));
                        item.Index = row.Index;
                        result.Items.Add(item);
                    }
                }
                c1.Dispose();
                c2?.Dispose();
                progress?.Invoke($"{idx}. pass...", ref cancel);
                if (cancel)
                {
                    // Cancelling discards the partly filled result, since the method exits by
                    // exception before returning it.
                    throw new OperationCanceledException("User canceled model application...");
                }
            }
            progress?.Invoke("Model applied...", ref cancel);
            // The result is not added to Comparisons here; storing it is up to the caller.
            return result;
        }

        /// <summary>
        /// A handler can set cancel to true: during training this cancels the experiment's token,
        /// and during Apply or ApplyCompare it throws OperationCanceledException.
        /// </summary>
        public delegate void ProgressDelegate(string message, ref bool cancel);

        ProgressDelegate progress;

        public event ProgressDelegate Progress
        {
            add { progress = (ProgressDelegate)Delegate.Combine(progress, value); }
            remove { progress = (ProgressDelegate)Delegate.Remove(progress, value); }
        }

        double secondsCounter = 0;
        /// <summary>
        /// Starts at 100, so before any training or application ProgressPercentage reports 100.
        /// </summary>
        double currentItem = 100;
        /// <summary>
        /// While training, the summed run times divided by MaxTimeSeconds, capped at 100, for
        /// example 150 seconds of runs with a 600-second budget gives 25; otherwise the row-based
        /// percentage from Apply or ApplyCompare.
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                if (secondsCounter != 0)
                {
                    return System.Math.Min((int)(secondsCounter / MaxTimeSeconds * 100), 100);
                }
                else
                {
                    return (int)currentItem;
                }
            }
        }

        public void Report(RunDetail<RegressionMetrics> value)
        {
            var cancel = false;
            // Run times are summed over all runs, so the time-based percentage rises with each
            // finished trainer.
            secondsCounter += value.RuntimeInSeconds;
            // Reports root mean squared error, or 0 when the run has no validation metrics.
            var message = $"{value.TrainerName} finished in {value.RuntimeInSeconds} seconds: {value.ValidationMetrics?.RootMeanSquaredError ?? 0d}";
            progress?.Invoke(message, ref cancel);
            if (cancel)
                CancellationToken?.Cancel();
        }

        public void Report(RunDetail<BinaryClassificationMetrics> value)
        {
            var cancel = false;
            secondsCounter += value.RuntimeInSeconds;
            var message = $"{value.TrainerName} finished in {value.RuntimeInSeconds} seconds: {value.ValidationMetrics?.Accuracy ?? 0d} accuracy";
            progress?.Invoke(message, ref cancel);
            if (cancel)
                CancellationToken?.Cancel();
        }

        public void Report(RunDetail<MulticlassClassificationMetrics> value)
        {
            var cancel = false;
            secondsCounter += value.RuntimeInSeconds;
            var message = $"{value.TrainerName} finished in {value.RuntimeInSeconds} seconds: {value.ValidationMetrics?.MacroAccuracy ?? 0d} accuracy";
            progress?.Invoke(message, ref cancel);
            if (cancel)
                CancellationToken?.Cancel();
        }

        public void Report(RunDetail<RankingMetrics> value)
        {
            var cancel = false;
            secondsCounter += value.RuntimeInSeconds;
            // The discounted cumulative gains are joined with semicolons; without validation
            // metrics the message ends with an empty string.
            var message = $"{value.TrainerName} finished in {value.RuntimeInSeconds} seconds: {value.ValidationMetrics?.DiscountedCumulativeGains.Select(z=>z.ToString()).Aggregate((a, b) => a + ';' + b) ?? string.Empty}";
            progress?.Invoke(message, ref cancel);
            if (cancel)
                CancellationToken?.Cancel();
        }

        string docs = string.Empty;
        public string DocumentationRtf
        {
            // Saved and loaded with the model as a plain string.
            get => docs; set => docs = value;
        }

        public bool DocumentationReadOnly => false;

        /// <summary>
        /// Looks up a column by name in ModelSchema, so the name must exist in the schema saved by
        /// NewModel or loaded by Read.
        /// </summary>
        private DataViewSchema.Column getColumn(string arg)
        {
            return ModelSchema[arg];
        }

        private DataViewSchema.Column getOutput(string arg)
        {
            return ModelSchema[arg];
        }

        /// <summary>
        /// Saved as its integer value, so reordering or inserting members changes what existing
        /// saved files load as.
        /// </summary>
        public enum ModelTypeEnum
        {
            BinaryClassification, MulticlassClassification, Regression, Recommendation, Ranking
        }

        /// <summary>
        /// Holds actual-versus-estimate pairs from ApplyCompare, with summary statistics over them.
        /// </summary>
        public class Comparison
        {
            List<Item> items = new List<Item>();
            public Comparison()
            { 
            }

            public IList<Item> Items => items;

            public int Count => items.Count;

            /// <summary>
            /// Max and Average throw on an empty sequence, so these statistics need at least one
            /// item.
            /// </summary>
            public double MaxDifference => items.Select(z => z.Difference).Max();
            public double AvgDifference => items.Select(z => z.Difference).Average();

            public double MaxRelDifference => items.Select(z => z.RelativeDifference).Max();
            public double AvgRelDifference => items.Select(z => z.RelativeDifference).Average();

            /// <summary>
            /// Reads a count followed by that many actual, estimate and index triples, replacing
            /// any items already held.
            /// </summary>
            public void Read(BinaryReader br)
            {
                var icnt = br.ReadInt32();
                items.Clear();
                for(int i = 0; i < icnt; i++)
                {
                    var item = new Item();
                    item.Actual = br.ReadDouble();
                    item.Estimate = br.ReadDouble();
                    item.Index = br.ReadInt32();
                    items.Add(item);
                }
            }

            /// <summary>
            /// Writes the layout that Read expects: the count, then for each item its actual value,
            /// estimate and index.
            /// </summary>
            public void Write(BinaryWriter bw)
            {
                bw.Write(items.Count);
                foreach(var item in items)
                {
                    bw.Write(item.Actual);
                    bw.Write(item.Estimate);
                    bw.Write(item.Index);
                }
            }

            public class Item
            {
                private int index;
                private double actual;
                private double estimate;

                public Item()
                {

                }

                public int Index { get => index; set => index=value; }

                public double Actual { get => actual; set => actual=value; }

                public double Estimate { get => estimate; set => estimate=value; }

                public double Difference => System.Math.Abs(Actual - Estimate);

                /// <summary>
                /// When the actual value is zero the absolute difference is returned instead; for
                /// example, actual 4 and estimate 3 give a difference of 1 and a relative
                /// difference of 0.25.
                /// </summary>
                public double RelativeDifference => Actual == 0.0 ? Difference : Difference / Actual;
            }
        }

    }
}
