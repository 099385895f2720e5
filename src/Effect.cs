/*
 * A short-lived visual effect: callers set Position, Scale, UseTime and Move before Start places
 * it. Each frame it counts time and, if Move is set, drifts along its facing at 200 units per
 * second. It destroys itself once UseTime has passed, which is 0.4 s by default.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    public Vector3 Position {
        set { m_vPos = value ; }
    }
    public Vector3 Scale {
        set { m_vScale = value ; }
    }
    public float UseTime {
        set { m_fUseTime = value ; }
    }

    public bool Move {
        set { m_bMove = value ; }
    }

    private Vector3 m_vPos      = Vector3.zero ;
    private Vector3 m_vScale    = new Vector3( 1 , 1 , 1 ) ;
    private float m_fTime       = 0 ;
    private float m_fUseTime    = 0.4f;
    private bool m_bMove        = false;
    private Vector3 m_vDir      = Vector3.zero ;
	// Use this for initialization
	void Start () 
    {
        transform.localPosition = m_vPos ;
        transform.localScale = m_vScale ;
        // The heading is the z rotation plus 90 degrees, so z 0 moves straight up at (0, 200) and
        // z 90 moves left at (-200, 0).
        m_vDir.x = Mathf.Cos( ( transform.eulerAngles.z + 90 )* 3.141592f / 180 ) * 200 ;
        m_vDir.y = Mathf.Sin( ( transform.eulerAngles.z + 90 )* 3.141592f / 180 ) * 200 ;
	}
	
	// Update is called once per frame
	void Update () 
    {
        float fDeltaTime = Time.deltaTime ;
        m_fTime += fDeltaTime ;
        if( m_bMove ) 
        {
            m_vPos += m_vDir * fDeltaTime ;
            transform.localPosition = m_vPos ;
        }

        if( m_fTime > m_fUseTime ) 
        {
            DestroyImmediate( gameObject ) ;
        }
	}
}
