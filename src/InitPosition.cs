/*
 * Start copies the value set through POSITION into the local position, so POSITION must be set
 * before Start runs.
 */
using UnityEngine;

public class InitPosition : MonoBehaviour {
    bool m_bInit = false;

    Vector3 m_vPos=new Vector3();
    public Vector3 POSITION
    {
        set { m_vPos = value; }
    }
    void Start()
    {
        transform.localPosition = m_vPos;
    }

}
