/// <summary>
/// How a shop item is unlocked: owned from the start, by stage, by reincarnation count or with diamonds.
/// </summary>
public enum COST_TYPE
{
    COST_NONE,
    COST_GRADE,
    COST_REINCARNATION,
    COST_DIA
}
