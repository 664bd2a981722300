/// <summary>
/// One board cell, given by integer column x and row y.
/// </summary>
public struct GridPosition
{
    public int x;
    public int y;

    public GridPosition(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
