/// <summary>
/// The buff a pet casts while its skill is active.
/// </summary>
public enum TITAN_SKILL_TYPE
{
    SKILL_BUFF_TAP_DPS,
    SKILL_BUFF_SAVANT_DPS_INCREASE,
    SKILL_BUFF_CRITICAL_DAMAGE,
    SKILL_BUFF_CRITICAL_PROBABILITY
}
