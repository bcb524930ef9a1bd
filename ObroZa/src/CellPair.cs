/// <summary>
/// Groups two cell references as a first and second pair.
/// </summary>
internal sealed class CellPair
{
    internal Cell First;
    internal Cell Second;

    public CellPair()
    {
    }
}
