/*
 * Reward-video popup for one of three reward types. Start sets the icon and text on siblings under
 * the parent. A click shows a Unity Ads video if one is ready, counts the lucky box use, clears
 * the popup flag and destroys the parent. Only a video reported as Finished grants the reward in
 * the callback: five diamonds, 35 coins of stage gold, or a 20-second holy grail skill with its
 * timer.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdsPopup : PopupBase
{
    public enum AdType
    {
        Diamond,
        Gold,
        HolyGrail,
    }

    private double m_dValue;
    private AdType m_eType;
    /// <summary>
    /// Must be set before Start runs; both Start and the ad callback read it.
    /// </summary>
    public AdType Type {set { m_eType = value; } }

    private void ShowAd()
    {
        string strZoneId = "luckyBoxVideo";

        // Check if UnityAds ready before calling Show method:
        ShowOptions tOption = new ShowOptions();
        tOption.resultCallback = AdCallbackhandler;
        // When no video is ready nothing is shown and the callback never runs, but OnClick still
        // counts the box and closes the popup.
        if (Advertisement.isReady(strZoneId))
        {
            Advertisement.Show(strZoneId,tOption);
        }
        else
        {
            return;
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        // Skipped or failed videos grant nothing.
        if(result != ShowResult.Finished)
        {
            return;
        }
        switch(m_eType)
        {
            case AdType.Diamond:
                for(int i = 0; i < 5; i++)
                {
                    GameObject newObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("DiaObj")) as GameObject;
                    newObj.transform.GetComponent<DiaObj>().Position = new Vector3(0.0f, 30.0f, 0.0f);
                }
            break;
            case AdType.Gold:
                // Each of the 35 coins carries the stage gold rounded up, while Start shows 35
                // times the stage gold as the total.
                double dGold = SingletonMonoBehaviour<GameMgr>.Instance.GetCurrentStageGold();
                dGold = Math.Ceiling(dGold);
                for (int i = 0; i < 35; i++)
                {
                    GameObject newObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("Coin")) as GameObject;
                    newObj.transform.GetComponent<Coin>().Gold = dGold;
                }
            break;
            case AdType.HolyGrail:
                GameObject newSkillObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("SkillControll")) as GameObject;
                newSkillObj.GetComponent<SkillControl>().Type = GameMgr.SKILL_TYPE.HOLY_GRAIL;
                // The skill and its timer are given the same 20-second duration.
                newSkillObj.GetComponent<SkillControl>().UseTime = 20f;
                GameObject newTimerObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("SkillTimer")) as GameObject;
                newTimerObj.GetComponent<SkillTimer>().Index = 5;
                newTimerObj.GetComponent<SkillTimer>().UseTime = 20f;
            break;
        }

    }

    // Use this for initialization
    void Start()
    {
        // Icon and label are looked up on the parent, so this component sits on a child of the
        // popup root that OnClick destroys.
        GameObject tIcon = transform.parent.FindChild("Icon_Img").gameObject;
        GameObject tLabel = transform.parent.FindChild("RewardDesc").gameObject;
        if(tIcon != null)
        {
            switch(m_eType)
            {
                case AdType.Diamond:
                    tIcon.GetComponent<UISprite>().spriteName = "CashIcon";
                    tLabel.GetComponent<UILabel>().text = "다이아 5개";
                    tIcon.GetComponent<UISprite>().MakePixelPerfect();
                    // Each icon is set to its sprite's pixel size and then scaled down: by half
                    // for diamonds and gold, and to 0.3 for the holy grail.
                    tIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    break;
                case AdType.Gold:
                    tIcon.GetComponent<UISprite>().spriteName = "Coin";
                    // The amount shown is stage gold × 35, rounded up: 120.5 gives 4217.5, shown
                    // as 4218.
                    double dGold = SingletonMonoBehaviour<GameMgr>.Instance.GetCurrentStageGold() * 35.0;
                    dGold = Math.Ceiling(dGold);
                    tLabel.GetComponent<UILabel>().text = "골드 " + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(dGold) + "만큼 획득";
                    tIcon.GetComponent<UISprite>().MakePixelPerfect();
                    tIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    break;
                case AdType.HolyGrail:
                    tIcon.GetComponent<UISprite>().spriteName = "Skill_Icon_5";
                    tLabel.GetComponent<UILabel>().text = "20초간 터치하면 골드 드랍";
                    tIcon.GetComponent<UISprite>().MakePixelPerfect();
                    tIcon.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    break;
            }

        }
    }

    void OnClick()
    {
        ShowAd();
        // These lines run as soon as Show returns, not after the video ends; the reward arrives
        // later through the callback.
        SingletonMonoBehaviour<GameMgr>.Instance.LuckyBoxCnt++;
        SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn = false;
        Destroy(transform.parent.gameObject);
    }
}
