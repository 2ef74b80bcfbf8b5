/// <summary>
/// Holds a single static readonly double, SmallTolerance.
/// </summary>
internal sealed class PrecisionConstants
{
	public PrecisionConstants()
	{
	}

	public static readonly double SmallTolerance = 5.69E-14;
}
