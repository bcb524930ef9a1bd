/// <summary>
/// Holds a mark flag, ushort rank, and left and right cell links.
/// </summary>
internal sealed class Cell
{
    internal bool IsMarked;
    internal ushort Rank;
    internal Cell Left;
    internal Cell Right;

    public Cell()
    {
    }
}
