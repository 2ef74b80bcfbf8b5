/// <summary>
/// Stores two mutable integers, x and y, which stay zero until set, and overrides Dimension with a
/// constant.
/// </summary>
internal sealed class Coordinates : GridBase
{
    private int x;
    private int y;

    public Coordinates() {

    }

    public int GetX() => this.x;

    public void SetX(int a) => this.x = a;

    public int GetY() => this.y;

    public void SetY(int a) => this.y = a;

    public override byte Dimension()
    {
        return 3;
    }
}
