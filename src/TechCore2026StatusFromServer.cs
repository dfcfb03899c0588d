/// <summary>
/// Values of TechCoreState.status, as the judge server reports them.
/// </summary>
public class TechCore2026StatusFromServer
{
    public const byte Init = 0;
    public const byte ClearPoint = 1;
    public const byte GoClear = 2;
    public const byte ExchangePoint = 3;
    public const byte GoExchangePoint = 4;
    public const byte ResetPoint = 5;
    public const byte Resetting = 6;
    public const byte Stop = 7;
    public const byte ResetedToOtherSide = 8;
    public const byte ResetingToOtherSide = 9;
    public const byte Initing = 10;
}
