/// <summary>
/// Mutable value pair holding two integer indices, First and Second.
/// </summary>
struct IndexPair {
    public int First;

    public int Second;
}
