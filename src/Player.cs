/*
 * Dresses the player sprite from the equipped shop items and plays the crash-attack jump. When
 * GameMgr's OnCrashAtt flag turns on, Update runs a timed arc that moves the stored local position
 * up and then down. When the position reaches the floor height of 24, it clears the flag, calls
 * CrashAttack, and spawns sound and effect objects. ChangePlayerItem can also be called later to
 * swap a single item's look.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    private GameObject pSoundObj = null;
    private GameObject pAccessoryObj = null;

    private Vector3 m_vPos;

    private float m_fSkillTime = 0f;
    private bool m_bSkillEnable = false;

    void Start()
    {
        // The resting position is cached here and also used as the working position during the
        // jump, so the player lands back at y 24.
        m_vPos = transform.localPosition;
		pSoundObj = GameObject.Find("StomAtt");
        pAccessoryObj = transform.FindChild("PlayerAcc").gameObject;

        // Applies the equipped index of every item type in turn; types with no case in
        // ChangePlayerItem change nothing.
        for (int i = 0; i < (int)SHOP_ITEM_TYPE.ITEM_END; ++i)
        {
            int iIndex = SingletonMonoBehaviour<ShopMgr>.Instance.GetEquipItemIndex(i);
            ChangePlayerItem((SHOP_ITEM_TYPE)i, iIndex);
        }
    }

    void Update()
    {
        if (m_bSkillEnable)
        {
            m_fSkillTime += Time.deltaTime;

            float fMove = 0f;
            // The offset is computed per frame from elapsed time and subtracted from y. At t 0 it
            // is -10, which falls in the middle branch and doubles to -20, so y rises 20 in that
            // frame. Once t passes about 0.175 s it is above -9.7 and is divided by 10, giving a
            // slow rise. After about 1.01 s it turns positive and is multiplied by 20, so t 1.2
            // gives 4.112 × 20 = 82.24 down per frame.
            fMove = -10f + 9.8f * m_fSkillTime * m_fSkillTime;

            if (fMove > 0f)
            {
                fMove *= 20f;
            }
            else if (fMove < -9.7f)
            {
                fMove *= 2f;
            }
            else
            {
                fMove /= 10f;
            }

            m_vPos.y -= fMove;

            // Landing snaps y to 24. OnCrashAtt is cleared here, and the else branch below only
            // starts a new jump once the flag is set again.
            if (m_vPos.y < 24f)
            {
                m_vPos.y = 24f;
                m_bSkillEnable = false;
                SingletonMonoBehaviour<GameMgr>.Instance.OnCrashAtt = false;
                SingletonMonoBehaviour<GameMgr>.Instance.CrashAttack();

				if (pSoundObj != null && SingletonMonoBehaviour<SoundMgr>.Instance.EFFECT_SOUND)
					pSoundObj.audio.Play();

                SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("Skill_Effect_0", new Vector3(0f, 196f, 0f),
                                                                     new Vector3(1.2f, 1.2f, 0f));
                SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("EddyEffect", new Vector3(0f, 100f, 0f), new Vector3(1f, 0.8f, 0f));
                SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("LightningEffect", new Vector3(0f, 265f, 0f), new Vector3(2f, 2f, 0f));
                // Indices 3 to 8 are skipped, leaving six smoke puffs at x -60, -50, -40, 30, 40
                // and 50. Their z rotation runs from 90 at i 0 to -90 at i 11 (for example, about
                // 57.3 at i 2).
                for (int i = 0; i < 12; ++i)
                {
                    if (i > 2 && i < 9) continue;
                    float fScail = Random.Range(0.5f, 1.5f);
                    SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("Smoke", new Vector3(-60 + i * 10, 50f, 0f), new Vector3(fScail + 1.5f, fScail + 1.5f, 1f),
                                                                         new Vector3(0f, 0f, 90f - i * 90f / 11f * 2f), true);
                }
            }



            gameObject.transform.localPosition = m_vPos;
        }
        else
        {
            if (SingletonMonoBehaviour<GameMgr>.Instance.OnCrashAtt)
            {
                // Restarting resets the timer to 0, so each jump replays the same arc from the
                // cached position.
                gameObject.transform.localPosition = m_vPos;
                m_bSkillEnable = true;
                m_fSkillTime = 0f;
            }
        }
    }

    public void ChangePlayerItem(SHOP_ITEM_TYPE _eItemType, int _iIndex)
    {
        switch (_eItemType)
        {
            case SHOP_ITEM_TYPE.ITEM_COSTUME:
                GetComponent<UISprite>().spriteName = "Player_" + _iIndex.ToString();
                break;
            case SHOP_ITEM_TYPE.ITEM_WEAPON:
                // The weapon sprite sits on the parent object, not on the player itself.
                transform.parent.GetComponent<UISprite>().spriteName = "Weapon_" + _iIndex.ToString();
                break;
            case SHOP_ITEM_TYPE.ITEM_ACCESSORY:
                pAccessoryObj.GetComponent<UISprite>().spriteName = "Accessory_" + _iIndex.ToString();
                ShopItemInfo info = new ShopItemInfo();
                // The accessory offset comes from the shop's prototype data for that index.
                SingletonMonoBehaviour<ShopMgr>.Instance.GetItemProtoInfo(ref info, SHOP_ITEM_TYPE.ITEM_ACCESSORY, _iIndex);
                pAccessoryObj.transform.localPosition = info.m_vPos;
                // Accessories 4 and 5 are shrunk to 0.8 and tilted. Every other index resets scale
                // and world rotation, so switching away from 4 or 5 undoes their tilt.
                if (_iIndex == 4)
                {
                    pAccessoryObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    pAccessoryObj.transform.eulerAngles = new Vector3(0f, 0f, -30f) ;
                }

                else if (_iIndex == 5)
                {
                    pAccessoryObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    pAccessoryObj.transform.eulerAngles = new Vector3(0f, 0f, -45f);
                }
                    
                else
                {
                    pAccessoryObj.transform.localScale = Vector3.one;
                    pAccessoryObj.transform.eulerAngles = Vector3.zero;
                }
                    
                break;
        }
    }
}
