/// <summary>
/// Mutable pair of an integer level and an enabled flag, starting at 0 and false; setters store
/// values unchecked.
/// </summary>
internal sealed class ToggleState
{
    private int _level;
    private bool _enabled;

    public ToggleState()
    {
    }

    public int GetLevel()
    {
        return _level;
    }

    public void SetLevel(int level)
    {
        _level = level;
    }

    public bool IsEnabled()
    {
        return _enabled;
    }

    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
    }
}
