/*
 * Restarts the attached UISpriteAnimation from its first frame every m_fDelay seconds, 5 by
 * default, after first resetting it in Start.
 */
using UnityEngine;

public class SpriteDelay : MonoBehaviour {

    float m_fDelayTimer = 0.0f;
    UISpriteAnimation m_SpriteAnimation;
    [SerializeField]
    float m_fDelay = 5.0f;
	// Use this for initialization
    void Start()
    {
        m_SpriteAnimation = GetComponent<UISpriteAnimation>();
        m_SpriteAnimation.Reset();
    }

	// Update is called once per frame
	void Update () 
    {
        m_fDelayTimer += Time.deltaTime;
        if( m_fDelayTimer >= m_fDelay )
        {
            // The timer is set to zero rather than reduced, so any overshoot is dropped.
            m_fDelayTimer = 0.0f;
            m_SpriteAnimation.Reset();
        }
    
	}
}
