/// <summary>
/// The console's settings.
/// </summary>
public class AppSettings
{
    /// <summary>Volume of the exception tip sound, as BGMusicSetting's slider stores it.</summary>
    public int exceptionTipSound;

    /// <summary>Whether the monitor's history tab shows the exception records.</summary>
    public bool isDisplayExceptionRecord = true;
}
