/// <summary>
/// How a shop item is unlocked: free, by stage, by reincarnation count or with diamonds.
/// </summary>
public enum COST_TYPE
{
    COST_NONE,
    COST_FREE,
    COST_GRADE,
    COST_REINCARNATION,
    COST_DIA
}
