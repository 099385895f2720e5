using UnityEngine;

/// <summary>
/// One savant prototype from SavantInfoTable.
/// </summary>
public class SavantInfo
{
    public string   m_strName;
    public string   m_strDescription;
    public Vector3  m_vBasePos;
    public double   m_dBaseCost;
    public float    m_fAttDelay;
}
