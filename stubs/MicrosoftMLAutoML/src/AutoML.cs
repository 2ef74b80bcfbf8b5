// Stand-in for Microsoft.ML.AutoML (not served): each experiment trains one Microsoft.ML trainer
// (SDCA for regression, binary and multiclass classification) on all non-label columns as features,
// reports that one run and returns it as the best run. Ranking and recommendation are not offered.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.ML.Data;
using Microsoft.ML.Trainers;

namespace Microsoft.ML.AutoML
{
    public static class AutoMLExtensions
    {
        public static AutoCatalog Auto(this MLContext context) => new AutoCatalog(context);
    }

    public class ColumnInformation
    {
        public string LabelColumnName { get; set; } = "Label";
    }

    public class ExperimentSettings
    {
        public uint MaxExperimentTimeInSeconds { get; set; } = 86400;
        public CancellationToken CancellationToken { get; set; }
        public string CacheDirectoryName { get; set; }
    }

    public class RegressionExperimentSettings : ExperimentSettings { }
    public class BinaryExperimentSettings : ExperimentSettings { }
    public class MulticlassExperimentSettings : ExperimentSettings { }
    public class RankingExperimentSettings : ExperimentSettings { }
    public class RecommendationExperimentSettings : ExperimentSettings { }

    public class RunDetail<TMetrics>
    {
        public string TrainerName { get; internal set; }
        public double RuntimeInSeconds { get; internal set; }
        public TMetrics ValidationMetrics { get; internal set; }
        public ITransformer Model { get; internal set; }
        public Exception Exception { get; internal set; }
    }

    public class ExperimentResult<TMetrics>
    {
        public IEnumerable<RunDetail<TMetrics>> RunDetails { get; internal set; }
        public RunDetail<TMetrics> BestRun { get; internal set; }
    }

    public class AutoCatalog
    {
        private readonly MLContext _context;

        internal AutoCatalog(MLContext context) { _context = context; }

        public Experiment<RegressionMetrics> CreateRegressionExperiment(RegressionExperimentSettings settings) =>
            new Experiment<RegressionMetrics>(_context, settings, "Sdca",
                // The bias is learnt with the weights (bias learning rate 0) under a small L2: the default
                // bias step and automatic L2 let SDCA diverge or stop off the line on small tables. The passes are bounded:
                // under that L2 the automatic count (1.5 million / rows) runs for minutes where no line fits every row.
                label => _context.Regression.Trainers.Sdca(new SdcaRegressionTrainer.Options
                {
                    LabelColumnName = label, FeatureColumnName = "Features", BiasLearningRate = 0, L2Regularization = 1e-6f,
                    MaximumNumberOfIterations = 100,
                }),
                (data, label) => _context.Regression.Evaluate(data, label));

        public Experiment<BinaryClassificationMetrics> CreateBinaryClassificationExperiment(BinaryExperimentSettings settings) =>
            new Experiment<BinaryClassificationMetrics>(_context, settings, "SdcaLogisticRegression",
                label => _context.BinaryClassification.Trainers.SdcaLogisticRegression(label, "Features"),
                (data, label) => _context.BinaryClassification.EvaluateNonCalibrated(data, label), typeof(bool));

        public Experiment<MulticlassClassificationMetrics> CreateMulticlassClassificationExperiment(MulticlassExperimentSettings settings) =>
            new Experiment<MulticlassClassificationMetrics>(_context, settings, "SdcaMaximumEntropy",
                label => _context.MulticlassClassification.Trainers.SdcaMaximumEntropy(label, "Features")
                    .Append(_context.Transforms.Conversion.MapKeyToValue("PredictedLabel")),
                (data, label) => _context.MulticlassClassification.Evaluate(data, label), typeof(string));

        public Experiment<RankingMetrics> CreateRankingExperiment(RankingExperimentSettings settings) =>
            throw new NotSupportedException("Ranking experiments are not offered by the AutoML stand-in");

        public Experiment<RegressionMetrics> CreateRecommendationExperiment(RecommendationExperimentSettings settings) =>
            throw new NotSupportedException("Recommendation experiments are not offered by the AutoML stand-in");
    }

    public class Experiment<TMetrics>
    {
        private readonly MLContext _context;
        private readonly ExperimentSettings _settings;
        private readonly string _trainerName;
        private readonly Func<string, IEstimator<ITransformer>> _trainer;
        private readonly Func<IDataView, string, TMetrics> _evaluate;
        private readonly Type _labelType;

        internal Experiment(MLContext context, ExperimentSettings settings, string trainerName,
            Func<string, IEstimator<ITransformer>> trainer, Func<IDataView, string, TMetrics> evaluate, Type labelType = null)
        {
            _context = context;
            _settings = settings;
            _trainerName = trainerName;
            _trainer = trainer;
            _evaluate = evaluate;
            _labelType = labelType ?? typeof(float);
        }

        /// <summary>
        /// Converts the label to the task's type and every other column to Single, joins them as
        /// "Features", trains the trainer and evaluates it on the training data.
        /// </summary>
        public ExperimentResult<TMetrics> Execute(IDataView trainData, ColumnInformation columnInformation,
            IEstimator<ITransformer> preFeaturizer = null, IProgress<RunDetail<TMetrics>> progressHandler = null)
        {
            _settings.CancellationToken.ThrowIfCancellationRequested();
            var label = columnInformation.LabelColumnName;
            var features = trainData.Schema.Where(c => c.Name != label && !c.IsHidden).Select(c => c.Name).ToArray();
            var watch = Stopwatch.StartNew();
            // The label is brought to the task's type on the data, not in the model, so that the
            // model scores rows that have no label.
            if (_labelType == typeof(float))
                trainData = _context.Transforms.Conversion.ConvertType(label, label, DataKind.Single).Fit(trainData).Transform(trainData);
            else if (_labelType == typeof(bool))
                trainData = _context.Transforms.Conversion.ConvertType(label, label, DataKind.Boolean).Fit(trainData).Transform(trainData);
            else
                trainData = _context.Transforms.Conversion.MapValueToKey(label).Fit(trainData).Transform(trainData);
            trainData = _context.Data.Cache(trainData);
            IEstimator<ITransformer> pipeline = _context.Transforms.Conversion.ConvertType(
                features.Select(f => new InputOutputColumnPair(f, f)).ToArray(), DataKind.Single);
            if (preFeaturizer != null)
                pipeline = preFeaturizer.Append(pipeline);
            pipeline = pipeline.Append(_context.Transforms.Concatenate("Features", features))
                .Append(_context.Transforms.NormalizeMinMax("Features")).Append(_trainer(label));
            // The fit runs beside the caller, which waits no longer than the experiment's time limit
            // and then ends the experiment without a run; the unfinished fit is left to end by itself.
            var fit = System.Threading.Tasks.Task.Run(() => pipeline.Fit(trainData));
            if (!fit.Wait((int)Math.Min(int.MaxValue, _settings.MaxExperimentTimeInSeconds * 1000L), _settings.CancellationToken))
                throw new TimeoutException("Training time finished without completing a trial run");
            var model = fit.Result;
            var run = new RunDetail<TMetrics>
            {
                TrainerName = _trainerName,
                Model = model,
                ValidationMetrics = _evaluate(model.Transform(trainData), label),
                RuntimeInSeconds = watch.Elapsed.TotalSeconds,
            };
            progressHandler?.Report(run);
            return new ExperimentResult<TMetrics> { BestRun = run, RunDetails = new[] { run } };
        }
    }
}
