/// <summary>
/// One scoring target's report: connect is 1 while it is connected, state a RuneState, time the
/// seconds left of an activation.
/// </summary>
public class RuneInfo
{
    public int connect;
    public int state;
    public int time;
}
