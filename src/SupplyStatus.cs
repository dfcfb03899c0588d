/// <summary>
/// State of a supply station, as supplies[team].State reports it.
/// </summary>
public enum SupplyStatus
{
    SUPPLY_INITING,
    SUPPLY_FREE,
    SUPPLY_FEED,
    SUPPLY_RELOAD,
}
