/*
 * Fills a skill detail popup from an index that is set after instantiation and read in Start.
 * Index 0 is a fixed hero entry that shows the player's level. Any other index n reads the skill
 * data for slot n - 1, then writes the portrait, level and cooldown, plus one of six fixed name,
 * story and option texts. Awake raises the game manager's popup flag, and Escape in Update clears
 * it again as the popup is destroyed.
 */
using UnityEngine;

public class PlayerSkillPopup : MonoBehaviour {

    private int m_iIndex;
    /// <summary>
    /// Write-only. It must be set before Start runs, because Start is the only reader and fills
    /// every label from it once.
    /// </summary>
    public int Index { set { m_iIndex = value; } }

    // Use this for initialization
    void Start () {
        // Index 0 reads no skill data, so its level comes from the player level and its portrait
        // is PlayerSkill_Portrait_0.
        if (m_iIndex == 0)
        {
            transform.FindChild("Skill_Img").GetComponent<UISprite>().spriteName = "PlayerSkill_Portrait_" + m_iIndex.ToString();
            transform.FindChild("Skill_Name").GetComponent<UILabel>().text = "삽질왕";
            transform.FindChild("Skill_Level").GetComponent<UILabel>().text = "Levels : " + SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel.ToString();
            transform.FindChild("Desc_0").GetComponent<UILabel>().text = "세상의 모든걸 가진 왕이었으나";
            transform.FindChild("Desc_1").GetComponent<UILabel>().text = "신의 분노로 모든걸 잃었다.";
            transform.FindChild("OptionValue").GetComponent<UILabel>().text = "다시 신에게 도전하기 위해";
            transform.FindChild("CoolTime").GetComponent<UILabel>().text = "땅속에 숨겨진 무기를 찾고 있다.";
        }
        else
        {
            // Skill indexes are one-based while the data slots are zero-based: index 3 reads slot
            // 2 and takes case 2's texts in the switch below.
            PlayerSkill tSkillData = SingletonMonoBehaviour<DataMgr>.Instance.GetPlayerSkill(m_iIndex - 1);
            // With no skill data for this slot the popup removes itself, and clears the flag set
            // in Awake, before any label is touched.
            if (null == tSkillData)
            {
                SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn = false;
                Destroy(gameObject);
                return;
            }
            // The portrait keeps the one-based index, so slot 0 shows PlayerSkill_Portrait_1.
            transform.FindChild("Skill_Img").GetComponent<UISprite>().spriteName = "PlayerSkill_Portrait_" + m_iIndex.ToString();
            transform.FindChild("Skill_Level").GetComponent<UILabel>().text = "Skill Levels : " + tSkillData.SkillLevel.ToString();
            transform.FindChild("CoolTime").GetComponent<UILabel>().text = "쿨타임 " + tSkillData.CoolTime.ToString() + "초";
            // Only slots 0 to 5 have texts here; for any other slot the name, story and option
            // labels keep their existing text.
            switch(m_iIndex - 1)
            {
                case 0:
                    transform.FindChild("Skill_Name").GetComponent<UILabel>().text = "폭풍 삽질";
                    transform.FindChild("Desc_0").GetComponent<UILabel>().text = "높이 뛰어올라 하늘을 손에";
                    transform.FindChild("Desc_1").GetComponent<UILabel>().text = "쥐고 내려찍는다.";
                    // In this case SkillValue is shown as a multiplier of tap damage, while the
                    // other cases show it as a count or a percentage.
                    transform.FindChild("OptionValue").GetComponent<UILabel>().text = "탭데미지의 " + tSkillData.SkillValue.ToString() + "배로 강타 공격";
                    break;
                case 1:
                    transform.FindChild("Skill_Name").GetComponent<UILabel>().text = "무한의 삽";
                    transform.FindChild("Desc_0").GetComponent<UILabel>().text = "하늘에서 삽들이 내려온다.";
                    transform.FindChild("Desc_1").GetComponent<UILabel>().text = "어디서 오는 지는 알수 없다.";
                    transform.FindChild("OptionValue").GetComponent<UILabel>().text = "초당 " + tSkillData.SkillValue.ToString() + "개의 삽 공격";
                    break;
                case 2:
                    transform.FindChild("Skill_Name").GetComponent<UILabel>().text = "예리한 삽";
                    transform.FindChild("Desc_0").GetComponent<UILabel>().text = "삽을 예리하게 갈아 공격한다.";
                    transform.FindChild("Desc_1").GetComponent<UILabel>().text = "맞으면 좀더 아프다.";
                    transform.FindChild("OptionValue").GetComponent<UILabel>().text = "크리티컬 확률 " + tSkillData.SkillValue.ToString() + "% 증가";
                    break;
                case 3:
                    transform.FindChild("Skill_Name").GetComponent<UILabel>().text = "노동의 노래";
                    transform.FindChild("Desc_0").GetComponent<UILabel>().text = "가요Top10 1위의 전설의 명곡!";
                    transform.FindChild("Desc_1").GetComponent<UILabel>().text = "(검색 해봤자 안나온다.)";
                    transform.FindChild("OptionValue").GetComponent<UILabel>().text = "서번트 공격속도 " + tSkillData.SkillValue.ToString() + "% 증가";
                    break;
                case 4:
                    transform.FindChild("Skill_Name").GetComponent<UILabel>().text = "분노의 삽질";
                    transform.FindChild("Desc_0").GetComponent<UILabel>().text = "월급이 적어서 분노한 주인공의";
                    transform.FindChild("Desc_1").GetComponent<UILabel>().text = "광란의 삽질";
                    transform.FindChild("OptionValue").GetComponent<UILabel>().text = "탭데미지 " + tSkillData.SkillValue.ToString() + "% 만큼 증가";
                    break;
                case 5:
                    transform.FindChild("Skill_Name").GetComponent<UILabel>().text = "성배";
                    transform.FindChild("Desc_0").GetComponent<UILabel>().text = "문지르면 요정이 튀어나온다는";
                    transform.FindChild("Desc_1").GetComponent<UILabel>().text = "램프의 짝퉁. 비교적 쓸만하다.";
                    transform.FindChild("OptionValue").GetComponent<UILabel>().text = "탭을 할때마다 " + tSkillData.SkillValue.ToString() + "% 골드 획득";
                    break;
            }
            // A SkillValue of -1 replaces the option text written in the switch with a fixed text,
            // so this check must come after the switch or its text would be overwritten.
            if (tSkillData.SkillValue == -1)
            {
                transform.FindChild("OptionValue").GetComponent<UILabel>().text = "미개방";
            }
        }
	}

	// Update is called once per frame
	void Update () {
        // Escape closes the popup on any frame and lowers the flag raised in Awake.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn = false;
            Destroy(gameObject);
            return;
        }
    }

    void Awake()
    {
        // Awake runs during instantiation, before the caller sets Index, so the flag is raised
        // even for a popup that Start later destroys.
        SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn = true;
    }
}
