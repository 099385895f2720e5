/*
 * Turns a press on the touch area into an attack. Every press plays the effect sound if it is
 * enabled. An attack only happens when more than 0.06 seconds have passed since the last accepted
 * press and storm strike is not active. It then calls GameMgr.TouchAtt, restarts the TweenPosition
 * and adds a touch to AchievementBoardMgr.
 */
using UnityEngine;

public class TouchAtt : MonoBehaviour {

    float m_fTime = 0.0f;

    void Update()
    {
        m_fTime += Time.deltaTime;
    }
    void OnPress( bool _bDown )
    {
        if (_bDown == false)
            return;

        if (audio != null)
        {
            if( SingletonMonoBehaviour<SoundMgr>.Instance.EFFECT_SOUND )
                audio.Play();
        }
 
        // The timer is reset before the storm strike check, so a press blocked by the skill still
        // starts a new 0.06 second window.
        if (m_fTime > 0.06f)
        {
            m_fTime = 0.0f;
        }
        else
            return;

        if ( SingletonMonoBehaviour<GameMgr>.Instance.GetSkillActive((int)GameMgr.SKILL_TYPE.STORM_STRIKE) == true)
            return;



        SingletonMonoBehaviour<GameMgr>.Instance.TouchAtt();

        GetComponent<TweenPosition>().enabled = true;
        GetComponent<TweenPosition>().ResetToBeginning();

        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.AddTouchCnt();

    }
}
