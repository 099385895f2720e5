/*
 * Shows one achievement's state on a button and lets the player claim its diamond reward. Each
 * frame it picks the label text and sprite for one of three states: reward taken, cleared but
 * unclaimed, or still in progress. Index needs to be set before the first Update, because the
 * manager is queried by it and an out-of-range index makes GetAchievementInfo return null.
 * Pressing shrinks the button, and releasing starts a short grow back to full size.
 */
using UnityEngine;

public class AchievementButton : MonoBehaviour
{
    UILabel m_StateLabel = null;

    void Start()
    {
        m_StateLabel = transform.FindChild("StateLabel").GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        // The local claimed flag is checked first, so a claimed entry keeps its finished look
        // whatever the manager reports.
        if (m_bGetReward == true)
        {
            m_StateLabel.text = "완료";
            GetComponent<UISprite>().spriteName = "Button_8";
        }
        else if (SingletonMonoBehaviour<AchievementBoardMgr>.Instance.GetAchievementInfo(m_iIndex).Clear == true)
        {
            m_StateLabel.text = "보상 획득";
            GetComponent<UISprite>().spriteName = "Button_4";
        }
        else
        {
            m_StateLabel.text = "진행중";
            GetComponent<UISprite>().spriteName = "Button_7";
        }

        SetScailAnimation();
    }
    
    void SetScailAnimation()
    {
        if (m_bScailMove == true)
        {
            m_fScailTimer += Time.deltaTime;

            // Grows from 0.9 toward 1.0 over 0.1 seconds; e.g. 0.05 s after release the scale is
            // 0.95, and once the time passes 0.1 s it is set to exactly 1.0.
            if (m_fScailTimer < 0.1f)
            {
                transform.localScale = new Vector3(0.9f + m_fScailTimer, 0.9f + m_fScailTimer, 1.0f);
            }
            else
            {
                m_bScailMove = false;
                transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
    }

    void OnPress( bool _bDown )
    {
        if (m_bGetReward == true)
        {
            return;
        }

        if (_bDown == true)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        }
        else
        {
            m_bScailMove = true;
            m_fScailTimer = 0.0f;
        }
    }

    void OnClick()
    {
        if (m_bGetReward == true)
        {
            return;
        }

        if (SingletonMonoBehaviour<AchievementBoardMgr>.Instance.GetAchievementInfo(m_iIndex).Clear == false)
        {
            return;
        }

        // Set before RewardDia is called, so further clicks on this button return early.
        m_bGetReward = true;

        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.RewardDia(m_iIndex);
    }

    public bool GetReward
    {
        set { m_bGetReward = value; }
    }

    public int Index
    {
        set { m_iIndex = value; }
    }

    int m_iIndex = 0;
    float m_fScailTimer = 0.0f;

    bool m_bScailMove = false;
    bool m_bGetReward = false;
}
