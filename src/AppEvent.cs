/// <summary>
/// An event posted through App; its id picks the handlers registered for it.
/// </summary>
public class AppEvent
{
    public int id;
}
