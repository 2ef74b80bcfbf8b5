/// <summary>
/// Holds a logging level and an enabled flag behind plain getters and setters; no value is
/// validated.
/// </summary>
internal sealed class LogOptions
{
    private int level;
    private bool enabled;

    public LogOptions()
    {
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}
