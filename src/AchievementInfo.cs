/*
 * Plain data holder for one achievement: name, description, index, diamond reward, a cleared flag
 * and a reward-taken flag. The constructor sets all six fields, and each property reads or writes
 * its field with no checks.
 */
using UnityEngine;

public class AchievementInfo
{
    public AchievementInfo(string _strName, string _strDesc, int _Index, int _RewardDia,
                                                                       bool _bClear, bool _bGetReward)
    {
        m_strName = _strName;
        m_strDesc = _strDesc;
        m_iIndex = _Index;
        m_iRewardDia = _RewardDia;
        m_bClear = _bClear;
        m_bGetReward = _bGetReward;
    }

    private string m_strName;
    private string m_strDesc;
    private int m_iIndex;
    private int m_iRewardDia;
    private bool m_bClear;
    private bool m_bGetReward;

    public string Name { get { return m_strName; } set { m_strName = value; } }
    public string Desc { get { return m_strDesc; } set { m_strDesc = value; } }
    public int Index { get { return m_iIndex; } set { m_iIndex = value; } }
    public int RewardDia { get { return m_iRewardDia; } set { m_iRewardDia = value; } }
    public bool Clear { get { return m_bClear; } set { m_bClear = value; } }
    /// <summary>
    /// GetReward is a stored flag, not an action; AchievementBar copies it onto the reward button.
    /// </summary>
    public bool GetReward { get { return m_bGetReward; } set { m_bGetReward = value; } }
}
