/*
 * A toggle button for background or effect sound. Start reads the current setting from SoundMgr
 * and shows or hides the CheckIcon child to match. Each click flips the local flag, updates the
 * icon and passes the new value to SoundMgr.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    enum SOUND_TYPE
    {
        SOUND_NONE           = 0,
        SOUND_BG,
        SOUND_EFFECT,
    }
    [SerializeField]
    SOUND_TYPE m_eType = SOUND_TYPE.SOUND_NONE;
    
    [SerializeField]
    GameObject pIcon = null;

    bool m_bEnable = true;

	// Use this for initialization
    void Start()
    {
        // An icon assigned in the inspector takes precedence over the CheckIcon child.
        if (pIcon == null)
        {
            pIcon = transform.FindChild("CheckIcon").gameObject;
        }

        // With SOUND_NONE, the flag stays true and clicks only toggle the icon.
        if (m_eType == SOUND_TYPE.SOUND_BG)
            m_bEnable = SingletonMonoBehaviour<SoundMgr>.Instance.BACKGROUND_SOUND;
        else if (m_eType == SOUND_TYPE.SOUND_EFFECT)
            m_bEnable = SingletonMonoBehaviour<SoundMgr>.Instance.EFFECT_SOUND;
        pIcon.SetActive(m_bEnable);
    }

    void Update()
    {

    }

    void OnClick()
    {
        m_bEnable = !m_bEnable;

        pIcon.SetActive(m_bEnable);

        if( m_eType == SOUND_TYPE.SOUND_BG )
            SingletonMonoBehaviour<SoundMgr>.Instance.SetBGSound(m_bEnable);
        else if( m_eType == SOUND_TYPE.SOUND_EFFECT )
            SingletonMonoBehaviour<SoundMgr>.Instance.SetEffectSound(m_bEnable);
    }
}
