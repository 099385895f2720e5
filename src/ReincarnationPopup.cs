/*
 * Shows how many artifacts reincarnation would give, as the sum of three parts derived from total
 * savant level, player level and grade. On request, it saves achievements, records the
 * reincarnation flag and artifact count in player preferences, and plays a restart animation under
 * PopupWindow.
 */
using UnityEngine;

public class ReincarnationPopup : PopupBase
{
    private int m_iArtifactCnt;

    /// <summary>
    /// Start replaces any value set here with the computed total.
    /// </summary>
    public int ArtifactCnt { set { m_iArtifactCnt = value; } }

    void Start()
    {
        // Each part uses integer division clamped at zero. Total savant level 650 gives 2; player
        // level 550 gives (550 - 300) / 100 = 2; grade 209 gives (209 - 85) / 12 = 10.
        int iSavantLevel = Mathf.Max(SingletonMonoBehaviour<DataMgr>.Instance.TotalSavantLevel() / 300, 0);
        int iHeroLevel = Mathf.Max((SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel - 300) / 100, 0);
        int iStageCnt = Mathf.Max(((SingletonMonoBehaviour<DataMgr>.Instance.Grade) - 85) / 12, 0);
        int iGradeHundreds = SingletonMonoBehaviour<DataMgr>.Instance.Grade / 100;
        // The stage part grows by 20% for each full hundred of grade, truncated at each step:
        // grade 209 has two hundreds, so 10 becomes 12 and then 14.
        for (int i = 0; i < iGradeHundreds; i++)
        {
            iStageCnt = (int)(iStageCnt * 1.2f);
        }
        // With the example values the total is 2 + 14 + 2 = 18, and this number is both shown and
        // later saved.
        m_iArtifactCnt = iHeroLevel + iStageCnt + iSavantLevel;
        transform.FindChild("HeroLevel_Value").GetComponent<UILabel>().text = iHeroLevel.ToString();
        transform.FindChild("StageClear_Value").GetComponent<UILabel>().text = iStageCnt.ToString();
        transform.FindChild("SavantLevel_Value").GetComponent<UILabel>().text = iSavantLevel.ToString();
        transform.FindChild("Total_Value").GetComponent<UILabel>().text = m_iArtifactCnt.ToString();
    }

    public void Reincarnation()
    {
        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.AddReincarnationCnt();
        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.SaveAchievementFile();
        // The flag and the artifact count persist in player preferences, after the achievement
        // data has been saved.
        PlayerPrefs.SetInt("Reincarnation", 1);
        PlayerPrefs.SetInt("Artifact", m_iArtifactCnt);
        GameObject newAnimation = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("ReGame")) as GameObject;
        GameObject parentTarget = GameObject.Find("PopupWindow").gameObject;
        newAnimation.transform.parent = parentTarget.transform;
        newAnimation.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        newAnimation.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
}
