/*
 * Fills a savant info popup for the index set before Start runs. The portrait, name and story come
 * from the savant prototype table. Each of six skill labels gets a text built from that skill's
 * type and option value. Escape handling and the popup flag come from PopupBase.
 */
using System;
using UnityEngine;

public class SavantInfoPopup : PopupBase
{
    private int m_iSavantIndex;
    /// <summary>
    /// Must be set right after instantiation, as CallSavantInfo does, because Start reads it once.
    /// </summary>
    public int Index { set { m_iSavantIndex = value; } }

    // Use this for initialization
    void Start()
    {
        // Prototype data, portrait and skills are all looked up by this same index.
        SavantInfo tSavant = SingletonMonoBehaviour<SavantInfoTable>.Instance.GetSavantProtoInfo(m_iSavantIndex);
        // The sprite name is the fixed prefix plus the index, so index 4 gives Savant_Potrati_4.
        transform.FindChild("Savant_Portrait").GetComponent<UISprite>().spriteName = "Savant_Potrati_" + m_iSavantIndex.ToString();
        transform.FindChild("Savant_Name").GetComponent<UILabel>().text = tSavant.m_strName;
        transform.FindChild("Savant_Story").GetComponent<UILabel>().text = tSavant.m_strDescription;
        // The loop reads entries 0 to 5, so the returned array needs at least six entries; these
        // fill the child labels Savant_Skill_0 to Savant_Skill_5.
        SavantSkillInfo[] arSavantSkill = SingletonMonoBehaviour<SavantInfoTable>.Instance.GetSavantSkillInfo(m_iSavantIndex);
        for(int i =0; i < 6; i++)
        {
            // A type with no case below leaves this string empty, which clears that skill's label.
            string strOptionValue = string.Empty;
            switch(arSavantSkill[i].m_eType)
            {
                case SAVANT_SKILLTYPE.TAP_DPS:
                    // Every case writes a fixed phrase, then the option value, then a percent
                    // sign, so a value of 15 appears as 15%.
                    strOptionValue = "탭 데미지 총 DPS의 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.SAVANT_DPS:
                    strOptionValue = "서번트 공격력 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.TAP_DAMAGE:
                    strOptionValue = "탭 데미지 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.TOTAL_DPS:
                    strOptionValue = "전체 데미지 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.BOSS_DPS:
                    strOptionValue = "보스 공격 데미지 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.CRITICAL_DAMAGE:
                    strOptionValue = "크리티컬 데미지 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.CARITICAL_PROBABILITY:
                    strOptionValue = "크리티컬 확률 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.GOLD_INCREASE:
                    strOptionValue = "골드 획득 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.CHEST_GOLD:
                    strOptionValue = "보물상자 골드 획득 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
                case SAVANT_SKILLTYPE.CHEST_INCREASE:
                    strOptionValue = "보물상자 획득 확률 " + arSavantSkill[i].m_iOptionValue.ToString() + "% 증가";
                    break;
            }
            // Entry i always goes to the label with the same number, so the order of skills in the
            // table is the order shown.
            transform.FindChild("Savant_Skill_" + i.ToString()).GetComponent<UILabel>().text = strOptionValue;
        }
    }
}
