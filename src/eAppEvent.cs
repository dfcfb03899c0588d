/// <summary>
/// Ids of the console's own events, clear of the judge server's frame cmd ids.
/// </summary>
public enum eAppEvent
{
    CloseConnectEvent = 1000000,
    ExceptionRecorcdUpdateEvent,
}
