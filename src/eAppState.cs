/// <summary>
/// The page the console shows.
/// </summary>
public enum eAppState
{
    SelectMatch,
    UserLoginPage,
}
