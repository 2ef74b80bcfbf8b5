/// <summary>
/// Lookup for the hidden strings of ContourJob. Its data and decoder are not part of the code, so
/// it decodes nothing: each call returns its id marked as such, e.g. "#1726239435".
/// </summary>
internal static class u
{
    internal static string cb(int id) { return "#" + id; }
}
