/// <summary>
/// What a savant skill raises; DataMgr adds each into the option of the same meaning.
/// </summary>
public enum SAVANT_SKILLTYPE
{
    TAP_DPS,
    SAVANT_DPS,
    TAP_DAMAGE,
    TOTAL_DPS,
    BOSS_DPS,
    CRITICAL_DAMAGE,
    CARITICAL_PROBABILITY,
    GOLD_INCREASE,
    CHEST_GOLD,
    CHEST_INCREASE
}
