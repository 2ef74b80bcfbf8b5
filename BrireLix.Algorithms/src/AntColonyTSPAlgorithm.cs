using System;
using System.Threading;

namespace BrireLix.Algorithms {
    public class AntColonyTSPAlgorithm : TSPAlgorithm {
        private int mAlpha = 3;

        private int mBeta = 2;

        private int mMaxTime = 1000;

        private int mNumAnts = 12;

        private Random mRandom = new Random(0);

        private double mRho = 0.01;

        private double mQ = 2.0;

        private ProgressDelegate mProgress;

        #region Constructors

        public AntColonyTSPAlgorithm() { }

        #endregion

        #region Delegates, Enumerations And Events

        public delegate void ProgressDelegate(double perc);

        public event ProgressDelegate Progress {
            add {
                ProgressDelegate oldValue;
                ProgressDelegate newValue;
                do {
                    oldValue = mProgress;
                    newValue = (ProgressDelegate)Delegate.Combine(oldValue, value);
                }
                while (!ReferenceEquals(Interlocked.CompareExchange(ref mProgress, newValue, oldValue), oldValue));
            }
            remove {
                ProgressDelegate oldValue;
                ProgressDelegate newValue;
                do {
                    oldValue = mProgress;
                    newValue = (ProgressDelegate)Delegate.Remove(oldValue, value);
                }
                while (!ReferenceEquals(Interlocked.CompareExchange(ref mProgress, newValue, oldValue), oldValue));
            }
        }

        #endregion

        #region Properties

        //Number of ants in each colony
        public int NumAnts {
            get { return mNumAnts; }
            set { mNumAnts = value; }
        }

        //Maximum number of iterations (time)
        public int MaxTime {
            get { return mMaxTime; }
            set { mMaxTime = value; }
        }

        //a=3 Tous les fourmis suivent la même piste
        //a=0 La distribution des pistes de fourmis est aléatoire
        //a=1 Un sommet avec une longue liste de voisins et beaucoup de traces n'a pas plus de chance d'être choisi qu'un sommet avec peu de voisins et peu de trace
        //influence de la trace, alpha>=0, si alpha=0 -> algo glouton

        public int Alpha {
            get { return mAlpha; }
            set { mAlpha = value; }
        }

        //b=3 Tous les fourmis suivent le plus court chemin, la trace n'a aucune influence
        //b=0 la distrubition n'est dans dépendante de la longueur du chemin
        //b=1 Un sommet avec une petite distance et une valeur de trace faible à plus de chance d'être choisi
        //influence de la visibilité, beta>=1, si beta=0 -> si il n'y a pas de trace, on gère l'algo de manière random (utile pour le premier passage)

        public int Beta {
            get { return mBeta; }
            set { mBeta = value; }
        }

        public double Rho {
            get { return mRho; }
            set { mRho = value; }
        }

        //intensité des phéromones déposées par les fourmis
        public double Q {
            get { return mQ; }
            set { mQ = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Needs a non-empty array. On ties the earliest route wins because the comparison is
        /// strict.
        /// </summary>
        Route BestSolutionSoFar(Route[] a) {
            Route best = a[0];
            int iRoute = 0;
            for (int i = 1; i < a.Length; i++) {
                double iLength = a[i].Weight;
                if (iLength < best.Weight) {
                    best = a[i];
                    iRoute = i;
                }
            }

            return a[iRoute];
        }

        //strucutre de stockage des données chemi parcourue -> trace

        double[][] NewMatrix(int size) {
            double[][] result = new double[size][];
            for (int i = 0; i < size; i++) {
                result[i] = new double[size];
            }
            for (int row = 0; row < result.Length; ++row) {
                for (int col = 0; col < result[row].Length; ++col) {
                    result[row][col] = 0.01;
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces every track with a fresh tour from a random start, so no tour carries over
        /// between iterations except through the pheromone matrix. Each tour is then improved by
        /// TwoOptRoute.
        /// </summary>
        void GetPheromoneTrail(Route[] antTracks, double[][] pheromone) {
            int numApprochant = pheromone.Length;
            for (int i = 0; i < antTracks.Length; i++) {
                int startCity = mRandom.Next(0, numApprochant);
                antTracks[i] = ComputeAntTrack(i, startCity, pheromone);
                TwoOptRoute(antTracks[i]);
            }
        }

        Route ComputeAntTrack(int idAnt, int startCity, double[][] pheromone) {
            int numApprochant = pheromone.Length;
            int[] visited = new int[numApprochant];
            bool[] switched = new bool[numApprochant];

            // The tour fills positions 1 to n-1 one vertex at a time; switched marks vertices
            // already placed so that each is used exactly once.
            visited[0] = startCity;
            switched[startCity] = true;

            for (int i = 0; i < numApprochant - 1; i++) {
                int currentVertex = visited[i];
                int probableVertex = NextVertex(idAnt, currentVertex, switched, pheromone);
                visited[i + 1] = probableVertex;
                switched[probableVertex] = true;
            }

            var route = new Route();
            route.Vertices = visited;

            route.SetWeight(CalcWeight(visited));

            return route;
        }

        /// <summary>
        /// Roulette-wheel draw. With probabilities 0.5, 0.3, 0.2 the cumulative bounds are 0, 0.5,
        /// 0.8, 1.0, so a draw of 0.6 selects vertex 1.
        /// </summary>
        int NextVertex(int ant, int currentVertex, bool[] switched, double[][] pheromone) {
            double[] probabilities = MoveProbAlgo(ant, currentVertex, switched, pheromone);

            double[] cumul = new double[probabilities.Length + 1];
            for (int i = 0; i < probabilities.Length; ++i) //cumul[0] = 0 
            {
                cumul[i + 1] = cumul[i] + probabilities[i];
            }

            double proba = mRandom.NextDouble();

            for (int i = 0; i < cumul.Length - 1; ++i) {
                if (proba >= cumul[i] && proba < cumul[i + 1]) {
                    return i;
                }
            }

            // Reached when the draw falls in no interval, for example when the rounded cumulative
            // total ends below the draw.
            throw new Exception("bad");
        }

        double[] MoveProbAlgo(int ant, int currentVertex, bool[] switched, double[][] pheromone) {
            int numApprochant = pheromone.Length;
            double[] probabilities;
            probabilities = new double[numApprochant];

            double sum = 0.0;
            for (int i = 0; i < probabilities.Length; ++i) {
                // Visited vertices and the current vertex get zero weight so they can never be
                // drawn.
                if (i == currentVertex) {
                    probabilities[i] = 0.0;
                } else if (switched[i] == true) {
                    probabilities[i] = 0.0;
                } else {
                    probabilities[i] = Math.Pow(pheromone[currentVertex][i], Alpha) * Math.Pow(1.0
                            / Distances[currentVertex, i], Beta);

                    // The weight is pheromone^Alpha times (1/distance)^Beta. The lower clamp keeps
                    // every unvisited vertex reachable. The upper clamp, MaxValue/(n*100), keeps
                    // the sum of n entries at most MaxValue/100, so sum cannot overflow.
                    if (probabilities[i] < .0001) {
                        probabilities[i] = .0001;
                    } else if (probabilities[i] > (double.MaxValue / (numApprochant * 100))) {
                        probabilities[i] = double.MaxValue / (numApprochant * 100);
                    }
                }
                sum += probabilities[i];
            }

            double[] move = new double[numApprochant];
            for (int i = 0; i < move.Length; ++i) {
                move[i] = (probabilities[i] / sum);
            }
            return move;
        }

        /// <summary>
        /// Evaporation is applied once per ant for each edge, so an edge gets (1-Rho)^ants per
        /// iteration; with 12 ants and 0.01 that is about 0.886. Each ant that used the edge adds Q
        /// divided by its tour length.
        /// </summary>
        void ActualizePheromone(double[][] pheromone, Route[] antTracks) {
            for (int i = 0; i < pheromone.Length; i++) {
                for (int j = i + 1; j < pheromone[i].Length; j++) {
                    for (int k = 0; k < antTracks.Length; k++) {
                        double routeLength = antTracks[k].Weight;
                        double eq1 = ((1 - mRho) * pheromone[i][j]);
                        double eq2 = 0.0;

                        if (BelongsToRoute(i, j, antTracks[k].Vertices)) {
                            eq2 = (mQ / routeLength);
                        }

                        pheromone[i][j] = eq1 + eq2;

                        // Clamping keeps pheromone between 0.0001 and 100000, so the Alpha power
                        // in MoveProbAlgo stays finite and no edge drops to zero.
                        if (pheromone[i][j] < 0.0001) {
                            pheromone[i][j] = 0.0001;
                        } else if (pheromone[i][j] > 100000.0) {
                            pheromone[i][j] = 100000.0;
                        }

                        // Only the upper triangle is computed; mirroring it keeps the matrix
                        // symmetric.
                        pheromone[j][i] = pheromone[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Treats the route as a closed cycle, so the first and last vertices are adjacent. The
        /// route needs at least two vertices, and cityX must be in it or IndexOf throws.
        /// </summary>
        bool BelongsToRoute(int cityX, int cityY, int[] route) {
            int lastIndex = route.Length - 1;
            int idx = IndexOf(route, cityX);

            //gestion des extrémités
            if (idx == 0 && route[1] == cityY) {
                return true;
            } else if (idx == 0 && route[lastIndex] == cityY) {
                return true;
            } else if (idx == 0) {
                return false;
            }

            if (idx == lastIndex && route[lastIndex - 1] == cityY) {
                return true;
            } else if (idx == lastIndex && route[0] == cityY) {
                return true;
            } else if (idx == lastIndex) {
                return false;
            }

            if (route[idx - 1] == cityY) {
                return true;
            } else if (route[idx + 1] == cityY) {
                return true;
            }

            return false;
        }

        int IndexOf(int[] route, int vertex) {
            for (int i = 0; i < route.Length; i++) {
                if (route[i] == vertex) {
                    return i;
                }
            }
            throw new Exception("Vertex not found in route.");
        }

        #endregion

        public override int[] Solve() {
            // Resetting first lets a solver that was cancelled before be run again.
            _Cancel = false;

            //Ant colony optimization (ACO) takes inspiration from the foraging behavior of some ant species. Ants deposit pheromone on the ground in order to mark some favorable paths that should be followed by other members of the colony. Ant colony optimization exploits a similar mechanism for solving optimization problems.
            int nAnts = mNumAnts;
            int nVertex = VertexCount;

            Route[] antTracks = NewRoutes(nAnts, nVertex);
            // The initial random tours only set the baseline length; every iteration then
            // generates new tours.
            Route bestTour = BestSolutionSoFar(antTracks);

            double bestTourLength = bestTour.Weight;
            double[][] pheromone = NewMatrix(nVertex);

            for (int time = 0; time < mMaxTime; ++time) {
                if (_Cancel) {
                    // Cancellation is checked once per iteration and ends the run with an
                    // exception instead of returning the best tour so far.
                    throw new Exception("Canceled");
                }
                if (mProgress != null) {
                    // Progress is reported every 10 iterations as a whole percent. The value 0 is
                    // raised to 1, so the first report is never 0. With MaxTime 1000, iterations 0
                    // and 10 both report 1.
                    if ((time % 10) == 0) {
                        int perc = (time * 100) / mMaxTime;
                        if (perc == 0) {
                            perc = 1;
                        }
                        mProgress(perc);
                    }
                }

                //recherche de chemins réalisables pour chaque fourmi
                //retourne un tableau de route
                GetPheromoneTrail(antTracks, pheromone);

                //modification de la matrice de trace
                ActualizePheromone(pheromone, antTracks);

                //recupère le meilleur chemin
                Route path = BestSolutionSoFar(antTracks);
                double pathLength = path.Weight;

                // Only strictly shorter tours replace the best one.
                if (pathLength < bestTourLength) {
                    bestTourLength = pathLength;
                    bestTour = path;
                }
            }

            return bestTour.Vertices;
        }

        Route[] NewRoutes(int nAnts, int nVertex) {
            Route[] antTracks = new Route[nAnts];
            for (int i = 0; i < nAnts; i++) //pour chaque fourmi ant[i] on génère un chemin réalisable
            {
                int ant = mRandom.Next(0, nVertex); //un premier sommet est généré de manière aléatoire
                antTracks[i] = Route0(ant, nVertex);
            }
            return antTracks;
        }

        Route Route0(int ant, int nVertex) {
            int[] visitedVertex = new int[nVertex];
            int sinceLastIndex,
                aLeatIndex;

            for (int i = 0; i < nVertex; i++) {
                visitedVertex[i] = i;
            }

            // Fisher–Yates shuffle, giving a uniformly random permutation of the vertices.
            for (sinceLastIndex = 0; sinceLastIndex < nVertex; sinceLastIndex++) {
                aLeatIndex = mRandom.Next(sinceLastIndex, nVertex);
                int tmp = visitedVertex[aLeatIndex];
                visitedVertex[aLeatIndex] = visitedVertex[sinceLastIndex];
                visitedVertex[sinceLastIndex] = tmp;
            }

            int idxVertex = IndexOf(visitedVertex, ant);

            // Swaps the chosen start vertex into position 0 while keeping the permutation valid.
            int tmpVertex = visitedVertex[0];
            visitedVertex[0] = visitedVertex[idxVertex];
            visitedVertex[idxVertex] = tmpVertex;

            var route = new Route();
            route.Vertices = visitedVertex;


            route.SetWeight(CalcWeight(visitedVertex));

            return route;
        }
    }
}
