/*
 * A coin that flies from Position toward a fixed target at 300 units per second plus 50 per
 * elapsed second. A random side push is added on top; it shrinks to zero at one second and then
 * reverses, which bends the path. On arrival the coin adds Gold, animates the gold icon and
 * destroys itself.
 */
using UnityEngine;

public class CurveCoin : MonoBehaviour
{
    static readonly Vector3 EndPos = new Vector3(-131, 297, 0);

    private Vector3 m_vDir  = Vector3.zero ;
    private Vector3 m_vPos  = Vector3.zero ;
    private double m_dGold  = 0 ;
    private float m_fTime   = 0 ;

    public double Gold {
        set { m_dGold = value ; }
    }
    public Vector3 Position {
        set { m_vPos = value ; }
    }

    void Start()
    {
        m_vDir = new Vector3(Random.Range(-150f, 250f), Random.Range(-150f, -250f), 0);
        transform.localPosition = m_vPos;
    }

    void Update()
    {
        float fDeltaTime = Time.deltaTime;
        m_fTime += fDeltaTime;
        Vector3 vDir = EndPos - transform.localPosition;
        if ( vDir.magnitude < 10 || transform.localPosition.y > EndPos.y )
        {
            DataMgr.Instance.AddGold(m_dGold);
            GameMgr.Instance.SetGoldIconAnimation();
            Destroy(gameObject);
        }
        else
        {
            vDir.Normalize();
            Vector3 Bound = m_vDir * ( 2 - m_fTime * 2 ) * fDeltaTime ;
            transform.localPosition += vDir * fDeltaTime * (300 + m_fTime * 50) + Bound ;
        }
    }
}
