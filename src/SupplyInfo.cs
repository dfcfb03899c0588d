/// <summary>
/// One supply station's report: Connect is 1 while it is connected, State a SupplyStatus, and the
/// boxes loaded and released.
/// </summary>
public class SupplyInfo
{
    public int Connect;
    public int State;
    public int ReadyBox;
    public int FreedBox;
}
