/// <summary>
/// One relic prototype from ArtifactMgr.
/// </summary>
public class ArtifactInfo
{
    public string               m_strName;
    public int                  m_iArtifactNumber;
    public string               m_strDescription;
    public string               m_strStory;
    public int                  m_iBaseOptionValue;
    public int                  m_iIncreaseValue;
    public int                  m_iBaseTapDamage;
    public int                  m_iMaxLevel;
    public int                  m_iTier;
    /// <summary>
    /// Picks which summed option the relic's current value goes into in DataMgr.RenewalOption; its
    /// tap damage always goes into TAP_DAMAGE.
    /// </summary>
    public DataMgr.OPTION_TYPE  m_eOptionType;
}
