/// <summary>
/// Asks App to close the judge server connection.
/// </summary>
public class CloseConnectEvent : AppEvent
{
    public CloseConnectEvent()
    {
        id = (int)eAppEvent.CloseConnectEvent;
    }
}
