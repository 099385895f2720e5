/*
 * Destroys its object once more than EndTime seconds, 2 by default, have passed since it started
 * updating.
 */
using UnityEngine;

public class TimeCntDelete : MonoBehaviour {

    float m_fTime = 0.0f;
    float m_fEndTime = 2.0f;
    public float EndTime
    {
        set { m_fEndTime = value; }
    }

	// Update is called once per frame
	void Update () {
        m_fTime += Time.deltaTime;
        if( m_fTime > m_fEndTime  )
        {
            DestroyObject(gameObject);
        }
	}
}
