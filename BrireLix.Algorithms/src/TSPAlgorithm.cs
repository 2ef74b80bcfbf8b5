using System;
using System.Linq;

namespace BrireLix.Algorithms {
  /// <summary>
  /// Abstract class that solves the travelling salesperson problem using
  /// Genetic Swap.
  /// </summary>
  public abstract class TSPAlgorithm {
    /// <summary>
    /// Adjaceny matrix of distances between vertices.
    /// </summary>
    private double[,] _Distances = null;

    /// <summary>
    /// True if the cycle is closed, false if it is a chain.
    /// </summary>
    private bool _Closed = true;

    /// <summary>
    /// Container for a route.
    /// </summary>
    public class Route : OptItem {
      /// <summary>
      /// Weight of this route.
      /// </summary>
      private double _Weight;
      /// <summary>
      /// Ordered vertex list for this route.
      /// </summary>
      private int[] _Vertices;

      /// <summary>
      /// Create a new instance.
      /// </summary>
      public Route() {
      }

      /// <summary>
      /// Get the weight of this route.
      /// </summary>
      public override double Weight {
        get { return _Weight; }
      }

      /// <summary>
      /// Assign the weight of this route.
      /// </summary>
      /// <param name="val">New weight.</param>
      public void SetWeight(double val) {
        _Weight = val;
      }

      /// <summary>
      /// Get/set the vertices.
      /// </summary>
      public int[] Vertices {
        get { return _Vertices; }
        set { _Vertices = value; }
      }

      /// <summary>
      /// Return a clone of this route with the vertices in the
      /// positions given switched.
      /// </summary>
      /// <param name="idx1">Index of one vertex.</param>
      /// <param name="idx2">Index of the other.</param>
      /// <returns>New route.</returns>
      public Route Swap(int idx1, int idx2) {
        Route cp = new Route();
        // Only the vertex array is copied. The weight of the copy is left at zero until the caller
        // sets it.
        cp._Vertices = _Vertices.Clone() as int[];
        int swap = cp._Vertices[idx1];
        cp._Vertices[idx1] = cp._Vertices[idx2];
        cp._Vertices[idx2] = swap;

        return (cp);
      }
    }

    /// <summary>
    /// Compute the weight of a given path.
    /// </summary>
    protected double CalcWeight(int[] vertices) {
      double result = 0;
      // vertices must hold at least one entry.
      int pfrom = vertices[0];
      int pto;
      for (int i = 1; i < vertices.Length; i++) {
        pto = vertices[i];
        result += _Distances[pfrom, pto];
        pfrom = pto;
      }
      // For a closed tour the edge back to the start is added. For example, {0,2,1} costs
      // d[0,2]+d[2,1]+d[1,0].
      if (_Closed) {
        result += _Distances[pfrom, vertices[0]];
      }
      return (result);
    }

    /// <summary>
    /// The random number generator.
    /// </summary>
    private Random _Gen = new Random();

    /// <summary>
    /// Slop factor for difference evaluation.
    /// </summary>
    private double _Tolerance = 0.001;

    /// <summary>
    /// Create a random pair within the given array length.
    /// </summary>
    protected void RandomPair(int max, out int p1, out int p2) {
      // max must be at least 2, otherwise no distinct second value exists and the loop never ends.
      p1 = _Gen.Next(max);
      p2 = _Gen.Next(max);
      while (p2 == p1) {
        p2 = _Gen.Next(max);
      }
    }

    /// <summary>
    /// Generate a random arrangement for the first count entries.
    /// </summary>
    /// <param name="count">Number of entries to populate.</param>
    /// <returns>Array with each entry once.</returns>
    protected int[] RandomArray(int count) {
      int[] arr = new int[count];
      for (int i = 0; i < count; i++) {
        arr[i] = i;
      }
      // This is a Fisher-Yates shuffle: each position swaps with a random position at or below it,
      // giving every order equal odds.
      for (int i = count - 1; i >= 0; i--) {
        int n = _Gen.Next(i + 1);
        int swap = arr[i];
        arr[i] = arr[n];
        arr[n] = swap;
      }

      return (arr);
    }

    /// <summary>
    /// Compute a greedy route, starting from the city indicated.
    /// </summary>
    protected Route GreedyRoute(int from) {
      int vx;
      int[] path = new int[VertexCount];
      int pp;
      bool[] masked = new bool[VertexCount];
      // The start vertex is masked first so it is never chosen again.
      masked[from] = true;
      path[0] = from;
      for (pp = 1; pp < VertexCount; pp++) {
        vx = 0;
        double min = double.MaxValue;
        double d;

        int prev = path[pp - 1];
        for (int k = 0; k < VertexCount; k++) {
          if (!masked[k]) {
            d = _Distances[prev, k];
            // The strict comparison means ties go to the lowest-numbered unvisited vertex.
            if (d < min) {
              min = d;
              vx = k;
            }
          }
        }
        masked[vx] = true;
        path[pp] = vx;
      }
      Route rt = new Route();
      rt.Vertices = path;
      rt.SetWeight(CalcWeight(path));
      return (rt);
    }

    protected Route RandomRoute() {
      Route rt = new Route();
      rt.Vertices = RandomArray(Distances.GetLength(0));
      rt.SetWeight(CalcWeight(rt.Vertices));
      return (rt);
    }

    /// <summary>
    /// Make a copy of the current arrangement with two entries
    /// swapped.
    /// </summary>
    /// <param name="item">Route to mutate.</param>
    protected Route Mutate(Route item) {
      /// Generate a random pair of array positions to swap.
      /// Do not swap the first position -- it is part of the
      /// arrangement candidate.
      /// We need to allow the end of the range to be swapped.
      int p1;
      int p2;
      Route mut;

      // On a closed tour position 0 stays fixed. The pair is drawn from 0..Length-2 and shifted up
      // by one, so the last position can still be swapped.
      if (Closed) {
        RandomPair(item.Vertices.Length - 1, out p1, out p2);
        mut = item.Swap(p1 + 1, p2 + 1);
      }
      else {
        RandomPair(item.Vertices.Length, out p1, out p2);
        mut = item.Swap(p1, p2);
      }
      mut.SetWeight(CalcWeight(mut.Vertices));
      return (mut);
    }

    /// <summary>
    /// Get/set the slop value allowed when making a comparison
    /// between the current (optimizable) and the candidate
    /// (mutated/optimized) after it has been optimized.
    ///
    /// The optimizer must see the candidate having a shorter
    /// distance than the current by this amount at least for
    /// the candidate to be accepted.
    ///
    /// This value should be a very tiny (greater than or equal to
    /// zero) fractional value and should probably be much less than
    /// 1/N, where N is the number of vertices.  Setting this value
    /// too high will cause acceptance to progress very slowly and
    /// unnecessary complexity.
    /// </summary>
    public double Tolerance {
      get { return (_Tolerance); }
      // Zero and negative values are clamped to 1e-11, so acceptance always needs a strictly
      // positive gain.
      set { _Tolerance = Math.Max(0.00000000001, value); }
    }

    /// <summary>
    /// Run the 2 opt algorithm to optimize the given route.
    /// </summary>
    protected void TwoOptRoute(Route item) {
      int pp;
      int maxIndex = VertexCount - 1;
      // An open chain has no wrap-around edge, so the scan stops one position earlier.
      if (!_Closed) {
        maxIndex = VertexCount - 2;
      }

      bool haveSwitched = true;
      pp = 0;
      int[] arr = item.Vertices;
      double w = item.Weight;
      while (haveSwitched) {
        // Cancellation is checked once per pass, and it surfaces as an exception rather than as a
        // partial result.
        if (_Cancel) {
          throw new Exception("Optimization algorithm cancelled by client.");
        }
        haveSwitched = false;
        // pp is not reset between passes, so each pass continues from where the last improvement
        // was found.
        for (; pp < maxIndex - 2 && !haveSwitched; pp++) {
          // head starts as the forward cost of the segment from pp+1 to j, and tail1 as the cost
          // of walking it backwards. They are kept separate so that asymmetric matrices are priced
          // correctly.
          double head = _Distances[arr[pp + 1], arr[pp + 2]];
          double tail1 = _Distances[arr[pp + 2], arr[pp + 1]];
          double d1, d2;
          double tail = _Distances[arr[pp], arr[pp + 1]];
          for (int j = pp + 2; j < maxIndex && !haveSwitched; j++) {
            // d1 is the old cost: edge pp->pp+1, the forward segment, then edge j->j+1. d2 is the
            // cost after reversal: edge pp->j, the backward segment, then edge pp+1->j+1.
            d1 = head + tail + _Distances[arr[j], arr[j + 1]];
            d2 = tail1 + _Distances[arr[pp], arr[j]] +
              _Distances[arr[pp + 1], arr[j + 1]];
            // A move is taken only if it shortens the route by more than the tolerance. This keeps
            // floating-point noise from making two equal-length layouts swap back and forth
            // forever.
            if (d1 > d2 + _Tolerance) {
              // The weight is updated by the difference rather than recomputed, so it stays in
              // step with arr only if every reversal is matched here.
              w += d2 - d1;
              // This reverses positions pp+1..j in place. For example, pp=0 and j=4 reverse
              // positions 1..4 with two swaps.
              for (int k = 0; k < (j - pp) / 2; k++) {
                int swap = arr[pp + 1 + k];
                arr[pp + 1 + k] = arr[j - k];
                arr[j - k] = swap;
              }
              haveSwitched = true;
              // This cancels the loop's pp++, so the next pass re-examines the same start position
              // against the changed route.
              pp--;
            }
            // The segment grows to j+1 for the next j, so each sum is extended by one edge instead
            // of being recomputed.
            head += _Distances[arr[j], arr[j + 1]];
            tail1 += _Distances[arr[j + 1], arr[j]];
          }
        }
      }
      item.SetWeight(w);
    }

    protected TSPAlgorithm() {
    }

    /// <summary>
    /// True if this takes place on a band, false if it is
    /// along a chain.
    /// </summary>
    public bool Closed {
      get { return (_Closed); }
      set { _Closed = value; }
    }

    /// <summary>
    /// Adjacency matrix.  This contains the distances between element i
    /// and element j.
    /// </summary>
    public double[,] Distances {
      get { return (_Distances); }
      set {
        // A null matrix is allowed, and then VertexCount reports 0.
        if (value != null && value.GetLength(0) != value.GetLength(1)) {
          throw new InvalidOperationException(@"The adjacency matrix must be square.");
        }
        _Distances = value;
      }
    }

    /// <summary>
    /// Get the number of vertices.
    /// </summary>
    public int VertexCount {
      get {
        if (_Distances == null) {
          return 0;
        }
        return (_Distances.GetLength(0));
      }
    }

    /// <summary>
    /// Run the optimizer and return the route.
    /// </summary>
    /// <returns>Order of the vertices in the solution.</returns>
    public abstract int[] Solve();

    /// <summary>
    /// True once the optimization run has been cancelled.
    /// </summary>
    protected bool _Cancel = false;

    /// <summary>
    /// Flag the optimization algorithm to stop execution.
    /// </summary>
    public void Cancel() {
      _Cancel = true;
    }

  }
}
