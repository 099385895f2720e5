/// <summary>
/// An owned relic: its prototype, level, current option value and tap damage %.
/// </summary>
public class Artifact
{
    public ArtifactInfo m_tInfo;
    public int          m_iArtifactLevel;
    public int          m_iCurrntValue;
    public int          m_iCurrentTapDamage;
}
