/*
 * Keeps the background-music and effect-sound switches, stored in PlayerPrefs as 0 for on and 1
 * for off, so an unset key reads 0 and starts on.
 */
using UnityEngine;

public class SoundMgr : SingletonMonoBehaviour<SoundMgr>
{
	private bool m_bBackGroundSound = true;
	private bool m_bEffectSound = true;

	public bool EFFECT_SOUND
	{
		get { return m_bEffectSound; }
	}
	public bool BACKGROUND_SOUND
	{
		get { return m_bBackGroundSound; }
	}
	public override void Init()
	{
		SetBGSound(PlayerPrefs.GetInt("BG_Sound") == 0);
		m_bEffectSound = PlayerPrefs.GetInt("EFFECT_Sound") == 0 ? true : false;
	}
	public void SetBGSound(bool _bEnable)
    {
		m_bBackGroundSound = _bEnable;
    	if (_bEnable)
        {
            PlayerPrefs.SetInt("BG_Sound", 0);
        }
        else
        {
			PlayerPrefs.SetInt("BG_Sound", 1);
    }

		// The stored setting changes even when no BackGround object is in the scene; only playback
		// is skipped then.
		var BGObj = GameObject.Find("BackGround");
		if (BGObj == null)
		{
			return;
	}
		var BG = BGObj.GetComponent<BackGround>();
		if (BG == null)
		{
			return;
}
		BG.SetSound(m_bBackGroundSound);
	}
	public void SetEffectSound(bool _bEnable)
	{
		// Only the flag and the preference change here; nothing is played or stopped.
		m_bEffectSound = _bEnable;
		if (_bEnable)
		{
			PlayerPrefs.SetInt("EFFECT_Sound", 0);
		}
		else
		{
			PlayerPrefs.SetInt("EFFECT_Sound", 1);
		}
	}
}
