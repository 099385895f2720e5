/*
 * Plays a two-phase flash with the TweenAlpha: a 0.2-second forward fade when enabled, then a
 * one-second reverse fade after a one-second delay, after which it deactivates its parent. Between
 * the two fades, when the grade is a multiple of 5, it asks GameMgr to change the background.
 */
using UnityEngine;

public class FlashEffect : MonoBehaviour {
    private TweenAlpha m_AlpahComponent = null;
    private bool m_bFadeIn = true;

    void Awake()
    {
        m_AlpahComponent = GetComponent<TweenAlpha>();
    }

    // Use this for initialization
    void OnEnable()
    {
        m_bFadeIn = true;

        m_AlpahComponent.duration = 0.2f;
        m_AlpahComponent.delay = 0.0f;

        m_AlpahComponent.enabled = true;
        m_AlpahComponent.PlayForward();
        m_AlpahComponent.ResetToBeginning();
    }

    // Update is called once per frame
    void Update()
    {
        // A disabled tween marks the end of the current phase, and m_bFadeIn tells which phase
        // just ended.
        if (m_AlpahComponent.enabled == false)
        {
            if (m_bFadeIn == true)
            {
                m_bFadeIn = false;

                if (SingletonMonoBehaviour<DataMgr>.Instance.Grade % 5 == 0)
                {
                     SingletonMonoBehaviour<GameMgr>.Instance.ChangeBackGround();
                }
            }
            else
            {
                // Deactivating the parent also disables this component, and the next OnEnable
                // starts again from the fade-in phase.
                transform.parent.gameObject.SetActive(false);
                return;
            }

            m_AlpahComponent.duration = 1.0f;
            m_AlpahComponent.delay = 1.0f;
            m_AlpahComponent.PlayReverse();
            m_AlpahComponent.enabled = true;
            m_AlpahComponent.ResetToBeginning();
        }
    }
}
