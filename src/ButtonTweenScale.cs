/*
 * Shrinks the object slightly while it is pressed and, on release, restores the scale captured in
 * Start.
 */
using UnityEngine;

public class ButtonTweenScale : MonoBehaviour
{
    Vector3 m_vScail;
	// Use this for initialization
	void Start () {
        m_vScail = gameObject.transform.localScale;
	}	

    void OnPress( bool _bDown )
    {
        if (_bDown)
            gameObject.transform.localScale = new Vector3(m_vScail.x - 0.05f, m_vScail.y - 0.05f, 1.0f);
        else
            gameObject.transform.localScale = m_vScail;
    }
}
