/// <summary>
/// The pop-ups that PopManager shows.
/// </summary>
public enum PopID
{
    ServerUIExit,
    ServerUIClearNotify,
    GlobalMessage,
    JudgeSystemNeedUpdate,
    GameEngineNeedUpdate,
}
