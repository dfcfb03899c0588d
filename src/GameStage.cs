/// <summary>
/// Match stages that the scripts test App.progress against; 0 means no stage is reported yet.
/// </summary>
public enum GameStage
{
    Team = 1,
    Result = 2,
}
