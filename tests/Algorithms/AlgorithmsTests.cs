/*
 * Checks the optimisers on problems with known answers: two tour solvers on six cities whose best
 * closed tour is 10, a genetic and an annealing optimiser on a function whose minimum is at X = 3,
 * and a bin packer whose items fill exactly two bins. Tours are measured by a local Length helper
 * and compared with a greedy tour taken through a small subclass.
 */
using System;
using System.Linq;
using BrireLix.Algorithms;
using Xunit;

namespace BrireLix.Tests.Algorithms
{
    public class AlgorithmsTests
    {
        // Six points on a line folded into a ring: the best closed tour has length 2 * 5 = 10.
        static double[,] Matrix()
        {
            double[] x = { 0, 3, 1, 5, 2, 4 };
            var d = new double[x.Length, x.Length];
            for (int i = 0; i < x.Length; i++)
                for (int j = 0; j < x.Length; j++)
                    d[i, j] = Math.Abs(x[i] - x[j]);
            return d;
        }

        /// <summary>
        /// Adds the closing edge too: for six cities, i = 5 adds d[tour[5], tour[0]] through the
        /// modulo.
        /// </summary>
        static double Length(double[,] d, int[] tour) =>
            Enumerable.Range(0, tour.Length).Sum(i => d[tour[i], tour[(i + 1) % tour.Length]]);

        class GreedyProbe : TSPAlgorithm
        {
            public override int[] Solve() => GreedyRoute(0).Vertices;
        }

        [Theory]
        [InlineData(typeof(AntColonyTSPAlgorithm))]
        [InlineData(typeof(AnnealingTSPAlgorithm))]
        public void TspSolverGivesClosedTourNoLongerThanGreedy(Type solverType)
        {
            var d = Matrix();
            var solver = (TSPAlgorithm)Activator.CreateInstance(solverType);
            solver.Distances = d;
            if (solver is AntColonyTSPAlgorithm ants) ants.MaxTime = 200;
            int[] tour = solver.Solve();

            // Sorting the tour and comparing it with 0..5 proves that each city is visited exactly
            // once.
            Assert.Equal(Enumerable.Range(0, 6), tour.OrderBy(v => v));
            var greedy = new GreedyProbe { Distances = d }.Solve();
            Assert.True(Length(d, tour) <= Length(d, greedy) + 1e-9);
            Assert.Equal(10, Length(d, tour), 6);
        }

        class Value : OptItem
        {
            public double X;
            /// <summary>
            /// Zero at X = 3; a Weight below 1.0 means X lies within 1 of 3.
            /// </summary>
            public override double Weight => (X - 3) * (X - 3);
        }

        [Fact]
        public void GeneticAndAnnealingOptimisersApproachTheMinimum()
        {
            // A fixed seed makes the starting values and the mutations, each a shift in [-0.5,
            // 0.5), repeat on every run.
            var rnd = new Random(1);
            var start = Enumerable.Range(0, 20).Select(i => (OptItem)new Value { X = rnd.NextDouble() * 20 - 10 }).ToArray();

            var ga = new GeneticAlgorithm
            {
                // The fitter parent passes on: a tournament, since parents are drawn at random.
                Combine = (a, b) => new Value { X = ((Value)(a.Weight <= b.Weight ? a : b)).X },
                Mutate = a => new Value { X = ((Value)a).X + rnd.NextDouble() - 0.5 }
            };
            Assert.True(ga.Process(start, 100, 0.3).Weight < 1.0);

            // Annealing must end no worse than the best start it was given.
            double startBest = start.Min(s => s.Weight);
            var sa = new AnnealingAlgorithm { Mutate = a => new Value { X = ((Value)a).X + rnd.NextDouble() - 0.5 } };
            var best = sa.Process(start, 10, 0.01, 0.99);
            Assert.True(best.Weight <= startBest);
            Assert.True(best.Weight < 0.5);
        }

        [Fact]
        public void BinPackingFillsFullestBinThatFits()
        {
            var packer = new BinPackingAlgorithm { Items = new[] { 4, 8, 1, 4, 2, 1 } };
            packer.Solve(10);

            // The items sum to 20, so two bins of at most 10 each must both hold exactly 10.
            Assert.Equal(2, packer.Bins.Count);
            Assert.All(packer.Bins, b => Assert.True(b.Value <= 10));
            Assert.Equal(20, packer.Bins.Sum(b => b.Value));
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, packer.Bins.SelectMany(b => b.ItemIndices).OrderBy(i => i));
        }
    }
}
