/// <summary>
/// The match settings. GameModel 1 is the mode whose console returns to the user login page on
/// exit.
/// </summary>
public class MatchConfig
{
    public static MatchConfig Instance { get; } = new MatchConfig();

    public int GameModel;
}
