/*
 * Runs simulated annealing over an array of candidates: each slot is replaced in place by its
 * mutated copy when that copy is lighter, or when heavier with probability exp(-dw/T), and the
 * lightest item seen is returned. Mutate must be assigned before Process is called.
 * AnnealingTSPAlgorithm builds one GreedyRoute per starting vertex, adapts Mutate(Route) through
 * OnMutate, and returns the winning Route's Vertices.
 */
using System;

namespace BrireLix.Algorithms {

    /// <summary>
    ///     Minimizes the weight of optimization items using the simulated annealing technique.
    /// </summary>
    public class AnnealingAlgorithm
    {
        public MutateDelegate Mutate;
        
        public AnnealingAlgorithm() { }

        public delegate OptItem MutateDelegate(OptItem item);

        /// <param name="startTemperature">e.g. 9000</param>
        /// <param name="endTemperature">e.g. 0.00001</param>
        public OptItem Process(
            OptItem[] items,
            double startTemperature, double endTemperature, double coolingRate)
        {  
            int i;
            OptItem bestItem = null;
            double bestWeight = double.MaxValue;
            Random random = new Random();

            double temperature = startTemperature;            

            int numItems = items.Length;
            while (temperature > endTemperature)
            {
                for (i = 0; i < numItems; i++)
                {
                    OptItem item = items[i];
                    // The slot is checked before it is mutated, so the starting items also compete
                    // for best.
                    if (bestItem == null || item.Weight < bestWeight)
                    {
                        bestItem = item;
                        bestWeight = item.Weight;
                    }

                    OptItem newItem = Mutate(item);
                    // A negative dw is always accepted; at T=9000 a worsening of 10 passes with
                    // probability exp(-10/9000)≈0.999, but at T=1 only exp(-10)≈0.00005.
                    double dw = newItem.Weight - item.Weight;

                    // we check to see if the new route is shorter or longer
                    if (dw < 0 || (dw >= 0 && Math.Exp(-dw / temperature) > random.NextDouble()))
                        items[i] = newItem;

                    // compare the new route to the best route so far
                    if (bestItem.Weight > items[i].Weight)
                    { 
                        bestItem = items[i];
                        bestWeight = bestItem.Weight;
                    }
                    // Cooling is applied after every item, not every sweep, so 9000, 0.00001 and
                    // 0.99999 give roughly 2.06 million mutations whatever the item count.
                    temperature *= coolingRate;
                }
            }
            return bestItem;
        } 
    }

    public class AnnealingTSPAlgorithm : TSPAlgorithm
    {
        public AnnealingTSPAlgorithm()
        { 
        }

        public override int[] Solve()
        {
            if (Distances == null)
            {
                throw new InvalidOperationException("The Distances matrix cannot be null when solving the TSP problem.");
            }

            AnnealingAlgorithm algorithm = new AnnealingAlgorithm();
            algorithm.Mutate = OnMutate;

            OptItem[] items = new OptItem[VertexCount];
            for (int i=0; i < items.Length; i++)            
            {
                items[i] = GreedyRoute(i);
            }

            Route result = algorithm.Process(items, 9000, 0.00001, 0.99999) as Route;
            return result.Vertices;
        }

        OptItem OnMutate(OptItem item)
        {
            return Mutate(item as Route);
        }
    }

}
