/*
 * Fills one achievement row's labels and reward button from the AchievementBoardMgr record for the
 * index given through Index. Index has to be assigned before Start runs. When no record comes
 * back, the row destroys itself.
 */
using UnityEngine;

public class AchievementBar : MonoBehaviour 
{
    private int m_iIndex = -1;

    public int Index { set { m_iIndex = value; } }

	void Start ()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);

	    AchievementInfo info = SingletonMonoBehaviour<AchievementBoardMgr>.Instance.GetAchievementInfo(m_iIndex);
        // With no record there is nothing to show, so the row removes itself and returns before
        // any of the child lookups below run.
        if(info == null)
        {
            DestroyObject(gameObject);
            return;
        }

        transform.FindChild("Name").GetComponent<UILabel>().text = info.Name;
        transform.FindChild("Description").GetComponent<UILabel>().text = info.Desc;
        // The reward button gets both the reward-taken flag and the achievement index, so it can
        // tell which record it acts on.
        transform.FindChild("RewardButton").GetComponent<AchievementButton>().GetReward = info.GetReward;
        transform.FindChild("RewardButton").GetComponent<AchievementButton>().Index = info.Index;
        transform.FindChild("RewardButton").FindChild("RewardDia").GetComponent<UILabel>().text = info.RewardDia.ToString();
    }
	
	void Update ()
    {
	}
}
