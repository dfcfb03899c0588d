/// <summary>
/// State of a scoring target, as runeInfo reports it and as the -rune orders send it.
/// </summary>
public enum RuneState
{
    RUNE_STATE_FORBID,
    RUNE_STATE_active_big_ready,
    RUNE_STATE_active_big_process,
    RUNE_STATE_active_big_success,
    RUNE_STATE_active_small_ready,
    RUNE_STATE_active_small_process,
    RUNE_STATE_active_small_sucess,
    RUNE_STATE_finish,
    RUNE_STATE_CD_Small,
    RUNE_STATE_CD_Big,
    RUNE_STATE_UNactivated,
}
