/// <summary>
/// Log tags for Debuger.
/// </summary>
public enum DebugLogEnum
{
    JUDGE,
}
