/*
 * Shop button whose action depends on the serialized name. "BuyGold" spends 30 diamonds for gold
 * worth 220 times the current stage's gold, "ResetCoolTime" spends 20 to reset skill cooldowns,
 * and any other name is passed on to CashShopMgr. For the gold button, FixedUpdate keeps the
 * sibling "Name" label showing the current amount.
 */
using UnityEngine;
using System;

public class CashShopFuntion : MonoBehaviour {

    [SerializeField]
    string m_strName = string.Empty;

    void Start()
    {
        GetComponent<UISprite>().spriteName = "Button_7";

        if (m_strName == string.Empty)
            return;
    }
	
	// Update is called once per frame
	void FixedUpdate () 
    {
        if (m_strName == "BuyGold")
        {
            // Recomputed on every physics step so the shown amount follows the current stage.
            double dCost = SingletonMonoBehaviour<GameMgr>.Instance.GetCurrentStageGold() * 220.0;
            double dCeil = Math.Ceiling(dCost);

            UILabel SettingLabel = transform.parent.FindChild("Name").GetComponent<UILabel>();
            SettingLabel.text = "골드를 " + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(dCost) + "만큼 구매";
        }
	}

    void OnClick()
    {
        if (audio != null)
        {
            audio.Play();
        }

        // The balance is copied, checked, and written back only when it covers the price, so a
        // short balance is left unchanged; e.g. 25 diamonds allow a cooldown reset, leaving 5, but
        // not a gold purchase.
        int iCurrentDiamond = SingletonMonoBehaviour<DataMgr>.Instance.Diamond;

        if (m_strName == "BuyGold")
        {
            if (iCurrentDiamond >= 30)
            {
                iCurrentDiamond -= 30;
            }
            else
            {
                return;
            }

            SingletonMonoBehaviour<DataMgr>.Instance.Diamond = iCurrentDiamond;

            double dCost = SingletonMonoBehaviour<GameMgr>.Instance.GetCurrentStageGold() * 220.0;
            double dCeil = Math.Ceiling(dCost);
            SingletonMonoBehaviour<DataMgr>.Instance.AddGold(dCost);
        }
        else if (m_strName == "ResetCoolTime")
        {
            if ( iCurrentDiamond >= 20 )
            {
                iCurrentDiamond -= 20;
            }
            else
            {
                return;
            }

            SingletonMonoBehaviour<DataMgr>.Instance.ResetSkillCoolTime();
            SingletonMonoBehaviour<DataMgr>.Instance.Diamond = iCurrentDiamond;
        }
        else
        {
            // send runned function name
            SingletonMonoBehaviour<CashShopMgr>.Instance.BuyItem(m_strName);
        }
    }
}
