/*
 * Loops a TweenAlpha: fade forward, fade back, then wait m_fDelay seconds before starting again.
 * Update acts only when the tween has disabled itself at the end of a run. When m_bDir is false,
 * the forward run has just ended and the reverse starts; when it is true, the reverse has ended
 * and the delay counts down.
 */
using UnityEngine;

public class TweenDelay : MonoBehaviour {

    [SerializeField]
    float m_fDelay;

    float m_fDelayTimer = 0.0f;

    TweenAlpha m_TweenAlpha;
    bool m_bDir = false;
	// Use this for initialization
	void Start () {
        m_TweenAlpha = GetComponent<TweenAlpha>();
        m_TweenAlpha.PlayForward();
	}
	
	// Update is called once per frame
	void Update () {
        if (m_TweenAlpha.enabled == false)
        {
            if( m_bDir == false )
            {
                m_bDir = true;
                m_TweenAlpha.PlayReverse();
            }
            else
            {
                m_fDelayTimer += Time.deltaTime;
                if( m_fDelayTimer > m_fDelay )
                {
                    m_bDir = false;
                    m_TweenAlpha.enabled = true;
                    m_fDelayTimer = 0.0f;
                    m_TweenAlpha.PlayForward();
                    // Resetting after PlayForward starts the new forward run from its first value
                    // instead of where the reverse left it.
                    m_TweenAlpha.ResetToBeginning();
                }
            }

        }
	}
}
