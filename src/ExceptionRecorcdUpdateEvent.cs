/// <summary>
/// Posted when an exception record is added or closed.
/// </summary>
public class ExceptionRecorcdUpdateEvent : AppEvent
{
    public ExceptionRecorcdUpdateEvent()
    {
        id = (int)eAppEvent.ExceptionRecorcdUpdateEvent;
    }
}
