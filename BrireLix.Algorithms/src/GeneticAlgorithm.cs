/*
 * Evolves a population through random pairing, two-way crossover with Combine and occasional
 * Mutate, and returns the lowest-weight item of the last generation. Combine and Mutate must be
 * assigned first. Each generation fully replaces the previous one, and sorting by
 * OptItem.CompareTo puts the lightest item first.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Algorithms {
    public class GeneticAlgorithm {
        public CombineDelegate Combine;
        public MutateDelegate Mutate;
        public GeneticAlgorithm() { }

        public delegate OptItem CombineDelegate(OptItem p1, OptItem p2);

        public delegate OptItem MutateDelegate(OptItem item);

        public OptItem Process(IEnumerable<OptItem> items, int maxIterations, double mutateProbability) {
            Random random = new Random();

            List<OptItem> pop = new List<OptItem>(items);
            pop.Sort(); //sort from most to least fit

            for (int i = 0; i < maxIterations; ++i) {
                List<OptItem> children = new List<OptItem>();

                int len = pop.Count;
                // Parents are drawn uniformly with replacement, so the sort order does not bias
                // selection. An odd count grows by one: 5 items give pairs at j=0,2,4 and 6
                // children.
                for (int j = 0; j < len; j += 2) {

                    int idx = random.Next(len);
                    OptItem p1 = pop[idx];

                    idx = random.Next(len);
                    OptItem p2 = pop[idx];

                    OptItem c1 = Combine(p1, p2);
                    OptItem c2 = Combine(p2, p1);

                    if (random.NextDouble() < mutateProbability) {
                        c1 = Mutate(c1);
                    }
                    if (random.NextDouble() < mutateProbability) {
                        c2 = Mutate(c2);
                    }

                    children.Add(c1);
                    children.Add(c2);
                }

                pop = children;
                pop.Sort();
            }            

            // With maxIterations 0 this is the best input item; an empty input throws here.
            return pop[0];
        }
    }
}
