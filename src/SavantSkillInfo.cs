/// <summary>
/// One savant skill; a struct, because SavantInfoTable writes into array elements it never
/// constructs.
/// </summary>
public struct SavantSkillInfo
{
    public SAVANT_SKILLTYPE m_eType;
    public int              m_iOptionValue;
}
