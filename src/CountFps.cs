/*
 * Counts Update calls and, on a one-second repeating schedule, writes the count to the attached
 * UILabel and resets it.
 */
using UnityEngine;

public class CountFps : MonoBehaviour {

    int m_iFpsCnt = 0;
    void Start()
    {
        Destroy(gameObject);
        InvokeRepeating("RenewalLabel", 0.0f, 1.0f);
    }
    void Update()
    {
        ++m_iFpsCnt;
    }


    void RenewalLabel()
    {
        GetComponent<UILabel>().text = "Fps : " + m_iFpsCnt.ToString();
        m_iFpsCnt = 0;
    }

}
